/*
 * Deletes a list of item groups through the DI API on a worker thread, one key at a time,
 * recording a success or failure entry for each key and raising progress after each one. With
 * transactions enabled, all removals share one transaction that is committed only if no entry
 * failed. Otherwise it is rolled back and every successful entry is annotated as rolled back, so
 * the result list shows what was actually kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MasterDataManager.SharedMasterData.Control;
using MasterDataManager.SharedMasterData.Model;
using SAPbobsCOM;
using SBO;
using Transactions = SBO.DI.Transactions;
using DI = SBO.DI;
using MasterDataManager.LRF;
using ProgressEventArgs = SBO.ProgressEventArgs;

namespace MasterDataManager.ItemGroupMasterDataManager.Control
{
    public class ItemGroupRemove : DatabaseOperationBase<int>
    {
        public ItemGroupRemove(List<int> primaryKeys, bool useTransactions)
            : base(primaryKeys, useTransactions)
        {
        }

        /// <summary>
        /// Start operation
        /// </summary>
        public Task<ResultEntryCollection> RemoveAsync()
        {
            // StartNew runs Remove on a thread-pool thread, so an exception surfaces as a faulted
            // task instead of being thrown to the caller.
            return Task<ResultEntryCollection>.Factory.StartNew(Remove);
        }

        private ResultEntryCollection Remove()
        {
            if (UseTransactions)
            {
                Transactions.Start();
            }

            var resultEntryCollection = new ResultEntryCollection();

            int count = 1;
            foreach (int code in PrimaryKeys)
            {
                // A null result means no group exists for the key, which is recorded as a
                // not-found error and no removal is attempted.
                ItemGroups b1Object = GetSapObject(code);

                if (b1Object != null)
                {
                    // Zero is the DI API success code; any other value means the last DI error
                    // holds the reason.
                    if (b1Object.Remove() == 0)
                    {
                        resultEntryCollection.Add(new ResultEntry(true, Translation.ExecutedSuccessfully, code.ToString()));
                    }
                    else
                    {
                        resultEntryCollection.Add(new ResultEntry(false, DI.GetLastError.ErrorNumberAndDescription, code.ToString()));

                        if (UseTransactions)
                        {
                            Transactions.Start();
                        }
                    }
                }
                else
                {
                    resultEntryCollection.Add(new ResultEntry(false, Translation.ItemGroupNotFound, code.ToString()));

                    if (UseTransactions)
                    {
                        Transactions.Start();
                    }
                }

                // The counter starts at 1, so for 25 keys the last event reports 25 of 25.
                OnNotifyProgress(new ProgressEventArgs(count, PrimaryKeys.Count, ProgressEventArgsType.RemoveRecord));
                count++;
            }

            if (UseTransactions)
            {
                if (resultEntryCollection.CountError == 0)
                {
                    Transactions.EndAndCommit();
                }
                else
                {
                    // Without this note a removal that was rolled back would still be listed as
                    // successful.
                    foreach (ResultEntry resultEntry in resultEntryCollection.Where(t => t.Success))
                    {
                        resultEntry.Note = string.Format("{0} ({1})", resultEntry.Note, Translation.RollbackDueToTransaction);
                    }

                    Transactions.EndAndRollback();
                }
            }

            return resultEntryCollection;
        }

        private ItemGroups GetSapObject(int primaryKey)
        {
            return DI.B1BusinessObjects.ItemGroups.GetByKey(primaryKey);
        }
    }
}
