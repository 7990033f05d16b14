/*
 * Caches the edit-menu rows in a static list that is loaded from the data layer on first request
 * and reloaded after inserts and updates. Removing rows first puts each menu back to its stored
 * original title and then deletes the row's record.
 */
using System.Collections.Generic;
using AddAndEditMenus.Model;
using SBO.DataAccess;
using SBO.DI;
using SBO.Logging;
using SBO.UI;
using System;

namespace AddAndEditMenus.Control {
	public static class EditMenuController {
		private static List<EditMenu> _cachedExistingMenuRows;

		public static List<EditMenu> GetEditMenus() {
			return _cachedExistingMenuRows ?? (_cachedExistingMenuRows = GetFromDatabase());
		}

		private static List<EditMenu> GetFromDatabase() {
			DataLayerInstance dataLayerInstance = DataLayerHelper.GetBestPossibleDataLayerInstance();
			return dataLayerInstance.ObjectGenerator<EditMenu>().GetRecords();
		}

		public static void Refresh() {
			_cachedExistingMenuRows = GetFromDatabase();
		}

		public static void RemoveEditMenus(List<EditMenu> editMenusToBeDeleted) {
			foreach(EditMenu editMenu in editMenusToBeDeleted) {
				// If the revert fails, it is logged and the loop goes on, so the record is still
				// removed even when the menu cannot be found or renamed.
				try {
					B1MenuItem.GetMenuItem(editMenu.MenuUid).String = editMenu.OriginalTitle;
				} catch {
					Log.WriteDefaultLogEntry(string.Format("Could not revert menuUid: {0} to original description: {1}", editMenu.MenuUid, editMenu.OriginalTitle), LogEntryType.Error);
				}
				B1UserTable.RemoveRecord(editMenu);
			}
			editMenusToBeDeleted.Clear();
		}

		public static void InsertAndUpdateEditMenus(IEnumerable<EditMenu> editMenus) {
			foreach(EditMenu editMenu in editMenus) {
				B1UserTable.AddOrUpdateRecord(editMenu);
			}
			Refresh();
		}
	}
}
