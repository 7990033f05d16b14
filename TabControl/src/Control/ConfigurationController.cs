using System.Collections.Generic;
using System.Linq;
using TabControl.Model;

namespace TabControl.Control
{
    /// <summary>
    /// Reads the stored tab order entries; they are cached until Refresh reloads them.
    /// </summary>
    public static class ConfigurationController
    {
        private static List<TabControlEntry> _cachedEntries;

        public static List<TabControlEntry> GetAllTabControlEntries()
        {
            return _cachedEntries ?? (_cachedEntries = GetFromDatabase());
        }

        public static void Refresh()
        {
            _cachedEntries = GetFromDatabase();
        }

        /// <summary>The item TAB moves to from itemUid on formType, or null when none is set.</summary>
        public static string GetNextItemUid(string formType, string itemUid)
        {
            var entry = GetAllTabControlEntries().FirstOrDefault(x => x.FormType == formType && x.ItemUid == itemUid);
            return entry == null ? null : entry.NextItemUid;
        }

        private static List<TabControlEntry> GetFromDatabase()
        {
            return SBO.DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<TabControlEntry>().GetRecords();
        }
    }
}
