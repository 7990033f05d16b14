/*
 * French postal lookups, all delegated to one shared ZipCodeTable filled from the inline list.
 */
using System.Collections.Generic;

namespace SBO.Businesslogic.ZipCodes
{
    /// <summary>
    /// French postal codes (a partial list of the main towns).
    /// </summary>
    public static class France
    {
        /// <summary>
        /// Codes are kept as strings, so the leading zero of "06000" survives;
        /// GetCityFromZipcode("06 000") also finds Nice, and an unknown code returns an empty
        /// string.
        /// </summary>
        private static readonly ZipCodeTable Table = new ZipCodeTable("FR",
            "06000=Nice;13001=Marseille;31000=Toulouse;33000=Bordeaux;67000=Strasbourg;69001=Lyon;75001=Paris");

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
