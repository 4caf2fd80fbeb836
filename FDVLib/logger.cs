using System;
using System.IO;
using System.Security;

namespace FDVLib
{
    /// <summary>
    /// logger.
    /// </summary>
    public class Logger : IDisposable
    {

        #region menber variavle
        /// <summary>
        /// stream.
        /// </summary>
        private StreamWriter stream;

        /// <summary>
        /// IDisposable?
        /// </summary>
        private bool disposed;

        #endregion menber variavle

        #region constractor

        /// <summary>
        /// Initializes a new instance of the <see cref="Logger"/> class with no constarint.
        /// </summary>
        public Logger()
            : this("log.log", true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Logger"/> class specifying whether or not to use the same file name.
        /// </summary>
        /// <param name="logfile">file name.</param>
        /// <param name="notUseOldFile">V:not use the same file name</param>
        public Logger(string logfile, bool notUseOldFile)
            : this(logfile, notUseOldFile, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Logger"/> class specifying whether or not to use the same file name and whether or not to save it.
        /// </summary>
        /// <param name="logfile">file name.</param>
        /// <param name="notUseOldFile">V: not use the same file name</param>
        /// <param name="keepOldFileForRecord">: save the existing file immediately before the deletion.</param>
        public Logger(string logfile, bool notUseOldFile, bool keepOldFileForRecord)
        {
            // Non-short-circuit & evaluates both operands; with bools the result is the same as
            // &&.
            if (File.Exists(logfile) & notUseOldFile)
            {
                // 今あるファイルを直近のものとして上書きして残す　true
                if (keepOldFileForRecord)
                {
                    DateTime dt = File.GetLastWriteTime(logfile);

                    string YY = dt.Year.ToString();
                    string MM = dt.Month.ToString();
                    string DD = dt.Day.ToString();

                    string hh = dt.Hour.ToString();
                    string mm = dt.Minute.ToString();
                    string ss = dt.Second.ToString();

                    // Fields are not zero-padded, so names are not fixed-width and can collide,
                    // e.g. 1 Nov 1:05:09 and 11 Jan 10:05:09 both give "2024111_1059". Copy
                    // overwrites on collision. The backup goes to the current directory, not the
                    // log's folder.
                    string nameWithTimeStump = YY + MM + DD + "_" + hh + mm + ss;
                    string nameExNotExt = Path.GetFileNameWithoutExtension(logfile);
                    string nameExt = Path.GetExtension(logfile);

                    string newName = nameWithTimeStump + nameExNotExt + nameExt;

                    File.Copy(logfile, newName, true);
                }

                File.Delete(logfile);
            }

            // Opens in append mode. When the old file was not deleted, new lines follow the
            // existing content.
            stream = new StreamWriter(logfile, true);
        }

        #endregion constractor

        #region destractor

        /// <summary>
        /// public IDisposable Dispose.
        /// </summary>
        public void Dispose()
        {
            // The flag makes repeated Dispose calls harmless; the writer is only flushed when it
            // is closed.
            if (!disposed)
            {
                stream.Close();
                disposed = true;
            }
        }

        #endregion destractor

        #region public method

        /// <summary>
        /// public add text when logging.
        /// </summary>
        /// <param name="txtToLog">string value for logging.</param>
        public void @add(string txtToLog)
        {
            stream.WriteLine(txtToLog);
        }

        #endregion public method
    }
}
