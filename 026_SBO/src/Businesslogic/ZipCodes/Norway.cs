/*
 * Norwegian postal lookups, each member handing its call to one ZipCodeTable parsed once from the
 * inline list.
 */
using System.Collections.Generic;

namespace SBO.Businesslogic.ZipCodes
{
    /// <summary>
    /// Norwegian postal codes (a partial list of the main towns).
    /// </summary>
    public static class Norway
    {
        /// <summary>
        /// Four-digit codes keep their leading zero as text; GetZipCodeFromCity("tromsø", true)
        /// returns "NO-9008", and without the flag it returns just "9008".
        /// </summary>
        private static readonly ZipCodeTable Table = new ZipCodeTable("NO",
            "0150=Oslo;4006=Stavanger;5003=Bergen;7010=Trondheim;9008=Tromsø");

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
