/*
 * Runs a free-text search over several business-object tables and over user-configured SQL
 * searches, turning every hit into a SearchResultLine grouped by category. DoSearch goes through
 * the enabled options in a fixed order. It raises Notify before each step and starts no further
 * predefined category once the static SearchCanceled flag is set. Each predefined category builds
 * a SELECT DISTINCT TOP query whose WHERE clause is an OR of LIKE tests from GetMatchCondition,
 * covering fixed columns plus searchable user-defined fields, and binds the term as @SearchString.
 * User-defined fields are read from CUFD once and kept in a static list shared by all instances,
 * while custom searches paste the term into stored SQL and build their display text from a
 * template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using B1Search.Model;
using SBO.Businesslogic;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.DataAccess;
using SBO.Enviroment;
using B1Search.LRF;

namespace B1Search.Control
{
    /// <summary>
    /// Holds one search request: the options and the term are fixed at construction, and DoSearch
    /// does all the work, reporting progress through the Notify event.
    /// </summary>
    public class SearchController
    {
        /// <summary>
        /// One row read from CUFD: the table a user-defined field belongs to, its alias, and the
        /// raw type and edit-type codes from which UdfType is derived.
        /// </summary>
        private sealed class SearchUdf
        {
            public SearchUdf(string table, string alias, string type, string editType)
            {
                Table = table;
                Alias = alias;
                Type = type;
                EditType = editType;
            }

            /// <summary>
            /// Type and EditType stay private, so outside code sees only the derived UdfType.
            /// </summary>
            private string EditType { get; set; }
            public string Table { get; private set; }
            public string Alias { get; private set; }
            /// <summary>
            /// Computed on every access from the stored type and edit-type codes through UdfHelper;
            /// GetSearchableFieldsFromUdf uses it to keep only Alpha, Integer, Numeric and Text
            /// fields.
            /// </summary>
            public UdfType UdfType { get { return UdfHelper.GetUdfType(Type, EditType); }}
            private string Type { get; set; }
        }

        public delegate void NotificationDelegate(object sender, NotificationEventArgs e);

        /// <summary>
        /// Raised by NotifyProgress before each search step with a '(current/total)' progress
        /// message; with no subscribers nothing is sent and the step counter does not advance.
        /// </summary>
        public event NotificationDelegate Notify;

        /// <summary>
        /// Placeholder inside custom search SQL. It is used as a regular expression, where a brace
        /// that does not form a quantifier matches literally, so it finds the text {SearchTerm} in
        /// any letter case.
        /// </summary>
        private const string CustomSearchSearchTerm = "{SearchTerm}";
        /// <summary>
        /// Captures the name inside each {...} of a custom search result template: one character of
        /// any kind, then letters, digits, underscores or spaces. For '{CardCode} - {CardName}' the
        /// captures are CardCode and CardName.
        /// </summary>
        private const string CustomSearchPatternForResultString = "\\{(?<result>.[a-zA-Z0-9_ ]*)\\}";

        /// <summary>
        /// Shared by every instance and checked before each predefined category in DoSearch, so
        /// setting it lets the running query finish but skips the remaining categories. Nothing in
        /// this class writes it, so setting and clearing it is up to the caller. The custom search
        /// loop does not read it.
        /// </summary>
        public static bool SearchCanceled = false;

        private readonly SearchOptions _searchOptions;
        private readonly string _searchString;
        /// <summary>
        /// Every CUFD row, loaded on the first call to GetSearchableFieldsFromUdf and reused by
        /// every later search of any instance; this class never reloads it, so fields added
        /// afterwards are not seen while the list is kept.
        /// </summary>
        private static List<SearchUdf> _cachedAllUdfs;

        /// <summary>
        /// Only stores its arguments; no query runs until DoSearch is called.
        /// </summary>
        public SearchController(SearchOptions searchOptions, string searchString)
        {
            _searchOptions = searchOptions;
            _searchString = searchString;
        }

        /// <summary>
        /// Runs each enabled predefined category and then every configured custom search, appending
        /// all hits to one list that is sorted in place before it is returned. An exception from
        /// any step ends the whole search, and the hits already gathered are not returned.
        /// </summary>
        public IEnumerable<SearchResultLine> DoSearch()
        {
            // Starts at 1 because NotifyProgress reports the step about to run. Example: if
            // GetNumberOfActiveSearchOptions returns 2 and one custom search is configured, total
            // is 3 and the messages read (1/3), (2/3), (3/3).
            int counter = 1;
            // The step total is the count GetNumberOfActiveSearchOptions returns plus one per
            // custom search; AR and AP documents each count as one step although they run several
            // queries.
            var total = _searchOptions.GetNumberOfActiveSearchOptions();
            total += _searchOptions.CustomSearches.Count();
            var result = new List<SearchResultLine>();
            // Each category is guarded by its option and by SearchCanceled, and NotifyProgress
            // runs before the query so the message is shown while the query executes.
            if (_searchOptions.Activities && !SearchCanceled)
            {
                NotifyProgress(ref counter, total);
                AddActivitiesTo(result);
            }
            if (_searchOptions.BusinessPartners && !SearchCanceled)
            {
                NotifyProgress(ref counter, total);
                AddBusinessPartnersTo(result);
            }
            if (_searchOptions.Items && !SearchCanceled)
            {
                NotifyProgress(ref counter, total);
                AddItemsTo(result);
            }
            if (_searchOptions.SalesOpportunities && !SearchCanceled)
            {
                NotifyProgress(ref counter, total);
                AddSalesOpportunitiesTo(result);
            }
            if (_searchOptions.IncomingPayments && !SearchCanceled)
            {
                NotifyProgress(ref counter, total);
                AddIncomingPaymentsTo(result);
            }
            if (_searchOptions.OutgoingPayments && !SearchCanceled)
            {
                NotifyProgress(ref counter, total);
                AddOutgoingPaymentsTo(result);
            }
            if (_searchOptions.Production && !SearchCanceled)
            {
                NotifyProgress(ref counter, total);
                AddProductionsTo(result);
            }
            if (_searchOptions.ServiceCalls && !SearchCanceled)
            {
                NotifyProgress(ref counter, total);
                AddServiceCallsTo(result);
            }
            if (_searchOptions.ServiceContract && !SearchCanceled)
            {
                NotifyProgress(ref counter, total);
                AddServiceContractTo(result);
            }
            if (_searchOptions.CustomerEquipmentCard && !SearchCanceled)
            {
                NotifyProgress(ref counter, total);
                AddCustomerEquipmentCardTo(result);
            }
            if (_searchOptions.Employees && !SearchCanceled)
            {
                NotifyProgress(ref counter, total);
                AddEmployeesTo(result);
            }
            if (_searchOptions.ArDocuments && !SearchCanceled)
            {
                NotifyProgress(ref counter, total);
                AddArDocumentsTo(result);
            }
            if (_searchOptions.ApDocuments && !SearchCanceled)
            {
                NotifyProgress(ref counter, total);
                AddApDocumentsTo(result);
            }
            if(_searchOptions.CustomSearches.Count() != 0)
            {
                // Each entry is resolved through SearchCustomizationController and run in the
                // order given by CustomSearches.
                foreach (var customSearch in _searchOptions.CustomSearches)
                {
                    try
                    {
                        NotifyProgress(ref counter, total);
                        // The SearchCustomization returned here supplies the Sql, ResultString,
                        // ActivatorString, Code and GroupName that AddSearchCustomizations reads.
                        AddSearchCustomizations(SearchCustomizationController.Instance.GetConfiguration(customSearch), result);
                    }
                    catch (SqlErrorException)
                    {
                        // A SqlErrorException from AddSearchCustomizations already names the
                        // customization code and carries the SQL, so it is rethrown unchanged.
                        throw;
                    }
                    catch (Exception exception)
                    {
                        // Any other failure, such as one raised while building result lines, is
                        // rethrown as a plain Exception whose message begins with the custom
                        // search entry; only the original message is carried over, not the
                        // original exception object.
                        throw new Exception($"{customSearch}: {Environment.NewLine} {exception.Message}");                        
                    }
                }
            }
            // Sorts the combined list with SearchResultLine's own comparison, so the category
            // order above does not decide the returned order.
            result.Sort();
            return result;
        }

        /// <summary>
        /// Runs one stored custom search. It substitutes the term into the SQL, executes it through
        /// the data layer with query parsing, builds one line per row from the result template, and
        /// groups the lines under the customization's GroupName with the row count.
        /// </summary>
        private void AddSearchCustomizations(SearchCustomization searchCustomization, List<SearchResultLine> result
)
        {
            var sql = searchCustomization.Sql;
            // The evaluator returns the term with each ' doubled, so it's becomes it''s inside a
            // SQL literal. A MatchEvaluator, unlike a replacement string, keeps a $ in the term
            // from being read as a group reference.
            sql = Regex.Replace(sql, CustomSearchSearchTerm, match => _searchString.Replace("'", "''"), RegexOptions.IgnoreCase);
            IDataLayerReader reader = null;
            try
            {
                // Any failure to run the statement is wrapped in SqlErrorException together with
                // the customization code and the final SQL, and DoSearch then rethrows it
                // unchanged. Because this throw happens before the next try, the finally below
                // runs only once a reader has been obtained.
                reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sql, SBO.QueryParsingOptions.ParseQuery);
            }
            catch (Exception exception)
            {
                throw new SqlErrorException("Error in B1 Search Customization SQL: " + searchCustomization.Code, sql, exception);
            }
            try
            {
                // Field names are sorted longest first so that a name contained in another is
                // replaced last. With Card and CardName, replacing Card first would turn CardName
                // into a value followed by Name, and the CardName value would never be filled in.
                var fieldNames = GetResults(searchCustomization.ResultString).OrderByDescending(x => x.Length);                

                // Lines are collected separately so the group label can be set on just this
                // query's lines before they join the shared result.
                List<SearchResultLine> list = new List<SearchResultLine>();
                var counter = 0;

                foreach (IDataLayerReaderRow row in reader.Rows)
                {

                    // Braces are stripped first and field names are then found by plain text
                    // replacement, so any other occurrence of a field name in the template's
                    // literal text is replaced as well.
                    var resultString = searchCustomization.ResultString.Replace("{", string.Empty).Replace("}", string.Empty);

                    // Folds over the field names, replacing each with the row's value formatted by
                    // column type. Numbers use the N format of the current culture, so 1234.5
                    // becomes 1,234.50 under en-US; dates use the culture's short date form;
                    // anything else is inserted as a string.
                    resultString = fieldNames.Aggregate(resultString, (current, fieldName) => {

                        switch(row.GetColumnType(fieldName))
                        {
                            case DataLayerColumnType.NUMBER:
                                return current.Replace(fieldName, row.GetValueAsDouble(fieldName).ToString("N"));
                            case DataLayerColumnType.DATE:
                                return current.Replace(fieldName, row.GetValueAsDateTime(fieldName).ToShortDateString());
                            default:
                                return current.Replace(fieldName, row.GetValueAsString(fieldName));
                        }
                    });

                    // ActivatorString names a column whose value becomes the line's last
                    // constructor argument; when no column is configured that argument is an empty
                    // string.
                    var activatorString = string.Empty;
                    if(!string.IsNullOrEmpty(searchCustomization.ActivatorString))
                    {
                        activatorString = row.GetValueAsString(searchCustomization.ActivatorString);
                    }

                    // Every line of a custom search gets the type 'CS-' plus the customization
                    // code, for example CS-42 for code 42, and an empty first argument like the
                    // predefined categories.
                    list.Add(new SearchResultLine(string.Empty, resultString, $"CS-{searchCustomization.Code}", activatorString));
                    counter++;                    
                }
                // The count is known only after all rows are read, so the label, such as 'My group
                // (3)' for three rows, is set on every line afterwards. A query with no rows adds
                // nothing.
                var groupname = $"{searchCustomization.GroupName} ({counter})";
                foreach (SearchResultLine resultLine in list)
                {
                    resultLine.TypeString = groupname;
                }
                result.AddRange(list);
            }
            finally
            {
                // Closes the reader even when formatting a row throws.
                reader.Close();
            }
        }

        /// <summary>
        /// Returns the name captured from every {...} placeholder in the template, in order of
        /// appearance. Duplicates are kept, and a template without braces yields an empty list.
        /// </summary>
        private static IEnumerable<string> GetResults(string resultString)
        {
            var regex = new Regex(CustomSearchPatternForResultString, RegexOptions.IgnoreCase);
            return regex.Matches(resultString).Cast<Match>().Select(m => m.Groups["result"].Value).ToList();
        }

        /// <summary>
        /// Sends the ExecutingSearch text with '(n/total)' as a Warning notification and advances
        /// the caller's counter through ref. When Notify has no subscribers the counter stays
        /// unchanged.
        /// </summary>
        private void NotifyProgress(ref int counter, int total)
        {
            if (Notify != null)
            {
                Notify(this, new NotificationEventArgs($"{Translation.ExecutingSearch} ({counter++}/{total})", NotificationType.Warning));
            }
        }

        /// <summary>
        /// Searches OWOR, with OITM joined for the item name and OPRJ for the project name so that
        /// both can match the term. Each hit shows DocNum - ItemCode - ItemName and carries
        /// DocEntry as its key.
        /// </summary>
        private void AddProductionsTo(List<SearchResultLine> result)
        {
            var productionTables = new List<string> { "T0.ItemCode", "T0.Project", "T2.PrjName", "T0.Comments", "T0.JrnlMemo", "T1.ItemName", "T0.OriginNum", "T0.CardCode", "T0.DocNum" };
            // UDFs of OWOR are appended to the fixed columns; those of unsupported types are left
            // out by GetSearchableFieldsFromUdf.
            productionTables.AddRange(GetSearchableFieldsFromUdf("OWOR", "T0"));
            var matchCondition = GetMatchCondition(productionTables);    
            
            // Compose the query
            var query = new StringBuilder();
            // TOP caps each query at the configured SearchResultLimit. Every category, and every
            // document kind in the AR and AP searches, gets its own cap, so the combined result
            // can exceed the limit.
            query.AppendFormat("SELECT DISTINCT TOP {0} ", ConfigurationController.GetConfiguration().SearchResultLimit);
            query.AppendFormat("T0.DocEntry AS ObjectKey, ");
            query.AppendFormat("T0.DocNum, ");
            query.AppendFormat("T0.ItemCode, ");
            query.AppendFormat("T1.ItemName ");
            query.AppendFormat("FROM {0} T0 ", "OWOR");
            query.AppendFormat("LEFT JOIN OITM T1 ON T0.ItemCode = T1.ItemCode ");
            query.AppendFormat("LEFT JOIN OPRJ T2 ON T0.Project = T2.PrjCode ");
            // The OR group is placed in parentheses because AND binds tighter than OR. Without
            // them, the user and status filters appended below would constrain only the last LIKE
            // test.
            query.AppendFormat("WHERE ({0}) ", matchCondition);
            if (_searchOptions.OnlyMyData)
            {
                // This and the other fixed filters are passed to AppendFormat as format strings,
                // so their text must not contain { or }.
                query.AppendFormat(UserCondition());
            }
            if (!_searchOptions.AlsoClosedData)
            {
                // Without AlsoClosedData only rows with Status 'P' or 'R' are kept.
                query.AppendFormat(" AND (T0.Status = 'P' OR T0.Status = 'R') ");
            }
            var dataLayerCommand = new DataLayerCommand(query.ToString());
            // The term is bound as a parameter here, not spliced into the SQL text.
            dataLayerCommand.AddParameter("@SearchString", _searchString);

            // The group name is fetched before the query runs and combined with the hit count once
            // all rows are read.
            var productionName = SearchCustomizationController.Instance.GetGroupNamePredefined(SearchType.Production);

            // Execute the query and add the result to the result collection
            IDataLayerReader dataLayerReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(dataLayerCommand);
            // The reader is closed in finally so that a failure while formatting a row does not
            // leave it open.
            try
            {
                List<SearchResultLine> list = new List<SearchResultLine>();
                var counter = 0;
                foreach (IDataLayerReaderRow row in dataLayerReader.Rows)
                {
                    var productionKey = row.GetValueAsString("ObjectKey");
                    // The display text is DocNum - ItemCode - ItemName, and the DocEntry selected
                    // as ObjectKey becomes the key.
                    var productionString = string.Format("{0} - {1} - {2}", 
                        row.GetValueAsString("DocNum"),
                        row.GetValueAsString("ItemCode"),
                        row.GetValueAsString("ItemName"));
                    list.Add(new SearchResultLine(string.Empty, productionString, "202", productionKey));
                    counter++;
                }

                foreach (SearchResultLine resultLine in list)
                {
					resultLine.TypeString = $"{productionName} ({counter})";
                }
                result.AddRange(list);
            }
            finally
            {
                dataLayerReader.Close();
            }
        }

        /// <summary>
        /// Runs one query per sales document kind, each with its own group label and count. The
        /// early return repeats DoSearch's check so that a direct call also honours the option, and
        /// ArDocumentLines decides whether line tables are joined and searched.
        /// </summary>
        private void AddArDocumentsTo(List<SearchResultLine> result)
        {
            if(!_searchOptions.ArDocuments) { return; }

            AddSpecificDocumentsToResult(result, "INV", "13", SboTranslation.ArInvoices, _searchOptions.ArDocumentLines);
            AddSpecificDocumentsToResult(result, "QUT", "23", SboTranslation.SalesQuotations, _searchOptions.ArDocumentLines);
            AddSpecificDocumentsToResult(result, "RDR", "17", SboTranslation.SalesOrders, _searchOptions.ArDocumentLines);
            AddSpecificDocumentsToResult(result, "DLN", "15", SboTranslation.Deliveries, _searchOptions.ArDocumentLines);
            AddSpecificDocumentsToResult(result, "RDN", "16", SboTranslation.Returns, _searchOptions.ArDocumentLines);
            AddSpecificDocumentsToResult(result, "RIN", "14", SboTranslation.ArCreditMemos, _searchOptions.ArDocumentLines);
            AddSpecificDocumentsToResult(result, "DPI", "203", SboTranslation.ArDownPayment, _searchOptions.ArDocumentLines);
        }

        private void AddApDocumentsTo(List<SearchResultLine> result)
        {
            if(!_searchOptions.ApDocuments) { return; }

            // Purchase quotations are searched only when SboVersion reports that they are
            // supported.
            if (SboVersion.IsPurchaseQuotationSupported())
            {
                AddSpecificDocumentsToResult(result, "PQT", "540000006", SboTranslation.PurchaseQuotation, _searchOptions.ApDocumentLines);
            }
            AddSpecificDocumentsToResult(result, "POR", "22", SboTranslation.PurchaseOrders, _searchOptions.ApDocumentLines);
            AddSpecificDocumentsToResult(result, "PDN", "20", SboTranslation.GoodsReceiptsPo, _searchOptions.ApDocumentLines);
            AddSpecificDocumentsToResult(result, "RPD", "21", SboTranslation.GoodsReturns, _searchOptions.ApDocumentLines);
            AddSpecificDocumentsToResult(result, "PCH", "18", SboTranslation.ApInvoices, _searchOptions.ApDocumentLines);
            AddSpecificDocumentsToResult(result, "RPC", "19", SboTranslation.ApCreditMemos, _searchOptions.ApDocumentLines);
            AddSpecificDocumentsToResult(result, "DPO", "204", SboTranslation.ApDownPayment, _searchOptions.ApDocumentLines);
        }

        /// <summary>
        /// Shared query for one document kind, where sqlObject is the base table name: 'INV' reads
        /// header OINV, line table INV1 and INV10. objectType is passed through unchanged as each
        /// line's type, and documentName plus the hit count becomes the group label.
        /// </summary>
        private void AddSpecificDocumentsToResult(List<SearchResultLine> result, string sqlObject, string objectType, string documentName, bool includeLines)
        {
            // Header columns searched for every kind. The owner is matched both as first, middle
            // and last name and as first and last name only, so a first-and-last-name term also
            // finds owners who have a middle name recorded.
            var arDocumentTables = new List<string> 
            {
                "T0.DocNum",
                "T0.CardCode",
                "T0.CardName",
                "T0.PaymentRef",
                "T0.NumAtCard",
                "T0.Comments",
                "T0.Address",
                "T0.Address2",
                "T0.JrnlMemo",
                "T0.TrackNo",
                "T1.Name",
                "T2.PrjName",
                "T3.SlpName",
                "T4.firstName + ' ' + T4.middleName + ' ' + T4.lastName",
                "T4.firstName + ' ' + T4.lastName"
            };
            // UDFs of the header table, found under the same O-prefixed name that is used in FROM.
            arDocumentTables.AddRange(GetSearchableFieldsFromUdf($"O{sqlObject}", "T0"));
            
            // With includeLines, line-level columns and the line table's UDFs join the search; T5
            // through T8 are the aliases of the joins added further down.
            if (includeLines)
            {
                arDocumentTables.Add("T5.ItemCode");
                arDocumentTables.Add("T5.Dscription");
                arDocumentTables.Add("T5.SubCatNum");
                arDocumentTables.Add("T5.CodeBars");
                arDocumentTables.Add("T5.VendorNum");
                arDocumentTables.Add("T5.SerialNum");
                arDocumentTables.Add("T5.FreeTxt");                
                arDocumentTables.Add("T6.OcrName");
                arDocumentTables.Add("T7.PrjName");
                arDocumentTables.Add("T8.LineText");
                arDocumentTables.AddRange(GetSearchableFieldsFromUdf($"{sqlObject}1", "T5"));
            }

            var matchCondition = GetMatchCondition(arDocumentTables);

            // Compose the query
            var query = new StringBuilder();
            query.AppendFormat("SELECT DISTINCT TOP {0} ", ConfigurationController.GetConfiguration().SearchResultLimit);
            query.AppendFormat("T0.DocEntry, ");
            query.AppendFormat("T0.DocNum, ");
            query.AppendFormat("T0.CardName, ");
            query.AppendFormat("T0.DocDate ");
            query.AppendFormat("FROM ");
            query.AppendFormat("O{0} T0 ", sqlObject);
            query.AppendFormat("LEFT JOIN OCPR T1 ON T0.CntctCode = T1.CntctCode ");
            query.AppendFormat("LEFT JOIN OPRJ T2 ON T0.Project = T2.PrjCode ");
            query.AppendFormat("LEFT JOIN OSLP T3 ON T0.SlpCode = T3.SlpCode ");
            query.AppendFormat("LEFT JOIN OHEM T4 ON T0.OwnerCode = T4.empID ");

            if (includeLines)
            {
                // One header joined to several lines, or to several rows of the {0}10 table,
                // yields repeated header rows. SELECT DISTINCT collapses them because only header
                // columns are selected, so a document with five matching lines still appears once.
                query.AppendFormat("LEFT JOIN {0}1 T5 ON T0.DocEntry = T5.DocEntry ", sqlObject);
                query.AppendFormat("LEFT JOIN OOCR T6 ON T5.OcrCode = T6.OcrCode ");
                query.AppendFormat("LEFT JOIN OPRJ T7 ON T5.Project = T7.PrjCode ");
                query.AppendFormat("LEFT JOIN {0}10 T8 ON T0.DocEntry = T8.DocEntry ", sqlObject);
            }
            query.AppendFormat("WHERE ({0}) ", matchCondition);
            if (_searchOptions.OnlyMyData)
            {
                query.AppendFormat(UserCondition());
            }
            if (!_searchOptions.AlsoClosedData)
            {
                // Without AlsoClosedData, documents whose DocStatus is 'C' are left out.
                query.AppendFormat("AND T0.DocStatus != 'C' ");
            }
            var dataLayerCommand = new DataLayerCommand(query.ToString());
            dataLayerCommand.AddParameter("@SearchString", _searchString);

            // Execute the query and add the result to the result collection
            IDataLayerReader dataLayerReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(dataLayerCommand);
            try
            {
                List<SearchResultLine> list = new List<SearchResultLine>();
                var counter = 0;
                foreach (IDataLayerReaderRow row in dataLayerReader.Rows)
                {
                    var docEntry = row.GetValueAsString("DocEntry");
                    // The display text is DocNum, then DocDate in the current culture's short date
                    // form, then CardName, joined by ' - '.
                    var docString = string.Format("{0} - {1} - {2}", 
                        row.GetValueAsString("DocNum"), 
                        row.GetValueAsDateTime("DocDate").ToShortDateString(), 
                        row.GetValueAsString("CardName"));
                    // DocEntry, not DocNum, is the key stored on the line.
                    list.Add(new SearchResultLine(string.Empty, docString, objectType, docEntry));
                    counter++;
                }

                // Set type string for added documents
                foreach (SearchResultLine resultLine in list)
                {
					resultLine.TypeString = $"{documentName} ({counter})";
                }

                result.AddRange(list);
            }
            finally
            {
                dataLayerReader.Close();
            }
        }

        /// <summary>
        /// Searches OHEM by full name, job title, phone and mail fields, work and home address,
        /// government ID and remark, plus OHEM UDFs. Unlike most categories it applies no
        /// OnlyMyData filter.
        /// </summary>
        private void AddEmployeesTo(List<SearchResultLine> result)
        {
            var employeesTables = new List<string>() { "T0.firstName + ' ' + T0.middleName + ' ' + T0.lastName", "T0.jobTitle", "T0.officeTel", "T0.mobile", "T0.pager", "T0.homeTel", "T0.fax", "T0.email", "T0.workStreet", "T0.workBlock", "T0.workZip", "T0.workCity", "T0.workCounty", "T0.workState", "T0.workCountr", "T0.homeStreet", "T0.homeBlock", "T0.homeZip", "T0.homeCity", "T0.homeCounty", "T0.homeState", "T0.homeCountr", "T0.govID", "T0.remark" };
            employeesTables.AddRange(GetSearchableFieldsFromUdf("OHEM", "T0"));
            var matchCondition = GetMatchCondition(employeesTables);

            // Compose the query
            var query = new StringBuilder();
            query.AppendFormat("SELECT DISTINCT TOP {0} ", ConfigurationController.GetConfiguration().SearchResultLimit);
            query.AppendFormat("T0.empID, ");
            query.AppendFormat("T0.firstName, ");
            query.AppendFormat("T0.middleName, ");
            query.AppendFormat("T0.lastName ");
            query.AppendFormat("FROM OHEM T0 ");
            query.AppendFormat("WHERE ({0}) ", matchCondition);
            if (!_searchOptions.AlsoClosedData)
            {
                // Without AlsoClosedData only rows with no termDate are kept.
                query.AppendFormat("AND T0.termDate IS NULL ");
            }
            var dataLayerCommand = new DataLayerCommand(query.ToString());
            dataLayerCommand.AddParameter("@SearchString", _searchString);

            var employeeGroupName = SearchCustomizationController.Instance.GetGroupNamePredefined(SearchType.Employees);

            // Execute the query and add the result to the result collection
            IDataLayerReader dataLayerReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(dataLayerCommand);
            try
            {
                List<SearchResultLine> list = new List<SearchResultLine>();
                var counter = 0;
                foreach (IDataLayerReaderRow row in dataLayerReader.Rows)
                {
                    var empID = row.GetValueAsString("empID");
                    var middleName = row.GetValueAsString("middleName");
                    // Adds a trailing space only when a middle name exists: empID 7 with first
                    // name F, empty middle name and last name L gives '7 - F L', and with middle
                    // name M it gives '7 - F M L'.
                    middleName = middleName != string.Empty ? middleName + " " : string.Empty;
                    var empString = string.Format("{0} - {1} {2}{3}", empID, row.GetValueAsString("firstName"), middleName, row.GetValueAsString("lastName"));
                    // empID is used both as the leading number of the text and as the key.
                    list.Add(new SearchResultLine(string.Empty, empString, "171", empID));
                    counter++;
                }

                foreach (SearchResultLine resultLine in list)
                {
                    resultLine.TypeString = $"{employeeGroupName} ({counter})";
                }
                result.AddRange(list);
            }
            finally
            {
                dataLayerReader.Close();
            }
        }

        /// <summary>
        /// Searches OSCL, with the contact (OCPR) and the customer (OCRD) joined so that their
        /// names and phone numbers can match. Hits show callID - subject - custmrName and are keyed
        /// by callID.
        /// </summary>
        private void AddServiceCallsTo(List<SearchResultLine> result)
        {
            var callTables = new List<string> { "T0.callID", "T0.DocNum", "T0.customer", "T0.custmrName", "T0.itemCode", "T0.itemName", "T0.subject", "T0.descrption", "T0.resolution", "T0.manufSN", "T0.internalSN", "T1.Name", "T1.Tel1", "T1.Tel2", "T1.Cellolar", "T2.Phone1", "T2.Phone2", "T2.Cellular" };
            callTables.AddRange(GetSearchableFieldsFromUdf("OSCL", "T0"));
            var matchCondition = GetMatchCondition(callTables);
            
            // Compose the query
            var query = new StringBuilder();
            query.AppendFormat("SELECT DISTINCT TOP {0} ", ConfigurationController.GetConfiguration().SearchResultLimit);
            query.AppendFormat("T0.custmrName, ");
            query.AppendFormat("T0.subject, ");
            query.AppendFormat("T0.callID ");
            query.AppendFormat("FROM OSCL T0 ");
            query.AppendFormat("LEFT JOIN OCPR T1 ON T0.contctCode = T1.CntctCode ");
            query.AppendFormat("LEFT JOIN OCRD T2 ON T0.customer = T2.CardCode ");
            query.AppendFormat("WHERE ({0}) ", matchCondition);
            if (_searchOptions.OnlyMyData)
            {
                query.AppendFormat(UserCondition());
            }
            if (!_searchOptions.AlsoClosedData)
            {
                // Without AlsoClosedData, rows with status '-1' are left out.
                query.AppendFormat("AND T0.status != '-1' ");
            }
            var dataLayerCommand = new DataLayerCommand(query.ToString());
            dataLayerCommand.AddParameter("@SearchString", _searchString);

            var serviceCallName = SearchCustomizationController.Instance.GetGroupNamePredefined(SearchType.ServiceCalls);

            // Execute the query and add the result to the result collection
            IDataLayerReader dataLayerReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(dataLayerCommand);
            try
            {
                List<SearchResultLine> list = new List<SearchResultLine>();
                var counter = 0;
                foreach (IDataLayerReaderRow row in dataLayerReader.Rows)
                {
                    var callID = row.GetValueAsString("callID");
                    var callString = string.Format("{0} - {1} - {2}", callID, row.GetValueAsString("subject"), row.GetValueAsString("custmrName"));
                    list.Add(new SearchResultLine(string.Empty, callString, "191", callID));
                    counter++;
                }

                foreach (SearchResultLine resultLine in list)
                {
                    resultLine.TypeString = $"{serviceCallName} ({counter})";
                }
                result.AddRange(list);
            }
            finally
            {
                dataLayerReader.Close();
            }
        }

        /// <summary>
        /// Searches OCTR headers and their CTR1 lines, including UDFs of both tables; DISTINCT
        /// collapses the repeated header rows that several lines produce.
        /// </summary>
        private void AddServiceContractTo(List<SearchResultLine> result)
        {
            var serviceContractTables = new List<string>() { "T0.ContractID", "T0.CstmrCode", "T0.CstmrName", "T0.Descriptio", "T0.Remarks1", "T0.Remarks2", "T1.ItemCode", "T1.ItemName", "T1.ManufSN", "T1.InternalSN", "T2.Name" };
            serviceContractTables.AddRange(GetSearchableFieldsFromUdf("OCTR", "T0"));
            serviceContractTables.AddRange(GetSearchableFieldsFromUdf("CTR1", "T1"));
            var matchCondition = GetMatchCondition(serviceContractTables);

            // Compose the query
            var query = new StringBuilder();
            query.AppendFormat("SELECT DISTINCT TOP {0} ", ConfigurationController.GetConfiguration().SearchResultLimit);
            query.AppendFormat("T0.CstmrName, ");
            query.AppendFormat("T0.Descriptio, ");
            query.AppendFormat("T0.ContractID ");
            query.AppendFormat("FROM OCTR T0 ");
            query.AppendFormat("LEFT JOIN CTR1 T1 ON T0.ContractID = T1.ContractID ");
            query.AppendFormat("LEFT JOIN OCPR T2 ON T0.CntctCode = T2.CntctCode ");
            query.AppendFormat("WHERE ({0}) ", matchCondition);
            if (_searchOptions.OnlyMyData)
            {
                // OnlyMyData here compares T0.Owner with the current user's internal key, not the
                // UserSign test from UserCondition.
                query.AppendFormat("AND (T0.Owner = '{0}') ", UserInformation.CurrentUser.InternalKey);
            }
            if (!_searchOptions.AlsoClosedData)
            {
                // Without AlsoClosedData, rows with Status 'T' are left out.
                query.AppendFormat("AND T0.Status != 'T' ");
            }
            var dataLayerCommand = new DataLayerCommand(query.ToString());
            dataLayerCommand.AddParameter("@SearchString", _searchString);

            var serviceContractName = SearchCustomizationController.Instance.GetGroupNamePredefined(SearchType.ServiceContract);

            // Execute the query and add the result to the result collection
            IDataLayerReader dataLayerReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(dataLayerCommand);
            try
            {
                List<SearchResultLine> list = new List<SearchResultLine>();
                var counter = 0;
                foreach (IDataLayerReaderRow row in dataLayerReader.Rows)
                {
                    var contractID = row.GetValueAsString("ContractID");
                    var contractString = string.Format("{0} - {1} - {2}", contractID, row.GetValueAsString("Descriptio"), row.GetValueAsString("CstmrName"));
                    list.Add(new SearchResultLine(string.Empty, contractString, "190", contractID));
                    counter++;
                }

                foreach (SearchResultLine resultLine in list)
                {
                    resultLine.TypeString = $"{serviceContractName} ({counter})";
                }
                result.AddRange(list);
            }
            finally
            {
                dataLayerReader.Close();
            }
        }

        /// <summary>
        /// Searches OINS and, through two self-joins, also matches the internalSN of the rows named
        /// by replcIns and repByIns, so searching one serial number also finds the cards that
        /// replaced it or were replaced by it.
        /// </summary>
        private void AddCustomerEquipmentCardTo(List<SearchResultLine> result)
        {
            var customerEquipmentCardTables = new List<string>() { "T0.manufSN", "T0.internalSN", "T0.itemCode", "T0.itemName", "T0.customer", "T0.custmrName", "T0.deliveryNo", "T0.invoiceNum", "T1.Name", "T2.internalSN", "T3.internalSN" };
            customerEquipmentCardTables.AddRange(GetSearchableFieldsFromUdf("OINS", "T0"));
            var matchCondition = GetMatchCondition(customerEquipmentCardTables);            

            // Compose the query
            var query = new StringBuilder();
            query.AppendFormat("SELECT DISTINCT TOP {0} ", ConfigurationController.GetConfiguration().SearchResultLimit);
            query.AppendFormat("T0.custmrName, ");
            query.AppendFormat("T0.internalSN, ");
            query.AppendFormat("T0.insID ");
            query.AppendFormat("FROM OINS T0 ");
            query.AppendFormat("LEFT JOIN OCPR T1 ON T0.contactCod = T1.CntctCode ");
            query.AppendFormat("LEFT JOIN OINS T2 ON T0.replcIns = T2.insID ");
            query.AppendFormat("LEFT JOIN OINS T3 ON T0.repByIns = T3.insID ");
            query.AppendFormat("WHERE ({0}) ", matchCondition);
            if (_searchOptions.OnlyMyData)
            {
                // OnlyMyData compares T0.userSign directly with the current user's internal key.
                query.AppendFormat("AND (T0.userSign = '{0}') ", UserInformation.CurrentUser.InternalKey);
            }
            if (!_searchOptions.AlsoClosedData)
            {
                query.AppendFormat("AND T0.status != 'T' ");
            }
            var dataLayerCommand = new DataLayerCommand(query.ToString());
            dataLayerCommand.AddParameter("@SearchString", _searchString);

            var customerEquipmentCardName = SearchCustomizationController.Instance.GetGroupNamePredefined(SearchType.CustomerEquipmentCard);

            // Execute the query and add the result to the result collection
            IDataLayerReader dataLayerReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(dataLayerCommand);
            try
            {
                List<SearchResultLine> list = new List<SearchResultLine>();
                var counter = 0;
                foreach (IDataLayerReaderRow row in dataLayerReader.Rows)
                {
                    var insID = row.GetValueAsString("insId");
                    // The text is internalSN - custmrName, and insID is the key.
                    var callString = string.Format("{0} - {1}", row.GetValueAsString("internalSN"), row.GetValueAsString("custmrName"));
                    list.Add(new SearchResultLine(string.Empty, callString, "176", insID));
                    counter++;
                }

                foreach (SearchResultLine resultLine in list)
                {
                    resultLine.TypeString = $"{customerEquipmentCardName} ({counter})";
                }
                result.AddRange(list);
            }
            finally
            {
                dataLayerReader.Close();
            }
        }

        /// <summary>
        /// Searches OVPM; each hit reads CardName - short DocDate and is keyed by DocEntry.
        /// AddIncomingPaymentsTo follows the same shape on another table.
        /// </summary>
        private void AddOutgoingPaymentsTo(List<SearchResultLine> result)
        {
            var outgoingPaymentTables = new List<string> { "T0.CardCode", "T0.CardName", "T0.Address", "T0.PaymentRef", "T0.CounterRef", "T0.Comments", "T0.JrnlMemo", "T1.Name", "T2.PrjName" };
            outgoingPaymentTables.AddRange(GetSearchableFieldsFromUdf("OVPM", "T0"));
            var matchCondition = GetMatchCondition(outgoingPaymentTables);

            // Compose the query
            var query = new StringBuilder();
            query.AppendFormat("SELECT DISTINCT TOP {0} ", ConfigurationController.GetConfiguration().SearchResultLimit);
            query.AppendFormat("T0.CardName, ");
            query.AppendFormat("T0.DocDate, ");
            query.AppendFormat("T0.DocEntry ");
            query.AppendFormat("FROM OVPM T0 ");
            query.AppendFormat("LEFT JOIN OCPR T1 ON T0.CntctCode = T1.CntctCode ");
            query.AppendFormat("LEFT JOIN OPRJ T2 ON T0.PrjCode = T2.PrjCode ");
            query.AppendFormat("WHERE ({0}) ", matchCondition);
            if (_searchOptions.OnlyMyData)
            {
                query.AppendFormat(UserCondition());
            }
            if (!_searchOptions.AlsoClosedData)
            {
                // Without AlsoClosedData, rows with Canceled 'Y' are skipped.
                query.AppendFormat("AND T0.Canceled != 'Y' ");
            }
            var dataLayerCommand = new DataLayerCommand(query.ToString());
            dataLayerCommand.AddParameter("@SearchString", _searchString);

            var paymentName = SearchCustomizationController.Instance.GetGroupNamePredefined(SearchType.OutgoingPayments);

            // Execute the query and add the result to the result collection
            IDataLayerReader dataLayerReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(dataLayerCommand);
            try
            {
                List<SearchResultLine> list = new List<SearchResultLine>();
                var counter = 0;
                foreach (IDataLayerReaderRow row in dataLayerReader.Rows)
                {
                    var paymentKey = row.GetValueAsString("DocEntry");
                    var paymentString = string.Format("{0} - {1}", row.GetValueAsString("CardName"), row.GetValueAsDateTime("DocDate").ToShortDateString());
                    list.Add(new SearchResultLine(string.Empty, paymentString, "46", paymentKey));
                    counter++;
                }
                
                foreach (SearchResultLine resultLine in list)
                {
                    resultLine.TypeString = $"{paymentName} ({counter})";
                }
                result.AddRange(list);
            }
            finally
            {
                dataLayerReader.Close();
            }
        }

        /// <summary>
        /// Same query shape as AddOutgoingPaymentsTo but on ORCT, tagged with its own type code and
        /// group name.
        /// </summary>
        private void AddIncomingPaymentsTo(List<SearchResultLine> result)        
        {
            var incomingPaymentTables = new List<string> { "T0.CardCode", "T0.CardName", "T0.Address", "T0.PaymentRef", "T0.CounterRef", "T0.Comments", "T0.JrnlMemo", "T1.Name", "T2.PrjName" };
            incomingPaymentTables.AddRange(GetSearchableFieldsFromUdf("ORCT", "T0"));
            var matchCondition = GetMatchCondition(incomingPaymentTables);

            // Compose the query
            var query = new StringBuilder();
            query.AppendFormat("SELECT DISTINCT TOP {0} ", ConfigurationController.GetConfiguration().SearchResultLimit);
            query.AppendFormat("T0.CardName, ");
            query.AppendFormat("T0.DocDate, ");
            query.AppendFormat("T0.DocEntry ");
            query.AppendFormat("FROM ORCT T0 ");
            query.AppendFormat("LEFT JOIN OCPR T1 ON T0.CntctCode = T1.CntctCode ");
            query.AppendFormat("LEFT JOIN OPRJ T2 ON T0.PrjCode = T2.PrjCode ");
            query.AppendFormat("WHERE ({0}) ", matchCondition);
            if (_searchOptions.OnlyMyData)
            {
                query.AppendFormat(UserCondition());
            }
            if (!_searchOptions.AlsoClosedData)
            {
                query.AppendFormat("AND T0.Canceled != 'Y' ");
            }
            var dataLayerCommand = new DataLayerCommand(query.ToString());
            dataLayerCommand.AddParameter("@SearchString", _searchString);

            var paymentName = SearchCustomizationController.Instance.GetGroupNamePredefined(SearchType.IncomingPayments);

            // Execute the query and add the result to the result collection
            IDataLayerReader dataLayerReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(dataLayerCommand);
            try
            {
                List<SearchResultLine> list = new List<SearchResultLine>();
                var counter = 0;
                foreach (IDataLayerReaderRow row in dataLayerReader.Rows)
                {
                    var paymentKey = row.GetValueAsString("DocEntry");
                    var paymentString = string.Format("{0} - {1}", row.GetValueAsString("CardName"), row.GetValueAsDateTime("DocDate").ToShortDateString());
                    list.Add(new SearchResultLine(string.Empty, paymentString, "24", paymentKey));
                    counter++;
                }

                foreach (SearchResultLine resultLine in list)
                {
                    resultLine.TypeString = $"{paymentName} ({counter})";
                }
                result.AddRange(list);
            }
            finally
            {
                dataLayerReader.Close();
            }
        }

        /// <summary>
        /// Searches OCLG, with the partner name joined from OCRD on CardCode and the contact name
        /// from OCPR, both searchable. The text is CardName - short CntctDate - Details, keyed by
        /// ClgCode.
        /// </summary>
        private void AddActivitiesTo(List<SearchResultLine> result)
        {
            var activityTables = new List<string> { "T0.Details", "T0.CardCode", "T1.CardName", "T0.Tel", "T0.Notes", "T2.Name" };
            activityTables.AddRange(GetSearchableFieldsFromUdf("OCLG", "T0"));
            var matchCondition = GetMatchCondition(activityTables);

            // Compose the query
            var query = new StringBuilder();
            query.AppendFormat("SELECT DISTINCT TOP {0} ", ConfigurationController.GetConfiguration().SearchResultLimit);
            query.AppendFormat("T1.CardName, ");
            query.AppendFormat("T0.ClgCode, ");
            query.AppendFormat("T0.Details, ");
            query.AppendFormat("T0.CntctDate ");
            query.AppendFormat("FROM OCLG T0 ");
            query.AppendFormat("LEFT JOIN OCRD T1 ON T0.CardCode = T1.CardCode ");
            query.AppendFormat("LEFT JOIN OCPR T2 ON T0.CntctCode = T2.CntctCode ");
            query.AppendFormat("WHERE ({0}) ", matchCondition);
            if (_searchOptions.OnlyMyData)
            {
                query.AppendFormat(UserCondition());
            }
            if (!_searchOptions.AlsoClosedData)
            {
                // Without AlsoClosedData, rows with Closed 'Y' are left out.
                query.AppendFormat("AND T0.Closed != 'Y' ");
            }
            var dataLayerCommand = new DataLayerCommand(query.ToString());
            dataLayerCommand.AddParameter("@SearchString", _searchString);

            var activityName = SearchCustomizationController.Instance.GetGroupNamePredefined(SearchType.Activities);

            // Execute the query and add the result to the result collection
            IDataLayerReader dataLayerReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(dataLayerCommand);
            try
            {
                List<SearchResultLine> list = new List<SearchResultLine>();
                var counter = 0;
                foreach (IDataLayerReaderRow row in dataLayerReader.Rows)
                {
                    var clgCode = row.GetValueAsString("ClgCode");
                    var actString = string.Format("{0} - {1} - {2}", row.GetValueAsString("CardName"), row.GetValueAsDateTime("CntctDate").ToShortDateString(), row.GetValueAsString("Details"));
                    list.Add(new SearchResultLine(string.Empty, actString, "33", clgCode));
                    counter++;
                }

                foreach (SearchResultLine resultLine in list)
                {
                    resultLine.TypeString = $"{activityName} ({counter})";
                }
                result.AddRange(list);
            }
            finally
            {
                dataLayerReader.Close();
            }
        }

        /// <summary>
        /// Searches OOPR, with contact, sales employee and owner names joined in; the owner is
        /// matched with and without the middle name, as in the document search. The text is OpprId
        /// - Name - CardName.
        /// </summary>
        private void AddSalesOpportunitiesTo(List<SearchResultLine> result)
        {
            var salesOpportunitiesTables = new List<string> { "T0.OpprId", "T0.Name", "T0.CardCode", "T0.CardName", "T0.Memo", "T1.Name", "T2.SlpName", "T3.firstName+' '+T3.middleName+' '+T3.lastName", "T3.firstName+' '+T3.lastName" };
            salesOpportunitiesTables.AddRange(GetSearchableFieldsFromUdf("OOPR", "T0"));
            var matchCondition = GetMatchCondition(salesOpportunitiesTables);

            // Compose the query
            var query = new StringBuilder();
            query.AppendFormat("SELECT DISTINCT TOP {0} ", ConfigurationController.GetConfiguration().SearchResultLimit);
            query.AppendFormat("T0.Name, ");
            query.AppendFormat("T0.CardName, ");
            query.AppendFormat("T0.WtSumLoc, ");
            query.AppendFormat("T0.OpprId ");
            query.AppendFormat("FROM OOPR T0 ");
            query.AppendFormat("LEFT JOIN OCPR T1 ON T0.CprCode = T1.CntctCode ");
            query.AppendFormat("LEFT JOIN OSLP T2 ON T0.SlpCode = T2.SlpCode ");
            query.AppendFormat("LEFT JOIN OHEM T3 ON T0.Owner = T3.empID ");
            query.AppendFormat("WHERE ({0}) ", matchCondition);
            if (_searchOptions.OnlyMyData)
            {
                query.AppendFormat(UserCondition());
            }
            if (!_searchOptions.AlsoClosedData)
            {
                // Without AlsoClosedData only rows with Status 'O' are kept.
                query.AppendFormat("AND T0.Status = 'O' ");
            }
            var dataLayerCommand = new DataLayerCommand(query.ToString());
            dataLayerCommand.AddParameter("@SearchString", _searchString);

            var salesOpportunityName = SearchCustomizationController.Instance.GetGroupNamePredefined(SearchType.SalesOpportunities);

            // Execute the query and add the result to the result collection
            IDataLayerReader dataLayerReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(dataLayerCommand);
            try
            {
                List<SearchResultLine> list = new List<SearchResultLine>();
                var counter = 0;
                foreach (IDataLayerReaderRow row in dataLayerReader.Rows)
                {
                    var opprId = row.GetValueAsString("OpprId");
                    var opprString = string.Format("{0} - {1} - {2}", opprId, row.GetValueAsString("Name"), row.GetValueAsString("CardName"));
                    list.Add(new SearchResultLine(string.Empty, opprString, "97", opprId));
                    counter++;
                }

                foreach (SearchResultLine resultLine in list)
                {
                    resultLine.TypeString = $"{salesOpportunityName} ({counter})";
                }
                result.AddRange(list);
            }
            finally
            {
                dataLayerReader.Close();
            }
        }

        /// <summary>
        /// Searches OITM by code, name, barcode, foreign name and supplier catalogue number, plus
        /// OITM UDFs. The text is ItemCode - ItemName and the item code is the key.
        /// </summary>
        private void AddItemsTo(List<SearchResultLine> result)
        {
            var itemTables = new List<string> { "T0.ItemCode", "T0.ItemName", "T0.CodeBars", "T0.FrgnName", "T0.SuppCatNum" };
            itemTables.AddRange(GetSearchableFieldsFromUdf("OITM", "T0"));
            var matchCondition = GetMatchCondition(itemTables);

            // Compose the query
            var query = new StringBuilder();
            query.AppendFormat("SELECT DISTINCT TOP {0} ", ConfigurationController.GetConfiguration().SearchResultLimit);
            query.AppendFormat("T0.ItemCode, ");
            query.AppendFormat("T0.ItemName ");
            query.AppendFormat("FROM OITM T0 ");
            query.AppendFormat("WHERE ({0}) ", matchCondition);
            if (_searchOptions.OnlyMyData)
            {
                query.AppendFormat(UserCondition());
            }
			if (!_searchOptions.AlsoClosedData)
            {
                // Without AlsoClosedData the frozen/valid filter is added: HANA connections get
                // the flag-only variant and others the GETDATE-based one.
                query.AppendFormat(Addon.IsHanaConnection?FrozenAndValidConditionHana():FrozenAndValidCondition());
            }
            var dataLayerCommand = new DataLayerCommand(query.ToString());
            dataLayerCommand.AddParameter("@SearchString", _searchString);

            // Execute the query and add the result to the result collection
            IDataLayerReader dataLayerReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(dataLayerCommand);
            try
            {
                List<SearchResultLine> list = new List<SearchResultLine>();
                var counter = 0;
                foreach (IDataLayerReaderRow row in dataLayerReader.Rows)
                {
                    var itemCode = row.GetValueAsString("ItemCode");
                    var itemString = string.Format("{0} - {1}", itemCode, row.GetValueAsString("ItemName"));
                    list.Add(new SearchResultLine(string.Empty, itemString, "4", itemCode));
                    counter++;
                }

                var itemsName = SearchCustomizationController.Instance.GetGroupNamePredefined(SearchType.Items);
				
                foreach (SearchResultLine resultLine in list)
                {
					resultLine.TypeString = $"{itemsName} ({counter})";
                }
				result.AddRange(list);
            }
            finally
            {
                dataLayerReader.Close();
            }
        }

        /// <summary>
        /// Searches OCRD together with contacts (OCPR), addresses (CRD1) and the sales employee
        /// (OSLP), including UDFs of the first three tables. A partner with several contacts or
        /// addresses produces several joined rows, which SELECT DISTINCT on CardCode and CardName
        /// collapses into one hit.
        /// </summary>
        private void AddBusinessPartnersTo(List<SearchResultLine> result)
        {            
            var bpTables = new List<string> { "T0.CardCode",
                                              "T0.CardName",
                                              "T0.CardFName",
                                              "T0.Phone1",
                                              "T0.Phone2",
                                              "T0.Cellular",
                                              "T0.E_Mail",
                                              "T0.Fax",
                                              "T0.IntrntSite",
                                              "T0.LicTradNum",
                                              "T0.Free_Text",
                                              "T1.Name",
                                              "T1.Tel1",
                                              "T1.Tel2",
                                              "T1.Cellolar",
                                              "T1.E_MailL",
                                              "T1.Fax",
                                              "T1.Notes1",
                                              "T1.Notes2",
                                              "T2.Address",
                                              "T2.Street",
                                              "T2.Block",
                                              "T2.ZipCode",
                                              "T2.City",
                                              "T2.County",
                                              "T2.State",
                                              "T2.Country",
                                              "T3.SlpName" };
            bpTables.AddRange(GetSearchableFieldsFromUdf("OCRD", "T0"));
            bpTables.AddRange(GetSearchableFieldsFromUdf("OCPR", "T1"));
            bpTables.AddRange(GetSearchableFieldsFromUdf("CRD1", "T2"));
            var matchCondition = GetMatchCondition(bpTables);

            // Compose the query
            var query = new StringBuilder();
            query.AppendFormat("SELECT DISTINCT TOP {0} ", ConfigurationController.GetConfiguration().SearchResultLimit);
            query.AppendFormat(" T0.CardCode, ");
            query.AppendFormat(" T0.CardName ");
            query.AppendFormat(" FROM OCRD T0 ");
            query.AppendFormat(" LEFT JOIN OCPR T1 ON T0.CardCode = T1.CardCode ");
            query.AppendFormat(" LEFT JOIN CRD1 T2 ON T0.CardCode = T2.CardCode ");
            query.AppendFormat(" LEFT JOIN OSLP T3 ON T0.SlpCode = T3.SlpCode ");
            query.AppendFormat(" WHERE ({0}) ", matchCondition);
            if (_searchOptions.OnlyMyData)
            {
                query.AppendFormat(UserCondition());
            }
			if (!_searchOptions.AlsoClosedData)
            {
                // Same frozen/valid filter as for items, applied to OCRD through the T0 alias.
                query.AppendFormat(Addon.IsHanaConnection?FrozenAndValidConditionHana():FrozenAndValidCondition());
            }
            var dataLayerCommand = new DataLayerCommand(query.ToString());
            dataLayerCommand.AddParameter("@SearchString", _searchString);

            // Execute the query and add the result to the result collection
            IDataLayerReader dataLayerReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(dataLayerCommand);
            try
            {
                List<SearchResultLine> list = new List<SearchResultLine>();
                var counter = 0;
                foreach (IDataLayerReaderRow row in dataLayerReader.Rows)
                {
                    var cardCode = row.GetValueAsString("CardCode");
                    var bpString = string.Format("{0} - {1}", cardCode, row.GetValueAsString("CardName"));
                    // The card code is both the start of the text and the key.
                    list.Add(new SearchResultLine(string.Empty, bpString, "2", cardCode));
                    counter++;
                }

				var bpName = SearchCustomizationController.Instance.GetGroupNamePredefined(SearchType.BusinessPartners);
				
                foreach (SearchResultLine resultLine in list)
                {
					resultLine.TypeString = $"{bpName} ({counter})";
                }
                result.AddRange(list);
            }
            finally
            {
                dataLayerReader.Close();
            }
        }

        private static string GetMatchCondition(IList<string> columns)
        {
            if (columns == null)
            {
                throw new ArgumentNullException("columns");
            }
            if (columns.Count < 1)
            {
                throw new ArgumentException("columns.Count < 1", "columns");
            }

            // The capacity is only a first guess of 12 characters per column; StringBuilder grows
            // as needed.
            var sb = new StringBuilder(columns.Count * 12);
            if (Addon.IsHanaConnection)
            {
                for (var i = 0; i < columns.Count; i++)
                {
                    // The separator goes before every column but the first, so n columns give n-1
                    // ORs.
                    if (i > 0) { sb.Append(" OR "); }
                    sb.Append("UPPER(" + columns[i] + ")");
                    // The % wildcards are joined to the parameter with +, so the term may appear
                    // anywhere in the column text.
                    sb.Append(" LIKE '%'+UPPER(@SearchString)+'%'");
                }
            }
            else
            {
                for (var i = 0; i < columns.Count; i++)
                {
                    if (i > 0) { sb.Append(" OR "); }
                    sb.Append(columns[i]);
                    sb.Append(" LIKE '%'+@SearchString+'%'");
                }
            }
            return sb.ToString();
        }
        
        /// <summary>
        /// Keeps rows that are usable today. The frozen group passes when frozenFor is not 'Y', or
        /// when today lies outside frozenFrom..frozenTo, or the window has no start and its end is
        /// past, or has no end and its start is still ahead. The valid group passes when validFor
        /// is not 'Y', or when today lies in validFrom..validTo, both bounds are empty, or the
        /// single bound given is met.
        /// </summary>
        private static string FrozenAndValidCondition()
        {
            return "AND (T0.frozenFor <> 'Y' OR (T0.frozenFor = 'Y' AND ((GETDATE() NOT BETWEEN T0.frozenFrom AND T0.frozenTo) OR (T0.frozenFrom IS NULL AND T0.frozenTo < GETDATE()) OR (T0.frozenTo IS NULL AND T0.frozenFrom > GETDATE())))) " +
                                     "AND (T0.validFor <> 'Y' OR (T0.validFor = 'Y' AND ((GETDATE() BETWEEN T0.validFrom AND T0.validTo) OR (T0.validFrom IS NULL AND T0.validTo IS NULL) OR (T0.validFrom IS NULL AND T0.validTo >= GETDATE()) OR (T0.validTo IS NULL AND T0.validFrom <= GETDATE())))) ";
        }

		/// <summary>
		/// HANA variant with no date windows: a row passes only when frozenFor is not 'Y' and
		/// validFor is 'Y'.
		/// </summary>
		private static string FrozenAndValidConditionHana()
		{
			return "AND (T0.frozenFor <> 'Y' AND T0.validFor = 'Y') ";
		}
		
        /// <summary>
        /// Restricts results to rows whose T0.UserSign equals the current user's internal key,
        /// written into the text as a quoted literal; every caller aliases its main table as T0.
        /// </summary>
        private static string UserCondition()
        {
            return $"AND (T0.UserSign = '{UserInformation.CurrentUser.InternalKey}') ";
        }

        /// <summary>
        /// Turns the cached UDFs of one table into qualified column names for GetMatchCondition.
        /// Table names are compared ignoring case, only Alpha, Integer, Numeric and Text types are
        /// kept, and each alias gets the U_ prefix: alias Region on OCRD with prefix T0 gives
        /// T0.U_Region. A table without such fields yields an empty list.
        /// </summary>
        private static IEnumerable<string> GetSearchableFieldsFromUdf(string table, string tablePrefix)
        {
            if (_cachedAllUdfs == null)
            {
                // Loaded on first use; if loading throws, the cache stays null and the next call
                // tries again.
                _cachedAllUdfs = GetAllUdfsFromTables();
            }

            return _cachedAllUdfs
                .Where(x => x.Table.ToUpperInvariant() == table.ToUpperInvariant())
                .Where(udf => udf.UdfType == UdfType.Alpha || udf.UdfType == UdfType.Integer || udf.UdfType == UdfType.Numeric || udf.UdfType == UdfType.Text)
                .Select(udf => $"{tablePrefix}.U_{udf.Alias}").ToList();
        }

        /// <summary>
        /// Reads every CUFD row into a SearchUdf without filtering; GetSearchableFieldsFromUdf
        /// filters by table and type. The reader is closed even if reading a row fails.
        /// </summary>
        private static List<SearchUdf> GetAllUdfsFromTables()
        {
            List<SearchUdf> result = new List<SearchUdf>();
            const string query = "SELECT TableID, AliasID, TypeID, EditType FROM CUFD";
            var reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(query);
            try
            {
                foreach (IDataLayerReaderRow readerRow in reader.Rows)
                {
                    result.Add(new SearchUdf(readerRow.GetValueAsString("TableID"),
                       readerRow.GetValueAsString("AliasID"),
                       readerRow.GetValueAsString("TypeID"),
                       readerRow.GetValueAsString("EditType")));
                }
            }
            finally
            {
                reader.Close();
            }
            return result;
        }        
    }
}
