/*
 * Adds a New button to choose-from-list forms of type 9999 whose data sources use a given user
 * table, and opens the matching editor when the button is pressed. The two classes differ only in
 * button ID, the table checked and the OpenForm delegate they pass. The shared controller decides
 * on load whether the button is needed, sets up user data sources and handles the press.
 */
using B1Print.IXVONIX;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using System;
using Shared.Control;

namespace B1Print.View
{
    public class ChooseFromListReportActionForm : ModuleFormAdapter
    {
        public const string FormType = "9999";

        #region   Object to reference

        internal struct Button
        {
            public const string New = "BOY_85_1";
        }

        #endregion

        public ChooseFromListReportActionForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                var controller = new HandleNewButtonOnChooseFromListFormController();

                // Both classes share FormType 9999; the table name passed here separates them, so
                // each adds its button only to lists over its own table.
                if (pVal.IsFormLoading() && controller.ShouldAddNewButtonToChooseFromListForm(eventForm.DBDatasources, "@BOY_85_ACTION"))
                {
                    var buttonNew = eventForm.Buttons.Add(Button.New, SboTranslation.New);

                    // Hebrew layouts run right to left, so there the button goes to the left of
                    // item "2" instead of its right.
                    if (Addon.CurrentRunningLanguage != SAPbouiCOM.BoLanguages.ln_Hebrew)
                    {
                        buttonNew.PlaceRightTo("2", 3);
                    }
                    else
                    {
                        buttonNew.PlaceLeftTo("2", 3);
                    }

                    // Runs only on the load that added the button.
                    controller.AddAndSetUserDatasources(eventForm);
                }
                else if (pVal.IsItemPressed(Button.New))
                {
                    // ReportActionForm.OpenForm is passed as a delegate for the controller to
                    // call.
                    controller.HandleNewButtonPressed(eventForm, ReportActionForm.OpenForm);
                }
            }

        }
    }

    public class ChooseFromListCrystalDefinitionForm : ModuleFormAdapter
    {
        public const string FormType = "9999";

        #region   Object to reference

        internal struct Button
        {
            public const string New = "BOY_85_2";
        }

        #endregion

        public ChooseFromListCrystalDefinitionForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                var controller = new HandleNewButtonOnChooseFromListFormController();

                // Same check as for report actions, but against the report-definition table.
                if (pVal.IsFormLoading() && controller.ShouldAddNewButtonToChooseFromListForm(eventForm.DBDatasources, "@BOY_85_REP_DEF"))
                {
                    var buttonNew = eventForm.Buttons.Add(Button.New, SboTranslation.New);

                    if (Addon.CurrentRunningLanguage != SAPbouiCOM.BoLanguages.ln_Hebrew)
                    {
                        buttonNew.PlaceRightTo("2", 3);
                    }
                    else
                    {
                        buttonNew.PlaceLeftTo("2", 3);
                    }

                    controller.AddAndSetUserDatasources(eventForm);
                }
                else if (pVal.IsItemPressed(Button.New))
                {
                    // ReportDefinitionForm.OpenForm is passed as a delegate for the controller to
                    // call.
                    controller.HandleNewButtonPressed(eventForm, ReportDefinitionForm.OpenForm);
                }
            }

        }
    }
}
