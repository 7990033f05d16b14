/*
 * Keeps a lazily loaded, process-wide list of configuration categories read from the data layer.
 * GetCategories fills the static cache on first use and Refresh clears it, so the next call
 * reloads from the database. Both public lookups read through that cache and see the old rows
 * until Refresh runs.
 */
using System.Collections.Generic;
using System.Linq;
using SBO.Businesslogic;
using SBO.DataAccess;
using Shared.Control;
using Shared.Model;

namespace Shared.Control
{
    public class ConfigurationCategoriesController
    {
        private static List<ConfigurationCategory> _cachedConfigurations = null;

        internal static List<ConfigurationCategory> GetCategories()
        {
            if (_cachedConfigurations == null)
            {
                _cachedConfigurations = GetFromDatabase();
            }
            return _cachedConfigurations;
        }

        internal static List<ConfigurationCategory> GetFromDatabase()
        {
            return DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<ConfigurationCategory>().GetRecords();
        }

        internal static void Refresh()
        {
            _cachedConfigurations = null;
        }

        public static Dictionary<string, string> GetCategoriesAsValidValues()
        {
            // ToDictionary throws if two categories share a Code. The empty pair placed in front
            // adds a blank choice.
            var result = GetCategories().ToDictionary(x => x.Code, category => category.Name);
            ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref result);
            return result;
        }

        public static bool DoesCategoryWithCodeExist(string code)
        {
            return GetCategories().Any(x => x.Code == code);
        }
    }
}
