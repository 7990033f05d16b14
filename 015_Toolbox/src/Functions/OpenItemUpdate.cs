/*
 * Adds an update button to form type "152" and uses it to reload the selection of combo box "3".
 * On the after-action form load, it shifts combo box "3" to make room and, on newer versions,
 * static text "10000041" as well. It then places the new button beside them, mirroring the layout
 * for Hebrew. Pressing the button reselects the combo's value by way of a detour value while the
 * form is frozen. SetupEventFilter registers both events only when UseUpdateOpenItems is on.
 */
namespace Toolbox.Functions
{
    #region Using

    using System;

    using SAPbouiCOM;

    using SBO.QuariFen;
    using SBO.Enviroment;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;

    using Toolbox.LRF;
    using Toolbox.Model;

    #endregion Using

    public class OpenItemUpdate : IFunction, IFunctionItemEvent
    {
        #region Initialisering

        private OpenItemUpdate() { }

        #endregion Initialisering

        #region Lazy initialisering

        private static readonly Lazy<OpenItemUpdate> Lazy = new Lazy<OpenItemUpdate>(() => new OpenItemUpdate());

        public static OpenItemUpdate Instance { get { return Lazy.Value; } }

        #endregion Lazy initialisering

        /// <summary>
        /// Holds the UID of the added button, used for creating it, for matching its press and for
        /// the event filter.
        /// </summary>
        private struct Button
        {
            public const string OpdaterKnap = "BOY_UP_1";
        }

        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            if (config.Documents.UseUpdateOpenItems)
            {
                switch (pVal.FormTypeEx)
                {
                    case "152": //Business Partner - Transakitons Tab
                        if (pVal.EventType == BoEventTypes.et_FORM_LOAD
                            && !pVal.BeforeAction)
                        {
                            B1ComboBox docsOrPostings = eventForm.ComboBoxes["3"];
                            // If the combo box is hidden, no button is added, so the press branch
                            // below has nothing to react to.
                            if (docsOrPostings.Visible)
                            {
                                // Base sizes assume font size 10 and scale linearly. At font 12
                                // the factor 1.2 gives 78 for the shift and 22.8, rounded to 23,
                                // for the height; at font 8 they become 52 and 15 (15.2).
                                int sizeOfMoveingDocsOrPostings = 65;
                                int heightOfUpdateButton = 19;
                                int fontSize = ClientConfiguration.CurrentConfiguration.FontSize;
                                if (10 != fontSize)
                                {
                                    double resizeFactor = (Convert.ToDouble(fontSize) / Convert.ToDouble(10));
                                    sizeOfMoveingDocsOrPostings = Convert.ToInt32(sizeOfMoveingDocsOrPostings * resizeFactor);
                                    heightOfUpdateButton = Convert.ToInt32(heightOfUpdateButton * resizeFactor);
                                }
								
                                // Outside Hebrew, the combo moves left by the button width and the
                                // button goes to its right with a gap of 5. For Hebrew, the combo
                                // moves right and the button goes to its left.
                                if (Addon.CurrentRunningLanguage != BoLanguages.ln_Hebrew)
								{
                                    docsOrPostings.Move(-sizeOfMoveingDocsOrPostings);
                                    // Static text "10000041" is shifted along with the combo only
                                    // on versions other than 2005 and 2007.
                                    if (SboVersion.Major != SboVersionMajor.SBO_2005
                                        && SboVersion.Major != SboVersionMajor.SBO_2007)
                                    {
                                        eventForm.StaticTexts["10000041"].Move(-sizeOfMoveingDocsOrPostings);
                                    }
                                    eventForm.Buttons.Add(Button.OpdaterKnap, Translation.Update, sizeOfMoveingDocsOrPostings, heightOfUpdateButton);
                                    eventForm.Buttons[Button.OpdaterKnap].PlaceRightTo("3", 5);
                                }
								else
								{
                                    eventForm.ComboBoxes["3"].Move(sizeOfMoveingDocsOrPostings);
                                    if (SboVersion.Major != SboVersionMajor.SBO_2005
                                        && SboVersion.Major != SboVersionMajor.SBO_2007)
                                    {
                                        eventForm.StaticTexts["10000041"].Move(sizeOfMoveingDocsOrPostings);
                                    }
                                    eventForm.Buttons.Add(Button.OpdaterKnap, Translation.Update, sizeOfMoveingDocsOrPostings, heightOfUpdateButton);
                                    eventForm.Buttons[Button.OpdaterKnap].PlaceLeftTo("3", 5);
								}
                            }
                        }
                        // Checked outside the load branch, so it applies to any event on this form
                        // that IsItemPressed matches.
                        if (pVal.IsItemPressed(Button.OpdaterKnap))
                        {
                            // Selecting a different value and then the original one makes the
                            // combo apply its selection again; "4" is the detour when the current
                            // value is already "11". Freeze hides the intermediate state, and the
                            // status bar is cleared after unfreezing.
                            string originalDataBinding = eventForm.ComboBoxes["3"].SelectedValue;

                            if (originalDataBinding != "11")
                            {
                                eventForm.Freeze();
                                eventForm.ComboBoxes["3"].SelectByValue("11");
                                eventForm.ComboBoxes["3"].SelectByValue(originalDataBinding);
                                eventForm.UnFreeze();
                                Notification.StatusbarClear();
                            }
                            else
                            {
                                eventForm.Freeze();
                                eventForm.ComboBoxes["3"].SelectByValue("4");
                                eventForm.ComboBoxes["3"].SelectByValue(originalDataBinding);
                                eventForm.UnFreeze();
                                Notification.StatusbarClear();
                            };
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Both filters target form "152": the load event, and presses of the added button only.
        /// </summary>
        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            if (config.Documents.UseUpdateOpenItems)
            {
                eventFilter.Add(
                    B1EventTypes.et_FORM_LOAD,
                    new B1EventFilterForm(
                        "152"));
                eventFilter.Add(
                    B1EventTypes.et_ITEM_PRESSED,
                    new B1EventFilterForm(
                        "152",
                        new B1EventFilterItem(Button.OpdaterKnap)));
            }
        }
    }
}
