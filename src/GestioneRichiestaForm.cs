/*
 * Dialog that changes the state of one request. The dropdown starts on the request's current
 * Stato, and Salva writes the chosen value to HRDatabase by the request's Id and closes with OK.
 */
using System;
using System.Windows.Forms;

namespace HRManagerApp
{
    public class GestioneRichiestaForm : Form
    {
        private readonly RichiestaFeriePermesso _richiesta;
        private ComboBox cmbStato;
        private Button btnSalva;

        public string StatoScelto => cmbStato.SelectedItem?.ToString() ?? "In attesa";

        public GestioneRichiestaForm(RichiestaFeriePermesso richiesta)
        {
            _richiesta = richiesta;
            this.Text = $"Gestione richiesta #{richiesta.Id}";
            this.Width = 300;
            this.Height = 150;
            this.StartPosition = FormStartPosition.CenterParent;

            cmbStato = new ComboBox
            {
                DropDownStyle = ComboBoxStyle.DropDownList,
                Dock = DockStyle.Top
            };
            cmbStato.Items.AddRange(new object[] { "Approvato", "Rifiutato", "In attesa" });
            // If Stato is not one of the three listed values nothing is selected, and StatoScelto
            // then falls back to "In attesa".
            cmbStato.SelectedItem = richiesta.Stato;

            btnSalva = new Button { Text = "Salva", Dock = DockStyle.Bottom };

            this.Controls.Add(cmbStato);
            this.Controls.Add(btnSalva);

            btnSalva.Click += BtnSalva_Click;
        }

        private void BtnSalva_Click(object sender, EventArgs e)
        {
            // This form never sets _richiesta.Stato itself; it passes only the Id and the new
            // value, so the caller reloads to show the change.
            HRDatabase.AggiornaStatoRichiesta(_richiesta.Id, StatoScelto);
            this.DialogResult = DialogResult.OK;
        }
    }
}
