/*
 * Fills a password field on form type "134" with a random password of configured length. A
 * password is generated by a Ctrl double-click on edit text "185", by a press of an added "<"
 * button beside it, or by a Ctrl double-click on column "12" of matrix "107". If a value already
 * exists, the user is asked first. On the after-action form load, when PasswordGeneratorButton is
 * on, the edit text is narrowed and the button is added in the freed space. SetupEventFilter
 * registers the needed events only when UsePasswordGenerator is on.
 */
namespace Toolbox.Functions
{
    #region Using

    using System;

    using Elderix.Utilities;

    using SAPbouiCOM;

    using SBO.QuariFen;
    using SBO.Enviroment;
    using SBO.UI;
    using SBO.UI.Collections;
    using SBO.UI.Events;
    using SBO.UI.FormItems;

    using Toolbox.LRF;
    using Toolbox.Model;

    #endregion Using

    public class PasswordGenerator : IFunction
    {
        #region Initialisering

        private PasswordGenerator() { }

        #endregion Initialisering

        #region Lazy initialisering

        private static readonly Lazy<PasswordGenerator> Lazy = new Lazy<PasswordGenerator>(() => new PasswordGenerator());

        public static PasswordGenerator Instance { get { return Lazy.Value; } }

        #endregion Lazy initialisering

        /// <summary>
        /// Holds the UID of the added button, used for creation, press detection and the event
        /// filter.
        /// </summary>
        private struct Button
        {
            public const string PwGenerator = "BOY_UP_1";
        }

        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            string formType = pVal.FormTypeEx;
            switch (formType)
            {
                case "134":
                    if (config.BusinessPartner.UsePasswordGenerator)
                    {
                        // The branches form an else-if chain, so each event takes at most one
                        // path, tested in this order: edit text double-click, form load, button
                        // press, matrix double-click.
                        if (pVal.BeforeAction
                            && pVal.EventType == BoEventTypes.et_DOUBLE_CLICK
                            && pVal.ItemUID == "185"
                            && (int)pVal.Modifiers == 4096)
                        {
                            //CTRL is pressed
                            B1EditText passwordEdit = eventForm.EditTexts["185"];
                            // An empty field is filled without asking; otherwise
                            // Notification.Prompt must return true, or the existing value stays.
                            if (passwordEdit.Value == string.Empty)
                            {
                                passwordEdit.Value = Elderix.Utilities.PasswordGenerator.CreateRandomPassword(config.BusinessPartner.PasswordGeneratorLenght);
                            }
                            else
                            {
                               if (Notification.Prompt(Translation.APasswordAlreadyExistsDoYouWantToGenerateANewOne))
                               {
                                   passwordEdit.Value = Elderix.Utilities.PasswordGenerator.CreateRandomPassword(config.BusinessPartner.PasswordGeneratorLenght);
                               }
                            }
                        }
                        else if (config.BusinessPartner.PasswordGeneratorButton
                            && pVal.EventType == BoEventTypes.et_FORM_LOAD
                            && !pVal.BeforeAction)
                        {
                            // Sizes are meant for font 10 and scale by font size / 10. At font 12
                            // both become 17 (16.8 rounded), and at font 9 both become 13 (12.6
                            // rounded).
                            int sizeOfMoveingSecondPasswordField = 14;
                            int buttonSize = 14;
                            int fontSize = ClientConfiguration.CurrentConfiguration.FontSize;
                            if (10 != fontSize)
                            {
                                double resizeFactor = (Convert.ToDouble(fontSize) / Convert.ToDouble(10));
                                sizeOfMoveingSecondPasswordField = Convert.ToInt32(sizeOfMoveingSecondPasswordField * resizeFactor);
                                buttonSize = Convert.ToInt32(buttonSize * resizeFactor);
                            }

                            // The edit text shrinks by the same width the button gets, so the
                            // button fits to its right; it is added with pane 1 and then linked to
                            // "185".
                            eventForm.EditTexts["185"].ResizeDynamic(-(sizeOfMoveingSecondPasswordField));
                            B1Button toolboxPasswordGenerateButton = eventForm.Buttons.AddToPane(1, Button.PwGenerator, "<", buttonSize, buttonSize);
                            toolboxPasswordGenerateButton.Description = Translation.GeneratePasswordCtrlDblClick;
                            toolboxPasswordGenerateButton.PlaceRightTo(eventForm.EditTexts["185"]);
                            toolboxPasswordGenerateButton.LinkTo("185");
                        }
                        else if (pVal.IsItemPressed(Button.PwGenerator))
                        {
                            // Uses the same fill-or-ask rule as the Ctrl double-click on the edit
                            // text.
                            B1EditText passwordEdit = eventForm.EditTexts["185"];
                            if (passwordEdit.Value == string.Empty)
                            {
                                passwordEdit.Value = Elderix.Utilities.PasswordGenerator.CreateRandomPassword(config.BusinessPartner.PasswordGeneratorLenght);
                            }
                            else
                            {
                                if (Notification.Prompt(Translation.APasswordAlreadyExistsDoYouWantToGenerateANewOne))
                                {
                                    passwordEdit.Value = Elderix.Utilities.PasswordGenerator.CreateRandomPassword(config.BusinessPartner.PasswordGeneratorLenght);
                                }
                            }
                        }
                        else if (pVal.IsDoubleClick("107", EventState.ed_ONLY_ITEM_PRESSED)
                                 && pVal.ColUID == "12"
                                 && (int)pVal.Modifiers == 4096)
                        {
                            //CTRL is pressed
                            B1Column passwordColumn = eventForm.Matrixes[pVal.ItemUID].Columns[pVal.ColUID];
                            // Cells are read as strings. An empty or null cell is filled directly,
                            // and any exception from SetValue there is ignored; a filled cell
                            // needs confirmation, and that SetValue call has no such catch.
                            if (string.IsNullOrEmpty(passwordColumn.GetValueAsString(pVal.Row)))
                            {
                                try
                                {
                                    passwordColumn.SetValue(pVal.Row, Elderix.Utilities.PasswordGenerator.CreateRandomPassword(config.BusinessPartner.PasswordGeneratorLenght));
                                }
                                catch
                                {
                                }
                            }
                            else
                            {
                                if (Notification.Prompt(Translation.APasswordAlreadyExistsDoYouWantToGenerateANewOne))
                                {
                                    passwordColumn.SetValue(pVal.Row, Elderix.Utilities.PasswordGenerator.CreateRandomPassword(config.BusinessPartner.PasswordGeneratorLenght));
                                }
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Form load is registered whenever the generator is on, even with PasswordGeneratorButton
        /// off, in which case HandleItemEvent adds no button; the double-click filter covers both
        /// "185" and "107".
        /// </summary>
        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            if (config.BusinessPartner.UsePasswordGenerator)
            {
                eventFilter.Add(
                    B1EventTypes.et_FORM_LOAD,
                    new B1EventFilterForm("134"));
                eventFilter.Add(
                    B1EventTypes.et_ITEM_PRESSED,
                    new B1EventFilterForm("134", new B1EventFilterItem(Button.PwGenerator)));
                eventFilter.Add(
                    B1EventTypes.et_DOUBLE_CLICK,
                    new B1EventFilterForm("134", new B1EventFilterItem("185"),
                                                 new B1EventFilterItem("107")));
            }
        }
    }
}
