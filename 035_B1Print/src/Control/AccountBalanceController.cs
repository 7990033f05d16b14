/*
 * Builds SQL WHERE fragments that pick rows from OCRD by card code range, property flags, group
 * code and non-zero balance, and uses them to load the business partners to process. GetFromTo
 * starts a query with WHERE 1=1, appends the GetSqlCondition fragment, adds an ORDER BY taken from
 * the cached base configuration, and maps each row to a BusinessPartnerModel. GetSqlConditionHana
 * builds the same fragment with double-quoted identifiers. Each builder hands property flags to
 * its matching AddProperties helper. HandelBankInIntegration forwards to
 * BankInIntegrationController only when no extra date or branch filter is in use.
 */
namespace B1Print.Control {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using B1Print.Model;

    using SBO.DataAccess;

    using Elderix.Utilities;

    public static class AccountBalanceController {
        public const string SpecialPayInFormKeyword = "$[BOY_AB_PAY_IN_FORM_KEY]";
        public const string SpecialPostingDateFromKeyword = "$[BOY_AB_FROMDATE]";
        public const string SpecialPostingDateToKeyword = "$[BOY_AB_TODATE]";
        public const string SpecialDueDateFromKeyword = "$[BOY_AB_DUE_FROMDATE]";
        public const string SpecialDueDateToKeyword = "$[BOY_AB_DUE_TODATE]";
        public const string SpecialDocDateFromKeyword = "$[BOY_AB_DOC_FROMDATE]";
        public const string SpecialDocDateToKeyword = "$[BOY_AB_DOC_TODATE]";
        public const string SpecialAgeByKeyword = "$[BOY_AB_AGE_BY]";
        public const string SpecialIncludeReconciled = "$[BOY_AB_INCLUDE_RT]";
        public const string SpecialBranchKeyword = "$[BOY_AB_BRANCH]";

        /// <summary>
        /// Returns the matching partners in the configured order, or an empty list when no row
        /// matches. The filter arguments pass straight to GetSqlCondition, so its null and empty
        /// rules apply here too.
        /// </summary>
        public static List<BusinessPartnerModel> GetFromTo(string fromCardCode, string toCardCode, int? bpGroupCode, string properties, string andOr, bool ignoreProperties, bool includeZeroBalanceBusinessPartners) {
            // WHERE 1=1 lets every appended condition start with " AND", whether or not any
            // condition came before it.
            string mainSql = string.Format("SELECT T0.CardCode, T0.LangCode FROM {0} T0 WHERE 1=1 ", "OCRD");
            mainSql += GetSqlCondition(fromCardCode, toCardCode, bpGroupCode, properties, andOr, ignoreProperties, includeZeroBalanceBusinessPartners);

            // The sort order comes from the cached base configuration, so a change shows only
            // after BaseConfigurationController reloads it. An enum value without a case throws
            // before any query is sent.
            switch (BaseConfigurationController.GetBaseConfiguration().AccountBalanceSortingMethod) {
                case AccountBalanceSortingMethod.ByBalanceAsc:
                    mainSql += " ORDER BY T0.Balance ";

                    break;
                case AccountBalanceSortingMethod.ByBalanceDesc:
                    mainSql += " ORDER BY T0.Balance DESC ";

                    break;
                case AccountBalanceSortingMethod.ByCardCodeAsc:
                    mainSql += " ORDER BY T0.CardCode ";

                    break;
                case AccountBalanceSortingMethod.ByCardCodeDesc:
                    mainSql += " ORDER BY T0.CardCode DESC ";

                    break;
                case AccountBalanceSortingMethod.ByCardNameAsc:
                    mainSql += " ORDER BY T0.CardName ";

                    break;
                case AccountBalanceSortingMethod.ByCardNameDesc:
                    mainSql += " ORDER BY T0.CardName DESC ";

                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            var returnValue = new List<BusinessPartnerModel>();
            IDataLayerReader records = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(mainSql);
            // AddRange reads every row into the list before the finally block closes the reader,
            // and the reader is closed even when a row conversion throws.
            try {
                returnValue.AddRange(records.Rows.Select(row => new BusinessPartnerModel(row.GetValueAsString("CardCode"), row.GetValueAsInteger("LangCode"))));
            }
            finally {
                records.Close();
            }

            return returnValue;
        }

        /// <summary>
        /// Returns a fragment in which each condition starts with " AND", for appending after an
        /// existing WHERE. The card code branches are tested in order and the first that fits wins.
        /// Example: from 'C100', to 'C200', properties 'NN', group 3, zero balances excluded gives
        /// CardCode &gt;= N'C100', CardCode &lt;= N'C200', CardType = 'C', GroupCode ='3' and
        /// Balance &lt;&gt; 0, joined by AND.
        /// </summary>
        public static string GetSqlCondition(string fromCardCode, string toCardCode, int? bpGroupCode, string properties, string andOr, bool ignoreProperties, bool includeZeroBalanceBusinessPartners) {
            var sqlConditions = string.Empty;

            // Both bounds null or empty means no card code filter at all. Two empty strings land
            // here, before the equality test below.
            if (string.IsNullOrEmpty(fromCardCode) && string.IsNullOrEmpty(toCardCode)) {
                // Every branch adds the property flags unless ignoreProperties is set. In that
                // case properties must be non-null, because the helper calls IndexOf on it.
                if (!ignoreProperties) {
                    sqlConditions += AddPropertiesToSqlString(properties, andOr);
                }
            }
            else if (toCardCode != null && (fromCardCode != null && fromCardCode.ToUpperInvariant().Equals(toCardCode.ToUpperInvariant()))) {
                // Reached when both codes are non-null and equal ignoring case, e.g. 'c1' and
                // 'C1'. The filter is an exact match written with fromCardCode's spelling.
                sqlConditions = sqlConditions + " AND T0.CardCode = N'" + StringHelper.PrepareAsSqlValue(fromCardCode) + "'";
                if (!ignoreProperties) {
                    sqlConditions += AddPropertiesToSqlString(properties, andOr);
                }
            }
            else if (string.IsNullOrEmpty(fromCardCode) && !string.IsNullOrEmpty(toCardCode)) {
                // Only an upper bound is given, so an inclusive <= on toCardCode is used.
                sqlConditions = sqlConditions + " AND T0.CardCode <= N'" + StringHelper.PrepareAsSqlValue(toCardCode) + "'";
                if (!ignoreProperties) {
                    sqlConditions += AddPropertiesToSqlString(properties, andOr);
                }
            }
            else if (!string.IsNullOrEmpty(fromCardCode) && string.IsNullOrEmpty(toCardCode)) {
                sqlConditions = sqlConditions + " AND T0.CardCode >= N'" + StringHelper.PrepareAsSqlValue(fromCardCode) + "'";
                if (!ignoreProperties) {
                    sqlConditions += AddPropertiesToSqlString(properties, andOr);
                }
            }
            else {
                // Both bounds are given and they differ, so an inclusive range is used. The order
                // of the pair is not checked: with from sorting after to, no row can satisfy both
                // conditions.
                sqlConditions = sqlConditions + " AND T0.CardCode >= N'" + StringHelper.PrepareAsSqlValue(fromCardCode) + "' AND T0.CardCode <= N'" + StringHelper.PrepareAsSqlValue(toCardCode) + "'";
                if (!ignoreProperties) {
                    sqlConditions += AddPropertiesToSqlString(properties, andOr);
                }
            }

            // Applied in every branch, whatever card code filter was chosen.
            sqlConditions += " AND T0.CardType = 'C' ";
            if (bpGroupCode != null) {
                // The group code is written as quoted text, e.g. 3 becomes GroupCode ='3'.
                sqlConditions = sqlConditions + " AND T0.GroupCode =" + "'" + bpGroupCode + "' ";
            }

            if (!includeZeroBalanceBusinessPartners) {
                // Only an exact zero balance is dropped. Negative balances still pass.
                sqlConditions += " AND T0.Balance <> 0 ";
            }

            return sqlConditions;
        }

        /// <summary>
        /// Same branch order and same results as GetSqlCondition, except that column names are
        /// double-quoted, e.g. T0."CardCode", and the property flags come from
        /// AddPropertiesToSqlStringHana. Keep the two methods in step so both fragments select the
        /// same rows.
        /// </summary>
        public static string GetSqlConditionHana(string fromCardCode, string toCardCode, int? bpGroupCode, string properties, string andOr, bool ignoreProperties, bool includeZeroBalanceBusinessPartners) {
            var sqlConditions = string.Empty;

            if (string.IsNullOrEmpty(fromCardCode) && string.IsNullOrEmpty(toCardCode)) {
                if (!ignoreProperties) {
                    sqlConditions += AddPropertiesToSqlStringHana(properties, andOr);
                }
            } else if (toCardCode != null && (fromCardCode != null && fromCardCode.ToUpperInvariant().Equals(toCardCode.ToUpperInvariant()))) {
                sqlConditions = sqlConditions + " AND T0.\"CardCode\" = N'" + StringHelper.PrepareAsSqlValue(fromCardCode) + "'";
                if (!ignoreProperties) {
                    sqlConditions += AddPropertiesToSqlStringHana(properties, andOr);
                }
            } else if (string.IsNullOrEmpty(fromCardCode) && !string.IsNullOrEmpty(toCardCode)) {
                sqlConditions = sqlConditions + " AND T0.\"CardCode\" <= N'" + StringHelper.PrepareAsSqlValue(toCardCode) + "'";
                if (!ignoreProperties) {
                    sqlConditions += AddPropertiesToSqlStringHana(properties, andOr);
                }
            } else if (!string.IsNullOrEmpty(fromCardCode) && string.IsNullOrEmpty(toCardCode)) {
                sqlConditions = sqlConditions + " AND T0.\"CardCode\" >= N'" + StringHelper.PrepareAsSqlValue(fromCardCode) + "'";
                if (!ignoreProperties) {
                    sqlConditions += AddPropertiesToSqlStringHana(properties, andOr);
                }
            } else {
                sqlConditions = sqlConditions + " AND T0.\"CardCode\" >= N'" + StringHelper.PrepareAsSqlValue(fromCardCode) + "' AND T0.\"CardCode\" <= N'" + StringHelper.PrepareAsSqlValue(toCardCode) + "'";
                if (!ignoreProperties) {
                    sqlConditions += AddPropertiesToSqlStringHana(properties, andOr);
                }
            }

            sqlConditions += " AND T0.\"CardType\" = 'C' ";
            if (bpGroupCode != null) {
                sqlConditions = sqlConditions + " AND T0.\"GroupCode\" =" + "'" + bpGroupCode + "' ";
            }

            if (!includeZeroBalanceBusinessPartners) {
                sqlConditions += " AND T0.\"Balance\" <> 0 ";
            }

            return sqlConditions;
        }

        /// <summary>
        /// A 'Y' at zero-based index i tests column QryGroup{i+1}. andOr "A" joins the tests with
        /// AND. Any other value, null included, joins them with OR inside parentheses, so the OR
        /// group stays apart from the surrounding ANDs. Example: 'NYNY' with "O" gives " AND
        /// (T0.QryGroup2 = 'Y' OR T0.QryGroup4 = 'Y' ) ".
        /// </summary>
        private static string AddPropertiesToSqlString(string properties, string andOr) {
            // A string with no 'Y', empty or all 'N', adds no condition at all.
            if (properties.IndexOf('Y') < 0) {
                return string.Empty;
            }

            var returnValue = " AND ";
            var sqlAndOr = andOr == "A" ? "AND" : "OR";
            if (sqlAndOr == "OR") {
                returnValue += " (";
            }

            for (int i = 0; i < properties.Length; i++) {
                if (properties[i] == 'Y') {
                    returnValue += string.Format("T0.QryGroup{0} = '{1}' {2} ", i + 1, properties[i], sqlAndOr);
                }
            }

            // Cuts off the trailing joiner: "AND " is 4 characters, "OR " is 3. At least one 'Y'
            // flag is present here, so a joiner always trails.
            returnValue = sqlAndOr == "AND" ? returnValue.Substring(0, returnValue.Length - 4) : returnValue.Substring(0, returnValue.Length - 3);

            if (sqlAndOr == "OR") {
                returnValue += ") ";
            }

            return returnValue;
        }

        /// <summary>
        /// Double-quoted twin of AddPropertiesToSqlString, with the same flag-to-column mapping,
        /// joiner choice and trimming.
        /// </summary>
        private static string AddPropertiesToSqlStringHana(string properties, string andOr) {
            if (properties.IndexOf('Y') < 0) {
                return string.Empty;
            }

            var returnValue = " AND ";
            var sqlAndOr = andOr == "A" ? "AND" : "OR";
            if (sqlAndOr == "OR") {
                returnValue += " (";
            }

            for (int i = 0; i < properties.Length; i++) {
                if (properties[i] == 'Y') {
                    returnValue += string.Format("T0.\"QryGroup{0}\" = '{1}' {2} ", i + 1, properties[i], sqlAndOr);
                }
            }

            returnValue = sqlAndOr == "AND" ? returnValue.Substring(0, returnValue.Length - 4) : returnValue.Substring(0, returnValue.Length - 3);

            if (sqlAndOr == "OR") {
                returnValue += ") ";
            }

            return returnValue;
        }

        /// <summary>
        /// Only the From dates are compared with the sentinel. The To dates are not checked, and
        /// Branch must be exactly -1.
        /// </summary>
        public static void HandelBankInIntegration(bool useBankInIntegration, AccountBalanceData accountBalanceData, BusinessPartnerModel bpModel, AccountBalanceRunOptions accountBalanceRunOptions) {
            // A run option equal to this value is treated as an unset date filter.
            var emptyPeriodInB1 = new DateTime(1753, 1, 1);

            //Check if filter for other dates is not set
            if (useBankInIntegration && accountBalanceRunOptions.DocFromDate == emptyPeriodInB1 &&
                accountBalanceRunOptions.DueFromDate == emptyPeriodInB1 &&
                accountBalanceRunOptions.PostingFromDate == emptyPeriodInB1 &&
                accountBalanceRunOptions.Branch == -1) {
                BankInIntegrationController.UpdateBankInInformation(accountBalanceData, bpModel, accountBalanceRunOptions);
            }
        }
    }
}
