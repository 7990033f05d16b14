/*
 * Applies one set of edited item-group settings to every selected item group through the DI API on
 * a worker thread. For each key it loads the group, writes the general fields, the account codes,
 * the advanced properties and the user-defined fields, then calls Update and records a result
 * entry carrying the key; a missing group becomes a not-found error. Progress is raised after each
 * key. With transactions enabled the whole batch is committed only when no entry failed; otherwise
 * it is rolled back and the successful entries are marked as rolled back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using MasterDataManager.ItemGroupMasterDataManager.Model;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData.Control;
using MasterDataManager.SharedMasterData.Model;
using SAPbobsCOM;
using SBO;
using Transactions = SBO.DI.Transactions;
using DI = SBO.DI;
using static SBO.Businesslogic.UdfHelper;
using ProgressEventArgs = SBO.ProgressEventArgs;

namespace MasterDataManager.ItemGroupMasterDataManager.Control
{
    public class ItemGroupUpdater : DatabaseOperationBase<int>
    {
        /// <summary>
        /// Marks a general setting as left unchanged: SetGeneral compares the int fields and the
        /// enum fields, cast to each enum type, against this value and skips any field equal to it.
        /// </summary>
        private const int invalidCode = -999;

        private readonly ItemGroupGeneral _general;
        private readonly ItemGroupAccounting _accounting;
        private readonly List<AdvancedProperty> _advancedProperties;
        private readonly List<Udf> _udfs;

        public ItemGroupUpdater(List<int> primaryKeys, ItemGroupGeneral general, ItemGroupAccounting accounting, List<AdvancedProperty> advancedProperties, List<Udf> udfs, bool useTransactions)
            : base(primaryKeys, useTransactions)
        {
            _general = general;
            _accounting = accounting;
            _advancedProperties = advancedProperties;
            _udfs = udfs;
        }

        /// <summary>
        /// Start operation
        /// </summary>
        public Task<ResultEntryCollection> UpdateAsync()
        {
            // Runs Update on a thread-pool thread; the caller sees failures through the returned
            // task.
            return Task<ResultEntryCollection>.Factory.StartNew(Update);
        }

        private ResultEntryCollection Update()
        {
            if (UseTransactions)
            {
                Transactions.Start();
            }

            var resultEntryCollection = new ResultEntryCollection();

            int count = 1;
            foreach (int code in PrimaryKeys)
            {
                IItemGroups b1Object = GetSapObject(code);

                if (b1Object != null)
                {
                    // Nothing here is saved until Update below; the general and accounting values
                    // are set first, and the advanced and UDF writers then run on the same
                    // in-memory object.
                    SetGeneral(b1Object);
                    SetAccounting(b1Object);

                    // The key is passed as invariant-culture text, so it is formatted the same
                    // whatever the thread's culture is.
                    SetterAdvanced.Write(new SettingsAdvanced(_advancedProperties), b1Object, code.ToString(CultureInfo.InvariantCulture));
                    SetterUdf.Write(new ManagerSettingsUdf(_udfs), b1Object, b1Object.UserFields.Fields, code.ToString(CultureInfo.InvariantCulture));

                    // Zero means success; any other value means the last DI error supplies the
                    // message.
                    if (b1Object.Update() == 0)
                    {
                        // Unlike the remove path, the entry here also passes null and the numeric
                        // key to ResultEntry.
                        resultEntryCollection.Add(new ResultEntry(true, Translation.ExecutedSuccessfully, code.ToString(), null, code));
                    }
                    else
                    {
                        resultEntryCollection.Add(new ResultEntry(false, DI.GetLastError.ErrorNumberAndDescription, code.ToString(), null, code));

                        if (UseTransactions)
                        {
                            Transactions.Start();
                        }
                    }
                }
                else
                {
                    resultEntryCollection.Add(new ResultEntry(false, Translation.ItemGroupNotFound, code.ToString(), null, code));

                    if (UseTransactions)
                    {
                        Transactions.Start();
                    }
                }

                OnNotifyProgress(new ProgressEventArgs(count, PrimaryKeys.Count, ProgressEventArgsType.UpdateRecord));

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
                    foreach (ResultEntry resultEntry in resultEntryCollection.Where(t => t.Success))
                    {
                        resultEntry.Note = string.Format("{0} ({1})", resultEntry.Note, Translation.RollbackDueToTransaction);
                    }

                    Transactions.EndAndRollback();
                }
            }

            return resultEntryCollection;
        }

         /// <summary>
         /// Sets account codes by reflection: each entry's Property names a property of
         /// IItemGroups, and only entries flagged Change are applied. For an entry with Property
         /// "X" and Change true, set_X is looked up and, if found, invoked with AccountCode; a name
         /// with no public setter is skipped without an error.
         /// </summary>
         private void SetAccounting(IItemGroups sapObject)
        {
            Type sapItemsObject = typeof(IItemGroups);
            foreach (AccountingEntry accountingEntry in _accounting.AccountenEntries)
            {
                if (accountingEntry.Change)
                {
                    string property = accountingEntry.Property;
                    // GetMethod looks up the setter accessor by name, so a read-only or misspelt
                    // property yields null.
                    MethodInfo methodInfo = sapItemsObject.GetMethod("set_" + property);

                    string value = accountingEntry.AccountCode;
                   
                    // The Set_ method needs to be available to override the value
                    if (methodInfo != null)
                    {
                        sapItemsObject.InvokeMember(property, BindingFlags.SetProperty, null, sapObject, new object[] { value }, CultureInfo.InvariantCulture);
                    }
                }
            }
        }

        private void SetGeneral(IItemGroups sapObject)
        {
            // Two conventions mark a field as unchanged: int and enum fields equal to invalidCode
            // are skipped, while OrderMultiple, MinimumOrderQuantity, LeadTime and ToleranceDays
            // are written only when their Changed flag is set, so a zero in them can still be
            // applied.
            if (_general.DefaultUomGroup != invalidCode)
            {
                sapObject.DefaultUoMGroup = _general.DefaultUomGroup;
            }

            if (_general.PlanningMethod != (BoPlanningSystem)invalidCode)
            {
                sapObject.PlanningSystem = _general.PlanningMethod;
            }

            if (_general.ProcurementMethod != (BoProcurementMethod)invalidCode)
            {
                sapObject.ProcurementMethod = _general.ProcurementMethod;
            }

            if (_general.OrderInterval != invalidCode)
            {
                sapObject.OrderInterval = _general.OrderInterval;
            }

            if (_general.OrderMultiplierChanged)
            {
                sapObject.OrderMultiple = _general.OrderMultiplier;
            }

            if (_general.MinOrderQtyChanged)
            {
                sapObject.MinimumOrderQuantity = _general.MinOrderQty;
            }

            if (_general.LeadTimeChanged)
            {
                sapObject.LeadTime = _general.LeadTime;
            }

            if (_general.ToloranceDaysChanged)
            {
                sapObject.ToleranceDays = _general.ToloranceDays;
            }

            if (_general.DefaultValuationMethod != (BoInventorySystem)invalidCode)
            {
                sapObject.InventorySystem = _general.DefaultValuationMethod;
            }
        }

        private IItemGroups GetSapObject(int primaryKey)
        {
            // A null return is reported by Update as an item group that was not found.
            return DI.B1BusinessObjects.ItemGroups.GetByKey(primaryKey);
        }
    }
}
