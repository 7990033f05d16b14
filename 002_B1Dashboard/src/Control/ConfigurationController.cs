using System.Linq;
using B1Dashboard.Model;
using SBO.DataAccess;

namespace B1Dashboard.Control
{
    /// <summary>Reads and writes the dashboard's configuration row in @GARRINEX_CONFIG.</summary>
    public class ConfigurationController
    {
        /// <summary>The stored configuration, or an empty one (no users, default setting) when none is stored yet.</summary>
        public Config GetConfig()
        {
            var config = DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<Config>().GetRecords().FirstOrDefault();
            return config ?? new Config { Users = string.Empty };
        }

        /// <summary>Updates the stored row, or adds it when the configuration was never stored.</summary>
        public void UpdateConfig(Config config)
        {
            var userTable = DataLayerHelper.GetBestPossibleDataLayerInstance().UserTable;
            if (string.IsNullOrEmpty(config.Code))
            {
                config.Code = userTable.AddRecord(config);
            }
            else
            {
                userTable.UpdateRecord(config);
            }
        }
    }
}
