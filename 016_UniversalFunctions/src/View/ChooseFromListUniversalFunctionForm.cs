/*
 * Adds a "new" button to choose-from-list forms of type "9999" and opens the configuration form
 * when that button is pressed. On load, the controller checks the form's datasources for the
 * "@BOY_41_FUNCTIONS" table before the button and user datasources are added. The base handler
 * runs first for every event.
 */
using System;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.DataAccess;
using SBO.UI;
using SBO.UI.Events;
using Shared.Control;
using Shared.LRF;

namespace UniversalFunctions.View
{
    public class ChooseFromListUniversalFunctionForm : ModuleFormAdapter
    {
        /// <summary>
        /// Item events whose FormTypeEx differs from this value only reach the base handler.
        /// </summary>
        public const string FormType = "9999";
        internal struct Button
        {
            public const string NewUniversalFunction = "BOY_41_1";
        }

        public ChooseFromListUniversalFunctionForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                HandleNewButtonOnChooseFromListFormController controller = new HandleNewButtonOnChooseFromListFormController();

                if (pVal.IsFormLoading() && controller.ShouldAddNewButtonToChooseFromListForm(eventForm.DBDatasources, "@BOY_41_FUNCTIONS"))
                {
                    // Hebrew places the button left of item "2", other languages to its right.
                    if(Addon.CurrentRunningLanguage != BoLanguages.ln_Hebrew)
                    {
                        eventForm.Buttons.Add(Button.NewUniversalFunction, Translation.NewWithShortcut).PlaceRightTo("2", 3);
                    }
                    else
                    {
                        eventForm.Buttons.Add(Button.NewUniversalFunction, Translation.NewWithShortcut).PlaceLeftTo("2", 3);
                    }
                    
                    // The user datasources are added at load, before any press of the button can
                    // be handled.
                    controller.AddAndSetUserDatasources(eventForm);
                }
                else if (pVal.IsItemPressed(Button.NewUniversalFunction))
                {
                    // ConfigurationForm.OpenForm is handed to the controller as a callback rather
                    // than called here.
                    controller.HandleNewButtonPressed(eventForm, new Action<string, string, string, int>(ConfigurationForm.OpenForm));
                }
            }
        }
    }
}
