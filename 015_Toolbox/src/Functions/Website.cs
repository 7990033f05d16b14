/*
 * Lets users open a business partner's website from form 134 when UseOpenWebsite is on. With
 * WebsiteButton also on, a '<' button is added beside field 394 while the form loads. Pressing
 * that button, or Ctrl+double-clicking the field, opens the field's text through ExternalLauncher.
 * SetupEventFilter subscribes to these events only while the option is on, and a successful data
 * load re-enables the button.
 */
using System;

using SAPbouiCOM;

using SBO;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.UI.Events;
using SBO.UI;
using SBO.UI.FormItems;

using Toolbox.LRF;

namespace Toolbox.Functions
{
    public class Website : IFunction, IFunctionItemEvent, IFunctionFormDataEvent
    {
        private Website() { }

        /// <summary>
        /// This UID must match the literal 'BOY_UP_2' used in SetupEventFilter and
        /// HandleFormDataEvent.
        /// </summary>
        private struct Button
        {
            public const string GoToWebsite = "BOY_UP_2";
        }

        private static readonly Lazy<Website> Lazy = new Lazy<Website>(() => new Website());

        public static Website Instance
        {
            get { return Lazy.Value; }
        }

        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Model.Config config)
        {
            // All item events are ignored under browser access.
            if (Addon.IsBrowserAccess()) return;

            switch (pVal.FormTypeEx)
            {
                case "134":
                    {
                        if (!config.BusinessPartner.UseOpenWebsite) break;

                        // During form load, only the button is added. Press and double-click are
                        // checked only on other events.
                        if (config.BusinessPartner.WebsiteButton && pVal.IsFormLoading())
                            AddWebsiteButton(eventForm);
                        else if (pVal.IsItemPressed(Button.GoToWebsite))
                            LaunchWebsite(eventForm);
                        else if (pVal.IsDoubleClick("394") && (int)pVal.Modifiers == (int)BoModifiersEnum.mt_CTRL)
                            LaunchWebsite(eventForm);
                    }
                    break;
            }
        }

        private void AddWebsiteButton(B1Form eventForm)
        {
            // The 14-pixel button size is scaled for the current font size.
            int width = FontHelper.CorrectForFontSize(14);
            int height = FontHelper.CorrectForFontSize(        14);

            var edit = eventForm.EditTexts["394"];
            // The field is narrowed by the button's width to make room for the button on its
            // right.
            edit.ResizeDynamic(-width, 0);

            var button = eventForm.Buttons.AddToPane(1, Button.GoToWebsite, "<", width, height);
            button.Description = Translation.GoToWebsite;
            button.PlaceRightTo(edit);
            button.LinkTo("394");

            GC.Collect();
        }

        private void LaunchWebsite(B1Form eventForm)
        {
            string url = eventForm.EditTexts["394"].Value;

            // An empty field shows a warning instead of launching anything.
            if (url != string.Empty)
            {
                ExternalLauncher.Run(url);
            }
            else
            {
                Notification.StatusbarWarning(Translation.NoWebsiteEntered);
            }
        }

        public void SetupEventFilter(AddonEventFilter eventFilter, Model.Config config)
        {
            if (config.BusinessPartner.UseOpenWebsite)
            {
                // Load and visible events are subscribed for form 134, press events only for the
                // button, and double-click events only for field 394.
                eventFilter.Add(B1EventTypes.et_FORM_LOAD, new B1EventFilterForm("134"));
                eventFilter.Add(B1EventTypes.et_FORM_VISIBLE, new B1EventFilterForm("134"));
                eventFilter.Add(B1EventTypes.et_ITEM_PRESSED, new B1EventFilterForm("134", new B1EventFilterItem("BOY_UP_2")));
                eventFilter.Add(B1EventTypes.et_DOUBLE_CLICK, new B1EventFilterForm("134", new B1EventFilterItem("394")));
            }
        }

        public void HandleFormDataEvent(B1FormDataEvent pVal, B1Form eventForm, AddonData addonData, Model.Config config)
        {
            if (config.BusinessPartner.WebsiteButton &&
                pVal.FormTypeEx == "134" &&
                pVal.IsDataLoad() && 
                pVal.ActionSuccess)
            {
                // Any exception from finding or enabling the button is ignored.
                try{ eventForm.Buttons["BOY_UP_2"].Enabled = true; } catch { }
            }
        }
    }
}
