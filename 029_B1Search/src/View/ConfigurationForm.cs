/*
 * Shows a small fixed-size window for editing the search result limit. It opens from the
 * BOY_63_CONFIG or BOY_63_CONFIGR menu entries. The window is built in code the first time and
 * saved as XML, and later opens load that saved layout. Its edit text is bound to the row whose
 * Code is "Setup" in @BOY_63_CONFIG. When the user presses the standard button 1 in update mode,
 * the value is checked and sent to ConfigurationController. A separate button opens the search
 * customization form.
 */
namespace B1Search.View
{
    using SBO.UI;
    using SBO.UI.FormItems;
    using SBO.QuariFen.Model;
    using B1Search.LRF;

    public class ConfigurationForm : SBO.QuariFen.ModuleFormAdapter
    {
        /// <summary>
        /// This form type also appears in Module's event filter and in its permission tree as
        /// BOY_63_03.
        /// </summary>
        public const string FormType = "BOY_63_03";

        /// <summary>
        /// Nested structs used only as groups of item ID constants for the form's controls.
        /// </summary>
        private struct EditTexts
        {
            public const string SearchResultLimit = "BOY_0";
        }

        private struct StaticTexts
        {
            public const string SearchResultLimit = "BOY_1";
        }

        private struct Button
        {
            public const string SearchCustomization = "BOY_2";
        }

        public ConfigurationForm(SBO.QuariFen.AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public override void EventItem(SBO.UI.Events.B1ItemEvent pVal, SBO.UI.B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Ignores events raised by other form types.
            if (pVal.FormTypeEx == FormType)
            {
                // Standard SAP(SBO) Save / Close

                if (pVal.IsItemPressed("1", SAPbouiCOM.BoFormMode.fm_UPDATE_MODE, SBO.UI.Events.EventState.BeforeAction))
                {
                    UpdateConfiguration(pVal, eventForm);
                    return;
                }

                // Custom 
                if (pVal.IsItemPressed(Button.SearchCustomization))
                {
                    SearchCustomizationForm.OpenForm(string.Empty);
                }
            }
        }

        /// <summary>
        /// Rejects an empty value first, then any integer of zero or less. For example, 0 or -5
        /// stops the save, while 50 passes and Config(50) is sent to the controller.
        /// </summary>
        private static void UpdateConfiguration(SBO.UI.Events.B1ItemEvent pVal, SBO.UI.B1Form eventForm)
        {
            if (string.IsNullOrEmpty(eventForm.EditTexts[EditTexts.SearchResultLimit].ValueAsString))
            {
                SBO.UI.Notification.StatusbarError(Translation.SearchResultLimitShouldHaveAValue);

                pVal.BubbleEvent = false;

                return;
            }

            if (eventForm.EditTexts[EditTexts.SearchResultLimit].ValueAsInteger <= 0)
            {
                SBO.UI.Notification.StatusbarError(Translation.SearchResultLimitShouldBeBiggerThanZero);

                pVal.BubbleEvent = false;

                return;
            }

            // BubbleEvent is left unchanged on this path, so the standard save also proceeds for
            // the bound field.
            Control.ConfigurationController.UpdateConfiguration(new Model.Config(eventForm.EditTexts[EditTexts.SearchResultLimit].ValueAsInteger));
        }

        public override void EventMenu(SBO.UI.Events.B1MenuEvent pVal, SBO.UI.B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                // Both menu IDs open the same form, and only on the before-action pass.
                case "BOY_63_CONFIG":
                case "BOY_63_CONFIGR":
                    {
                        if (pVal.BeforeAction)
                        {
                            OpenForm();
                        }
                        break;
                    }
            }
        }


        private static void OpenForm()
        {
            //Make sure the Configuration in cache is setup
            Control.ConfigurationController.GetConfiguration();

            SBO.UI.B1Form form = DesignForm();
            // The freeze is disposed by the using block, so redrawing resumes even if the query or
            // the update throws.
            using (form.Freeze())
            {
                form.AddEnviromentInformationToTitle();

                // Loads only the row whose Code is "Setup" into the data source that the edit text
                // is bound to.
                form.DBDatasources["@BOY_63_CONFIG"].Query(new B1Conditions("Code", "Setup"));

                form.Update();
            }
        }

        private static B1Form DesignForm()
        {
            // A null result means no saved XML exists yet. The form is then built and saved, so
            // later opens skip building it.
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(Translation.B1SearchConfiguration, FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 200, 130, true);
                form.DBDatasources.Add("@BOY_63_CONFIG");

                var editText = form.EditTexts.Add(EditTexts.SearchResultLimit, Translation.SearchResultLimit, "@BOY_63_CONFIG", "U_BOY_63_SRL");
                var searchResultLimitLabel = form.StaticTexts.Add(StaticTexts.SearchResultLimit, Translation.SearchResultLimit);
                var searchCustomizationButton = form.Buttons.Add(Button.SearchCustomization, Translation.SearchCustomization, 175);

                searchResultLimitLabel.Move(5, 5);
                editText.PlaceRightTo(searchResultLimitLabel);
                searchCustomizationButton.PlaceBelow(searchResultLimitLabel, 10);

                form.AddSupportForHebrewLanguage();

                form.SaveToXML();
            }

            return form;
        }

        public override void ShowHelp(SBO.UI.B1Form eventForm, SBO.QuariFen.Model.HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);

            e.TopicId = "B1SearchConfiguration";
        }
    }
}
