namespace UniversalFunctions.Functions.Macro.Scripter.Helpers
{
    using System.Text.RegularExpressions;

    using UniversalFunctions.Functions.Macro.Scripter.Control;

    /// <summary>
    /// Helper for dealing with stores.
    /// </summary>
    internal static class StoreHelper
    {
        /// <summary>
        /// The regex for finding and working with stores
        /// </summary>
        private const string StoreRegex = @"[^\@](?<store>@STORE[\d]+)";

        /// <summary>
        /// An identifier for semicolons
        /// </summary>
        internal const string SemicolonIdentifier = "BOY_SEMICOLON_BOY";

        /// <summary>
        /// Replacing the stores in the value for values suitable for a Transfer call.
        /// </summary>
        /// <param name="valueToCheck">
        /// The value to check.
        /// </param>
        /// <returns>
        /// Returns the new value.
        /// </returns>
        public static string ReplaceStoreTransfer(string valueToCheck)
        {
            // Find all, example: @STORE0 and @STORE1
            var r = new Regex(StoreRegex, RegexOptions.IgnoreCase);
            // A match needs one character other than "@" before it. So "x @STORE12" yields group
            // "@STORE12", while "@@STORE12" yields nothing.
            var mc = r.Matches(valueToCheck);

            // If we find any, replace them
            if (mc.Count > 0)
            {
                for (var i = 0; i < mc.Count; i++)
                {
                    var variable = mc[i].Groups["store"].Value;
                    // Every occurrence is replaced, for example "@STORE3" becomes "STORE3".
                    valueToCheck = valueToCheck.Replace(variable, variable.Replace("@", string.Empty));
                }

            }

            // If it's @@STORE, double
            valueToCheck = valueToCheck.Replace("@@STORE", "@STORE");

            return valueToCheck;
        }

        /// <summary>
        /// Replaces the stores with their respective values.
        /// </summary>
        /// <param name="valueToCheck">
        /// The value to check.
        /// </param>
        /// <returns>
        /// Returns the new value.
        /// </returns>
        public static string ReplaceStoreWithValue(string valueToCheck)
        {
            // Find all, example: @STORE0 and @STORE1
            var r = new Regex(StoreRegex, RegexOptions.IgnoreCase);
            var mc = r.Matches(valueToCheck);

            // If we find any, replace them
            if (mc.Count > 0)
            {
                for (var i = mc.Count - 1; i >= 0; i--)
                {
                    var variable = mc[i].Groups["store"].Value;
                    // The lookup key is the name without "@", in upper case: "@store2" looks up
                    // "STORE2".
                    var value = DataStore.GetValue(variable.Replace("@", string.Empty).ToUpperInvariant());
                    var group = mc[i].Groups["store"];
                    valueToCheck = valueToCheck.Remove(group.Index, group.Length).Insert(group.Index, value);
                }
            }

            // If it's @@STORE, double
            valueToCheck = valueToCheck.Replace("@@STORE", "@STORE");
            return valueToCheck;
        }

        /// <summary>
        /// Replaces the stores with their respective values.
        /// </summary>
        /// <param name="valueToCheck">
        /// The value to check.
        /// </param>
        /// <returns>
        /// Returns the new value.
        /// </returns>
        public static string ReplaceStoreWithValuePreCallingActivateMacro(string valueToCheck)
        {
            // Find all, example: @STORE0 and @STORE1
            var r = new Regex(StoreRegex, RegexOptions.IgnoreCase);
            var mc = r.Matches(valueToCheck);

            // If we find any, replace them
            if (mc.Count > 0)
            {
                for (var i = mc.Count - 1; i >= 0; i--)
                {
                    var variable = mc[i].Groups["store"].Value;
                    // A semicolon inside a stored value is carried as SemicolonIdentifier, so it
                    // does not reach the executor as ";".
                    var value = DataStore.GetValue(variable.Replace("@", string.Empty).ToUpperInvariant()).Replace(";", SemicolonIdentifier);
                    var group = mc[i].Groups["store"];
                    valueToCheck = valueToCheck.Remove(group.Index, group.Length).Insert(group.Index, value);
                }
            }

            // If it's @@STORE, double
            valueToCheck = valueToCheck.Replace("@@STORE", "@STORE");
            return valueToCheck;
        }
    }
}
