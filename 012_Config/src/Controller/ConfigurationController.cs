/*
 * Keeps one lazily cached configuration record, the row with Code "Setup" in the BOY_B1UP_CONFIG
 * user table, and writes changes back to it. Every read from the database goes through
 * GetFromDatabase. That method creates the row if the table is empty and also copies the module
 * activation columns onto Module.SubModules, so each cache refresh re-syncs those flags too.
 * Writers save a whole model (UpdateConfiguration) or patch single columns (UpdateVersionData,
 * MarkWizardAsRun), then reload the cache so later GetConfiguration calls see the change.
 */
using System.Linq;
using Config.Model;
using SBO.Businesslogic;
using SBO.DataAccess;

namespace Config.Controller
{
    /// <summary>
    /// This controller is used to get the configuration from the single record table BOY_B1UP_CONFIG.
    /// There will only be a single record there which is the default.
    /// </summary>
    public abstract class ConfigurationController
    {
        /// <summary>
        /// Key of the only record this controller reads and writes; GetByKey, GetRecordByKey and
        /// the SQL updates all target this Code.
        /// </summary>
        public const string DefaultConfigRecordCode = "Setup";

        private const string DefaultConfigRecordName = "Setup B1 Usability Package";
        /// <summary>
        /// Null until the first successful load; if GetFromDatabase throws, the field stays null
        /// and the next GetConfiguration call tries the load again.
        /// </summary>
        private static Model.Configuration _cachedConfiguration;

        public static Model.Configuration GetConfiguration()
        {
            return _cachedConfiguration ?? (_cachedConfiguration = GetFromDatabase());
        }

        public static void RefreshCache()
        {
            // Reloads unconditionally and replaces the cached object; callers still holding an
            // earlier instance keep its old values.
            _cachedConfiguration = GetFromDatabase();
        }

        private static Model.Configuration GetFromDatabase()
        {
            var dataLayerInstance = DataLayerHelper.GetBestPossibleDataLayerInstance();

            try
            {
                // An empty table means first start: the default row is created and the table
                // checked again, and if the row is still missing the translated error is thrown
                // instead of returning null.
                if (!dataLayerInstance.HasRows("@BOY_B1UP_CONFIG"))
                {
                    CreateInitialConfiguration();

                    // Did the initial creation fail? This will happen if we are not actively able to save to the DB at this moment
                    // (like when initially adding the session to the Session List and failing)
                    if (!dataLayerInstance.HasRows("@BOY_B1UP_CONFIG"))
                    {
                        throw new System.Exception(LRF.Translation.CouldNotFindTheDefaultConfigurationRecordPleaseRestartTheAddOnToGetItGenerated);
                    }
                }

                // Runs before the record is read, so module flags match the stored columns
                // whenever a configuration is loaded or refreshed.
                UpdateModulesUsage();

                return dataLayerInstance.ObjectGenerator<Model.Configuration>().GetRecordByKey("Code", DefaultConfigRecordCode);
            }
            finally
            {
                System.GC.Collect();
            }
        }

        private static void UpdateModulesUsage()
        {
            var configuration = new SBO.DI.B1UserTable("BOY_B1UP_CONFIG");
            configuration.GetByKey(DefaultConfigRecordCode);

            // Special modules and plugins are skipped; each remaining module takes its flag from
            // the column named "U_" plus its Uid, so Uid BOY_FB reads U_BOY_FB.
            foreach (var subModule in Module.SubModules.Where(x => !x.SpecialModule && !x.IsPlugin))
            {
                subModule.Activated = configuration["U_" + subModule.Uid].ValueAsBool;
            }

            // This entry has no column of its own; its flag is derived, switched on when any of
            // these seven modules is active and off otherwise.
            if (Module.SubModules.GetByUid("BOY_FB").Activated ||
                Module.SubModules.GetByUid("BOY_BVAL").Activated ||
                Module.SubModules.GetByUid("BOY_IPT").Activated ||
                Module.SubModules.GetByUid("BOY_AAEM").Activated ||
                Module.SubModules.GetByUid("BOY_B1SE").Activated ||
                Module.SubModules.GetByUid("BOY_B1DASH").Activated ||
                Module.SubModules.GetByUid("BOY_RCMC").Activated)
            {
                Module.SubModules.GetByUid("X_BOY_UNI ").Activated = true;
            }
            else
            {
                Module.SubModules.GetByUid("X_BOY_UNI ").Activated = false;
            }
        }

        public static void UpdateConfiguration(Model.Configuration configuration)
        {
            try
            {
                SBO.DI.B1UserTable.UpdateRecord(configuration);
            }
            finally
            {
                // The finally block reloads the cache and resets the additional super user cache
                // even when the write throws, so both reflect what is actually stored.
                System.GC.Collect();
                RefreshCache();
                Shared.Control.AdditionalSuperUserController.ResetCache();
            }
        }

        /// <summary>
        /// Creates the initial configuration in the B1UP Config table.
        /// This happens when B1UP is first loaded which is no database existed earlier.
        /// </summary>
        public static void CreateInitialConfiguration()
        {
            var configuration = new SBO.DI.B1UserTable("BOY_B1UP_CONFIG");

            configuration.Code = DefaultConfigRecordCode;
            configuration.Name = DefaultConfigRecordName;

            // Seeds fixed starting values, the running assembly version and "manager" for
            // U_BOY_AUU; columns not set here are not written by this method.
            configuration["U_BOY_REF"].ValueAsInteger = 10;
            configuration["U_BOY_B1UPVER"].ValueAsString = SBO.QuariFen.Addon.AddonData.AssemblyVersion.ToString();
            configuration["U_BOY_AUU"].ValueAsString = "manager";

            configuration.Add();

            System.GC.Collect();
        }

        public static void UpdateVersionData(Model.Configuration configuration, SBO.QuariFen.AddonData addonData)
        {
            if (addonData.AssemblyVersion > configuration.GetVersionObject())
            {
                var newConfiguration = new SBO.DI.B1UserTable("BOY_B1UP_CONFIG");

                if (newConfiguration.GetByKey(DefaultConfigRecordCode))
                {
                    newConfiguration["U_BOY_B1UPVER"].ValueAsString = addonData.AssemblyVersion.ToString();
                    newConfiguration.Update();
                }

                System.GC.Collect();
                RefreshCache();
            }
        }

        public static void MarkWizardAsRun()
        {
            // Sets U_BOY_WHBR to 'Y' on the Setup row through plain SQL, then reloads so the
            // cached model shows the flag.
            SBO.DataAccess.DataLayer.ExecuteCommand(string.Format("UPDATE [@{0}] SET U_{1}='Y' WHERE Code = '{2}'", "BOY_B1UP_CONFIG", @"BOY_WHBR", DefaultConfigRecordCode));
            RefreshCache();
        }
    }
}
