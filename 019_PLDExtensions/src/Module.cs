/*
 * Connects the print layout add-on to client events and reports usage counts as feedback. A
 * right-click on form types 60500, 60550 or 60551 adds the minimize entry in the before-action
 * pass and removes it in the after pass. Choosing that entry minimizes every open form of those
 * three types. The import and export counters are static state that the designer form increments
 * and this module reads.
 */
using PLDExtensions.LRF;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using SBO.UI;
using SBO.UI.Events;

namespace PLDExtensions
{
    public class Module : ModuleAdapter
    {
        /// <summary>
        /// These start at zero when the process loads, and the designer form increments one of them
        /// on each button press.
        /// </summary>
        internal static int ExportClicks;
        internal static int ImportClicks;

        public Module(AddonData addonData)
            : base(addonData)
        {
            OverwrittenHelpFileName = "B1UP.chm";
        }

        public override FeedbackModule ReportFeedback()
        {
            var fb = new FeedbackModule("BOY_PLD", "PLD Extensions");
            // Each count is reported as an increasing value, so the feedback shows running totals
            // since load.
            fb.AddEntry(new ModuleEntry("Import count", ImportClicks, Operation.Increasing));
            fb.AddEntry(new ModuleEntry("Export count", ExportClicks, Operation.Increasing));
            return fb;
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            // The check runs only in the before pass, so one click minimizes once instead of once
            // in each pass.
            if (pVal.MenuUID == MenuItems.MinimizeAll && pVal.BeforeAction)
            {
                MinimizeAll();
            }
        }

        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            switch (eventForm.TypeEx)
            {
                case "60500":
                case "60550":
                case "60551":
                    if (pVal.BeforeAction)
                    {
                        // The entry is removed again in the after pass so it doesn't stay in the
                        // context menus of other forms.
                        B1MenuItem.TopmenuSections.Data.AddMenuItem(MenuItems.MinimizeAll, Translation.MinimizePrintLayoutDesigner);
                    }
                    else
                    {
                        B1MenuItem.RemoveMenuItem(MenuItems.MinimizeAll);
                    }
                    break;
            }
        }

        public override AddonEventFilter SetupEventFilter()
        {
            // Menu clicks are not tied to a form, so the minimize ID reaches EventMenu from any
            // form. Loads and presses go only to the layout selection window and its two added
            // buttons.
            EventFilter.Add(B1EventTypes.MENU_CLICK);
            EventFilter.Add(B1EventTypes.FORM_LOAD, new B1EventFilterForm(SBO.ID.FormType.PrintLayoutDesigner.LayoutSelectionWindow));
            EventFilter.Add(B1EventTypes.PRESSED, new B1EventFilterForm(SBO.ID.FormType.PrintLayoutDesigner.LayoutSelectionWindow, new B1EventFilterItem(View.PrintLayoutDesignerForm.Button.Import), new B1EventFilterItem(View.PrintLayoutDesignerForm.Button.Export)));
            EventFilter.Add(B1EventTypes.RIGHT_CLICK, new B1EventFilterForm("60500"), new B1EventFilterForm("60550"), new B1EventFilterForm("60551"));
            return EventFilter;
        }

        private static void MinimizeAll()
        {
            var printLayoutDesignerForms = B1Form.GetFormsOfType("60550");
            var documentFlashingForms = B1Form.GetFormsOfType("60551");
            var printPreviewForms = B1Form.GetFormsOfType("60500");

            foreach (var f in printLayoutDesignerForms)
            {
                f.State = BoFormStateEnum.fs_Minimized;
            }

            foreach (var f in documentFlashingForms)
            {
                f.State = BoFormStateEnum.fs_Minimized;
            }

            foreach (var f in printPreviewForms)
            {
                f.State = BoFormStateEnum.fs_Minimized;
            }
        }
    }
}
