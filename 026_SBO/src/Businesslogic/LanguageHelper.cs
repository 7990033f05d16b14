using System.Collections.Generic;
using System.Linq;
using SBO.DataAccess;

namespace SBO.Businesslogic
{
    public class LanguageHelper
    {
        private Dictionary<int, Language> _cachedLanguages;
        
        public Dictionary<int, Language> GetLanguages()
        {
            // The first call loads and caches the dictionary, and later calls on this instance
            // return that same dictionary. A duplicate Code makes ToDictionary throw, and nothing
            // is cached.
            return _cachedLanguages ?? (_cachedLanguages = GetFromDatabase());
        }

        private Dictionary<int, Language> GetFromDatabase()
        {
            return DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<Language>()
                .ToDictionary(x => x.Code, x => x);
        }
    }
}
