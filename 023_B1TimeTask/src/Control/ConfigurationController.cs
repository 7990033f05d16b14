/*
 * Keeps the single configuration record, stored under the code SETUP in a user table, and caches
 * it in a static field. GetConfiguration loads it lazily on first use, while RefreshCache and
 * UpdateConfiguration reload it from the database. If reading the record raises an exception, the
 * callback passed to GetRecord inserts a default record when none exists.
 */
using B1TimeTask.Model;
using SBO.DI;

namespace B1TimeTask.Control
{
    public static class ConfigurationController
    {
        private const string DefaultCode = "SETUP";

        /// <summary>
        /// Null until the first GetConfiguration or RefreshCache call.
        /// </summary>
        private static Configuration _cachedConfiguration;

        public static Configuration GetConfiguration()
        {
            // The ??= pattern runs the query only while the field is null; after that the same
            // instance is returned until a refresh replaces it.
            return _cachedConfiguration ?? (_cachedConfiguration = GetFromDatabase());
        }

        public static void RefreshCache()
        {
            _cachedConfiguration = GetFromDatabase();
        }

        private static Configuration GetFromDatabase()
        {
            // Runs when GetRecord hits an exception, seeding the SETUP row so the table holds a
            // configuration for later reads.
            System.Action<B1UserTable> onException = delegate
                                                         {
                                                             B1UserTable.AddRecordIfItDoesNotExist(
                                                                 GetdefaultConfiguration());
                                                         };

            return
                    B1UserTable.ObjectGenerator<Configuration>.GetRecord(DefaultCode,
                                                                          onException);
        }

        /// <summary>
        /// Arguments are positional, so their order must match the Configuration constructor; the
        /// code constant is passed twice.
        /// </summary>
        private static Configuration GetdefaultConfiguration()
        {
            return new Configuration(
                DefaultCode,
                DefaultCode,
                "13",
                false,
                false,
                TransportRegistration.No,
                string.Empty,
                TransportTimeRegistration.No,
                string.Empty,
                BillingFormatType.Undefined,
                 string.Empty,
                "O",
                "ONRFB",
                "O",
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty, false
                );
        }

        public static void UpdateConfiguration(Configuration configuration)
        {
            // Reloading after the write makes later GetConfiguration calls return what the
            // database now holds.
            B1UserTable.UpdateRecord(configuration);
            RefreshCache();
        }
    }
}
