using System;

namespace GaldeVik
{
    /// <summary>An error that the renderer reports to its owner instead of throwing it.</summary>
    public class ReportErrorEventArgs : EventArgs
    {
        public ReportErrorEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }
}
