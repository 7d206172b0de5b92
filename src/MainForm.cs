/*
 * Main window that lists all employees from the database. Its buttons add, edit or delete an
 * employee, open the attendance or leave windows for the selected one, open the report window, or
 * export a spreadsheet. Each change goes through HRDatabase and is followed by CaricaDipendenti,
 * which rebuilds the list from the database so it matches the stored rows after the change.
 * Secondary windows open as modal dialogs, so the main window waits until they close.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace HRManagerApp
{
    public class MainForm : Form
    {
        private ListBox lstDipendenti;
        private Button btnAggiungi, btnModifica, btnElimina, btnPresenze, btnFerie, btnReport, btnEsportaExcel;

        public MainForm()
        {
            Text = "HR Manager";
            Width = 700;
            Height = 550;
            StartPosition = FormStartPosition.CenterScreen;

            // INIZIALIZZA I CONTROLLI PRIMA
            lstDipendenti = new ListBox() { Dock = DockStyle.Fill, Font = new Font("Segoe UI", 10) };
            // The list has to exist before loading, because CaricaDipendenti writes into
            // lstDipendenti; the load also needs the tables that HRDatabase.Initialize created
            // earlier.
            CaricaDipendenti();

            btnAggiungi = new Button() { Text = "Aggiungi", Width = 100 };
            btnModifica = new Button() { Text = "Modifica", Width = 100 };
            btnElimina = new Button() { Text = "Elimina", Width = 100 };
            btnPresenze = new Button() { Text = "Presenze", Width = 100 };
            btnFerie = new Button() { Text = "Ferie/Permessi", Width = 120 };
            btnReport = new Button() { Text = "Report PDF", Width = 100 };
            btnEsportaExcel = new Button() { Text = "Esporta Excel", Width = 120 };

            var buttonPanel = new FlowLayoutPanel()
            {
                FlowDirection = FlowDirection.LeftToRight,
                Dock = DockStyle.Bottom,
                Padding = new Padding(10),
                AutoSize = true
            };
            buttonPanel.Controls.AddRange(new Control[]
            {
                btnAggiungi, btnModifica, btnElimina,
                btnPresenze, btnFerie, btnReport, btnEsportaExcel
            });

            // Add order matters for docking: the panel, added last, is docked first and takes the
            // bottom strip, and the list then fills the space that remains.
            Controls.Add(lstDipendenti);
            Controls.Add(buttonPanel);

            // EVENTI
            btnAggiungi.Click += BtnAggiungi_Click;
            btnModifica.Click += BtnModifica_Click;
            btnElimina.Click += BtnElimina_Click;
            btnPresenze.Click += BtnPresenze_Click;
            btnFerie.Click += BtnFerie_Click;
            btnReport.Click += BtnReport_Click;
            btnEsportaExcel.Click += BtnEsportaExcel_Click;
        }

        /// <summary>
        /// Refills the list with the Employee objects themselves, so the handlers below can cast
        /// the selected item back to Employee; the ListBox shows each one through its ToString.
        /// </summary>
        private void CaricaDipendenti()
        {
            lstDipendenti.Items.Clear();
            foreach (var d in HRDatabase.GetDipendenti())
            {
                lstDipendenti.Items.Add(d);
            }
        }

        /// <summary>
        /// Passing null opens the dialog for a new employee. The row is inserted only when the
        /// dialog returns OK, using the Dipendente object it exposes.
        /// </summary>
        private void BtnAggiungi_Click(object sender, EventArgs e)
        {
            using var f = new DipendenteForm(null);
            if (f.ShowDialog() == DialogResult.OK)
            {
                HRDatabase.InserisciDipendente(f.Dipendente);
                CaricaDipendenti();
            }
        }

        /// <summary>
        /// Returns silently when nothing is selected. The update relies on f.Dipendente carrying
        /// the original Id, because AggiornaDipendente matches rows by Id.
        /// </summary>
        private void BtnModifica_Click(object sender, EventArgs e)
        {
            if (lstDipendenti.SelectedItem is not Employee d) return;

            using var f = new DipendenteForm(d);
            if (f.ShowDialog() == DialogResult.OK)
            {
                HRDatabase.AggiornaDipendente(f.Dipendente);
                CaricaDipendenti();
            }
        }

        private void BtnElimina_Click(object sender, EventArgs e)
        {
            // Deletion runs only after the user answers Yes; otherwise the list is left as it is.
            if (lstDipendenti.SelectedItem is not Employee d) return;

            if (MessageBox.Show("Sei sicuro di voler eliminare questo dipendente?", "Conferma",
                MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                HRDatabase.EliminaDipendente(d.Id);
                CaricaDipendenti();
            }
        }

        private void BtnPresenze_Click(object sender, EventArgs e)
        {
            // Nothing happens without a selection; the dialog loads that employee's attendance
            // itself from the passed Employee.
            if (lstDipendenti.SelectedItem is Employee d)
            {
                using var form = new PresenzeForm(d);
                form.ShowDialog();
            }
        }

        private void BtnFerie_Click(object sender, EventArgs e)
        {
            if (lstDipendenti.SelectedItem is Employee d)
            {
                using var form = new FeriePermessiForm(d);
                form.ShowDialog();
            }
        }

        private void BtnReport_Click(object sender, EventArgs e)
        {
            using var form = new ReportForm();
            form.ShowDialog();
        }

        private void BtnEsportaExcel_Click(object sender, EventArgs e)
        {
            // Unlike the other handlers, a missing selection is reported to the user here.
            if (lstDipendenti.SelectedItem is not Employee d)
            {
                MessageBox.Show("Seleziona un dipendente.");
                return;
            }

            SaveFileDialog sfd = new SaveFileDialog
            {
                Filter = "Excel Files (*.xlsx)|*.xlsx",
                FileName = $"Report_{d.Cognome}_{DateTime.Now:yyyyMMdd}.xlsx"
            };

            if (sfd.ShowDialog() == DialogResult.OK)
            {
                // Any exception from the export is caught and its message shown, so a failed
                // export does not end the program.
                try
                {
                    ExcelHRReport.GeneraReportCompleto(d.Id, sfd.FileName);
                    MessageBox.Show("Report esportato correttamente.");
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Errore durante l'esportazione: " + ex.Message);
                }
            }
        }
    }
}
