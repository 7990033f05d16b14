/*
 * Czech lookups between postal code and town, each member passing straight to one shared
 * ZipCodeTable built once from the inline data.
 */
using System.Collections.Generic;

namespace SBO.Businesslogic.ZipCodes
{
    /// <summary>
    /// Czech postal codes (a partial list of the main towns).
    /// </summary>
    public static class CzechRepublic
    {
        /// <summary>
        /// Codes are stored without spaces, so GetCityFromZipcode("110 00") strips the space and
        /// finds "Praha 1", and GetZipCodeFromCity("brno", true) gives "CZ-60200".
        /// </summary>
        private static readonly ZipCodeTable Table = new ZipCodeTable("CZ",
            "11000=Praha 1;60200=Brno");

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
