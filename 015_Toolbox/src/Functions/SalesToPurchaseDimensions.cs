/*
 * On form "150" it adds an extra button below button "112" after load. When that button is
 * pressed, one combo box and five edit texts are copied into other fields of the same form. Both
 * steps depend on config.Items.UseSaleToPurchaseDimensions, and the filter subscribes only to this
 * form's load and the new button's press. The button's item UID is kept in the nested Button
 * struct, so AddToPane, the press check and the filter all use the same value.
 */
using System;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;
using Toolbox.LRF;
using Toolbox.Model;

namespace Toolbox.Functions
{
    public class SalesToPurchaseDimensions : IFunction, IFunctionItemEvent
    {
        public static SalesToPurchaseDimensions Instance { get { return Lazy.Value; } }

        private SalesToPurchaseDimensions() { }

        private static readonly Lazy<SalesToPurchaseDimensions> Lazy = new Lazy<SalesToPurchaseDimensions>(() => new SalesToPurchaseDimensions());

        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            switch (pVal.FormTypeEx)
            {
                case "150":
                    if (config.Items.UseSaleToPurchaseDimensions)
                    {
                        if (!pVal.BeforeAction && pVal.EventType == BoEventTypes.et_FORM_LOAD)
                        {
                            B1Button purchaseDimButton = eventForm.Buttons["112"];

                            // A Hebrew UI gets ">>" instead of "<<", mirroring the arrow for the
                            // right-to-left layout.
                            string caption = Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew
                                                 ? ">>"
                                                 : "<<";

                            // Takes the width and height of "112" so the two stack evenly once it
                            // is placed below it; in find mode the button is disabled.
                            var pasteButton = eventForm.Buttons.AddToPane(1, Button.KopierKnap, caption, purchaseDimButton.Width, purchaseDimButton.Height);
                            pasteButton.Description = Translation.GetUnits;
                            pasteButton.PlaceBelow("112");
                            pasteButton.SetEnabledStatus(BoAutoFormMode.afm_Find, false);
                        }

                        if (pVal.IsItemPressed(Button.KopierKnap))
                        {
                            // Freeze suppresses redrawing while six fields change; UnFreeze has to
                            // follow or the form stays frozen.
                            eventForm.Freeze();
                            // Each pair is target = source: the combo "75" selection goes into
                            // "51", then "66" into "37", "54" into "10", "61" into "99", "67" into
                            // "38" and "71" into "47". Values are copied as stored, without
                            // conversion.
                            eventForm.ComboBoxes["51"].SelectByValue(eventForm.ComboBoxes["75"].SelectedValue);
                            eventForm.EditTexts["37"].Value = eventForm.EditTexts["66"].Value;
                            eventForm.EditTexts["10"].Value = eventForm.EditTexts["54"].Value;
                            eventForm.EditTexts["99"].Value = eventForm.EditTexts["61"].Value;
                            eventForm.EditTexts["38"].Value = eventForm.EditTexts["67"].Value;
                            eventForm.EditTexts["47"].Value = eventForm.EditTexts["71"].Value;
                            eventForm.UnFreeze();
                        }
                    }
                    break;
            }
        }

        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            if (config.Items.UseSaleToPurchaseDimensions)
            {
                eventFilter.Add(B1EventTypes.et_FORM_LOAD, new[]
                    {
                        new B1EventFilterForm("150")
                    });

                eventFilter.Add(B1EventTypes.et_ITEM_PRESSED, new[]
                    {
                        new B1EventFilterForm("150", new[]
                            {
                                new B1EventFilterItem(Button.KopierKnap)
                            })
                    });
            }
        }

        /// <summary>
        /// Holds the item UID of the added button; AddToPane, IsItemPressed and the event filter
        /// must all use this same string for the press to be recognised.
        /// </summary>
        private struct Button
        {
            public const string KopierKnap = "BOY_UP_1";
        }
    }
}
