/*
 * Loads all right-click menu configurations through the data layer and keeps them in a static list
 * that is filled on first request and replaced by RefreshCache. GetConfigByFromType searches only
 * that cached list, so database changes show up there only after a refresh.
 * GetNumberOfConfigurations instead counts rows in the header table directly, inactive ones
 * included.
 */
using System.Collections.Generic;
using System.Linq;
using RightClickMenuCreator.Model;
using SBO.DataAccess;
using Shared.Control;

namespace RightClickMenuCreator.Control
{
    public static class ConfigurationController
    {
        private static List<Configuration> _cachedConfigurations;

        public static List<Configuration> GetConfigurations()
        {
            return _cachedConfigurations ?? (_cachedConfigurations = GetDataFromDatabase());
        }

        private static List<Configuration> GetDataFromDatabase()
        {
            return DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<Configuration>().GetRecords();
        }

        internal static int GetNumberOfConfigurations(string formtype)
        {
            const string sql =
                "SELECT COUNT(*) FROM[@{0}] WHERE U_{1} = @FormType";
            // Only the fixed table and column names are formatted into the SQL; the form type goes
            // in as a parameter.
            IDataLayerCommand dataLayerCommand = new DataLayerCommand(string.Format(sql, "BOY_I7_RCMCHEAD", "BOY_FORMTYPE"));
            dataLayerCommand.AddParameter("@FormType", formtype);
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(dataLayerCommand);
        }

        public static void RefreshCache()
        {
            _cachedConfigurations = GetDataFromDatabase();
        }

        public static Configuration GetConfigByFromType(string formType, string user)
        {
            // Returns the first matching configuration in list order, or null when none is active
            // for this form type and user.
            return GetConfigurations().FirstOrDefault(configuration => configuration.Active && configuration.FormType == formType && UserController.IsRelevantForUser(user, configuration.Users, configuration.IncludeExcludeUsers));
        }
    }
}
