/*
 * Applies a schedule's field values to every object selected by its where condition. The UDF list
 * and advanced properties are built once. SqlController then returns the primary keys, and the
 * schedule type picks business partners, items, or one of twelve document types. Each object is
 * loaded, written by UpdateTarget, and saved with Update, and one ResultEntry is recorded per key.
 * A failing object does not stop the loop. When the schedule uses transactions, Transactions.Start
 * is called after each failure.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MasterDataManager.DataManagerSchedules.Control;
using MasterDataManager.DataManagerSchedules.Model;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData.Control;
using MasterDataManager.SharedMasterData.Model;
using SBO;
using DI = SBO.DI;
using SBO.DataAccess;
using SBO.DI;
using SBO.Businesslogic;
using Udf = SBO.Businesslogic.UdfHelper.Udf;
using Documents = SAPbobsCOM.Documents;

namespace MasterDataManager.ServerComponent
{
    public class UpdateMasterDataController
    {
        /// <summary>
        /// PrepareUdfToUpdate runs before the key query and can throw. In that case nothing is
        /// updated, and the exception reaches the caller.
        /// </summary>
        public ResultEntryCollection UpdateMasterData(MasterDataManagerSchedule schedule)
        {
            var scheduleUdfs = PrepareUdfToUpdate(schedule.Type,schedule.Udfs,schedule.Name);
            var advancedProperties = schedule
                .Properties
                .Select(property => new AdvancedProperty(property.PropertyName, property.Value)).ToList();

            var sqlController = new SqlController();
            var updateDataSet = sqlController.ExecuteSqlAndGetPrimaryKeys(schedule.Type,schedule.WhereCondition);

            var resultsMassUpdate = new ResultEntryCollection();
            // Any type not listed falls through with no update and returns an empty collection,
            // which the executor treats as success.
            switch (schedule.Type)
            {
                case "2":
                    UpdateBusinessPartners(schedule, updateDataSet, scheduleUdfs, advancedProperties, resultsMassUpdate);
                    break;
                case "4":
                    UpdateItems(schedule, updateDataSet, scheduleUdfs, advancedProperties, resultsMassUpdate);
                    break;
                case "17":
                case "13":
                case "23":
                case "15":
                case "16":
                case "14":
                case "22":
                case "18":
                case "540000006":
                case "20":
                case "21":
                case "19":
                    UpdateDocuments(schedule, updateDataSet, scheduleUdfs, advancedProperties, resultsMassUpdate);
                    break;
            }
            return resultsMassUpdate;
        }

        /// <summary>
        /// Keys are converted to DocEntry integers. A non-numeric key throws, and the catch records
        /// it as a failure for that key.
        /// </summary>
        private void UpdateDocuments(MasterDataManagerSchedule schedule, List<string> primaryKeys,
                                     List<Udf> udfs, List<AdvancedProperty> advanced,
                                     ResultEntryCollection results)
        {
            foreach (string primaryKey in primaryKeys)
            {
                try
                {
                    var document = GetDocFromObjectType(schedule.Type, Convert.ToInt32(primaryKey));
                    // A null document comes either from a key that was not found or from a type
                    // that GetDocFromObjectType does not map. The resulting entry is built without
                    // the object name.
                    if (document != null)
                    {
                        UpdateTarget(document, document.UserFields.Fields, primaryKey, udfs, advanced);
                        // Update returns 0 on success. Any other value counts as a failure.
                        if (document.Update() == 0)
                        {
                            results.Add(new ResultEntry(true, Translation.ExecutedSuccessfully, primaryKey,schedule.GetObjectName()));
                        }
                        else
                        {
                            // The last DI error is read right after the failed Update, so it
                            // describes this object.
                            var desc = DI.GetLastError.ErrorNumberAndDescription;
                            results.Add(new ResultEntry(false, desc, primaryKey,schedule.GetObjectName()));

                            if (schedule.UseTransactions)
                            {
                                Transactions.Start();
                            }
                        }
                    }
                    else
                    {
                        results.Add(new ResultEntry(false, string.Format("Unable to locate '{0}' with primary key '{1}'", schedule.GetObjectName(), primaryKey), primaryKey));
                        if (schedule.UseTransactions)
                        {
                            Transactions.Start();
                        }
                    }
                }
                catch (Exception exception)
                {
                    results.Add(new ResultEntry(false, exception.Message, primaryKey,schedule.GetObjectName()));
                    if (schedule.UseTransactions)
                    {
                        Transactions.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as UpdateDocuments, but the item is looked up by the key string directly.
        /// </summary>
        private void UpdateItems(MasterDataManagerSchedule schedule, List<string> primaryKeys,
                                 List<Udf> udfs, List<AdvancedProperty> advanced,
                                 ResultEntryCollection results)
        {
            foreach (string primaryKey in primaryKeys)
            {
                try
                {
                    var item = DI.B1BusinessObjects.Items.GetByKey(primaryKey);
                    if (item != null)
                    {
                        UpdateTarget(item, item.UserFields.Fields, primaryKey, udfs, advanced);
                        if (item.Update() == 0)
                        {
                            results.Add(new ResultEntry(true, Translation.ExecutedSuccessfully, primaryKey, schedule.GetObjectName()));
                        }
                        else
                        {
                            results.Add(new ResultEntry(false, DI.GetLastError.ErrorNumberAndDescription, primaryKey, schedule.GetObjectName()));
                            if (schedule.UseTransactions)
                            {
                                Transactions.Start();
                            }
                        }
                    }
                    else
                    {
                        results.Add(new ResultEntry(false, string.Format("Unable to locate '{0}' with primary key '{1}'", schedule.GetObjectName(), primaryKey), primaryKey));
                        if (schedule.UseTransactions)
                        {
                            Transactions.Start();
                        }
                    }
                }
                catch (Exception exception)
                {
                    results.Add(new ResultEntry(false, exception.Message, primaryKey, schedule.GetObjectName()));
                    if (schedule.UseTransactions)
                    {
                        Transactions.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as UpdateItems, applied to business partners.
        /// </summary>
        private void UpdateBusinessPartners(MasterDataManagerSchedule schedule, List<string> primaryKeys,
                                            List<Udf> udfs, List<AdvancedProperty> advanced,
                                            ResultEntryCollection results)
        {
            foreach (string primaryKey in primaryKeys)
            {
                try
                {
                    var businessPartner = DI.B1BusinessObjects.BusinessPartners.GetByKey(primaryKey);
                    if (businessPartner != null)
                    {
                        UpdateTarget(businessPartner, businessPartner.UserFields.Fields, primaryKey, udfs, advanced);
                        if (businessPartner.Update() == 0)
                        {
                            results.Add(new ResultEntry(true, Translation.ExecutedSuccessfully, primaryKey, schedule.GetObjectName()));
                        }
                        else
                        {
                            results.Add(new ResultEntry(false, DI.GetLastError.ErrorNumberAndDescription, primaryKey, schedule.GetObjectName()));
                            if (schedule.UseTransactions)
                            {
                                Transactions.Start();
                            }
                        }
                    }
                    else
                    {
                        results.Add(new ResultEntry(false, string.Format("Unable to locate '{0}' with primary key '{1}'", schedule.GetObjectName(), primaryKey), primaryKey));
                        if (schedule.UseTransactions)
                        {
                            Transactions.Start();
                        }
                    }
                }
                catch (Exception exception)
                {
                    results.Add(new ResultEntry(false, exception.Message, primaryKey, schedule.GetObjectName()));
                    if (schedule.UseTransactions)
                    {
                        Transactions.Start();
                    }
                }
            }
        }
        
        /// <summary>
        /// Advanced properties are written before the UDF values, and both are applied to the
        /// loaded object. The primary key is passed to both writers unchanged.
        /// </summary>
        private void UpdateTarget<T>(T target, SAPbobsCOM.IFields userFieldsFields, string primaryKey, List<Udf> udfs, 
            List<AdvancedProperty> advanced)
        {
            SetterAdvanced.Write(new SettingsAdvanced(advanced), target, primaryKey.ToString(CultureInfo.InvariantCulture));
            SetterUdf.Write(new ManagerSettingsUdf(udfs), target, userFieldsFields, primaryKey.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Keeps only active schedule UDFs that still exist on the object's table, copying each
        /// table definition with the schedule's value and a true flag. For example, active aliases
        /// A, B and C against table UDFs A and C give [A, C], leave {B} behind, and then throw with
        /// a count of 1. Inactive aliases are never checked.
        /// </summary>
        private List<Udf> PrepareUdfToUpdate(string type,IEnumerable<UdfSource> scheduleUdfs, string scheduleName)
        {
            var udfs = new List<Udf>();
            var table = SBO.ID.Table.GetFromObjectType(type);
            // ToDictionary throws if two active schedule UDFs share an alias.
            var scheduleUdfToDictionary = scheduleUdfs.Where(x => x.Active).ToDictionary(x => x.Alias, y => y);
            foreach (var udf in UdfHelper.GetUdfsFromTable(table))
            {
                if (scheduleUdfToDictionary.ContainsKey(udf.Alias))
                {
                    var scheduleUdf = scheduleUdfToDictionary[udf.Alias];
                    var newUdf = new Udf(udf.Table, udf.FieldId, udf.Alias, udf.Description, udf.Type, udf.EditType, 
                        udf.SizeId, udf.LinkedTable, true, scheduleUdf.Value, udf.DefaultValue);
                    udfs.Add(newUdf);
                    // Each matched alias is removed, so whatever remains at the end names fields
                    // the table no longer has.
                    scheduleUdfToDictionary.Remove(udf.Alias);
                }
            }

            if (scheduleUdfToDictionary.Count > 0)
            {
                throw new InvalidOperationException(
                    string.Format(
                        "{0} userdefined fields no longer exists and can therefore no longer be set please update schedule: {1}",
                        scheduleUdfToDictionary.Count, scheduleName));
            }
            return udfs;
        }

        /// <summary>
        /// Maps the same twelve document type strings as the dispatch in UpdateMasterData to their
        /// DI collections. Any other type returns null.
        /// </summary>
        private Documents GetDocFromObjectType(string docObjectType, int docEntry)
        {
            switch (docObjectType)
            {
                case "17":
                    return DI.B1BusinessObjects.Documents.Sales.Orders.GetByKey(docEntry);
                case "13":
                    return DI.B1BusinessObjects.Documents.Sales.Invoices.GetByKey(docEntry);
                case "23":
                    return DI.B1BusinessObjects.Documents.Sales.Quotations.GetByKey(docEntry);
                case "15":
                    return DI.B1BusinessObjects.Documents.Sales.DeliveryNotes.GetByKey(docEntry);
                case "16":
                    return DI.B1BusinessObjects.Documents.Sales.Returns.GetByKey(docEntry);
                case "14":
                    return DI.B1BusinessObjects.Documents.Sales.CreditNotes.GetByKey(docEntry);
                case "22":
                    return DI.B1BusinessObjects.Documents.Purchase.Orders.GetByKey(docEntry);
                case "18":
                    return DI.B1BusinessObjects.Documents.Purchase.Invoices.GetByKey(docEntry);
                case "540000006":
                    return DI.B1BusinessObjects.Documents.Purchase.Quotations.GetByKey(docEntry);
                case "20":
                    return DI.B1BusinessObjects.Documents.Purchase.DeliveryNotes.GetByKey(docEntry);
                case "21":
                    return DI.B1BusinessObjects.Documents.Purchase.Returns.GetByKey(docEntry);
                case "19":
                    return DI.B1BusinessObjects.Documents.Purchase.CreditNotes.GetByKey(docEntry);
                default:
                    return null;
            }
        }
    }
}
