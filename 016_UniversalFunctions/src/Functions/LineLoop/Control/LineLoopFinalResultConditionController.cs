/*
 * Lists the four conditions under which a line-loop final result runs, keyed by the enum's integer
 * value as invariant-culture text, with translated labels.
 */
namespace UniversalFunctions.Functions.LineLoop.Control
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using UniversalFunctions.Model;

    public class LineLoopFinalResultConditionController
    {
        #region Methods

        #region GetAsValidValues
        /// <summary>
        /// A new dictionary is built on each call. Add throws ArgumentException if two of the four
        /// enum members have the same integer value.
        /// </summary>
        public static Dictionary<string, string> GetAsValidValues()
        {
            var validValues = new Dictionary<string, string>();

            validValues.Add(Convert.ToInt32(ConfigurationLineLoopFinalResultCondition.DoNotExecute).ToString(CultureInfo.InvariantCulture), UniversalFunctions.LRF.Translation.DoNotExecute);
            validValues.Add(Convert.ToInt32(ConfigurationLineLoopFinalResultCondition.AlwaysExecute).ToString(CultureInfo.InvariantCulture), UniversalFunctions.LRF.Translation.AlwaysExecute);
            validValues.Add(Convert.ToInt32(ConfigurationLineLoopFinalResultCondition.ExecuteIfConditionMet).ToString(CultureInfo.InvariantCulture), UniversalFunctions.LRF.Translation.ExecuteIfConditionIsMet);
            // A new condition member gets no entry here unless a matching Add is placed in this
            // method.
            validValues.Add(Convert.ToInt32(ConfigurationLineLoopFinalResultCondition.ExecuteIfNotEmpty).ToString(CultureInfo.InvariantCulture), UniversalFunctions.LRF.Translation.ExecuteIfNotEmpty);

            return validValues;
        }
        #endregion

        #endregion
    }
}
