/*
 * Plain data record for one employee. Strings start as empty text so form boxes and trims never
 * get null, while dates start at DateTime.MinValue, which the editor treats as unset.
 */
using System;

namespace HRManagerApp
{
    public class Employee
    {
        public int Id { get; set; }
        public string Nome { get; set; } = "";
        public string Cognome { get; set; } = "";
        public string Email { get; set; } = "";
        public string Ruolo { get; set; } = "";
        public DateTime DataAssunzione { get; set; }
        public DateTime DataNascita { get; set; }
        public string CittaNascita { get; set; } = "";
        public string CodiceFiscale { get; set; } = "";

        public override string ToString()
        {
            return $"{Nome} {Cognome}";
        }
    }
}
