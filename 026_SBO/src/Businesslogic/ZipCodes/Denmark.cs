/*
 * Danish lookups between postal code and town, where ZipCodes and both lookups pass to one
 * ZipCodeTable that parses the inline list once, when the class is first used.
 */
using System.Collections.Generic;

namespace SBO.Businesslogic.ZipCodes
{
    /// <summary>
    /// Danish postal codes (a partial list of the main towns).
    /// </summary>
    public static class Denmark
    {
        /// <summary>
        /// Each "zip=town" pair becomes a dictionary entry, and a repeated code would keep the last
        /// town. Lookups by town ignore case and surrounding spaces, so "  aarhus c " finds "8000".
        /// </summary>
        private static readonly ZipCodeTable Table = new ZipCodeTable("DK",
            "1050=København K;1550=København V;2000=Frederiksberg;2100=København Ø;2200=København N;2300=København S;2400=København NV;2450=København SV;2500=Valby;2600=Glostrup;2610=Rødovre;2620=Albertslund;2630=Taastrup;2650=Hvidovre;2700=Brønshøj;2720=Vanløse;2730=Herlev;2750=Ballerup;2800=Kongens Lyngby;2900=Hellerup;2920=Charlottenlund;2970=Hørsholm;3000=Helsingør;3400=Hillerød;4000=Roskilde;4100=Ringsted;4200=Slagelse;4600=Køge;4700=Næstved;4800=Nykøbing F;5000=Odense C;5700=Svendborg;6000=Kolding;6100=Haderslev;6200=Aabenraa;6400=Sønderborg;6700=Esbjerg;7000=Fredericia;7100=Vejle;7400=Herning;7500=Holstebro;7700=Thisted;7800=Skive;8000=Aarhus C;8200=Aarhus N;8210=Aarhus V;8260=Viby J;8464=Galten;8600=Silkeborg;8700=Horsens;8800=Viborg;8900=Randers C;9000=Aalborg;9800=Hjørring;9900=Frederikshavn");

        public static Dictionary<string, string> ZipCodes
        {
            get { return Table.ZipCodes; }
        }

        public static string GetCityFromZipcode(string zipCode)
        {
            return Table.GetCityFromZipcode(zipCode);
        }

        /// <summary>
        /// With addLanguageIdentifier the "DK" code and a hyphen go first, so Odense C gives
        /// "DK-5000"; an unknown town gives an empty string with no prefix.
        /// </summary>
        public static string GetZipCodeFromCity(string city, bool addLanguageIdentifier)
        {
            return Table.GetZipCodeFromCity(city, addLanguageIdentifier);
        }
    }
}
