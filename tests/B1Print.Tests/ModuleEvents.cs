using System;
using System.Linq;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.Events;

namespace B1Print.Tests
{
    /// <summary>
    /// While it lives, hands the stand-in client's menu, item, form-data and right-click events to the
    /// module's own handlers, in the order the client raises them (the tests start behind the licence
    /// check, whose stand-in refuses, so the framework's event hub passes nothing on).
    /// </summary>
    internal sealed class ModuleEvents : IDisposable
    {
        private readonly Module _module;
        private readonly Application _app = Application.Current;

        public ModuleEvents(Module module)
        {
            _module = module;
            _app.MenuEvent += OnMenu;
            _app.ItemEvent += OnItem;
            _app.FormDataEvent += OnFormData;
            _app.RightClickEvent += OnRightClick;
        }

        /// <summary>Runs the stand-in's user actions (menu, set, press, ...) with the events passed on.</summary>
        public void Do(params string[] actions)
        {
            Replay.Run(_app, actions);
        }

        private void OnMenu(ref MenuEvent eventInfo, out bool bubbleEvent)
        {
            var pVal = new B1MenuEvent(eventInfo, true);
            _module.EventMenu(pVal, B1Form.ActiveForm);
            bubbleEvent = pVal.BubbleEvent;
        }

        private void OnItem(string formUid, ref ItemEvent eventInfo, out bool bubbleEvent)
        {
            var pVal = new B1ItemEvent(eventInfo, true);
            bubbleEvent = true;
            // After a form is closed its events after the action find no form, as in the framework's hub.
            if (Application.Current.Forms.Cast<Form>().All(f => f.UniqueID != formUid))
            {
                return;
            }

            _module.EventItem(pVal, B1Form.GetForm(formUid));
            bubbleEvent = pVal.BubbleEvent;
        }

        private void OnFormData(ref BusinessObjectInfo eventInfo, out bool bubbleEvent)
        {
            var pVal = new B1FormDataEvent(eventInfo, true);
            _module.EventFormData(pVal, B1Form.GetForm(eventInfo.FormUID));
            bubbleEvent = pVal.BubbleEvent;
        }

        private void OnRightClick(ref ContextMenuInfo eventInfo, out bool bubbleEvent)
        {
            var pVal = new B1RightClickEvent(eventInfo, true);
            _module.EventRightClick(pVal, B1Form.GetForm(eventInfo.FormUID));
            bubbleEvent = pVal.BubbleEvent;
        }

        public void Dispose()
        {
            _app.MenuEvent -= OnMenu;
            _app.ItemEvent -= OnItem;
            _app.FormDataEvent -= OnFormData;
            _app.RightClickEvent -= OnRightClick;
        }
    }
}
