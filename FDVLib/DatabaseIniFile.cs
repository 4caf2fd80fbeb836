/*
 * Reads and writes the user's database connection settings in the per-user INI file named by
 * cStartData.UserINIFile. Each line holds one "Key=value" pair, encrypted on its own with
 * cStartData.Cryptate and decrypted with DeCryptate. ReadIniFile fills the properties from the
 * file, and SaveIniFile writes them all back. UpdatePassword is the public entry point: it reads
 * the file, and it changes and saves the password only when the stored user and database address
 * match the arguments.
 */
using System;
using System.IO;
using System.Security.Principal;

namespace FDVLib
{
    public class DatabaseIniFile
    {
        public string Logon { get; set; }

        public string Username { get; set; }
        public string Password { get; set; }
        public string Address { get; set; }
        public string Provider { get; set; }
        public string OSAuthent { get; set; }
        public string TempPath { get; set; }

        private void SaveIniFile()
        {
            string userName = WindowsIdentity.GetCurrent().Name;
            if (userName.IndexOf(@"\") > -1)
                userName = userName.Substring(userName.IndexOf(@"\") + 1);
            // The StreamWriter overwrites the whole file, so every property must be set before
            // saving or its stored value is lost.
            var sw = new StreamWriter(cStartData.UserINIFile);
            sw.WriteLine(cStartData.Cryptate("Logon=" + Logon));
            sw.WriteLine(cStartData.Cryptate("Username=" + Username));
            sw.WriteLine(cStartData.Cryptate("Password=" + Password));
            sw.WriteLine(cStartData.Cryptate("DatabaseAlias=" + Address));
            sw.WriteLine(cStartData.Cryptate("DBProvider=" + Provider));
            sw.WriteLine(cStartData.Cryptate("OsAuthent=" + OSAuthent));
            sw.WriteLine(cStartData.Cryptate("JTTempPath=" + TempPath));
            sw.Close();
            // Re-reads the file into cStartData so its shared settings match what was just
            // written.
            cStartData.ReadIniFile();
        } //Save

        /// <summary>
        /// Read the user INI file
        /// </summary>
        private void ReadIniFile()
        {
            string path = cStartData.UserINIFile;

            // If the file is missing, every property stays null.
            if (System.IO.File.Exists(path))
            {
                using (StreamReader srLoad = File.OpenText(path))
                {
                    string s;
                    // Decrypted lines that match no known key are ignored.
                    while ((s = srLoad.ReadLine()) != null)
                    {
                        s = cStartData.DeCryptate(s);
                        ParseUserINIFile(s);
                    }
                }
            }
        }

        private void ParseUserINIFile(string s)
        {
            // Each check matches the key as a prefix, then skips the key and the "=" sign; for
            // example, "Logon=abc" gives Substring(6) = "abc". The length guard keeps Substring
            // from throwing on short lines.
            if (s.Length > 5 && s.Substring(0, 5) == "Logon")
            {
                Logon = s.Substring(6);
                return;
            }
            if (s.Length > 8 && s.Substring(0, 8) == "Username")
            {
                // Username is stored in upper case, so the userId comparison in UpdatePassword
                // only matches an upper-case argument.
                Username = s.Substring(9).ToUpper();
                return;
            }
            if (s.Length > 8 && s.Substring(0, 8) == "Password")
            {
                Password = s.Substring(9);
                return;
            }
            if (s.Length > 13 && s.Substring(0, 13) == "DatabaseAlias")
            {
                Address = s.Substring(14);
                return;
            }
            if (s.Length > 9 && s.Substring(0, 9) == "OsAuthent")
            {
                OSAuthent = s.Substring(10).ToUpper();
                return;
            }
            if (s.Length > 10 && s.Substring(0, 10) == "DBProvider")
            {
                Provider = s.Substring(11);
                return;
            }
            // "JTTempPath" has 10 characters, so Substring(11) skips it and the "=" sign; for
            // example, "JTTempPath=C:\t" gives "C:\t".
            if (s.Length > 11 && s.Substring(0, 10) == "JTTempPath")
            {
                TempPath = s.Substring(11);
            }
        } //ParseUserINIFile

        public static void UpdatePassword (string userId, string pwd, string databaseAddress)
        {
            DatabaseIniFile iniFile = new DatabaseIniFile();
            iniFile.ReadIniFile();
            // Both comparisons are exact and case-sensitive, so a mismatch leaves the file
            // untouched and gives no error.
            if (userId == iniFile.Username && databaseAddress == iniFile.Address)
            {
                iniFile.Password = pwd;
                iniFile.SaveIniFile();
            }
        }
    }
}
