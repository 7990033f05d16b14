using System;
using System.Collections.Generic;
using System.Linq;

namespace SBO.Businesslogic.ZipCodes
{
    /// <summary>
    /// Postal codes of one country, zip code -> city, with the lookups the country classes share.
    /// Zip codes are compared without spaces, so "110 00" and "11000" are the same code.
    /// </summary>
    internal class ZipCodeTable
    {
        private readonly string _countryCode;

        /// <param name="countryCode">The ISO code put before the zip code as language identifier.</param>
        /// <param name="data">"zip=city" pairs separated by ';'.</param>
        public ZipCodeTable(string countryCode, string data)
        {
            _countryCode = countryCode;
            ZipCodes = new Dictionary<string, string>();
            foreach (var pair in data.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = pair.Split('=');
                ZipCodes[parts[0].Trim()] = parts[1].Trim();
            }
        }

        public Dictionary<string, string> ZipCodes { get; private set; }

        /// <summary>The city of the zip code, or an empty string when the code is unknown.</summary>
        public string GetCityFromZipcode(string zipCode)
        {
            string city;
            return ZipCodes.TryGetValue((zipCode ?? string.Empty).Replace(" ", string.Empty).Trim(), out city) ? city : string.Empty;
        }

        /// <summary>
        /// The first zip code of the city (compared without regard to case), with "DK-" style
        /// prefix when asked for; an empty string when the city is unknown.
        /// </summary>
        public string GetZipCodeFromCity(string city, bool addLanguageIdentifier)
        {
            var zipCode = ZipCodes.Where(z => string.Equals(z.Value, (city ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase))
                .Select(z => z.Key).FirstOrDefault();
            if (zipCode == null)
            {
                return string.Empty;
            }

            return addLanguageIdentifier ? _countryCode + "-" + zipCode : zipCode;
        }
    }
}
