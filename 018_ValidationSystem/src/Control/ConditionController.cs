/*
 * Evaluates a validation configuration's condition against the current form and returns the name
 * of the universal function to run, or an empty string when the condition does not hold or nothing
 * matches. The simple path reads one form value through DynamicItemData and compares it with a
 * configured constant, using the comparer and value type stored in
 * ValidationConfig.SimpleCondition. The advanced path fills form data and .NET snippet results
 * into a configured SQL statement, runs it through the data layer, and looks the single string
 * result up in the configuration's result lines. Neither method keeps state between calls.
 */
using System;
using System.Globalization;
using System.Linq;
using SAPbobsCOM;
using SBO.Businesslogic;
using SBO.DataAccess;
using ValidationSystem.LRF;
using ValidationSystem.Model;

namespace ValidationSystem.Control
{
    public static class ConditionController
    {
        /// <summary>
        /// Reads the value at SimpleCondition.ItemUid/ColumnUid for the given row, compares it with
        /// SimpleCondition.Value by the configured comparer, and returns
        /// SimpleCondition.UniversalFunction only when the comparison is true. The form value is
        /// always the left operand and the configured value the right one. Invalid pairings, such
        /// as a string with '&lt;' or a number with 'Contains', throw ArgumentException instead of
        /// returning false. Values that cannot be converted make the Convert calls throw, and those
        /// exceptions also reach the caller.
        /// </summary>
        public static string GetUniversalFunctionToUseFromSimpleCondition(ValidationConfig currentlyAffected, SBO.UI.B1Form eventForm, int row)
        {
            // Simple Condition
            var realUniversalfunctionToUse = string.Empty;

            // Starts false, so an unknown comparer or an unknown value type falls through to an
            // empty result rather than an error.
            var conditionResult = false;
            // Get the the item to compare dynamically
            var itemCompareValue = DynamicItemData.GetItemValue(eventForm,
                                                                currentlyAffected.SimpleCondition.ItemUid,
                                                                currentlyAffected.SimpleCondition.ColumnUid, row,
                                                                currentlyAffected.SimpleCondition.ValueType);
            switch (currentlyAffected.SimpleCondition.ConditionComparer)
            {
                // Compare left smaller then right --> '<'
                case ValidationComparer.LessThan:
                    // The form value is parsed with the invariant culture, while the configured
                    // value uses the current culture's conversion. For example, with a form value
                    // of "5", a configured "10" and type Int, 5 < 10 gives true.
                    switch (currentlyAffected.SimpleCondition.ValueType)
                    {
                        case DynamicItemDataFormatType.String:
                            // Ordering comparers are not defined for strings. Throwing here makes
                            // a misconfigured rule fail loudly instead of silently never matching.
                            throw new ArgumentException("String can't be compared with '<'");
                        case DynamicItemDataFormatType.Int:
                            // Convert.ToInt32 rejects decimal text such as "3.5" with a
                            // FormatException, so Int conditions need whole numbers on both sides.
                            conditionResult = Convert.ToInt32(itemCompareValue, CultureInfo.InvariantCulture) <
                                              Convert.ToInt32(currentlyAffected.SimpleCondition.Value);
                            break;
                        case DynamicItemDataFormatType.Date:
                            conditionResult = Convert.ToDateTime(itemCompareValue, CultureInfo.InvariantCulture) <
                                              Convert.ToDateTime(currentlyAffected.SimpleCondition.Value);
                            break;
                        case DynamicItemDataFormatType.Float:
                            conditionResult = Convert.ToDouble(itemCompareValue, CultureInfo.InvariantCulture) <
                                              Convert.ToDouble(currentlyAffected.SimpleCondition.Value);
                            break;
                        default:
                            conditionResult = false;
                            break;
                    }
                    break;
                // Compare left equals right --> '='
                case ValidationComparer.Equal:
                    switch (currentlyAffected.SimpleCondition.ValueType)
                    {
                        case DynamicItemDataFormatType.String:
                            // String equality is ordinal and case-sensitive. For example, a
                            // configured "abc" against a form value of "ABC" gives false.
                            conditionResult = currentlyAffected.SimpleCondition.Value == itemCompareValue.ToString();
                            break;
                        case DynamicItemDataFormatType.Int:
                            conditionResult = Convert.ToInt32(currentlyAffected.SimpleCondition.Value) ==
                                              Convert.ToInt32(itemCompareValue, CultureInfo.InvariantCulture);
                            break;
                        case DynamicItemDataFormatType.Date:
                            // Dates compare the full DateTime including time of day, so
                            // "2020-01-01" equals a form value only if that value also has a
                            // midnight time.
                            conditionResult = Convert.ToDateTime(currentlyAffected.SimpleCondition.Value) ==
                                              Convert.ToDateTime(itemCompareValue, CultureInfo.InvariantCulture);
                            break;
                        case DynamicItemDataFormatType.Float:
                            conditionResult = Convert.ToDouble(currentlyAffected.SimpleCondition.Value) ==
                                              Convert.ToDouble(itemCompareValue, CultureInfo.InvariantCulture);
                            break;
                        default:
                            conditionResult = false;
                            break;
                    }
                    break;

                // Compare left is not equal to right --> '<>'
                case ValidationComparer.NotEqual:
                    switch (currentlyAffected.SimpleCondition.ValueType)
                    {
                        case DynamicItemDataFormatType.String:
                            conditionResult = currentlyAffected.SimpleCondition.Value != itemCompareValue.ToString();
                            break;
                        case DynamicItemDataFormatType.Int:
                            // This reads as (a == b) == false, that is plain inequality, the same
                            // result as the != used for Date below.
                            conditionResult = Convert.ToInt32(currentlyAffected.SimpleCondition.Value) ==
                                              Convert.ToInt32(itemCompareValue, CultureInfo.InvariantCulture) == false;
                            break;
                        case DynamicItemDataFormatType.Date:
                            conditionResult = Convert.ToDateTime(currentlyAffected.SimpleCondition.Value) !=
                                              Convert.ToDateTime(itemCompareValue, CultureInfo.InvariantCulture);
                            break;
                        case DynamicItemDataFormatType.Float:
                            // Doubles are compared exactly, so values that differ only by binary
                            // rounding (0.1 + 0.2 against 0.3) count as not equal.
                            conditionResult = Convert.ToDouble(currentlyAffected.SimpleCondition.Value) ==
                                              Convert.ToDouble(itemCompareValue, CultureInfo.InvariantCulture) == false;
                            break;
                        default:
                            conditionResult = false;
                            break;
                    }
                    break;
                // Compare left greater then right --> '>'
                case ValidationComparer.GreaterThan:
                    switch (currentlyAffected.SimpleCondition.ValueType)
                    {
                        case DynamicItemDataFormatType.String:
                            throw new ArgumentException("String can't be compared with '>'");
                        case DynamicItemDataFormatType.Int:
                            conditionResult = Convert.ToInt32(itemCompareValue, CultureInfo.InvariantCulture) >
                                              Convert.ToInt32(currentlyAffected.SimpleCondition.Value);
                            break;
                        case DynamicItemDataFormatType.Date:
                            conditionResult = Convert.ToDateTime(itemCompareValue, CultureInfo.InvariantCulture) >
                                              Convert.ToDateTime(currentlyAffected.SimpleCondition.Value);
                            break;
                        case DynamicItemDataFormatType.Float:
                            conditionResult = Convert.ToDouble(itemCompareValue, CultureInfo.InvariantCulture) >
                                              Convert.ToDouble(currentlyAffected.SimpleCondition.Value);
                            break;
                        default:
                            conditionResult = false;
                            break;
                    }
                    break;
                // Compare left smaller or equal then right --> '<='
                case ValidationComparer.LessThanOrEqual:
                    switch (currentlyAffected.SimpleCondition.ValueType)
                    {
                        case DynamicItemDataFormatType.String:
                            throw new ArgumentException("String can't be compared with '<='");
                        case DynamicItemDataFormatType.Int:
                            conditionResult = Convert.ToInt32(itemCompareValue, CultureInfo.InvariantCulture) <=
                                              Convert.ToInt32(currentlyAffected.SimpleCondition.Value);
                            break;
                        case DynamicItemDataFormatType.Date:
                            conditionResult = Convert.ToDateTime(itemCompareValue, CultureInfo.InvariantCulture) <=
                                              Convert.ToDateTime(currentlyAffected.SimpleCondition.Value);
                            break;
                        case DynamicItemDataFormatType.Float:
                            conditionResult = Convert.ToDouble(itemCompareValue, CultureInfo.InvariantCulture) <=
                                              Convert.ToDouble(currentlyAffected.SimpleCondition.Value);
                            break;
                        default:
                            conditionResult = false;
                            break;
                    }
                    break;
                // Compare left greater or equal then right --> '>='
                case ValidationComparer.GreaterThanOrEqual:
                    switch (currentlyAffected.SimpleCondition.ValueType)
                    {
                        case DynamicItemDataFormatType.String:
                            throw new ArgumentException("String can't be compared with '>='");
                        case DynamicItemDataFormatType.Int:
                            conditionResult = Convert.ToInt32(itemCompareValue, CultureInfo.InvariantCulture) >=
                                              Convert.ToInt32(currentlyAffected.SimpleCondition.Value);
                            break;
                        case DynamicItemDataFormatType.Date:
                            conditionResult = Convert.ToDateTime(itemCompareValue, CultureInfo.InvariantCulture) >=
                                              Convert.ToDateTime(currentlyAffected.SimpleCondition.Value);
                            break;
                        case DynamicItemDataFormatType.Float:
                            conditionResult = Convert.ToDouble(itemCompareValue, CultureInfo.InvariantCulture) >=
                                              Convert.ToDouble(currentlyAffected.SimpleCondition.Value);
                            break;
                        default:
                            conditionResult = false;
                            break;
                    }
                    break;
                // Compare left contains right --> Contains()
                case ValidationComparer.Contains:
                    switch (currentlyAffected.SimpleCondition.ValueType)
                    {
                        case DynamicItemDataFormatType.String:
                            // string.Contains is ordinal and case-sensitive. For example, a form
                            // value of "Order 123" with the configured value "123" gives true, and
                            // with "order" gives false.
                            conditionResult = itemCompareValue.ToString().Contains(currentlyAffected.SimpleCondition.Value);
                            break;
                        case DynamicItemDataFormatType.Int:
                            throw new ArgumentException("Integer type can't use compare type 'Contains'");
                        case DynamicItemDataFormatType.Date:
                            throw new ArgumentException("Date type can't use compare type 'Contains'");
                        case DynamicItemDataFormatType.Float:
                            throw new ArgumentException("Float type can't use compare type 'Contains'");
                        default:
                            conditionResult = false;
                            break;
                    }
                    break;
                // Compare left does not contain right --> !Contains()
                case ValidationComparer.NotContains:
                    switch (currentlyAffected.SimpleCondition.ValueType)
                    {
                        case DynamicItemDataFormatType.String:
                            // This is the exact negation of the Contains case, so an empty
                            // configured value, which every string contains, always gives false
                            // here.
                            conditionResult = itemCompareValue.ToString().Contains(currentlyAffected.SimpleCondition.Value) ==
                                              false;
                            break;
                        case DynamicItemDataFormatType.Int:
                            throw new ArgumentException("Integer type can't use compare type 'Not Contains'");
                        case DynamicItemDataFormatType.Date:
                            throw new ArgumentException("Date type can't use compare type 'Not Contains'");
                        case DynamicItemDataFormatType.Float:
                            throw new ArgumentException("Float type can't use compare type 'Not Contains'");
                        default:
                            conditionResult = false;
                            break;
                    }
                    break;
                // Compare left starts with right --> StartsWith()
                case ValidationComparer.StartsWith:
                    switch (currentlyAffected.SimpleCondition.ValueType)
                    {
                        case DynamicItemDataFormatType.String:
                            // StartsWith(string) uses a culture-sensitive, case-sensitive
                            // comparison. For example, a form value of "INV-001" with the
                            // configured value "INV" gives true.
                            conditionResult = itemCompareValue.ToString().StartsWith(currentlyAffected.SimpleCondition.Value);
                            break;
                        case DynamicItemDataFormatType.Int:
                            throw new ArgumentException("Integer type can't use compare type 'Starts with'");
                        case DynamicItemDataFormatType.Date:
                            throw new ArgumentException("Date type can't use compare type 'Starts with'");
                        case DynamicItemDataFormatType.Float:
                            throw new ArgumentException("Float type can't use compare type 'Starts with'");
                        default:
                            conditionResult = false;
                            break;
                    }
                    break;
                // Compare left does not start with right --> !StartsWith()
                case ValidationComparer.NotStartWith:
                    switch (currentlyAffected.SimpleCondition.ValueType)
                    {
                        case DynamicItemDataFormatType.String:
                            // The negation of StartsWith under the same comparison rules.
                            conditionResult = itemCompareValue.ToString().StartsWith(currentlyAffected.SimpleCondition.Value) ==
                                              false;
                            break;
                        case DynamicItemDataFormatType.Int:
                            throw new ArgumentException("Integer type can't use compare type 'Not Starts with'");
                        case DynamicItemDataFormatType.Date:
                            throw new ArgumentException("Date type can't use compare type 'Not Starts with'");
                        case DynamicItemDataFormatType.Float:
                            throw new ArgumentException("Float type can't use compare type 'Not Starts with'");
                        default:
                            conditionResult = false;
                            break;
                    }
                    break;
                // Compare left ends with right --> EndsWith()
                case ValidationComparer.EndsWith:
                    switch (currentlyAffected.SimpleCondition.ValueType)
                    {
                        case DynamicItemDataFormatType.String:
                            // Uses the same culture-sensitive, case-sensitive rule as StartsWith.
                            // For example, "INV-001" ending with "001" gives true.
                            conditionResult = itemCompareValue.ToString().EndsWith(currentlyAffected.SimpleCondition.Value);
                            break;
                        case DynamicItemDataFormatType.Int:
                            throw new ArgumentException("Integer type can't use compare type 'End with'");
                        case DynamicItemDataFormatType.Date:
                            throw new ArgumentException("Date type can't use compare type 'End with'");
                        case DynamicItemDataFormatType.Float:
                            throw new ArgumentException("Float type can't use compare type 'End with'");
                        default:
                            conditionResult = false;
                            break;
                    }
                    break;
                // Compare left does not end with right --> !EndsWith()
                case ValidationComparer.NotEndsWith:
                    switch (currentlyAffected.SimpleCondition.ValueType)
                    {
                        case DynamicItemDataFormatType.String:
                            // The negation of EndsWith.
                            conditionResult = itemCompareValue.ToString().EndsWith(currentlyAffected.SimpleCondition.Value) == false;
                            break;
                        case DynamicItemDataFormatType.Int:
                            throw new ArgumentException("Integer type can't use compare type 'Not end with'");
                        case DynamicItemDataFormatType.Date:
                            throw new ArgumentException("Date type can't use compare type 'Not end with'");
                        case DynamicItemDataFormatType.Float:
                            throw new ArgumentException("Float type can't use compare type 'Not end with'");
                        default:
                            conditionResult = false;
                            break;
                    }
                    break;
                default:
                    // Comparer values not handled above leave the condition false, which produces
                    // an empty function name.
                    conditionResult = false;
                    break;
            }

            // A false result therefore shows up to the caller only as string.Empty, not as an
            // exception or a flag.
            if (conditionResult)
            {
                realUniversalfunctionToUse = currentlyAffected.SimpleCondition.UniversalFunction;
            }

            return realUniversalfunctionToUse;
        }

        /// <summary>
        /// Runs the configured SQL after two substitution passes and maps its single string result
        /// to a universal function through SqlCondition.ConditionResults. First, dynamic item
        /// keywords are replaced with form data for the row and data object key. Then .NET snippets
        /// are executed with a DotNetEventObject built from row, key and extendedEventInformation.
        /// The order matters, because the snippet pass sees SQL that already contains the form
        /// values. The data layer is called with SkipParsing, so the text runs as produced.
        /// </summary>
        public static string GetUniversalFunctionToUseFromAdvancedCondition(ValidationConfig validationConfig, SBO.UI.B1Form eventForm,
                                                                            int row, string formDataObjectKey, object extendedEventInformation)
        {
            // Advanced Condition
            var sql = validationConfig.SqlCondition.Sql;

            // Replace possible dynamic item data
            sql = DynamicItemData.ReplaceDynamicKeywordsWithData(row, eventForm, sql, formDataObjectKey);
            // Replace possible .Net code
            sql = Shared.Control.DotNetCodeExecutorController.ReplaceDotNotSnippetIfExist(
                                                                                     sql, eventForm,
                                                                                     SBO.QuariFen.Addon.AddonData,
                                                                                     new
                                                                                         Shared.Model.DotNetEventObject(
                                                                                         row, formDataObjectKey,
                                                                                         extendedEventInformation));

            // Holds the query's value as a string; every comparison below is against this text.
            var result = string.Empty;
            // Get the the item to compare dynamically
            try
            {
                // The best available data layer instance is chosen on each call, and the query is
                // expected to yield one value read as a string.
                result = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(sql, SBO.QueryParsingOptions.SkipParsing);
            }
            catch (Exception e)
            {
                // Any failure is rethrown as SqlErrorException, carrying the configuration's
                // DocEntry in the message, the final substituted SQL, and the original exception,
                // so the failing rule and statement can be identified.
                throw new SBO.QuariFen.Model.SqlErrorException(string.Format("Error during Execution of B1 Validation SQL for configuration '{0}'", validationConfig.DocEntry), sql, e);
            }

            // Check if it contains the select result
            var foundMatchInSqlQueryResults = false;
            var realUniversalfunctionToUse = string.Empty;
            var resultCounter = 0;
            // A linear scan that stops at the first matching line, so with duplicate result values
            // only the earliest line's function is used. For example, with a result of "1" and
            // lines ("0" → A, "1" → B, "1" → C), the method returns B.
            while (foundMatchInSqlQueryResults == false && resultCounter < validationConfig.SqlCondition.ConditionResults.Count)
            {
                // The match is exact string equality, so "1 " or "01" do not match a line value of
                // "1", and case counts.
                if (validationConfig.SqlCondition.ConditionResults[resultCounter].ConditionResult == result)
                {
                    realUniversalfunctionToUse = validationConfig.SqlCondition.ConditionResults[resultCounter].UniversalFunction;
                    foundMatchInSqlQueryResults = true;
                }
                else
                {
                    ++resultCounter;
                }
            }
            // Empty when the result list is empty or no line matches the query result.
            return realUniversalfunctionToUse;
        }
    }
}
