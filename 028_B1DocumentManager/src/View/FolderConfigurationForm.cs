/*
 * Edits the root-folder settings for business partners and items, which are stored in the
 * "@BOY_95_CONFIG" row whose Code is "Setup". The menu "BOY_95_01" opens the form in its
 * before-action phase: the form is designed or loaded from XML, then that row is queried into it.
 * EventItem routes each button. The two "..." buttons fill a path field from a folder dialog. The
 * two bottom buttons open KeywordForm and CategoryConfigurationForm. Pressing item "1" in update
 * mode sends the fields to FolderConfigurationController for validation and can cancel the save.
 */
using B1DocumentManager.Control.Caches;
using System;
using B1DocumentManager.Control;
using B1DocumentManager.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Notification = SBO.UI.Notification;
using Translation = B1DocumentManager.LRF.Translation;

namespace B1DocumentManager.View
{
    public class FolderConfigurationForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_95_CONFIG";
        /// <summary>
        /// Item ids of the buttons. Two of them choose folders, and the other two open the keyword
        /// and category forms.
        /// </summary>
        private struct Buttons
        {
            public const string ChooseBpFolder = "BOY_7";
            public const string ChooseItemFolder = "BOY_8";
            public const string OpenKeywordForm = "BOY_9";
            public const string OpenSubFoldersForm = "BOY_10";
        }
        private struct CheckBox
        {
            public const string BpActive = "BOY_5";
            public const string ItemsActive = "BOY_6";
        }
        /// <summary>
        /// Item ids of the path fields, bound to U_BOY_BP_ROOT and U_BOY_ITM_ROOT.
        /// </summary>
        private struct EditTexts
        {
            public const string BpFolder = "BOY_3";
            public const string ItemsFolder = "BOY_4";
        }
        private struct StaticTexts
        {
            public const string BpFolder = "BOY_1";
            public const string ItemsFolder = "BOY_2";
        }

        public FolderConfigurationForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(Translation.AdministerFolders, FormType, BoFormBorderStyle.fbs_Fixed, 630, 150, true);
                form.DBDatasources.Add("@BOY_95_CONFIG");

                var bpFolderLabel = form.StaticTexts.Add(StaticTexts.BpFolder, Translation.BusinessPartnerRootFolder, 150);
                form.StaticTexts.Add(StaticTexts.ItemsFolder, Translation.ItemsRootFolder, 150);

                form.EditTexts.Add(EditTexts.BpFolder, "Bp root folder", "@BOY_95_CONFIG", "U_BOY_BP_ROOT", 370);
                form.EditTexts.Add(EditTexts.ItemsFolder, "Items root folder", "@BOY_95_CONFIG", "U_BOY_ITM_ROOT", 370);

                form.Buttons.Add(Buttons.ChooseBpFolder, "...", 25, 14);
                form.Buttons.Add(Buttons.ChooseItemFolder, "...", 25, 14);
                // AddBottomRight anchors the keywords button first, so that the categories button
                // can be placed to its left.
                var openKeywordsFormButton = form.Buttons.AddBottomRight(Buttons.OpenKeywordForm, Translation.AdministerKeywords, 120);
                var openCategoryForm = form.Buttons.Add(Buttons.OpenSubFoldersForm, Translation.AdministerCategories, 120);
                openCategoryForm.PlaceLeftTo(openKeywordsFormButton);

                // Both checkboxes use the same caption, and they are told apart only by their row
                // in the layout.
                form.CheckBoxes.Add(CheckBox.BpActive, SboTranslation.Active, "@BOY_95_CONFIG", "U_BOY_BP_ACT");
                form.CheckBoxes.Add(CheckBox.ItemsActive, SboTranslation.Active, "@BOY_95_CONFIG", "U_BOY_ITM_ACT");

                bpFolderLabel.Move(5, 10);
                // The ids come in two groups of four: label, path field, browse button and active
                // checkbox. The business-partner group is first, and its label was moved to (5,10)
                // just before.
                form.PlaceItems(4, true, 5, 5, new[]
                {
                    StaticTexts.BpFolder,
                    EditTexts.BpFolder,
                    Buttons.ChooseBpFolder,
                    CheckBox.BpActive,

                    StaticTexts.ItemsFolder,
                    EditTexts.ItemsFolder,
                    Buttons.ChooseItemFolder,
                    CheckBox.ItemsActive
                });
                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }
            return form;
        }

        private static void OpenForm()
        {
            // The configuration is requested from the controller before the form is designed. The
            // return value is not used here.
            FolderConfigurationController.GetConfiguration();
            var eventForm = DesignForm();
            // Only the row with Code "Setup" is loaded. If that row does not exist, the bound
            // fields show no stored values.
            eventForm.DBDatasources["@BOY_95_CONFIG"].Query(new B1Conditions("Code", "Setup"));
            eventForm.AddEnviromentInformationToTitle();
            eventForm.Update();
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                // Unlike the folder buttons, this branch requires update mode and the
                // before-action phase. That way a failed validation can still stop the save.
                if (pVal.IsItemPressed("1", EventState.ET_BEFORE) && pVal.IsFormModeUpdate)
                {
                    var w3WBpPath = eventForm.EditTexts[EditTexts.BpFolder].ValueAsString;
                    var w3WItemsPath = eventForm.EditTexts[EditTexts.ItemsFolder].ValueAsString;
                    var w3WBpActive = eventForm.CheckBoxes[CheckBox.BpActive].Checked;
                    var bpItemActive = eventForm.CheckBoxes[CheckBox.ItemsActive].Checked;

                    // The values are read from the visible items rather than the data source. A
                    // path picked with "..." therefore counts even though it was written straight
                    // into the edit text.
                    var folderConfig = new FolderConfig(w3WBpPath, w3WItemsPath, w3WBpActive, bpItemActive);
                    var validation = FolderConfigurationController.UpdateConfiguration(folderConfig);
                    if (validation.Success == false)
                    {
                        Notification.MessageBox(validation.ErrorMessage);
                        // Setting BubbleEvent to false in the before phase cancels the default
                        // action of item "1". The user sees the error and the edited values stay
                        // in the form.
                        pVal.BubbleEvent = false;
                    }
                }
                else if (pVal.IsItemPressed(Buttons.ChooseBpFolder))
                {
                    var folderSelected = FolderBrowserDialog.ChooseFolder();
                    // Only a non-empty result overwrites the field. A null or empty result from
                    // the dialog leaves the previous path unchanged.
                    if (!String.IsNullOrEmpty(folderSelected))
                    {
                        eventForm.EditTexts[EditTexts.BpFolder].ValueAsString = folderSelected;
                    }
                }
                else if (pVal.IsItemPressed(Buttons.ChooseItemFolder))
                {
                    var folderSelected = FolderBrowserDialog.ChooseFolder();
                    if (!String.IsNullOrEmpty(folderSelected))
                    {
                        eventForm.EditTexts[EditTexts.ItemsFolder].ValueAsString = folderSelected;
                    }
                }
                else if (pVal.IsItemPressed(Buttons.OpenKeywordForm))
                {
                    KeywordForm.OpenForm();
                }
                else if (pVal.IsItemPressed(Buttons.OpenSubFoldersForm))
                {
                    CategoryConfigurationForm.OpenForm();
                }
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            var menuUID = pVal.MenuUID;

            if (menuUID != null)
            {
                // This form opens in the before-action phase of its menu, while the defaults form
                // opens in the after-action phase.
                if (menuUID.Equals("BOY_95_01") && pVal.BeforeAction)
                {
                    OpenForm();
                }
            }
        }
		
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "B1DMFolderConfiguration";
        }
    }
}
