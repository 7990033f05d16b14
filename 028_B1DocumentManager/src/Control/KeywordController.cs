/*
 * Manages keyword configurations that are stored in the keyword user table and cached in one
 * static list. GetKeywords fills the cache from the database on first use and then filters it by
 * root type. UpdateKeywordConfigurations and DeleteKeyword write through B1UserTable and then
 * reload the whole cache with Refresh, so reads after a write see the database state. Validate
 * checks a list before it is saved. GetTypeFromKeyword parses a key of the form keyword-objecttype
 * against the cached keywords.
 */
using B1DocumentManager.LRF;
using B1DocumentManager.Model;
using SBO;
using SBO.QuariFen.LRF;
using SBO.DataAccess;
using SBO.DI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace B1DocumentManager.Control
{
    public static class KeywordController
    {
        /// <summary>
        /// Separator between keyword and object type in a key. GetTypeFromKeyword splits on the
        /// same character as a literal, and Validate rejects it inside a keyword.
        /// </summary>
        public const string DocumentKeywordSplitter = "-";
      
        /// <summary>
        /// Holds every configuration for all root types. It is null until the first GetKeywords
        /// call and is otherwise only replaced as a whole by Refresh.
        /// </summary>
        private static List<KeywordConfiguration> _cachedKeywordConfiguration;

        /// <summary>
        /// Builds a new dictionary on each call, keyed by the KeywordType's integer value as a
        /// string, with an empty entry first. Validate reads display names from it with the
        /// indexer, so every type it reports on needs an entry here.
        /// </summary>
        public static Dictionary<string, string> GetValidKeywordTypes()
        {
            return new Dictionary<string, string>
                       {
                            { string.Empty , string.Empty},
                           { ((int)KeywordType.ProfitCenter).ToString(), SboTranslation.ProfitCenter},
                           { ((int)KeywordType.Project).ToString(), SboTranslation.Project},
                           { ((int)KeywordType.Manual).ToString(), SboTranslation.Custom},
                           { ((int)KeywordType.Document).ToString(), SboTranslation.Document},
                           { ((int)KeywordType.SalesOpportunity).ToString(), SboTranslation.SalesOpportunity},
                           { ((int)KeywordType.JournalEntry).ToString(), Translation.JournalEntry},
                           { ((int)KeywordType.ProductionOrder).ToString(), SboTranslation.ProductionOrder},
                           { ((int)KeywordType.ServiceCall).ToString(), SboTranslation.ServiceCall},
                           { ((int)KeywordType.PaymentIn).ToString(), SboTranslation.IncomingPayment},
                           { ((int)KeywordType.PaymentOut).ToString(), SboTranslation.OutgoingPayment},
                       };
        }
    
        /// <summary>
        /// Returns a new list each time, but the configuration objects in it are shared with the
        /// cache. With includeFavorites false, favorites are dropped: for a root with keywords A
        /// (favorite) and B, the result holds only B.
        /// </summary>
        public static List<KeywordConfiguration> GetKeywords(RootType rootType, bool includeFavorites = true)
        {
            if (_cachedKeywordConfiguration == null)
                _cachedKeywordConfiguration = GetFromDatabase();

            return _cachedKeywordConfiguration.Where(configuration => configuration.Root == rootType && (includeFavorites || !configuration.Favorite)).ToList();
        }

        private static List<KeywordConfiguration> GetFromDatabase()
        {
            var keywordConfiguration = new List<KeywordConfiguration>();

            var sql = GetSqlForKeywords();

            // The reader is closed in the finally block even when a row conversion throws; the
            // partly built list is then discarded.
            var reader = SBO.DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sql);
            try
            {
                foreach (var row in reader.Rows)
                {
                    var keyword = row.GetValueAsString("U_" + UserTables.KeywordFields.Keyword);
                    var description = row.GetValueAsString("U_" + UserTables.KeywordFields.Description);
                    var type = (KeywordType)row.GetValueAsInteger("U_" + UserTables.KeywordFields.KeywordType);
                    var defaultValue = row.GetValueAsString("U_" + UserTables.KeywordFields.DefaultValue);
                    var validValues = row.GetValueAsString("U_" + UserTables.KeywordFields.ValidValues);
                    var code = row.GetValueAsString("Code");
                    var root = (RootType)row.GetValueAsInteger("U_" + UserTables.KeywordFields.Root);
                    // Only the exact string "Y" counts as favorite; empty, null or any other text
                    // means false.
                    var favorite = row.GetValueAsString("U_" + UserTables.KeywordFields.Favorite) == "Y";

                    var config = new KeywordConfiguration(keyword, description, type, defaultValue, validValues, code, root, favorite);
                    
                    keywordConfiguration.Add(config);
                }
            }
            finally
            {
                reader.Close();
            }

            return keywordConfiguration;
        }

        public static List<KeywordConfiguration> GetFavoriteKeywords(RootType rootType)
        {
            // Narrows the root's full keyword list, favorites included, down to the favorites.
            return GetKeywords(rootType).FindAll(configuration => configuration.Favorite);
        }

        private static string GetSqlForKeywords()
        {
            // Selects Code and the seven keyword columns with no WHERE clause, so rows for every
            // root type are loaded and GetKeywords filters them in memory.
            var sb = new StringBuilder();
            sb.AppendFormat("SELECT Code,");
            sb.AppendFormat(" U_{0},", UserTables.KeywordFields.DefaultValue);
            sb.AppendFormat(" U_{0},", UserTables.KeywordFields.Description);
            sb.AppendFormat(" U_{0},", UserTables.KeywordFields.Keyword);
            sb.AppendFormat(" U_{0},", UserTables.KeywordFields.KeywordType);
            sb.AppendFormat(" U_{0},", UserTables.KeywordFields.Root);
            sb.AppendFormat(" U_{0},", UserTables.KeywordFields.Favorite);
            sb.AppendFormat(" U_{0}", UserTables.KeywordFields.ValidValues);

            // ReSharper disable ConvertToConstant.Local
            var keywordTableName = UserTables.Keyword;
            // ReSharper restore ConvertToConstant.Local
            sb.AppendFormat(" FROM [@{0}] ", keywordTableName);

            return sb.ToString();
        }

        public static void UpdateKeywordConfigurations(IEnumerable<KeywordConfiguration> configurations)
        {
            // Each configuration with a Code is loaded by that key and updated; one without a Code
            // is added under an automatically generated code. A failed lookup, update or add
            // throws with the last error text and stops the loop. Rows handled before the failure
            // are already written, since no transaction is opened here.
            var t = new B1UserTable(UserTables.Keyword);

            foreach (var config in configurations)
            {
                var isUpdate = false;
                if(!string.IsNullOrEmpty(config.Code))
                {
                    if(!t.GetByKey(config.Code))
                    {
                        throw new Exception(GetLastError.ErrorNumberAndDescription);
                    }

                    isUpdate = true;
                }

                t["U_" + UserTables.KeywordFields.DefaultValue].ValueAsString = config.DefaultValue;
                t["U_" + UserTables.KeywordFields.Description].ValueAsString = config.Description;
                t["U_" + UserTables.KeywordFields.Keyword].ValueAsString = config.Keyword;
                t["U_" + UserTables.KeywordFields.KeywordType].ValueAsInteger = (int)config.Type;
                // Root is written as its integer value in text form, while Type uses the integer
                // setter; GetFromDatabase reads both back with GetValueAsInteger.
                t["U_" + UserTables.KeywordFields.Root].ValueAsString = ((int)config.Root).ToString();
                t["U_" + UserTables.KeywordFields.ValidValues].ValueAsString = config.ValidValues;
                t["U_" + UserTables.KeywordFields.Favorite].ValueAsBool = config.Favorite;

                if (isUpdate)
                {
                    if(!t.Update())
                    {
                        throw new Exception(GetLastError.ErrorNumberAndDescription);
                    }
                }
                else
                {
                    if (!t.AddWithAutoCode(true))
                    {
                        throw new Exception(GetLastError.ErrorNumberAndDescription);
                    }
                }

                // The cache is reloaded after every saved row, so saving five configurations means
                // five full reads of the table.
                Refresh();
            }
        }

        private static void Refresh()
        {
            _cachedKeywordConfiguration = GetFromDatabase();
        }

        public static void DeleteKeyword(string code)
        {
            var t = new B1UserTable(UserTables.Keyword);

            // A code that is not found removes nothing, but the cache is still reloaded.
            if (t.GetByKey(code))
            {
                t.Remove();
            }

            GC.Collect();

            Refresh();
        }

        /// <summary>
        ///  Validates 
        /// </summary>
        public static KeywordValidationResult Validate(List<KeywordConfiguration> keywordConfigurations)
        {
            // Checks run in order: duplicates across the whole list first, then the favorite
            // limit. With more than two favorites, the per-item checks are skipped and Keywords
            // stays empty. Otherwise an item is reported if it has a keyword but no description, a
            // type matching an accepted item, or an illegal character. Items that pass with a
            // non-empty keyword go into result.Keywords, and items with an empty keyword are never
            // accepted.
            var illegalCharacters = new[] {@"\", @"/", ":", "*", "?", "\"", "<", ">", "|","-","_"};

            var result = new KeywordValidationResult();

            if (KeywordsAreNotUnique(keywordConfigurations))
            {
                result.AddErrorMessage(Translation.AKeywordIsUsedMoreThanOnce);
            }

            if (ListHasTooManyFavorites(keywordConfigurations))
            {
                result.AddErrorMessage(Translation.YouCanOnlySelectTwoFavorites);
            }
            else
            {
                foreach (var configuration in keywordConfigurations)
                {
                    if (!string.IsNullOrEmpty(configuration.Keyword) && string.IsNullOrEmpty(configuration.Description))
                    {
                        result.AddErrorMessage(string.Format(Translation.KeywordIsMissingDescription, configuration.Keyword));
                        continue;
                    }

                    // Compares only against items accepted so far. The first item of a type is
                    // accepted; a later match is reported using the type's display name.
                    if (result.Keywords.Find(KeywordConfiguration.Find(configuration.Type)) != null)
                    {
                        var keywordType = GetValidKeywordTypes()[((int)configuration.Type).ToString()];
                        result.AddErrorMessage(string.Format(Translation.KeywordTypeIsUsedMoreThanOnce, keywordType));
                        continue;
                    }

                    if (!string.IsNullOrEmpty(configuration.Keyword))
                    {
                        var isAdded = false;
                        // Adds one error per illegal character found. For example, keyword "a-b_c"
                        // gives two errors, one for "-" and one for "_", and is not accepted.
                        foreach (var containsIllegalChar in illegalCharacters.Where(illegalChar => configuration.Keyword.Contains(illegalChar)))
                        {
                            result.AddErrorMessage(string.Format(Translation.KeywordContainsIllegalCharacter, configuration.Keyword, containsIllegalChar));
                            isAdded = true;
                        }

                        if (!isAdded)
                        {
                            result.Keywords.Add(configuration);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Counts each item against the whole list with Equals, and the first count above one ends
        /// the search with true. This is quadratic in list length, and an empty list gives false.
        /// </summary>
        private static bool KeywordsAreNotUnique(List<KeywordConfiguration> configurations)
        {
            var invalid = false;

            foreach (var configuration in configurations)
            {
                var config = configuration;
                invalid = configurations.FindAll(conf => conf.Equals(config)).Count > 1;
                if (invalid)
                {
                    break;
                }
            }

            return invalid;
        }

        private static bool ListHasTooManyFavorites(List<KeywordConfiguration> configurations)
        {
            // Two favorites are allowed; a third makes the list invalid.
            return configurations.FindAll(conf => conf.Favorite).Count > 2;
        }

        /// <summary>
        /// Gets the corresponding KeywordType if a key contains a KeywordType. 
        /// </summary>
        /// <returns>KeywordType if the key si matching the type</returns>
        public static KeywordType? GetTypeFromKeyword(RootType rootType, string key, out string objectType)
        {
            // A key like "KW-17" is split into keyword "KW" and objectType "17"; parts after the
            // second are ignored, so "KW-17-X" behaves the same way. The first cached keyword of
            // that root with the same text decides the result. For the types in the switch,
            // objectType is replaced by a fixed code; for others, such as Manual and Document, it
            // keeps the split-off part or stays empty. With no match the method returns null, and
            // objectType still holds the split-off part.
            var allKeywords = GetKeywords(rootType);
            objectType = string.Empty;
            if (key.Split('-').Length > 1)
            {
                objectType = key.Split('-')[1];
                key = key.Split('-')[0];
            }
            foreach (var configuration in allKeywords.Where(keyword => keyword.Keyword == key))
            {
                switch (configuration.Type)
                {
                    case KeywordType.ProfitCenter:
                        objectType = "61";
                        break;
                    case KeywordType.Project:
                        objectType = "63";
                        break;
                    case KeywordType.SalesOpportunity:
                        objectType = "97";
                        break;
                    case KeywordType.JournalEntry:
                        objectType = "30";
                        break;
                    case KeywordType.ProductionOrder:
                        objectType = "202";
                        break;
                    case KeywordType.ServiceCall:
                        objectType = "191";
                        break;
                    case KeywordType.PaymentIn:
                        objectType = "24";
                        break;
                    case KeywordType.PaymentOut:
                        objectType = "46";
                        break;
                }
                return configuration.Type;
            }

            
            return null;
        }
    }
}
