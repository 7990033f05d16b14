/*
 * Applies the stored menu settings to the running client menus. CreateNewMenus sorts the add-menu
 * rows and, outside startup, removes their existing entries. It then adds each active row meant
 * for the current user under its popup parent: as a header if another row names it as parent, and
 * as an item otherwise. Failed parent lookups are collected into one log entry. SetNewMenuTitles
 * renames each menu to its edit-menu row's new title.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AddAndEditMenus.Model;
using SBO;
using SBO.Logging;
using SBO.UI;
using SBO.Enviroment;
using SAPbouiCOM;

namespace AddAndEditMenus.Control {
	public static class MenuItemController {
		public static void CreateNewMenus(bool calledDuringStartup) {
			AddMenuCollection addMenuCollection = AddMenuController.GetAddMenus();
			// Sorting groups rows by parent and orders them by Position within a group, and it
			// tries to place a parent row ahead of its children.
			addMenuCollection.SortRows();
			var addMenus = addMenuCollection.GetInternalList().ToList();
			//If this is not called as a part of the startup sequence, we have to add the menuItems here.
			if(!calledDuringStartup) {
				//We run the two cycles because the adding can result in an exception due to order and stuff.
				foreach (AddMenu addMenu in addMenus) {
					B1MenuItem.RemoveMenuItem(addMenu.MenuUid);
				}
			}
			var cachedParentMenus = new Dictionary<string, B1MenuItem>();
			var errorStringBuilder = new StringBuilder();
			foreach(AddMenu addMenu in addMenus) {
				// IsPartOfCollection returns a row only when UserController finds it relevant for
				// the current username, so rows meant for other users are skipped.
				if(addMenu.Active && addMenuCollection.IsPartOfCollection(addMenu.MenuUid, UserInformation.CurrentUser.Username) != null) {
					B1MenuItem parentMenu = null;
					try {
						if (cachedParentMenus.ContainsKey(addMenu.ParentMenuUid)) {
							parentMenu = cachedParentMenus[addMenu.ParentMenuUid];
						} else {
							parentMenu = B1MenuItem.GetMenuItem(addMenu.ParentMenuUid);
							cachedParentMenus.Add(addMenu.ParentMenuUid, parentMenu);
						}
					} catch {
						const string errorMessage = "[Could not find parent {0} for menuuid {1} in the Add and Edit Menus module] ";
						string error = string.Format(errorMessage, addMenu.ParentMenuUid, addMenu.MenuUid);
						errorStringBuilder.AppendLine(error);
					}
					// A row whose parent is missing or is not a popup is not added, and only the
					// missing-parent case is logged.
					if(parentMenu != null && parentMenu.Type == BoMenuType.mt_POPUP) {
						if(addMenuCollection.IsParent(addMenu.MenuUid)) {
							parentMenu.AddMenuHeader(addMenu.MenuUid, addMenu.Title, addMenu.Position, addMenu.ImagePath);
						} else {
							parentMenu.AddMenuItem(addMenu.MenuUid, addMenu.Title, addMenu.Position, addMenu.ImagePath);
						}
					}
				}
			}
			if(errorStringBuilder.Length > 0) {
				Log.WriteDefaultLogEntry(errorStringBuilder.ToString(), LogEntryType.Error);
			}
		}

		public static void SetNewMenuTitles() {
			var editMenus = EditMenuController.GetEditMenus();
			// A missing menu is logged per row, and the remaining renames still run.
			foreach(
				EditMenu editMenu in editMenus.Where(x => !string.IsNullOrEmpty(x.MenuUid))) {
				try {
					B1MenuItem.GetMenuItem(editMenu.MenuUid).String = editMenu.NewTitle;
				} catch (MenuItemNotFoundException menuItemNotFoundException) {
					Log.WriteDefaultLogEntry(string.Format("Unable to rename menu ({0})", menuItemNotFoundException.Message), LogEntryType.Error);
				}
			}
		}
	}
}
