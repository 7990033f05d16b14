/*
 * Contract for checking business objects, singly or as a sequence, with each call yielding
 * BusinessObjectValidationError entries, and with events for progress and for the end of a run.
 */
namespace SBO.DI.BusinessObjectGenerators.Common
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Checks business objects before a generator writes them.
    /// </summary>
    public interface IB1BusinessObjectValidator
    {
        event Action<ProgressEventArgs> NotifyProgress;

        event Action<ValidationCompletedEventArgs> RunAsyncCompleted;

        void RefreshCache();

        IEnumerable<BusinessObjectValidationError> Validate(IB1BusinessObject businessObject);

        IEnumerable<BusinessObjectValidationError> Validate(IEnumerable<IB1BusinessObject> businessObjects);

        /// <summary>
        /// Returns nothing, so its results can reach callers only through the events.
        /// </summary>
        void ValidateAsync(IEnumerable<IB1BusinessObject> businessObjects);
    }
}
