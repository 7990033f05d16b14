/*
 * Holds the add-menu rows in a static cache that is filled from the data layer on first request
 * and reloaded after inserts and updates. Callers read through GetAddMenus and write through
 * InsertAndUpdateAddMenus. RemoveAddMenu drops both the live menu entry and the stored record.
 */
using AddAndEditMenus.Model;
using SBO.DataAccess;
using System.Collections.Generic;
using System.Linq;
using SBO;
using SBO.DI;
using SBO.UI;
using SBO.Enviroment;

namespace AddAndEditMenus.Control {
	public static class AddMenuController {
		private static AddMenuCollection _cachedAddMenuCollection;

		public static AddMenuCollection GetAddMenus() {
			return _cachedAddMenuCollection ?? (_cachedAddMenuCollection = GetFromDatabase());
		}

		private static AddMenuCollection GetFromDatabase() {
			var addMenuCollection = new AddMenuCollection();
			DataLayerInstance dataLayerInstance = DataLayerHelper.GetBestPossibleDataLayerInstance();
			addMenuCollection.AddRange(dataLayerInstance.ObjectGenerator<AddMenu>().GetRecords());
			return addMenuCollection;
		}

		public static void Refresh() {
			_cachedAddMenuCollection = GetFromDatabase();
		}

		public static void InsertAndUpdateAddMenus(IEnumerable<AddMenu> addMenus) {
			// A row is skipped only when MenuUid, Title and ParentMenuUid are all null or empty;
			// any one filled field is enough to write it.
			foreach(AddMenu addMenu in addMenus.Where(addMenu => !string.IsNullOrEmpty(addMenu.MenuUid) ||
																													 !string.IsNullOrEmpty(addMenu.Title) ||
																													 !string.IsNullOrEmpty(addMenu.ParentMenuUid))) {
				B1UserTable.AddOrUpdateRecord(addMenu);
			}
			Refresh();
		}

		public static void RemoveAddMenu(List<AddMenu> addMenuCodesToBeDeleted) {
			foreach(AddMenu addMenu in addMenuCodesToBeDeleted) {
				B1MenuItem.RemoveMenuItem(addMenu.MenuUid);
				B1UserTable.RemoveRecord(addMenu);
			}
			addMenuCodesToBeDeleted.Clear();
		}
	}
}
