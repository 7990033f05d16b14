/*
 * Looks up countries by code from the OCRY table, keyed by upper-cased code so that lookups ignore
 * case. The dictionary is loaded lazily on first use and is replaced only by Refresh.
 */
using System.Collections.Generic;
using SBO.DataAccess;

namespace SBO.Businesslogic
{
    public static class CountryHelper
    {
        private static Dictionary<string, B1Country> _cachedCountries;

        public static Dictionary<string, B1Country> GetCountries()
        {
            return _cachedCountries ?? (_cachedCountries = GetFromDatabase());
        }

        public static void Refresh()
        {
            // Replaces the cache with a fresh read even when one is already held.
            _cachedCountries = GetFromDatabase();
        }

        public static string GetNameFromCode(string code)
        {
            var b1Country = GetB1CountryFromCode(code);

            return b1Country == null ? null : b1Country.Name;
        }

        public static B1Country GetB1CountryFromCode(string code)
        {
            var countries = GetCountries();

            // The code must not be null; an unknown code gives null instead of throwing, and
            // GetNameFromCode passes that null on.
            return !countries.ContainsKey(code.ToUpperInvariant()) ? null : countries[code.ToUpperInvariant()];
        }

        private static Dictionary<string, B1Country> GetFromDatabase()
        {
            const string query = "OCRY";
            var dictionary = new Dictionary<string, B1Country>();

            using (var dataReader =
                DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(string.Format("SELECT Code, Name, IsEC, AddrFormat, TaxIdDigts FROM {0}", query)))
            {
                foreach (var row in dataReader.Rows)
                {
                    // Dictionary.Add throws if two codes differ only in case, since both map to
                    // the same upper-cased key. IsEC becomes true only for "Y".
                    dictionary.Add(row.GetValueAsString("Code").ToUpperInvariant(),
                                   new B1Country(row.GetValueAsString("Code"), row.GetValueAsString("Name"), row.GetValueAsString("IsEC") == "Y", row.GetValueAsInteger("AddrFormat"),
                                                 row.GetValueAsInteger("TaxIdDigts")));
                }
            }

            System.GC.Collect();
            return dictionary;
        }
    }
}
