namespace SBO.DI.BusinessObjectGenerators.Common
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Writes business objects into DI objects of type T and adds them to the company.
    /// </summary>
    public interface IB1BusinessObjectGenerator<T>
    {
        event Action<ProgressEventArgs> NotifyProgress;

        event Action<DatabaseOperationCompletedNotificationEventArgs> RunAsyncCompleted;

        void RefreshCache();

        List<DatabaseOperationResult> Add(IEnumerable<IB1BusinessObject> businessObjects, bool useTransactions = false, bool tryAllIfFailing = false);

        void AddAsync(IEnumerable<IB1BusinessObject> businessObjects, bool useTransactions = false, bool tryAllIfFailing = false);

        void Add(IB1BusinessObject businessObject);

        T GetBusinessObject(IB1BusinessObject businessObject);
    }
}
