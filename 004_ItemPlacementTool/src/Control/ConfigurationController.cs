/*
 * Loads item-placement configurations from the data layer, keeps them in a process-wide cache and
 * answers lookups by form type and user from that cache. One lazily created instance owns the
 * cache. GetConfigurations fills the cache on first use, and Refresh replaces it wholesale.
 * GetOrCreateConfigurationForFormTypeAndCurrentUser returns a cached match for the current user,
 * or else builds a fresh configuration with the next code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ItemPlacementTool.Model;
using SBO.DataAccess;
using SBO.DI.Metadata;
using SBO.Enviroment;
using SBO.UI.FormItems;
using SBO.Businesslogic;
using Shared.Control;

namespace ItemPlacementTool.Control
{
    public sealed class ConfigurationController
    {
        /// <summary>
        /// Null until the first GetConfigurations or Refresh call. Callers get this same collection
        /// object back, so references they already hold are not updated by a later Refresh.
        /// </summary>
        private ConfigFormTypeCollection _cachedConfigFormTypes = null;

        public static ConfigurationController Instance { get { return Lazy.Value; } }

        private ConfigurationController() { }

        public ConfigFormTypeCollection GetConfigurations()
        {
            if (_cachedConfigFormTypes == null)
            {
                _cachedConfigFormTypes = GetFromDatabase();
            }

            return _cachedConfigFormTypes;
        }

        public void Refresh()
        {
            _cachedConfigFormTypes = GetFromDatabase();
        }

        /// <summary>
        /// Rows with a null or blank FormType are dropped. Within the kept rows, any report or
        /// custom tab with a blank Guid is discarded, so every cached entry has a non-null
        /// FormType.
        /// </summary>
        private static ConfigFormTypeCollection GetFromDatabase()
        {
            var cfts = new ConfigFormTypeCollection();
            var all = DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<IptConfiguration>().GetRecords();

            // Delete all empty rows, remove stuff that are not correct
            foreach (var configuration in all.Where(x => !string.IsNullOrWhiteSpace(x.FormType)))
            {
                configuration.SqlReportTabs = configuration.SqlReportTabs.Where(x => !string.IsNullOrWhiteSpace(x.Guid)).ToList();
                configuration.CustomTabs = configuration.CustomTabs.Where(x => !string.IsNullOrWhiteSpace(x.Guid)).ToList();
            }

            cfts.AddRange(all.Where(x => !string.IsNullOrWhiteSpace(x.FormType)));
            return cfts;
        }

        public string GetNextCode()
        {
            return SuggestNewMasterDataUdoController.GetNextCode("BOY_IPT", "IPT-");
        }

        public int GetNumberOfTheSameConfigurations(string formType)
        {
            // ToUpper cannot meet a null here because GetFromDatabase removed null FormTypes. The
            // stored value is upper-cased and compared exactly with formType as passed: a stored
            // "abc" matches "ABC" but not "abc".
            return GetConfigurations().Count(x => x.FormType.ToUpper() == formType);
        }

        public IptConfiguration GetConfigurationByFormtype(string formType, string username)
        {
            // Returns the first cached entry that is active, has exactly this form type and is
            // relevant to the user according to UserController. Returns null when none matches.
            return GetConfigurations().FirstOrDefault(configuration => configuration.Active
                                                                        && configuration.FormType == formType
                                                                        && UserController.IsRelevantForUser(username, configuration.Users, configuration.UserSetting));
        }

        /// <summary>
        /// isNewConfiguration is only ever set to true, on the create path, so the caller's own
        /// initial value is what it sees when a configuration already exists.
        /// </summary>
        public IptConfiguration GetOrCreateConfigurationForFormTypeAndCurrentUser(string formType, string mainTabUid, ref bool isNewConfiguration)
        {
            var currentUsername = UserInformation.CurrentUser.Username;
            var config = GetConfigurations().GetConfigByFromType(formType, currentUsername);
            if (config != null)
            {
                // Config already exists
                return config;
            }

            var td = new SBO.Businesslogic.FormInfo.TypeAndDescription(formType);
            var code = GetNextCode();

            // The new configuration is neither saved nor added to the cache here. Later lookups
            // won't find it until it is persisted and the cache is refreshed.
            var newConfig = IptConfiguration.CreateEmptyConfiguration();
            newConfig.Code = code;
            newConfig.FormType = formType;
            if (!string.IsNullOrWhiteSpace(mainTabUid))
            {
                newConfig.FirstExistingTabToGroupWith = mainTabUid;
            }

            newConfig.Description = td.Description;

            isNewConfiguration = true;
            return newConfig;
        }

        /// <summary>
        /// Lazy&lt;T&gt; in its default thread-safe mode runs the private constructor once, on the
        /// first read of Instance.
        /// </summary>
        private static readonly Lazy<ConfigurationController> Lazy =new Lazy<ConfigurationController>(() => new ConfigurationController());
    }
}
