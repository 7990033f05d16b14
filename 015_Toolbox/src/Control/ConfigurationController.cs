/*
 * Holds the add-on's single Config record, the row with Code 'Setup' in the BOY_TOOLBOX_CONFIG
 * user table, in a static cache. The first GetConfiguration call loads it, and creates a bare
 * default row first if the table is empty. UpdateConfiguration writes the whole object, replaces
 * the cache and rebuilds the add-on's event filter. The two SQL update methods write only their
 * fields through B1UserTable and patch the cached object in place when the write succeeds.
 */
using System;

using SBO.DataAccess;
using SBO.DI;
using SBO.QuariFen;
using SBO.UI;

using Toolbox.Model;
using Toolbox.LRF;

namespace Toolbox.Control
{
    public static class ConfigurationController
    {
        #region fields
        private const string DefaultSetupCode = "Setup";

        /// <summary>
        /// Null until GetConfiguration or RefreshCache first runs. After that, every reader shares
        /// this one instance.
        /// </summary>
        private static Config _cachedConfig;
        #endregion fields

        #region methods

        public static Config GetConfiguration()
        {
            // Loads from the database only while the cache is null. Later calls return the same
            // object.
            return _cachedConfig ?? (_cachedConfig = GetFromDatabase());
        }

        public static void RefreshCache()
        {
            _cachedConfig = GetFromDatabase();
        }

        private static void CreateDefaultConfiguration()
        {
            // The default row gets only Code and Name, so every other field keeps the table's
            // defaults.
            B1UserTable userTable = new B1UserTable("BOY_TOOLBOX_CONFIG");
            userTable.Code = DefaultSetupCode;
            userTable.Name = "Toolbox Config";
            userTable.Add();
            GC.Collect();
        }

        private static Config GetFromDatabase()
        {
            DataLayerInstance dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();
            // A default row is created only when the table has no rows at all.
            bool noRowsInTable = !dataLayer.HasRows("@BOY_TOOLBOX_CONFIG");
            if (noRowsInTable)
            {
                CreateDefaultConfiguration();

                // The check is repeated after the insert. If the table is still empty, loading
                // fails with an exception instead of returning nothing.
                if (!dataLayer.HasRows("@BOY_TOOLBOX_CONFIG"))
                    throw new Exception("Error reading toolbox config. Make sure a record with Code='Setup' is present by restarting the add-on");
            }

            return dataLayer.ObjectGenerator<Config>().GetRecordByKey("Code", DefaultSetupCode);
        }

        public static void UpdateConfiguration(Config config)
        {
            B1UserTable.UpdateRecord(config);
            _cachedConfig = config;
            // The event filter is rebuilt because functions such as Website and ZipCodes subscribe
            // to events according to config flags.
            Addon.SetupEventFilter();
        }

        public static void UpdateBpSql(string leadSql, string customerSql, string supplierSql)
        {
            B1UserTable userTable = new B1UserTable("BOY_TOOLBOX_CONFIG");
            // If no 'Setup' record is found, nothing is written and no message is shown.
            if (userTable.GetByKey(DefaultSetupCode))
            {
                userTable["U_BOY_SBPL"].ValueAsString = leadSql;
                userTable["U_BOY_SBPC"].ValueAsString = customerSql;
                userTable["U_BOY_SBPS"].ValueAsString = supplierSql;
                if (userTable.Update())
                {
                    // Patches the already loaded cached Config in place rather than reloading it
                    // from the table.
                    _cachedConfig.BusinessPartner.LeadSql = leadSql;
                    _cachedConfig.BusinessPartner.CustomerSql = customerSql;
                    _cachedConfig.BusinessPartner.SupplierSql = supplierSql;
                }
                else
                {
                    // The %s in the translated message is replaced by the table name.
                    Notification.StatusbarError(Translation.ErrorDuringUpdateOfConfiguration.Replace("%s", "BOY_TOOLBOX_CONFIG"));
                }
            }
        }
      
        public static void UpdateItemSql(string itemSql)
        {
            B1UserTable userTable = new B1UserTable("BOY_TOOLBOX_CONFIG");
            if (userTable.GetByKey(DefaultSetupCode))
            {
                userTable["U_BOY_SIM"].ValueAsString = itemSql;
                if (userTable.Update())
                {
                    _cachedConfig.Items.ItemSql = itemSql;
                }
                else
                {
                    Notification.StatusbarError(Translation.ErrorDuringUpdateOfConfiguration.Replace("%s", "BOY_TOOLBOX_CONFIG"));
                }
            }
        }

        #endregion methods
    }
}
