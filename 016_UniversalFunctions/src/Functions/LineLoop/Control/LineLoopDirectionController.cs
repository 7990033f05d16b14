/*
 * Lists the two line-loop directions, each keyed by its integer value as invariant-culture text,
 * with a translated label.
 */
namespace UniversalFunctions.Functions.LineLoop.Control
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using UniversalFunctions.Model;

    public class LineLoopDirectionController
    {
        #region Methods

        #region GetAsValidValues
        /// <summary>
        /// Returns a new dictionary on each call, with keys that read the same under any locale.
        /// </summary>
        public static Dictionary<string, string> GetAsValidValues()
        {
            var validValues = new Dictionary<string, string>();

            validValues.Add(Convert.ToInt32(ConfigurationLineLoopDirection.FirstToLast).ToString(CultureInfo.InvariantCulture), UniversalFunctions.LRF.Translation.FirstToLast);
            validValues.Add(Convert.ToInt32(ConfigurationLineLoopDirection.LastToFirst).ToString(CultureInfo.InvariantCulture), UniversalFunctions.LRF.Translation.LastToFirst);

            return validValues;
        }
        #endregion

        #endregion
    }
}
