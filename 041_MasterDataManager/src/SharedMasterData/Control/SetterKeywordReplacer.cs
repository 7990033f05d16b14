/*
 * Swaps every case-insensitive Dockey@ in the text passed second for the key passed first, so
 * DOCKEY@ with key 42 becomes 42.
 */
namespace MasterDataManager.SharedMasterData.Control
{
    using System.Text.RegularExpressions;

    public class SetterKeywordReplacer
    {
        protected static string ReplaceDocKeyWithData(string key, string replace)
        {
            var r = new Regex("Dockey@", RegexOptions.IgnoreCase);
            return r.Replace(replace, key);
        }
    }
}
