/*
 * Deletes activities by their integer code through the DI API ActivitiesService, one key at a
 * time, on a background task. Each key yields a ResultEntry and a progress notification. When
 * transactions are enabled, the whole batch commits only if no deletion failed; otherwise it rolls
 * back and successful entries are re-labelled.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MasterDataManager.SharedMasterData.Control;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData.Model;
using SAPbobsCOM;
using SBO.DI;

namespace MasterDataManager.ActivityDataManager.Control
{
    internal class ActivityRemover : DatabaseOperationBase<int>
    {
        public ActivityRemover(List<int> primaryKeys, bool useTransactions)
            : base(primaryKeys, useTransactions)
        {
        }

        /// <summary>
        /// Runs Remove on the task factory's default scheduler and returns its result collection.
        /// </summary>
        public Task<ResultEntryCollection> RemoveAsync()
        {
            return Task<ResultEntryCollection>.Factory.StartNew(Remove);
        }

        private ResultEntryCollection Remove()
        {
            if (UseTransactions)
            {
                Transactions.Start();
            }

            var resultEntryCollection = new ResultEntryCollection();
            var service = GetService();
            var i = 1;

            // A failure on one key is recorded and the loop continues, so every key gets exactly
            // one entry.
            foreach (var primaryKey in PrimaryKeys)
            {
                try
                {
                    RemoveSapObject(service, primaryKey);
                    resultEntryCollection.Add(new ResultEntry(true, Translation.ExecutedSuccessfully, primaryKey.ToString(), null, primaryKey));
                }
                catch (System.Exception ex)
                {
                    resultEntryCollection.Add(new ResultEntry(false, ex.Message, primaryKey.ToString(), null, primaryKey));

                    // After a failed deletion, Transactions.Start is called again before the next
                    // key.
                    if (UseTransactions)
                    {
                        Transactions.Start();
                    }
                }

                // Progress runs from 1 to the key count; with 3 keys, it reports 1/3, 2/3 and 3/3.
                OnNotifyProgress(new SBO.ProgressEventArgs(i, PrimaryKeys.Count,
                    SBO.ProgressEventArgsType.Progress));

                i++;
            }

            if (UseTransactions)
            {
                if (resultEntryCollection.CountError == 0)
                {
                    Transactions.EndAndCommit();
                }
                else
                {
                    // Example: keys 5, 6 and 7, where 6 fails. Entries for 5 and 7 keep Success
                    // but get the rollback note appended, and nothing is committed.
                    foreach (var resultEntry in resultEntryCollection.Where(t => t.Success))
                    {
                        resultEntry.Note = string.Format("{0} ({1})", resultEntry.Note, Translation.RollbackDueToTransaction);
                    }

                    Transactions.EndAndRollback();
                }
            }

            return resultEntryCollection;
        }

        /// <summary>
        /// Fills an ActivityParams with the key as ActivityCode and deletes through the service;
        /// any DI error propagates to Remove's catch.
        /// </summary>
        private void RemoveSapObject(ActivitiesService service, int primaryKey)
        {
            var param = (ActivityParams)service.GetDataInterface(ActivitiesServiceDataInterfaces.asdiActivityParams);
            param.ActivityCode = primaryKey;

            service.DeleteActivity(param);
        }

        private static ActivitiesService GetService()
        {
            return (ActivitiesService)((ICompany)Connection.SboCompany).GetCompanyService().GetBusinessService(ServiceTypes.ActivitiesService);
        }
    }
}
