using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using System;
using SBO.UI.FormItems;
using Toolbox.Model;

namespace Toolbox.Functions
{
    /// <summary>
    /// Add support for defaulting the OK-button on the document transfer wizard.
    /// </summary>
    public class DocumentTransferWizard : IFunction, IFunctionItemEvent
    {
        #region "Private fields"
        private static readonly Lazy<DocumentTransferWizard> Lazy = new Lazy<DocumentTransferWizard>(() => new DocumentTransferWizard());
        #endregion

        #region "Public properties"
        /// <summary>
        /// Gets the instance of DocumentTransferWizard, which should behave as a singleton.
        /// </summary>
        public static DocumentTransferWizard Instance
        {
            get { return Lazy.Value; }
        }
        #endregion

        #region "Constructors"
        /// <summary>
        /// Initializes a new instance of the Toolbox.Functions.DocumentTransferWizard class.
        /// </summary>
        private DocumentTransferWizard()
        {
        }
        #endregion

        /// <summary>
        /// Handles the item event.
        /// </summary>
        /// <param name="pVal">The strongly typed item event wrapper.</param>
        /// <param name="eventForm">The form the event occurred in. It is a conveniece in order to avoid calling Program.SBO_Application.Forms.Item(...).</param>
        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            switch (pVal.FormTypeEx)
            {
                case "425":
                {
                    #region "Document transfer wizard"

                    // Only sets the default button when button 49 is visible; the wizard otherwise
                    // keeps its own default.
                    if (pVal.EventType == SAPbouiCOM.BoEventTypes.et_FORM_LOAD &&
                        !pVal.BeforeAction &&
                        eventForm.Buttons["49"].Visible)
                    {
                        eventForm.DefButton = "49";
                    }

                    #endregion
                    break;
                }
            }
        }

        /// <summary>
        /// Sets up the event filter for the events the function should respond to.
        /// </summary>
        /// <param name="eventFilter">The event filter.</param>
        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            // This filter is added without any config check, so it is always active.
            eventFilter.Add(B1EventTypes.et_FORM_LOAD,
                            new B1EventFilterForm("425", new B1EventFilterItem[0]));
        }
    }
}
