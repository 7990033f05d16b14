/*
 * Base for operations over a list of primary keys of type T, holding a transaction flag for
 * subclasses and raising a progress event through OnNotifyProgress.
 */
namespace MasterDataManager.SharedMasterData.Control
{
    using System;
    using System.Collections.Generic;

    using SBO;

    public abstract class DatabaseOperationBase<T>
    {
        public event Action<ProgressEventArgs> NotifyProgress;

        protected readonly List<T> PrimaryKeys;
        protected readonly bool UseTransactions;

        protected DatabaseOperationBase(List<T> primaryKeys, bool useTransactions)
        {
            PrimaryKeys = primaryKeys;
            UseTransactions = useTransactions;
        }

        protected void OnNotifyProgress(ProgressEventArgs obj)
        {
            // Copied to a local so the null check and the call see the same handler.
            var eh = NotifyProgress;
            if (eh != null)
            {
                eh(obj);
            }
        }
    }
}
