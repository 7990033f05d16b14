/*
 * Adds a "new" button to the form of type "9999" when its data sources include "@BOY_99_MBC", and
 * opens the multi-button form when that button is pressed.
 * HandleNewButtonOnChooseFromListFormController decides whether to add the button, sets up the
 * user datasources and handles the press.
 */
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Shared.Control;

namespace FunctionButtons.View
{
    public class ChooseFromListMultiButtonForm : ModuleFormAdapter
    {
        public const string FormType = "9999";

        internal struct Button
        {
            public const string NewMultiButton = "BOY_99_1";
        }

        public ChooseFromListMultiButtonForm(AddonData addonData)
            : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                var controller = new HandleNewButtonOnChooseFromListFormController();

                if (pVal.IsFormLoading() && controller.ShouldAddNewButtonToChooseFromListForm(eventForm.DBDatasources, "@BOY_99_MBC"))
                {
                    // The button goes 3 units to the right of item "2", or to its left when the
                    // client runs in Hebrew.
                    if (Addon.CurrentRunningLanguage != SAPbouiCOM.BoLanguages.ln_Hebrew)
                    {
                        eventForm.Buttons.Add(Button.NewMultiButton, Shared.LRF.Translation.NewWithShortcut)
                                 .PlaceRightTo("2", 3);
                    }
                    else
                    {
                        eventForm.Buttons.Add(Button.NewMultiButton, Shared.LRF.Translation.NewWithShortcut)
                                 .PlaceLeftTo("2", 3);

                    }
                    controller.AddAndSetUserDatasources(eventForm);
                }
                else if (pVal.IsItemPressed(Button.NewMultiButton))
                {
                    // MultiButtonForm.OpenForm is passed to the controller as the callback that
                    // opens the form.
                    controller.HandleNewButtonPressed(eventForm, MultiButtonForm.OpenForm);
                }
            }
        }
    }
}
