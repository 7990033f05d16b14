using System.Collections.Generic;
using System.Linq;
using Shared.Control;
using Shared.Model;

namespace AddAndEditMenus.Model {
	public class AddMenuCollection {
		private List<AddMenu> _list;

		public AddMenuCollection() {
			_list = new List<AddMenu>();
		}

		public void Add(AddMenu item) {
			_list.Add(item);
		}

		public void AddRange(List<AddMenu> items) {
			_list.AddRange(items);
		}

		public AddMenu IsPartOfCollection(string menuUid, string userName) {
			return
				_list.FirstOrDefault(
					row => row.MenuUid == menuUid && UserController.IsRelevantForUser(userName, row.Users, row.UserSetting));
		}

		/// <summary>
		/// Rebuilds the list by insertion so that siblings sharing a parent sit together in
		/// Position order, and a parent comes before its children. Menu creation depends on this
		/// order.
		/// </summary>
		public void SortRows() {
			var sortedList = new List<AddMenu>();
			foreach (AddMenu item in _list) {
				int insertionIndex = FindInsertionIndex(sortedList, item);
				sortedList.Insert(insertionIndex, item);
			}
			_list = sortedList;
		}

		/// <summary>
		/// Among rows with the same parent, the new row goes before the first sibling with a higher
		/// Position, or else at the end of that group. Equal positions keep their reading order.
		/// </summary>
		private static int FindInsertionIndex(List<AddMenu> sortedList, AddMenu row) {
			bool foundMatchingParentMenuUids = false;
			int i = 0;
			for (; i < sortedList.Count; i++) {
				AddMenu addMenuToCompareAgainst = sortedList[i];
				if (addMenuToCompareAgainst.ParentMenuUid == row.ParentMenuUid) {
					foundMatchingParentMenuUids = true;
					if (addMenuToCompareAgainst.Position > row.Position) {
						return i;
					}
				}
				else {
					//We expect the Add menus in the form:
					//Menuuid1   Parent7
					//Menuuid2   Parent1
					//Menuuid3   Parent7
					//So right after we run into non matching rows, we add the row at this
					//position because it belongs right after the section at the list with the intactive addmenus.
					if (foundMatchingParentMenuUids) {
						break;
						//              This means that we have inserted all the relevant addmenus before reaching non relevants rows,
						//              so we do not run into an endless loop.
					}
					//This code makes sure that the parent is added before it's children.
					if (addMenuToCompareAgainst.ParentMenuUid == row.MenuUid) {
						// Inserting ahead of a row whose parent is this row keeps a parent in
						// front of its children.
						break;
					}
				}
			}
			return i;
		}

		public IEnumerable<AddMenu> GetInternalList() {
			return _list;
		}

		/// <summary>
		/// True when any row names menuUid as its parent, which means it must be created as a
		/// header rather than as a plain item.
		/// </summary>
		public bool IsParent(string menuUid) {
			bool foundMenuUid = false;
			int i = 0;
			while(!foundMenuUid && i < _list.Count) {
				if(_list[i].ParentMenuUid == menuUid) {
					foundMenuUid = true;
				} else {
					i++;
				} 
			}
			return foundMenuUid;
		}
	}
}
