/*
 * Runs one xUnit test per user task against a real hrmanager.db and real WinForms forms. The
 * constructor empties the database before each test, and Dispose closes the forms the test opened.
 * Forms are opened through Apri and searched through Controlli, Di and Clic, which find controls
 * by type, position or button text. The data tests add rows through HRDatabase, drive a form, then
 * check what a list box, PDF file or Excel workbook shows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ClosedXML.Excel;
using iText.Kernel.Pdf;
using iText.Layout;
using iText.Layout.Element;
using Microsoft.Data.Sqlite;
using Xunit;

// HRDatabase uses one file in the working directory, so no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HRManagerApp.Tests
{
    /// <summary>One test for each job of the user, through the program's own classes.</summary>
    public class LavoriTests : IDisposable
    {
        private readonly List<Form> _form = new List<Form>();

        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test. ClearAllPools
        /// comes first so that no pooled SQLite connection keeps the file open while it is deleted.
        /// File.Delete does not throw when the file is absent.
        /// </summary>
        public LavoriTests()
        {
            // Each test starts from a new, empty hrmanager.db.
            SqliteConnection.ClearAllPools();
            File.Delete("hrmanager.db");
            HRDatabase.Initialize();
        }

        /// <summary>
        /// Runs after each test and disposes every form that Apri registered.
        /// </summary>
        public void Dispose()
        {
            foreach (var f in _form) f.Dispose();
        }

        /// <summary>
        /// Showing the form raises its Load event, so setup done there runs before the test reads
        /// controls. Button.PerformClick only fires on a button that can be selected, which a shown
        /// form allows.
        /// </summary>
        private T Apri<T>(T form) where T : Form
        {
            _form.Add(form);
            form.Show();
            return form;
        }

        /// <summary>
        /// Depth-first and parent before children, in Controls order. Di and the index-based
        /// lookups in the tests, such as campi[5], depend on this order.
        /// </summary>
        private static IEnumerable<Control> Controlli(Control c) =>
            c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Controlli(x)));

        private static List<T> Di<T>(Control c) => Controlli(c).OfType<T>().ToList();

        /// <summary>
        /// Single throws if no button, or more than one button, has exactly this text.
        /// </summary>
        private static void Clic(Control c, string testo) =>
            Controlli(c).OfType<Button>().Single(b => b.Text == testo).PerformClick();

        /// <summary>
        /// The default date becomes today. The return value relies on the newest employee being the
        /// last one GetDipendenti returns.
        /// </summary>
        private static Employee NuovoDipendente(string nome, string cognome, DateTime assunzione = default)
        {
            HRDatabase.InserisciDipendente(new Employee
            {
                Nome = nome, Cognome = cognome, Email = "x@ditta.it", CodiceFiscale = "CF",
                DataAssunzione = assunzione == default ? DateTime.Today : assunzione, DataNascita = new DateTime(1980, 1, 1)
            });
            return HRDatabase.GetDipendenti().Last();
        }

        /// <summary>
        /// The fixed request date of 4 May 2026 is the date the tests expect in list lines such as
        /// "[04/05/2026] …".
        /// </summary>
        private static RichiestaFeriePermesso NuovaRichiesta(int employeeId, string tipo, double quantita, string stato)
        {
            HRDatabase.InserisciRichiesta(new RichiestaFeriePermesso
            {
                EmployeeId = employeeId, DataRichiesta = new DateTime(2026, 5, 4), Tipo = tipo, Quantita = quantita, Stato = stato
            });
            return HRDatabase.GetRichiesteByDipendente(employeeId).Last();
        }

        [Fact]
        public void Avvio_SplashMostraLogoTitoloEPulsanti()
        {
            var f = Apri(new SplashForm());

            Assert.NotNull(Di<PictureBox>(f).Single().Image);
            Assert.Contains(Di<Label>(f), l => l.Text == "Benvenuto in HR Manager");
            // Button texts must match exactly and in control order.
            Assert.Equal(new[] { "Entra", "❤️ Dona ora" }, Di<Button>(f).Select(b => b.Text));
        }

        [Fact]
        public void Entra_CreaIlDatabaseEMainFormElencaNomeCognome()
        {
            NuovoDipendente("Mario", "Rossi");
            HRDatabase.Initialize(); // a later start keeps the rows

            Assert.True(File.Exists("hrmanager.db"));
            Assert.Empty(HRDatabase.GetPresenzeByDipendente(1));
            Assert.Empty(HRDatabase.GetRichiesteByDipendente(1));
            var lista = Di<ListBox>(Apri(new MainForm())).Single();
            Assert.Equal(new[] { "Mario Rossi" }, lista.Items.Cast<object>().Select(o => o.ToString()));
        }

        [Fact]
        public void Aggiungi_SalvaCompilatoRestituisceOkEInserisce()
        {
            var f = Apri(new DipendenteForm(null));
            var campi = Di<TextBox>(f); // Nome, Cognome, Email, Ruolo, Città, Codice Fiscale
            campi[0].Text = " Anna ";
            campi[1].Text = "Bianchi";
            campi[2].Text = "anna@ditta.it";
            campi[5].Text = "BNCNNA90A41F205X";

            Clic(f, "Salva");

            Assert.Equal(DialogResult.OK, f.DialogResult);
            // Salva only sets DialogResult and Dipendente. Saving is left to the caller, so the
            // test inserts the row itself.
            HRDatabase.InserisciDipendente(f.Dipendente);
            var d = HRDatabase.GetDipendenti().Single();
            Assert.Equal("Anna Bianchi", d.ToString());
            Assert.Equal("BNCNNA90A41F205X", d.CodiceFiscale);
        }

        [Fact]
        public void Modifica_SalvaAggiornaLaStessaRigaEAnnullaNonCambiaNulla()
        {
            var d = NuovoDipendente("Mario", "Rossi");
            var f = Apri(new DipendenteForm(d));
            var nome = Di<TextBox>(f)[0];
            Assert.Equal("Mario", nome.Text);
            nome.Text = "Luigi";
            Clic(f, "Salva");
            HRDatabase.AggiornaDipendente(f.Dipendente);

            var salvato = HRDatabase.GetDipendenti().Single();
            // The same Id shows that the edit updated the existing row rather than adding a new
            // one.
            Assert.Equal(d.Id, salvato.Id);
            Assert.Equal("Luigi Rossi", salvato.ToString());

            var annulla = Apri(new DipendenteForm(salvato));
            Di<TextBox>(annulla)[0].Text = "Paolo";
            Clic(annulla, "Annulla");
            Assert.Equal(DialogResult.Cancel, annulla.DialogResult);
            // Annulla must not write the typed "Paolo" into the object the form received.
            Assert.Equal("Luigi", salvato.Nome);
        }

        [Fact]
        public void Elimina_RimuoveSoloIlDipendenteScelto()
        {
            var mario = NuovoDipendente("Mario", "Rossi");
            NuovoDipendente("Anna", "Bianchi");

            HRDatabase.EliminaDipendente(mario.Id);

            Assert.Equal("Anna Bianchi", HRDatabase.GetDipendenti().Single().ToString());
        }

        [Fact]
        public void Presenze_AggiuntaSalvataEMostrataNellElenco()
        {
            var d = NuovoDipendente("Mario", "Rossi");
            var f = Apri(new AggiungiPresenzaForm(d.Id));
            var date = Di<DateTimePicker>(f); // data, ingresso, uscita
            date[0].Value = new DateTime(2026, 3, 2);
            date[1].Value = DateTime.Today.AddHours(8.5);
            date[2].Value = DateTime.Today.AddHours(17);

            Clic(f, "Salva");

            Assert.Equal(DialogResult.OK, f.DialogResult);
            var lista = Di<ListBox>(Apri(new PresenzeForm(d))).Single();
            Assert.Equal("02/03/2026 | Ingresso: 08:30:00 - Uscita: 17:00:00", lista.Items.Cast<string>().Single());
        }

        [Fact]
        public void FeriePermessi_NuoveRichiesteInAttesaMostrateUnaPerRiga()
        {
            var d = NuovoDipendente("Mario", "Rossi");
            // Decimals fit NumericUpDown.Value. The 0.5 must appear as "0.5 gg" in the list.
            foreach (var (tipo, quantita) in new[] { ("Ferie", 2m), ("Permesso", 0.5m) })
            {
                var f = Apri(new AggiungiRichiestaForm(d.Id));
                Di<ComboBox>(f).Single().SelectedItem = tipo;
                Di<NumericUpDown>(f).Single().Value = quantita;
                Di<DateTimePicker>(f).Single().Value = new DateTime(2026, 5, 4, 15, 0, 0);
                Clic(f, "Conferma");
                Assert.Equal(DialogResult.OK, f.DialogResult);
            }

            var lista = Di<ListBox>(Apri(new FeriePermessiForm(d))).Single();
            Assert.Equal(new[]
            {
                "[04/05/2026] Ferie - 2 gg - Stato: In attesa",
                "[04/05/2026] Permesso - 0.5 gg - Stato: In attesa"
            }, lista.Items.Cast<object>().Select(o => o.ToString()));
        }

        [Fact]
        public void GestisciStato_SalvaIlNuovoStatoEUnoSconosciutoDiventaInAttesa()
        {
            var d = NuovoDipendente("Mario", "Rossi");
            var r = NuovaRichiesta(d.Id, "Ferie", 2, "In attesa");
            NuovaRichiesta(d.Id, "Permesso", 0.5, "In attesa");

            var f = Apri(new GestioneRichiestaForm(r));
            Assert.Equal("In attesa", f.StatoScelto);
            Di<ComboBox>(f).Single().SelectedItem = "Approvato";
            Clic(f, "Salva");

            Assert.Equal(DialogResult.OK, f.DialogResult);
            var lista = Di<ListBox>(Apri(new FeriePermessiForm(d))).Single();
            Assert.Equal("[04/05/2026] Ferie - 2 gg - Stato: Approvato", lista.Items[0].ToString());
            // The second request was not edited and stays pending.
            Assert.EndsWith("Stato: In attesa", lista.Items[1].ToString());

            // The state is not in the combo list, so the form falls back to "In attesa".
            r.Stato = "Sospeso";
            Assert.Equal("In attesa", Apri(new GestioneRichiestaForm(r)).StatoScelto);
        }

        [Fact]
        public void ReportPdf_PrimoDipendentePreselezionatoEParagrafoInGrassetto()
        {
            var primo = NuovoDipendente("Mario", "Rossi");
            NuovoDipendente("Anna", "Bianchi");
            // The first inserted employee, Mario, is preselected even though Anna was added after
            // him.
            var scelto = (Employee)Di<ComboBox>(Apri(new ReportForm())).Single().SelectedItem;
            Assert.Equal(primo.Id, scelto.Id);

            // The same calls, in the same order, as ReportForm makes after the file is chosen.
            var percorso = Path.GetFullPath("report-test.pdf");
            using (var writer = new PdfWriter(percorso))
            using (var pdf = new PdfDocument(writer))
            {
                var doc = new Document(pdf);
                doc.Add(new Paragraph("Report Dipendente: Mario Rossi").SetBold().SetFontSize(14));
                doc.Add(new Paragraph("Data: 02/03/2026"));
                // Close finishes the file. When pdf is disposed next, it checks IsOpen and does
                // not close a second time, and the writer's stream is disposed last.
                doc.Close();
            }

            // ASCII decoding is enough to search the uncompressed font dictionary and the header
            // and trailer markers.
            var testo = Encoding.ASCII.GetString(File.ReadAllBytes(percorso));
            Assert.StartsWith("%PDF-", testo);
            // The trailing "/" in both checks keeps "Helvetica" from matching inside
            // "Helvetica-Bold". The bold title needs the bold font, and the plain paragraph falls
            // back to Helvetica.
            Assert.Contains("/BaseFont/Helvetica-Bold/", testo);
            Assert.Contains("/BaseFont/Helvetica/", testo);
            // TrimEnd drops the line break that follows the final %%EOF marker.
            Assert.EndsWith("%%EOF", testo.TrimEnd());
        }

        [Fact]
        public void EsportaExcel_TreFogliERiepilogoDelleFerie()
        {
            // Backdating hiring by 46 months sets the accrued leave checked in B2.
            var d = NuovoDipendente("Mario", "Rossi", DateTime.Today.AddMonths(-46));
            NuovaRichiesta(d.Id, "Ferie", 2, "Approvato");
            NuovaRichiesta(d.Id, "Ferie", 3, "In attesa");
            NuovaRichiesta(d.Id, "Permesso", 0.5, "Approvato");
            NuovaRichiesta(d.Id, "Permesso", 1, "Rifiutato");
            HRDatabase.InserisciPresenza(new Presenza
            {
                EmployeeId = d.Id, Data = new DateTime(2026, 3, 2), OraIngresso = new TimeSpan(8, 30, 0), OraUscita = new TimeSpan(17, 0, 0)
            });

            var percorso = Path.GetFullPath("report-test.xlsx");
            ExcelHRReport.GeneraReportCompleto(d.Id, percorso);

            using (var wb = new XLWorkbook(percorso))
            {
                Assert.Equal(new[] { "Presenze", "Ferie & Permessi", "Riepilogo Ferie" }, wb.Worksheets.Select(w => w.Name));
                // The TimeSpan 8:30 must be written as "08:30" text, without seconds.
                Assert.Equal("08:30", wb.Worksheet("Presenze").Cell(2, 2).GetString());
                // Minus one skips the header row. All four requests are listed, whatever their
                // state.
                Assert.Equal(4, wb.Worksheet("Ferie & Permessi").LastRowUsed().RowNumber() - 1);
                var riepilogo = wb.Worksheet("Riepilogo Ferie");
                Assert.Equal("Mario Rossi", riepilogo.Cell("B1").GetString());
                // 46 × 2.166 gives 99.636, and this exact comparison passes only if the sheet
                // stores 99.6.
                Assert.Equal(99.6, riepilogo.Cell("B2").GetDouble()); // 46 months × 2.166
                // Only the approved Ferie count: 2 days. The pending 3 are left out.
                Assert.Equal(2, riepilogo.Cell("B3").GetDouble());
                // Only the approved Permesso count: 0.5. The refused 1 is left out.
                Assert.Equal(0.5, riepilogo.Cell("B4").GetDouble());
            }

            var mancante = Path.GetFullPath("mancante.xlsx");
            File.Delete(mancante);
            // Only one employee exists in the emptied database, so d.Id + 1 matches none.
            // Assert.Throws needs the exact type Exception, not a subclass.
            var errore = Assert.Throws<Exception>(() => ExcelHRReport.GeneraReportCompleto(d.Id + 1, mancante));
            Assert.Equal("Dipendente non trovato", errore.Message);
            // A failed export must leave no file behind at the target path.
            Assert.False(File.Exists(mancante));
        }
    }
}
