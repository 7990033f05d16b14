/*
 * Loads, caches and seeds the search configurations kept in the BOY_63_SCONFIG table, and exposes
 * them through one lazily created shared instance. The first call to GetConfigurations,
 * GetConfigurationsList or GetConfiguration reads every row into a dictionary keyed by upper-case
 * code. Later calls reuse that dictionary until Refresh reloads it. CreateDefaultConfiguration
 * writes the predefined "SD-" entries through AddUdoObject, which checks the same cache first, so
 * codes that are already present are skipped and the cache stays in step with the table.
 * RemoveCodeFromUserDefaults works directly on a separate table and does not touch the cache.
 */
namespace B1Search.Control
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using Elderix.Utilities;
    using B1Search.Model;
    using DataAccess = SBO.DataAccess;
    using DI = SBO.DI;
    using Shared.Control;
    using Shared.Model;

    public class SearchCustomizationController
    {
        /// <summary>
        /// Lazy&lt;T&gt; with its default mode runs the private constructor at most once, on the
        /// first read of Instance, even when several threads read it together.
        /// </summary>
        private static readonly Lazy<SearchCustomizationController> Lazy = new Lazy<SearchCustomizationController>(() => new SearchCustomizationController());

        public static SearchCustomizationController Instance
        {
            get
            {
                return Lazy.Value;
            }
        }

        /// <summary>
        /// Fixed codes of the predefined searches. IsDefaultSearch matches against exactly this
        /// set, and CreateDefaultConfiguration seeds one row for each of them.
        /// </summary>
        public const string ActivitiesCode = "SD-001";

        public const string APDocumentsCode = "SD-002";

        public const string APDocumentsAndLinesCode = "SD-003";

        public const string ARDocumentsCode = "SD-004";

        public const string ARDocumentsAndLinesCode = "SD-005";

        public const string BusinessPartnersCode = "SD-006";

        public const string EmployeesCode = "SD-007";

        public const string IncomingPaymentsCode = "SD-008";

        public const string ItemsCode = "SD-009";

        public const string OutgoingPaymentsCode = "SD-010";

        public const string ProductionCode = "SD-011";

        public const string SalesOpportunitiesCode = "SD-012";

        public const string ServiceCallsCode = "SD-013";

        public const string ServiceContractCode = "SD-014";

        public const string CustomerEquipmentCard = "SD-015";

        public const string WebGoogle = "SD-016";

        public const string WebBing = "SD-017";

        public const string WebWikipedia = "SD-018";

        public const string WebTwitter = "SD-019";

        /// <summary>
        /// Stays null until the first load, which is what IsCached reports. It is keyed by
        /// upper-case code so that lookups can ignore case.
        /// </summary>
        private Dictionary<string, SearchCustomization> _cachedConfigurations;

        private SearchCustomizationController()
        {
        }

        /// <summary>
        /// The switch compares strings exactly, so "sd-001" returns false even though
        /// GetConfiguration would find it. Callers should pass the code in upper case.
        /// </summary>
        public static bool IsDefaultSearch(string code)
        {
            switch (code)
            {
                case ActivitiesCode:
                case APDocumentsCode:
                case APDocumentsAndLinesCode:
                case ARDocumentsCode:
                case ARDocumentsAndLinesCode:
                case BusinessPartnersCode:
                case EmployeesCode:
                case IncomingPaymentsCode:
                case ItemsCode:
                case OutgoingPaymentsCode:
                case ProductionCode:
                case SalesOpportunitiesCode:
                case ServiceCallsCode:
                case ServiceContractCode:
                case CustomerEquipmentCard:
                case WebGoogle:
                case WebBing:
                case WebWikipedia:
                case WebTwitter:
                    return true;
                default:
                    return false;
            }
        }

        public bool IsCached
        {
            get
            {
                return _cachedConfigurations != null;
            }
        }

        /// <summary>
        /// Lookup ignores case because both the stored keys and the argument are upper-cased. It
        /// returns null rather than throwing for an unknown code, and a null code throws on
        /// ToUpperInvariant.
        /// </summary>
        public SearchCustomization GetConfiguration(string code)
        {
            Dictionary<string, SearchCustomization> configurations = GetConfigurations();

            if (!configurations.ContainsKey(code.ToUpperInvariant()))
            {
                return null;
            }

            return configurations[code.ToUpperInvariant()];
        }

        /// <summary>
        /// Returns the cached dictionary itself, not a copy, so anything added to it (as
        /// AddUdoObject does) is seen by every later caller until Refresh replaces it.
        /// </summary>
        public Dictionary<string, SearchCustomization> GetConfigurations()
        {
            if (_cachedConfigurations == null)
            {
                _cachedConfigurations = GetFromDatabase();
            }

            return _cachedConfigurations;
        }

        /// <summary>
        /// Unlike GetConfigurations, this returns a new list built from the cached values, so
        /// callers can change the list without affecting the cache.
        /// </summary>
        public IEnumerable<SearchCustomization> GetConfigurationsList()
        {
            if (_cachedConfigurations == null)
            {
                _cachedConfigurations = GetFromDatabase();
            }

            return _cachedConfigurations
                .Select(cachedConfiguration => cachedConfiguration.Value)
                .ToList();
        }

        /// <summary>
        /// Replaces the cache unconditionally, discarding any entries that were added in memory
        /// only, so the next lookups reflect the table exactly.
        /// </summary>
        public void Refresh()
        {
            _cachedConfigurations = GetFromDatabase();
        }

        /// <summary>
        /// Builds a fresh dictionary from every row of the configuration table, with no filter on
        /// active flag or user, so filtering is left to callers.
        /// </summary>
        private Dictionary<string, SearchCustomization> GetFromDatabase()
        {
            Dictionary<string, SearchCustomization> configurations = new Dictionary<string, SearchCustomization>();

            StringBuilder query = new StringBuilder();
            query.AppendFormat("SELECT ");
            query.AppendFormat("Code, ");
            query.AppendFormat("Name, ");
            query.AppendFormat("U_{0}, ", "BOY_RMKS");
            query.AppendFormat("U_{0}, ", "BOY_GNAME");
            query.AppendFormat("U_{0}, ", "BOY_STYPE");
            query.AppendFormat("U_{0}, ", "BOY_CANDELETE");
            query.AppendFormat("U_{0}, ", "BOY_ACTIVE");
            query.AppendFormat("U_{0}, ", "BOY_RESTRING");
            query.AppendFormat("U_{0}, ", "BOY_SQL");
            query.AppendFormat("U_{0}, ", "BOY_UFUNCTION");
            query.AppendFormat("U_{0}, ", "BOU_ACSTRING");
            query.AppendFormat("U_{0}, ", "BOY_USR");
            query.AppendFormat("U_{0}, ", "BOY_CATE");
            query.AppendFormat("U_{0} ", "BOY_USRS");
            query.AppendFormat("FROM [@{0}] ", "BOY_63_SCONFIG");
            // Rows come back grouped by search type and then by code.
            query.AppendFormat("ORDER BY U_{0}, Code ", "BOY_STYPE");

            // The reader is disposed by the using block below once all rows have been read, even
            // if building an entry throws.
            DataAccess.IDataLayerReader results = DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(query.ToString());

            using (results)
            {
                foreach (DataAccess.IDataLayerReaderRow result in results.Rows)
                {
                    // Upper-casing here makes the key match GetConfiguration's lookup. Two rows
                    // whose codes differ only in case would make the Add below throw an
                    // ArgumentException.
                    string code = result.GetValueAsString("Code").ToUpperInvariant();
                    string name = result.GetValueAsString("Name");
                    string remarks = result.GetValueAsString("U_BOY_RMKS");
                    string primaryCategory = result.GetValueAsString("U_BOY_CATE");
                    string groupName = result.GetValueAsString("U_BOY_GNAME");
                    string searchTypeString = result.GetValueAsString("U_BOY_STYPE");
                    bool canDelete = result.GetValueAsBoolean("U_BOY_CANDELETE");
                    bool isActive = result.GetValueAsBoolean("U_BOY_ACTIVE");
                    string resultStrings = result.GetValueAsString("U_BOY_RESTRING");
                    string sql = result.GetValueAsString("U_BOY_SQL");
                    string usingUFunction = result.GetValueAsString("U_BOY_UFUNCTION");
                    string activateString = result.GetValueAsString("U_BOU_ACSTRING");
                    string user = result.GetValueAsString("U_BOY_USR");
                    // The stored integer is cast straight to the enum, so a value with no named
                    // member still produces a UserSetting, just an unnamed one.
                    UserSetting userSetting = (UserSetting)result.GetValueAsInteger("U_BOY_USRS");

                    //Default to ordinary customization
                    SearchType searchType = SearchType.Custom;
                    // An empty search type column maps to Custom. A non-numeric value makes
                    // Convert.ToInt32 throw a FormatException. For example, "3" becomes
                    // (SearchType)3.
                    if (!string.IsNullOrEmpty(searchTypeString))
                    {
                        searchType = (SearchType)Convert.ToInt32(searchTypeString);
                    }

                    configurations.Add(code.ToUpperInvariant(), new SearchCustomization(code, name, remarks, groupName, searchType, canDelete, isActive, resultStrings, sql, usingUFunction, activateString, user, userSetting, primaryCategory));
                }
            }

            return configurations;
        }

        /// <summary>
        /// Seeds the 19 predefined searches. Each one is marked as not deletable, active and
        /// visible to all users, with empty SQL and result strings. Calling it again adds nothing,
        /// because AddUdoObject skips codes that are already present.
        /// </summary>
        public void CreateDefaultConfiguration()
        {
            AddUdoObject(new SearchCustomization(ActivitiesCode, SboTranslation.Activities, "Predefined search option", SboTranslation.Activities, SearchType.Activities, false, true, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, UserSetting.All, string.Empty));
            AddUdoObject(new SearchCustomization(APDocumentsCode, SboTranslation.ApDocuments, "Predefined search option", SboTranslation.ApDocuments, SearchType.ApDocuments, false, true, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, UserSetting.All, string.Empty));
            AddUdoObject(new SearchCustomization(APDocumentsAndLinesCode, LRF.Translation.ApDocumentLines, "Predefined search option", LRF.Translation.ApDocumentLines, SearchType.ApDocumentsAndLines, false, true, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, UserSetting.All, string.Empty));
            AddUdoObject(new SearchCustomization(ARDocumentsCode, SboTranslation.ArDocuments, "Predefined search option", SboTranslation.ArDocuments, SearchType.ArDocuments, false, true, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, UserSetting.All, string.Empty));
            AddUdoObject(new SearchCustomization(ARDocumentsAndLinesCode, LRF.Translation.ArDocumentLines, "Predefined search option", LRF.Translation.ArDocumentLines, SearchType.ArDocumentsAndLines, false, true, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, UserSetting.All, string.Empty));
            AddUdoObject(new SearchCustomization(BusinessPartnersCode, SboTranslation.BusinessPartners, "Predefined search option", SboTranslation.BusinessPartners, SearchType.BusinessPartners, false, true, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, UserSetting.All, string.Empty));
            AddUdoObject(new SearchCustomization(EmployeesCode, SboTranslation.Employees, "Predefined search option", SboTranslation.Employees, SearchType.Employees, false, true, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, UserSetting.All, string.Empty));
            AddUdoObject(new SearchCustomization(IncomingPaymentsCode, SboTranslation.IncomingPayments, "Predefined search option", SboTranslation.IncomingPayments, SearchType.IncomingPayments, false, true, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, UserSetting.All, string.Empty));
            AddUdoObject(new SearchCustomization(ItemsCode, SboTranslation.Items, "Predefined search option", SboTranslation.Items, SearchType.Items, false, true, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, UserSetting.All, string.Empty));
            AddUdoObject(new SearchCustomization(OutgoingPaymentsCode, SboTranslation.OutgoingPayments, "Predefined search option", SboTranslation.OutgoingPayments, SearchType.OutgoingPayments, false, true, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, UserSetting.All, string.Empty));
            AddUdoObject(new SearchCustomization(ProductionCode, SboTranslation.Production, "Predefined search option", SboTranslation.Production, SearchType.Production, false, true, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, UserSetting.All, string.Empty));
            AddUdoObject(new SearchCustomization(SalesOpportunitiesCode, SboTranslation.SalesOpportunities, "Predefined search option", SboTranslation.SalesOpportunities, SearchType.SalesOpportunities, false, true, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, UserSetting.All, string.Empty));
            AddUdoObject(new SearchCustomization(ServiceCallsCode, SboTranslation.ServiceCalls, "Predefined search option", SboTranslation.ServiceCalls, SearchType.ServiceCalls, false, true, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, UserSetting.All, string.Empty));
            AddUdoObject(new SearchCustomization(ServiceContractCode, SboTranslation.ServiceContract, "Predefined search option", SboTranslation.ServiceContract, SearchType.ServiceContract, false, true, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, UserSetting.All, string.Empty));
            AddUdoObject(new SearchCustomization(CustomerEquipmentCard, SboTranslation.CustomerEquipmentCard, "Predefined search option", SboTranslation.CustomerEquipmentCard, SearchType.CustomerEquipmentCard, false, true, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, UserSetting.All, string.Empty));
            AddUdoObject(new SearchCustomization(WebGoogle, "Web: Google", "Predefined search option", "Web: Google", SearchType.Google, false, true, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, UserSetting.All, string.Empty));
            AddUdoObject(new SearchCustomization(WebBing, "Web: Bing", "Predefined search option", "Web: Bing", SearchType.Bing, false, true, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, UserSetting.All, string.Empty));
            AddUdoObject(new SearchCustomization(WebWikipedia, "Web: Wikipedia", "Predefined search option", "Web: Wikipedia", SearchType.Wikipedia, false, true, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, UserSetting.All, string.Empty));
            AddUdoObject(new SearchCustomization(WebTwitter, "Web: Twitter", "Predefined search option", "Web: Twitter", SearchType.Twitter, false, true, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, UserSetting.All, string.Empty));
        }

        /// <summary>
        /// Loads the cache first if needed, so the existence check also sees rows written earlier
        /// by other sessions.
        /// </summary>
        private void AddUdoObject(SearchCustomization configuration)
        {
            Dictionary<string, SearchCustomization> configurations = GetConfigurations();

            if (!configurations.ContainsKey(configuration.Code.ToUpperInvariant()))
            {
                // Only Code, Name, Remarks, GroupName, SearchType and CanDelete are written to the
                // new record. Name and GroupName pass through ShortenString with limits of 100 and
                // 254.
                DI.B1UserObjectMasterData udo = new SBO.DI.B1UserObjectMasterData("BOY_63_SCONFIG");

                udo["Code"].ValueAsString = configuration.Code;
                udo["Name"].ValueAsString = StringHelper.ShortenString(configuration.Name, 100);
                udo["U_BOY_RMKS"].ValueAsString = configuration.Remarks;
                udo["U_BOY_GNAME"].ValueAsString = StringHelper.ShortenString(configuration.GroupName, 254);
                // The search type is stored as the decimal text of its enum value, the same format
                // GetFromDatabase parses back with Convert.ToInt32.
                udo["U_BOY_STYPE"].ValueAsString = Convert.ToInt32(configuration.SearchType).ToString();
                udo["U_BOY_CANDELETE"].ValueAsBoolean = configuration.CanDelete;
                // The cache entry is added only after udo.Add() returns. If Add throws, the cache
                // is not changed for that code.
                udo.Add();
				
                configurations.Add(configuration.Code.ToUpperInvariant(), configuration);
            }
        }

        public string GetNextCode()
        {
            // Delegates code generation to SuggestNewMasterDataUdoController, passing the
            // configuration table and the "SD-" prefix used by the predefined codes.
            return SuggestNewMasterDataUdoController.GetNextCode("BOY_63_SCONFIG", "SD-", null);
        }

        /// <summary>
        /// Removes a code from the semicolon-terminated list in U_BOY_63_CUSTOMSE on every row of
        /// BOY_63_0 that contains it. For example, removing "SD-001" turns "SD-001;SD-020;" into
        /// "SD-020;".
        /// </summary>
        public void RemoveCodeFromUserDefaults(string code)
        {
            StringBuilder query = new StringBuilder();

            query.AppendFormat("UPDATE [@{0}] ", "BOY_63_0");
            // The column is cast to NVARCHAR(4000) so that REPLACE and LIKE can work on it. The
            // code is passed as a parameter together with its trailing ";", so "SD-001" matches
            // only the entry "SD-001;".
            query.AppendFormat("SET U_{0} = REPLACE(CAST(U_{0} AS NVARCHAR(4000)), @codeToRemove, '') ", "BOY_63_CUSTOMSE");
            query.AppendFormat("WHERE CAST(U_{0} AS NVARCHAR(4000)) LIKE '%'+@codeToRemove+'%'", "BOY_63_CUSTOMSE");

            DataAccess.DataLayerCommand command = new DataAccess.DataLayerCommand(query.ToString());
            command.AddParameter("@codeToRemove", code + ";");

            // This runs as a single UPDATE statement, and neither the configuration table nor the
            // cache is changed here.
            DataAccess.DataLayer.ExecuteCommand(command);
        }

        /// <summary>
        /// Returns the group name of the first cached configuration whose search type matches. It
        /// loads the cache on first use.
        /// </summary>
        public string GetGroupNamePredefined(SearchType searchType)
        {
            return GetConfigurations().Where(c => c.Value.SearchType == searchType).FirstOrDefault().Value.GroupName;
        }
    }
}
