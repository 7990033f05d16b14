/*
 * Links one form type to the shared hoster controller. A widget creation or a menu click opens a
 * new hosted window through HosterController.MainHosterForm. Resize, close and activate item
 * events for HostedFormType are passed on using the form's UniqueID. Subclasses define the form
 * type, the user control and the design form. The widget type and the menu UID default to empty,
 * which turns those two triggers off.
 */
using SBO.UI.Events;
using SBO.UI.HostedForm.Control;
using SBO.QuariFen;

namespace SBO.UI.HostedForm.View
{
    public abstract class HostedB1Form : ModuleFormAdapter
    {
        public abstract string HostedFormType { get; }
        public abstract View.AbstractHosterForm HostedUserControl { get; }
        public abstract B1Form DesignForm { get; }
        public virtual string HostedWidgetType { get { return string.Empty; } }

        protected HostedB1Form(AddonData addonData) : base(addonData) { }

        public virtual void FormLoaded(B1Form eventForm)
        {
        }

        public virtual string HostedMenuUid { get { return string.Empty; } }

        /// <summary>
        /// Creates a hosted control for every visible open form of this type that has none yet.
        /// Forms that are already loaded are skipped, so no duplicates are made.
        /// </summary>
        internal void ReloadHostedForm()
        {
            foreach (B1Form openB1Form in B1Form.GetFormsOfType(HostedFormType))
            {
                if (openB1Form.Visible && !HosterController.MainHosterForm.IsUserControlAlreadyLoaded(openB1Form.UniqueID))
                {
                    HosterController.MainHosterForm.CreateHostedWindow(openB1Form, this);    
                }
            }
        }

        public override void EventWidget(B1WidgetEvent pVal)
        {
            base.EventWidget(pVal);
            if (!string.IsNullOrEmpty(HostedWidgetType) &&
                pVal.IsWidgetCreated(HostedWidgetType))
            {
                // The form created here is written back into the event, replacing pVal.B1Form.
                pVal.B1Form = HosterController.MainHosterForm.CreateHostedWindow(null, this);
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            // Checking BeforeAction means one window per menu click, not one before the action and
            // another after it.
            if (!string.IsNullOrEmpty(HostedMenuUid) && 
                pVal.MenuUID == HostedMenuUid &&             
                pVal.BeforeAction)
            {
                HosterController.MainHosterForm.CreateHostedWindow(null, this);                
            }
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // Only the first matching branch runs for each event: resize is checked before close,
            // and close before activate.
            if (pVal.FormTypeEx == HostedFormType)
            {
                if (pVal.IsFormResized(eventForm))
                {
                    HosterController.MainHosterForm.HandleResize(eventForm.UniqueID);
                }
                else if (pVal.IsFormClosing())
                {
                    HosterController.MainHosterForm.HandleClose(eventForm.UniqueID);
                }
                else if (pVal.IsFormActivated())
                {
                    HosterController.MainHosterForm.HandleActivate(eventForm.UniqueID);
                }
            }
        }

        internal B1Form OpenNewHostedForm()
        {
            return HosterController.MainHosterForm.CreateHostedWindow(null, this);
        }
    }
}
