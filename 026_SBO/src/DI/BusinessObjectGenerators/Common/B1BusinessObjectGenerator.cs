namespace SBO.DI.BusinessObjectGenerators.Common
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    #endregion

    /// <summary>
    /// The base class for B1 business object generator
    /// </summary>
    public abstract class B1BusinessObjectGenerator<T> : IB1BusinessObjectGenerator<T>
    {
        #region Members

        protected IB1BusinessObject BusinessObject;

        protected T SapObject;

        private readonly Type _headerEnumType;

        #endregion

        #region Properties

        internal IEnumerable<IB1BusinessObjectPropertyMap> HeaderPropertyMaps;

        public event Action<ProgressEventArgs> NotifyProgress;

        public event Action<DatabaseOperationCompletedNotificationEventArgs> RunAsyncCompleted;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="B1BusinessObjectGenerator{T}"/> class.
        /// </summary>
        protected B1BusinessObjectGenerator(Type headerEnumType)
        {
            _headerEnumType = headerEnumType;
        }

        #endregion
        
        #region Methods

        /// <summary>
        /// Refreshes the cache in IB1BusinessObjectGenerator.
        /// </summary>
        public void RefreshCache()
        {
            HeaderPropertyMaps = null;
        }

        /// <summary>
        /// Adds the specified business objects.
        /// </summary>
        /// <param name="businessObjects">The business objects.</param>
        /// <param name="useTransactions">if set to <c>true</c> [use transactions].</param>
        /// <param name="tryAllIfFailing">if set to <c>true</c> [try all documents in list - bypasses fails].</param>
        public List<DatabaseOperationResult> Add(IEnumerable<IB1BusinessObject> businessObjects, bool useTransactions = false, bool tryAllIfFailing = false)
        {
            // This is declared outside the loop so the outer catch can attach the object being
            // processed when the failure escaped.
            IB1BusinessObject businessObject = null;
            var progressCurrentCount = 1;
            // Count() enumerates the sequence once here and again in the loop, so a lazy sequence
            // that changes between passes can make the total disagree with the number of progress
            // reports.
            var progressTotalCount = businessObjects.Count();

            // The header maps come only from the first object's runtime type, so every object in
            // the batch is expected to share that type. An empty batch leaves HeaderPropertyMaps
            // untouched and returns an empty list.
            var businessObjectHeader = businessObjects.FirstOrDefault();
            if (businessObjectHeader != null)
            {
                var type = businessObjectHeader.GetType();
                HeaderPropertyMaps = B1BusinessObjectController.GetPropertyMaps(type, B1BusinessObjectController.GetAllB1BusinessObjectPropertyInformation(_headerEnumType), _headerEnumType, true);
            }

            var returnList = new List<DatabaseOperationResult>();
            try
            {
                if (useTransactions)
                {
                    Transactions.Start();
                }

                foreach (var businessObj in businessObjects)
                {
                    businessObject = businessObj;

                    // Progress is raised before the Add, so it counts from 1 up to the total. For
                    // three objects it reports 1/3, 2/3 and then 3/3.
                    DoNotifyProgress(progressCurrentCount, progressTotalCount);

                    try
                    {
                        Add(businessObject);
                        returnList.Add(new DatabaseOperationResult(DatabaseOperationResultType.Success, string.Empty, null, businessObject));
                    }
                    catch (Exception ex)
                    {
                        if (tryAllIfFailing)
                        {
                            returnList.Add(new DatabaseOperationResult(DatabaseOperationResultType.Failure, ex.Message, ex, businessObject));

                            // After a failed Add, a new transaction is started again here, so each
                            // failure within one run leads to another Start call.
                            if (useTransactions)
                            {
                                Transactions.Start();
                            }
                        }
                        else
                        {
                            throw;
                        }
                    }

                    progressCurrentCount++;
                }

                if (useTransactions)
                {
                    if (tryAllIfFailing)
                    {
                        // Under tryAllIfFailing, a single recorded failure rolls back the whole
                        // batch, including objects that were added successfully.
                        if (returnList.Any(x => x.ResultType == DatabaseOperationResultType.Failure)) //ROLLBACK
                        {
                            Transactions.EndAndRollback();
                        }
                        else //COMMIT
                        {
                            Transactions.EndAndCommit();
                        }
                    }
                    else
                    {
                        Transactions.EndAndCommit(); //BECAUSE NOT TO TRY ALL (AND EVERTYHING WENT WELL) = COMMIT
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures that escape the loop (tryAllIfFailing off) or that come from
                // transaction calls end up here, so Add returns a list instead of throwing.
                returnList.Add(new DatabaseOperationResult(DatabaseOperationResultType.Failure, ex.Message, ex, businessObject));
                if (useTransactions)
                {
                    Transactions.EndAndRollback();
                }
            }

            if (useTransactions)
            {
                // When any result is not a Success, every earlier Success is relabelled, because
                // its changes were rolled back with the transaction.
                if (returnList.Any(x => x.ResultType != DatabaseOperationResultType.Success)) //BECAUSE A FAILURE OCCCURED = ROLLBACK
                {
                    foreach (var generationResult in returnList.Where(generationResult => generationResult.ResultType == DatabaseOperationResultType.Success))
                    {
                        generationResult.ResultType = DatabaseOperationResultType.SuccessButRollback;
                        generationResult.Message = "Rollback because transactions was used in generation";
                    }
                }
            }

            // The maps are cleared on every path except an exception thrown before the try, such
            // as one from Count() or GetPropertyMaps.
            HeaderPropertyMaps = null; //RESET HEADER-PROPERY-MAPS IN CASE ADD CAN BE USED MULTIPLE TIMES A SESSION
            return returnList;
        }

        /// <summary>
        /// Adds the asynchronous.
        /// </summary>
        /// <param name="businessObjects">The business objects.</param>
        /// <param name="useTransactions">if set to <c>true</c> [use transactions].</param>
        /// <param name="tryAllIfFailing">if set to <c>true</c> [try all documents in list - bypasses fails].</param>
        public void AddAsync(IEnumerable<IB1BusinessObject> businessObjects, bool useTransactions = false, bool tryAllIfFailing = false)
        {
            // A new worker is created for each call, so concurrent calls run Add in parallel and
            // share the HeaderPropertyMaps field.
            var worker = new BackgroundWorker();

            worker.DoWork += BackgroundWorkerDoWork;
            worker.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;

            worker.RunWorkerAsync(new GeneratorParams(businessObjects, useTransactions, tryAllIfFailing));
        }

        /// <summary>
        /// Backgrounds the worker run worker completed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.RunWorkerCompletedEventArgs"/> instance containing the event data.</param>
        private void BackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // If Add throws inside DoWork, e.Result is not read and the error is reported as a
            // single failure. Add itself catches exceptions, so this happens only for errors raised
            // before its try block.
            var result = e.Error != null
                ? new List<DatabaseOperationResult> { new DatabaseOperationResult(DatabaseOperationResultType.Failure, e.Error.Message, e.Error, null) }
                : (IEnumerable<DatabaseOperationResult>)e.Result;
            DoRunAsyncCompleted(new DatabaseOperationCompletedNotificationEventArgs(result));
        }

        /// <summary>
        /// Backgrounds the worker do work.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.DoWorkEventArgs"/> instance containing the event data.</param>
        private void BackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            var generatorParams = (GeneratorParams)e.Argument;

            e.Result = Add(generatorParams.Documents, generatorParams.UseTransactions, generatorParams.TryAllIfFailing);
        }

        /// <summary>
        /// Raises the run async completed event
        /// </summary>
        private void DoRunAsyncCompleted(DatabaseOperationCompletedNotificationEventArgs e)
        {
            // The handler is copied first so that an unsubscribe on another thread cannot null it
            // between the check and the call.
            var handler = RunAsyncCompleted;
            if (handler != null)
            {
                handler(e);
            }
        }

        /// <summary>
        /// Raises the notify progress event
        /// </summary>
        private void DoNotifyProgress(int progressCurrentCount, int progressTotalCount)
        {
            var handler = NotifyProgress;
            if (handler != null)
            {
                handler(new ProgressEventArgs(progressCurrentCount, progressTotalCount, ProgressEventArgsType.NotSpecified, null));
            }
        }

        #endregion

        /// <summary>
        /// The per-object add is expected to throw on failure. A normal return is recorded as
        /// Success.
        /// </summary>
        public abstract void Add(IB1BusinessObject businessObject);

        public abstract T GetBusinessObject(IB1BusinessObject businessObject);
    }
}
