using System;
using System.Diagnostics;
using System.IO;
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
