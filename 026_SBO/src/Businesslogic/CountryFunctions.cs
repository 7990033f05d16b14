using SBO.DataAccess;

namespace SBO.Businesslogic
{
    /// <summary>
    /// Country code and name lookups in the company's country table (OCRY), the same names the
    /// address formatting prints for $6[D].
    /// </summary>
    public static class CountryFunctions
    {
        /// <summary>The code of the country with this name, or an empty string when none has it.</summary>
        public static string GetCodeFromName(string name)
        {
            var command = new DataLayerCommand("SELECT Code FROM OCRY WHERE Name = @Name");
            command.AddParameter("@Name", (name ?? string.Empty).Trim());
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(command) ?? string.Empty;
        }

        /// <summary>
        /// The name of the country with this code, or an empty string when the code is unknown.
        /// OCRY holds one name per country, so the language only names the wanted one ("UK").
        /// </summary>
        public static string GetNameFromCode(string code, string language)
        {
            var command = new DataLayerCommand("SELECT Name FROM OCRY WHERE Code = @Code");
            command.AddParameter("@Code", (code ?? string.Empty).Trim());
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(command) ?? string.Empty;
        }
    }
}
