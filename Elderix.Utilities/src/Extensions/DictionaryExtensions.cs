using System.Collections.Generic;

namespace Elderix.Utilities.Extensions
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Puts the pair first in the dictionary's enumeration order (the order valid values are
        /// shown in). When the key is already there the dictionary is left as it is.
        /// </summary>
        public static void AddFixedValidValueInFront(this Dictionary<string, string> validValues,
            KeyValuePair<string, string> fixedValidValue)
        {
            if (validValues.ContainsKey(fixedValidValue.Key))
            {
                return;
            }

            var existing = new List<KeyValuePair<string, string>>(validValues);
            validValues.Clear();
            validValues.Add(fixedValidValue.Key, fixedValidValue.Value);
            foreach (var pair in existing)
            {
                validValues.Add(pair.Key, pair.Value);
            }
        }
    }
}
