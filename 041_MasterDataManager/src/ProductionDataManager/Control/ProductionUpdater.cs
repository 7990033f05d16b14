/*
 * Applies one set of changes to every selected production order on a background task: header
 * values, advanced properties and user-defined fields. UpdateAsync starts Update. For each key,
 * Update loads the order and captures its CustomerCode as the result's document number. It then
 * writes header fields through SetHeader, advanced properties through SetterAdvanced and UDFs
 * through SetterUdf, and calls Update on the DI object. Each key yields one ResultEntry and one
 * progress event. Transaction handling matches the cancellation: commit only when no entry failed,
 * otherwise annotate the successes and roll everything back.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using MasterDataManager.LRF;
using MasterDataManager.ProductionDataManager.Model;
using MasterDataManager.SharedMasterData.Control;
using MasterDataManager.SharedMasterData.Model;
using SAPbobsCOM;
using SBO;
using SBO.DI;
using System.Collections.Generic;
using SBO.Businesslogic;
using static SBO.Businesslogic.UdfHelper;


namespace MasterDataManager.ProductionDataManager.Control
{
    public class ProductionUpdater : DatabaseOperationBase<int>
    {
        /// <summary>
        /// The same header, advanced and UDF settings are written to every order in PrimaryKeys;
        /// none of them vary per key.
        /// </summary>
        private readonly ProductionHeader _header;
        private readonly List<AdvancedProperty> _advancedProperties;
        private readonly List<Udf> _udfs;


        public ProductionUpdater(List<int> primaryKeys, ProductionHeader header, List<AdvancedProperty> advancedProperties, List<Udf> udfs, bool useTransactions)
            : base(primaryKeys, useTransactions)
        {
            _header = header;
            _advancedProperties = advancedProperties;
            _udfs = udfs;
        }

        public Task<ResultEntryCollection> UpdateAsync()
        {
            return Task<ResultEntryCollection>.Factory.StartNew(Update);
        }

        private ResultEntryCollection Update()
        {
            if (UseTransactions)
            {
                Transactions.Start();
            }

            var returnValue = new ResultEntryCollection();

            var counter = 1;

            foreach (var primaryKey in PrimaryKeys)
            {
                var sapObject = GetSapObject(primaryKey);
                if (sapObject != null)
                {
                    // Read before any setter runs, so the result shows the value the order had
                    // when it was loaded.
                    var documentNumber = sapObject.CustomerCode;

                    SetHeader(sapObject);

                    // Both setters get the key formatted with the invariant culture, so the text
                    // does not depend on the user's regional settings.
                    SetterAdvanced.Write(new SettingsAdvanced(_advancedProperties), sapObject, primaryKey.ToString(CultureInfo.InvariantCulture));
                    SetterUdf.Write(new ManagerSettingsUdf(_udfs), sapObject, sapObject.UserFields.Fields, primaryKey.ToString(CultureInfo.InvariantCulture));

                    // Changes are sent to the database only here, after header, advanced and UDF
                    // values are all set; a non-zero return code makes the entry carry the DI
                    // error text.
                    if (sapObject.Update() == 0)
                    {
                        returnValue.Add(new ResultEntry(true, Translation.ExecutedSuccessfully, primaryKey.ToString(), documentNumber, primaryKey));
                    }
                    else
                    {
                        returnValue.Add(new ResultEntry(false, GetLastError.ErrorNumberAndDescription, primaryKey.ToString(), documentNumber, primaryKey));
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

                // One progress event per key, including missing ones, numbered from 1 to
                // PrimaryKeys.Count.
                OnNotifyProgress(new ProgressEventArgs(counter, PrimaryKeys.Count, ProgressEventArgsType.Update));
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
                    // Successful updates are rolled back along with the failures, so their notes
                    // get the rollback text appended.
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
        /// Writes only the header fields the user chose to change. Status, Warehouse and the five
        /// dimensions use the value "X" to mean leave unchanged. DueDate, PlannedQuantity and
        /// Project instead rely on their own Change flags. For example, with Dimension1 "X" and
        /// Dimension2 "D2", only DistributionRule2 is set.
        /// </summary>
        private void SetHeader(IProductionOrders sapObject)
        {
            if (_header.Dimension1 != "X")
            {
                sapObject.DistributionRule = _header.Dimension1;
            }

            if (_header.Dimension2 != "X")
            {
                sapObject.DistributionRule2 = _header.Dimension2;
            }

            if (_header.Dimension3 != "X")
            {
                sapObject.DistributionRule3 = _header.Dimension3;
            }

            if (_header.Dimension4 != "X")
            {
                sapObject.DistributionRule4 = _header.Dimension4;
            }

            if (_header.Dimension5 != "X")
            {
                sapObject.DistributionRule5 = _header.Dimension5;
            }

            if (_header.DueDateChange)
            {
                sapObject.DueDate = _header.DueDate;
            }

            if (_header.PlannedQuantityChange)
            {
                // The header keeps the quantity as decimal but the DI property is double, so the
                // value is converted and may lose precision.
                sapObject.PlannedQuantity = Convert.ToDouble(_header.PlannedQuantity);
            }

            if (_header.ProjectChange)
            {
                sapObject.Project = _header.Project;
            }

            if (_header.Status != "X")
            {
                // The header holds the status as a database value string, which is converted to
                // the DI production order status enum.
                sapObject.ProductionOrderStatus = DiValueConverter.ProductionOrder.ConvertStatusDatabaseValueToBoProductionOrderStatusEnum(_header.Status);
            }

            if (_header.Warehouse != "X")
            {
                sapObject.Warehouse = _header.Warehouse;
            }

        }

        /// <summary>
        /// Returns null for a key with no production order, which Update reports as not found.
        /// </summary>
        private IProductionOrders GetSapObject(int primaryKey)
        {
            return B1BusinessObjects.ProductionOrders.GetByKey(primaryKey);
        }
    }
}
