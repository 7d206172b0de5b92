/*
 * Stores employees, attendance entries and leave or permit requests in a local SQLite file, and
 * maps rows to Employee, Presenza and RichiestaFeriePermesso objects. Initialize must run first,
 * because it creates the file and the three tables that every other method reads or writes. Each
 * method opens its own connection on the same file name, runs one parameterized statement and
 * disposes the connection on return, so no connection or transaction is shared between calls.
 * Presenze and FeriePermessi link to employees only through an EmployeeId integer column, with no
 * declared foreign key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;

namespace HRManagerApp
{
    public static class HRDatabase
    {
        /// <summary>
        /// Relative path, so the database file is resolved against the process's current working
        /// directory; every method builds its connection string from it.
        /// </summary>
        private static string dbFile = "hrmanager.db";

        public static void Initialize()
        {
            // A missing file is created empty; SQLite accepts a zero-length file as an empty
            // database, and the statements below then create the tables in it.
            if (!File.Exists(dbFile))
            {
                File.Create(dbFile).Close();
            }

            using var conn = new SqliteConnection($"Data Source={dbFile}");
            conn.Open();

            // Crea la tabella Dipendenti
            string sqlDip = @"CREATE TABLE IF NOT EXISTS Dipendenti (
                Id INTEGER PRIMARY KEY AUTOINCREMENT,
                Nome TEXT, Cognome TEXT, Email TEXT, Ruolo TEXT,
                DataAssunzione TEXT, DataNascita TEXT,
                CittaNascita TEXT, CodiceFiscale TEXT);";

            // Crea Presenze
            string sqlPres = @"CREATE TABLE IF NOT EXISTS Presenze (
                Id INTEGER PRIMARY KEY AUTOINCREMENT,
                EmployeeId INTEGER, Data TEXT,
                OraIngresso TEXT, OraUscita TEXT);";

            // Crea FeriePermessi
            string sqlFerie = @"CREATE TABLE IF NOT EXISTS FeriePermessi (
                Id INTEGER PRIMARY KEY AUTOINCREMENT,
                EmployeeId INTEGER, DataRichiesta TEXT,
                Quantita REAL, Tipo TEXT, Stato TEXT);";

            // The three statements use CREATE TABLE IF NOT EXISTS, so calling Initialize on every
            // start leaves existing tables and their rows untouched; dates and times are kept in
            // TEXT columns.
            using var cmdDip = new SqliteCommand(sqlDip, conn);
            using var cmdPres = new SqliteCommand(sqlPres, conn);
            using var cmdFerie = new SqliteCommand(sqlFerie, conn);
            cmdDip.ExecuteNonQuery();
            cmdPres.ExecuteNonQuery();
            cmdFerie.ExecuteNonQuery();
        }

        /// <summary>
        /// Reads every employee row in the order SQLite returns it, since there is no ORDER BY, and
        /// builds one Employee per row; an empty table gives an empty list.
        /// </summary>
        public static List<Employee> GetDipendenti()
        {
            var lista = new List<Employee>();
            using var conn = new SqliteConnection($"Data Source={dbFile}");
            conn.Open();
            using var cmd = new SqliteCommand("SELECT * FROM Dipendenti", conn);
            using var r = cmd.ExecuteReader();
            while (r.Read())
            {
                lista.Add(new Employee
                {
                    Id = Convert.ToInt32(r["Id"]),
                    Nome = r["Nome"].ToString() ?? "",
                    Cognome = r["Cognome"].ToString() ?? "",
                    Email = r["Email"].ToString() ?? "",
                    Ruolo = r["Ruolo"].ToString() ?? "",
                    DataAssunzione = DateTime.Parse(r["DataAssunzione"].ToString() ?? DateTime.Now.ToString()),
                    DataNascita = DateTime.Parse(r["DataNascita"].ToString() ?? DateTime.Now.ToString()),
                    CittaNascita = r["CittaNascita"].ToString() ?? "",
                    CodiceFiscale = r["CodiceFiscale"].ToString() ?? ""
                });
            }
            return lista;
        }

        /// <summary>
        /// Id is left to AUTOINCREMENT, so any Id already set on e is ignored, and e is not given
        /// the new key. Microsoft.Data.Sqlite binds the DateTime values as TEXT, which
        /// GetDipendenti parses back.
        /// </summary>
        public static void InserisciDipendente(Employee e)
        {
            using var conn = new SqliteConnection($"Data Source={dbFile}");
            conn.Open();
            var cmd = new SqliteCommand(@"INSERT INTO Dipendenti
                (Nome, Cognome, Email, Ruolo, DataAssunzione, DataNascita, CittaNascita, CodiceFiscale)
                VALUES (@n, @c, @e, @r, @da, @dn, @cn, @cf)", conn);
            cmd.Parameters.AddWithValue("@n", e.Nome);
            cmd.Parameters.AddWithValue("@c", e.Cognome);
            cmd.Parameters.AddWithValue("@e", e.Email);
            cmd.Parameters.AddWithValue("@r", e.Ruolo);
            cmd.Parameters.AddWithValue("@da", e.DataAssunzione);
            cmd.Parameters.AddWithValue("@dn", e.DataNascita);
            cmd.Parameters.AddWithValue("@cn", e.CittaNascita);
            cmd.Parameters.AddWithValue("@cf", e.CodiceFiscale);
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Overwrites all eight data columns of the row whose Id equals e.Id; if no row has that
        /// Id, nothing changes and no error is raised.
        /// </summary>
        public static void AggiornaDipendente(Employee e)
        {
            using var conn = new SqliteConnection($"Data Source={dbFile}");
            conn.Open();
            var cmd = new SqliteCommand(@"UPDATE Dipendenti SET
                Nome = @n, Cognome = @c, Email = @e, Ruolo = @r,
                DataAssunzione = @da, DataNascita = @dn,
                CittaNascita = @cn, CodiceFiscale = @cf
                WHERE Id = @id", conn);
            cmd.Parameters.AddWithValue("@n", e.Nome);
            cmd.Parameters.AddWithValue("@c", e.Cognome);
            cmd.Parameters.AddWithValue("@e", e.Email);
            cmd.Parameters.AddWithValue("@r", e.Ruolo);
            cmd.Parameters.AddWithValue("@da", e.DataAssunzione);
            cmd.Parameters.AddWithValue("@dn", e.DataNascita);
            cmd.Parameters.AddWithValue("@cn", e.CittaNascita);
            cmd.Parameters.AddWithValue("@cf", e.CodiceFiscale);
            cmd.Parameters.AddWithValue("@id", e.Id);
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Deletes only the employee row; Presenze and FeriePermessi rows carrying this EmployeeId
        /// stay in their tables.
        /// </summary>
        public static void EliminaDipendente(int id)
        {
            using var conn = new SqliteConnection($"Data Source={dbFile}");
            conn.Open();
            var cmd = new SqliteCommand("DELETE FROM Dipendenti WHERE Id = @id", conn);
            cmd.Parameters.AddWithValue("@id", id);
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Adds one attendance row. The date is bound as a DateTime and the entry and exit times as
        /// TimeSpan values, all stored as text that GetPresenzeByDipendente parses back.
        /// </summary>
        public static void InserisciPresenza(Presenza p)
        {
            using var conn = new SqliteConnection($"Data Source={dbFile}");
            conn.Open();
            var cmd = new SqliteCommand(@"INSERT INTO Presenze (EmployeeId, Data, OraIngresso, OraUscita)
                                          VALUES (@id, @d, @in, @out)", conn);
            cmd.Parameters.AddWithValue("@id", p.EmployeeId);
            cmd.Parameters.AddWithValue("@d", p.Data);
            cmd.Parameters.AddWithValue("@in", p.OraIngresso);
            cmd.Parameters.AddWithValue("@out", p.OraUscita);
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Returns one employee's attendance rows, unsorted; an id with no rows gives an empty
        /// list.
        /// </summary>
        public static List<Presenza> GetPresenzeByDipendente(int employeeId)
        {
            var lista = new List<Presenza>();
            using var conn = new SqliteConnection($"Data Source={dbFile}");
            conn.Open();
            var cmd = new SqliteCommand("SELECT * FROM Presenze WHERE EmployeeId = @id", conn);
            cmd.Parameters.AddWithValue("@id", employeeId);
            using var r = cmd.ExecuteReader();
            while (r.Read())
            {
                lista.Add(new Presenza
                {
                    Id = Convert.ToInt32(r["Id"]),
                    EmployeeId = Convert.ToInt32(r["EmployeeId"]),
                    Data = DateTime.Parse(r["Data"].ToString() ?? DateTime.Now.ToString()),
                    OraIngresso = TimeSpan.Parse(r["OraIngresso"].ToString() ?? "00:00"),
                    OraUscita = TimeSpan.Parse(r["OraUscita"].ToString() ?? "00:00")
                });
            }
            return lista;
        }

        /// <summary>
        /// Stores one leave or permit request. Quantita goes into a REAL column, and Tipo and Stato
        /// are free text with no allowed values enforced here.
        /// </summary>
        public static void InserisciRichiesta(RichiestaFeriePermesso r)
        {
            using var conn = new SqliteConnection($"Data Source={dbFile}");
            conn.Open();
            var cmd = new SqliteCommand(@"INSERT INTO FeriePermessi (EmployeeId, DataRichiesta, Quantita, Tipo, Stato)
                                          VALUES (@id, @d, @q, @t, @s)", conn);
            cmd.Parameters.AddWithValue("@id", r.EmployeeId);
            cmd.Parameters.AddWithValue("@d", r.DataRichiesta);
            cmd.Parameters.AddWithValue("@q", r.Quantita);
            cmd.Parameters.AddWithValue("@t", r.Tipo);
            cmd.Parameters.AddWithValue("@s", r.Stato);
            cmd.ExecuteNonQuery();
        }

        public static List<RichiestaFeriePermesso> GetRichiesteByDipendente(int employeeId)
        {
            var lista = new List<RichiestaFeriePermesso>();
            using var conn = new SqliteConnection($"Data Source={dbFile}");
            conn.Open();
            var cmd = new SqliteCommand("SELECT * FROM FeriePermessi WHERE EmployeeId = @id", conn);
            cmd.Parameters.AddWithValue("@id", employeeId);
            using var r = cmd.ExecuteReader();
            while (r.Read())
            {
                lista.Add(new RichiestaFeriePermesso
                {
                    Id = Convert.ToInt32(r["Id"]),
                    EmployeeId = Convert.ToInt32(r["EmployeeId"]),
                    DataRichiesta = DateTime.Parse(r["DataRichiesta"].ToString() ?? DateTime.Now.ToString()),
                    Quantita = Convert.ToDouble(r["Quantita"]),
                    Tipo = r["Tipo"].ToString() ?? "",
                    Stato = r["Stato"].ToString() ?? ""
                });
            }
            return lista;
        }

        /// <summary>
        /// Changes only the Stato text of one request and leaves its other columns as they are; an
        /// unknown richiestaId changes no row.
        /// </summary>
        public static void AggiornaStatoRichiesta(int richiestaId, string nuovoStato)
        {
            using var conn = new SqliteConnection($"Data Source={dbFile}");
            conn.Open();
            var cmd = new SqliteCommand("UPDATE FeriePermessi SET Stato = @s WHERE Id = @id", conn);
            cmd.Parameters.AddWithValue("@s", nuovoStato);
            cmd.Parameters.AddWithValue("@id", richiestaId);
            cmd.ExecuteNonQuery();
        }
    }
}
