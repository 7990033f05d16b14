using System;
using System.Linq;
using B1Print.Model;
using SBO.Businesslogic;
using SBO.DataAccess;

namespace B1Print.Control
{
    /// <summary>
    /// Which database field an item of a custom (user-defined) window shows, as learnt by
    /// <see cref="UiInformationFromFieldMapperController.MapForm"/> when the window was open, so item
    /// keywords can be resolved later when the window is not open (custom printing, also in a later
    /// session or a schedule run). The mappings are kept in the table @BOY_85_DYN_SYN.
    /// </summary>
    public static class UiInformationFromFieldController
    {
        private static bool Matches(DynamicSyntaxEntry entry, string formType, string itemUid, string table)
        {
            return string.Equals(entry.FormType, formType, StringComparison.OrdinalIgnoreCase)
                   && string.Equals(entry.ItemUid, itemUid, StringComparison.OrdinalIgnoreCase)
                   && string.Equals(UiInformationFromFieldMapperController.BareTableName(entry.Table), UiInformationFromFieldMapperController.BareTableName(table), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Stores the field the item of the window type shows, replacing what was learnt before.</summary>
        internal static void Store(string formType, string itemUid, string table, string field)
        {
            var existing = DataLayer.ObjectGenerator<DynamicSyntaxEntry>.GetRecords().FirstOrDefault(entry => Matches(entry, formType, itemUid, table));
            var userTable = DataLayerHelper.GetBestPossibleDataLayerInstance().UserTable;
            if (existing == null)
            {
                userTable.AddRecord(new DynamicSyntaxEntry(null, null, formType, itemUid, field, table));
            }
            else
            {
                userTable.UpdateRecord(new DynamicSyntaxEntry(existing.Code, existing.Name, formType, itemUid, field, table));
            }
        }

        /// <summary>The field the item of the window type shows from the table; null when not known.</summary>
        public static DatabaseFieldInformation GetDatabaseFieldInformationFromUi(string formType, string itemUid, string table)
        {
            var entry = DataLayer.ObjectGenerator<DynamicSyntaxEntry>.GetRecords().FirstOrDefault(e => Matches(e, formType, itemUid, table));
            return entry == null ? null : new DatabaseFieldInformation(entry.Table, entry.Field);
        }
    }
}
