/*
 * Windows Forms dialog that lists employees from HRDatabase in a drop-down and exports the
 * selected one to a PDF using iText. The constructor loads the employee list once. Each click on
 * the button queries that employee's attendance entries and requests again, asks for a save path,
 * and then writes a title followed by one paragraph per entry and per request.
 */
using iText.Kernel.Pdf;
using iText.Kernel.Font;
using iText.Layout;
using iText.Layout.Element;
using System.Windows.Forms;
using System.Collections.Generic;
using System;

namespace HRManagerApp
{
    public class ReportForm : Form
    {
        ComboBox cmbDipendenti;
        Button btnGenera;
        List<Employee> dipendenti;

        public ReportForm()
        {
            this.Text = "Generazione Report PDF";
            this.Width = 400;
            this.Height = 200;
            this.StartPosition = FormStartPosition.CenterParent;

            cmbDipendenti = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
            btnGenera = new Button() { Text = "Esporta PDF", Dock = DockStyle.Bottom };

            dipendenti = HRDatabase.GetDipendenti();
            foreach (var d in dipendenti)
                cmbDipendenti.Items.Add(d);
            // Setting SelectedIndex to 0 on an empty list would throw ArgumentOutOfRangeException,
            // so the preselection happens only when employees exist.
            if (cmbDipendenti.Items.Count > 0) cmbDipendenti.SelectedIndex = 0;

            this.Controls.Add(cmbDipendenti);
            this.Controls.Add(btnGenera);

            btnGenera.Click += BtnGenera_Click;
        }

        private void BtnGenera_Click(object sender, EventArgs e)
        {
            // The cast yields null when nothing is selected, and the handler then exits without
            // any message.
            var d = cmbDipendenti.SelectedItem as Employee;
            if (d == null) return;

            var presenze = HRDatabase.GetPresenzeByDipendente(d.Id);
            var richieste = HRDatabase.GetRichiesteByDipendente(d.Id);

            var saveDlg = new SaveFileDialog() { Filter = "PDF file|*.pdf", FileName = $"Report_{d.Nome}_{d.Cognome}.pdf" };
            // Both database queries have already run, so cancelling the dialog just discards their
            // results and no file is created.
            if (saveDlg.ShowDialog() != DialogResult.OK) return;

            using (var writer = new PdfWriter(saveDlg.FileName))
            using (var pdf = new PdfDocument(writer))
            {
                Document doc = new Document(pdf);

                PdfFont bold = PdfFontFactory.CreateFont("Helvetica-Bold");
                PdfFont regular = PdfFontFactory.CreateFont("Helvetica");

                doc.Add(new Paragraph("Report Dipendente: " + d.Nome + " " + d.Cognome).SetFont(bold).SetFontSize(14));
                // The single-space paragraph serves as a blank spacer line between sections.
                doc.Add(new Paragraph(" "));

                doc.Add(new Paragraph("🕒 Presenze").SetFont(bold));
                foreach (var p in presenze)
                {
                    doc.Add(new Paragraph($"Data: {p.Data:dd/MM/yyyy} - {p.OraIngresso} → {p.OraUscita}").SetFont(regular));
                }

                doc.Add(new Paragraph(" "));
                doc.Add(new Paragraph("🏖️ Ferie / Permessi").SetFont(bold));
                foreach (var r in richieste)
                {
                    doc.Add(new Paragraph($"[{r.DataRichiesta:dd/MM/yyyy}] {r.Tipo} - {r.Quantita} gg - Stato: {r.Stato}").SetFont(regular));
                }

                // Closing the document flushes the paragraphs to the file before the using blocks
                // dispose the writer.
                doc.Close();

                MessageBox.Show("PDF generato correttamente! ✅", "Completato", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
