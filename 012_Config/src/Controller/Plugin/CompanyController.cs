/*
 * Keeps a lazily loaded, process-wide list of the company's plugin records, read through the data
 * layer. UpdatePlugins replaces the stored records and then clears the cached list, so the next
 * GetPlugins call reads the records again.
 */
using System.Collections.Generic;
using Config.Model;
using SBO;
using SBO.DataAccess;
using SBO.DI;

namespace Config.Controller.Plugin
{
    public class CompanyController
    {
        private static List<CompanyPlugin> _companyPlugins;

        public static List<CompanyPlugin> GetPlugins()
        {
            return _companyPlugins ?? (_companyPlugins = GetFromDatabase());
        }

        private static List<CompanyPlugin> GetFromDatabase()
        {
            return DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<CompanyPlugin>().GetRecords();
        }

        public static void UpdatePlugins(List<CompanyPlugin> plugins)
        {
            // Every row is deleted before the given plugins are re-added, so any plugin left out
            // of the argument is dropped from the table.
            DataLayer.ExecuteCommand(string.Format("DELETE FROM [@{0}]", "BOY_PLUGINS"), QueryParsingOptions.DoNotChange);

            foreach (CompanyPlugin plugin in plugins)
            {
                B1UserTable.AddOrUpdateRecord(plugin);
            }
            ResetCache();
        }

        public static void ResetCache()
        {
            _companyPlugins = null;
        }
    }
}
