using System;

namespace SBO.DI
{
    /// <summary>
    /// The results of a database operation.
    /// </summary>
    public class DatabaseOperationResult
    {
        /// <summary>
        /// Create a new Result Item
        /// </summary>
        /// <param name="resultType">The type of the result (Warning, Information, Error, Exception)</param>
        /// <param name="message">Message relating to an informational, warning or error result.</param>
        public DatabaseOperationResult(DatabaseOperationResultType resultType, string message, Exception exception, object source)
        {
            ResultType = resultType;
            Message = message;
            Exception = exception;
            // Source is optional and may stay null; consumers must check it before casting to a
            // row or entity.
            Source = source;
        }

        /// <summary>
        /// The type of the result (Warning, Information, Error, Exception)        
        /// </summary>
        public DatabaseOperationResultType ResultType { get; internal set; }

        /// <summary>
        /// Message set for informational, warning or error results.
        /// </summary>
        public string Message { get; internal set; }

        /// <summary>
        /// Exception set for exception results        
        /// </summary>
        public Exception Exception { get; set; }

        /// <summary>
        /// The source of the result, this could be a DataRow or an Entity.
        /// This may be null and should be checked before attempting to use.
        /// </summary>
        public object Source { get; private set; }

        /// <summary>
        /// Renders as "type - message", for example "Error - Item not found"; the exception and
        /// source are left out.
        /// </summary>
        public override string ToString()
        {
            // A null message yields "Error - " rather than failing, because String.Format writes
            // null arguments as empty text.
            return String.Format("{0} - {1}", ResultType, Message);
        }
    }
}
