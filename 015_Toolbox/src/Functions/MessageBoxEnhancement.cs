/*
 * Lets the left and right arrow keys move the default button of prompts (form type "0") when
 * UseArrowKeyNavigationOnPrompts is on. Only the before-action key down event is acted on. The
 * default button moves one step among "1", "2" and "3".
 */
namespace Toolbox.Functions
{
    using System;

    using SAPbouiCOM;

    using SBO.QuariFen;
    using SBO.UI;
    using SBO.UI.Events;

    using Toolbox.Model;

    public class MessageBoxEnhancement : IFunction, IFunctionItemEvent
    {
        #region Initialisering

        private MessageBoxEnhancement() { }

        #endregion

        #region Lazy initialisering

        private static readonly Lazy<MessageBoxEnhancement> Lazy = new Lazy<MessageBoxEnhancement>(() => new MessageBoxEnhancement());

        public static MessageBoxEnhancement Instance { get { return Lazy.Value; } }

        #endregion

        #region IFunctionItemEvent

        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            if (config.Usability.UseArrowKeyNavigationOnPrompts)
            {
                if (pVal.FormTypeEx == "0") // Prompt
                {
                    // 37 and 39 are the Windows virtual key codes for the arrows. Left moves "3"
                    // to "2" and "2" to "1"; at "1", or with any other value, nothing changes.
                    if (pVal.CharPressed == 37  // Left arrow button
                        && pVal.EventType == BoEventTypes.et_FORM_KEY_DOWN
                        && pVal.BeforeAction)
                    {
                        switch (eventForm.DefButton)
                        {
                            case "2":
                                eventForm.DefButton = "1";
                                break;
                            case "3":
                                eventForm.DefButton = "2";
                                break;
                        }
                    }


                    if (pVal.CharPressed == 39  // Right arrow button
                        && pVal.EventType == BoEventTypes.et_FORM_KEY_DOWN
                        && pVal.BeforeAction)
                    {
                        switch (eventForm.DefButton)
                        {
                            case "1":
                                eventForm.DefButton = "2";
                                break;

                            case "2":
                                // Moving to "3" requires item "3" to be visible, otherwise "2"
                                // stays default; at "3" a right arrow does nothing.
                                if (eventForm.Items["3"].Visible)
                                {
                                    eventForm.DefButton = "3";
                                }
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registered regardless of config, so every prompt key down reaches HandleItemEvent, which
        /// then checks the option.
        /// </summary>
        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            eventFilter.Add(
                BoEventTypes.et_FORM_KEY_DOWN,
                "0");
        }

        #endregion
    }
}
