using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace TordaBex.Tests
{
    /// <summary>
    /// The database stand-in of the tests: db/start.sh (MariaDB in sql_mode ORACLE, database,
    /// user and password dravoria) is run once per test run, and the layers reach it through ODBC.
    /// </summary>
    internal static class DatabaseStandIn
    {
        public const string Database = "dravoria";
        public const string User = "dravoria";
        public const string Password = "dravoria";
        public const string ProviderType = "ODBC";
        public const string Provider = "MariaDB Unicode";

        private static readonly Lazy<bool> started = new Lazy<bool>(() => Start());

        public static void EnsureStarted()
        {
            if (!started.Value)
                throw new InvalidOperationException("db/start.sh failed");
        }

        /// <summary>A key no earlier run has used, for rows the test writes.</summary>
        public static string NewKey(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        public static int NewNumber()
        {
            return Math.Abs(Guid.NewGuid().GetHashCode() % 1000000000);
        }

        /// <summary>A row through a parameterised insert on the JT layer's connection: column, type, value.</summary>
        public static void Insert(JTDBConn.cDBConn conn, string table, params object[] values)
        {
            var names = new string[values.Length / 3];
            for (int i = 0; i < names.Length; i++)
                names[i] = (string)values[3 * i];
            conn.NewInsertCommand("insert into " + table + " (" + string.Join(", ", names) + ") values (" + string.Join(", ", names.Select(n => "?")) + ")");
            for (int i = 0; i < names.Length; i++)
                conn.NewParameterValue("Insert", names[i], (string)values[3 * i + 1], 255, values[3 * i + 2]);
            int rows = 0;
            Xunit.Assert.Equal("OK", conn.ExecuteInsertSQL(ref rows));
        }

        private static bool Start([CallerFilePath] string thisFile = "")
        {
            string script = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(thisFile), "..", "..", "db", "start.sh"));
            var info = new ProcessStartInfo("bash", "\"" + script + "\"") { UseShellExecute = false };
            using (var process = Process.Start(info))
            {
                process.WaitForExit();
                return process.ExitCode == 0;
            }
        }
    }
}
