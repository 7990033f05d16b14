/*
 * Builds and drives the single-record form for configuration categories, bound to the
 * @BOY_B1UP_CATE table with Code as the browse key. OpenForm loads the saved design or builds it
 * once in DesignForm. EventItem routes button presses: Export and Import either handle the current
 * record through ConfigurationCategoriesExportController or open
 * ConfigurationCategoriesImportExportForm on the matching pane, and Overview raises the static
 * OverviewFormOpenEvent with the record's code. EventFormData refreshes
 * ConfigurationCategoriesController after a successful add, update or delete, and EventMenu adds a
 * removal confirmation and focuses the code field after Add or Find.
 */
using System;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using Shared.Control;
using Shared.LRF;
using Shared.Model;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;
using OpenFileDialog = SBO.UI.Dialogs.OpenFileDialog;

namespace Shared.View
{
    public class ConfigCategoriesForm : ModuleFormAdapter
    {
       #region UI elements
        /// <summary>
        /// Unique IDs of the form items; DesignForm creates items under these IDs and the handlers
        /// look them up by the same strings, so both must change together.
        /// </summary>
        private struct EditText
        {
            public const string Code = "BOY_E1";
            public const string Description = "BOY_E2";
            public const string Name = "BOY_E3";
        }

        public struct Buttons
        {
            public const string Import = "BOY_B1";
            public const string Export = "BOY_B2";
            public const string Overview = "BOY_B3";
        }

        private struct StaticText
        {
            public const string Code = "BOY_S1";
            public const string Description = "BOY_S2";
            public const string Name = "BOY_S3";
        }
        #endregion

        /// <summary>
        /// Form type shared by the constructor, the XML design lookup and the event filters; events
        /// whose form type differs are ignored.
        /// </summary>
        public const string FormType = "BOY_B1UP_CONFIGCATE";

        /// <summary>
        /// Static, so one subscriber list serves every instance; handlers receive only the category
        /// code, not the form.
        /// </summary>
        public static event OverviewFormEvent OverviewFormOpenEvent;
        public delegate void OverviewFormEvent(OverviewFormEventArgs e);

        /// <summary>
        /// Raises OverviewFormOpenEvent only when at least one handler is attached; with none, the
        /// Overview press has no effect.
        /// </summary>
        private void InvokeOverviewFormClick(string overviewCategoryCode)
        {
            if (OverviewFormOpenEvent != null)
                OverviewFormOpenEvent(new OverviewFormEventArgs(overviewCategoryCode));
        }

        public ConfigCategoriesForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public static void OpenForm()
        {
            // Reuses the saved XML design when one exists, otherwise builds it.
            var eventForm = DesignForm();
            // UnFreeze sits in finally so the form is not left frozen if adding the title
            // information throws.
            try
            {
                eventForm.Freeze();
                eventForm.AddEnviromentInformationToTitle();
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            pVal.SetupLogInstanceOpen(FormType, FormType, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Buttons.Export))
                    Export(eventForm);
                else if (pVal.IsItemPressed(Buttons.Import))
                    Import(eventForm);
                else if (pVal.IsItemPressed(Buttons.Overview))
                {
                    // DesignForm enables Overview only in OK mode, so this code normally belongs
                    // to a saved record shown without pending changes.
                    string overviewCategoryCode = eventForm.DBDatasources["@BOY_B1UP_CATE"].GetValueAsString("Code");
                    InvokeOverviewFormClick(overviewCategoryCode);
                }
                
            }
        }

        private void Import(B1Form eventForm)
        {
            // Prompt returns Button1 for One and Button2 for Multiple; Cancel or any other result
            // matches no case and does nothing.
            var result = Notification.Prompt(SboTranslation.ImportOneOrMultipleConfigurations, SboTranslation.One,
                                             SboTranslation.Multiple, SboTranslation.Cancel);

            switch (result)
            {
                case MessageBoxButton.Button1:
                    string filePath = OpenFileDialog.ChooseFile();
                    if (!string.IsNullOrEmpty(filePath))
                    {
                        // Menu 1282 is the standard Add command; switching first makes the
                        // imported values fill a new record instead of the one on screen.
                        if (eventForm.Mode != BoFormMode.fm_ADD_MODE)
                            B1MenuItem.ActivateMenuItem("1282"); //if form is not in add mode, switch to add mode. 

                        // A file that fails the category check is rejected with a message and the
                        // form is left as it was.
                        if (ConfigurationCategoriesExportController.IsConfigurationCategory(filePath))
                            ConfigurationCategoriesExportController.ImportFromXml(filePath, eventForm);
                        else
                            Notification.MessageBox(string.Format(SboTranslation.TheFileYouHaveSelectedIsNotValid, "Configuration Category"));
                    }
                    break;
                case MessageBoxButton.Button2:
                    ConfigurationCategoriesImportExportForm.OpenForm(ConfigurationCategoriesImportExportForm.Panelevel.Import);
                    break;
            }
        }

        private void Export(B1Form eventForm)
        {
            // Exporting just this record needs a loaded record, so the This/Multiple choice is
            // offered only in OK or update mode; in add or find mode the press goes straight to
            // the multi-export form.
            if (eventForm.Mode == BoFormMode.fm_OK_MODE || eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
            {
                var result = Notification.Prompt(SboTranslation.ExportThisOrMultipleConfigurations, SboTranslation.This,
                                                 SboTranslation.Multiple, SboTranslation.Cancel);

                switch (result)
                {
                    case MessageBoxButton.Button1:
                        // The suggested file name is the record's code with each character that is
                        // invalid in file names replaced by '_', e.g. code "A:B" becomes "A_B".
                        string fileName = string.Format("{0}", eventForm.EditTexts[EditText.Code].ValueAsString);
                        foreach (char c in System.IO.Path.GetInvalidFileNameChars())
                            fileName = fileName.Replace(c, '_');
                        var filePath = SaveFileDialog.ChooseFile(new System.Windows.Forms.SaveFileDialog
                                                                     {
                                                                         RestoreDirectory = true, 
                                                                         Filter = CommonDialogFunctions.GetFilter(CommonDialogFilterTypes.Xml),
                                                                         FileName = fileName
                                                                     });
                        // An empty path means the dialog was cancelled, so nothing is written and
                        // no success message appears.
                        if (!string.IsNullOrEmpty(filePath))
                        {
                            ConfigurationCategoriesExportController.Export(eventForm, filePath);
                            Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                        }
                        break;
                    case MessageBoxButton.Button2:
                        ExportMultiple();
                        break;
                }
            }
            else
            {
                ExportMultiple();
            }
        }

        private static void ExportMultiple()
        {
            ConfigurationCategoriesImportExportForm.OpenForm(ConfigurationCategoriesImportExportForm.Panelevel.Export);
        }

        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);

            switch (pVal.FormTypeEx)
            {
                case FormType:
                    // Only successful add, update or delete actions on this form refresh
                    // ConfigurationCategoriesController; failed actions and other data events
                    // leave it alone.
                    if (pVal.IsDataAdd() || pVal.IsDataUpdate() || pVal.IsDataDelete())
                    {
                        if (pVal.ActionSuccess)
                        {
                            ConfigurationCategoriesController.Refresh();
                        }
                    }
                    break;
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form f)
        {
            base.EventMenu(pVal, f);

            if (f.TypeEx == FormType)
            {
                switch (pVal.MenuUID)
                {
                    // Remove: before the action runs, a declined confirmation sets BubbleEvent to
                    // false, which cancels the removal.
                    case "1283":
                        if (pVal.BeforeAction)
                            if (!Notification.Prompt(LRF.Translation.AreYouSureYouWantToRemoveThis))
                                pVal.BubbleEvent = false;
                        break;
                    // After Add or Find (1282, 1281) completes, focus moves to the code field
                    // ready for input.
                    case "1282":
                        if (!pVal.BeforeAction)
                            f.EditTexts[EditText.Code].Focus();
                        break;
                    case "1281":
                        if (!pVal.BeforeAction)
                            f.EditTexts[EditText.Code].Focus();
                        break;
                }
            }
        }

        private static B1Form DesignForm()
        {
            // Null means no design was saved yet; the form is then built once and saved so later
            // opens load it from XML.
            var eventForm = B1Form.GetFromXml(FormType);

            if (eventForm == null)
            {
                eventForm = new B1Form(LRF.Translation.ConfigurationCategories, FormType, BoFormBorderStyle.fbs_Floating, 400, 260, FormType);

                var staticCode = eventForm.StaticTexts.Add(StaticText.Code, SboTranslation.Code);
                var staticName = eventForm.StaticTexts.Add(StaticText.Name, SboTranslation.Name);
                var staticDescription = eventForm.StaticTexts.Add(StaticText.Description, SboTranslation.Description);

                // Code and Name bind to the table's built-in columns and Description to the user
                // field U_BOY_DESCRIPTION, all on @BOY_B1UP_CATE, the same data source the
                // Overview handler reads.
                var textCode = eventForm.EditTexts.Add(EditText.Code, SboTranslation.Code, "@BOY_B1UP_CATE", "Code");
                var textName = eventForm.EditTexts.Add(EditText.Name, SboTranslation.Name, "@BOY_B1UP_CATE", "Name");
                var textDescription = eventForm.EditTexts.AddTextArea(EditText.Description, SboTranslation.Description, "@BOY_B1UP_CATE", "U_BOY_DESCRIPTION", 250, 60, true);

                // Code is enabled for every automatic form mode and then turned off for OK mode
                // only.
                textCode.SetEnabledStatus(BoAutoFormMode.afm_All, true);
                textCode.SetEnabledStatus(BoAutoFormMode.afm_Ok, false);

                staticCode.Move(5, 5);

                eventForm.PlaceItems(2, true, staticCode, textCode, staticName, textName, staticDescription, textDescription);

                // Buttons chain leftward from the bottom-right Export: Import sits left of Export,
                // and Overview left of Import.
                eventForm.Buttons.AddBottomRight(Buttons.Export, SboTranslation.Export);
                var btnImport = eventForm.Buttons.Add(Buttons.Import, SboTranslation.Import);
                btnImport.PlaceLeftTo(Buttons.Export);
                var btnOverview = eventForm.Buttons.Add(Buttons.Overview, LRF.Translation.Overview);
                btnOverview.PlaceLeftTo(btnImport);
                // Overview is disabled in every mode except OK, matching the handler's need for a
                // saved record's code.
                btnOverview.SetEnabledStatus(BoAutoFormMode.afm_All, false);
                btnOverview.SetEnabledStatus(BoAutoFormMode.afm_Ok, true);

                // BrowseBy on the code field makes record navigation work by category code.
                eventForm.BrowseBy = textCode.UniqueID;

                eventForm.AddSupportForHebrewLanguage();

                eventForm.SaveToXML();
            }

            return eventForm;
        }

        public override void ShowHelp(B1Form eventForm, SBO.QuariFen.Model.HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // Points help at the ConfigurationCategories topic after the base setup has run.
            e.TopicId = "ConfigurationCategories";
        }
    }

    /// <summary>
    /// Carries the category code from the Overview button to OverviewFormOpenEvent subscribers; the
    /// code is fixed at construction.
    /// </summary>
    public class OverviewFormEventArgs
    {
        public string OverviewCategoryCode { get; private set; }

        public OverviewFormEventArgs(string overviewCategoryCode)
        {
            OverviewCategoryCode = overviewCategoryCode;
        } 
    }
}
