/*
 * Loads the MailChimp settings from the single user-table row whose Code is 'Setup' and caches
 * them. It also builds and caches the API manager from the stored API key. GetManager depends on
 * GetConfiguration, so the first manager request also triggers the database read. If the row is
 * missing, a default row is inserted and the read is retried exactly once. UpdateConfiguration
 * writes the settings back and, only on success, clears this cache and CacheController's, so the
 * next call rereads the row and builds a new manager.
 */
using B1MailChimp.Model;
using B1MailChimp.Shared;
using Elderix.MailChimpAPI;
using Elderix.Utilities;
using SBO.DataAccess;
using SBO.DI;
using SBO.UI;
using System;

namespace B1MailChimp.Control
{
    public sealed class ConfigurationController
    {
        private static readonly Lazy<ConfigurationController> Lazy =
           new Lazy<ConfigurationController>(() => new ConfigurationController());

        public static ConfigurationController Instance
        {
            get { return Lazy.Value; }
        }

        private ConfigurationController()
        {
        }

        /// <summary>
        /// This is null until the first GetConfiguration call and again after each RefreshCache.
        /// </summary>
        private static Configuration _cachedConfiguration;
        /// <summary>
        /// The manager keeps the API key it was built with until RefreshCache clears it, so a
        /// changed key takes effect only after a refresh.
        /// </summary>
        private MailChimpApiManager _mailChimpApiManager;

        public MailChimpApiManager GetManager()
        {
            if (_mailChimpApiManager == null)
                _mailChimpApiManager = new MailChimpApiManager(GetConfiguration().ApiKey);

            return _mailChimpApiManager;
        }

        public Configuration GetConfiguration()
        {
            if (_cachedConfiguration == null)
                _cachedConfiguration = GetFromDatabase();

            return _cachedConfiguration;
        }

        /// <summary>
        /// Both fields are cleared together so that the manager cannot outlive the configuration
        /// whose key it was built from.
        /// </summary>
        public void RefreshCache()
        {
            _cachedConfiguration = null;
            _mailChimpApiManager = null;
        }

        /// <summary>
        /// Only Code and Name are set, so the user fields of the new row keep their table defaults.
        /// </summary>
        private void CreateDefaultConfiguration(B1UserTable ut)
        {
            ut.Code = "Setup";
            ut.Name = "MailChimp Config";
            ut.Add();
            GC.Collect();
        }

        /// <summary>
        /// The flag limits recursion to one retry. The first call may create the row and then call
        /// itself with false, and if the row is still missing that call throws.
        /// </summary>
        private Configuration GetFromDatabase(bool createDefaultIfNotFound = true)
        {
            var sqlBuilder = new SqlBuilder();
            sqlBuilder.AppendFormat("SELECT");
            sqlBuilder.AppendFormat("U_{0},", SystemParameter.APIKEY.Description());
            sqlBuilder.AppendFormat("U_{0},", SystemParameter.SECURE.Description());
            sqlBuilder.AppendFormat("U_{0},", SystemParameter.BATCH.Description());
            sqlBuilder.AppendFormat("U_{0}", SystemParameter.CONFID.Description());
            sqlBuilder.AppendFormat("FROM [@{0}]", SystemTable.CONFIG.Description());
            sqlBuilder.AppendFormat("WHERE Code = @Code");

            var dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();
            IDataLayerCommand cmd = new DataLayerCommand(sqlBuilder.ToString());
            // The 'Setup' code is bound as a parameter rather than placed into the SQL text.
            cmd.AddParameter("@Code", "Setup");
            
            using (IDataLayerRecord record = dataLayer.GetRecord(cmd))
            {
                if (!record.HasRow)
                {
                    if (createDefaultIfNotFound)
                    {
                        CreateDefaultConfiguration(new B1UserTable("BOY_18_CONFIG"));
                        return GetFromDatabase(false);
                    }
                    throw new Exception("Error reading mailchimp config. Make sure a record with Code='Setup' is present");
                }

                // Each column is read by the same "U_" plus description name that the SELECT list
                // uses.
                var batch = record.GetValueAsBoolean("U_" + SystemParameter.BATCH.Description());
                var secureConnection = record.GetValueAsBoolean("U_" + SystemParameter.SECURE.Description());
                var apiKey = record.GetValueAsString("U_" + SystemParameter.APIKEY.Description());
                var confId = record.GetValueAsString("U_" + SystemParameter.CONFID.Description());

                return new Configuration(apiKey, secureConnection, confId, batch);
            }
        }
	
        public void UpdateConfiguration(Configuration config)
        {
            var partsGroupUt = new B1UserTable(SystemTable.CONFIG.Description());
            // If no 'Setup' row exists, nothing is written, no error is shown and the caches are
            // left as they are.
            if (partsGroupUt.GetByKey("Setup"))
            {
                partsGroupUt[string.Format("U_{0}", SystemParameter.APIKEY.Description())].ValueAsString = config.ApiKey;
                partsGroupUt[string.Format("U_{0}", SystemParameter.SECURE.Description())].ValueAsBool = config.SecureConnection;
                partsGroupUt[string.Format("U_{0}", SystemParameter.CONFID.Description())].ValueAsString = config.ConfigurationId;
                partsGroupUt[string.Format("U_{0}", SystemParameter.BATCH.Description())].ValueAsBool = config.BatchMode;

                if (partsGroupUt.Update())
                {
                    // The caches are cleared only after a successful Update, so later reads see
                    // the new values. On failure, the old cached configuration stays in use and a
                    // status-bar error is shown.
                    RefreshCache();
                    CacheController.ClearAllCache();
                    return;
                }
                
                Notification.StatusbarError(string.Format(LRF.Translation.ErrorDuringUpdateOfConfiguration,
                        SystemTable.CONFIG.Description()));
            }
        }
    }
}
