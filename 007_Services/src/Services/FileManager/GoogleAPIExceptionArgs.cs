using System;
using System.Collections.Generic;

namespace CyneRex.FileManager
{
    /// <summary>
    /// An error of a request to Google's services while the manager dumped the spreadsheets
    /// </summary>
    public class GoogleAPIExceptionArgs : EventArgs
    {
        public GoogleAPIExceptionArgs(Exception exception, string message, IEnumerable<Guid> associatedTasks, bool isCritical)
        {
            Exception = exception;
            Message = message;
            AssociatedTasks = associatedTasks;
            IsCritical = isCritical;
        }

        public Exception Exception { get; }
        public string Message { get; }
        /// <summary>The tasks that use the spreadsheet, or null for an error of no one spreadsheet</summary>
        public IEnumerable<Guid> AssociatedTasks { get; }
        public bool IsCritical { get; }
    }
}
