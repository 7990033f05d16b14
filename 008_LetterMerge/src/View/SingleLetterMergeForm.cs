/*
 * Builds a small form for one business partner and merges a letter for it. OpenForm reads the card
 * code from the partner form, keeps it in a user data source and fills two combos with the
 * registered templates and the partner's contact persons. When Merge is pressed, EventItem calls
 * Merge, which reads the chosen template code and contact person back from the user data sources,
 * looks up the template's path and hands the file paths from MergeController to the single-partner
 * merge. An exception during the merge is logged and shown on the status bar, not passed on.
 */
using System;
using System.Collections.Generic;
using LetterMerge.Control;
using LetterMerge.Model;
using SAPbouiCOM;
using SBO.Businesslogic;
using SBO.Logging;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;

namespace LetterMerge.View
{
    /// <summary>
    /// Letter merge for the business partner shown on the partner form: choose a template and the
    /// contact person to address, then merge.
    /// </summary>
    public class SingleLetterMergeForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_20_LM";

        public SingleLetterMergeForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // The form type check keeps presses on other forms with the same item uid from
            // starting a merge, and ebsAfter limits it to the after phase of the press.
            if (pVal.FormTypeEx == FormType && pVal.IsItemPressed(Button.Merge, EventState.ebsAfter))
            {
                Merge(eventForm);
            }
        }

        /// <summary>Opens the form for the partner of the given partner form (134).</summary>
        public static void OpenForm(B1Form businessPartnerForm)
        {
            // The card code is copied into the new form's own user data source, so Merge can read
            // it later without the partner form.
            string cardCode = businessPartnerForm.DBDatasources["OCRD"].GetValueAsString("CardCode");

            var form = new B1Form(LRF.Translation.LetterMerge, FormType, BoFormBorderStyle.fbs_Fixed, 330, 130, false);
            // Items are added and placed while the form is frozen; form.Update runs only after the
            // freeze is disposed.
            using (form.Freeze())
            {
                form.UserDatasources.Add(UserDataSource.CardCode, BoDataType.dt_SHORT_TEXT, 15);
                form.UserDatasources.Add(UserDataSource.Template, BoDataType.dt_SHORT_TEXT, 50);
                form.UserDatasources.Add(UserDataSource.ContactPerson, BoDataType.dt_LONG_NUMBER);
                form.UserDatasources[UserDataSource.CardCode].ValueAsString = cardCode;

                var stTemplate = form.StaticTexts.Add(StaticText.Template, SboTranslation.Template, 100);
                var cbTemplate = form.ComboBoxes.Add(ComboBox.Template, true, UserDataSource.Template, 200);
                var stContactPerson = form.StaticTexts.Add(StaticText.ContactPerson, SboTranslation.ContactPerson, 100);
                var cbContactPerson = form.ComboBoxes.Add(ComboBox.ContactPerson, true, UserDataSource.ContactPerson, 200);
                form.Buttons.AddOk(Button.Merge, LRF.Translation.Merge);
                form.Buttons.AddCancel();

                // Layout: the template label sits at (10, 10) with its combo to its right, and the
                // contact person row is 5 below.
                stTemplate.Move(10, 10);
                cbTemplate.PlaceRightTo(stTemplate);
                stContactPerson.PlaceBelow(stTemplate, 5);
                cbContactPerson.PlaceBelow(cbTemplate, 5);

                // The default template is preselected; 0 stands for the partner's default contact.
                var templates = new Dictionary<string, string>();
                string defaultTemplate = string.Empty;
                // When several templates are marked Default the last one listed is preselected,
                // and when none is the combo starts empty; a repeated code would make
                // Dictionary.Add throw.
                foreach (var configurationFile in ConfigurationFileController.GetConfigurations())
                {
                    templates.Add(configurationFile.Code, configurationFile.Description);
                    if (configurationFile.Default)
                        defaultTemplate = configurationFile.Code;
                }
                cbTemplate.SetValidValues(templates);
                form.UserDatasources[UserDataSource.Template].ValueAsString = defaultTemplate;

                var contactPersons = ValidValuesHelper.Common.GetContactPersonsAsValidValues(cardCode, false);
                // The "0" entry with an empty description is put first, so it is the value the
                // combo starts on.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("0", string.Empty), ref contactPersons);
                cbContactPerson.SetValidValues(contactPersons);
                form.UserDatasources[UserDataSource.ContactPerson].ValueAsInteger = 0;
            }
            form.Update();
        }

        private static void Merge(B1Form eventForm)
        {
            try
            {
                string template = eventForm.UserDatasources[UserDataSource.Template].ValueAsString;
                string templatePath = string.Empty;
                // The same lookup as in OpenForm, where the last matching code wins; an empty or
                // unknown code leaves templatePath empty, and it is passed on as is.
                foreach (var configurationFile in ConfigurationFileController.GetConfigurations())
                {
                    if (configurationFile.Code == template)
                        templatePath = configurationFile.Path;
                }

                Notification.StatusbarWarning(LRF.Translation.MergingPleaseWait);
                string sourceFilePath;
                string targetFilePath;
                // The out paths from GetFilePaths are the ones the merge reads and writes, so this
                // call has to come first.
                MergeController.GetFilePaths(AttachmentType.Template, LetterMergeSource.Template, string.Empty, templatePath, out sourceFilePath, out targetFilePath);
                MergeController.SingleBusinessPartnerLetterMerge(eventForm.UserDatasources[UserDataSource.CardCode].ValueAsString,
                                                                 eventForm.UserDatasources[UserDataSource.ContactPerson].ValueAsInteger,
                                                                 AttachmentType.Template, sourceFilePath, targetFilePath);
            }
            catch (Exception ex)
            {
                // The log gets the whole exception text, while the user sees only its message.
                Log.WriteDefaultLogEntry("Error in Letter Merge: " + ex, LogEntryType.Error);
                Notification.StatusbarError(ex.Message);
            }
        }

        /// <summary>
        /// Each combo's user data source uid is its item uid with a U suffix, e.g. BOY_02 and
        /// BOY_02U.
        /// </summary>
        private struct Button
        {
            public const string Merge = "BOY_01";
        }

        private struct ComboBox
        {
            public const string Template = "BOY_02";
            public const string ContactPerson = "BOY_03";
        }

        private struct StaticText
        {
            public const string Template = "BOY_04";
            public const string ContactPerson = "BOY_05";
        }

        private struct UserDataSource
        {
            public const string CardCode = "BOY_06U";
            public const string Template = "BOY_02U";
            public const string ContactPerson = "BOY_03U";
        }
    }
}
