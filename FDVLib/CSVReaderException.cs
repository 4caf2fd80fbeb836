/*
 * Exception type that only passes its message to the ApplicationException base.
 */
using System;

namespace FDVLib
{
    public class CSVReaderException : ApplicationException
    {
        public CSVReaderException(string message): base(message)
        {
        }
    }
}
