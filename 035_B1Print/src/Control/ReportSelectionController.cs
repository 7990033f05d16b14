/*
 * Stores and resolves which report configuration is used to print a business partner's forms. Rows
 * in [@BOY_85_BP_SEL] tie a form type to a report, keyed by partner code, group, language, a
 * property flag or a UDF value. Rows in [@BOY_85_BP_SELORDER] rank those selection kinds, and that
 * ranking is cached in a static list. GetReportConfigurationFromBpAndFormType fetches every
 * selection row matching the partner and form, then walks the cached ranking and returns the first
 * configuration it finds. The update methods replace rows inside a SboDataTransactions
 * transaction; UpdateSelectionOrder reloads the cache after committing. The remaining helpers
 * build SQL, look up the partner's category filter and build key/label dictionaries of valid
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Elderix.Utilities;
using SBO.DataAccess;
using B1Print.Model;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;
using UdfHelper = SBO.Businesslogic.UdfHelper;
using SboDataTransactions = SBO.DI.Transactions;
using SboUserTable = SBO.DI.B1UserTable;
using SboBoRecordset = SBO.DI.B1Recordset;

namespace B1Print.Control
{
    /// <summary>
    /// Stateless apart from the cached selection order, so every method can be called on its own.
    /// The exception is anything that reads the ranking, which sees whatever list was loaded first.
    /// </summary>
    public static class ReportSelectionController
    {
        /// <summary>
        /// Holds the selection order sorted by U_BOY_ORDER ascending, or null until first loaded.
        /// It is shared by every caller, and the same list instance is handed out each time, so
        /// changing the returned list changes the cache.
        /// </summary>
        private static List<ReportSelectionOrderElement> _cachedSelectionOrder;

        #region Public Function

        /// <summary>
        /// Loads lazily: the first call queries the database and later calls return the same list.
        /// It is only reloaded through RefreshCachedSelectionOrder, which UpdateSelectionOrder
        /// calls after a successful commit.
        /// </summary>
        public static List<ReportSelectionOrderElement> GetSelectionOrder()
        {
            // A loaded but empty list is not null, so an empty order table is cached as empty and
            // not queried again.
            if (_cachedSelectionOrder == null)
            {
                _cachedSelectionOrder = GetSelectionOrderFromDatabase();
            }

            return _cachedSelectionOrder;
        }

        /// <summary>
        /// Replaces the cached list with a fresh read. Lists handed out earlier keep their old
        /// contents, because a new list is assigned rather than the old one being changed.
        /// </summary>
        public static void RefreshCachedSelectionOrder()
        {
            _cachedSelectionOrder = GetSelectionOrderFromDatabase();
        }

        public static string GetReportSelectionDefinitionsSqlFromSelectionTypeAndValue(SelectionType selectionType, object selectionValue, CategoryDisplayFilter categoryDisplayFilter)
        {
            string selectionCondition;

            // The chosen condition is appended to the JOIN's ON clause, not to a WHERE. It
            // therefore narrows which selection rows attach to a form type, while every form type
            // still appears in the result.
            switch (selectionType)
            {
                case SelectionType.BusinessPartnerCode:
                    // Text values are inlined as quoted literals, so embedded single quotes are
                    // doubled by EscapeSqlValue.
                    selectionCondition = @" AND T1.U_BOY_BP = '" + EscapeSqlValue(selectionValue) + "' ";
                    break;
                case SelectionType.Language:
                    // Convert.ToInt32 turns the value into a bare number, and it throws if the
                    // value cannot be converted, for example a non-numeric string.
                    selectionCondition = @" AND T1.U_BOY_LANG = " + Convert.ToInt32(selectionValue) + " ";
                    break;
                case SelectionType.BusinessPartnerGroup:
                    selectionCondition = @" AND T1.U_BOY_GROUP = " + Convert.ToInt32(selectionValue) + " ";
                    break;
                case SelectionType.UdfUid01:
                case SelectionType.UdfUid02:
                case SelectionType.UdfUid03:
                case SelectionType.UdfUid04:
                case SelectionType.UdfUid05:
                case SelectionType.UdfUid06:
                case SelectionType.UdfUid07:
                case SelectionType.UdfUid08:
                case SelectionType.UdfUid09:
                case SelectionType.UdfUid10:
                    // All ten UDF types compare against the same U_BOY_UDF_VAL column. The
                    // U_BOY_TYPE condition in the ON clause is what tells them apart.
                    selectionCondition = @" AND T1.U_BOY_UDF_VAL = '" + EscapeSqlValue(selectionValue) + "' ";
                    break;
                case SelectionType.Property01:
                case SelectionType.Property02:
                case SelectionType.Property03:
                case SelectionType.Property04:
                case SelectionType.Property05:
                case SelectionType.Property06:
                case SelectionType.Property07:
                case SelectionType.Property08:
                case SelectionType.Property09:
                case SelectionType.Property10:
                case SelectionType.Property11:
                case SelectionType.Property12:
                case SelectionType.Property13:
                case SelectionType.Property14:
                case SelectionType.Property15:
                case SelectionType.Property16:
                case SelectionType.Property17:
                case SelectionType.Property18:
                case SelectionType.Property19:
                case SelectionType.Property20:
                case SelectionType.Property21:
                case SelectionType.Property22:
                case SelectionType.Property23:
                case SelectionType.Property24:
                case SelectionType.Property25:
                case SelectionType.Property26:
                case SelectionType.Property27:
                case SelectionType.Property28:
                case SelectionType.Property29:
                case SelectionType.Property30:
                case SelectionType.Property31:
                case SelectionType.Property32:
                case SelectionType.Property33:
                case SelectionType.Property34:
                case SelectionType.Property35:
                case SelectionType.Property36:
                case SelectionType.Property37:
                case SelectionType.Property38:
                case SelectionType.Property39:
                case SelectionType.Property40:
                case SelectionType.Property41:
                case SelectionType.Property42:
                case SelectionType.Property43:
                case SelectionType.Property44:
                case SelectionType.Property45:
                case SelectionType.Property46:
                case SelectionType.Property47:
                case SelectionType.Property48:
                case SelectionType.Property49:
                case SelectionType.Property50:
                case SelectionType.Property51:
                case SelectionType.Property52:
                case SelectionType.Property53:
                case SelectionType.Property54:
                case SelectionType.Property55:
                case SelectionType.Property56:
                case SelectionType.Property57:
                case SelectionType.Property58:
                case SelectionType.Property59:
                case SelectionType.Property60:
                case SelectionType.Property61:
                case SelectionType.Property62:
                case SelectionType.Property63:
                case SelectionType.Property64:
                    // All sixty-four property types share U_BOY_PROP_VAL, and the selection type
                    // number separates them, just as it does for the UDF types.
                    selectionCondition = @" AND T1.U_BOY_PROP_VAL = '" + EscapeSqlValue(selectionValue) + "' ";
                    break;
                default:
                    // NotDefined and any other unlisted value are rejected here, before any SQL is
                    // built.
                    throw new ArgumentOutOfRangeException("selectionType");
            }

            string categoryFilterCondition;
            // The category filter is the only WHERE in the query. It must come after
            // selectionCondition, because the WHERE ends the ON clause that selectionCondition
            // extends.
            switch (categoryDisplayFilter)
            {
                case CategoryDisplayFilter.ShowAll:
                    categoryFilterCondition = string.Empty;
                    break;
                case CategoryDisplayFilter.ExcludeSales:
                    // ShowAll adds nothing, so the ON clause runs straight into the ORDER BY.
                    categoryFilterCondition = "WHERE T0.U_BOY_CAT<>'SALES'";
                    break;
                case CategoryDisplayFilter.ExcludePurchase:
                    categoryFilterCondition = "WHERE T0.U_BOY_CAT<>'PURCHASE'";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("categoryDisplayFilter");
            }

            // Builds the query piece by piece; each appended fragment ends in a space so that the
            // next one can follow directly.
            StringBuilder sb = new StringBuilder();
            sb.Append(@"SELECT ");
            sb.Append(@"T0.U_BOY_CAT, ");
            sb.Append(@"T0.U_BOY_FORMTYPE, ");
            // Casting to VARCHAR(8) returns the report key as text.
            sb.Append(@"CAST(T1.U_BOY_REPORT AS VARCHAR(8)) AS REPORT_CODE, ");
            // The three correlated subqueries each look up one column of the assigned report in
            // [@BOY_85_REP_CONFIG] by DocEntry. When no selection row joined, T1.U_BOY_REPORT is
            // null and the subqueries return null.
            sb.Append(@"(SELECT U_BOY_DESC FROM [@BOY_85_REP_CONFIG] WHERE DocEntry = T1.U_BOY_REPORT) AS REPORT_DESCRIPTION, ");
            sb.Append(@"(SELECT U_BOY_DEFAULT FROM [@BOY_85_REP_CONFIG] WHERE DocEntry = T1.U_BOY_REPORT) AS REPORT_DEFAULT, ");
            sb.Append(@"(SELECT U_BOY_ACTIVE FROM [@BOY_85_REP_CONFIG] WHERE DocEntry = T1.U_BOY_REPORT) AS REPORT_ACTIVE ");
            sb.Append(@"FROM ");
            sb.Append(@"[@BOY_85_REP_TYPE] T0 ");
            // The selection type number is inlined after U_BOY_TYPE with no trailing space;
            // selectionCondition begins with a space, so the two join cleanly.
            sb.Append(@"LEFT JOIN [@BOY_85_BP_SEL] T1 ON T0.U_BOY_FORMTYPE = T1.U_BOY_FORM AND T1.U_BOY_TYPE = " + Convert.ToInt32(selectionType));
            sb.Append(selectionCondition);
            sb.Append(categoryFilterCondition);
            // Rows are sorted by category, then by form type, so forms of one category come out
            // grouped together.
            sb.Append(@" ORDER BY T0.U_BOY_CAT, T0.U_BOY_FORMTYPE ");

            return sb.ToString();

        }

        /// <summary>
        /// Makes sure at least one ranking row exists, so that the selection order never starts
        /// empty.
        /// </summary>
        public static void CreateDefaultSelectionOrder()
        {
            // Create a default record if there is no records defined for the selection order.
            if (DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(string.Format(@"SELECT COUNT(*) FROM [@{0}]", "BOY_85_BP_SELORDER")) == 0)
            {
                // The default entry ranks selection by partner code at order 0 and has no UDF,
                // which AddSelectionOrder stores as an empty string. The cache is not touched
                // here, so a list already cached by GetSelectionOrder keeps its old contents until
                // RefreshCachedSelectionOrder runs.
                AddSelectionOrder(new ReportSelectionOrderElement(0, SelectionType.BusinessPartnerCode, null));
            }
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Writes one order row. This runs inside the caller's transaction, so it must not start or
        /// commit one itself. Returns false when the row could not be added.
        /// </summary>
        private static bool AddSelectionOrder(ReportSelectionOrderElement reportSelectionOrderElement)
        {
            // Creates a new row object for each call, so no values carry over from an earlier row.
            SboUserTable orderElement = new SboUserTable("BOY_85_BP_SELORDER");
            orderElement["U_BOY_ORDER"].ValueAsInteger = reportSelectionOrderElement.Order;
            orderElement["U_BOY_TYPE"].ValueAsInteger = Convert.ToInt32(reportSelectionOrderElement.SelectionType);
            // A null UdfUid is written as an empty string; that is what non-UDF entries such as
            // the default one carry.
            if (reportSelectionOrderElement.UdfUid != null)
            {
                orderElement["U_BOY_UDF_UID"].ValueAsString = reportSelectionOrderElement.UdfUid;
            }
            else
            {
                orderElement["U_BOY_UDF_UID"].ValueAsString = string.Empty;
            }

            // The result is passed back to the caller rather than throwing. UpdateSelectionOrder
            // turns false into an exception, and CreateDefaultSelectionOrder ignores it.
            bool added = orderElement.AddWithAutoCode(true);


            // Ensure to clean up memory in value is disposed.
            GC.Collect();

            return added;
        }

        /// <summary>
        /// Reads every ranking row in ascending U_BOY_ORDER order. The position in the returned
        /// list is the priority: index 0 is tried first by FindHighestOrderedConfigurationToUse.
        /// </summary>
        private static List<ReportSelectionOrderElement> GetSelectionOrderFromDatabase()
        {
            var selectionOrderElements = new List<ReportSelectionOrderElement>();

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(@"SELECT ");
            sb.AppendFormat(@"U_{0}, ", "BOY_TYPE");
            sb.AppendFormat(@"U_{0}, ", "BOY_UDF_UID");
            sb.AppendFormat(@"U_{0} ", "BOY_ORDER");
            sb.AppendFormat(@"FROM [@{0}] ", "BOY_85_BP_SELORDER");
            // Rows with equal U_BOY_ORDER values come back in whatever order the database returns,
            // so their relative priority is not fixed.
            sb.AppendFormat(@"ORDER BY U_{0}", "BOY_ORDER");

            IDataLayerReader recordset = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sb.ToString());
            try
            {
                // The reader is closed in the finally block, even when reading a row throws.
                foreach (IDataLayerReaderRow row in recordset.Rows)
                {
                    // The stored integer is cast to SelectionType without a range check. A number
                    // with no matching member passes through here, but it later throws in
                    // GetDescriptionFromSelectionType.
                    SelectionType selectionType = (SelectionType)row.GetValueAsInteger("U_BOY_TYPE");
                    string udfUid = row.GetValueAsString("U_BOY_UDF_UID");
                    int order = row.GetValueAsInteger("U_BOY_ORDER");

                    selectionOrderElements.Add(new ReportSelectionOrderElement(order, selectionType, udfUid));
                }
            }
            finally
            {
                recordset.Close();
            }

            return selectionOrderElements;
        }

        /// <summary>
        /// Builds key/label pairs for the selection kinds in the current ranking, keyed by the type
        /// number as text. The entries are added in ranking order.
        /// </summary>
        public static Dictionary<string, string> GetActiveSelectionTypesAsValidValues()
        {
            // ToDictionary throws if the ranking holds the same selection type twice. Each UDF
            // entry runs one extra query through GetUdfDescription to fetch its label.
            return GetSelectionOrder().ToDictionary(orderElement => Convert.ToInt32(orderElement.SelectionType).ToString(), orderElement => GetDescriptionFromSelectionType(orderElement.SelectionType, orderElement.UdfUid));
        }

        /// <summary>
        /// Builds key/label pairs for every selection type, whether or not it is ranked. NotDefined
        /// gets an empty label, and the keys are the type numbers as text.
        /// </summary>
        public static Dictionary<string, string> GetAllTypesAsValidValues()
        {
            string propertyTranslation = SboTranslation.Property;

            // Property labels are the translated word followed directly by the number, for example
            // the translation plus 7 for Property07. UDF labels put a space before the number. If
            // two entries share a type number, the collection initializer throws an
            // ArgumentException.
            return new Dictionary<string, string>
                {
                    {Convert.ToInt32(SelectionType.NotDefined).ToString(), String.Empty},
                    {Convert.ToInt32(SelectionType.BusinessPartnerCode).ToString(), SboTranslation.BusinessPartnerCode},
                    {Convert.ToInt32(SelectionType.BusinessPartnerGroup).ToString(), SboTranslation.BusinessPartnerGroup},
                    {Convert.ToInt32(SelectionType.Language).ToString(), SboTranslation.Language},
                    {Convert.ToInt32(SelectionType.UdfUid01).ToString(), SboTranslation.Udf + " " + 1},
                    {Convert.ToInt32(SelectionType.UdfUid02).ToString(), SboTranslation.Udf + " " + 2},
                    {Convert.ToInt32(SelectionType.UdfUid03).ToString(), SboTranslation.Udf + " " + 3},
                    {Convert.ToInt32(SelectionType.UdfUid04).ToString(), SboTranslation.Udf + " " + 4},
                    {Convert.ToInt32(SelectionType.UdfUid05).ToString(), SboTranslation.Udf + " " + 5},
                    {Convert.ToInt32(SelectionType.UdfUid06).ToString(), SboTranslation.Udf + " " + 6},
                    {Convert.ToInt32(SelectionType.UdfUid07).ToString(), SboTranslation.Udf + " " + 7},
                    {Convert.ToInt32(SelectionType.UdfUid08).ToString(), SboTranslation.Udf + " " + 8},
                    {Convert.ToInt32(SelectionType.UdfUid09).ToString(), SboTranslation.Udf + " " + 9},
                    {Convert.ToInt32(SelectionType.UdfUid10).ToString(), SboTranslation.Udf + " " + 10},
                    {Convert.ToInt32(SelectionType.Property01).ToString(), propertyTranslation + 1},
                    {Convert.ToInt32(SelectionType.Property02).ToString(), propertyTranslation + 2},
                    {Convert.ToInt32(SelectionType.Property03).ToString(), propertyTranslation + 3},
                    {Convert.ToInt32(SelectionType.Property04).ToString(), propertyTranslation + 4},
                    {Convert.ToInt32(SelectionType.Property05).ToString(), propertyTranslation + 5},
                    {Convert.ToInt32(SelectionType.Property06).ToString(), propertyTranslation + 6},
                    {Convert.ToInt32(SelectionType.Property07).ToString(), propertyTranslation + 7},
                    {Convert.ToInt32(SelectionType.Property08).ToString(), propertyTranslation + 8},
                    {Convert.ToInt32(SelectionType.Property09).ToString(), propertyTranslation + 9},
                    {Convert.ToInt32(SelectionType.Property10).ToString(), propertyTranslation + 10},
                    {Convert.ToInt32(SelectionType.Property11).ToString(), propertyTranslation + 11},
                    {Convert.ToInt32(SelectionType.Property12).ToString(), propertyTranslation + 12},
                    {Convert.ToInt32(SelectionType.Property13).ToString(), propertyTranslation + 13},
                    {Convert.ToInt32(SelectionType.Property14).ToString(), propertyTranslation + 14},
                    {Convert.ToInt32(SelectionType.Property15).ToString(), propertyTranslation + 15},
                    {Convert.ToInt32(SelectionType.Property16).ToString(), propertyTranslation + 16},
                    {Convert.ToInt32(SelectionType.Property17).ToString(), propertyTranslation + 17},
                    {Convert.ToInt32(SelectionType.Property18).ToString(), propertyTranslation + 18},
                    {Convert.ToInt32(SelectionType.Property19).ToString(), propertyTranslation + 19},
                    {Convert.ToInt32(SelectionType.Property20).ToString(), propertyTranslation + 20},
                    {Convert.ToInt32(SelectionType.Property21).ToString(), propertyTranslation + 21},
                    {Convert.ToInt32(SelectionType.Property22).ToString(), propertyTranslation + 22},
                    {Convert.ToInt32(SelectionType.Property23).ToString(), propertyTranslation + 23},
                    {Convert.ToInt32(SelectionType.Property24).ToString(), propertyTranslation + 24},
                    {Convert.ToInt32(SelectionType.Property25).ToString(), propertyTranslation + 25},
                    {Convert.ToInt32(SelectionType.Property26).ToString(), propertyTranslation + 26},
                    {Convert.ToInt32(SelectionType.Property27).ToString(), propertyTranslation + 27},
                    {Convert.ToInt32(SelectionType.Property28).ToString(), propertyTranslation + 28},
                    {Convert.ToInt32(SelectionType.Property29).ToString(), propertyTranslation + 29},
                    {Convert.ToInt32(SelectionType.Property30).ToString(), propertyTranslation + 30},
                    {Convert.ToInt32(SelectionType.Property31).ToString(), propertyTranslation + 31},
                    {Convert.ToInt32(SelectionType.Property32).ToString(), propertyTranslation + 32},
                    {Convert.ToInt32(SelectionType.Property33).ToString(), propertyTranslation + 33},
                    {Convert.ToInt32(SelectionType.Property34).ToString(), propertyTranslation + 34},
                    {Convert.ToInt32(SelectionType.Property35).ToString(), propertyTranslation + 35},
                    {Convert.ToInt32(SelectionType.Property36).ToString(), propertyTranslation + 36},
                    {Convert.ToInt32(SelectionType.Property37).ToString(), propertyTranslation + 37},
                    {Convert.ToInt32(SelectionType.Property38).ToString(), propertyTranslation + 38},
                    {Convert.ToInt32(SelectionType.Property39).ToString(), propertyTranslation + 39},
                    {Convert.ToInt32(SelectionType.Property40).ToString(), propertyTranslation + 40},
                    {Convert.ToInt32(SelectionType.Property41).ToString(), propertyTranslation + 41},
                    {Convert.ToInt32(SelectionType.Property42).ToString(), propertyTranslation + 42},
                    {Convert.ToInt32(SelectionType.Property43).ToString(), propertyTranslation + 43},
                    {Convert.ToInt32(SelectionType.Property44).ToString(), propertyTranslation + 44},
                    {Convert.ToInt32(SelectionType.Property45).ToString(), propertyTranslation + 45},
                    {Convert.ToInt32(SelectionType.Property46).ToString(), propertyTranslation + 46},
                    {Convert.ToInt32(SelectionType.Property47).ToString(), propertyTranslation + 47},
                    {Convert.ToInt32(SelectionType.Property48).ToString(), propertyTranslation + 48},
                    {Convert.ToInt32(SelectionType.Property49).ToString(), propertyTranslation + 49},
                    {Convert.ToInt32(SelectionType.Property50).ToString(), propertyTranslation + 50},
                    {Convert.ToInt32(SelectionType.Property51).ToString(), propertyTranslation + 51},
                    {Convert.ToInt32(SelectionType.Property52).ToString(), propertyTranslation + 52},
                    {Convert.ToInt32(SelectionType.Property53).ToString(), propertyTranslation + 53},
                    {Convert.ToInt32(SelectionType.Property54).ToString(), propertyTranslation + 54},
                    {Convert.ToInt32(SelectionType.Property55).ToString(), propertyTranslation + 55},
                    {Convert.ToInt32(SelectionType.Property56).ToString(), propertyTranslation + 56},
                    {Convert.ToInt32(SelectionType.Property57).ToString(), propertyTranslation + 57},
                    {Convert.ToInt32(SelectionType.Property58).ToString(), propertyTranslation + 58},
                    {Convert.ToInt32(SelectionType.Property59).ToString(), propertyTranslation + 59},
                    {Convert.ToInt32(SelectionType.Property60).ToString(), propertyTranslation + 60},
                    {Convert.ToInt32(SelectionType.Property61).ToString(), propertyTranslation + 61},
                    {Convert.ToInt32(SelectionType.Property62).ToString(), propertyTranslation + 62},
                    {Convert.ToInt32(SelectionType.Property63).ToString(), propertyTranslation + 63},
                    {Convert.ToInt32(SelectionType.Property64).ToString(), propertyTranslation + 64}
                };
        }

        /// <summary>
        /// Produces the display label for one ranked selection kind. UDF kinds include the field
        /// description, looked up from udfUid.
        /// </summary>
        private static string GetDescriptionFromSelectionType(SelectionType type, string udfUid)
        {
            string returnValue;
            switch (type)
            {
                case SelectionType.BusinessPartnerCode:
                    returnValue = SboTranslation.BusinessPartnerCode;
                    break;
                case SelectionType.Language:
                    returnValue = SboTranslation.Language;
                    break;
                case SelectionType.BusinessPartnerGroup:
                    returnValue = SboTranslation.BusinessPartnerGroup;
                    break;
                case SelectionType.UdfUid01:
                case SelectionType.UdfUid02:
                case SelectionType.UdfUid03:
                case SelectionType.UdfUid04:
                case SelectionType.UdfUid05:
                case SelectionType.UdfUid06:
                case SelectionType.UdfUid07:
                case SelectionType.UdfUid08:
                case SelectionType.UdfUid09:
                case SelectionType.UdfUid10:
                    // The UDF label is the translated word followed by the field's description in
                    // parentheses. An unknown or short udfUid gives empty parentheses, because
                    // GetUdfDescription returns an empty string in that case.
                    returnValue = SboTranslation.Udf + " (" + GetUdfDescription(udfUid) + ")";
                    break;
                case SelectionType.Property01:
                case SelectionType.Property02:
                case SelectionType.Property03:
                case SelectionType.Property04:
                case SelectionType.Property05:
                case SelectionType.Property06:
                case SelectionType.Property07:
                case SelectionType.Property08:
                case SelectionType.Property09:
                case SelectionType.Property10:
                case SelectionType.Property11:
                case SelectionType.Property12:
                case SelectionType.Property13:
                case SelectionType.Property14:
                case SelectionType.Property15:
                case SelectionType.Property16:
                case SelectionType.Property17:
                case SelectionType.Property18:
                case SelectionType.Property19:
                case SelectionType.Property20:
                case SelectionType.Property21:
                case SelectionType.Property22:
                case SelectionType.Property23:
                case SelectionType.Property24:
                case SelectionType.Property25:
                case SelectionType.Property26:
                case SelectionType.Property27:
                case SelectionType.Property28:
                case SelectionType.Property29:
                case SelectionType.Property30:
                case SelectionType.Property31:
                case SelectionType.Property32:
                case SelectionType.Property33:
                case SelectionType.Property34:
                case SelectionType.Property35:
                case SelectionType.Property36:
                case SelectionType.Property37:
                case SelectionType.Property38:
                case SelectionType.Property39:
                case SelectionType.Property40:
                case SelectionType.Property41:
                case SelectionType.Property42:
                case SelectionType.Property43:
                case SelectionType.Property44:
                case SelectionType.Property45:
                case SelectionType.Property46:
                case SelectionType.Property47:
                case SelectionType.Property48:
                case SelectionType.Property49:
                case SelectionType.Property50:
                case SelectionType.Property51:
                case SelectionType.Property52:
                case SelectionType.Property53:
                case SelectionType.Property54:
                case SelectionType.Property55:
                case SelectionType.Property56:
                case SelectionType.Property57:
                case SelectionType.Property58:
                case SelectionType.Property59:
                case SelectionType.Property60:
                case SelectionType.Property61:
                case SelectionType.Property62:
                case SelectionType.Property63:
                case SelectionType.Property64:
                    // The label number is the enum's integer value, not the member's position in
                    // the list.
                    returnValue = SboTranslation.Property + " " + Convert.ToInt32(type);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("type");
            }

            return returnValue;
        }

        /// <summary>
        /// Looks up a UDF's description from CUFD. The first two characters of udfUid are removed
        /// first, which reverses the 'U_' prefix that GetValidBusinessPartnerUdfs adds. Example:
        /// "U_Region" looks up AliasID "Region".
        /// </summary>
        private static string GetUdfDescription(string udfUid)
        {
            string retval = string.Empty;

            // Values of null, empty or at most two characters would leave no alias to look up, so
            // they skip the query and give an empty string.
            if (!string.IsNullOrEmpty(udfUid) && udfUid.Length > 2)
            {
                retval = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(@"SELECT Descr FROM CUFD WHERE TableID = 'OCRD' AND AliasID = '" + EscapeSqlValue(udfUid.Substring(2)) + "'");
            }

            return retval;
        }

        /// <summary>
        /// Doubles every single quote so that the value can sit inside a quoted SQL literal.
        /// Example: O'Neil becomes O''Neil. The value is converted with Convert.ToString first, so
        /// numbers and other objects are accepted.
        /// </summary>
        private static string EscapeSqlValue(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Wraps a column name in square brackets and doubles any closing bracket inside it.
        /// Example: U_A]B becomes [U_A]]B]; null becomes []. The UDF column names in the join
        /// queries and in GetUdfAsValidValues pass through this.
        /// </summary>
        private static string QuoteSqlIdentifier(string identifier)
        {
            return "[" + (identifier ?? string.Empty).Replace("]", "]]") + "]";
        }



        /// <summary>
        /// Resolves the report configuration for one partner and form type. It reads the cached
        /// ranking, fetches every selection row that matches, and returns the match whose selection
        /// kind ranks highest. It returns null when nothing matches.
        /// </summary>
        public static ReportConfiguration GetReportConfigurationFromBpAndFormType(string businessPartnerCode, string formType, ReportConfigurationCollection allConfigurations)
        {
            var selectionOrder = GetSelectionOrder();

            var possibleSelections = GetPossibleSelections(businessPartnerCode, formType, selectionOrder);

            // The same ranking list is passed to both steps. It decides which UDF columns the
            // query compares and the order in which matches are tried.
            return FindHighestOrderedConfigurationToUse(selectionOrder, possibleSelections, allConfigurations);
        }

        /// <summary>
        /// Walks the ranking outermost, so the first selection kind in the ranking that has a
        /// usable match wins. Example: with the ranking [Property03, BusinessPartnerCode] and
        /// matches [(BusinessPartnerCode, 12), (Property03, 7)], configuration 7 is returned if the
        /// collection holds it, otherwise 12.
        /// </summary>
        private static ReportConfiguration FindHighestOrderedConfigurationToUse(IEnumerable<ReportSelectionOrderElement> selectionOrder, IEnumerable<ReportSelection> possibleSelections, ReportConfigurationCollection allConfigurations)
        {
            foreach (ReportSelectionOrderElement element in selectionOrder)
            {
                foreach (ReportSelection selection in possibleSelections)
                {
                    // A match whose configuration code is missing from allConfigurations is
                    // skipped, and the search goes on to the next match or kind.
                    if (element.SelectionType == selection.SelectionType && allConfigurations.ContainsKey(selection.ReportConfigurationCode))
                    {
                        return allConfigurations[selection.ReportConfigurationCode];
                    }
                }
            }

            // This null is returned when no ranked kind has a match present in the collection; it
            // is also what an empty ranking produces.
            return null;
        }

        private static IEnumerable<ReportSelection> GetPossibleSelections(string bpCode, string formType, IEnumerable<ReportSelectionOrderElement> selectionOrder)
        {
            var sb = new StringBuilder();
            sb.Append(@"SELECT ");
            sb.Append(@"T1.U_BOY_TYPE, ");
            sb.Append(@"T1.U_BOY_REPORT ");
            sb.Append(@"FROM OCRD T0 ");
            sb.Append(@"JOIN [@BOY_85_BP_SEL] T1 ON ");
            sb.Append(@"    ( ");
            // Each OR branch pairs an OCRD column with the selection column for its type. Checking
            // U_BOY_TYPE stops, for example, a group row from matching on the language column.
            sb.AppendFormat(@"    (T0.CardCode = T1.U_BOY_BP AND T1.U_BOY_TYPE = {0}) ", Convert.ToInt32(SelectionType.BusinessPartnerCode));
            sb.AppendFormat(@"    OR (T0.GroupCode = T1.U_BOY_GROUP AND T1.U_BOY_TYPE = {0}) ", Convert.ToInt32(SelectionType.BusinessPartnerGroup));
            sb.AppendFormat(@"    OR (T0.LangCode = T1.U_BOY_LANG AND T1.U_BOY_TYPE = {0}) ", Convert.ToInt32(SelectionType.Language));
            // Adds one branch for each column QryGroup1 to QryGroup64. The loop number is used
            // both as the column suffix and as the type value, so property row type i is matched
            // against QryGroup i. Example: i = 5 compares T0.QryGroup5 with U_BOY_PROP_VAL for
            // rows of type 5.
            for (int i = 1; i <= 64; i++)
            {
                sb.AppendFormat(@"    OR (T0.QryGroup{0} = T1.U_BOY_PROP_VAL AND T1.U_BOY_TYPE = {0}) ", i);
            }

            
            // UDF branches are added only for UDF kinds present in the ranking, because each
            // element's UdfUid names the OCRD column to compare. A UDF selection row whose type is
            // not ranked never matches.
            foreach (ReportSelectionOrderElement selection in selectionOrder)
            {
                switch (selection.SelectionType)
                {
                    case SelectionType.UdfUid01:
                    case SelectionType.UdfUid02:
                    case SelectionType.UdfUid03:
                    case SelectionType.UdfUid04:
                    case SelectionType.UdfUid05:
                    case SelectionType.UdfUid06:
                    case SelectionType.UdfUid07:
                    case SelectionType.UdfUid08:
                    case SelectionType.UdfUid09:
                    case SelectionType.UdfUid10:
                        // The column name comes from stored data, so it is bracket-quoted before
                        // being placed into the SQL text.
                        sb.AppendFormat(@"    OR (T0.{0} = T1.U_BOY_UDF_VAL AND T1.U_BOY_TYPE = {1}) ", QuoteSqlIdentifier(selection.UdfUid), Convert.ToInt32(selection.SelectionType));
                        break;
                }
            }
            
            // Ends OR
            sb.Append(@"    ) ");
            // Partner code and form type are passed as parameters rather than inlined, so no
            // quoting is needed for them.
            sb.Append(@"WHERE ");
            sb.Append(@"T0.CardCode = @CardCode ");
            sb.Append(@"AND T1.U_BOY_FORM = @FormType ");

            var command = new DataLayerCommand(sb.ToString());
            command.AddParameter(@"@CardCode", bpCode);
            command.AddParameter(@"@FormType", formType);

            // The results follow the database's row order, not the ranking;
            // FindHighestOrderedConfigurationToUse applies the ranking afterwards.
            var selections = new List<ReportSelection>();
            IDataLayerReader recordset = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(command);
            try
            {
                foreach (IDataLayerReaderRow r in recordset.Rows)
                {
                    var selectionType = (SelectionType)r.GetValueAsInteger("U_BOY_TYPE");
                int configCode = r.GetValueAsInteger("U_BOY_REPORT");

                    selections.Add(new ReportSelection(selectionType, configCode));
                }
            }
            finally
            {
                recordset.Close();
            }

            return selections;
        }


        #region CategoryDisplayFilter

        /// <summary>
        /// Maps a partner group's GroupType to the category filter used by
        /// GetReportSelectionDefinitionsSqlFromSelectionTypeAndValue. The result is upper-cased
        /// first, so lower-case codes match too.
        /// </summary>
        public static CategoryDisplayFilter GetCategoryDisplayFilterFromBusinessPartnerGroup(int bpGroupCode)
        {
            // bpGroupCode is an int, so only digits are inlined. A group with no GroupType of C or
            // S falls to ShowAll.
            switch (DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(string.Format(@"SELECT T0.GroupType FROM OCRG T0 WHERE GroupCode = {0}", bpGroupCode)).ToUpperInvariant())
            {
                case @"C":
                    // Customer:Exclude Purchase
                    return CategoryDisplayFilter.ExcludePurchase;
                case @"S":
                    // Supplier:Exclude Sales
                    return CategoryDisplayFilter.ExcludeSales;
                default:
                    // Others:All
                    return CategoryDisplayFilter.ShowAll;
            }
        }

        /// <summary>
        /// Maps a partner's CardType to a category filter in the same way, with leads treated like
        /// customers.
        /// </summary>
        public static CategoryDisplayFilter GetCategoryDisplayFilterFromBusinessPartnerCode(string bpCode)
        {
            // The code is embedded in an N'' literal after StringHelper.PrepareAsSqlValue
            // processes it.
            string bpTypeSql = string.Format(@"SELECT T0.CardType FROM OCRD T0 WHERE CardCode = N'{0}'", StringHelper.PrepareAsSqlValue(bpCode));

            switch (DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(bpTypeSql).ToUpperInvariant())
            {
                // L and C both hide purchase categories; S hides sales categories; anything else
                // shows all.
                case @"L":
                case @"C":
                    // Lead or Customer:Exclude Purchase
                    return CategoryDisplayFilter.ExcludePurchase;
                case @"S":
                    // Supplier:Exclude Sales
                    return CategoryDisplayFilter.ExcludeSales;
                default:
                    // Other:All
                    return CategoryDisplayFilter.ShowAll;
            }
        }

        #endregion

        /// <summary>
        /// Replaces every form-to-report assignment for one selection kind and value. Existing rows
        /// with that type and value are deleted, then one row is added for each entry of
        /// selectionReports, whose key is the form type and whose value is the report. Only the
        /// parameter that matches selectionType is used; the others are ignored. An empty
        /// dictionary just removes the existing assignments.
        /// </summary>
        public static void UpdateSelection(SelectionType selectionType, string udfValue, int language, string businessPartnerCode, int businessPartnerGroup, string propertyValue, Dictionary<string, string> selectionReports)
        {
            // The delete and all inserts share one transaction, so a failed insert rolls back the
            // delete too and the earlier assignments survive.
            SboDataTransactions.Start();

            try
            {
                // The delete is limited to the given type, so rows for other selection kinds that
                // share the same value are kept.
                string deleteSql = @"DELETE FROM [@BOY_85_BP_SEL] WHERE U_BOY_TYPE= " + Convert.ToInt32(selectionType) + @" AND ";

                string selectionSql;
                string selectionValue;

                // Each case sets three things: the extra delete condition, the column suffix to
                // fill, and the value to write. Example: BusinessPartnerCode "C100" deletes rows
                // of that type with U_BOY_BP = 'C100' and later writes "C100" into U_BOY_BP.
                switch (selectionType)
                {
                    case SelectionType.BusinessPartnerCode:
                        deleteSql += @" U_BOY_BP = '" + EscapeSqlValue(businessPartnerCode) + @"' ";
                        selectionSql = "BOY_BP";
                        selectionValue = businessPartnerCode;
                        break;
                    case SelectionType.Language:
                        deleteSql += @" U_BOY_LANG = " + language + @" ";
                        selectionSql = "BOY_LANG";
                        selectionValue = language.ToString();
                        break;
                    case SelectionType.BusinessPartnerGroup:
                        deleteSql += @" U_BOY_GROUP = " + businessPartnerGroup + @" ";
                        selectionSql = "BOY_GROUP";
                        selectionValue = businessPartnerGroup.ToString();
                        break;
                    case SelectionType.UdfUid01:
                    case SelectionType.UdfUid02:
                    case SelectionType.UdfUid03:
                    case SelectionType.UdfUid04:
                    case SelectionType.UdfUid05:
                    case SelectionType.UdfUid06:
                    case SelectionType.UdfUid07:
                    case SelectionType.UdfUid08:
                    case SelectionType.UdfUid09:
                    case SelectionType.UdfUid10:
                        deleteSql += @" U_BOY_UDF_VAL = '" + EscapeSqlValue(udfValue) + @"' ";
                        selectionSql = "BOY_UDF_VAL";
                        selectionValue = udfValue;
                        break;
                    case SelectionType.Property01:
                    case SelectionType.Property02:
                    case SelectionType.Property03:
                    case SelectionType.Property04:
                    case SelectionType.Property05:
                    case SelectionType.Property06:
                    case SelectionType.Property07:
                    case SelectionType.Property08:
                    case SelectionType.Property09:
                    case SelectionType.Property10:
                    case SelectionType.Property11:
                    case SelectionType.Property12:
                    case SelectionType.Property13:
                    case SelectionType.Property14:
                    case SelectionType.Property15:
                    case SelectionType.Property16:
                    case SelectionType.Property17:
                    case SelectionType.Property18:
                    case SelectionType.Property19:
                    case SelectionType.Property20:
                    case SelectionType.Property21:
                    case SelectionType.Property22:
                    case SelectionType.Property23:
                    case SelectionType.Property24:
                    case SelectionType.Property25:
                    case SelectionType.Property26:
                    case SelectionType.Property27:
                    case SelectionType.Property28:
                    case SelectionType.Property29:
                    case SelectionType.Property30:
                    case SelectionType.Property31:
                    case SelectionType.Property32:
                    case SelectionType.Property33:
                    case SelectionType.Property34:
                    case SelectionType.Property35:
                    case SelectionType.Property36:
                    case SelectionType.Property37:
                    case SelectionType.Property38:
                    case SelectionType.Property39:
                    case SelectionType.Property40:
                    case SelectionType.Property41:
                    case SelectionType.Property42:
                    case SelectionType.Property43:
                    case SelectionType.Property44:
                    case SelectionType.Property45:
                    case SelectionType.Property46:
                    case SelectionType.Property47:
                    case SelectionType.Property48:
                    case SelectionType.Property49:
                    case SelectionType.Property50:
                    case SelectionType.Property51:
                    case SelectionType.Property52:
                    case SelectionType.Property53:
                    case SelectionType.Property54:
                    case SelectionType.Property55:
                    case SelectionType.Property56:
                    case SelectionType.Property57:
                    case SelectionType.Property58:
                    case SelectionType.Property59:
                    case SelectionType.Property60:
                    case SelectionType.Property61:
                    case SelectionType.Property62:
                    case SelectionType.Property63:
                    case SelectionType.Property64:
                        deleteSql += @" U_BOY_PROP_VAL = '" + EscapeSqlValue(propertyValue) + @"' ";
                        selectionSql = "BOY_PROP_VAL";
                        selectionValue = propertyValue;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("selectionType");
                }

                // Runs before any insert, so re-saving the same form type replaces its row rather
                // than duplicating it.
                SboBoRecordset.DoQuery(deleteSql);
                
                // Ensure to clean up memory if value is disposed.
                GC.Collect();

                // Add selections from the list of selection reports.
                SboUserTable selectionRow = new SboUserTable("BOY_85_BP_SEL");

                // One row object is reused for every entry. It has all five value columns reset
                // first, so the only value left set is the one for this selection kind.
                foreach (KeyValuePair<string, string> selection in selectionReports)
                {
                    // The type is set again on each pass, together with the form type and report
                    // from the current entry.
                    selectionRow["U_BOY_TYPE"].ValueAsInteger = Convert.ToInt32(selectionType);
                    selectionRow["U_BOY_FORM"].ValueAsString = selection.Key;
                    selectionRow["U_BOY_REPORT"].ValueAsString = selection.Value;

                    // Clear all before setting the real value
                    selectionRow["U_BOY_GROUP"].ValueAsInteger = 0;
                    // The reset also covers the column about to be set; the assignment that
                    // follows overwrites it.
                    selectionRow["U_BOY_BP"].ValueAsString = string.Empty;
                    selectionRow["U_BOY_LANG"].ValueAsInteger = 0;
                    selectionRow["U_BOY_PROP_VAL"].ValueAsString = string.Empty;
                    selectionRow["U_BOY_UDF_VAL"].ValueAsString = string.Empty;

                    // Set the selection type value.
                    selectionRow["U_" + selectionSql].ValueAsString = selectionValue;

                    // A failed insert throws with the DI error text, which sends control to the
                    // catch block and rolls back the transaction.
                    if (!selectionRow.AddWithAutoCode(true))
                    {
                        throw new Exception(@"Unable to save selection: " + SBO.DI.GetLastError.ErrorNumberAndDescription);
                    }
                }

                // Committed only after every insert has succeeded.
                SboDataTransactions.EndAndCommit();
            }
            catch
            {
                // Rollback
                SboDataTransactions.EndAndRollback();
                // The bare throw rethrows the original exception with its stack trace after the
                // rollback.
                throw;
            }
        }

        /// <summary>
        /// Replaces the whole ranking with the given elements in one transaction, then reloads the
        /// cache. The Order values are stored exactly as given; they are not renumbered. An empty
        /// sequence leaves the table empty until CreateDefaultSelectionOrder adds the default entry
        /// again.
        /// </summary>
        public static void UpdateSelectionOrder(IEnumerable<ReportSelectionOrderElement> orderElements)
        {
            SboDataTransactions.Start();

            try
            {
                // Every existing ranking row is deleted before the new ones are written.
                SboBoRecordset.DoQuery(@"DELETE FROM [@BOY_85_BP_SELORDER]");

                // Ensure to clean up memory if value is disposed.
                GC.Collect();

                // AddSelectionOrder relies on this method's transaction, so the first failed add
                // rolls back the delete and every row added before it.
                foreach (ReportSelectionOrderElement orderElement in orderElements)
                {
                    if (!AddSelectionOrder(orderElement))
                    {
                        throw new Exception(@"Unable to save selection order: " + SBO.DI.GetLastError.ErrorNumberAndDescription);
                    }
                }

                SboDataTransactions.EndAndCommit();

                // Runs only after the commit, so the cache never holds a ranking that was rolled
                // back.
                RefreshCachedSelectionOrder();
            }
            catch
            {
                // Rollback
                SboDataTransactions.EndAndRollback();
                throw;
            }
        }

        /// <summary>
        /// Lists every OCRD user field as key/label pairs. Each key is the alias prefixed with
        /// 'U_', which is the column name used in queries, and each value is the field description.
        /// </summary>
        public static Dictionary<string, string> GetValidBusinessPartnerUdfs()
        {
            var returnDictionary = new Dictionary<string, string>();

            IDataLayerReader recordset = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(@"SELECT 'U_'+AliasID AS UdfUid, Descr AS UdfDescription FROM CUFD WHERE TableID = 'OCRD'");
            try
            {
                foreach (IDataLayerReaderRow row in recordset.Rows)
                {
                    // Dictionary.Add throws if two rows produce the same UdfUid.
                    returnDictionary.Add(row.GetValueAsString(@"UdfUid"), row.GetValueAsString(@"UdfDescription"));
                }
            }
            finally
            {
                recordset.Close();
            }

            return returnDictionary;
        }

        /// <summary>
        /// Returns the UDF column stored on the ranking row for this selection type. It reads the
        /// table directly rather than the cache, so it sees the saved state.
        /// </summary>
        public static string GetUdfUidFromSelectionType(SelectionType selectionType)
        {
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(@"SELECT U_BOY_UDF_UID FROM [@BOY_85_BP_SELORDER] WHERE U_BOY_TYPE = " + Convert.ToInt32(selectionType));
        }

        /// <summary>
        /// Finds the selection row that applies to a partner across all form types and whose
        /// selection kind ranks highest. It returns that kind and fills the matching out value, so
        /// that a form can preselect how this partner is currently configured.
        /// </summary>
        public static SelectionType GetMostLikelyUsedSelectionFromBusinessPartner(string bpCode, out int language, out int bpGroup, out string udfValue, out string propertyValue)
        {
            var sb = new StringBuilder();
            sb.AppendFormat(@"SELECT ");
            // TOP 1 combined with the ORDER BY on the ranking column keeps only the best-ranked
            // match.
            sb.AppendFormat(@"TOP 1 T1.U_BOY_TYPE, T1.U_BOY_GROUP, T1.U_BOY_LANG, T1.U_BOY_PROP_VAL, T1.U_BOY_UDF_VAL ");
            sb.AppendFormat(@"FROM OCRD T0 ");
            sb.AppendFormat(@"JOIN [@BOY_85_BP_SEL] T1 ON ");
            sb.AppendFormat(@"    ( ");
            sb.AppendFormat(@"    (T0.CardCode = T1.U_BOY_BP AND T1.U_BOY_TYPE = {0}) ", Convert.ToInt32(SelectionType.BusinessPartnerCode));
            sb.AppendFormat(@"    OR (T0.GroupCode = T1.U_BOY_GROUP AND T1.U_BOY_TYPE = {0}) ", Convert.ToInt32(SelectionType.BusinessPartnerGroup));
            sb.AppendFormat(@"    OR (T0.LangCode = T1.U_BOY_LANG AND T1.U_BOY_TYPE = {0}) ", Convert.ToInt32(SelectionType.Language));
            for (int i = 1; i <= 64; i++)
            {
                sb.AppendFormat(@"    OR (T0.QryGroup{0} = T1.U_BOY_PROP_VAL AND T1.U_BOY_TYPE = {0}) ", i);
            }

            
            // The UDF branches come from the cached ranking, exactly as in GetPossibleSelections.
            foreach (ReportSelectionOrderElement selection in GetSelectionOrder())
            {
                switch (selection.SelectionType)
                {
                    case SelectionType.UdfUid01:
                    case SelectionType.UdfUid02:
                    case SelectionType.UdfUid03:
                    case SelectionType.UdfUid04:
                    case SelectionType.UdfUid05:
                    case SelectionType.UdfUid06:
                    case SelectionType.UdfUid07:
                    case SelectionType.UdfUid08:
                    case SelectionType.UdfUid09:
                    case SelectionType.UdfUid10:
                        sb.AppendFormat(@"    OR (T0.{0} = T1.U_BOY_UDF_VAL AND T1.U_BOY_TYPE = {1}) ", QuoteSqlIdentifier(selection.UdfUid), Convert.ToInt32(selection.SelectionType));
                        break;
                }
            }
            
            // Ends OR
            sb.Append(@"    ) ");
            // The inner join drops matches whose type has no ranking row, so an unranked kind is
            // never reported.
            sb.Append(@"JOIN [@BOY_85_BP_SELORDER] T2 ON T1.U_BOY_TYPE = T2.U_BOY_TYPE ");
            sb.Append(@"WHERE ");
            sb.Append(@"T0.CardCode = @CardCode ");
            // Matches with the same ranking value all qualify for TOP 1, and which of them is
            // returned is not fixed.
            sb.AppendFormat(@"ORDER BY T2.U_{0} ", "BOY_ORDER");

            // Default Values
            var sbo = SelectionType.NotDefined;
            // These defaults are returned unchanged when the partner matches no ranked selection
            // row, along with NotDefined.
            bpGroup = 0;
            language = 0;
            propertyValue = null;
            udfValue = null;

            // More specific values from query
            var command = new DataLayerCommand(sb.ToString());
            command.AddParameter(@"@CardCode", bpCode);
            IDataLayerRecord r = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(command);
            // All five columns are read from the winning row, including those that belong to other
            // kinds; callers use the one that matches the returned type.
            if (r.HasRow)
            {
                sbo = (SelectionType)r.GetValueAsInteger("U_BOY_TYPE");
                bpGroup = r.GetValueAsInteger("U_BOY_GROUP");
                language = r.GetValueAsInteger("U_BOY_LANG");
                propertyValue = r.GetValueAsString("U_BOY_PROP_VAL");
                udfValue = r.GetValueAsString("U_BOY_UDF_VAL");
            }

            return sbo;
        }

        /// <summary>
        /// Deletes every partner selection row that points at the given report, across all
        /// selection kinds. It runs through DataLayer.ExecuteCommand rather than in a transaction
        /// of its own.
        /// </summary>
        public static void RemoveSelectionsForReportConfiguration(int reportNumber)
        {
            // reportNumber is an int, so only digits reach the SQL text.
            DataLayer.ExecuteCommand("DELETE FROM [@BOY_85_BP_SEL] WHERE U_BOY_REPORT = " + reportNumber);
        }

        /// <summary>
        /// True when any selection row exists for the form type, whatever its selection kind or
        /// report. This tells whether the form's report can depend on the business partner.
        /// </summary>
        public static bool IsFormTypeBpControlled(string formType)
        {
            SqlBuilder sql = new SqlBuilder();
            sql.AppendFormat(@"SELECT COUNT(*)");
            sql.AppendFormat(@"FROM [@{0}]", "BOY_85_BP_SEL");
            sql.AppendFormat(@"WHERE U_{0} = @FormType", "BOY_FORM");

            DataLayerCommand command = new DataLayerCommand(sql.ToString());
            command.AddParameter(@"@FormType", formType);

            // Any count above zero yields true.
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command) != 0;
        }

        /// <summary>
        /// Builds the values offered for a partner UDF column. It starts with every distinct value
        /// stored in OCRD, each labelled with itself, then applies the field's defined valid
        /// values. Example: a column holding "N" and "S" with defined values
        /// {"N":"North","E":"East"} gives {"N":"North","S":"S","E":"East"}.
        /// </summary>
        public static Dictionary<string, string> GetUdfAsValidValues(string udfUid)
        {
            var returnDictionary = new Dictionary<string, string>();
            // The column name is bracket-quoted. GROUP BY removes duplicate stored values, and the
            // same column is selected twice so that index 0 becomes the key and index 1 the label.
            IDataLayerReader recordset = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(string.Format(@"SELECT {0}, {0} FROM OCRD GROUP BY {0}", QuoteSqlIdentifier(udfUid)));
            try
            {
                foreach (IDataLayerReaderRow row in recordset.Rows)
                {
                    var key = row.GetValueAsString(0);
                    // Distinct database values can still read as the same string, so repeated keys
                    // are skipped rather than allowed to throw in Add.
                    if (!returnDictionary.ContainsKey(key))
                    {
                        returnDictionary.Add(key, row.GetValueAsString(1));
                    }
                }
            }
            finally
            {
                recordset.Close();
            }

            
            // Defined valid values add entries that no partner uses yet, and replace the plain
            // labels of values that are already present.
            foreach (KeyValuePair<string, string> validValue in UdfHelper.GetValidValuesFromUdf(@"OCRD", udfUid))
            {
                if (!returnDictionary.ContainsKey(validValue.Key))
                {
                    returnDictionary.Add(validValue.Key, validValue.Value);
                }
                else
                {
                    returnDictionary[validValue.Key] = validValue.Value;
                }
            }

            return returnDictionary;
        }

        public static string GetCodeFromFromType(string formType)
        {
            // The form type is inlined as a quoted literal with its single quotes doubled by
            // EscapeSqlValue.
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString($"SELECT Code FROM [@BOY_85_REP_TYPE] WHERE U_BOY_FORMTYPE = '{EscapeSqlValue(formType)}'");
        }

        #endregion
    }
}
