/*
 * Adds a Letter Merge button to form type 134 and opens the single letter merge form when that
 * button is pressed. On form load, DesignForm sizes the button for the client font, places it
 * beside item 271 and disables it in find and add modes. A press in OK, update or view mode opens
 * SingleLetterMergeForm for the form. After each successful data load the button is enabled again.
 */
using System;

using LetterMerge.LRF;
using LetterMerge.View;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace LetterMerge.View
{
    public class BusinessPartnerForm : ModuleFormAdapter
    {
        public BusinessPartnerForm(AddonData addonData) : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Only form type 134 is handled here; other forms pass through to the base handler
            // alone.
            if (pVal.FormTypeEx == "134")
            {
                if (pVal.IsFormLoading())
                {
                    DesignForm(eventForm);
                }
                else
                {
                    // Find and add modes are left out, in line with the SetEnabledStatus calls in
                    // DesignForm.
                    if (pVal.IsItemPressed(Button.LetterMerge, BoFormMode.fm_OK_MODE)
                        || pVal.IsItemPressed(Button.LetterMerge, BoFormMode.fm_UPDATE_MODE)
                        || pVal.IsItemPressed(Button.LetterMerge, BoFormMode.fm_VIEW_MODE))
                    {
                        SingleLetterMergeForm.OpenForm(eventForm);
                    }
                }
            }
        }

        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);

			if (pVal.FormTypeEx == "134" && pVal.IsDataLoad() && pVal.ActionSuccess)
			{
                try
                {
                    // An exception while enabling the button is swallowed, so the data load event
                    // still completes.
                    eventForm.Buttons[Button.LetterMerge].Enabled = true;
                }
                catch
                {

                }
			}
        }

        private static void DesignForm(B1Form eventForm)
        {
            using (eventForm.Freeze())
            {
                int buttonWidth = 80;
                int buttonHeight = 19;

                // Sizes scale linearly from a font size of 10: at font size 12 the factor is 1.2,
                // giving width 96 and height 22.8, which Convert.ToInt32 rounds to 23.
                if (ClientConfiguration.CurrentConfiguration.FontSize != 10)
                {
                    double factor = Convert.ToDouble(ClientConfiguration.CurrentConfiguration.FontSize) / Convert.ToDouble(10);
                    buttonWidth = Convert.ToInt32(buttonWidth * factor);
                    buttonHeight = Convert.ToInt32(buttonHeight * factor);
                }

                eventForm.Buttons.Add(Button.LetterMerge, Translation.LetterMerge, buttonWidth, buttonHeight);
                B1Item buttonLetterMerge = eventForm.Buttons[Button.LetterMerge];

                // Hebrew clients lay forms out right to left, so the button goes to the right of
                // item 271 instead of the left, with a gap of 5.
                if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew)
                {
                    buttonLetterMerge.PlaceRightTo("271", 5);
                }
                else
                {
                    buttonLetterMerge.PlaceLeftTo("271", 5);
                }

                buttonLetterMerge.Enabled = true;
                buttonLetterMerge.SetEnabledStatus(BoAutoFormMode.afm_Find, false);
                buttonLetterMerge.SetEnabledStatus(BoAutoFormMode.afm_Add, false);
            }
        }

        internal struct Button
        {
            public const string LetterMerge = "BOY_20_LM";
        }
    }
}
