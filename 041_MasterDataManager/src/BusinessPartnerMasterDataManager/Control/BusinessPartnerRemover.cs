/*
 * Deletes a list of business partners by card code through the DI API on a separate task. It
 * records one result entry per code and raises a progress event after each code. When transactions
 * are requested, the whole batch runs in one transaction. That transaction is committed only if no
 * entry failed; otherwise it is rolled back, and each entry that reported success gets a note that
 * its deletion was undone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SAPbobsCOM;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData.Control;
using MasterDataManager.SharedMasterData.Model;
using SBO;
using SBO.DI;

namespace MasterDataManager.BusinessPartnerMasterDataManager.Control {
    public class BusinessPartnerRemover : DatabaseOperationBase<string> {
        public BusinessPartnerRemover(List<string> primaryKeys, bool useTransactions)
            : base(primaryKeys, useTransactions)
        {}

        public Task<ResultEntryCollection> RemoveAsync()
        {
            // Starts Remove as its own task so the caller is not blocked, and the form chains its
            // completion handlers on the returned task.
            return Task<ResultEntryCollection>.Factory.StartNew(Remove);
        }

        private ResultEntryCollection Remove()
        {
            if (UseTransactions) { Transactions.Start(); }
            var results = new ResultEntryCollection();
            var counter = 1;
            foreach (var bpCode in PrimaryKeys)
            {               
                var businessPartner = GetSapObject(bpCode);

                // Remove BP
                if (businessPartner != null)
                {
                    var businessPartnerName = businessPartner.CardName;
                    // In the DI API, Remove returns 0 on success. Any other code yields an error
                    // entry built from the last company error, keeping the name read beforehand.
                    if (businessPartner.Remove() == 0)
                    {
                        results.Add(new ResultEntry(true, Translation.ExecutedSuccessfully, bpCode, businessPartnerName));
                    }
                    else
                    {
                        results.Add(new ResultEntry(false, GetLastError.ErrorNumberAndDescription, bpCode, businessPartnerName));
                        if (UseTransactions) { Transactions.Start(); }
                    }
                }
                else
                {
                    // A code that GetByKey cannot find is recorded as a failure without a name,
                    // which counts toward CountError below.
                    results.Add(new ResultEntry(false, Translation.BusinessPartnerNotFound, bpCode));
                    if (UseTransactions) { Transactions.Start(); }
                }

                // counter is 1-based, so for three codes the events report 1, 2 and 3 of 3.
                OnNotifyProgress(new ProgressEventArgs(counter, PrimaryKeys.Count, ProgressEventArgsType.RemovingObject));
                counter += 1;
            }

            if (UseTransactions)
            {
                if (results.CountError == 0)
                {
                    Transactions.EndAndCommit();
                }
                else
                {
                    // Update message
                    foreach (var result in results.Where(t => t.Success))
                    {
                        result.Note = string.Format("{0} ({1})", result.Note, Translation.RollbackDueToTransaction);
                    }
                    Transactions.EndAndRollback();
                }
            }
            return results;
        }

        private BusinessPartners GetSapObject(string primaryKey)
        {
            return B1BusinessObjects.BusinessPartners.GetByKey(primaryKey);
        }
    }
}
