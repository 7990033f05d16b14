/*
 * Carries the error list from an asynchronous validation run to RunAsyncCompleted handlers. Result
 * is null when the background validation threw.
 */
using System.Collections.Generic;

namespace SBO.DI.BusinessObjectGenerators.Common
{
    /// <summary>
    /// Validation completed async event args
    /// </summary>
    public class ValidationCompletedEventArgs : System.EventArgs
    {
        public ValidationCompletedEventArgs(IEnumerable<BusinessObjectValidationError> result)
        {
            Result = result;
        }

        public IEnumerable<BusinessObjectValidationError> Result { get; set; }
    }
}
