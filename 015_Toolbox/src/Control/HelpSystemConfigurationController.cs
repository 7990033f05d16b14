/*
 * Caches all HelpSystemEntry records in a static collection keyed by FormType, with each key
 * holding that form's entries. The lookup methods read only this cache, and load it on first use.
 * Adding, updating and removing an entry writes to the user table, reloads the cache and rebuilds
 * the add-on's event filter, so new help hooks take effect at once.
 */
using System.Linq;

using SBO.DataAccess;
using SBO.QuariFen;

using Toolbox.Model;

namespace Toolbox.Control
{
    public static class HelpSystemConfigurationController
    {
        #region fields
        /// <summary>
        /// Null until the first lookup or refresh. After that, entries are served from memory until
        /// RefreshCache runs.
        /// </summary>
        private static HelpSystemConfigurationCollection _cache;
        #endregion fields

        #region methods

        public static HelpSystemConfigurationCollection GetHelpSystemConfigurations()
        {
            if (_cache != null)
                return _cache;

            _cache = GetHelpSystemConfigurationsFromDatabase();
            return _cache;
        }

        private static HelpSystemConfigurationCollection GetHelpSystemConfigurationsFromDatabase()
        {
            var dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();
            // Groups every stored entry by its form type. Each group becomes one key with its list
            // of entries.
            var configurations = from x in dataLayer.ObjectGenerator<HelpSystemEntry>()
                                       group x 
                                         by x.FormType into g
                                      select g;

            HelpSystemConfigurationCollection toReturn = new HelpSystemConfigurationCollection();
            foreach (var current in configurations)
            {
                toReturn.Add(current.Key, current.ToList());
            }
            return toReturn;
        }

        public static HelpSystemEntry GetHelpSystemConfiguration(string formType, string item, string column)
        {
            HelpSystemConfigurationCollection allConfigurations = GetHelpSystemConfigurations();

            // An unknown form type returns null without scanning any entries.
            if(!allConfigurations.ContainsKey(formType)) return null;

            // Returns the first entry whose item and column both match. Later duplicates are never
            // returned.
            return allConfigurations[formType].FirstOrDefault(x=>x.RelatedItemUid == item && x.Column == column);
        }

        public static HelpSystemEntry GetHelpSystemConfigurationWithDisplayType(string formType, string item, string column, HelpSystemEntryDisplayTypes displayType)
        {
            HelpSystemConfigurationCollection allConfigurations = GetHelpSystemConfigurations();

            if(!allConfigurations.ContainsKey(formType)) return null;
            
            // Like the lookup above, but the entry must also match the requested display type.
            return allConfigurations[formType].FirstOrDefault(x => x.RelatedItemUid==item && x.Column == column && displayType == x.DisplayType);
        }
        
        public static void RefreshCache()
        {
            _cache = GetHelpSystemConfigurationsFromDatabase();
        }

        public static void AddHelpSystemEntry(HelpSystemEntry helpSystemConfiguration)
        {
            // The cache is reloaded first so the next free help-button UID is based on what is
            // stored now. It is reloaded again afterwards so the new entry can be looked up.
            RefreshCache();
            helpSystemConfiguration.HelpEntryUid = GetHelpSystemConfigurations().GetNextAvailbleHelpButtonUid(helpSystemConfiguration.FormType);
            DataLayerHelper.GetBestPossibleDataLayerInstance().UserTable.AddRecord(helpSystemConfiguration);
            RefreshCache();
            // Rebuilds the event filter so the add-on starts receiving events for the new entry's
            // form.
            Addon.SetupEventFilter();
        }

        public static void UpdateHelpSystemEntry(HelpSystemEntry helpSystemConfiguration)
        {
            DataLayerHelper.GetBestPossibleDataLayerInstance().UserTable.UpdateRecord(helpSystemConfiguration);
            RefreshCache();
            Addon.SetupEventFilter();
        }

        public static void RemoveHelpSystemEntry(HelpSystemEntry helpSystemConfiguration)
        {
            DataLayerHelper.GetBestPossibleDataLayerInstance().UserTable.RemoveRecord(helpSystemConfiguration);
            RefreshCache();
            Addon.SetupEventFilter();
        }
        #endregion methods
    }
}
