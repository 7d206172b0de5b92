/*
 * Dialog that builds one leave or permit request for a fixed employee id from three inputs. When
 * Conferma is clicked it stores the request through HRDatabase.InserisciRichiesta and closes with
 * OK, so the caller can reload its list.
 */
using System;
using System.Windows.Forms;

namespace HRManagerApp
{
    public class AggiungiRichiestaForm : Form
    {
        private ComboBox cmbTipo;
        private NumericUpDown numQuantita;
        private DateTimePicker dtpData;
        private Button btnConferma;

        private readonly int _employeeId;
        private RichiestaFeriePermesso _richiesta;
        public RichiestaFeriePermesso RichiestaCreata => _richiesta;

        public AggiungiRichiestaForm(int employeeId)
        {
            _employeeId = employeeId;
            this.Text = "Nuova Richiesta Ferie / Permesso";
            this.Width = 300;
            this.Height = 250;
            this.StartPosition = FormStartPosition.CenterParent;

            cmbTipo = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
            cmbTipo.Items.AddRange(new string[] { "Ferie", "Permesso" });
            cmbTipo.SelectedIndex = 0;

            // Quantity runs from 0.5 to 30 in half steps, such as 1.5, shown with one decimal. The
            // decimal value is cast to double when the request is built.
            numQuantita = new NumericUpDown { Dock = DockStyle.Top, Minimum = 0.5M, Maximum = 30, DecimalPlaces = 1, Increment = 0.5M };
            dtpData = new DateTimePicker { Dock = DockStyle.Top };
            btnConferma = new Button { Text = "Conferma", Dock = DockStyle.Bottom };

            // Top-docked controls are laid out in reverse order of adding, so cmbTipo, added last
            // of the three, ends at the top, then numQuantita, then dtpData.
            this.Controls.Add(dtpData);
            this.Controls.Add(numQuantita);
            this.Controls.Add(cmbTipo);
            this.Controls.Add(btnConferma);

            btnConferma.Click += BtnConferma_Click;
        }

        private void BtnConferma_Click(object sender, EventArgs e)
        {
            // Every new request starts as "In attesa"; only requests later set to "Approvato"
            // count in the Excel summary. .Date drops the picker's time part.
            _richiesta = new RichiestaFeriePermesso
            {
                EmployeeId = _employeeId,
                DataRichiesta = dtpData.Value.Date,
                Tipo = cmbTipo.SelectedItem?.ToString() ?? "Ferie",
                Quantita = (double)numQuantita.Value,
                Stato = "In attesa"
            };

            HRDatabase.InserisciRichiesta(_richiesta);

            // Set only after the insert returns, so the caller reloads only when
            // InserisciRichiesta has completed without throwing.
            this.DialogResult = DialogResult.OK;
        }
    }
}
