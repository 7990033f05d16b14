/*
 * Slovak postal lookups, where the members only pass through to one ZipCodeTable built once from
 * the two inline entries.
 */
using System.Collections.Generic;

namespace SBO.Businesslogic.ZipCodes
{
    /// <summary>
    /// Slovak postal codes (a partial list of the main towns).
    /// </summary>
    public static class Slovakia
    {
        /// <summary>
        /// The ZipCodes property hands out this table's own dictionary, so a caller that changes it
        /// changes every later lookup here.
        /// </summary>
        private static readonly ZipCodeTable Table = new ZipCodeTable("SK",
            "81101=Bratislava;04001=Košice");

        public static Dictionary<string, string> ZipCodes
        {
            get { return Table.ZipCodes; }
        }

        public static string GetCityFromZipcode(string zipCode)
        {
            return Table.GetCityFromZipcode(zipCode);
        }

        public static string GetZipCodeFromCity(string city, bool addLanguageIdentifier)
        {
            return Table.GetZipCodeFromCity(city, addLanguageIdentifier);
        }
    }
}
