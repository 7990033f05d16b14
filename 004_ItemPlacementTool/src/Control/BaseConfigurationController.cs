/*
 * Holds the base configuration record, stored in a user table under the code "SETUP", in a static
 * cache. GetConfiguration loads it once and keeps it until Refresh clears the cache.
 * UpdateConfiguration writes the record and caches the object it was given.
 */
using ItemPlacementTool.Model;
using SBO.DI;

namespace ItemPlacementTool.Control
{
    public static class BaseConfigurationController
    {
        public const string Code = "SETUP";

        private static BaseConfiguration _cachedConfiguration;

        public static void UpdateConfiguration(BaseConfiguration configuration)
        {
            B1UserTable.UpdateRecord(configuration);
            _cachedConfiguration = configuration;
        }

        public static BaseConfiguration GetConfiguration()
        {
            return _cachedConfiguration ?? (_cachedConfiguration = GetConfigurationfromDatabase());
        }

        private static BaseConfiguration GetConfigurationfromDatabase()
        {
            // The callback given to GetRecord inserts the default "SETUP" record.
            return B1UserTable.ObjectGenerator<BaseConfiguration>.GetRecord(Code, x =>
                                                                                    {
                                                                                            AddDefaultConfiguration();
                                                                                    });
        }

        private static void AddDefaultConfiguration()
        {
            // The default is one column when the "BOY_IPT" table already has rows, and two columns
            // otherwise.
            var defaultPlacementType = B1UserTable.HasRows("BOY_IPT") ? DefaultPlacementType.OneColumnStardard : DefaultPlacementType.TwoColumnsStardard;

            B1UserTable.AddRecordIfItDoesNotExist(new BaseConfiguration(Code, Code, defaultPlacementType));
        }

        public static void Refresh()
        {
            _cachedConfiguration = null;
        }
    }
}
