/*
 * Opens a text log for appending, optionally archiving and removing an existing file first. The
 * two shorter constructors chain to the full one with default arguments: "log.log", start a fresh
 * file, and keep the old one. When the file exists and a fresh file is asked for, it is copied to
 * a timestamp-prefixed name if kept, then deleted, before a StreamWriter opens it. add writes one
 * line per call, and Dispose closes the writer once.
 */
using System;
using System.IO;

namespace JTLib
{
    public class Logger : IDisposable
    {
        private StreamWriter stream;
 
        public Logger() : this("log.log", true)
        {
        }

        public Logger(String logfile, bool notUseOldFile) : this(logfile, notUseOldFile, true)
        {
        }
        private bool disposed = false;

        public Logger(String logfile, bool notUseOldFile, bool keepOldFileForRecord)
        {
            if (File.Exists(logfile) && notUseOldFile)
            {
                if (keepOldFileForRecord)
                {
                    DateTime oldDate = File.GetLastWriteTime(logfile);
                    string year = oldDate.Year.ToString();
                    string month = oldDate.Month.ToString();
                    string day = oldDate.Day.ToString();
                    string hour = oldDate.Hour.ToString();
                    string minute = oldDate.Minute.ToString();
                    string second = oldDate.Second.ToString();

                    // Each date part is written without zero padding, so the prefix length varies
                    // with the values, e.g. month 3 and day 5 give "35".
                    string logInfoToName = year + month + day + "_" + hour + minute + second;
                    // Path.GetFileNameWithoutExtension drops any directory, so the archive copy is
                    // written relative to the current working directory, not next to the log.
                    string newLogFileName = logInfoToName + System.IO.Path.GetFileNameWithoutExtension(logfile) + System.IO.Path.GetExtension(logfile);

                    // Overwrite is true, so an earlier archive with the same name is replaced.
                    System.IO.File.Copy(logfile, newLogFileName, true);
                }
                
                System.IO.File.Delete(logfile);
            }

            // The writer appends, which only matters when the old file was kept; otherwise the
            // file was just deleted.
            this.stream = new StreamWriter(logfile, true);
        }

        public void add(string txtToLog)
        {
            this.stream.WriteLine(txtToLog);
        }
        public void Dispose()
        {
            // The flag keeps a repeated Dispose from closing the writer a second time.
            if (!disposed)
            {
                this.stream.Close();
                disposed = true;
            }

        }
    }
}
