/*
 * Loads, saves and derives per-user search settings kept in a user-defined table keyed by the
 * current user name, and lists the search customizations that apply to that user. GetUserDefault
 * reads the user's row with a parameterized query; if there is no row, it falls back to built-in
 * defaults plus every custom search valid for the user. SaveAsDefault writes the row back through
 * SaveTo, adding it on first save and updating it afterwards. GetSingleSearchOption starts from
 * those defaults and narrows them to one category or custom search. The customization lists all
 * pass through ValidForCurrentUser, which matches on the live current user name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using SBO;
using SBO.QuariFen.LRF;
using SBO.DataAccess;
using SBO.DI;
using SBO.Enviroment;
using SBO.UI;
using Shared.Control;
using B1Search.Model;

using DateRange=B1Search.Model.DateRange;

namespace B1Search.Control
{
    public static class SearchOptionsController
    {
        /// <summary>
        /// Read once, when the class is first used, and reused as the table key for every later
        /// read and save; ValidForCurrentUser instead reads the current user on each call.
        /// </summary>
        private static readonly string Username = UserInformation.CurrentUser.Username;
        public static SearchOptions GetUserDefault()
        {
            var recordset = DataLayerHelper.GetBestPossibleDataLayerInstance();

            var sb = new StringBuilder();
            sb.AppendFormat("SELECT");
            sb.AppendFormat(" U_{0}, ", Tables.DefaultUserSearch.Fields.Activities);
            sb.AppendFormat(" U_{0}, ", Tables.DefaultUserSearch.Fields.ServiceCalls);
            sb.AppendFormat(" U_{0}, ", Tables.DefaultUserSearch.Fields.ServiceContract);
            sb.AppendFormat(" U_{0}, ", Tables.DefaultUserSearch.Fields.CustomerEquipmentCard);
            sb.AppendFormat(" U_{0}, ", Tables.DefaultUserSearch.Fields.SalesOpportunities);
            sb.AppendFormat(" U_{0}, ", Tables.DefaultUserSearch.Fields.OutgoingPayments);
            sb.AppendFormat(" U_{0}, ", Tables.DefaultUserSearch.Fields.ApDocuments);
            sb.AppendFormat(" U_{0}, ", Tables.DefaultUserSearch.Fields.ArDocuments);
            sb.AppendFormat(" U_{0}, ", Tables.DefaultUserSearch.Fields.ApDocumentLines);
            sb.AppendFormat(" U_{0}, ", Tables.DefaultUserSearch.Fields.ArDocumentLines);
            sb.AppendFormat(" U_{0}, ", Tables.DefaultUserSearch.Fields.Production);
            sb.AppendFormat(" U_{0}, ", Tables.DefaultUserSearch.Fields.IncomingPayments);
            sb.AppendFormat(" U_{0}, ", Tables.DefaultUserSearch.Fields.Employees);
            sb.AppendFormat(" U_{0}, ", Tables.DefaultUserSearch.Fields.Items);
            sb.AppendFormat(" U_{0}, ", Tables.DefaultUserSearch.Fields.BusinessPartners);
            sb.AppendFormat(" U_{0}, ", Tables.DefaultUserSearch.Fields.AlsoClosedData);
            sb.AppendFormat(" U_{0}, ", Tables.DefaultUserSearch.Fields.OnlyMyData);
            sb.AppendFormat(" U_{0}, ", Tables.DefaultUserSearch.Fields.FromDate);
            sb.AppendFormat(" U_{0}, ", Tables.DefaultUserSearch.Fields.ToDate);
            sb.AppendFormat(" U_{0} ", Tables.DefaultUserSearch.Fields.CustomSearches);
            sb.AppendFormat(" FROM [@{0}]", Tables.DefaultUserSearch.Uid);
            sb.AppendFormat(" WHERE Code = @UserName");

            var parameter = new DataLayerCommand(sb.ToString());
            parameter.AddParameter("@UserName", Username);
            // The record is disposed when the block ends, on both the fallback return and the
            // mapped return.
            using (var sboRecord = recordset.GetRecord(parameter))
            {
                // With no saved row, the result is the built-in defaults plus the code of every
                // active custom search that ValidForCurrentUser accepts, so a first-time user
                // starts with all of their custom searches selected.
                if (!sboRecord.HasRow)
                {
                    var searchOptions = SearchOptions.GetDefaultSearchOptions();
                    foreach (var search in GetCustomSearches())
                    {
                        searchOptions.CustomSearches.Add(search.Code);
                    }
                    return searchOptions;
                }

                // These column names are literal strings and must stay equal to "U_" plus the
                // matching Tables.DefaultUserSearch.Fields constant used in the SELECT and in
                // SaveTo, or the read will not find the column.
                var activities = sboRecord.GetValueAsBoolean("U_BOY_63_ACTIVITIES");
                var serviceCalls = sboRecord.GetValueAsBoolean("U_BOY_63_SERVICE_CLS");
                var serviceContract = sboRecord.GetValueAsBoolean("U_BOY_63_SERCON");
                var customerEquipmentCard = sboRecord.GetValueAsBoolean("U_BOY_63_CEC");
                var salesOpportunities = sboRecord.GetValueAsBoolean("U_BOY_63_SALES_OPP");
                var outgoingPayments = sboRecord.GetValueAsBoolean("U_BOY_63_OUTPAYMENTS");
                var apDocuments = sboRecord.GetValueAsBoolean("U_BOY_63_AP_DOCS");
                var arDocuments = sboRecord.GetValueAsBoolean("U_BOY_63_AR_DOCS");
                var apDocumentLines = sboRecord.GetValueAsBoolean("U_BOY_63_AP_DOCSL");
                var arDocumentLines = sboRecord.GetValueAsBoolean("U_BOY_63_AR_DOCSL");
                var production = sboRecord.GetValueAsBoolean("U_BOY_63_PRODUCTION");
                var incomingPayments = sboRecord.GetValueAsBoolean("U_BOY_63_INPAYMENTS");
                var employees = sboRecord.GetValueAsBoolean("U_BOY_63_EMPLOYEES");
                var items = sboRecord.GetValueAsBoolean("U_BOY_63_ITEMS");
                var businessPartners = sboRecord.GetValueAsBoolean("U_BOY_63_BPS");
                var alsoClosedData = sboRecord.GetValueAsBoolean("U_BOY_63_ALSOCLOSED");
                var onlyMyData = sboRecord.GetValueAsBoolean("U_BOY_63_ONLYMYDATA");
                var fromDate = sboRecord.GetValueAsDateTime("U_BOY_63_FROM_DATE");
                var toDate = sboRecord.GetValueAsDateTime("U_BOY_63_TO_DATE");
                // Custom searches arrive as one string of codes, each followed by a semicolon, in
                // the form SaveTo writes.
                var customSearches = sboRecord.GetValueAsString("U_BOY_63_CUSTOMSE");

                // Splitting drops empty pieces, so "A;B;" gives [A, B] and an empty string gives
                // an empty list rather than one blank code. The stored dates go into DateRange
                // unchanged.
                return new SearchOptions(
                activities,
                serviceCalls,
                serviceContract,
                customerEquipmentCard,
                salesOpportunities,
                outgoingPayments,
                apDocuments,
                arDocuments,
                apDocumentLines,
                arDocumentLines,
                production,
                incomingPayments,
                employees,
                items,
                businessPartners,
                alsoClosedData,
                onlyMyData,
                new DateRange(fromDate, toDate),
                customSearches.Split(';').Where(s => !string.IsNullOrEmpty(s)).ToList());
            }
        }

        /// <summary>
        /// Upserts the current user's row. GetByKey decides between Add for a new row and Update
        /// for an existing one, and either failure throws ApplicationException carrying the last
        /// error number and description. The same Username is the key looked up and the Code and
        /// Name written for a new row.
        /// </summary>
        public static void SaveAsDefault(SearchOptions searchOptions)
        {
            var defaultsTable = new B1UserTable(Tables.DefaultUserSearch.Uid);
            var username = Username;
            if (!defaultsTable.GetByKey(Username))
            {
                // Code and Name are set only on insert; an existing row keeps its key.
                defaultsTable.Code = username;
                defaultsTable.Name = username;

                // The fields are filled before Add so that the new row is written with the option
                // values.
                SaveTo(defaultsTable, searchOptions);

                if (!defaultsTable.Add())
                {
                    throw new ApplicationException("Could not add defaults for user '" + username + "': " + GetLastError.ErrorNumberAndDescription);
                }

                // Returning here keeps the Update path below from also running for a row that was
                // just added.
                return;
            }

            SaveTo(defaultsTable, searchOptions);

            if (!defaultsTable.Update())
            {
                throw new ApplicationException("Could not update defaults for user '" + username + "': " + GetLastError.ErrorNumberAndDescription);
            }
        }

        /// <summary>
        /// Copies every option into the table object in memory without writing it, so the caller
        /// must still call Add or Update. Flags become "Y" or "N", and the user code column is set
        /// to the captured user name.
        /// </summary>
        private static void SaveTo(B1UserTable defaultsTable, SearchOptions searchOptions)
        {
            defaultsTable["U_" + Tables.DefaultUserSearch.Fields.UserCode].ValueAsString = Username;
            defaultsTable["U_" + Tables.DefaultUserSearch.Fields.Activities].ValueAsString = searchOptions.Activities ? "Y" : "N";
            defaultsTable["U_" + Tables.DefaultUserSearch.Fields.ServiceCalls].ValueAsString = searchOptions.ServiceCalls ? "Y" : "N";
            defaultsTable["U_" + Tables.DefaultUserSearch.Fields.ServiceContract].ValueAsString = searchOptions.ServiceContract ? "Y" : "N";
            defaultsTable["U_" + Tables.DefaultUserSearch.Fields.CustomerEquipmentCard].ValueAsString = searchOptions.CustomerEquipmentCard ? "Y" : "N";
            defaultsTable["U_" + Tables.DefaultUserSearch.Fields.SalesOpportunities].ValueAsString = searchOptions.SalesOpportunities ? "Y" : "N";
            defaultsTable["U_" + Tables.DefaultUserSearch.Fields.OutgoingPayments].ValueAsString = searchOptions.OutgoingPayments ? "Y" : "N";
            defaultsTable["U_" + Tables.DefaultUserSearch.Fields.ApDocuments].ValueAsString = searchOptions.ApDocuments ? "Y" : "N";
            defaultsTable["U_" + Tables.DefaultUserSearch.Fields.ArDocuments].ValueAsString = searchOptions.ArDocuments ? "Y" : "N";
            defaultsTable["U_" + Tables.DefaultUserSearch.Fields.ArDocumentLines].ValueAsString = searchOptions.ArDocumentLines ? "Y" : "N";
            defaultsTable["U_" + Tables.DefaultUserSearch.Fields.ApDocumentLines].ValueAsString = searchOptions.ApDocumentLines ? "Y" : "N";
            defaultsTable["U_" + Tables.DefaultUserSearch.Fields.Production].ValueAsString = searchOptions.Production ? "Y" : "N";
            defaultsTable["U_" + Tables.DefaultUserSearch.Fields.IncomingPayments].ValueAsString = searchOptions.IncomingPayments ? "Y" : "N";
            defaultsTable["U_" + Tables.DefaultUserSearch.Fields.Employees].ValueAsString = searchOptions.Employees ? "Y" : "N";
            defaultsTable["U_" + Tables.DefaultUserSearch.Fields.Items].ValueAsString = searchOptions.Items ? "Y" : "N";
            defaultsTable["U_" + Tables.DefaultUserSearch.Fields.BusinessPartners].ValueAsString = searchOptions.BusinessPartners ? "Y" : "N";
            defaultsTable["U_" + Tables.DefaultUserSearch.Fields.OnlyMyData].ValueAsString = searchOptions.OnlyMyData ? "Y" : "N";
            defaultsTable["U_" + Tables.DefaultUserSearch.Fields.AlsoClosedData].ValueAsString = searchOptions.AlsoClosedData ? "Y" : "N";
            defaultsTable["U_" + Tables.DefaultUserSearch.Fields.FromDate].ValueAsDateTimeEx = searchOptions.DateRange.From;
            // Each code is followed by a semicolon: [A, B] becomes "A;B;" and an empty list
            // becomes an empty string, which is the form GetUserDefault splits back.
            defaultsTable["U_" + Tables.DefaultUserSearch.Fields.CustomSearches].ValueAsString =
                searchOptions.CustomSearches.Aggregate(string.Empty, (current, c) => current + (c + ";"));

            // An open-ended upper date, DateTime.MaxValue, is written as DateTime.MinValue, and
            // any other To date is written as it is. From is written with no such mapping.
            var to = searchOptions.DateRange.To;
            if(to == DateTime.MaxValue)
            {
                to = DateTime.MinValue;
            }

            defaultsTable["U_" + Tables.DefaultUserSearch.Fields.ToDate].ValueAsDateTimeEx = to;
        }

        /// <summary>
        /// Keeps the user's saved AlsoClosedData, OnlyMyData and date range from GetUserDefault. It
        /// then turns off every category flag and empties the custom search list, and turns on only
        /// what searchType names.
        /// </summary>
        public static SearchOptions GetSingleSearchOption(SearchType searchType, string customSearchCode)
        {
            var searchOptions = GetUserDefault();

            searchOptions.Activities = false;
            searchOptions.ApDocumentLines = false;
            searchOptions.ApDocuments = false;
            searchOptions.ArDocumentLines = false;
            searchOptions.ArDocuments = false;
            searchOptions.BusinessPartners = false;
            searchOptions.Employees = false;
            searchOptions.IncomingPayments = false;
            searchOptions.Items = false;
            searchOptions.OutgoingPayments = false;
            searchOptions.Production = false;
            searchOptions.SalesOpportunities = false;
            searchOptions.ServiceCalls = false;
            searchOptions.ServiceContract = false;
            searchOptions.CustomerEquipmentCard = false;

            searchOptions.CustomSearches.Clear();

            // Normal, the web search types and any other value not listed fall through with
            // nothing enabled. The two AndLines cases turn on both the document flag and the
            // document-line flag; for example, ArDocumentsAndLines sets ArDocuments and
            // ArDocumentLines.
            switch (searchType)
            {
                case SearchType.Activities:
                    searchOptions.Activities = true;
                    break;

                case SearchType.ServiceCalls:
                    searchOptions.ServiceCalls = true;
                    break;

                case SearchType.SalesOpportunities:
                    searchOptions.SalesOpportunities = true;
                    break;

                case SearchType.OutgoingPayments:
                    searchOptions.OutgoingPayments = true;
                    break;

                case SearchType.ApDocuments:
                    searchOptions.ApDocuments = true;
                    break;

                case SearchType.ArDocuments:
                    searchOptions.ArDocuments = true;
                    break;

                case SearchType.ArDocumentsAndLines:
                    searchOptions.ArDocumentLines = true;
                    searchOptions.ArDocuments = true;
                    break;
                
                case SearchType.ApDocumentsAndLines:
                    searchOptions.ApDocumentLines = true;
                    searchOptions.ApDocuments = true;
                    break;

                case SearchType.Production:
                    searchOptions.Production = true;
                    break;

                case SearchType.IncomingPayments:
                    searchOptions.IncomingPayments = true;
                    break;

                case SearchType.Employees:
                    searchOptions.Employees = true;
                    break;

                case SearchType.Items:
                    searchOptions.Items = true;
                    break;

                case SearchType.BusinessPartners:
                    searchOptions.BusinessPartners = true;
                    break;

                case SearchType.ServiceContract:
                    searchOptions.ServiceContract = true;
                    break;

                case SearchType.CustomerEquipmentCard:
                    searchOptions.CustomerEquipmentCard = true;
                    break;

                // customSearchCode is used only here and is added as given, without being checked
                // against the user's custom searches.
                case SearchType.Custom:
                    searchOptions.CustomSearches.Add(customSearchCode);
                    break;
            }

            return searchOptions;
        }

        /// <summary>
        /// Builds value-to-caption pairs. The first entry is fixed, keyed by Normal's number "0"
        /// with the translated search caption; after it comes one entry per active configuration
        /// the current user may use.
        /// </summary>
        public static Dictionary<string, string> GetSingleSearchValidValues()
        {
            var validValues = new Dictionary<string, string>();
            validValues.Add(Convert.ToInt32(SearchType.Normal).ToString(CultureInfo.InvariantCulture), SboTranslation.Search);

            foreach (var item in SearchCustomizationController.Instance.GetConfigurations().Where(s => s.Value.Active))
            {
                if(!ValidForCurrentUser(item.Value))
                {
                    continue;
                }

                // Built-in types are keyed by their number, so BusinessPartners gives "6". Custom
                // ones are keyed by 999, an underscore and the code, so code X1 gives "999_X1".
                // Dictionary.Add throws ArgumentException if two configurations produce the same
                // key, such as two active ones of the same built-in type.
                var value = item.Value.SearchType != SearchType.Custom
                    ? Convert.ToInt32(item.Value.SearchType).ToString()
                    : string.Format("{0}_{1}", Convert.ToInt32(SearchType.Custom), item.Value.Code);
                
                validValues.Add(value, item.Value.Name);
            }

            return validValues;
        }

        /// <summary>
        /// Returns every active configuration valid for the user, built-in and custom alike. ToList
        /// runs the query once, so the returned list does not follow later changes to the
        /// configurations.
        /// </summary>
        public static IEnumerable<SearchCustomization> GetDefaultSearches()
        {
            return SearchCustomizationController.Instance.GetConfigurations()
                .Where(s => s.Value.Active)
                .Where(searchCustomization => ValidForCurrentUser(searchCustomization.Value))
                .Select(searchCustomization => searchCustomization.Value)
                .ToList();
        }

        /// <summary>
        /// Uses the same filter as GetDefaultSearches but keeps only SearchType.Custom;
        /// GetUserDefault relies on this list for a user with no saved row.
        /// </summary>
        public static IEnumerable<SearchCustomization> GetCustomSearches()
        {
            return SearchCustomizationController.Instance.GetConfigurations()
                .Where(s => s.Value.Active && s.Value.SearchType == SearchType.Custom)
                .Where(searchCustomization => ValidForCurrentUser(searchCustomization.Value))
                .Select(searchCustomization => searchCustomization.Value)
                .ToList();
        }

        /// <summary>
        /// Lowercases the current user name with the invariant culture before
        /// UserController.IsRelevantForUser compares it with the configuration's user list and user
        /// setting.
        /// </summary>
        private static bool ValidForCurrentUser(SearchCustomization validationConfig)
        {
            return UserController.IsRelevantForUser(UserInformation.CurrentUser.Username.ToLowerInvariant(), validationConfig.Users, validationConfig.UserSetting);
        }
    }
}
