/*
 * Static entry point that collects hosted form definitions and starts one hidden MainHosterForm on
 * its own STA thread running a WinForms message loop. Form definitions are registered first.
 * StartFormHosting then creates the hoster once, and AddHostedFormsToEventFilter adds the events
 * those form types need. The lookup methods forward to the shared MainHosterForm, so they work
 * only after the hoster thread has assigned it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.Logging;
using SBO.UI.HostedForm.View;

namespace SBO.UI.HostedForm.Control
{
    public static class HosterController
    {
        #region Collection fields

        /// <summary>
        /// This is assigned on the hoster thread inside SetupHosterForm. Until that runs, the
        /// lookup methods below dereference null.
        /// </summary>
        internal static MainHosterForm MainHosterForm;
        /// <summary>
        /// This flag makes StartFormHosting start the hoster thread only on its first call.
        /// </summary>
        private static bool _isLoaded;


        private static readonly List<HostedB1Form> FormsHosted = new List<HostedB1Form>();
        #endregion Collection fields

        #region Public methods

        public static void RegisterFormForHosting(HostedB1Form formToHost)
        {
            // A form type is stored only once, so a later registration with the same
            // HostedFormType is ignored and the first one wins.
            if (FormsHosted.All(x => x.HostedFormType != formToHost.HostedFormType))
            {
                FormsHosted.Add(formToHost);
            }
        }

        public static B1Form OpenFormOfType(string formType)
        {
            foreach (HostedB1Form hostedB1Form in FormsHosted)
            {
                if (hostedB1Form.HostedFormType == formType)
                {
                    return hostedB1Form.OpenNewHostedForm();
                }
            }

            // Returns null when no registered definition has this form type.
            return null;
        }
        #endregion Public methods

        #region Collection methods

        /// <summary>
        /// This and the next two methods forward to the shared MainHosterForm without checking
        /// whether it exists yet.
        /// </summary>
        public static AbstractHosterForm GetFormByUniqueId(string uniqueId)
        {
            return MainHosterForm.GetFormByUniqueId(uniqueId);
        }

        public static int GetNumberOfOpenForms(string formType)
        {
            return MainHosterForm.GetNumberOfOpenForms(formType);
        }

        public static List<AbstractHosterForm> GetFormsByFormType(string formType)
        {
            return MainHosterForm.GetFormsByFormType(formType);
        }
        #endregion Collection methods

        #region Initiate

        internal static void StartFormHosting()
        {
            Log.WriteExtendedDefaultLogEntry("StartFormHosting - Begin", ExtendedLogCategory.Startup);
            
            if (!_isLoaded)
            {
                _isLoaded = true;
                SetupHosterFormForUse();
            }
            
            Log.WriteExtendedDefaultLogEntry("StartFormHosting - End", ExtendedLogCategory.Startup);
        }
        #endregion Initiate

        #region Track forms being opened
        internal static void AddHostedFormsToEventFilter(AddonEventFilter eventFilter)
        {
            // With nothing registered, the filter is left unchanged.
            if (FormsHosted.Count > 0)
            {
                // Menu clicks are added once with no form type. The four form events are added per
                // registered HostedFormType, so resize, close and activate reach the hoster for
                // those forms.
                eventFilter.Add(BoEventTypes.et_MENU_CLICK);
                foreach (var formHosted in FormsHosted)
                {
                    eventFilter.Add(BoEventTypes.et_ITEM_PRESSED, formHosted.HostedFormType);
                    eventFilter.Add(BoEventTypes.et_FORM_RESIZE, formHosted.HostedFormType);
                    eventFilter.Add(BoEventTypes.et_FORM_CLOSE, formHosted.HostedFormType);
                    eventFilter.Add(BoEventTypes.et_FORM_ACTIVATE, formHosted.HostedFormType);
                }
            }
        }
        #endregion Track forms being opened

        #region Setup for use
        private static void SetupHosterForm()
        {
            try
            {
                
                // The form is created and shown on this thread, so this thread owns its handle and
                // every later Invoke on it is marshalled here.
                MainHosterForm = new MainHosterForm();
                MainHosterForm.Show();

                foreach (var formHosted in FormsHosted)
                {
                    // Each registered definition is reloaded once the hoster exists.
                    formHosted.ReloadHostedForm();
                }
            }
            catch (Exception exception)
            {
                Addon.ShowError(exception);
            }

            // This starts the message loop and blocks this thread for the hoster's lifetime. The
            // loop processes the Invoke calls other threads make on MainHosterForm.
            System.Windows.Forms.Application.Run(MainHosterForm);
        }

        private static void SetupHosterFormForUse()
        {
            var thread = new Thread(SetupHosterForm);
            // WinForms controls require an STA thread. Marking it as background keeps it from
            // holding the process open at exit.
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }
        #endregion Setup for use
    }
}
