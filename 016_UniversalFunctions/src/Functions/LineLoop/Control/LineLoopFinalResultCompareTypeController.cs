/*
 * Provides the compare operators for a line-loop final-result condition as a map from each enum
 * value, as invariant-culture text, to a label. The label comes from either this module's
 * translations or the shared SBO translations.
 */
namespace UniversalFunctions.Functions.LineLoop.Control
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using UniversalFunctions.Model;

    public class LineLoopFinalResultCompareTypeController
    {
        #region Methods

        #region GetAsValidValues
        /// <summary>
        /// Creates thirteen entries on each call. A duplicate integer value among the enum members
        /// would make Add throw an ArgumentException.
        /// </summary>
        public static Dictionary<string, string> GetAsValidValues()
        {
            var validValues = new Dictionary<string, string>();

            // Only Equal and Between take their labels from this module's own translation class;
            // every other operator uses the shared SBO translations.
            validValues.Add(Convert.ToInt32(ConfigurationLineLoopFinalResultCompareType.Contains).ToString(CultureInfo.InvariantCulture), SBO.QuariFen.LRF.SboTranslation.Contains);
            validValues.Add(Convert.ToInt32(ConfigurationLineLoopFinalResultCompareType.EndsWith).ToString(CultureInfo.InvariantCulture), SBO.QuariFen.LRF.SboTranslation.EndsWith);
            validValues.Add(Convert.ToInt32(ConfigurationLineLoopFinalResultCompareType.Equal).ToString(CultureInfo.InvariantCulture), UniversalFunctions.LRF.Translation.Equal);
            validValues.Add(Convert.ToInt32(ConfigurationLineLoopFinalResultCompareType.GreaterThan).ToString(CultureInfo.InvariantCulture), SBO.QuariFen.LRF.SboTranslation.GreaterThan);
            validValues.Add(Convert.ToInt32(ConfigurationLineLoopFinalResultCompareType.GreaterThanOrEqual).ToString(CultureInfo.InvariantCulture), SBO.QuariFen.LRF.SboTranslation.GreaterThanOrEqual);
            validValues.Add(Convert.ToInt32(ConfigurationLineLoopFinalResultCompareType.LessThan).ToString(CultureInfo.InvariantCulture), SBO.QuariFen.LRF.SboTranslation.LessThan);
            validValues.Add(Convert.ToInt32(ConfigurationLineLoopFinalResultCompareType.LessThanOrEqual).ToString(CultureInfo.InvariantCulture), SBO.QuariFen.LRF.SboTranslation.LessThanOrEqual);
            validValues.Add(Convert.ToInt32(ConfigurationLineLoopFinalResultCompareType.NotContains).ToString(CultureInfo.InvariantCulture), SBO.QuariFen.LRF.SboTranslation.NotContains);
            validValues.Add(Convert.ToInt32(ConfigurationLineLoopFinalResultCompareType.NotEndsWith).ToString(CultureInfo.InvariantCulture), SBO.QuariFen.LRF.SboTranslation.NotEndsWith);
            validValues.Add(Convert.ToInt32(ConfigurationLineLoopFinalResultCompareType.NotEqual).ToString(CultureInfo.InvariantCulture), SBO.QuariFen.LRF.SboTranslation.NotEqual);
            // The enum member is NotStartWith while its label is NotStartsWith; both belong to the
            // same entry.
            validValues.Add(Convert.ToInt32(ConfigurationLineLoopFinalResultCompareType.NotStartWith).ToString(CultureInfo.InvariantCulture), SBO.QuariFen.LRF.SboTranslation.NotStartsWith);
            validValues.Add(Convert.ToInt32(ConfigurationLineLoopFinalResultCompareType.StartsWith).ToString(CultureInfo.InvariantCulture), SBO.QuariFen.LRF.SboTranslation.StartsWith);
            // Between gets a label named for its from-to syntax rather than a plain operator name.
            validValues.Add(Convert.ToInt32(ConfigurationLineLoopFinalResultCompareType.Between).ToString(CultureInfo.InvariantCulture), UniversalFunctions.LRF.Translation.BetweenSyntaxFromTo);

            return validValues;
        }
        #endregion

        #endregion
    }
}
