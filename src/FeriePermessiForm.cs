/*
 * Lists one employee's leave and permit requests and opens the dialogs that add a request or
 * change a request's state. After either dialog closes with OK the list is reloaded from
 * HRDatabase, so it shows what was stored rather than what the dialog holds.
 */
using System;
using System.Windows.Forms;

namespace HRManagerApp
{
    public class FeriePermessiForm : Form
    {
        private ListBox lstRichieste;
        private Button btnAggiungi;
        private Button btnGestisci;
        private readonly Employee _dipendente;

        public FeriePermessiForm(Employee dipendente)
        {
            _dipendente = dipendente;
            this.Text = $"Ferie e Permessi: {dipendente.Nome} {dipendente.Cognome}";
            this.Width = 500;
            this.Height = 450;
            this.StartPosition = FormStartPosition.CenterParent;

            lstRichieste = new ListBox { Dock = DockStyle.Fill };
            btnAggiungi = new Button { Text = "Nuova richiesta", Dock = DockStyle.Bottom };
            btnGestisci = new Button { Text = "Gestisci stato", Dock = DockStyle.Bottom };

            // Bottom-docked buttons dock in reverse order of adding, so Nuova richiesta sits at
            // the very bottom with Gestisci stato above it, and the list fills the rest.
            this.Controls.Add(lstRichieste);
            this.Controls.Add(btnGestisci);
            this.Controls.Add(btnAggiungi);

            btnAggiungi.Click += BtnAggiungi_Click;
            // The button and a double-click share one handler, which acts on the selected item.
            btnGestisci.Click += LstRichieste_DoubleClick;
            lstRichieste.DoubleClick += LstRichieste_DoubleClick;

            CaricaRichieste();
        }

        private void CaricaRichieste()
        {
            lstRichieste.Items.Clear();
            foreach (var r in HRDatabase.GetRichiesteByDipendente(_dipendente.Id))
                lstRichieste.Items.Add(r);
        }

        private void BtnAggiungi_Click(object sender, EventArgs e)
        {
            using var frm = new AggiungiRichiestaForm(_dipendente.Id);
            if (frm.ShowDialog() == DialogResult.OK)
                CaricaRichieste();
        }

        private void LstRichieste_DoubleClick(object sender, EventArgs e)
        {
            // With no selection, or an item that is not a request, it returns without opening
            // anything.
            if (!(lstRichieste.SelectedItem is RichiestaFeriePermesso r)) return;

            using var frm = new GestioneRichiestaForm(r);
            if (frm.ShowDialog() == DialogResult.OK)
                CaricaRichieste();
        }
    }
}
