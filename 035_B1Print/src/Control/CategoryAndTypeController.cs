/*
 * Keeps the report configuration categories and types that live in the BOY_85_REP_CATEGORY and
 * BOY_85_REP_TYPE user tables, and caches each as a dictionary keyed by code. Categories have to
 * be loaded first, because building the types looks up each row's category in the category
 * dictionary and puts custom mass-delivery types under the CUSTOM category. Both caches are filled
 * lazily on first read and are replaced only by the Refresh methods.
 * CreateDefaultCategoriesAndTypes seeds the tables with the built-in entries, skips any that
 * already exist, and reports failed inserts through the NotifyConfigurationProblems event instead
 * of throwing. The ValidValues methods turn the cached data into code-to-label dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using B1Print.IXVONIX;
using B1Print.Model;
using SBO;
using SBO.QuariFen.LRF;
using SBO.DataAccess;
using SBO.DI;
using SBO.Enviroment;
using SBO.UI;

namespace B1Print.Control
{
    public static class CategoryAndTypeController
    {
        /// <summary>
        /// Handler signature for NotifyConfigurationProblems; each call receives one message
        /// together with its NotificationType.
        /// </summary>
        public delegate void NotificationDelegate(NotificationEventArgs e);

        /// <summary>
        /// Raised by CreateNotification when a default category or type row cannot be inserted; if
        /// nobody subscribes, the failure is not reported anywhere.
        /// </summary>
        public static event NotificationDelegate NotifyConfigurationProblems;

        /// <summary>
        /// Filled lazily by GetConfigurationCategories and replaced by RefreshCategories; null
        /// means the categories have not been loaded yet.
        /// </summary>
        private static Dictionary<string, ReportConfigurationCategory> _cachedCategories;
        /// <summary>
        /// Holds the database types plus the custom mass-delivery types, filled by the first
        /// GetConfigurationTypes call or by RefreshTypes. Its ReportConfigurationType objects keep
        /// the category objects they were built with, even after RefreshCategories has replaced the
        /// category cache.
        /// </summary>
        private static Dictionary<string, ReportConfigurationType> _cachedTypes;

        #region Caterories
        /// <summary>
        /// These are the Code values of BOY_85_REP_CATEGORY rows; CreateDefaultCategoriesAndTypes
        /// inserts each one that is missing, and type rows refer to them through U_BOY_CAT.
        /// </summary>
        public const string CategorySales = "SALES";
        public const string CategoryPurchase = "PURCHASE";
        public const string CategoryOther = "OTHER";
        public const string CategoryService = "SERVICE";
        public const string CategoryBusinesspartner = "BP";
        public const string CategorySalesOpportunities = "SALESOPP";
        public const string CategoryBanking = "BANKING";
        public const string CategoryInventory = "INVENTRY";
        public const string CategoryProduction = "PROD";
        public const string CategoryCustom = "CUSTOM";
        #endregion

        #region Types
        /// <summary>
        /// Type codes are stored as both Code and Name of BOY_85_REP_TYPE rows. AddType skips a
        /// default when a row already has the same code or the same form type, so changing a value
        /// here does not replace an existing row. The values do not follow category order: 00000030
        /// and 00000031 are production types, while 00000032 to 00000034 and 00000037 are inventory
        /// types.
        /// </summary>
        public const string TypeSalesQuotation = "00000000";
        public const string TypeSalesOrder = "00000001";
        public const string TypeSalesDelivery = "00000002";
        public const string TypeSalesReturn = "00000003";
        public const string TypeSalesDownpaymentInvoice = "00000004";
        public const string TypeSalesDownpaymentRequest = "00000005";
        public const string TypeSalesInvoice = "00000006";
        public const string TypeSalesInvoiceAndPayments = "00000007";
        public const string TypeSalesReserveInvoice = "00000008";
        public const string TypeSalesCreditmemo = "00000009";
        public const string TypePurchaseOrder = "00000010";
        public const string TypePurchaseGoodsrecieptPo = "00000011";
        public const string TypePurchaseGoodsReturn = "00000012";
        public const string TypePurchaseDownpaymentInvoice = "00000013";
        public const string TypePurchaseDownpaymentRequest = "00000014";
        public const string TypePurchaseInvoice = "00000015";
        public const string TypePurchaseReserveInvoice = "00000016";
        public const string TypePurchaseCreditmemo = "00000017";
        public const string TypeOtherAccountBalance = "00000018";
        public const string TypeServiceServiceCall = "00000019";
        public const string TypeServiceCustomerEquipmentCard = "00000020";
        public const string TypeServiceServiceContract = "00000021";
        public const string TypeServiceKnowledgeBase = "00000022";
        public const string TypeActivity = "00000023";
        public const string TypeSalesOpportunity = "00000024";
        public const string TypeBankingIncomingPayment = "00000025";
        public const string TypeBankingOutgoingPayment = "00000026";
        public const string TypePurchaseQuotation = "00000027";
        public const string TypeOtherDunningWizard = "00000028";
        public const string TypeInventoryPickList = "00000029";
        public const string TypeInventoryTransactionsInventoryTransfer = "00000032";
        public const string TypeInventoryTransactionsGoodsReceipt = "00000033";
        public const string TypeInventoryTransactionsGoodsIssue = "00000034";
        public const string TypeProductionBillOfMatrials = "00000030";
        public const string TypeProductionProductionOrder = "00000031";
        public const string TypeOtherInternal = "00000035";
        public const string TypeCustom = "00000036";
        public const string TypeInventoryTransactionsInventoryTransferRequest = "00000037";

        public const string InternalObjectId = "BOY_INT";
        public const string CustomObjectId = "BOY_CUST";

        /// <summary>
        /// Form type for types that have no real form: the internal type seeded under OTHER, and
        /// every custom mass delivery whose CustomFormType is null or empty. AddType's switch also
        /// uses it to pick the Translation.Internal description.
        /// </summary>
        public const string InternalPrintFormType = "-1";
        public const string CustomFormType = "BOY_CUST";
        #endregion

        /// <summary>
        /// The argument is used only while the cache is empty; after that, every call returns the
        /// same dictionary whatever categories it passes, until RefreshTypes rebuilds it.
        /// </summary>
        public static Dictionary<string, ReportConfigurationType> GetConfigurationTypes(IDictionary<string, ReportConfigurationCategory> configurationCategories)
        {
            if (_cachedTypes == null)
            {
                // The first call fills the cache with the categories it was given, so those
                // category objects are the ones the types refer to.
                FillCachedTypes(configurationCategories);
            }

            return _cachedTypes;
        }

        private static void FillCachedTypes(IDictionary<string, ReportConfigurationCategory> configurationCategories)
        {
            // Database types are loaded first; a custom mass delivery whose Code equals a database
            // type code makes Dictionary.Add throw ArgumentException.
            _cachedTypes = GetTypesFromDatabase(configurationCategories);

            foreach (var customType in GetCustomTypesFromMassDeliveries(configurationCategories))
            {
                _cachedTypes.Add(customType.Key, customType.Value);
            }
        }

        /// <summary>
        /// Rebuilds the type cache from the database and from mass deliveries. Passing the result
        /// of GetConfigurationCategories after RefreshCategories makes the rebuilt types point at
        /// the fresh category objects.
        /// </summary>
        public static void RefreshTypes(IDictionary<string, ReportConfigurationCategory> configurationCategories)
        {
            FillCachedTypes(configurationCategories);
        }

        public static Dictionary<string, ReportConfigurationCategory> GetConfigurationCategories()
        {
            if (_cachedCategories == null)
            {
                _cachedCategories = GetCategoriesFromDatabase();
            }

            return _cachedCategories;
        }

        /// <summary>
        /// Replaces only the category cache; the type cache stays as it was.
        /// </summary>
        public static void RefreshCategories()
        {
            _cachedCategories = GetCategoriesFromDatabase();
        }

        #region Types

        /// <summary>
        /// Reads every BOY_85_REP_TYPE row into a dictionary keyed by Code, passing false as the
        /// boolean argument and null in place of a MassDelivery.
        /// </summary>
        private static Dictionary<string, ReportConfigurationType> GetTypesFromDatabase(IDictionary<string, ReportConfigurationCategory> configurationCategories)
        {
            var types = new Dictionary<string, ReportConfigurationType>();

            const string sqlString = @"SELECT [Code], [U_BOY_CAT], [U_BOY_FORMTYPE], [U_BOY_DESC] FROM [@BOY_85_REP_TYPE]";
            IDataLayerReader dr = SBO.DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sqlString, QueryParsingOptions.Default);
            try
            {
                foreach (IDataLayerReaderRow row in dr.Rows)
                {
                    string code = row.GetValueAsString("Code");
                    string desc = row.GetValueAsString("U_BOY_DESC");
                    string category = row.GetValueAsString("U_BOY_CAT");
                    string formType = row.GetValueAsString("U_BOY_FORMTYPE");

                    // A type whose U_BOY_CAT names a category that was not passed in aborts the
                    // whole load with an exception.
                    if (!configurationCategories.ContainsKey(category))
                    {
                        throw new Exception("A configuration type: " + code + " could not find its category: " + category);
                    }

                    ReportConfigurationCategory categoryObject = configurationCategories[category];

                    types.Add(code, new ReportConfigurationType(code, categoryObject, formType, desc, false, null));
                }
            }
            finally
            {
                // Runs even when the missing-category exception is thrown inside the loop, so the
                // reader is always closed.
                dr.Close();
            }

            return types;
        }

        /// <summary>
        /// Turns each custom configuration from MassDeliveryController into a type under the CUSTOM
        /// category. The type is keyed by the mass delivery's Code, described by its Name, gets
        /// true as the boolean argument and has the MassDelivery itself attached.
        /// </summary>
        private static Dictionary<string, ReportConfigurationType> GetCustomTypesFromMassDeliveries(IDictionary<string, ReportConfigurationCategory> configurationCategories)
        {
            var types = new Dictionary<string, ReportConfigurationType>();

            var customConfigurations = MassDeliveryController.GetCustomConfigurations();
            foreach (MassDelivery massDeliveryConfiguration in customConfigurations)
            {
                string formType = massDeliveryConfiguration.CustomFormType;

                // Example: a mass delivery with CustomFormType "" gets form type "-1", the same
                // form type as the internal type.
                if (string.IsNullOrEmpty(formType))
                {
                    formType = InternalPrintFormType;
                }

                types.Add(massDeliveryConfiguration.Code,
                          new ReportConfigurationType(massDeliveryConfiguration.Code,
                                                      configurationCategories[CategoryCustom],
                                                      formType,
                                                      massDeliveryConfiguration.Name,
                                                      true,
                                                      massDeliveryConfiguration));
            }

            return types;
        }
        #endregion

        #region Categories

        /// <summary>
        /// Reads Code and Name of every BOY_85_REP_CATEGORY row; the finally block closes the
        /// reader even if a duplicate Code makes Add throw.
        /// </summary>
        private static Dictionary<string, ReportConfigurationCategory> GetCategoriesFromDatabase()
        {
            var categories = new Dictionary<string, ReportConfigurationCategory>();

            const string sqlString = @"SELECT [Code], [Name] FROM [@BOY_85_REP_CATEGORY]";
            IDataLayerReader dr = SBO.DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sqlString, QueryParsingOptions.Default);
            try
            {
                foreach (IDataLayerReaderRow row in dr.Rows)
                {
                    string code = row.GetValueAsString("Code");
                    string name = row.GetValueAsString("Name");

                    categories.Add(code, new ReportConfigurationCategory(code, name));
                }
            }
            finally
            {
                dr.Close();
            }

            return categories;
        }
        #endregion

        /// <summary>
        /// Seeds the missing defaults, categories first and then types, because each type row
        /// stores its category code in U_BOY_CAT. The existing codes are read once before any
        /// insert and are not updated afterwards, so each default is checked only against the rows
        /// that existed at the start of the call. A failed insert is reported, and the remaining
        /// defaults are still attempted.
        /// </summary>
        public static void CreateDefaultCategoriesAndTypes()
        {
            var allCurrentCategoryCodes = GetAllCurrentCategoryCodes();

            // Category names come from Translation or SboTranslation, and AddCategory cuts them to
            // 30 characters.
            AddCategory(allCurrentCategoryCodes, CategorySales, Translation.CategorySales);
            AddCategory(allCurrentCategoryCodes, CategoryPurchase, Translation.CategoryPurchase);
            AddCategory(allCurrentCategoryCodes, CategoryOther, Translation.CategoryOther);
            AddCategory(allCurrentCategoryCodes, CategoryService, Translation.CategoryService);
            AddCategory(allCurrentCategoryCodes, CategoryBusinesspartner, SboTranslation.BusinessPartner);
            AddCategory(allCurrentCategoryCodes, CategorySalesOpportunities, SboTranslation.SalesOpportunities);
            AddCategory(allCurrentCategoryCodes, CategoryBanking, SboTranslation.Banking);
            AddCategory(allCurrentCategoryCodes, CategoryInventory, SboTranslation.Inventory);
            AddCategory(allCurrentCategoryCodes, CategoryProduction, SboTranslation.Production);
            AddCategory(allCurrentCategoryCodes, CategoryCustom, SboTranslation.Custom);

            // Read once here, then reused by every AddType call below for the duplicate check.
            var allCurrentTypes = GetAllCurrentTypes().ToList();
            // The third argument is the form type stored in U_BOY_FORMTYPE and used to look up the
            // description; the fourth is the fixed type code.
            AddType(allCurrentTypes, CategorySales, "149", TypeSalesQuotation);
            AddType(allCurrentTypes, CategorySales, "139", TypeSalesOrder);
            AddType(allCurrentTypes, CategorySales, "140", TypeSalesDelivery);
            AddType(allCurrentTypes, CategorySales, "180", TypeSalesReturn);
            AddType(allCurrentTypes, CategorySales, "65300", TypeSalesDownpaymentInvoice);
            AddType(allCurrentTypes, CategorySales, "65308", TypeSalesDownpaymentRequest);
            AddType(allCurrentTypes, CategorySales, "133", TypeSalesInvoice);
            // AddType gives this form type a description made of the form title plus " + " and
            // Translation.Payments.
            AddType(allCurrentTypes, CategorySales, "60090", TypeSalesInvoiceAndPayments);
            AddType(allCurrentTypes, CategorySales, "60091", TypeSalesReserveInvoice);
            AddType(allCurrentTypes, CategorySales, "179", TypeSalesCreditmemo);

            // The purchase quotation type is seeded only when SboVersion reports support for it;
            // otherwise no row is created for it.
            if (SboVersion.IsPurchaseQuotationSupported())
            {
                AddType(allCurrentTypes, CategoryPurchase, "540000988", TypePurchaseQuotation);
            }

            AddType(allCurrentTypes, CategoryPurchase, "142", TypePurchaseOrder);
            AddType(allCurrentTypes, CategoryPurchase, "143", TypePurchaseGoodsrecieptPo);
            AddType(allCurrentTypes, CategoryPurchase, "182", TypePurchaseGoodsReturn);
            AddType(allCurrentTypes, CategoryPurchase, "65301", TypePurchaseDownpaymentInvoice);
            AddType(allCurrentTypes, CategoryPurchase, "65309", TypePurchaseDownpaymentRequest);
            AddType(allCurrentTypes, CategoryPurchase, "141", TypePurchaseInvoice);
            AddType(allCurrentTypes, CategoryPurchase, "60092", TypePurchaseReserveInvoice);
            AddType(allCurrentTypes, CategoryPurchase, "181", TypePurchaseCreditmemo);

            // BOY_85_ACCTBAL and the internal form type take their descriptions from Translation
            // instead of from form info.
            AddType(allCurrentTypes, CategoryOther, "BOY_85_ACCTBAL", TypeOtherAccountBalance);
            AddType(allCurrentTypes, CategoryOther, "60014", TypeOtherDunningWizard);
            AddType(allCurrentTypes, CategoryOther, InternalPrintFormType, TypeOtherInternal);

            AddType(allCurrentTypes, CategoryInventory, "85", TypeInventoryPickList);
            AddType(allCurrentTypes, CategoryInventory, "940", TypeInventoryTransactionsInventoryTransfer);
            AddType(allCurrentTypes, CategoryInventory, "1250000940", TypeInventoryTransactionsInventoryTransferRequest);
            AddType(allCurrentTypes, CategoryInventory, "720", TypeInventoryTransactionsGoodsIssue);
            AddType(allCurrentTypes, CategoryInventory, "721", TypeInventoryTransactionsGoodsReceipt);

            AddType(allCurrentTypes, CategoryService, "60110", TypeServiceServiceCall);
            AddType(allCurrentTypes, CategoryService, "60150", TypeServiceCustomerEquipmentCard);
            AddType(allCurrentTypes, CategoryService, "60126", TypeServiceServiceContract);
            AddType(allCurrentTypes, CategoryService, "60120", TypeServiceKnowledgeBase);

            AddType(allCurrentTypes, CategoryBusinesspartner, "651", TypeActivity);

            AddType(allCurrentTypes, CategorySalesOpportunities, "320", TypeSalesOpportunity);

            AddType(allCurrentTypes, CategoryBanking, "170", TypeBankingIncomingPayment);
            AddType(allCurrentTypes, CategoryBanking, "426", TypeBankingOutgoingPayment);

            AddType(allCurrentTypes, CategoryProduction, "672", TypeProductionBillOfMatrials);
            AddType(allCurrentTypes, CategoryProduction, "65211", TypeProductionProductionOrder);
        }

        private static IEnumerable<TypeTestObject> GetAllCurrentTypes()
        {
            var sb = new StringBuilder();
            sb.AppendFormat("SELECT ");
            sb.AppendFormat("Code, ");
            sb.AppendFormat("U_{0} ", "BOY_FORMTYPE");
            sb.AppendFormat("FROM [@{0}] ", "BOY_85_REP_TYPE");

            var types = new List<TypeTestObject>();

            IDataLayerReader dr = SBO.DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sb.ToString(), QueryParsingOptions.Default);
            try
            {
                foreach (IDataLayerReaderRow row in dr.Rows)
                {
                    types.Add(new TypeTestObject(
                        row.GetValueAsString("Code"),
                        row.GetValueAsString("U_BOY_FORMTYPE")));
                }
            }
            finally
            {
                dr.Close();
            }

            return types;
        }

        /// <summary>
        /// Returns the Code of each existing category row.
        /// </summary>
        private static List<string> GetAllCurrentCategoryCodes()
        {
            var sb = new StringBuilder();
            sb.AppendFormat("SELECT ");
            sb.AppendFormat("Code ");
            sb.AppendFormat("FROM [@{0}] ", "BOY_85_REP_CATEGORY");

            IDataLayerReader records = SBO.DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sb.ToString(), QueryParsingOptions.Default);

            var categories = new List<string>();
            try
            {
                // Reads by column index 0, since the query selects only Code.
                categories.AddRange(records.Rows.Select(row => row.GetValueAsString(0)));
            }
            finally
            {
                records.Close();
            }
            return categories;
        }

        /// <summary>
        /// Inserts one category row unless its code is already in the list. List.Contains is
        /// case-sensitive, unlike the type check in AddType.
        /// </summary>
        private static void AddCategory(List<string> allCurrentCategoryCodes, string code, string description)
        {
            if (allCurrentCategoryCodes.Contains(code))
            {
                return;
            }

            var dbRow = new B1UserTable("BOY_85_REP_CATEGORY") { Code = code };
            // Example: a 42-character translated name is stored as its first 30 characters.
            if (description.Length > 30)
            {
                description = description.Substring(0, 30);
            }
            dbRow.Name = description;

            // A failed Add does not throw; the message carries
            // GetLastError.ErrorNumberAndDescription and goes to NotifyConfigurationProblems.
            if (!dbRow.Add())
            {
                CreateNotification(string.Format("Unable to create Configuration Category {0}. ({1})", code, GetLastError.ErrorNumberAndDescription), NotificationType.Error);
            }

            GC.Collect();
        }

        /// <summary>
        /// Inserts one type row unless an existing row matches either the code or the form type,
        /// compared case-insensitively through ToUpperInvariant. Example: an existing row with form
        /// type "149" under any other code stops TypeSalesQuotation from being seeded.
        /// </summary>
        private static void AddType(IEnumerable<TypeTestObject> allCurrentTypes, string category, string formType, string codeToUse)
        {
            if (allCurrentTypes.Any(currentType => currentType.Code.ToUpperInvariant() == codeToUse.ToUpperInvariant() 
                || currentType.FormType.ToUpperInvariant() == formType.ToUpperInvariant()))
            {
                return;
            }

            var dbRow = new B1UserTable("BOY_85_REP_TYPE");

            string description;
            // Custom forms: BOY_85_ACCTBAL, 60090, -1
            switch (formType)
            {
                case "BOY_85_ACCTBAL":
                    description = Translation.AccountBalance;
                    break;
                case "60090":
                    description = SBO.UI.Connection.SboApplication.ResourceData.GetFormInfo(formType).Title + " + " + Translation.Payments;
                    break;
                case InternalPrintFormType:
                    description = Translation.Internal;
                    break;
                default:
                    // Ordinary form types get the title that SBO.UI.Connection.SboApplication
                    // reports in the form info for that form type.
                    description = SBO.UI.Connection.SboApplication.ResourceData.GetFormInfo(formType).Title;
                    break;
            }
            // Descriptions longer than 254 characters are cut to their first 254.
            if (description.Length > 254)
            {
                description = description.Substring(0, 254);
            }

            dbRow["U_BOY_CAT"].ValueAsString = category;
            dbRow["U_BOY_FORMTYPE"].ValueAsString = formType;
            dbRow["U_BOY_DESC"].ValueAsString = description;

            // With an empty code, B1UserTable assigns one and U_BOY_CBD is set to "Y". Every call
            // in CreateDefaultCategoriesAndTypes passes a constant code, which takes the else
            // branch: Code and Name are set to that code and U_BOY_CBD to "N".
            if (string.IsNullOrEmpty(codeToUse))
            {
                dbRow["U_BOY_CBD"].ValueAsString = "Y";
                if (!dbRow.AddWithAutoCode(true))
                {
                    CreateNotification(string.Format("Unable to create Configuration Type for formType {0}. ({1})", formType, GetLastError.ErrorNumberAndDescription), NotificationType.Error);
                }
            }
            else
            {
                dbRow.Code = codeToUse;
                dbRow.Name = codeToUse;
                dbRow["U_BOY_CBD"].ValueAsString = "N";

                if (!dbRow.Add())
                {
                    CreateNotification(string.Format("Unable to create Configuration Type for formType {0}. ({1})", formType, GetLastError.ErrorNumberAndDescription), NotificationType.Error);
                }
            }

            GC.Collect();
        }

        /// <summary>
        /// Maps each category code to its Name from the category cache, loading the cache first if
        /// needed.
        /// </summary>
        public static Dictionary<string, string> GetCategoriesAsValidValues()
        {
            var categories = GetConfigurationCategories();

            return categories.ToDictionary(
                category => category.Key,
                category => category.Value.Name);
        }

        /// <summary>
        /// Builds code-to-label pairs for the cached types whose category code equals categoryCode,
        /// with the form type in brackets after each description.
        /// </summary>
        public static Dictionary<string, string> GetTypesAsValidValuesFromCategory(string categoryCode)
        {
            Dictionary<string, ReportConfigurationType> allTypes = GetConfigurationTypes(GetConfigurationCategories());
            // Matches on Category.Code with exact string equality, so a code that differs only in
            // case selects nothing.
            var types = allTypes.Where(type => type.Value.Category.Code == categoryCode);

            var dict = new Dictionary<string, string>();
            foreach (var type in types)
            {
                // The account balance type shows "(134)" in place of its own form type
                // BOY_85_ACCTBAL.
                if (type.Value.FormType == "BOY_85_ACCTBAL")
                {
                    dict.Add(type.Key, type.Value.Description + " (134)");
                }
                else if (type.Value.FormType == "60090")
                {
                    string description = type.Value.Description;
                    // AddType already stores the 60090 description with the payments suffix, so
                    // the suffix is added only when it is missing. Example: "Title + Payments"
                    // stays as it is and is shown as "Title + Payments (60090)".
                    if (!type.Value.Description.Contains(Translation.Payments))
                    {
                        description = description + " + " + Translation.Payments;
                    }
                    dict.Add(type.Key, description + " (" + type.Value.FormType + ")");
                }
                else
                {
                    dict.Add(type.Key, type.Value.Description + " (" + type.Value.FormType + ")");
                }
            }

            return dict;
        }

        /// <summary>
        /// Pairs the code and form type of an existing type row; used only for AddType's duplicate
        /// check.
        /// </summary>
        private class TypeTestObject
        {
            public TypeTestObject(string code, string formType)
            {
                Code = code;
                FormType = formType;
            }

            public string Code { get; private set; }
            public string FormType { get; private set; }
        }

        /// <summary>
        /// Passes the message to the NotifyConfigurationProblems subscribers; with none attached,
        /// the message is dropped.
        /// </summary>
        private static void CreateNotification(string message, NotificationType type)
        {
            if (NotifyConfigurationProblems != null)
            {
                NotifyConfigurationProblems(new NotificationEventArgs(message, type));
            }
        }
    }
}
