/*
 * Runs one keyword search across several kinds of records and returns the combined hits. Search
 * walks the SearchObjects list held in the shared SearchOptions. Each ObjectType string it
 * recognizes selects one query builder, and the results are appended in list order. Every builder
 * assembles a SQL SELECT from an OR-joined match filter, optional AND-joined strict and advanced
 * filters, a date range, and optional user and open-status clauses. It runs the query with the
 * search term bound as @keyword and maps each row to a SearchResult. Before each recognized type
 * is queried, the Notify event reports progress.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Elderix.Utilities;
using BusinessObjectSearch.Model;
using SBO.DataAccess;
using SBO.Enviroment;

namespace BusinessObjectSearch.Control
{
    /// <summary>
    /// Keeps no state between calls except the SearchOptions reference given at construction, so
    /// every Search reads limit, term, dates and progress text from that object at call time.
    /// </summary>
    public class SearchController
    {
        /// <summary>
        /// Read by every query builder and by the date and progress helpers; it is never replaced
        /// after construction.
        /// </summary>
        private readonly SearchOptions _searchOptions;

        /// <summary>
        /// Signature for Notify handlers; the sender passed is always this controller instance.
        /// </summary>
        public delegate void NotificationDelegate(object sender, EventHelper.NotifyEventArgs e);

        /// <summary>
        /// Raised only from NotifyProgress; with no subscriber, searches run silently and the
        /// progress counter does not advance.
        /// </summary>
        public event NotificationDelegate Notify;

        /// <summary>
        /// Stores the reference without checking it; a null here first fails when Search reads
        /// SearchObjects.Count.
        /// </summary>
        public SearchController(SearchOptions searchOptions)
        {
            _searchOptions = searchOptions;
        }

        /// <summary>
        /// Runs the queries one after another on the calling thread and returns a fully built List,
        /// so nothing is deferred. Results are grouped by the order of SearchObjects. Inside each
        /// group the row order is whatever the database returns, since no query has ORDER BY. An
        /// empty SearchObjects list yields an empty result and no notifications.
        /// </summary>
        public IEnumerable<SearchResult> Search()
        {
            // Starts at 1 so the first message reads (1/N); NotifyProgress advances it through the
            // ref parameter.
            int notificationCounter = 1;
            // Counts every entry, including types the switch does not recognize. With three
            // entries of which one is unknown, the messages are (1/3) and (2/3), and (3/3) never
            // appears.
            int totalProgress = _searchOptions.SearchObjects.Count;

            List<SearchResult> searchResults = new List<SearchResult>();

            foreach (SearchObjects exp in _searchOptions.SearchObjects)
            {
                // Each case reports progress before running its query, so the message names the
                // step about to run. ObjectType strings with no case are skipped without a
                // notification or any results.
                switch (exp.ObjectType)
                {
                    case "33":
                        NotifyProgress(ref notificationCounter, totalProgress);
                        searchResults.AddRange(AddActivities(exp));
                        break;
                    case "2":
                        NotifyProgress(ref notificationCounter, totalProgress);
                        searchResults.AddRange(AddBusinessPartners(exp));
                        break;
                    case "4":
                        NotifyProgress(ref notificationCounter, totalProgress);
                        searchResults.AddRange(AddItems(exp));
                        break;
                    case "97":
                        NotifyProgress(ref notificationCounter, totalProgress);
                        searchResults.AddRange(AddSalesOpportunities(exp));
                        break;
                    case "24":
                        NotifyProgress(ref notificationCounter, totalProgress);
                        searchResults.AddRange(AddIncomingPayments(exp));
                        break;
                    case "46":
                        NotifyProgress(ref notificationCounter, totalProgress);
                        searchResults.AddRange(AddOutgoingPayments(exp));
                        break;
                    case "202":
                        NotifyProgress(ref notificationCounter, totalProgress);
                        searchResults.AddRange(AddProductionOrders(exp));
                        break;
                    case "191":
                        NotifyProgress(ref notificationCounter, totalProgress);
                        searchResults.AddRange(AddServiceCalls(exp));
                        break;
                    case "171":
                        NotifyProgress(ref notificationCounter, totalProgress);
                        searchResults.AddRange(AddEmployees(exp));
                        break;
                    // From here on, each case passes a three-letter table stem to the shared
                    // document builder. The stem picks the tables, while the ObjectType string
                    // itself becomes the type code of each result.
                    case "14":
                        NotifyProgress(ref notificationCounter, totalProgress);
                        searchResults.AddRange(AddSalesPurchaseDocument("RIN", exp));
                        break;
                    case "15":
                        NotifyProgress(ref notificationCounter, totalProgress);
                        searchResults.AddRange(AddSalesPurchaseDocument("DLN", exp));
                        break;
                    case "203":
                        NotifyProgress(ref notificationCounter, totalProgress);
                        searchResults.AddRange(AddSalesPurchaseDocument("DPI", exp));
                        break;
                    case "13":
                        NotifyProgress(ref notificationCounter, totalProgress);
                        searchResults.AddRange(AddSalesPurchaseDocument("INV", exp));
                        break;
                    case "17":
                        NotifyProgress(ref notificationCounter, totalProgress);
                        searchResults.AddRange(AddSalesPurchaseDocument("RDR", exp));
                        break;
                    case "23":
                        NotifyProgress(ref notificationCounter, totalProgress);
                        searchResults.AddRange(AddSalesPurchaseDocument("QUT", exp));
                        break;
                    case "16":
                        NotifyProgress(ref notificationCounter, totalProgress);
                        searchResults.AddRange(AddSalesPurchaseDocument("RDN", exp));
                        break;
                    case "19":
                        NotifyProgress(ref notificationCounter, totalProgress);
                        searchResults.AddRange(AddSalesPurchaseDocument("RPC", exp));
                        break;
                    case "204":
                        NotifyProgress(ref notificationCounter, totalProgress);
                        searchResults.AddRange(AddSalesPurchaseDocument("DPO", exp));
                        break;
                    case "20":
                        NotifyProgress(ref notificationCounter, totalProgress);
                        searchResults.AddRange(AddSalesPurchaseDocument("PDN", exp));
                        break;
                    case "18":
                        NotifyProgress(ref notificationCounter, totalProgress);
                        searchResults.AddRange(AddSalesPurchaseDocument("PCH", exp));
                        break;
                    case "540000006":
                        NotifyProgress(ref notificationCounter, totalProgress);
                        searchResults.AddRange(AddSalesPurchaseDocument("PQT", exp));
                        break;
                    case "22":
                        NotifyProgress(ref notificationCounter, totalProgress);
                        searchResults.AddRange(AddSalesPurchaseDocument("POR", exp));
                        break;
                    case "21":
                        NotifyProgress(ref notificationCounter, totalProgress);
                        searchResults.AddRange(AddSalesPurchaseDocument("RPD", exp));
                        break;
                }
            }
            return searchResults;
        }

        /// <summary>
        /// The joined tables are not selected; they exist only so filter fields may name their
        /// columns. A LEFT JOIN can repeat a header row once per matching joined row, and DISTINCT
        /// folds such copies back together before TOP caps the count.
        /// </summary>
        private IEnumerable<SearchResult> AddSalesOpportunities(SearchObjects searchObject)
        {
            List<SearchResult> searchResults = new List<SearchResult>();
            string sql, matchCondition, strictMatchCondition, advancedConditions;

            // Conditional filters are OR-joined, so matching any one of them qualifies a row.
            // Strict filters are AND-joined, so every one must hold. Advanced filters are raw SQL
            // fragments, also AND-joined.
            matchCondition = GetMatchCondition(searchObject.ConditionalFilter, MatchOperator.Or);
            strictMatchCondition = GetMatchCondition(searchObject.StrictFilter, MatchOperator.And);
            advancedConditions = GetAdvancedMatchCondition(searchObject.AdvancedFilter, MatchOperator.And);
            sql = "SELECT DISTINCT TOP " + _searchOptions.SearchResultLimit + @" OOPR.Name, OOPR.CardName, OOPR.WtSumLoc, OOPR.OpprId, OOPR.OpenDate " +
                  @"FROM OOPR " +
                  @"LEFT JOIN OCPR ON OOPR.CprCode = OCPR.CntctCode " +
                  @"LEFT JOIN OSLP ON OOPR.SlpCode = OSLP.SlpCode " +
                  @"LEFT JOIN OHEM ON OOPR.Owner = OHEM.empID " +
                  @"WHERE (" + matchCondition + ") ";
            // Every clause appended after the WHERE begins with AND, so the order of the steps
            // does not change the meaning. Each step, however, must come after the WHERE text is
            // in place.
            sql = AddStrictAndAdvancedMatchCondition(strictMatchCondition, advancedConditions, sql);
            sql = AddDateCondition("OOPR.OpenDate", sql);
            // Narrows the result to rows whose UserSign equals the current user's internal key.
            if (searchObject.CurrentUserDataOnly)
                sql += UserCondition("OOPR", "UserSign");
            // When closed data is excluded, only rows with Status 'O' remain.
            if (!searchObject.IncludeClosedAndFrozenData)
                sql += "AND OOPR.Status = 'O' ";

            DataLayerCommand command = new DataLayerCommand(sql);
            // Bound once per command. Every match filter with an empty Value compares against this
            // parameter, so the one term serves all such fields.
            command.AddParameter("@keyword", _searchOptions.SearchTerm);

            // The finally block closes the reader even if reading a row or building a result
            // throws.
            IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(command);
            try
            {
                foreach (IDataLayerReaderRow dataLayerReaderRow in reader.Rows)
                {
                    // OpprId serves as both the object key and the displayed number of the result.
                    string sObjectType = dataLayerReaderRow.GetValueAsString("OpprId");
                    string sCaption = dataLayerReaderRow.GetValueAsString("Name") + " - " + dataLayerReaderRow.GetValueAsString("CardName");
                    DateTime dDate = dataLayerReaderRow.GetValueAsDateTime("OpenDate");
                    // The type code written here matches the switch case that called this method.
                    searchResults.Add(new SearchResult("97", sObjectType, sObjectType, sCaption, dDate));
                }
            }
            finally
            {
                reader.Close();
            }
            return searchResults;
        }

        /// <summary>
        /// Same pattern as the other builders. The date range is tested on TaxDate, but the date
        /// shown in the result is DocDate, so a hit can display a date outside the requested range
        /// when the two differ.
        /// </summary>
        private IEnumerable<SearchResult> AddIncomingPayments(SearchObjects searchObject)
        {
            List<SearchResult> searchResults = new List<SearchResult>();
            string sql, matchCondition, strictMatchCondition, advancedConditions;

            matchCondition = GetMatchCondition(searchObject.ConditionalFilter, MatchOperator.Or);
            strictMatchCondition = GetMatchCondition(searchObject.StrictFilter, MatchOperator.And);
            advancedConditions = GetAdvancedMatchCondition(searchObject.AdvancedFilter, MatchOperator.And);
            // OCPR and OPRJ are joined only so that filters can refer to their columns; none of
            // their columns is returned.
            sql = "SELECT DISTINCT TOP " + _searchOptions.SearchResultLimit + @" ORCT.CardName, ORCT.DocDate, ORCT.DocEntry, ORCT.DocNum " +
                  @"FROM ORCT " +
                  @"LEFT JOIN OCPR ON ORCT.CntctCode = OCPR.CntctCode " +
                  @"LEFT JOIN OPRJ ON ORCT.PrjCode = OPRJ.PrjCode " +
                  @"WHERE (" + matchCondition + ") ";
            sql = AddStrictAndAdvancedMatchCondition(strictMatchCondition, advancedConditions, sql);
            sql = AddDateCondition("ORCT.TaxDate", sql);
            if (searchObject.CurrentUserDataOnly)
                sql += UserCondition("ORCT", "UserSign");
            // Keeps any row whose Canceled flag is not 'Y' when closed data is excluded.
            if (!searchObject.IncludeClosedAndFrozenData)
                sql += "AND ORCT.Canceled != 'Y' ";

            DataLayerCommand command = new DataLayerCommand(sql);
            command.AddParameter("@keyword", _searchOptions.SearchTerm);

            IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(command);
            try
            {
                foreach (IDataLayerReaderRow dataLayerReaderRow in reader.Rows)
                {
                    // DocEntry becomes the object key and DocNum the number shown to the user, so
                    // the two can differ.
                    string sObjectKey = dataLayerReaderRow.GetValueAsString("DocEntry");
                    string sCaption = dataLayerReaderRow.GetValueAsString("CardName");
                    string sDocNum = dataLayerReaderRow.GetValueAsString("DocNum");
                    DateTime dDate = dataLayerReaderRow.GetValueAsDateTime("DocDate");
                    searchResults.Add(new SearchResult("24", sObjectKey, sDocNum, sCaption, dDate));
                }
            }
            finally
            {
                reader.Close();
            }
            return searchResults;
        }

        /// <summary>
        /// Mirrors AddIncomingPayments on OVPM, with the same TaxDate filter, DocDate display and
        /// Canceled exclusion.
        /// </summary>
        private IEnumerable<SearchResult> AddOutgoingPayments(SearchObjects searchObject)
        {
            List<SearchResult> searchResults = new List<SearchResult>();
            string sql, matchCondition, strictMatchCondition, advancedConditions;

            matchCondition = GetMatchCondition(searchObject.ConditionalFilter, MatchOperator.Or);
            strictMatchCondition = GetMatchCondition(searchObject.StrictFilter, MatchOperator.And);
            advancedConditions = GetAdvancedMatchCondition(searchObject.AdvancedFilter, MatchOperator.And);
            sql = "SELECT DISTINCT TOP " + _searchOptions.SearchResultLimit + @" OVPM.CardName, OVPM.DocDate, OVPM.DocEntry, OVPM.DocNum " +
                  @"FROM OVPM " +
                  @"LEFT JOIN OCPR ON OVPM.CntctCode = OCPR.CntctCode " +
                  @"LEFT JOIN OPRJ ON OVPM.PrjCode = OPRJ.PrjCode " +
                  @"WHERE (" + matchCondition + ") ";
            sql = AddStrictAndAdvancedMatchCondition(strictMatchCondition, advancedConditions, sql);
            sql = AddDateCondition("OVPM.TaxDate", sql);
            if (searchObject.CurrentUserDataOnly)
                sql += UserCondition("OVPM", "UserSign");
            if (!searchObject.IncludeClosedAndFrozenData)
                sql += "AND OVPM.Canceled != 'Y' ";

            DataLayerCommand command = new DataLayerCommand(sql);
            command.AddParameter("@keyword", _searchOptions.SearchTerm);

            IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(command);
            try
            {
                foreach (IDataLayerReaderRow dataLayerReaderRow in reader.Rows)
                {
                    string sObjectKey = dataLayerReaderRow.GetValueAsString("DocEntry");
                    DateTime dDate = dataLayerReaderRow.GetValueAsDateTime("DocDate");
                    string sDocNum = dataLayerReaderRow.GetValueAsString("DocNum");
                    string sCaption = dataLayerReaderRow.GetValueAsString("CardName");
                    searchResults.Add(new SearchResult("46", sObjectKey, sDocNum, sCaption, dDate));
                }
            }
            finally
            {
                reader.Close();
            }
            return searchResults;
        }

        /// <summary>
        /// Only OITM is joined, so filters can use item columns as well as OWOR columns, and the
        /// caption can show the item name.
        /// </summary>
        private IEnumerable<SearchResult> AddProductionOrders(SearchObjects searchObject)
        {
            List<SearchResult> searchResults = new List<SearchResult>();
            string sql, matchCondition, strictMatchCondition, advancedConditions;

            matchCondition = GetMatchCondition(searchObject.ConditionalFilter, MatchOperator.Or);
            strictMatchCondition = GetMatchCondition(searchObject.StrictFilter, MatchOperator.And);
            advancedConditions = GetAdvancedMatchCondition(searchObject.AdvancedFilter, MatchOperator.And);
            sql = "SELECT DISTINCT TOP " + _searchOptions.SearchResultLimit + @" OWOR.DocEntry, OWOR.DocNum, OWOR.ItemCode, OWOR.PostDate, OITM.ItemName " +
                  @"FROM OWOR " +
                  @"LEFT JOIN OITM ON OWOR.ItemCode = OITM.ItemCode " +
                  @"WHERE (" + matchCondition + ") ";

            sql = AddStrictAndAdvancedMatchCondition(strictMatchCondition, advancedConditions, sql);

            sql = AddDateCondition("OWOR.PostDate", sql);
            if (searchObject.CurrentUserDataOnly)
                sql += UserCondition("OWOR", "UserSign");
            // When closed data is excluded, only orders whose Status is 'P' or 'R' remain; any
            // other status is dropped.
            if (!searchObject.IncludeClosedAndFrozenData)
                sql += "AND (OWOR.Status = 'P' OR OWOR.Status = 'R') ";

            DataLayerCommand command = new DataLayerCommand(sql);
            command.AddParameter("@keyword", _searchOptions.SearchTerm);

            IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(command);
            try
            {
                foreach (IDataLayerReaderRow dataLayerReaderRow in reader.Rows)
                {
                    string sObjectKey = dataLayerReaderRow.GetValueAsString("DocEntry");
                    string sDocNum = dataLayerReaderRow.GetValueAsString("DocNum");
                    // Caption has the form "ItemCode - ItemName"; ItemName comes from the LEFT
                    // JOIN, so it has no value when no OITM row matches.
                    string sCaption = dataLayerReaderRow.GetValueAsString("ItemCode") + " - " + dataLayerReaderRow.GetValueAsString("ItemName");
                    DateTime dDate = dataLayerReaderRow.GetValueAsDateTime("PostDate");
                    searchResults.Add(new SearchResult("202", sObjectKey, sDocNum, sCaption, dDate));
                }
            }
            finally
            {
                reader.Close();
            }
            return searchResults;
        }

        /// <summary>
        /// Column names on OSCL are lower-camel here, including userSign in the user clause. Filter
        /// fields supplied for this type must use the same spelling.
        /// </summary>
        private IEnumerable<SearchResult> AddServiceCalls(SearchObjects searchObject)
        {
            List<SearchResult> searchResults = new List<SearchResult>();
            string sql, matchCondition, strictMatchCondition, advancedConditions;

            matchCondition = GetMatchCondition(searchObject.ConditionalFilter, MatchOperator.Or);
            strictMatchCondition = GetMatchCondition(searchObject.StrictFilter, MatchOperator.And);
            advancedConditions = GetAdvancedMatchCondition(searchObject.AdvancedFilter, MatchOperator.And);
            sql = "SELECT DISTINCT TOP " + _searchOptions.SearchResultLimit + @" OSCL.custmrName, OSCL.subject, OSCL.callID, OSCL.createDate " +
                  @"FROM OSCL " +
                  @"LEFT JOIN OCPR ON OSCL.contctCode = OCPR.CntctCode " +
                  @"LEFT JOIN OCRD ON OSCL.customer = OCRD.CardCode " +
                  @"WHERE (" + matchCondition + ") ";
            sql = AddStrictAndAdvancedMatchCondition(strictMatchCondition, advancedConditions, sql);
            sql = AddDateCondition("OSCL.createDate", sql);
            if (searchObject.CurrentUserDataOnly)
                sql += UserCondition("OSCL", "userSign");
            if (!searchObject.IncludeClosedAndFrozenData)
                sql += "AND OSCL.status != '-1' ";

            DataLayerCommand command = new DataLayerCommand(sql);
            command.AddParameter("@keyword", _searchOptions.SearchTerm);

            IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(command);
            try
            {
                foreach (IDataLayerReaderRow dataLayerReaderRow in reader.Rows)
                {
                    string sObjectKey = dataLayerReaderRow.GetValueAsString("callID");
                    // Caption has the form "subject - custmrName"; callID serves as both the key
                    // and the displayed number.
                    string sCaption = dataLayerReaderRow.GetValueAsString("subject") + " - " + dataLayerReaderRow.GetValueAsString("custmrName");
                    DateTime dDate = dataLayerReaderRow.GetValueAsDateTime("createDate");
                    searchResults.Add(new SearchResult("191", sObjectKey, sObjectKey, sCaption, dDate));
                }
            }
            finally
            {
                reader.Close();
            }
            return searchResults;
        }

        /// <summary>
        /// Unlike the other builders, this one never reads CurrentUserDataOnly, so employee results
        /// are not narrowed to the current user. Column names are unqualified because OHEM is the
        /// only table in the query.
        /// </summary>
        private IEnumerable<SearchResult> AddEmployees(SearchObjects searchObject)
        {
            List<SearchResult> searchResults = new List<SearchResult>();
            string sql, matchCondition, strictMatchCondition, advancedConditions;

            matchCondition = GetMatchCondition(searchObject.ConditionalFilter, MatchOperator.Or);
            strictMatchCondition = GetMatchCondition(searchObject.StrictFilter, MatchOperator.And);
            advancedConditions = GetAdvancedMatchCondition(searchObject.AdvancedFilter, MatchOperator.And);
            sql = "SELECT DISTINCT TOP " + _searchOptions.SearchResultLimit + @" empID, firstName, middleName, lastName, startDate " +
                  @"FROM OHEM " +
                  @"WHERE (" + matchCondition + ") ";
            sql = AddStrictAndAdvancedMatchCondition(strictMatchCondition, advancedConditions, sql);
            sql = AddDateCondition("startDate", sql);
            // An employee counts as closed once termDate has a value; excluding closed data keeps
            // only rows with a null termDate.
            if (!searchObject.IncludeClosedAndFrozenData)
                sql += "AND termDate IS NULL ";

            DataLayerCommand command = new DataLayerCommand(sql);
            command.AddParameter("@keyword", _searchOptions.SearchTerm);

            IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(command);
            try
            {
                foreach (IDataLayerReaderRow dataLayerReaderRow in reader.Rows)
                {
                    string sObjectKey = dataLayerReaderRow.GetValueAsString("empID");
                    string middleName = dataLayerReaderRow.GetValueAsString("middleName");
                    // Adds a trailing space only when a middle name exists. For example, "Ann" /
                    // "" / "Lee" gives "Ann Lee", and "Ann" / "B" / "Lee" gives "Ann B Lee", with
                    // no double space.
                    middleName = (middleName != String.Empty) ? middleName + " " : String.Empty;
                    string sCaption = dataLayerReaderRow.GetValueAsString("firstName") + " " + middleName + dataLayerReaderRow.GetValueAsString("lastName");
                    DateTime dDate = dataLayerReaderRow.GetValueAsDateTime("startDate");
                    searchResults.Add(new SearchResult("171", sObjectKey, sObjectKey, sCaption, dDate));
                }
            }
            finally
            {
                reader.Close();
            }
            return searchResults;
        }

        /// <summary>
        /// Queries OITM alone and uses ItemCode both as key and display value. The frozen and valid
        /// clause decides the open state, rather than a status column.
        /// </summary>
        private IEnumerable<SearchResult> AddItems(SearchObjects searchObject)
        {
            List<SearchResult> searchResults = new List<SearchResult>();
            string sql, matchCondition, strictMatchCondition, advancedConditions;

            matchCondition = GetMatchCondition(searchObject.ConditionalFilter, MatchOperator.Or);
            strictMatchCondition = GetMatchCondition(searchObject.StrictFilter, MatchOperator.And);
            advancedConditions = GetAdvancedMatchCondition(searchObject.AdvancedFilter, MatchOperator.And);

            sql = "SELECT DISTINCT TOP " + _searchOptions.SearchResultLimit + @" ItemCode, ItemName, CreateDate " +
                  @"FROM OITM " +
                  @"WHERE (" + matchCondition + ") ";
            sql = AddStrictAndAdvancedMatchCondition(strictMatchCondition, advancedConditions, sql);
            sql = AddDateCondition("CreateDate", sql);
            if (searchObject.CurrentUserDataOnly)
                sql += UserCondition("OITM", "UserSign");
            if (!searchObject.IncludeClosedAndFrozenData)
                sql += FrozenAndValidCondition("OITM");

            DataLayerCommand command = new DataLayerCommand(sql);
            command.AddParameter("@keyword", _searchOptions.SearchTerm);

            IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(command);
            try
            {
                foreach (IDataLayerReaderRow dataLayerReaderRow in reader.Rows)
                {
                    string sObjectKey = dataLayerReaderRow.GetValueAsString("ItemCode");
                    string sCaption = dataLayerReaderRow.GetValueAsString("ItemName");
                    DateTime dDate = dataLayerReaderRow.GetValueAsDateTime("CreateDate");
                    searchResults.Add(new SearchResult("4", sObjectKey, sObjectKey, sCaption, dDate));
                }
            }
            finally
            {
                reader.Close();
            }
            return searchResults;
        }

        /// <summary>
        /// OCPR and CRD1 can each match several rows per CardCode, so without DISTINCT a partner
        /// would appear once per contact or address row matched.
        /// </summary>
        private IEnumerable<SearchResult> AddBusinessPartners(SearchObjects searchObject)
        {
            List<SearchResult> searchResults = new List<SearchResult>();
            string sql, matchCondition, strictMatchCondition, advancedConditions;

            matchCondition = GetMatchCondition(searchObject.ConditionalFilter, MatchOperator.Or);
            strictMatchCondition = GetMatchCondition(searchObject.StrictFilter, MatchOperator.And);
            advancedConditions = GetAdvancedMatchCondition(searchObject.AdvancedFilter, MatchOperator.And);

            sql = "SELECT DISTINCT TOP " + _searchOptions.SearchResultLimit + @" OCRD.CardCode, OCRD.CardName, OCRD.CreateDate " +
                  @"FROM OCRD " +
                  @"LEFT JOIN OCPR ON OCRD.CardCode = OCPR.CardCode " +
                  @"LEFT JOIN CRD1 ON OCRD.CardCode = CRD1.CardCode " +
                  @"LEFT JOIN OSLP ON OCRD.SlpCode = OSLP.SlpCode " +
                  @"WHERE (" + matchCondition + ") ";
            sql = AddStrictAndAdvancedMatchCondition(strictMatchCondition, advancedConditions, sql);
            sql = AddDateCondition("OCRD.CreateDate", sql);
            if (searchObject.CurrentUserDataOnly)
                sql += UserCondition("OCRD", "UserSign");
            // Shares FrozenAndValidCondition with AddItems, so the same frozen and validity rules
            // keep or drop partners.
            if (!searchObject.IncludeClosedAndFrozenData)
                sql += FrozenAndValidCondition("OCRD");

            DataLayerCommand command = new DataLayerCommand(sql);
            command.AddParameter("@keyword", _searchOptions.SearchTerm);

            IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(command);
            try
            {
                foreach (IDataLayerReaderRow dataLayerReaderRow in reader.Rows)
                {
                    string sObjectKey = dataLayerReaderRow.GetValueAsString("CardCode");
                    string sCaption = dataLayerReaderRow.GetValueAsString("CardName");
                    DateTime dDate = dataLayerReaderRow.GetValueAsDateTime("CreateDate");
                    searchResults.Add(new SearchResult("2", sObjectKey, sObjectKey, sCaption, dDate));
                }
            }
            finally
            {
                reader.Close();
            }
            return searchResults;
        }

        /// <summary>
        /// Caption has the form "CardName - Details"; CardName comes from the joined OCRD, so an
        /// activity with no matching card yields a caption that starts with " - ".
        /// </summary>
        private IEnumerable<SearchResult> AddActivities(SearchObjects searchObject)
        {
            List<SearchResult> searchResults = new List<SearchResult>();
            string sql, matchCondition, strictMatchCondition, advancedConditions;

            matchCondition = GetMatchCondition(searchObject.ConditionalFilter, MatchOperator.Or);
            strictMatchCondition = GetMatchCondition(searchObject.StrictFilter, MatchOperator.And);
            advancedConditions = GetAdvancedMatchCondition(searchObject.AdvancedFilter, MatchOperator.And);
            sql = "SELECT DISTINCT TOP " + _searchOptions.SearchResultLimit + @" OCRD.CardName, OCLG.ClgCode, OCLG.Details, OCLG.CntctDate " +
                  @"FROM OCLG " +
                  @"LEFT JOIN OCRD ON OCLG.CardCode = OCRD.CardCode " +
                  @"LEFT JOIN OCPR ON OCLG.CntctCode = OCPR.CntctCode " +
                  @"WHERE (" + matchCondition + ") ";
            sql = AddStrictAndAdvancedMatchCondition(strictMatchCondition, advancedConditions, sql);
            sql = AddDateCondition("OCLG.CntctDate", sql);
            if (searchObject.CurrentUserDataOnly)
                sql += UserCondition("OCLG", "UserSign");
            // When closed data is excluded, any activity whose Closed flag is not 'Y' is kept.
            if (!searchObject.IncludeClosedAndFrozenData)
                sql += "AND OCLG.Closed != 'Y' ";

            DataLayerCommand command = new DataLayerCommand(sql);
            command.AddParameter("@keyword", _searchOptions.SearchTerm);

            IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(command);
            try
            {
                foreach (IDataLayerReaderRow dataLayerReaderRow in reader.Rows)
                {
                    // ClgCode becomes both the key and the displayed number; the variable name
                    // does not affect the result.
                    string nickname = dataLayerReaderRow.GetValueAsString("ClgCode");
                    string caption = dataLayerReaderRow.GetValueAsString("CardName") + " - " + dataLayerReaderRow.GetValueAsString("Details");
                    DateTime date = dataLayerReaderRow.GetValueAsDateTime("CntctDate");
                    searchResults.Add(new SearchResult("33", nickname, nickname, caption, date));
                }
            }
            finally
            {
                reader.Close();
            }
            return searchResults;
        }

        /// <summary>
        /// Derives three table names from the stem. For "INV" these are header OINV, lines INV1 and
        /// payments INV10. The same query shape then serves every document type passed in by the
        /// switch.
        /// </summary>
        private IEnumerable<SearchResult> AddSalesPurchaseDocument(string table, SearchObjects searchObject)
        {
            List<SearchResult> searchResults = new List<SearchResult>();
            string header = "O" + table;
            string lines = table + "1";
            string payments = table + "10";
            string matchCondition, sql, strictMatchCondition, advancedConditions;

            matchCondition = GetMatchCondition(searchObject.ConditionalFilter, MatchOperator.Or);
            strictMatchCondition = GetMatchCondition(searchObject.StrictFilter, MatchOperator.And);
            advancedConditions = GetAdvancedMatchCondition(searchObject.AdvancedFilter, MatchOperator.And);
            sql = "SELECT DISTINCT TOP " + _searchOptions.SearchResultLimit + @" " + header + ".DocNum, " + header + ".CardName, " + header + ".DocEntry, " + header + ".DocDate, " + header + ".Comments, " + header + ".NumAtCard " +
                  @"FROM  " + header + " " +
                  @"LEFT JOIN OCPR ON " + header + ".CntctCode = OCPR.CntctCode " +
                  @"LEFT JOIN OPRJ ON " + header + ".Project = OPRJ.PrjCode " +
                  @"LEFT JOIN OSLP ON " + header + ".SlpCode = OSLP.SlpCode " +
                  @"LEFT JOIN OHEM ON " + header + ".OwnerCode = OHEM.empID ";

            // Line and payment tables are joined only when IncludeLines is set. Filters naming
            // columns of those tables, of OOCR or of OPRJ_LINE work only in that case. A document
            // with many lines produces many joined rows, which DISTINCT folds back to one per
            // header.
            if (searchObject.IncludeLines)
                sql += "LEFT JOIN " + lines + " ON " + header + ".DocEntry = " + lines + ".DocEntry " +
                       "LEFT JOIN OOCR ON " + lines + ".OcrCode = OOCR.OcrCode " +
                       "LEFT JOIN OPRJ AS OPRJ_LINE ON " + lines + ".Project = OPRJ_LINE.PrjCode " +
                       "LEFT JOIN " + payments + " ON " + header + ".DocEntry = " + payments + ".DocEntry ";
                  
            // WHERE is appended after the optional joins because SQL requires every JOIN to
            // precede it.
            sql += "WHERE (" + matchCondition + ") ";
            sql = AddStrictAndAdvancedMatchCondition(strictMatchCondition, advancedConditions, sql);
            sql = AddDateCondition(header + ".TaxDate", sql);
            if (searchObject.CurrentUserDataOnly)
                sql += UserCondition(header, "UserSign");
            // When closed data is excluded, any document whose DocStatus is not 'C' is kept.
            if (!searchObject.IncludeClosedAndFrozenData)
                sql += "AND " + header + ".DocStatus != 'C' ";

            DataLayerCommand command = new DataLayerCommand(sql);
            command.AddParameter("@keyword", _searchOptions.SearchTerm);

            IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(command);
            try
            {
                foreach (IDataLayerReaderRow dataLayerReaderRow in reader.Rows)
                {
                    string sObjectKey = dataLayerReaderRow.GetValueAsString("DocEntry");
                    string sDocNum = dataLayerReaderRow.GetValueAsString("DocNum");

                    string cardNum = dataLayerReaderRow.GetValueAsString("NumAtCard");
                    string comments = dataLayerReaderRow.GetValueAsString("Comments");

                    string sCaption = dataLayerReaderRow.GetValueAsString("CardName");

                    // Each part is added only when non-empty. CardName "Client", NumAtCard "PO7"
                    // and Comments "rush" give "Client - PO7 (rush)"; with both empty the caption
                    // is just "Client".
                    if (!String.IsNullOrEmpty(cardNum))
                        sCaption = sCaption + " - " + cardNum;
                    if (!String.IsNullOrEmpty(comments))
                        sCaption = sCaption + " (" + comments+ ")";
                    DateTime dDate = dataLayerReaderRow.GetValueAsDateTime("DocDate");
                    // Passes the caller's ObjectType through, so each result carries the code that
                    // selected this builder rather than the table stem.
                    searchResults.Add(new SearchResult(searchObject.ObjectType, sObjectKey, sDocNum, sCaption, dDate));
                }
            }
            finally
            {
                reader.Close();
            }
            return searchResults;
        }

        /// <summary>
        /// DateTime.MinValue means an unset bound. Both bounds set gives an inclusive BETWEEN; one
        /// bound gives a single &gt;= or &lt;= test; neither adds nothing. Dates are written as
        /// invariant yyyyMMdd literals, so the current culture never changes the text. A FromDate
        /// later than ToDate makes BETWEEN match no rows.
        /// </summary>
        private string AddDateCondition(string dateField, string sql)
        {
            if (_searchOptions.FromDate != DateTime.MinValue && _searchOptions.ToDate != DateTime.MinValue)
                sql += String.Format(" AND ({0} BETWEEN '{1}' AND '{2}')", dateField, _searchOptions.FromDate.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture), _searchOptions.ToDate.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture));
            else if (_searchOptions.FromDate != DateTime.MinValue)
                sql += String.Format(" AND ({0} >= '{1}')", dateField, _searchOptions.FromDate.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture));
            else if (_searchOptions.ToDate != DateTime.MinValue)
                sql += String.Format(" AND ({0} <= '{1}')", dateField, _searchOptions.ToDate.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture));
            return sql;
        }

        /// <summary>
        /// Each non-empty piece is wrapped in its own parentheses, so any OR inside an advanced
        /// fragment cannot combine with the surrounding AND terms. Null or empty pieces add
        /// nothing.
        /// </summary>
        private static string AddStrictAndAdvancedMatchCondition(string strictMatchCondition, string advancedConditions, string sql)
        {
            if (!String.IsNullOrEmpty(strictMatchCondition))
                sql += String.Format(" AND ({0})", strictMatchCondition);
            if (!String.IsNullOrEmpty(advancedConditions))
                sql += String.Format(" AND ({0})", advancedConditions);

            return sql;
        }

        /// <summary>
        /// Joins the raw fragments with the chosen operator, exactly as given. For example, ["a =
        /// 1", "b = 2"] with And gives "a = 1 AND b = 2". A null or empty list yields an empty
        /// string, and an operator other than And or Or throws.
        /// </summary>
        private static string GetAdvancedMatchCondition(IList<string> objectFilters, MatchOperator matchOperator)
        {
            if (objectFilters == null)
                return string.Empty;

            StringBuilder sb = new StringBuilder();

            string matchOperatorString;
            switch (matchOperator)
            {
                case MatchOperator.And:
                    matchOperatorString = " AND ";
                    break;
                case MatchOperator.Or:
                    matchOperatorString = " OR ";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("matchOperator");
            }

            // The separator goes before every element but the first, so no operator is left
            // dangling at either end.
            for (int i = 0; i < objectFilters.Count; i++)
            {
                if (i > 0)
                    sb.Append(matchOperatorString);

                string advanced = objectFilters[i];
                sb.Append(advanced);
            }

            return sb.ToString();
        }

        private static string GetMatchCondition(IList<SearchObjectFilter> objectFilters, MatchOperator matchOperator)
        {
            if (objectFilters == null)
                return string.Empty;

            StringBuilder sb = new StringBuilder();

            string matchOperatorString;
            switch (matchOperator)
            {
                case MatchOperator.And:
                    matchOperatorString = " AND ";
                    break;
                case MatchOperator.Or:
                    matchOperatorString = " OR ";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("matchOperator");
            }

            for (int i = 0; i < objectFilters.Count; i++)
            {
                if (i > 0)
                    sb.Append(matchOperatorString);

                SearchObjectFilter searchObjectFilter = objectFilters[i];

                // Field is appended as given, so it must already be a column reference valid in
                // the query being built.
                sb.Append(searchObjectFilter.Field);
                String searchOperationString;
                switch (searchObjectFilter.SearchOperation)
                {
                    case SearchOperation.Equal:
                        // An empty Value compares against the bound search term; otherwise the
                        // filter's own Value becomes a quoted literal.
                        searchOperationString = String.IsNullOrEmpty(searchObjectFilter.Value) ? " = @keyword" : " = '" + EscapeSqlLiteral(searchObjectFilter.Value) + "'";
                        break;
                    case SearchOperation.Like:
                        // With its own Value, the literal is wrapped in % on both sides, so "ab"
                        // matches any text containing ab. With an empty Value, @keyword is used
                        // without added wildcards, so the search term must carry its own wildcards
                        // to match partially.
                        searchOperationString = String.IsNullOrEmpty(searchObjectFilter.Value) ? " LIKE @keyword" : " LIKE '%'+N'" + EscapeSqlLiteral(searchObjectFilter.Value) + "'+'%'";
                        break;
                    default:
                        // Any SearchOperation other than Equal or Like stops the whole search with
                        // an exception.
                        throw new ArgumentOutOfRangeException();
                }
                sb.Append(searchOperationString);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Doubles each single quote so the value stays one string literal; for example, O'Neil
        /// becomes O''Neil. Callers pass only non-empty values.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Compares the given column on the given table with the current user's InternalKey,
        /// written as a quoted literal. The returned text begins with "AND (" and has no leading
        /// space, so it relies on the preceding SQL ending in a space or ")".
        /// </summary>
        private static string UserCondition(string tablePrefix, string userSignTableName)
        {
            return "AND (" + tablePrefix + "." + userSignTableName + " = '" + UserInformation.CurrentUser.InternalKey + "') ";
        }

        /// <summary>
        /// Builds "text (counter/total)" from NotificationDuringSearch. The post-increment shows
        /// the current value and then advances the caller's counter. Because the increment sits
        /// inside the subscriber check, the counter stays unchanged when Notify has no handlers.
        /// </summary>
        private void NotifyProgress(ref int counter, int total)
        {
            if (Notify != null)
                Notify(this, new EventHelper.NotifyEventArgs(String.Format("{0} ({1}/{2})",
                                                                    _searchOptions.NotificationDuringSearch,
                                                                    counter++,
                                                                    total),
                                                             (EventHelper.NotificationType)2));
        }

        /// <summary>
        /// Keeps rows that are not frozen and are valid at the moment the query runs, judged by
        /// GETDATE(). The frozen part keeps rows with frozenFor 'N', or frozen rows where now lies
        /// outside the range, the open-start range has ended, or the open-end range has not begun.
        /// The valid part keeps rows with validFor 'N', or valid rows where now lies inside the
        /// range, both bounds are null, the open-start range has not ended, or the open-end range
        /// has begun.
        /// </summary>
        private static string FrozenAndValidCondition(string tablePrefix)
        {
            return string.Format(
                "AND ({0}.frozenFor = 'N' OR " +
                    "({0}.frozenFor = 'Y' AND " +
                        "((GETDATE() NOT BETWEEN {0}.frozenFrom AND {0}.frozenTo) OR " +
                        "({0}.frozenFrom IS NULL AND {0}.frozenTo < GETDATE()) OR " +
                        "({0}.frozenTo IS NULL AND {0}.frozenFrom > GETDATE())))) " +
                "AND ({0}.validFor = 'N' OR " +
                    "({0}.validFor = 'Y' AND " +
                        "((GETDATE() BETWEEN {0}.validFrom AND {0}.validTo) OR " +
                        "({0}.validFrom IS NULL AND {0}.validTo IS NULL) OR " +
                        "({0}.validFrom IS NULL AND {0}.validTo >= GETDATE()) OR " +
                        "({0}.validTo IS NULL AND {0}.validFrom <= GETDATE())))) ",
                tablePrefix);
        }
    }
}
