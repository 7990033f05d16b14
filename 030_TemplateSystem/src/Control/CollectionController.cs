/*
 * Builds a list of template lines from the current values of a form's check boxes, combo boxes,
 * edit fields and option buttons. Each item reported by XmlItemController is read on its own pane
 * inside a frozen form, and only items that are visible, enabled and whose uid fits the template
 * line column are kept. Static labels are not saved as lines; their captions are gathered and
 * later used as descriptions for the items they link to. The form's original pane level is put
 * back when the method exits, even on an exception.
 */
namespace TemplateSystem.Control
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using SBO.UI;
    using SBO.UI.FormItems;
    using SBO.DI;
    using Shared.Control;
    using Shared.Model;
    using TemplateSystem.Model;

    /// <summary>
    /// Controller for collecting data from a given Form
    /// </summary>
    public static class CollectionController
    {
        /// <summary>
        /// Gets the possible template entries.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <returns>Possible template entries</returns>
        public static IEnumerable<Line> GetPossibleTemplateEntries(B1Form eventForm)
        {
            // Saved because the loop switches PaneLevel for every item; the finally block restores
            // it.
            var orgPaneLevel = eventForm.PaneLevel;

            try
            {
                // Items whose uid is longer than the size of the U_BOY_UID column are skipped,
                // since that column is where a saved line's uid is written.
                var maxUidLength = new B1UserTable("BOY_TEMPLATE_LINES")["U_BOY_UID"].Size;
                GC.Collect();

                using (eventForm.Freeze())
                {
                    var values = new List<Line>();
                    // Maps a linked item's uid to the caption of the label linked to it; only the
                    // first label seen for a given uid is kept.
                    var descriptions = new Dictionary<string, string>();

                    foreach (XmlItemInfo item in XmlItemController.GetAllItems(eventForm))
                    {
                        if (item.UniqueId.Length <= maxUidLength)
                        {
                            var add = false;
                            var caption = String.Empty;
                            var value = String.Empty;
                            var type = String.Empty;

                            // The pane is set to the item's own pane before its Visible and
                            // Enabled state is read.
                            eventForm.PaneLevel = item.FromPane;
                            var itemRef = eventForm.Items[item.UniqueId];
                            item.Visible = itemRef.Visible;
                            item.Enabled = itemRef.Enabled;

                            switch (item.Type)
                            {
                                //static controls
                                case SAPbouiCOM.BoFormItemTypes.it_STATIC:
                                    if (item.LinkTo != String.Empty
                                        && !descriptions.ContainsKey(item.LinkTo))
                                    {
                                        descriptions.Add(item.LinkTo, item.Caption);
                                    }
                                    break;
                                //checkbox
                                case SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX:
                                    B1CheckBox cb = eventForm.CheckBoxes[item.UniqueId];
                                    value = cb.Checked ? cb.ValOn : cb.ValOff;
                                    caption = item.Caption;
                                    type = "CHECK_BOX";
                                    add = true;
                                    break;
                                //combobox
                                case SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX:
                                    // Combo boxes and edit fields keep an empty caption, so their
                                    // description can only come from a linked label in the second
                                    // pass.
                                    value = itemRef.ItemValue;
                                    type = "COMBO_BOX";
                                    add = true;
                                    break;
                                //edittext
                                case SAPbouiCOM.BoFormItemTypes.it_EDIT:
                                case SAPbouiCOM.BoFormItemTypes.it_EXTEDIT:
                                    value = itemRef.ItemValue;
                                    type = "EDIT";
                                    add = true;
                                    break;
                                //optionbutton
                                case SAPbouiCOM.BoFormItemTypes.it_OPTION_BUTTON:
                                    B1OptionBtn ob = eventForm.OptionBtns[item.UniqueId];
                                    value = ob.Selected ? ob.ValOn : ob.ValOff;
                                    caption = item.Caption;
                                    type = "OPTION_BUTTON";
                                    add = true;
                                    break;
                            }

                            // Items of any other type, and hidden or disabled items, are left out.
                            if (add && item.Visible && item.Enabled)
                            {
                                // Ampersands are stripped from the caption, so "&Active" is stored
                                // as "Active"; the caption becomes the line's description.
                                values.Add(new Line(item.UniqueId, caption.Replace("&", String.Empty), value, type, item.FromPane));
                            }
                        }
                    }

                    // Done only after every item has been read, because a label may appear after
                    // the item it links to. For example, an edit field "E1" with label caption
                    // "Name" gets the description "Name", while a check box keeps its own caption.
                    foreach (var item in values.Where(item => descriptions.ContainsKey(item.ItemUid)
                                                              && String.IsNullOrEmpty(item.ItemDescription)))
                    {
                        item.ItemDescription = descriptions[item.ItemUid];
                    }
                    return values;
                }
            }
            finally
            {
                eventForm.PaneLevel = orgPaneLevel;
            }
        }
    }
}
