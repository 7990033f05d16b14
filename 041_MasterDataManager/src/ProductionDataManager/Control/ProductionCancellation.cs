/*
 * Cancels a list of production orders, given by key, on a background task and collects one
 * ResultEntry per key. CancelAsync starts Cancel through the task factory. Cancel loads each order
 * through GetSapObject, calls Cancel on it and records one of three results: success, the DI error
 * text, or "not found". It raises a progress event after every key. With UseTransactions set, the
 * batch is committed only when no entry failed; otherwise the successful entries get a rollback
 * note and the whole batch is rolled back.
 */
using System;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData.Control;
using MasterDataManager.SharedMasterData.Model;
using SAPbobsCOM;
using SBO;
using SBO.DI;
using SBO.Businesslogic;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MasterDataManager.ProductionDataManager.Control
{
    public class ProductionCancellation : DatabaseOperationBase<int>
    {
        public ProductionCancellation(List<int> primaryKeys, bool useTransactions) : base(primaryKeys, useTransactions) { }

        /// <summary>
        /// The work runs on a thread-pool task, so callers chain their completion handling with
        /// ContinueWith on the returned task.
        /// </summary>
        public Task<ResultEntryCollection> CancelAsync()
        {
            return Task<ResultEntryCollection>.Factory.StartNew(Cancel);
        }
        private ResultEntryCollection Cancel()
        {
            if (UseTransactions)
            {
                Transactions.Start();
            }

            var returnValue = new ResultEntryCollection();

            // One-based, so after the third of ten keys the progress event reports 3 of 10.
            var counter = 1;

            foreach (var primaryKey in PrimaryKeys)
            {
                var sapObject = GetSapObject(primaryKey);
                if (sapObject != null)
                {
                    // The DI Cancel call returns zero on success; any other code makes
                    // GetLastError supply the error number and description for the entry.
                    if (sapObject.Cancel() == 0)
                    {
                        returnValue.Add(new ResultEntry(true, Translation.ExecutedSuccessfully, primaryKey.ToString(), null, primaryKey));
                    }
                    else
                    {
                        returnValue.Add(new ResultEntry(false, GetLastError.ErrorNumberAndDescription, primaryKey.ToString(), null, primaryKey));
                        if (UseTransactions)
                        {
                            Transactions.Start();
                        }
                    }
                }
                else
                {
                    returnValue.Add(new ResultEntry(false, Translation.ProductionOrderNotFound, primaryKey.ToString(), null, primaryKey));
                    if (UseTransactions)
                    {
                        Transactions.Start();
                    }
                }

                // Raised for found and missing keys alike, so the count always reaches
                // PrimaryKeys.Count.
                OnNotifyProgress(new ProgressEventArgs(counter, PrimaryKeys.Count, ProgressEventArgsType.Cancellation));
                counter++;
            }

            if (UseTransactions)
            {
                if (returnValue.CountError == 0)
                {
                    Transactions.EndAndCommit();
                }
                else
                {
                    // Entries that succeeded are undone by the rollback as well, so each keeps its
                    // note with the rollback text appended in parentheses.
                    foreach (var resultEntry in returnValue.Where(t => t.Success))
                    {
                        resultEntry.Note = string.Format("{0} ({1})", resultEntry.Note, Translation.RollbackDueToTransaction);
                    }

                    Transactions.EndAndRollback();
                }
            }

            return returnValue;
        }

        

        /// <summary>
        /// Cancel treats a null result as a production order that does not exist.
        /// </summary>
        private ProductionOrders GetSapObject(int primaryKey)
        {
            return B1BusinessObjects.ProductionOrders.GetByKey(primaryKey);
        }
    }
}
