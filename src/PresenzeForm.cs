/*
 * Defines the attendance record and two dialogs built around it. PresenzeForm lists one employee's
 * attendance entries, and AggiungiPresenzaForm collects a date with entry and exit times and saves
 * them. PresenzeForm opens the add dialog modally and reloads its list from the database only when
 * that dialog returns OK, which the dialog sets right after inserting the row.
 */
using System;
using System.Windows.Forms;

namespace HRManagerApp
{
    /// <summary>
    /// One attendance entry: a calendar day plus entry and exit times of day, linked to an employee
    /// by EmployeeId; Id stays 0 on entries built in memory until they are read back from the
    /// database.
    /// </summary>
    public class Presenza
    {
        public int Id { get; set; }
        public int EmployeeId { get; set; }
        public DateTime Data { get; set; }
        public TimeSpan OraIngresso { get; set; }
        public TimeSpan OraUscita { get; set; }
    }

    public class PresenzeForm : Form
    {
        private ListBox lstPresenze;
        private Button btnAggiungi;
        private readonly Employee _dipendente;

        public PresenzeForm(Employee dipendente)
        {
            _dipendente = dipendente;
            Text = "Presenze: " + dipendente.Nome + " " + dipendente.Cognome;
            Width = 500;
            Height = 400;
            StartPosition = FormStartPosition.CenterParent;

            lstPresenze = new ListBox() { Dock = DockStyle.Fill };
            btnAggiungi = new Button() { Text = "Aggiungi", Dock = DockStyle.Bottom };
            Controls.Add(lstPresenze);
            Controls.Add(btnAggiungi);

            btnAggiungi.Click += BtnAggiungi_Click;

            CaricaPresenze();
        }

        private void CaricaPresenze()
        {
            lstPresenze.Items.Clear();
            foreach (var p in HRDatabase.GetPresenzeByDipendente(_dipendente.Id))
            {
                // The list holds formatted strings, not Presenza objects. The '/' in the date
                // format is the current culture's date separator, and a TimeSpan prints as
                // hh:mm:ss, so an 08:30 entry shows as 08:30:00.
                lstPresenze.Items.Add($"{p.Data:dd/MM/yyyy} | Ingresso: {p.OraIngresso} - Uscita: {p.OraUscita}");
            }
        }

        private void BtnAggiungi_Click(object sender, EventArgs e)
        {
            using var form = new AggiungiPresenzaForm(_dipendente.Id);
            if (form.ShowDialog() == DialogResult.OK)
                CaricaPresenze();
        }
    }

    public class AggiungiPresenzaForm : Form
    {
        private readonly int _employeeId;
        /// <summary>
        /// dtData keeps its default date format; the constructor turns the two time pickers into
        /// time-only spin controls.
        /// </summary>
        private readonly DateTimePicker dtData = new DateTimePicker();
        private readonly DateTimePicker dtIngresso = new DateTimePicker();
        private readonly DateTimePicker dtUscita = new DateTimePicker();
        private readonly Button btnSalva = new Button() { Text = "Salva" };

        public AggiungiPresenzaForm(int employeeId)
        {
            _employeeId = employeeId;
            Text = "Nuova Presenza";
            Width = 300;
            Height = 200;
            StartPosition = FormStartPosition.CenterParent;

            dtIngresso.Format = dtUscita.Format = DateTimePickerFormat.Time;
            dtIngresso.ShowUpDown = dtUscita.ShowUpDown = true;

            var layout = new TableLayoutPanel() { Dock = DockStyle.Fill, RowCount = 4, ColumnCount = 2 };
            layout.Controls.Add(new Label() { Text = "Data:" }, 0, 0);
            layout.Controls.Add(dtData, 1, 0);
            layout.Controls.Add(new Label() { Text = "Ingresso:" }, 0, 1);
            layout.Controls.Add(dtIngresso, 1, 1);
            layout.Controls.Add(new Label() { Text = "Uscita:" }, 0, 2);
            layout.Controls.Add(dtUscita, 1, 2);
            layout.Controls.Add(btnSalva, 1, 3);

            Controls.Add(layout);
            btnSalva.Click += BtnSalva_Click;
        }

        /// <summary>
        /// Value.Date drops the picker's time part and TimeOfDay drops the date part, so the record
        /// holds midnight of the chosen day plus two times of day. Setting DialogResult on a modal
        /// form closes it, and the OK result is what makes PresenzeForm reload.
        /// </summary>
        private void BtnSalva_Click(object sender, EventArgs e)
        {
            var p = new Presenza
            {
                EmployeeId = _employeeId,
                Data = dtData.Value.Date,
                OraIngresso = dtIngresso.Value.TimeOfDay,
                OraUscita = dtUscita.Value.TimeOfDay
            };
            HRDatabase.InserisciPresenza(p);
            DialogResult = DialogResult.OK;
        }
    }
}
