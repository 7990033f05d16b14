/*
 * Supplies the selectable final-result modes of a line-loop action as a map from each enum
 * member's integer value, written as invariant-culture text, to its translated label.
 */
namespace UniversalFunctions.Functions.LineLoop.Control
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using UniversalFunctions.Model;

    public class LineLoopActionFinalResultType
    {
        #region Methods

        #region GetAsValidValues
        /// <summary>
        /// Builds a new dictionary with seven entries on each call. Add throws if two enum members
        /// share an integer value, since their keys would collide.
        /// </summary>
        public static Dictionary<string, string> GetAsValidValues()
        {
            var validValues = new Dictionary<string, string>();

            // Invariant culture keeps the numeric key the same text under any user locale; for
            // example, a value of 2 is always "2".
            validValues.Add(Convert.ToInt32(ConfigurationLineLoopActionFinalResultType.Append).ToString(CultureInfo.InvariantCulture), UniversalFunctions.LRF.Translation.Append);
            validValues.Add(Convert.ToInt32(ConfigurationLineLoopActionFinalResultType.IgnoreIfPreviousValue).ToString(CultureInfo.InvariantCulture), UniversalFunctions.LRF.Translation.IgnoreIfPreviousValueExist);
            validValues.Add(Convert.ToInt32(ConfigurationLineLoopActionFinalResultType.Overwrite).ToString(CultureInfo.InvariantCulture), SBO.QuariFen.LRF.SboTranslation.Overwrite);
            validValues.Add(Convert.ToInt32(ConfigurationLineLoopActionFinalResultType.Count).ToString(CultureInfo.InvariantCulture), UniversalFunctions.LRF.Translation.Count);
            validValues.Add(Convert.ToInt32(ConfigurationLineLoopActionFinalResultType.Min).ToString(CultureInfo.InvariantCulture), UniversalFunctions.LRF.Translation.Min);
            validValues.Add(Convert.ToInt32(ConfigurationLineLoopActionFinalResultType.Max).ToString(CultureInfo.InvariantCulture), UniversalFunctions.LRF.Translation.Max);
            validValues.Add(Convert.ToInt32(ConfigurationLineLoopActionFinalResultType.Sum).ToString(CultureInfo.InvariantCulture), UniversalFunctions.LRF.Translation.Sum);

            return validValues;
        }
        #endregion

        #endregion
    }
}
