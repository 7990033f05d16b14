using System;
using System.Collections.Generic;
using SBO.Businesslogic;

namespace B1Print.Control
{
    /// <summary>
    /// Which database field an item of a custom (user-defined) window shows, as learnt by
    /// <see cref="UiInformationFromFieldMapperController.MapForm"/> when the window was open, so item
    /// keywords can be resolved later when the window is not open (custom printing).
    /// </summary>
    public static class UiInformationFromFieldController
    {
        private static readonly Dictionary<string, DatabaseFieldInformation> Mappings =
            new Dictionary<string, DatabaseFieldInformation>(StringComparer.OrdinalIgnoreCase);

        private static string Key(string formType, string itemUid, string table)
        {
            return formType + "|" + itemUid + "|" + (table ?? string.Empty).TrimStart('@');
        }

        internal static void Store(string formType, string itemUid, string table, string field)
        {
            lock (Mappings)
            {
                Mappings[Key(formType, itemUid, table)] = new DatabaseFieldInformation(table, field);
            }
        }

        /// <summary>The field the item of the window type shows from the table; null when not known.</summary>
        public static DatabaseFieldInformation GetDatabaseFieldInformationFromUi(string formType, string itemUid, string table)
        {
            lock (Mappings)
            {
                DatabaseFieldInformation information;
                return Mappings.TryGetValue(Key(formType, itemUid, table), out information) ? information : null;
            }
        }
    }
}
