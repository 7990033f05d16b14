using System;
using System.Collections.Generic;

namespace SBO.DI
{
    /// <summary>
    /// Arguments passed by the database operation completed notification
    /// </summary>
    public class DatabaseOperationCompletedNotificationEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DatabaseOperationCompletedNotificationEventArgs(IEnumerable<DatabaseOperationResult> result)
        {
            // The sequence is stored as given, not copied, so a lazy query is evaluated again on
            // each enumeration of Result.
            Result = result;
        }

        /// <summary>
        /// The result of the operation
        /// </summary>
        public IEnumerable<DatabaseOperationResult> Result { get; private set; }
    }
}
