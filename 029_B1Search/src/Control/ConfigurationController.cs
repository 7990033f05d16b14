/*
 * Keeps the add-on's single settings record, the row with code "Setup" in user table
 * BOY_63_CONFIG, and caches it as a Config. GetConfiguration reads the row once, creating it with
 * a result limit of 100 when it is absent, and serves the cached object after that.
 * UpdateConfiguration writes the limit back and replaces the cache only when the update succeeds.
 */
using System;
using B1Search.Model;
using SBO.QuariFen;
using SBO.DI;
using SBO.UI;

namespace B1Search.Control
{
    internal static class ConfigurationController
    {
        private const string DefaultCode = "Setup";

        /// <summary>
        /// Null until the first GetConfiguration call; replaced by UpdateConfiguration after a
        /// successful write.
        /// </summary>
        private static Config _cachedConfig;

        public static Config GetConfiguration()
        {
            return _cachedConfig ?? (_cachedConfig = GetFromDatabase());
        }

        private static void CreateDefaultConfiguration(B1UserTable ut)
        {
            ut.Code = DefaultCode;
            ut.Name = "B1 Search Config";
            
            ut["U_BOY_63_SRL"].ValueAsInteger = 100;
            
            ut.Add();
            GC.Collect();
        }

        private static Config GetFromDatabase()
        {
            var ut = new B1UserTable("BOY_63_CONFIG");
            
            try
            {
                if (!ut.GetByKey(DefaultCode))
                {
                    CreateDefaultConfiguration(ut);
                    // Re-reading confirms the insert and loads the new row into ut, so the limit
                    // read below is the stored 100.
                    if (!ut.GetByKey(DefaultCode))
                    {
                        throw new Exception(
                            "Error reading B1 Search config. Make sure a record with Code='Setup' is present");
                    }
                }
            
                return new Config(ut["U_BOY_63_SRL"].ValueAsInteger);
            }
            finally
            {
                GC.Collect();
            }
        }

        public static void UpdateConfiguration(Config config)
        {
            var ut = new B1UserTable("BOY_63_CONFIG");

            if (ut.GetByKey(DefaultCode))
            {
                ut["U_BOY_63_SRL"].ValueAsInteger = config.SearchResultLimit;
            }

            // On failure the cached Config is left unchanged and only a status bar error is shown.
            if (ut.Update())
            {
                _cachedConfig = config;
                Addon.SetupEventFilter();
            }
            else
            {
                Notification.StatusbarError(string.Format(LRF.Translation.ErrorDuringUpdateOfConfiguration, "BOY_63_CONFIG"));
            }
        }
    }
}
