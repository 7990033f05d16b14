/*
 * Keeps the mass-delivery configurations from the BOY_85_CUSTOMPRINT user table in a static
 * dictionary that is loaded on first use, keyed by upper-cased code, and serves filtered views of
 * it. GetFromDatabase runs one SELECT over every column and maps each row to a Model.MassDelivery.
 * GetConfigurations and GetConfigurationsList fill the cache when it is empty, and Refresh always
 * reloads it. The filter methods return code-to-name maps for the form (active, shown, allowed for
 * the current user) and for scheduling (active, no input variables in the relevant SQL).
 * CreateDeafultConfigurations adds one default row for each configuration type not yet cached,
 * writing it through the UDO and then into the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Elderix.Utilities;
using SBO.QuariFen.LRF;
using SBO.DI;
using SBO.Logging;
using Shared.Control;

namespace B1Print.Control
{
    /// <summary>
    /// All state lives in one static field, so every caller in the process shares the same cache.
    /// </summary>
    public static class MassDeliveryController
    {
        /// <summary>
        /// Null until the first load. Keys are codes passed through ToUpperInvariant, so a lookup
        /// by key must use an upper-cased code. Refresh replaces the whole dictionary, and
        /// AddUdoObject adds to it in place.
        /// </summary>
        private static Dictionary<string, Model.MassDelivery> _cachedConfigurations = null;

        /// <summary>
        /// Becomes true after the first load and stays true, since no method here sets the field
        /// back to null.
        /// </summary>
        public static bool IsCached
        {
            get
            {
                return _cachedConfigurations != null;
            }
        }

        public static Dictionary<string, Model.MassDelivery> GetConfigurations()
        {
            // Reads the database only when the cache is null. Later calls return the same
            // dictionary instance, so entries that AddUdoObject adds are visible through
            // references that callers already hold.
            return _cachedConfigurations ?? (_cachedConfigurations = GetFromDatabase());
        }

        public static Model.MassDelivery GetConfiguration(string code)
        {
            // Scans the pairs instead of using the key index and compares the code exactly as
            // given, so it must already be upper case to match. With no match, FirstOrDefault
            // yields a default pair whose Value is null, so the caller gets null.
            return GetConfigurations().FirstOrDefault(x => x.Key == code).Value;
        }

        /// <summary>
        /// Gets all configurations which are active and visible in the form. Also checks if the current user is allowed to use the document printing.
        /// </summary>
        public static Dictionary<string, string> GetConfigurationsAsValidValuesUserSpecificAndShowInForm()
        {
            // A configuration is listed only if it is active, flagged ShowInForm and accepted by
            // ValidForCurrentUser. The result maps each code to its name.
            return
                GetConfigurations()
                    .Where(
                        x =>
                        x.Value.Active &&
                        x.Value.ShowInForm && ValidForCurrentUser(x.Value))
                    .ToDictionary(customDocumentPrinting => customDocumentPrinting.Key,
                                  customDocumentPrinting => customDocumentPrinting.Value.Name);
        }

        /// <summary>
        /// Gets all configurations which are active and don't contain any [$35000] / [%35000%] variables.
        /// </summary>
        public static Dictionary<string, string> GetConfigurationsForScheduleAsValidValues()
        {
            // Configurations of type 00000036 are tested on CustomSql and every other type on
            // SqlWhere. A configuration is kept only when that text contains no input variables as
            // judged by InputVarController.
            return
                GetConfigurations()
                    .Where(x => x.Value.Active)
                    .Where(
                        x => x.Value.ConfigurationType == "00000036" ?
                                !Shared.Function.InputVars.Controller.InputVarController.DoesStringContainVars(x.Value.CustomSql) :
                                !Shared.Function.InputVars.Controller.InputVarController.DoesStringContainVars(x.Value.SqlWhere))
                    .ToDictionary(customDocumentPrinting => customDocumentPrinting.Key,
                                  customDocumentPrinting => customDocumentPrinting.Value.Name);
        }

        /// <summary>
        /// Loads the cache the same way GetConfigurations does, but returns a separate list of the
        /// values, so adding to or removing from the list leaves the cached dictionary unchanged.
        /// </summary>
        public static IEnumerable<Model.MassDelivery> GetConfigurationsList()
        {
            if (_cachedConfigurations == null)
            {
                _cachedConfigurations = GetFromDatabase();
            }

            return _cachedConfigurations.Select(cachedConfiguration => cachedConfiguration.Value).ToList();
        }

        public static void Refresh()
        {
            // Always rereads the table and swaps in a new dictionary. References returned earlier
            // by GetConfigurations still point to the old one.
            _cachedConfigurations = GetFromDatabase();
        }

        /// <summary>
        /// Creates the deafult configuration in the database.
        /// Only creates it if no configuration with the given document type exists.
        /// </summary>
        public static void CreateDeafultConfigurations()
        {
            // Create new entries
            CreateDeafultEntry(SboTranslation.SalesOpportunity, "00000024", true, string.Empty);  // SalesOpportunity
            // Each call checks the current cache by type, so running this method again creates
            // only the types that are still missing. Names are taken from the translations at the
            // moment a row is created.
            CreateDeafultEntry(SboTranslation.SalesQuotation, "00000000", true, string.Empty);  // SalesQuotation
            CreateDeafultEntry(SboTranslation.SalesOrder, "00000001", true, string.Empty);  // SalesOrder
            CreateDeafultEntry(SboTranslation.Delivery, "00000002", true, string.Empty);  // Delivery
            CreateDeafultEntry(SboTranslation.Return, "00000003", true, string.Empty);  // Return
            CreateDeafultEntry(SboTranslation.ArDownPayment + " " + SboTranslation.Invoice, "00000004", true, string.Empty);  // ArDownPaymentToInvoice
            CreateDeafultEntry(SboTranslation.ArDownPayment + " " + SboTranslation.Request, "00000005", true, string.Empty);  // ArDownPaymentRequest
            CreateDeafultEntry(SboTranslation.ArInvoice, "00000006", true, string.Empty);  // ArInvoice
            CreateDeafultEntry(SboTranslation.ArInvoice + " + " + SboTranslation.Payment, "00000007", true, string.Empty);  // InvoicePayment
            CreateDeafultEntry(SboTranslation.ArReserveInvoice, "00000008", true, string.Empty);  // ArReserveInvoice
            CreateDeafultEntry(SboTranslation.ArCreditMemo, "00000009", true, string.Empty);  // ArCreditMemo
            CreateDeafultEntry(SboTranslation.PurchaseQuotation, "00000027", true, string.Empty);  // PurchaseQuotation
            CreateDeafultEntry(SboTranslation.PurchaseOrder, "00000010", true, string.Empty);  // PurchaseOrder
            CreateDeafultEntry(SboTranslation.GoodsReceiptPo, "00000011", true, string.Empty);  // GoodsReceicePo
            CreateDeafultEntry(SboTranslation.GoodsReturns, "00000012", true, string.Empty);  // GodosReturns
            CreateDeafultEntry(SboTranslation.ApDownPayment + " " + SboTranslation.Invoice, "00000013", true, string.Empty);  // ApDownPaymentToInvoice
            CreateDeafultEntry(SboTranslation.ApDownPayment + " " + SboTranslation.Request, "00000014", true, string.Empty);  // ApDownPaymentRequest
            CreateDeafultEntry(SboTranslation.ApInvoice, "00000015", true, string.Empty);  // ApInvoice
            CreateDeafultEntry(SboTranslation.ApReserveInvoice, "00000016", true, string.Empty);  // ApReserveInvoice
            CreateDeafultEntry(SboTranslation.ApCreditMemo, "00000017", true, string.Empty);  // ApCreditMemo
            CreateDeafultEntry(SboTranslation.Activity, "00000023", true, string.Empty);  // Activity
            CreateDeafultEntry(SboTranslation.IncomingPayment, "00000025", true, string.Empty);  // IncomingPayment
            CreateDeafultEntry(SboTranslation.OutgoingPayment, "00000026", true, string.Empty);  // OutgoingPayment
            CreateDeafultEntry(SboTranslation.ServiceCall, "00000019", true, string.Empty);  // ServiceCall
            CreateDeafultEntry(SboTranslation.CustomerEquipmentCard, "00000020", true, string.Empty);  // CustomerEquipmentCard
            CreateDeafultEntry(SboTranslation.ServiceContract, "00000021", true, string.Empty);  // ServiceContract
            CreateDeafultEntry(SboTranslation.SolutionKnowledgebase, "00000022", true, string.Empty);  // SolutionKnowledgebase
            CreateDeafultEntry(SboTranslation.PickList, "00000029", true, string.Empty);  // PickList
            CreateDeafultEntry(SboTranslation.InventoryTransfer, "00000032", true, string.Empty);  // InventoryTransfer
            CreateDeafultEntry(LRF.Translation.InventoryTransferRequest, "00000037", true, string.Empty);  // InventoryTransferRequest
            CreateDeafultEntry(SboTranslation.GoodsReceipt, "00000033", true, string.Empty);  // InventoryGenEntry
            CreateDeafultEntry(SboTranslation.GoodsIssue, "00000034", true, string.Empty);  // InventoryGenExit
            CreateDeafultEntry(SboTranslation.ProductionOrder, "00000031", true, string.Empty);  // ProductionOrder
            CreateDeafultEntry(SboTranslation.BillOfMaterials, "00000030", true, string.Empty);  // BillOfMaterials
            // This is the only default created with showInForm false, so the form list leaves it
            // out, while GetConfigurationsForScheduleAsValidValues does not filter on that flag.
            CreateDeafultEntry(LRF.Translation.AccountBalance, "00000018", false, string.Empty);  // AccountBalance
        }

        private static void CreateDeafultEntry(string name, string configurationType, bool showInForm, string sqlWhere)
        {
            // Matches on configuration type, not on code, so a type already present under any
            // code, active or not, blocks its default. Calling GetConfigurations here also makes
            // sure the cache is loaded before AddUdoObject writes to it.
            if (!GetConfigurations().Select(x => x.Value.ConfigurationType).Contains(configurationType))
            {
                // Passing a null code makes AddUdoObject draw a new one. The default is active,
                // has report selection off, applies to all users and leaves every other text field
                // empty.
                AddUdoObject(new Model.MassDelivery(null, name, configurationType, "Default configuration", true, showInForm, false, sqlWhere, string.Empty, string.Empty, Shared.Model.UserSetting.AllUsers, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, false, string.Empty, string.Empty, string.Empty, string.Empty));
            }
        }

        private static void AddUdoObject(Model.MassDelivery configuration)
        {
            // A configuration that has a code is written only when its upper-cased code is not
            // cached yet. A null code skips this check and always goes on to get a generated code.
            if (configuration.Code == null || !GetConfigurations().ContainsKey(configuration.Code.ToUpperInvariant()))
            {
                // Only the fields set below are written to the new row. OrderBy, CustomSql and the
                // custom table and key fields are not written by this method.
                var userObject = new B1UserObjectMasterData("BOY_85_CUSTOMPRINT");

                var code = configuration.Code ?? GetNextCode();

                userObject["Code"].ValueAsString = code;
                // Name is cut to 100 characters and Remarks to 254 before writing. The object
                // placed in the cache keeps the full text.
                userObject["Name"].ValueAsString = configuration.Name.ShortenString(100);
                userObject["U_BOY_RMKS"].ValueAsString = configuration.Remarks.ShortenString(254);
                userObject["U_BOY_ACTIVE"].ValueAsBoolean = configuration.Active;
                userObject["U_BOY_SHOWF"].ValueAsBoolean = configuration.ShowInForm;
                userObject["U_BOY_SHOWRS"].ValueAsBoolean = configuration.ShowReportSelection;
                userObject["U_BOY_DTYPE"].ValueAsString = configuration.ConfigurationType;
                userObject["U_BOY_SQLCON"].ValueAsString = configuration.SqlWhere;
                userObject["U_BOY_USR"].ValueAsString = configuration.Users;
                // The enum is stored as its integer value in text form. GetFromDatabase reads it
                // back with GetValueAsInteger and casts it.
                userObject["U_BOY_USRS"].ValueAsString = Convert.ToInt32(configuration.UserSetting).ToString();

                try
                {
                    userObject.Add();
                    // The cache is changed only after Add returns without throwing, so a failed
                    // insert leaves it untouched. The new entry goes under the upper-cased code,
                    // which matches the keys that GetFromDatabase builds.
                    if (!_cachedConfigurations.ContainsKey(code.ToUpperInvariant()))
                    {
                        _cachedConfigurations.Add(code.ToUpperInvariant(), configuration);
                    }
                }
                catch (Exception ex)
                {
                    // The exception text is appended directly after the code and the error is
                    // swallowed, so CreateDeafultConfigurations carries on with its next entry.
                    Log.WriteDefaultLogEntry("Could not create mass delivery configuration with code: " + code + ex);
                }
            }
        }

        /// <summary>
        /// Gets all custom document printing entries from the database.
        /// </summary>
        private static Dictionary<string, Model.MassDelivery> GetFromDatabase()
        {
            var list = new Dictionary<string, Model.MassDelivery>();
            var sb = new StringBuilder();
            // SELECT
            sb.AppendFormat("SELECT ");
            // The select list is built as T0. plus U_ plus each field name. Every column but the
            // last ends in a comma, which keeps the list valid right before FROM.
            sb.AppendFormat("T0.Code, ");
            sb.AppendFormat("T0.Name, ");
            sb.AppendFormat("T0.U_{0}, ", "BOY_RMKS");
            sb.AppendFormat("T0.U_{0}, ", "BOY_ACTIVE");
            sb.AppendFormat("T0.U_{0}, ", "BOY_SHOWF");
            sb.AppendFormat("T0.U_{0}, ", "BOY_SHOWRS");
            sb.AppendFormat("T0.U_{0}, ", "BOY_DTYPE");
            sb.AppendFormat("T0.U_{0}, ", "BOY_SQLCON");
            sb.AppendFormat("T0.U_{0}, ", "BOY_ORDERBY");
            sb.AppendFormat("T0.U_{0}, ", "BOY_USR");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CUSTOMFORMT");
            sb.AppendFormat("T0.U_{0}, ", "BOY_SQLCUSTOM");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CUSTOMTABLE");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CUSTOMLANG");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CUSTOMCONT");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CUSTOMKEY");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CUSTOMCARD");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CUSTOMLANGDI");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CUSTOMCONTDI");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CUSTOMKEYDI");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CUSTOMCARDDI");
            sb.AppendFormat("T0.U_{0}, ", "BOY_IGNOREDIS");
            sb.AppendFormat("T0.U_{0}, ", "BOY_SQLVAR");
            sb.AppendFormat("T0.U_{0}, ", "BOY_SQLVARTI");
            sb.AppendFormat("T0.U_{0}, ", "BOY_ACOL");
            sb.AppendFormat("T0.U_{0}, ", "BOY_ACOF");
            // No trailing comma on the last column, because FROM follows immediately.
            sb.AppendFormat("T0.U_{0} ", "BOY_USRS");
            // FROM
            sb.AppendFormat("FROM [@{0}] T0", "BOY_85_CUSTOMPRINT");

            // Reads every row of the table, with no WHERE clause. The finally below closes results
            // even when mapping a row throws.
            var results = SBO.DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sb.ToString());

            try
            {
                foreach (var record in results.Rows)
                {
                    // The code is upper-cased here, so both the dictionary key and the Code stored
                    // in each model are upper case.
                    var code = record.GetValueAsString("Code").ToUpperInvariant();
                    var name = record.GetValueAsString("Name");
                    var remarks = record.GetValueAsString("U_BOY_RMKS");
                    var configurationType = record.GetValueAsString("U_BOY_DTYPE");
                    var active = record.GetValueAsBoolean("U_BOY_ACTIVE");
                    var showInForm = record.GetValueAsBoolean("U_BOY_SHOWF");
                    var showReportSelection = record.GetValueAsBoolean("U_BOY_SHOWRS");
                    var sqlWhere = record.GetValueAsString("U_BOY_SQLCON");
                    var orderBy = record.GetValueAsString("U_BOY_ORDERBY");
                    var users = record.GetValueAsString("U_BOY_USR");
                    var customForm = record.GetValueAsString("U_BOY_CUSTOMFORMT");
                    var customSql = record.GetValueAsString("U_BOY_SQLCUSTOM");
                    var customMainTable = record.GetValueAsString("U_BOY_CUSTOMTABLE");
                    // The stored integer is cast straight to UserSetting, which reverses the
                    // Convert.ToInt32 in AddUdoObject. For example, a value of 0 becomes the
                    // UserSetting member whose value is 0.
                    var userSetting = (Shared.Model.UserSetting)record.GetValueAsInteger("U_BOY_USRS");
                    var customCardName = record.GetValueAsString("U_BOY_CUSTOMCARD");
                    var customLinesTable = record.GetValueAsString("U_BOY_CUSTOMLANG");
                    var customMainKey = record.GetValueAsString("U_BOY_CUSTOMCONT");
                    var customRelationKey = record.GetValueAsString("U_BOY_CUSTOMKEY");
                    var customCardCode = record.GetValueAsString("U_BOY_CUSTOMCARDDI");
                    var customLinesTableDi = record.GetValueAsString("U_BOY_CUSTOMLANGDI");
                    var customLinesKeyDi = record.GetValueAsString("U_BOY_CUSTOMCONTDI");
                    var customRelationKeyDi = record.GetValueAsString("U_BOY_CUSTOMKEYDI");
                    var sqlVariables = record.GetValueAsString("U_BOY_SQLVAR");
                    var sqlVariablesTitle = record.GetValueAsString("U_BOY_SQLVARTI");
                    var additionalColumns = record.GetValueAsString("U_BOY_ACOL");
                    var additionalColumnsOperation = record.GetValueAsString("U_BOY_ACOF");
                    var customIgnoreDifferentEntity = record.GetValueAsBoolean("U_BOY_IGNOREDIS");

                    // Dictionary.Add throws on a duplicate key, so two rows whose codes differ
                    // only in case stop the load. The finally still closes results.
                    list.Add(
                        code.ToUpperInvariant(),
                        new Model.MassDelivery(code, name, configurationType, remarks, active, showInForm, showReportSelection, sqlWhere, orderBy, users, userSetting, customSql, customForm, customMainTable, customLinesTable, customMainKey, customRelationKey, customCardName, customLinesTableDi, customLinesKeyDi, customRelationKeyDi, customCardCode, customIgnoreDifferentEntity, sqlVariables, sqlVariablesTitle, additionalColumns, additionalColumnsOperation))
                        ;
                }
            }
            finally
            {
                results.Close();
            }

            // An empty table yields an empty dictionary, not null, so IsCached turns true even
            // when there are no rows.
            return list;
        }

        private static bool ValidForCurrentUser(Model.MassDelivery validationConfig)
        {
            // The username is lower-cased before UserController.IsRelevantForUser checks it
            // against the configuration's Users text and UserSetting.
            return UserController.IsRelevantForUser(SBO.Enviroment.UserInformation.CurrentUser.Username.ToLowerInvariant(), validationConfig.Users, validationConfig.UserSetting);
        }

        public static string GetNextCode()
        {
            // New codes for this table come from SuggestNewMasterDataUdoController with the prefix
            // DP-. AddUdoObject uses this method whenever a configuration has no code.
            return SuggestNewMasterDataUdoController.GetNextCode("BOY_85_CUSTOMPRINT", "DP-", null);
        }

        public static List<Model.MassDelivery> GetCustomConfigurations()
        {
            // Returns only configurations of type 00000036, the same type whose CustomSql is
            // checked in GetConfigurationsForScheduleAsValidValues. The result is a new list each
            // call.
            return GetConfigurations()
                .Where(x => x.Value.ConfigurationType == "00000036")
                .Select(x => x.Value)
                .ToList();
        }
    }
}
