/*
 * Loads the single configuration record with Code "Setup" from the @BOY_DEFAULT_CONFIG user table
 * and keeps it in a static cache. If the table is empty, it first writes a default record.
 * GetConfiguration returns the cached object or loads it. UpdateConfiguration replaces the cache
 * and writes the record. RefreshCache clears the cache so the next call reads the database again.
 * Loading also fills the territory description from OTER, because that property has no mapped
 * field.
 */
using System;

using SBO.DataAccess;

using DI = SBO.DI;

namespace DefaultData.Control {
    public static class ConfigController {
        private const string Code = "Setup";
        private static Model.Config _cachedConfig;
        
        public static bool IsCached => _cachedConfig != null;

        #region Public Methods 

        public static Model.Config GetConfiguration() {
            // The assignment inside ?? stores the loaded object, so the database is read again
            // only after RefreshCache.
            return _cachedConfig ?? (_cachedConfig = GetFromDatabase());
        }

        private static Model.Config GetFromDatabase() {
            DataLayerInstance dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();

            // Create the configuration if it does not exist
            if (!dataLayer.HasRows("@BOY_DEFAULT_CONFIG")) {
                CreateDefaultConfiguration();

                // If we still do not find any recordst throw an error
                if (!dataLayer.HasRows("@BOY_DEFAULT_CONFIG")) {
                    throw new Exception($"Error reading Default data Config. Make sure a record with Code='{Code}' is present");
                }
            }

            // HasRows only checks that the table has some row, so creation is skipped when other
            // codes exist; the lookup itself is always by Code "Setup".
            var config = dataLayer.ObjectGenerator<Model.Config>().GetRecordByKey("Code", Code);

            // Get territory name
            if (!string.IsNullOrEmpty(config.BusinessPartner.Territory)) {
                // Single quotes are doubled so the territory code stays inside the SQL string
                // literal.
                config.BusinessPartner.TerritoryDescription = dataLayer.GetValueAsString(
                "SELECT descript FROM OTER WHERE territryID='" + config.BusinessPartner.Territory.Replace("'", "''") + "'");
            }

            return config;
        }

        public static void UpdateConfiguration(Model.Config config) {
            // The cache is replaced before the write, so it holds the new object even if
            // UpdateRecord throws.
            _cachedConfig = config;
            DI.B1UserTable.UpdateRecord(config);
        }

        #endregion

        #region Private Methods

        private static void CreateDefaultConfiguration() {
            DI.B1UserTable.AddRecordIfItDoesNotExist(
                new Model.Config(Code, "Default Data Config", Model.ConfigItem.GetEmptyObject(),
                Model.ConfigBusinessPartner.GetEmptyObject())
            );
        }

        public static void RefreshCache() {
            _cachedConfig = null;
        }

        #endregion
    }
}
