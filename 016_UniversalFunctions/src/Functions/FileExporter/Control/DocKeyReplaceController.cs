using System.Text.RegularExpressions;

namespace UniversalFunctions.Functions.FileExporter.Control
{
    /// <summary>
    /// Substitutes the document key into SQL or template text.
    /// </summary>
    class DocKeyReplaceController
    {
        /// <summary>
        /// Searches for all 'Dockey@' strings (case-insensitive) in the provided string and replaces them with the provided value
        /// </summary>
        /// <param name="key">The value to replace with</param>
        /// <param name="replace">The string to search in</param>
        /// <returns>String with replaced values</returns>
        public static string ReplaceDocKeyWithData(string key, string replace)
        {
            //Regular expression
            var regEx = new Regex("Dockey@", RegexOptions.IgnoreCase);
            // In Regex.Replace, "$" in the key is read as a substitution token. A key with "$1" or
            // "$0" is therefore not inserted literally.
            return regEx.Replace(replace, key);
        }

    }
}
