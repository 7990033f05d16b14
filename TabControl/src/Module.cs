/*
 * Handles the TAB key for the form types stored in the tab order table, and creates that table and
 * its three fields. SetupEventFilter registers key-down events only for form types that have an
 * entry, reading them through ConfigurationController's cache. EventItem then looks up the item to
 * move to for the form and item pressed. The filter covers only the form types present when it was
 * built.
 */
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using TabControl.Control;

namespace TabControl
{
    /// <summary>
    /// The Tab control system: defines how a window reacts on the user pressing the TAB key to move
    /// between its fields. The order is stored per form type in @BOY_61_TABCTRL.
    /// </summary>
    public class Module : ModuleAdapter
    {
        /// <summary>
        /// Character code that CharPressed reports for TAB.
        /// </summary>
        private const int TabKey = 9;

        public Module(AddonData addonData) : base(addonData)
        {
            OverwrittenHelpFileName = "B1UP.chm";
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // Only before the action can the event still be cancelled. Any modifier, such as
            // Shift+TAB, keeps the standard behaviour.
            if (pVal.BeforeAction && pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.CharPressed == TabKey
                && pVal.Modifiers == BoModifiersEnum.mt_None)
            {
                var next = ConfigurationController.GetNextItemUid(eventForm.TypeEx, pVal.ItemUID);
                if (!string.IsNullOrEmpty(next))
                {
                    // Clicking the configured item moves the focus to it. Cancelling the event
                    // stops the default TAB from moving the focus again. Without an entry, the
                    // default TAB applies.
                    eventForm.GetItem(next).Click();
                    pVal.BubbleEvent = false;
                }
            }
        }

        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);
            SBO.DI.Metadata.UserDefinedTables.Add(Tables.TabControl.Uid, "Tab Control", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, true);
        }

        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);
            var udt = new SBO.DI.Metadata.UserDefinedTables(Tables.TabControl.Uid);
            udt.AddFieldAlphaRegular(Tables.TabControl.Fields.FormType, "Form type", 100, ref metadataChanges);
            udt.AddFieldAlphaRegular(Tables.TabControl.Fields.ItemUid, "Item uid", 54, ref metadataChanges);
            udt.AddFieldAlphaRegular(Tables.TabControl.Fields.NextItemUid, "Next item uid", 54, ref metadataChanges);
        }

        public override AddonEventFilter SetupEventFilter()
        {
            EventFilter.Reset();
            var forms = ConfigurationController.GetAllTabControlEntries()
                .Select(x => x.FormType).Distinct()
                .Select(x => new B1EventFilterForm(x)).ToArray();
            // With no entries, the filter stays empty after Reset instead of adding key-down with
            // an empty form list.
            if (forms.Length > 0)
            {
                EventFilter.Add(B1EventTypes.et_KEY_DOWN, forms);
            }
            return EventFilter;
        }
    }
}
