using System.IO;
using System.Text;

namespace Invoicing
{
    /// <summary>
    /// This class handles the writing of data to a file.
    /// It counts the lines written and wraps the normal methods in the stream-writer class.
    /// </summary>
    public class ISYStreamWriter
    {
        StreamWriter stream;
        private int linesWritten;

        public int LinesWritten
        {
            get { return linesWritten; }
        }

        /// <summary>
        /// Each write adds to the end of an existing file rather than replacing it, so running the
        /// same batch again adds its lines again.
        /// </summary>
        public ISYStreamWriter(string path)
        {
            // Opens the file at the given path for appending, creating it if it does not exist.
            stream = new StreamWriter(path, true, Encoding.Default);
        }

        /// <summary>
        /// Write text on a new line
        /// </summary>
        /// <param name="text">The text to be written as a single line</param>
        public void WriteLine(string text)
        {
            if (stream != null)
            {
                stream.WriteLine(text);
                // Counts only lines actually written, so LinesWritten stays 0 when there is no
                // stream.
                linesWritten++;
            }
        }

        /// <summary>
        /// Closes the file that has been written to
        /// </summary>
        public void Close()
        {
            if (stream != null)
            {
                stream.Close();
            }
        }
    }
}
