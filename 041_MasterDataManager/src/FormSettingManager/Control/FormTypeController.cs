/*
 * Builds the list of form types offered for copying. GetFormTypes reads the records already stored
 * in the form-type user table. It then passes a fixed set of form type codes, grouped by category,
 * through AddFormType, which stores a record for each code not yet present. The in-memory list
 * grows as records are added, so each later call sees the earlier additions. The result is sorted
 * by category and then by name.
 */
using System.Collections.Generic;
using System.Linq;
using MasterDataManager.FormSettingManager.Model;
using SBO.QuariFen;
using SBO.DataAccess;
using SBO.DI;

namespace MasterDataManager.FormSettingManager.Control
{
    public class FormTypeController
    {
        #region Methods

        /// <summary>
        /// A call writes to the table only for codes missing from it; once all codes are stored,
        /// repeated calls only read.
        /// </summary>
        public List<FormSettingsFormType> GetFormTypes()
        {
            DataLayerInstance dataLayerInstance = DataLayerHelper.GetBestPossibleDataLayerInstance();
            List<FormSettingsFormType> existingFormTypes = dataLayerInstance.ObjectGenerator<FormSettingsFormType>().GetRecords();

            #region Bussines Partner

            AddFormType(existingFormTypes, dataLayerInstance, "134", FormTypeCategory.BusinessPartners);

            #endregion

            #region Financials

            // Only one of the two codes is registered per call, depending on whether the database
            // localization is "US" or "CA".
            if (Addon.CurrentDatabaseLocalization == "US" || Addon.CurrentDatabaseLocalization == "CA")
            {
                AddFormType(existingFormTypes, dataLayerInstance, "392", FormTypeCategory.Financials);
            }
            else
            {
                AddFormType(existingFormTypes, dataLayerInstance, "390", FormTypeCategory.Financials);    
            }
            
            AddFormType(existingFormTypes, dataLayerInstance, "229", FormTypeCategory.Financials);
            AddFormType(existingFormTypes, dataLayerInstance, "393", FormTypeCategory.Financials);
            AddFormType(existingFormTypes, dataLayerInstance, "670", FormTypeCategory.Financials);
            AddFormType(existingFormTypes, dataLayerInstance, "800", FormTypeCategory.Financials);
            AddFormType(existingFormTypes, dataLayerInstance, "75", FormTypeCategory.Financials);

            #endregion

            #region Sales (AR)

            // The order of these calls matters when two descriptions collide after truncation: the
            // code added first keeps the name and the later one is dropped.
            AddFormType(existingFormTypes, dataLayerInstance, "320", FormTypeCategory.SalesOpportunities);

            AddFormType(existingFormTypes, dataLayerInstance, "149", FormTypeCategory.SalesAr);
            AddFormType(existingFormTypes, dataLayerInstance, "139", FormTypeCategory.SalesAr);
            AddFormType(existingFormTypes, dataLayerInstance, "140", FormTypeCategory.SalesAr);
            AddFormType(existingFormTypes, dataLayerInstance, "180", FormTypeCategory.SalesAr);
            AddFormType(existingFormTypes, dataLayerInstance, "65308", FormTypeCategory.SalesAr);
            AddFormType(existingFormTypes, dataLayerInstance, "65300", FormTypeCategory.SalesAr);
            AddFormType(existingFormTypes, dataLayerInstance, "133", FormTypeCategory.SalesAr);
            AddFormType(existingFormTypes, dataLayerInstance, "60090", FormTypeCategory.SalesAr);
            AddFormType(existingFormTypes, dataLayerInstance, "179", FormTypeCategory.SalesAr);
            AddFormType(existingFormTypes, dataLayerInstance, "60091", FormTypeCategory.SalesAr);
            
            #endregion

            #region Purchasing (AP)
            AddFormType(existingFormTypes, dataLayerInstance, "1470000200", FormTypeCategory.PurchasingAp);
            AddFormType(existingFormTypes, dataLayerInstance, "540000988", FormTypeCategory.PurchasingAp);
            AddFormType(existingFormTypes, dataLayerInstance, "142", FormTypeCategory.PurchasingAp);
            AddFormType(existingFormTypes, dataLayerInstance, "143", FormTypeCategory.PurchasingAp);
            AddFormType(existingFormTypes, dataLayerInstance, "182", FormTypeCategory.PurchasingAp);
            AddFormType(existingFormTypes, dataLayerInstance, "65309", FormTypeCategory.PurchasingAp);
            AddFormType(existingFormTypes, dataLayerInstance, "65301", FormTypeCategory.PurchasingAp);
            AddFormType(existingFormTypes, dataLayerInstance, "141", FormTypeCategory.PurchasingAp);
            AddFormType(existingFormTypes, dataLayerInstance, "181", FormTypeCategory.PurchasingAp);
            AddFormType(existingFormTypes, dataLayerInstance, "60092", FormTypeCategory.PurchasingAp);
            AddFormType(existingFormTypes, dataLayerInstance, "992", FormTypeCategory.PurchasingAp);
            #endregion

            #region Banking

            AddFormType(existingFormTypes, dataLayerInstance, "170", FormTypeCategory.Banking);
            AddFormType(existingFormTypes, dataLayerInstance, "606", FormTypeCategory.Banking);
            AddFormType(existingFormTypes, dataLayerInstance, "612", FormTypeCategory.Banking);
            AddFormType(existingFormTypes, dataLayerInstance, "614", FormTypeCategory.Banking);
            AddFormType(existingFormTypes, dataLayerInstance, "426", FormTypeCategory.Banking);
            AddFormType(existingFormTypes, dataLayerInstance, "854", FormTypeCategory.Banking);
            AddFormType(existingFormTypes, dataLayerInstance, "850", FormTypeCategory.Banking);
            AddFormType(existingFormTypes, dataLayerInstance, "385", FormTypeCategory.Banking);
            AddFormType(existingFormTypes, dataLayerInstance, "841", FormTypeCategory.Banking);
            AddFormType(existingFormTypes, dataLayerInstance, "655", FormTypeCategory.Banking);

            #endregion

            #region Inventory

            AddFormType(existingFormTypes, dataLayerInstance, "150", FormTypeCategory.Inventory);
            AddFormType(existingFormTypes, dataLayerInstance, "721", FormTypeCategory.Inventory);
            AddFormType(existingFormTypes, dataLayerInstance, "720", FormTypeCategory.Inventory);
            AddFormType(existingFormTypes, dataLayerInstance, "940", FormTypeCategory.Inventory);
            // A named constant goes through the same duplicate checks as the literal codes.
            AddFormType(existingFormTypes, dataLayerInstance, SBO.ID.FormType.Inventory.InventoryTransactions.StockReevaluation, FormTypeCategory.Inventory);
            AddFormType(existingFormTypes, dataLayerInstance, "155", FormTypeCategory.Inventory);
            AddFormType(existingFormTypes, dataLayerInstance, "81", FormTypeCategory.Inventory);
            AddFormType(existingFormTypes, dataLayerInstance, "85", FormTypeCategory.Inventory);

            #endregion

            #region Production

            AddFormType(existingFormTypes, dataLayerInstance, "672", FormTypeCategory.Production);
            AddFormType(existingFormTypes, dataLayerInstance, "65211", FormTypeCategory.Production);
            AddFormType(existingFormTypes, dataLayerInstance, "65214", FormTypeCategory.Production);
            AddFormType(existingFormTypes, dataLayerInstance, "65213", FormTypeCategory.Production);

            #endregion

            #region MRP

            AddFormType(existingFormTypes, dataLayerInstance, "65201", FormTypeCategory.Mrp);

            #endregion


            // Stored and newly added records are sorted together. Category is an enum, so
            // categories sort by their underlying value rather than alphabetically.
            return existingFormTypes.OrderBy(x => x.Category).ThenBy(x => x.Name).ToList();
        }

        /// <summary>
        /// Two guards skip the code silently: an existing record with the same FormType, or one
        /// whose name equals the new name ignoring case.
        /// </summary>
        private void AddFormType(List<FormSettingsFormType> existingFormTypes, DataLayerInstance dataLayerInstance, string formType, FormTypeCategory category)
        {
            if (existingFormTypes.All(x => x.FormType != formType))
            {
                // The description is cut to 30 characters, so a 42-character description keeps
                // only its first 30. Two descriptions sharing those 30 characters then collide in
                // the name check below.
                string name = new SBO.Businesslogic.FormInfo.TypeAndDescription(formType).Description;
                if (name.Length > 30) name = name.Substring(0, 30);

                if (existingFormTypes.All(x => x.Name.ToUpperInvariant() != name.ToUpperInvariant()))
                {
                    // The Code is a new GUID from the user table helper. The record is sent to the
                    // table with the Safe option before it joins the list, so the list mirrors
                    // what was written.
                    FormSettingsFormType newFormType = new FormSettingsFormType(B1UserTable.GetNextGuid(), name, formType, category);
                    dataLayerInstance.UserTable.AddRecord(newFormType, UserTableAddOption.Safe);
                    existingFormTypes.Add(newFormType);
                }
            }
        }
        #endregion
    }
}
