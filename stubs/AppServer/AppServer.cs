// Stand-in for the application server: answers the library's WCF contract from an in-memory
// SQLite database. Data packets travel as text: one line per row, values separated by tabs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using LegacyAppServerBridge.ServiceReference;
using Mono.Data.Sqlite;

namespace AppServer
{
    /// <summary>
    /// One instance keeps the state for every session. An SQLite error in the AS_* members reaches
    /// the client as a FaultException carrying SQLite's message.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, IncludeExceptionDetailInFaults = true)]
    public class AppServer : IAppServerWcfContract
    {
        readonly string user;
        readonly string password;
        readonly SqliteConnection db = new SqliteConnection("Data Source=:memory:");
        int process = 0;

        public AppServer(string user, string password)
        {
            this.user = user;
            this.password = password;
            db.Open();
        }

        /// <summary>
        /// Runs sql with values bound to its ? marks in order; values beyond the marks are ignored.
        /// Returns the rows read and, in changed, the number of rows changed.
        /// </summary>
        List<object[]> Query(string sql, IList<object> values, out int changed)
        {
            using (SqliteCommand cmd = new SqliteCommand(sql, db))
            {
                for (int i = 0; i < sql.Count(c => c == '?') && i < values.Count; i++)
                    cmd.Parameters.Add(new SqliteParameter { Value = values[i] });
                List<object[]> rows = new List<object[]>();
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                    changed = reader.RecordsAffected;
                }
                return rows;
            }
        }

        static string Packet(List<object[]> rows)
        {
            return string.Join("\n", rows.Select(row => string.Join("\t", row)));
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            ErrorCount = 0;
            int changed;
            foreach (string line in ((string)Delta).Split('\n'))
            {
                string[] values = line.Split('\t');
                string marks = string.Join(", ", values.Select(v => "?"));
                try
                {
                    Query("INSERT INTO " + ProviderName + " VALUES (" + marks + ")", values, out changed);
                }
                catch (SqliteException)
                {
                    ErrorCount++;
                }
            }
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            int changed;
            List<object[]> rows = Query(CommandText == "" ? "SELECT * FROM " + ProviderName : CommandText, Params, out changed);
            RecsOut = rows.Count;
            return Packet(rows);
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            return string.Join("\t", Data);
        }

        public object AS_GetProviderNames()
        {
            int changed;
            return Packet(Query("SELECT name FROM sqlite_master WHERE type = 'table'", new object[0], out changed));
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            int changed;
            return string.Join("\t", Query("PRAGMA table_info(" + ProviderName + ")", new object[0], out changed).Select(column => column[1]));
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            int changed;
            Query(CommandText, Params == null ? new object[0] : new[] { Params }, out changed);
            Params = changed;
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            if (user.Equals(pDataIN[0]) && password.Equals(pDataIN[1]))
            {
                pDataOUT = new object[] { user };
                pStError = "";
                return 0;
            }
            pDataOUT = new object[0];
            pStError = "Usuario o clave incorrectos";
            return 1;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            pDataOUT = pDataIN;
            return ++process;
        }

        public DateTime BuscarFechaServidor()
        {
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Console.WriteLine("ActualizarSalidas " + pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            pDataOUT = pArrPrograma.Select(code => (object)Path.GetFullPath(code + ".exe")).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Console.WriteLine(string.Join(" ", pDataIN));
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Console.WriteLine("AsignaEmpresa " + pDataIN[0]);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pStError = "";
            try
            {
                int changed;
                List<object[]> rows = Query((string)pDataIN[0], pDataIN.Skip(1).ToList(), out changed);
                pDataOUT = rows.SelectMany(row => row).Select(value => value is DBNull ? null : value).ToArray();
                return rows.Count > 0 ? rows.Count : changed;
            }
            catch (SqliteException ex)
            {
                pDataOUT = new object[0];
                pStError = ex.Message;
                return -1;
            }
        }
    }
}
