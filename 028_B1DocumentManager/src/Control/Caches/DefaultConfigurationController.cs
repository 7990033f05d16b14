using System.Linq;
using B1DocumentManager.Model;
using SBO.DataAccess;
using SBO.DI;

namespace B1DocumentManager.Control.Caches
{
    /// <summary>
    /// The default settings (copy on attach, where to search, default categories) held in one row
    /// of the defaults table; read once and kept until they are updated.
    /// </summary>
    public static class DefaultConfigurationController
    {
        private const string SetupCode = "Setup";

        private static DefaultConfig _cachedDefaultConfig;

        public static bool IsCached
        {
            get { return _cachedDefaultConfig != null; }
        }

        /// <summary>
        /// Creates the row with the field defaults when the table is empty, so the defaults form
        /// always has a record to show.
        /// </summary>
        public static DefaultConfig GetDefaultConfig()
        {
            if (_cachedDefaultConfig == null)
            {
                var dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();
                var config = dataLayer.ObjectGenerator<DefaultConfig>().GetRecords().FirstOrDefault();
                if (config == null)
                {
                    B1UserTable.AddRecord(new DefaultConfig(SetupCode, SetupCode, true, true, true, "-999B", "-999I", false, false));
                    config = dataLayer.ObjectGenerator<DefaultConfig>().GetRecords().FirstOrDefault();
                }

                _cachedDefaultConfig = config;
            }

            return _cachedDefaultConfig;
        }

        public static void UpdateDefaultConfig(DefaultConfig settings)
        {
            B1UserTable.AddOrUpdateRecord(settings);
            _cachedDefaultConfig = null;
        }
    }
}
