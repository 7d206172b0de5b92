/*
 * Modal editor for one Employee: with no argument it fills a new Employee, otherwise it edits the
 * given instance in place. The constructor copies the object's fields into a two-column grid of
 * labels and inputs. The Salva handler checks the four required fields, writes every input back
 * trimmed and closes with OK, while Annulla closes with Cancel and leaves the object unchanged.
 * Persisting the result is left to whoever opens the dialog and reads Dipendente.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace HRManagerApp
{
    public class DipendenteForm : Form
    {
        [Browsable(false)] // evita il problema con il Designer
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Employee Dipendente { get; private set; }

        /// <summary>
        /// Passing an existing Employee means edits land on that same object, so the caller sees
        /// them as soon as Salva succeeds, whether or not it stores them anywhere.
        /// </summary>
        public DipendenteForm(Employee dipendente = null)
        {
            this.Text = dipendente == null ? "Nuovo Dipendente" : "Modifica Dipendente";
            this.Width = 500;
            this.Height = 450;
            this.Font = new System.Drawing.Font("Segoe UI", 10);
            this.StartPosition = FormStartPosition.CenterParent;

            // Inizializza o usa il dipendente fornito
            Dipendente = dipendente ?? new Employee();

            // TableLayout per le etichette + TextBox
            TableLayoutPanel tbl = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                ColumnCount = 2,
                RowCount = 9,
                Padding = new Padding(10),
                AutoSize = true
            };
            // The label column takes 35% of the width and the inputs 65%; inputs anchored Left and
            // Right stretch across their cell.
            tbl.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35));
            tbl.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 65));

            // Etichette e campi
            tbl.Controls.Add(new Label { Text = "Nome", Anchor = AnchorStyles.Right }, 0, 0);
            TextBox txtNome = new TextBox { Text = Dipendente.Nome, Anchor = AnchorStyles.Left | AnchorStyles.Right };
            tbl.Controls.Add(txtNome, 1, 0);

            tbl.Controls.Add(new Label { Text = "Cognome", Anchor = AnchorStyles.Right }, 0, 1);
            TextBox txtCognome = new TextBox { Text = Dipendente.Cognome, Anchor = AnchorStyles.Left | AnchorStyles.Right };
            tbl.Controls.Add(txtCognome, 1, 1);

            tbl.Controls.Add(new Label { Text = "Email", Anchor = AnchorStyles.Right }, 0, 2);
            TextBox txtEmail = new TextBox { Text = Dipendente.Email, Anchor = AnchorStyles.Left | AnchorStyles.Right };
            tbl.Controls.Add(txtEmail, 1, 2);

            tbl.Controls.Add(new Label { Text = "Ruolo", Anchor = AnchorStyles.Right }, 0, 3);
            TextBox txtRuolo = new TextBox { Text = Dipendente.Ruolo, Anchor = AnchorStyles.Left | AnchorStyles.Right };
            tbl.Controls.Add(txtRuolo, 1, 3);

            tbl.Controls.Add(new Label { Text = "Data Assunzione", Anchor = AnchorStyles.Right }, 0, 4);
            // DateTime.MinValue marks a date never set on the Employee. It lies below the range a
            // DateTimePicker accepts, so today is shown instead and is saved unless the user
            // changes it.
            DateTimePicker dtAssunzione = new DateTimePicker
            {
                Value = Dipendente.DataAssunzione == DateTime.MinValue ? DateTime.Now : Dipendente.DataAssunzione
            };
            tbl.Controls.Add(dtAssunzione, 1, 4);

            tbl.Controls.Add(new Label { Text = "Data Nascita", Anchor = AnchorStyles.Right }, 0, 5);
            DateTimePicker dtNascita = new DateTimePicker
            {
                Value = Dipendente.DataNascita == DateTime.MinValue ? DateTime.Now : Dipendente.DataNascita
            };
            tbl.Controls.Add(dtNascita, 1, 5);

            tbl.Controls.Add(new Label { Text = "Città Nascita", Anchor = AnchorStyles.Right }, 0, 6);
            TextBox txtCitta = new TextBox { Text = Dipendente.CittaNascita, Anchor = AnchorStyles.Left | AnchorStyles.Right };
            tbl.Controls.Add(txtCitta, 1, 6);

            tbl.Controls.Add(new Label { Text = "Codice Fiscale", Anchor = AnchorStyles.Right }, 0, 7);
            TextBox txtCF = new TextBox { Text = Dipendente.CodiceFiscale, Anchor = AnchorStyles.Left | AnchorStyles.Right };
            tbl.Controls.Add(txtCF, 1, 7);

            // Pannello bottoni in basso
            FlowLayoutPanel pnlButtons = new FlowLayoutPanel
            {
                FlowDirection = FlowDirection.RightToLeft,
                Dock = DockStyle.Bottom,
                Padding = new Padding(10)
            };

            // Salva sets OK itself once the fields pass, so a rejected save keeps the form open.
            Button btnSalva = new Button { Text = "Salva" };
            // Its DialogResult closes the modal form as Cancel without running any handler, so
            // nothing is copied into Dipendente.
            Button btnCan = new Button { Text = "Annulla", DialogResult = DialogResult.Cancel };

            pnlButtons.Controls.AddRange(new Control[] { btnSalva, btnCan });

            // Aggiorna oggetto Dipendente al salvataggio
            btnSalva.Click += (s, e) =>
            {
                // Ruolo and Città Nascita may be left blank, and a value of only spaces counts as
                // empty. On failure nothing has been written yet, so the object stays as it was.
                if (string.IsNullOrWhiteSpace(txtNome.Text) ||
                    string.IsNullOrWhiteSpace(txtCognome.Text) ||
                    string.IsNullOrWhiteSpace(txtEmail.Text) ||
                    string.IsNullOrWhiteSpace(txtCF.Text))
                {
                    MessageBox.Show("Compila tutti i campi obbligatori (Nome, Cognome, Email, Codice Fiscale).", "Attenzione");
                    return;
                }

                Dipendente.Nome = txtNome.Text.Trim();
                Dipendente.Cognome = txtCognome.Text.Trim();
                Dipendente.Email = txtEmail.Text.Trim();
                Dipendente.Ruolo = txtRuolo.Text.Trim();
                // .Date drops the time part the pickers carry, so a hire date picked today is
                // stored at midnight.
                Dipendente.DataAssunzione = dtAssunzione.Value.Date;
                Dipendente.DataNascita = dtNascita.Value.Date;
                Dipendente.CittaNascita = txtCitta.Text.Trim();
                Dipendente.CodiceFiscale = txtCF.Text.Trim();

                this.DialogResult = DialogResult.OK;
            };

            // The bottom panel is added last so it docks first and takes its strip at the bottom;
            // the grid added before it then fills the remaining space.
            this.Controls.Add(tbl);
            this.Controls.Add(pnlButtons);
        }
    }
}
