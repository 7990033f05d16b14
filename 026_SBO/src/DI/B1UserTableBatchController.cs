using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace SBO.DI
{
    /// <summary>
    /// Sync methods return results directly. Async methods report them only through
    /// RunAsyncCompleted, with progress through NotifyProgress. Only Add, or a direct
    /// ExecuteDatabaseOperation call, can request automatic code and name.
    /// </summary>
    public class B1UserTableBatchController
    {
        #region Event

        /// <summary>
        /// Notifies the progress.
        /// </summary>
        public event Action<ProgressEventArgs> NotifyProgress;

        /// <summary>
        /// Notifies the database operation completed.
        /// </summary>
        public event Action<DatabaseOperationCompletedNotificationEventArgs> RunAsyncCompleted;

        #endregion

        #region Public Method

        /// <summary>
        /// Adds the specified objects.
        /// </summary>
        /// <param name="objects">The data base objects.</param>
        /// <param name="autoCode">if set to <c>true</c> [automatic code].</param>
        /// <param name="autoName">if set to <c>true</c> [automatic name].</param>
        /// <param name="useTransactions">if set to <c>true</c> [use transactions].</param>
        /// <param name="tryAllIfFailing">if set to <c>true</c> [try all if failing].</param>
        /// <returns></returns>
        public List<DatabaseOperationResult> Add(IEnumerable<IB1Object> objects, bool autoCode = false, bool autoName = false, bool useTransactions = false,
                                       bool tryAllIfFailing = false)
        {
            // ToDictionary throws ArgumentException when the same object appears twice and
            // ArgumentNullException for a null element. Both happen before any database work
            // starts. Each object may appear at most once per batch.
            return ExecuteDatabaseOperation(objects.ToDictionary(x => x, x => ExecutionDatabaseOperation.Add), autoCode, autoName, useTransactions,
                                     tryAllIfFailing);
        }

        /// <summary>
        /// Async Adds the specified objects.
        /// </summary>
        /// <param name="objects">The data base objects.</param>
        /// <param name="autoCode">if set to <c>true</c> [automatic code].</param>
        /// <param name="autoName">if set to <c>true</c> [automatic name].</param>
        /// <param name="useTransactions">if set to <c>true</c> [use transactions].</param>
        /// <param name="tryAllIfFailing">if set to <c>true</c> [try all if failing].</param>
        public void AddAsync(IEnumerable<IB1Object> objects, bool autoCode = false, bool autoName = false, bool useTransactions = false,
                                       bool tryAllIfFailing = false)
        {
            // A new worker is created per call, so concurrent async calls run independently.
            // Completion is raised through RunAsyncCompleted, on the thread BackgroundWorker uses
            // for RunWorkerCompleted.
            var backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += BackgroundWorkerDoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;
            // The dictionary is built on the caller's thread before the worker starts, so a
            // duplicate or null object throws here to the caller, not inside the worker.
            backgroundWorker.RunWorkerAsync(new OperationParams(objects.ToDictionary(x => x, x => ExecutionDatabaseOperation.Add), useTransactions,
                                                                tryAllIfFailing, autoCode, autoName));
        }

        /// <summary>
        /// Updates the specified objects.
        /// </summary>
        /// <param name="objects">The data base objects.</param>
        /// <param name="useTransactions">if set to <c>true</c> [use transactions].</param>
        /// <param name="tryAllIfFailing">if set to <c>true</c> [try all if failing].</param>
        /// <returns></returns>
        public List<DatabaseOperationResult> Update(IEnumerable<IB1Object> objects, bool useTransactions = false, bool tryAllIfFailing = false)
        {
            // Updates never generate a code or name; the auto flags are forced to false.
            return ExecuteDatabaseOperation(objects.ToDictionary(x => x, x => ExecutionDatabaseOperation.Update), false, false, useTransactions,
                                     tryAllIfFailing);
        }

        /// <summary>
        /// Async Updates the specified objects.
        /// </summary>
        /// <param name="objects">The data base objects.</param>
        /// <param name="useTransactions">if set to <c>true</c> [use transactions].</param>
        /// <param name="tryAllIfFailing">if set to <c>true</c> [try all if failing].</param>
        public void UpdateAsync(IEnumerable<IB1Object> objects, bool useTransactions = false, bool tryAllIfFailing = false)
        {
            var backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += BackgroundWorkerDoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;
            backgroundWorker.RunWorkerAsync(new OperationParams(objects.ToDictionary(x => x, x => ExecutionDatabaseOperation.Update), useTransactions,
                                                                tryAllIfFailing, false, false));
        }

        /// <summary>
        /// Adds or Updates the specified objects.
        /// </summary>
        /// <param name="objects">The data base objects.</param>
        /// <param name="useTransactions">if set to <c>true</c> [use transactions].</param>
        /// <param name="tryAllIfFailing">if set to <c>true</c> [try all if failing].</param>
        /// <returns></returns>
        public List<DatabaseOperationResult> AddOrUpdate(IEnumerable<IB1Object> objects, bool useTransactions = false, bool tryAllIfFailing = false)
        {
            return ExecuteDatabaseOperation(objects.ToDictionary(x => x, x => ExecutionDatabaseOperation.AddOrUpdate), false, false, useTransactions,
                                     tryAllIfFailing);
        }

        /// <summary>
        /// Adds or Updates the async.
        /// </summary>
        /// <param name="objects">The data base objects.</param>
        /// <param name="useTransactions">if set to <c>true</c> [use transactions].</param>
        /// <param name="tryAllIfFailing">if set to <c>true</c> [try all if failing].</param>
        public void AddOrUpdateAsync(IEnumerable<IB1Object> objects, bool useTransactions = false, bool tryAllIfFailing = false)
        {
            var backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += BackgroundWorkerDoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;
            backgroundWorker.RunWorkerAsync(new OperationParams(objects.ToDictionary(x => x, x => ExecutionDatabaseOperation.AddOrUpdate), useTransactions,
                                                                tryAllIfFailing, false, false));
        }

        /// <summary>
        /// Removes the specified objects.
        /// </summary>
        /// <param name="objects">The data base objects.</param>
        /// <param name="useTransactions">if set to <c>true</c> [use transactions].</param>
        /// <param name="tryAllIfFailing">if set to <c>true</c> [try all if failing].</param>
        /// <returns></returns>
        public List<DatabaseOperationResult> Remove(IEnumerable<IB1Object> objects, bool useTransactions = false, bool tryAllIfFailing = false)
        {
            return ExecuteDatabaseOperation(objects.ToDictionary(x => x, x => ExecutionDatabaseOperation.Remove), false, false, useTransactions,
                                     tryAllIfFailing);
        }

        /// <summary>
        /// Removes the async.
        /// </summary>
        /// <param name="objects">The data base objects.</param>
        /// <param name="useTransactions">if set to <c>true</c> [use transactions].</param>
        /// <param name="tryAllIfFailing">if set to <c>true</c> [try all if failing].</param>
        public void RemoveAsync(IEnumerable<IB1Object> objects, bool useTransactions = false, bool tryAllIfFailing = false)
        {
            var backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += BackgroundWorkerDoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;
            backgroundWorker.RunWorkerAsync(new OperationParams(objects.ToDictionary(x => x, x => ExecutionDatabaseOperation.Remove), useTransactions,
                                                                tryAllIfFailing, false, false));
        }

        /// <summary>
        /// Executes the database operation async.
        /// </summary>
        /// <param name="objectsAndOperations">The objects and operations.</param>
        /// <param name="autoCode">if set to <c>true</c> [automatic code].</param>
        /// <param name="autoName">if set to <c>true</c> [automatic name].</param>
        /// <param name="useTransactions">if set to <c>true</c> [use transactions].</param>
        /// <param name="tryAllIfFailing">if set to <c>true</c> [try all if failing].</param>
        public void ExecuteDatabaseOperationAsync(Dictionary<IB1Object, ExecutionDatabaseOperation> objectsAndOperations, bool autoCode,
                                           bool autoName,
                                           bool useTransactions, bool tryAllIfFailing)
        {
            var backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += BackgroundWorkerDoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;
            // The dictionary is passed by reference to the worker, so the caller must not modify
            // it until RunAsyncCompleted fires.
            backgroundWorker.RunWorkerAsync(new OperationParams(objectsAndOperations, useTransactions, tryAllIfFailing, autoCode, autoName));
        }

        /// <summary>
        /// Executes the database operation.
        /// </summary>
        /// <param name="objectsAndOperations">The objects and operations.</param>
        /// <param name="autoCode">if set to <c>true</c> [automatic code].</param>
        /// <param name="autoName">if set to <c>true</c> [automatic name].</param>
        /// <param name="useTransactions">if set to <c>true</c> [use transactions].</param>
        /// <param name="tryAllIfFailing">if set to <c>true</c> [try all if failing].</param>
        /// <returns></returns>
        public List<DatabaseOperationResult> ExecuteDatabaseOperation(Dictionary<IB1Object, ExecutionDatabaseOperation> objectsAndOperations,
                                                     bool autoCode, bool autoName, bool useTransactions, bool tryAllIfFailing = false)
        {
            // Executes each record's operation in dictionary enumeration order and returns one
            // result per processed record. Without tryAllIfFailing, records after the first
            // failure get no result at all. Exceptions never escape this method: they become
            // Failure results.
            var resultList = new List<DatabaseOperationResult>();
            var currentCount = 1;
            // A batch with no records gives allCount 0, no progress events, and an empty result
            // list. With transactions on, the transaction is still started and committed.
            var allCount = objectsAndOperations.Count();
            IB1Object currentObject = null;
            try
            {
                if (useTransactions)
                {
                    Transactions.Start();
                }

                foreach (var objectAndOperation in objectsAndOperations)
                {
                    currentObject = objectAndOperation.Key;
                    // Progress is reported before the operation runs, with a 1-based index, so for
                    // 3 records the events are 1/3, 2/3 and 3/3 even if a record then fails.
                    // Handlers run on the calling thread, which is the worker thread in the async
                    // variants.
                    DoNotifyProgress(new ProgressEventArgs(currentCount, allCount, ProgressEventArgsType.NotSpecified, null));
                    currentCount++;

                    try
                    {
                        switch (objectAndOperation.Value)
                        {
                            case ExecutionDatabaseOperation.Add:
                                B1UserTable.AddRecord(currentObject, autoCode, autoName);
                                break;
                            case ExecutionDatabaseOperation.AddOrUpdate:
                                B1UserTable.AddOrUpdateRecord(currentObject);
                                break;
                            case ExecutionDatabaseOperation.Update:
                                B1UserTable.UpdateRecord(currentObject);
                                break;
                            case ExecutionDatabaseOperation.Remove:
                                B1UserTable.RemoveRecord(currentObject);
                                break;
                            default:
                                // Reached only for an enum value outside the four known members.
                                // It is handled like any other per-record failure.
                                throw new ArgumentOutOfRangeException("objectsAndOperations");
                        }

                        // The result list shares the record object, so callers can match each
                        // result back to its input.
                        resultList.Add(new DatabaseOperationResult(DatabaseOperationResultType.Success, string.Empty, null, currentObject));
                    }
                    catch (Exception exception)
                    {
                        if (tryAllIfFailing)
                        {
                            resultList.Add(new DatabaseOperationResult(DatabaseOperationResultType.Failure, exception.Message, exception, currentObject));

                            if (useTransactions)
                            {
                                // With tryAllIfFailing, a failure calls Transactions.Start again
                                // while the batch is still open, and the loop continues. Any
                                // record that failed therefore makes the final step below a
                                // rollback, and the relabelling after the outer catch then marks
                                // every success as rolled back.
                                Transactions.Start();
                            }
                        }
                        else
                        {
                            // Rethrowing skips the remaining records and the commit. The outer
                            // catch records a single failure for this object and rolls back.
                            throw;
                        }
                    }
                }

                if (useTransactions)
                {
                    if (tryAllIfFailing)
                    {
                        // Under tryAllIfFailing the loop never throws, so failures show only in
                        // resultList. A single Failure entry decides between rollback and commit
                        // for the whole batch.
                        if (resultList.Any(x => x.ResultType == DatabaseOperationResultType.Failure))
                        {
                            Transactions.EndAndRollback();
                        }
                        else
                        {
                            Transactions.EndAndCommit();
                        }
                    }
                    else
                    {
                        // Without tryAllIfFailing, every failure rethrows to the outer catch, so
                        // reaching this line means every record succeeded.
                        Transactions.EndAndCommit();
                    }
                }
            }
            catch (Exception exception)
            {
                // currentObject is the record being processed when the exception escaped. It stays
                // null if Transactions.Start itself threw before the first record, so this result
                // may carry a null object.
                resultList.Add(new DatabaseOperationResult(DatabaseOperationResultType.Failure, exception.Message, exception, currentObject));

                if (useTransactions)
                {
                    Transactions.EndAndRollback();
                }
            }

            //如果前面事務已經回滾，但是后面還有新的事務添加，則要把前面回滾的信息放在后面，來顯示用戶
            if (useTransactions)
            {
                // When transactions are on and anything failed, every earlier success was rolled
                // back with the rest, so it is relabelled SuccessButRollback. This holds whether
                // the failure was a per-record catch or the outer catch.
                if (resultList.Any(x => x.ResultType != DatabaseOperationResultType.Success))
                {
                    foreach (
                        var generationResult in
                            resultList.Where(
                                generationResult => generationResult.ResultType == DatabaseOperationResultType.Success))
                    {
                        generationResult.ResultType = DatabaseOperationResultType.SuccessButRollback;
                        generationResult.Message = "Rollback because transactions was used in generation";
                    }
                }
            }

            return resultList;
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Backgrounds the worker do work.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.DoWorkEventArgs" /> instance containing the event data.</param>
        private void BackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            var operationParams = (OperationParams)e.Argument;

            // ExecuteDatabaseOperation catches its own exceptions, so DoWork normally completes
            // and e.Result holds the list.
            e.Result = ExecuteDatabaseOperation(operationParams.ObjectsAndOperations, operationParams.AutoCode, operationParams.AutoName,
                                                operationParams.UseTransactions, operationParams.TryAllIfFailing);
        }

        /// <summary>
        /// Backgrounds the worker run worker completed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.RunWorkerCompletedEventArgs" /> instance containing the event data.</param>
        private void BackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // If DoWork itself threw, reading e.Result throws the stored exception wrapped in
            // TargetInvocationException, and RunAsyncCompleted is not raised.
            var operationResults = (IEnumerable<DatabaseOperationResult>)e.Result;

            DoRunAsyncCompleted(new DatabaseOperationCompletedNotificationEventArgs(operationResults));
        }

        #region Event Notify

        /// <summary>
        /// Raises the <see cref="NotifyProgress"/> event.
        /// </summary>
        /// <param name="e">The <see cref="ProgressEventArgs"/> instance containing the event data.</param>
        private void DoNotifyProgress(ProgressEventArgs e)
        {
            // The null check keeps a batch without subscribers from throwing. Reading the field
            // twice can still race with an unsubscribe on another thread.
            if (NotifyProgress != null)
            {
                NotifyProgress(e);
            }
        }

        /// <summary>
        /// Raises the <see cref="RunAsyncCompleted"/> event.
        /// </summary>
        /// <param name="e">The <see cref="DatabaseOperationCompletedNotificationEventArgs"/> instance containing the event data.</param>
        private void DoRunAsyncCompleted(DatabaseOperationCompletedNotificationEventArgs e)
        {
            if (RunAsyncCompleted != null)
            {
                RunAsyncCompleted(e);
            }
        }

        #endregion

        #endregion

        #region Class

        /// <summary>
        /// 封裝異步操作參數
        /// </summary>
        private class OperationParams
        {
            /// <summary>
            /// Gets the objects and operations.
            /// </summary>
            /// <value>The objects and operations.</value>
            public Dictionary<IB1Object, ExecutionDatabaseOperation> ObjectsAndOperations { get; private set; }

            /// <summary>
            /// Gets a value indicating whether [use transactions].
            /// </summary>
            /// <value><c>true</c> if [use transactions]; otherwise, <c>false</c>.</value>
            public bool UseTransactions { get; private set; }

            /// <summary>
            /// Gets a value indicating whether [try all if failing].
            /// </summary>
            /// <value><c>true</c> if [try all if failing]; otherwise, <c>false</c>.</value>
            public bool TryAllIfFailing { get; private set; }

            /// <summary>
            /// Gets a value indicating whether [automatic code].
            /// </summary>
            /// <value><c>true</c> if [automatic code]; otherwise, <c>false</c>.</value>
            public bool AutoCode { get; private set; }

            /// <summary>
            /// Gets a value indicating whether [automatic name].
            /// </summary>
            /// <value><c>true</c> if [automatic name]; otherwise, <c>false</c>.</value>
            public bool AutoName { get; private set; }

            #region Constructor

            /// <summary>
            /// Initializes a new instance of the <see cref="OperationParams" /> class.
            /// </summary>
            /// <param name="objectsAndOperations">The objects and operations.</param>
            /// <param name="useTransactions">if set to <c>true</c> [use transactions].</param>
            /// <param name="tryAllIfFailing">if set to <c>true</c> [try all if failing].</param>
            /// <param name="autoCode">if set to <c>true</c> [automatic code].</param>
            /// <param name="autoName">if set to <c>true</c> [automatic name].</param>
            public OperationParams(Dictionary<IB1Object, ExecutionDatabaseOperation> objectsAndOperations, bool useTransactions, bool tryAllIfFailing,
                                   bool autoCode, bool autoName)
            {
                ObjectsAndOperations = objectsAndOperations;
                UseTransactions = useTransactions;
                TryAllIfFailing = tryAllIfFailing;
                AutoCode = autoCode;
                AutoName = autoName;
            }

            #endregion
        }

        #region Enum

        /// <summary>
        /// 執行對象操作
        /// </summary>
        public enum ExecutionDatabaseOperation
        {
            /// <summary>
            /// The add
            /// </summary>
            Add,

            /// <summary>
            /// The add or update
            /// </summary>
            AddOrUpdate,

            /// <summary>
            /// The update
            /// </summary>
            Update,

            /// <summary>
            /// The remove
            /// </summary>
            Remove,

            Delete = Remove,
        }

        #endregion

        #endregion
    }
}
