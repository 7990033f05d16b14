/*
 * Builds the list of form items that can be offered for read-only configuration. Items come from
 * the form's XML item list. Input items that are both visible and enabled are kept, as is any item
 * already configured for this form type. Items with no description take the caption of a static
 * label linked to them. The form is frozen while this runs, and its pane level is restored
 * afterwards because the BR branch switches panes to read each item's live state.
 */
using System.Collections.Generic;
using System.Linq;
using ReadOnly.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.FormItems;
using Shared;
using Shared.Control;
using Shared.Model;

namespace ReadOnly.Control {
	public static class CollectionController {
		public static IEnumerable<XmlItemInfo> GetPossibleReadOnlyEntries(B1Form eventForm, List<Config> configs) {
			var curPaneLevel = eventForm.PaneLevel;
			try {
				using(eventForm.Freeze()) {
					var descriptions = new Dictionary<string, string>();
					var items = new List<XmlItemInfo>();
					foreach(var item in XmlItemController.GetAllItems(eventForm)) {
						var read = false;
						// Only under this localization are Visible and Enabled re-read from the
						// live item, after switching to the pane that holds it.
						if(Addon.CurrentDatabaseLocalization == "BR") {
							eventForm.PaneLevel = item.FromPane;
							var b1Item = eventForm.Items[item.UniqueId];
							item.Visible = b1Item.Visible;
							item.Enabled = b1Item.Enabled;
						}
                        switch (item.Type) {
							case BoFormItemTypes.it_BUTTON:
							case BoFormItemTypes.it_FOLDER:
							case BoFormItemTypes.it_CHECK_BOX:
							case BoFormItemTypes.it_OPTION_BUTTON:
							case BoFormItemTypes.it_BUTTON_COMBO:
								item.Description = item.Caption;
								read = true;
                                break;
							case BoFormItemTypes.it_EDIT:
							case BoFormItemTypes.it_COMBO_BOX:
							case BoFormItemTypes.it_EXTEDIT:
								read = true;
                                break;
							// A static label's caption is stored under the UID it links to. If
							// several labels link to the same item, the first one wins.
							case BoFormItemTypes.it_STATIC:
								if(item.LinkTo != string.Empty && !descriptions.ContainsKey(item.LinkTo)) {
									descriptions.Add(item.LinkTo, item.Caption);
								}
								break;
						}


						// Configured items are kept even when they are hidden or disabled, so
						// their existing settings stay listed.
						if( (read && item.Visible && item.Enabled) || configs.Any(config => config.ItemUid == item.UniqueId && config.FormType == eventForm.TypeEx)) {
							items.Add(item);
						}
					}

					// Label text fills only empty descriptions, so a button keeps its own caption.
					foreach (var item in items.Where(item => descriptions.ContainsKey(item.UniqueId) && string.IsNullOrEmpty(item.Description))) {
						item.Description = descriptions[item.UniqueId];
					}

					return items;
				}
			}
			finally {
				// Runs after the frozen block is disposed, even when an exception escapes.
				eventForm.PaneLevel = curPaneLevel;
			}
		}
	}
}
