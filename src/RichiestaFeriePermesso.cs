using System;

namespace HRManagerApp
{
    /// <summary>
    /// Data record for a leave or permit request; Tipo and Stato start as empty strings rather than
    /// null.
    /// </summary>
    public class RichiestaFeriePermesso
    {
        public int Id { get; set; }
        public int EmployeeId { get; set; }
        public DateTime DataRichiesta { get; set; }
        public string Tipo { get; set; } = "";
        public double Quantita { get; set; }
        public string Stato { get; set; } = "";

        /// <summary>
        /// Uses the same text layout as the request lines in the PDF report.
        /// </summary>
        public override string ToString()
        {
            return $"[{DataRichiesta:dd/MM/yyyy}] {Tipo} - {Quantita} gg - Stato: {Stato}";
        }
    }
}
