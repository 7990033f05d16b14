/*
 * Folds a configured value from each row of a line loop into a shared text result and a shared
 * numeric result on Module, then decides from those results which follow-up universal functions to
 * run. CollectLineResult is called once per row. It resolves the value through SQL substitution,
 * dynamic keywords and $[LINNUM], then merges it according to the action type. ExecuteFinalResult
 * is called afterwards with the final-result entries. It tests each entry's condition against the
 * shared results and runs the named function when the condition holds. Its finally block resets
 * both results and the min/max flag, so the next loop starts from empty text and zero.
 */
using System;
using System.Collections.Generic;
using UniversalFunctions.Model;
using SBO;
using System.Collections;
using SBO.Businesslogic;
using SBO.UI;
using System.Text.RegularExpressions;
using System.Globalization;
using UniversalFunctions.Control;

namespace UniversalFunctions.Functions.LineLoop.Control
{
    public static class FinalResultHandler
    {
        /// <summary>
        /// Marker for a line break inside a configured value. Append turns it into a closing
        /// bracket, a space and a carriage return. IgnoreIfPreviousValue and Overwrite turn it into
        /// a bare carriage return.
        /// </summary>
        private const string NewLineKeyword = "<NEWLINE>";
        /// <summary>
        /// Becomes true once a Min or Max row has parsed successfully. This lets SetMinValue and
        /// SetMaxValue tell a running value that has reached 0 apart from the untouched starting 0.
        /// It is cleared only in ExecuteFinalResult's finally block.
        /// </summary>
        private static bool _minMaxCollected;

        /// <summary>
        /// Resolution runs in a fixed order: SQL values first, then dynamic keywords in SQL output
        /// style, then the line number. The result is merged into Module's shared text and double.
        /// </summary>
        public static void CollectLineResult(ConfigurationLineLoopActionFinalResult actionFinalResult, int row, B1Form eventForm, IFunctionActivationArguments activationArguments)
        {
            // Returns before any action type is applied, so a row with an empty configured value
            // is not even counted.
            if (string.IsNullOrEmpty(actionFinalResult.Value)) return;

            var finalResultValue = UniversalFunctionController.GetSqlValuesToSet(eventForm, row, actionFinalResult.Value, activationArguments);
            finalResultValue = DynamicItemData.ReplaceDynamicKeywordsWithData(row, eventForm, finalResultValue, DynamicItemDataOutputStyle.Sql, activationArguments.CommonEvent.FormDataObjectKey);
            finalResultValue = ReplaceSpecialLineNumKeyword(finalResultValue, row);

            switch (actionFinalResult.Type)
            {
                case ConfigurationLineLoopActionFinalResultType.Append:
                    // Each row's text is wrapped in brackets, so rows "A" and "B" build "[A] [B]
                    // ". A value such as "A<NEWLINE>" yields "[A] \r" instead, which starts a new
                    // line in the text.
                    if (finalResultValue.Contains(NewLineKeyword))
                        Module.LineLoopResultAsString += "[" + finalResultValue.Replace(NewLineKeyword, "] \r");
                    else
                        Module.LineLoopResultAsString += "[" + finalResultValue + "] ";
                    break;
                // Keeps the first value seen: the double is set only while it is still 0, and the
                // text only while it is empty. Rows "7" then "9" leave 7 and "7". A row that
                // parses to 0 leaves the double at 0, so a later numeric row can still take its
                // place.
                case ConfigurationLineLoopActionFinalResultType.IgnoreIfPreviousValue:
                    string finalResultValueAsString = finalResultValue.Replace(NewLineKeyword, "\r");
                    double actionLineLoopResult;
                    // Parsing uses NumberStyles.Any with the invariant culture, so "1,234.5" reads
                    // as 1234.5. Text that does not parse leaves the double alone, but it can
                    // still become the stored text below.
                    if (double.TryParse(finalResultValueAsString, NumberStyles.Any, CultureInfo.InvariantCulture, out actionLineLoopResult))
                        if (Module.LineLoopResultAsDouble == 0)
                            Module.LineLoopResultAsDouble = actionLineLoopResult;
                    if (Module.LineLoopResultAsString == string.Empty)
                        Module.LineLoopResultAsString = finalResultValueAsString;
                    break;
                // The last row wins for the text. The double changes only when that row parses, so
                // a final non-numeric row replaces the text but keeps the previous number.
                case ConfigurationLineLoopActionFinalResultType.Overwrite:
                    finalResultValueAsString = finalResultValue.Replace(NewLineKeyword, "\r");
                    if (double.TryParse(finalResultValueAsString, NumberStyles.Any, CultureInfo.InvariantCulture, out actionLineLoopResult))
                        Module.LineLoopResultAsDouble = actionLineLoopResult;
                    Module.LineLoopResultAsString = finalResultValueAsString;
                    break;
                // Ignores the resolved value and adds 1 for every row that reaches this point,
                // that is, every row whose configured value is non-empty.
                case ConfigurationLineLoopActionFinalResultType.Count:
                    Module.LineLoopResultAsDouble += 1;
                    break;
                // Sum, Min and Max parse the resolved value as it stands, without replacing the
                // line-break marker first. A value containing the marker therefore fails to parse
                // and throws.
                case ConfigurationLineLoopActionFinalResultType.Sum:
                    SetSumValue(finalResultValue);
                    break;
                case ConfigurationLineLoopActionFinalResultType.Min:
                    SetMinValue(finalResultValue); ;
                    break;
                case ConfigurationLineLoopActionFinalResultType.Max:
                    SetMaxValue(finalResultValue); ;
                    break;
                // Any action type not listed here stops the loop with an ArgumentException that
                // names the configuration class.
                default:
                    throw new ArgumentException("Unknown " + typeof(ConfigurationLineLoopActionFinalResult).Name);
            }
        }

        /// <summary>
        /// Adds each parsed row to the shared double, which is 0 after a reset. Rows "1.5", "2" and
        /// "-0.5" leave 3. Non-numeric text throws, so no later rows are added.
        /// </summary>
        private static void SetSumValue(string value)
        {
            double result;
            if (!double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
                throw new Exception(LRF.Translation.ErrorParsingFinalResultAsSum);
            Module.LineLoopResultAsDouble += result;
        }

        /// <summary>
        /// Trace for rows "4", "-2" and "0": the first row finds 0 with the flag clear, switches to
        /// double.MaxValue, and 4 becomes the minimum. Then -2 replaces it, and 0 is not smaller,
        /// so the result is -2.
        /// </summary>
        private static void SetMinValue(string value)
        {
            // Zero in the shared double means nothing has been collected yet, so it is replaced by
            // double.MaxValue before comparing. Any parsed value is then smaller, and the first
            // line sets the minimum. A running minimum that has become exactly 0 is kept.
            if (Module.LineLoopResultAsDouble == 0 && !_minMaxCollected) Module.LineLoopResultAsDouble = double.MaxValue;
            double result;
            if (!double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
                throw new Exception(LRF.Translation.ErrorParsingFinalResultAsMin);
            // Set only after a successful parse, so a row that throws does not mark anything as
            // collected.
            _minMaxCollected = true;
            if (result < Module.LineLoopResultAsDouble)
                Module.LineLoopResultAsDouble = result;
        }

        /// <summary>
        /// Mirrors SetMinValue but starts from double.MinValue, so the first parsed value becomes
        /// the maximum however negative it is. Rows "-3" and "-8" leave -3, and a running maximum
        /// of exactly 0 is kept because the flag is already set.
        /// </summary>
        private static void SetMaxValue(string value)
        {
            if (Module.LineLoopResultAsDouble == 0 && !_minMaxCollected) Module.LineLoopResultAsDouble = double.MinValue;
            double result;
            if (!double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
                throw new Exception(LRF.Translation.ErrorParsingFinalResultAsMax);
            _minMaxCollected = true;
            if (result > Module.LineLoopResultAsDouble)
                Module.LineLoopResultAsDouble = result;
        }

        /// <summary>
        /// Replaces every occurrence of $[LINNUM], in any letter case, with the decimal row number.
        /// When there is no match, the value is returned unchanged.
        /// </summary>
        private static string ReplaceSpecialLineNumKeyword(string value, int row)
        {
            if (Regex.IsMatch(value, @"\$\[LINNUM\]", RegexOptions.IgnoreCase))
                value = Regex.Replace(value, @"\$\[LINNUM\]", row.ToString(), RegexOptions.IgnoreCase);
            return value;
        }

        /// <summary>
        /// Entries are processed in order, and each can launch at most one universal function. This
        /// method does not change the shared results between entries.
        /// </summary>
        public static void ExecuteFinalResult(IEnumerable<ConfigurationLineLoopFinalResult> finalResultEntries, IFunctionActivationArguments activationArguments)
        {
            // The finally block resets the results even when a comparison or an executed function
            // throws, so a failed run does not carry its totals into the next loop.
            try
            {
                foreach (var finalResultEntryConfiguration in finalResultEntries)
                {
                    // Starts as false, so an unlisted condition, or a compare type and value type
                    // pair not handled below, skips the function.
                    var executeUniversalFunction = false;
                    switch (finalResultEntryConfiguration.Condition)
                    {
                        case ConfigurationLineLoopFinalResultCondition.AlwaysExecute:
                            executeUniversalFunction = true;
                            break;
                        case ConfigurationLineLoopFinalResultCondition.ExecuteIfNotEmpty:
                            // Looks only at the text. Count, Sum, Min and Max write only the
                            // double, so after a reset this condition stays false for them.
                            executeUniversalFunction = Module.LineLoopResultAsString != string.Empty;
                            break;
                        case ConfigurationLineLoopFinalResultCondition.ExecuteIfConditionMet:
                            // The compare value is resolved like a row value but against row 0 of
                            // the current form, and $[LINNUM] is not replaced.
                            var compareValue = UniversalFunctionController.GetSqlValuesToSet(activationArguments.CurrentForm, 0, finalResultEntryConfiguration.ConditionCompareValue, activationArguments);
                            compareValue = DynamicItemData.ReplaceDynamicKeywordsWithData(0, activationArguments.CurrentForm, compareValue, DynamicItemDataOutputStyle.Sql, activationArguments.CommonEvent.FormDataObjectKey);

                            switch (finalResultEntryConfiguration.ConditionCompareType)
                            {
                                case ConfigurationLineLoopFinalResultCompareType.LessThan:
                                case ConfigurationLineLoopFinalResultCompareType.GreaterThan:
                                case ConfigurationLineLoopFinalResultCompareType.LessThanOrEqual:
                                case ConfigurationLineLoopFinalResultCompareType.GreaterThanOrEqual:
                                case ConfigurationLineLoopFinalResultCompareType.Between:
                                    // Ordering and range comparisons need numbers, so a String
                                    // value type throws here.
                                    switch (finalResultEntryConfiguration.ConditionCompareValueType)
                                    {
                                        case ConfigurationLineLoopFinalResultCompareValueType.String:
                                            throw new Exception(LRF.Translation.AStringValueCannotBeCompared);
                                        case ConfigurationLineLoopFinalResultCompareValueType.Numeric:
                                            executeUniversalFunction = CompareNumericValue(compareValue, finalResultEntryConfiguration.ConditionCompareType);
                                            break;
                                    }
                                    break;
                                // Equality works in both modes. String compares the accumulated
                                // text, and Numeric compares the rounded double.
                                case ConfigurationLineLoopFinalResultCompareType.Equal:
                                case ConfigurationLineLoopFinalResultCompareType.NotEqual:
                                    switch (finalResultEntryConfiguration.ConditionCompareValueType)
                                    {
                                        case ConfigurationLineLoopFinalResultCompareValueType.String:
                                            executeUniversalFunction = CompareStringValue(compareValue, finalResultEntryConfiguration.ConditionCompareType);
                                            break;
                                        case ConfigurationLineLoopFinalResultCompareValueType.Numeric:
                                            executeUniversalFunction = CompareNumericValue(compareValue, finalResultEntryConfiguration.ConditionCompareType);
                                            break;
                                    }
                                    break;
                                case ConfigurationLineLoopFinalResultCompareType.Contains:
                                case ConfigurationLineLoopFinalResultCompareType.NotContains:
                                case ConfigurationLineLoopFinalResultCompareType.StartsWith:
                                case ConfigurationLineLoopFinalResultCompareType.EndsWith:
                                case ConfigurationLineLoopFinalResultCompareType.NotStartWith:
                                case ConfigurationLineLoopFinalResultCompareType.NotEndsWith:
                                    // Substring and prefix/suffix tests need text, so a Numeric
                                    // value type throws here.
                                    switch (finalResultEntryConfiguration.ConditionCompareValueType)
                                    {
                                        case ConfigurationLineLoopFinalResultCompareValueType.String:
                                            executeUniversalFunction = CompareStringValue(compareValue, finalResultEntryConfiguration.ConditionCompareType);
                                            break;
                                        case ConfigurationLineLoopFinalResultCompareValueType.Numeric:
                                            throw new Exception(LRF.Translation.ANumericValueCannotBeCompared);
                                    }
                                    break;
                            }
                            break;
                    }

                    // An empty function name skips execution even when the condition is met.
                    // Otherwise the function runs with a clone of the activation arguments built
                    // from its name.
                    if (executeUniversalFunction && finalResultEntryConfiguration.UniversalFunctionToExecute != string.Empty)
                    {
                        Module.ExecuteUniversalFunction(finalResultEntryConfiguration.UniversalFunctionToExecute, activationArguments.Clone(finalResultEntryConfiguration.UniversalFunctionToExecute));
                    }
                }
            }
            finally
            {
                // Clears both shared results and the min/max flag so the next loop starts from
                // empty text and zero.
                Module.LineLoopResultAsString = "";
                Module.LineLoopResultAsDouble = 0;
                _minMaxCollected = false;
            }
        }

        /// <summary>
        /// Returns false for compare types outside the eight listed below. For example, the text
        /// "[A] [B] " with Contains "b]" compares "[A] [B] " against "B]" and gives true.
        /// </summary>
        private static bool CompareStringValue(string value, ConfigurationLineLoopFinalResultCompareType finalResultCompareType)
        {
            bool result = false;
            // Both sides are upper-cased with the invariant culture, so every string comparison
            // ignores case. The right-hand side is the resolved compareValue.
            string valueToCheck = Module.LineLoopResultAsString.ToString(CultureInfo.InvariantCulture).ToUpperInvariant();
            string compareValue = value.ToUpperInvariant();
            switch (finalResultCompareType)
            {
                case ConfigurationLineLoopFinalResultCompareType.Equal:
                    result = valueToCheck == compareValue;
                    break;
                case ConfigurationLineLoopFinalResultCompareType.NotEqual:
                    result = valueToCheck != compareValue;
                    break;
                case ConfigurationLineLoopFinalResultCompareType.Contains:
                    result = valueToCheck.Contains(compareValue);
                    break;
                case ConfigurationLineLoopFinalResultCompareType.NotContains:
                    result = !valueToCheck.Contains(compareValue);
                    break;
                case ConfigurationLineLoopFinalResultCompareType.StartsWith:
                    result = valueToCheck.StartsWith(compareValue);
                    break;
                case ConfigurationLineLoopFinalResultCompareType.EndsWith:
                    result = valueToCheck.EndsWith(compareValue);
                    break;
                case ConfigurationLineLoopFinalResultCompareType.NotStartWith:
                    result = !valueToCheck.StartsWith(compareValue);
                    break;
                case ConfigurationLineLoopFinalResultCompareType.NotEndsWith:
                    result = !valueToCheck.EndsWith(compareValue);
                    break;
            }
            return result;
        }

        /// <summary>
        /// The accumulated double is rounded to six decimals before comparing. A sum of 0.1 and
        /// 0.2, held as 0.30000000000000004, therefore matches the compare value "0.3" under Equal.
        /// </summary>
        private static bool CompareNumericValue(string value, ConfigurationLineLoopFinalResultCompareType compareType)
        {
            bool result = false;
            double valueAsNumber = 0;
            // Between skips this parse because its value holds two numbers; for Between,
            // valueAsNumber stays 0 and is not used.
            if (compareType != ConfigurationLineLoopFinalResultCompareType.Between && !double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out valueAsNumber))
                throw new Exception(LRF.Translation.ErrorParsingCompareValueAsNumeric);
            double lineLoopResult = Math.Round(Module.LineLoopResultAsDouble, 6);
            switch (compareType)
            {
                case ConfigurationLineLoopFinalResultCompareType.Equal:
                    result = lineLoopResult == valueAsNumber;
                    break;
                case ConfigurationLineLoopFinalResultCompareType.NotEqual:
                    result = lineLoopResult != valueAsNumber;
                    break;
                case ConfigurationLineLoopFinalResultCompareType.LessThan:
                    result = lineLoopResult < valueAsNumber;
                    break;
                case ConfigurationLineLoopFinalResultCompareType.GreaterThan:
                    result = lineLoopResult > valueAsNumber;
                    break;
                case ConfigurationLineLoopFinalResultCompareType.LessThanOrEqual:
                    result = lineLoopResult <= valueAsNumber;
                    break;
                case ConfigurationLineLoopFinalResultCompareType.GreaterThanOrEqual:
                    result = lineLoopResult >= valueAsNumber;
                    break;
                case ConfigurationLineLoopFinalResultCompareType.Between:
                    // Expects "low|high" with both ends inclusive, so "10|20" matches 10, 15 and
                    // 20. Parts after the second are ignored, and a value without a pipe leaves
                    // the result false without an error.
                    var rangeValueAsSplitArray = value.Split('|');
                    if (rangeValueAsSplitArray.Length >= 2)
                    {
                        double startRangeValueAsNumber;
                        if (!double.TryParse(rangeValueAsSplitArray[0], NumberStyles.Any, CultureInfo.InvariantCulture, out startRangeValueAsNumber))
                            throw new Exception(LRF.Translation.ErrorParsingCompareValueAsNumeric);
                        double endRangeValueAsNumber;
                        if (!double.TryParse(rangeValueAsSplitArray[1], NumberStyles.Any, CultureInfo.InvariantCulture, out endRangeValueAsNumber))
                            throw new Exception(LRF.Translation.ErrorParsingCompareValueAsNumeric);
                        result = lineLoopResult >= startRangeValueAsNumber && lineLoopResult <= endRangeValueAsNumber;
                    }
                    break;
            }
            return result;
        }
    }
}
