/*
 * Applies one batch of settings to a list of items identified by item code, or deletes those
 * items, and returns one result entry per code. Both public methods have the same shape. They
 * optionally start a transaction, then loop over the codes to load each item, change or remove it
 * and record the outcome. At the end they commit when CountError is zero, or else roll back and
 * tag every successful entry. A code that loads nothing is recorded as not found and does not stop
 * the loop. An exception rolls back and is rethrown, so the caller gets no partial collection.
 */
using System.Collections.Generic;
using System.Linq;
using MasterDataManager.ItemMasterDataManager.Model;
using MasterDataManager.SharedMasterData.Model;
using MasterDataManager.LRF;
using SAPbobsCOM;
using SBO.DI;
using SBO.UI;

namespace MasterDataManager.ItemMasterDataManager.Control
{
    public static class ItemManagerController
    {
        /// <summary>
        /// Updates each listed item with the same settings. An empty list performs no updates and,
        /// with transactions on, commits a transaction that did nothing.
        /// </summary>
        public static ResultEntryCollection Execute(List<string> selectedItems, ItemManagerSettings settings)
        {
            var results = new ResultEntryCollection();
            if (settings.UseTransActions)
            {
                Transactions.Start();
            }
            try
            {
                // One setter is built per batch and reused for every item, so all items receive
                // identical values.
                var setter = new ItemOptionSetter(settings);
                for (var index = 0; index < selectedItems.Count; index++)
                {
                    // Progress is one-based: the third of ten codes passes 3 and 10 to the
                    // message.
                    Notification.StatusbarWarning(string.Format(Translation.UpdatingItemPleaseWait, index + 1, selectedItems.Count));
                    var selectedItem = selectedItems[index];
                    var item = B1BusinessObjects.Items.GetByKey(selectedItem);
                    if (item != null)
                    {
                        setter.SetData(item);
                        // A nonzero return means the DI update failed. The error text is read
                        // right after, so it describes this item.
                        if (item.Update() != 0)
                        {
                            results.Add(new ResultEntry(false, GetLastError.ErrorNumberAndDescription, item.ItemCode, item.ItemName));
                            // After a failure the transaction is started again, so the remaining
                            // items are still processed inside one.
                            if (settings.UseTransActions)
                            {
                                Transactions.Start();
                            }
                        }
                        else
                        {
                            results.Add(new ResultEntry(true, Translation.ExecutedSuccessful, item.ItemCode, item.ItemName));
                        }
                    }
                    else
                    {
                        results.Add(new ResultEntry(false, Translation.ItemNotFound, selectedItem, string.Empty));
                    }
                }

                if (settings.UseTransActions)
                {
                    // All-or-nothing: when CountError reports any error entry, every update in the
                    // batch is rolled back instead of committed.
                    if (results.CountError == 0)
                    {
                        Transactions.EndAndCommit();
                    }
                    else
                    {
                        // Successful entries are annotated because the rollback below undoes their
                        // changes. With three codes where the second fails, entries one and three
                        // get the rollback note.
                        foreach (var result in results.Where(result => result.Success))
                        {
                            result.Note += " (" + Translation.RollbackDueToTransaction + ")";
                        }
                        Transactions.EndAndRollback();
                    }
                }

                return results;
            }
            catch
            {
                // Runs on any exception from the loop or the commit, then rethrows the original
                // exception unchanged.
                Transactions.EndAndRollback();
                throw;
            }
        }

        /// <summary>
        /// Removes each listed item, with the same transaction, progress and result rules as
        /// Execute; only the call made on the loaded item differs.
        /// </summary>
        public static ResultEntryCollection DeleteSelectedItems(List<string> selectedItems, bool useTransactions)
        {
            var results = new ResultEntryCollection();
            if (useTransactions)
            {
                Transactions.Start();
            }
            try
            {
                for (var index = 0; index < selectedItems.Count; index++)
                {
                    Notification.StatusbarWarning(string.Format(Translation.UpdatingItemPleaseWait, index + 1, selectedItems.Count));
                    var selectedItem = selectedItems[index];
                    var item = B1BusinessObjects.Items.GetByKey(selectedItem);
                    if (item != null)
                    {
                        // Remove also reports failure as a nonzero return, and the error entry is
                        // built the same way as for an update.
                        if (item.Remove() != 0)
                        {
                            results.Add(new ResultEntry(false, GetLastError.ErrorNumberAndDescription, item.ItemCode, item.ItemName));
                            if (useTransactions)
                            {
                                Transactions.Start();
                            }
                        }
                        else
                        {
                            results.Add(new ResultEntry(true, Translation.ExecutedSuccessful, item.ItemCode, item.ItemName));
                        }
                    }
                    else
                    {
                        results.Add(new ResultEntry(false, Translation.ItemNotFound, selectedItem, string.Empty));
                    }
                }

                if (useTransactions)
                {
                    if (results.CountError == 0)
                    {
                        Transactions.EndAndCommit();
                    }
                    else
                    {
                        foreach (var result in results.Where(result => result.Success))
                        {
                            result.Note += " (" + Translation.RollbackDueToTransaction + ")";
                        }
                        Transactions.EndAndRollback();
                    }
                }

                return results;
            }
            catch
            {
                Transactions.EndAndRollback();
                throw;
            }
        }
    }
}
