/*
 * Maps the two ways a line-loop final result can be compared, as text or as a number, from
 * invariant-culture enum values to translated labels.
 */
namespace UniversalFunctions.Functions.LineLoop.Control
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using UniversalFunctions.Model;

    public class LineLoopFinalResultCompareValueTypeController
    {
        #region Methods

        #region GetAsValidValues
        /// <summary>
        /// Each call returns a new two-entry dictionary, so a caller can change it without
        /// affecting others.
        /// </summary>
        public static Dictionary<string, string> GetAsValidValues()
        {
            var validValues = new Dictionary<string, string>();

            validValues.Add(Convert.ToInt32(ConfigurationLineLoopFinalResultCompareValueType.String).ToString(CultureInfo.InvariantCulture), UniversalFunctions.LRF.Translation.ResultAsString);
            validValues.Add(Convert.ToInt32(ConfigurationLineLoopFinalResultCompareValueType.Numeric).ToString(CultureInfo.InvariantCulture), UniversalFunctions.LRF.Translation.ResultAsNumber);

            return validValues;
        }
        #endregion

        #endregion
    }
}
