/*
 * Supplies the fixed choice lists for two filter fields as dictionaries pairing a stored value
 * with its display text. Each call builds a new dictionary, so a caller may add or remove entries
 * without affecting later calls.
 */
namespace QuickCreate.Control.NNM
{
    using System.Collections.Generic;

    public class NnmValidValuesController
    {
        /// <summary>
        /// Keys are single-letter codes plus one empty-string key, and the values are display
        /// labels. The collection initializer calls Add, so a repeated key would throw
        /// ArgumentException when the method runs.
        /// </summary>
        public static Dictionary<string, string> GetTradeCodeValidValues()
        {
            return new Dictionary<string, string>
                       {
                           { "", "Alle" },
                           { "A", "Landbrug, jagt, skovbrug og fiskeri" },
                           { "B", "Råstofindvinding" },
                           { "C", "Fremstillingsvirksomhed" },
                           { "D", "El-, gas- og fjernvarmeforsyning" },
                           { "E", "Vandforsyning; kloakvæsen, affaldshåndtering og rensning af jord og grundvand" },
                           { "F", "Bygge- og anlægsvirksomhed" },
                           { "G", "Engroshandel og detailhandel; reparation af motorkøretøjer og motorcykler" },
                           { "H", "Transport og godshåndtering" },
                           { "I", "Overnatningsfaciliteter og restaurationsvirksomhed" },
                           { "J", "Information og kommunikation" },
                           { "K", "Pengeinstitut- og finansvirksomhed, forsikring" },
                           { "L", "Fast ejendom" },
                           { "M", "Liberale, videnskabelige og tekniske tjenesteydelser" },
                           { "N", "Administrative tjenesteydelser og hjælpetjenester" },
                           { "O", "Offentlig forvaltning og forsvar; socialsikring" },
                           { "P", "Undervisning" },
                           { "Q", "Sundhedsvæsen og sociale foranstaltninger" },
                           { "R", "Kultur, forlystelser og sport" },
                           { "S", "Andre serviceydelser" },
                           { "T", "Private husholdninger med ansat medhjælp; husholdningers produktion af varer og tjenesteydelser til eget brug, i.a.n." },
                           { "U", "Ekstraterritoriale organisationer og organer" },
                           { "X", "Uoplyst" }
                       };
        }

        /// <summary>
        /// Runs the other way from the trade list: the region name is the key and the numeric code
        /// the value. Lookups therefore go from display text to code, and names must be unique.
        /// </summary>
        public static Dictionary<string, int> GetCountyCodeValidValues()
        {
            return new Dictionary<string, int>
                       {
                           { "Region Nordjylland", 1081 },
                           { "Region Midtjylland", 1082 },
                           { "Region Syddanmark", 1083 },
                           { "Region Hovedstaden", 1084 },
                           { "Region Sjælland", 1085 },
                       };
        }
    }
}
