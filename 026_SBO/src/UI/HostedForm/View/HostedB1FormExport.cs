/*
 * Adds menu-driven Excel export to hosted forms. FormLoaded enables menu "7169" on each loaded
 * form. EventMenu catches that menu before it acts, but only when the event's form is of the
 * hosted type and is also the active form. It then asks that form's hosted control to export and
 * cancels the default menu handling.
 */
using SBO.QuariFen;
using SBO.UI.Events;
using SBO.UI.HostedForm.Control;

namespace SBO.UI.HostedForm.View
{
    public abstract class HostedB1FormExport : HostedB1Form
    {
        protected HostedB1FormExport(AddonData addonData) : base(addonData) { }

        public override void FormLoaded(B1Form eventForm)
        {
            base.FormLoaded(eventForm);
            eventForm.EnableMenu("7169", true);
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            // Three early exits: the after-action pass, a form of another type, and a form that is
            // not the active one.
            if (!pVal.BeforeAction)
            {
                return;
            }
            if (HostedFormType != eventForm.TypeEx)
            {
                return;
            }
            if (B1Form.ActiveForm.UniqueID != eventForm.UniqueID)
            {
                return;
            }
            if (pVal.MenuUID == "7169") //Excel
            {
                HandleExport(eventForm, true);
                // Setting BubbleEvent to false stops the default processing of this menu.
                pVal.BubbleEvent = false;
            }
        }

        private void HandleExport(B1Form eventForm, bool isExcel)
        {
            // A null result is skipped. A non-null object that does not implement IExportToFormat
            // makes this cast throw.
            IExportToFormat form =
                (IExportToFormat)HosterController.GetFormByUniqueId(eventForm.UniqueID);
            if (form != null)
            {
                if (isExcel)
                {
                    form.ExportToExcel();
                }
            }
        }
    }
}
