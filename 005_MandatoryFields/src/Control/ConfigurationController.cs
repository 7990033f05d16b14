// Written for the build: the part's configuration store was missing. Its members are the ones the
// part and 012_Config call.
using System.Collections.Generic;
using MandatoryFields.Model;
using SBO.DataAccess;
using SBO.DataAccess.QueryProvider;
using Shared.Control;

namespace MandatoryFields.Control
{
    /// <summary>
    /// Keeps one process-wide cache of all mandatory-field configurations; callers see stored
    /// changes only after Refresh.
    /// </summary>
    public static class ConfigurationController
    {
        private static List<MandatoryFieldConfiguration> _cachedConfigurations;

        /// <summary>
        /// All configurations with their lines, loaded on first use.
        /// </summary>
        public static List<MandatoryFieldConfiguration> GetConfigurations()
        {
            return _cachedConfigurations ?? (_cachedConfigurations = GetDataFromDatabase());
        }

        public static void Refresh()
        {
            _cachedConfigurations = GetDataFromDatabase();
        }

        private static List<MandatoryFieldConfiguration> GetDataFromDatabase()
        {
            return DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<MandatoryFieldConfiguration>().GetRecords();
        }

        /// <summary>
        /// Next free code of the header table, with the "MF-" prefix.
        /// </summary>
        public static string GetNextCode()
        {
            return SuggestNewMasterDataUdoController.GetNextCode(Tables.ManHeader.Uid, "MF-", null);
        }

        /// <summary>
        /// Counts the stored configurations for the form type, whatever their users.
        /// </summary>
        public static int GetNumberOfSameConfigurations(string formType)
        {
            var query = string.Format("SELECT COUNT(*) FROM [@{0}] WHERE U_{1} = @FormType", Tables.ManHeader.Uid, Tables.ManHeader.Fields.FormType);
            IDataLayerCommand command = new DataLayerCommand(query);
            command.AddParameter("@FormType", formType);
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command);
        }
    }
}
