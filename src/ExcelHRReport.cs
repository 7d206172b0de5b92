/*
 * Builds a three-sheet Excel workbook for one employee with ClosedXML and saves it to the given
 * path. The sheets hold attendance rows, leave and permit requests, and a summary comparing
 * accrued leave with what has been approved. All data comes from HRDatabase lookups made before
 * the workbook is created.
 */
using System;
using ClosedXML.Excel;

namespace HRManagerApp
{
    public static class ExcelHRReport
    {
        public static void GeneraReportCompleto(int employeeId, string percorso)
        {
            var dipendente = HRDatabase.GetDipendenti().Find(d => d.Id == employeeId);
            // Looks up the employee in the full list by Id; an unknown id throws before any
            // workbook is created, so no file is written.
            if (dipendente == null) throw new Exception("Dipendente non trovato");

            var richieste = HRDatabase.GetRichiesteByDipendente(employeeId);
            var presenze = HRDatabase.GetPresenzeByDipendente(employeeId); // lista di presenze del dipendente

            using (var workbook = new XLWorkbook())
            {
                // Foglio Presenze
                var wsPresenze = workbook.Worksheets.Add("Presenze");
                wsPresenze.Cell(1, 1).Value = "Data";
                wsPresenze.Cell(1, 2).Value = "Ingresso";
                wsPresenze.Cell(1, 3).Value = "Uscita";

                // Row 1 holds headers, so data starts at row 2 and moves down one row per record;
                // with no records only the header row is written.
                int row = 2;
                foreach (var pres in presenze)
                {
                    // Dates and times go in as formatted text, with the date in the current
                    // culture's short form, while Quantita below goes in as a number.
                    wsPresenze.Cell(row, 1).Value = pres.Data.ToShortDateString();
                    wsPresenze.Cell(row, 2).Value = pres.OraIngresso.ToString(@"hh\:mm");
                    wsPresenze.Cell(row, 3).Value = pres.OraUscita.ToString(@"hh\:mm");
                    row++;
                }

                // Foglio Richieste Ferie/Permessi
                var wsRichieste = workbook.Worksheets.Add("Ferie & Permessi");
                wsRichieste.Cell(1, 1).Value = "Data Richiesta";
                wsRichieste.Cell(1, 2).Value = "Tipo";
                wsRichieste.Cell(1, 3).Value = "Quantità";
                wsRichieste.Cell(1, 4).Value = "Stato";

                row = 2;
                foreach (var r in richieste)
                {
                    wsRichieste.Cell(row, 1).Value = r.DataRichiesta.ToShortDateString();
                    wsRichieste.Cell(row, 2).Value = r.Tipo;
                    wsRichieste.Cell(row, 3).Value = r.Quantita;
                    wsRichieste.Cell(row, 4).Value = r.Stato;
                    row++;
                }

                // Foglio Riepilogo Ferie/Permessi
                var wsRiepilogo = workbook.Worksheets.Add("Riepilogo Ferie");
                double ferieGodute = 0;
                double permessiGoduti = 0;

                foreach (var r in richieste)
                {
                    // Only requests whose Stato is exactly "Approvato" are counted, and any Tipo
                    // other than "Ferie" adds to the permits total.
                    if (r.Stato == "Approvato")
                    {
                        if (r.Tipo == "Ferie") ferieGodute += r.Quantita;
                        else permessiGoduti += r.Quantita;
                    }
                }

                double ferieMaturate = CalcolaFerieMaturate(dipendente.DataAssunzione);

                wsRiepilogo.Cell("A1").Value = "Dipendente";
                wsRiepilogo.Cell("B1").Value = $"{dipendente.Nome} {dipendente.Cognome}";
                wsRiepilogo.Cell("A2").Value = "Ferie Maturate";
                wsRiepilogo.Cell("B2").Value = ferieMaturate;
                wsRiepilogo.Cell("A3").Value = "Ferie Godute";
                wsRiepilogo.Cell("B3").Value = ferieGodute;
                wsRiepilogo.Cell("A4").Value = "Permessi Goduti";
                wsRiepilogo.Cell("B4").Value = permessiGoduti;

                workbook.SaveAs(percorso);
            }
        }

        /// <summary>
        /// Counts whole calendar months between the hire month and the current month, ignoring
        /// days. Hired in March and run in January four years later gives 4*12 + 1 - 3 = 46 months,
        /// 46 * 2.166 = 99.636, rounded to 99.6. A hire date in the future gives a negative value.
        /// </summary>
        private static double CalcolaFerieMaturate(DateTime dataAssunzione)
        {
            // Esempio semplice: 2,166 giorni per mese lavorato
            return Math.Round(((DateTime.Now.Year - dataAssunzione.Year) * 12 + DateTime.Now.Month - dataAssunzione.Month) * 2.166, 1);
        }
    }
}
