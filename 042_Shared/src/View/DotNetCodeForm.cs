/*
 * Edits .NET code snippets stored in the @BOY_B1UP_DOTNETCODE user table, with fields for code,
 * name, code body, references, usings and language. The code body is edited in an embedded code
 * editor control, while the bound text area is moved off screen. The editor and the bound
 * U_BOY_DOTDYCO field are kept in step by hand. SetCode pushes the stored text into the editor
 * after loads, new records, imports and a custom menu. SendCodeBackTextToUdo pulls the editor text
 * back before add, update, test compile and single export. Import and export handle one record
 * here or hand off to DotNetCodeImportExportForm for many, and successful data changes or imports
 * reset the DotNetCodeController cache.
 */
using System;
using System.IO;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Collections;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;
using Shared.LRF;
using Shared.Model;
using Shared.UserControls;
using MessageBoxButton = SBO.UI.MessageBoxButton;
using ValidValues = SBO.UI.Collections.ValidValues;

namespace Shared.View
{
    /// <summary>
    /// Declares the form type and the item-press and data load, delete, update and add events that
    /// the handlers below react to.
    /// </summary>
    [B1Form(FormType, B1EventTypes.ET_ITEM_PRESSED, B1EventTypes.ET_FORM_DATA_DELETE, B1EventTypes.ET_FORM_DATA_LOAD,
                      B1EventTypes.ET_FORM_DATA_UPDATE, B1EventTypes.ET_FORM_DATA_ADD)]
    public class DotNetCodeForm : ModuleFormAdapterEx
    {
        public const string FormType = "BOY_B1UP_DOTNET";

        public struct EditText
        {
            public const string Code = "BOY_E1";
            public const string Description = "BOY_E2";
            public const string DotNetCode = "BOY_E3";
            public const string Reference = "BOY_E4";
            public const string Using = "BOY_E5";
        }

        private struct StaticText
        {
            public const string Code = "BOY_S1";
            public const string Description = "BOY_S2";
            public const string Reference = "BOY_S3";
            public const string Using = "BOY_S4";
            public const string Language = "BOY_S5";
            public const string VariablesToUse = "BOY_S6";
            public const string VariableDi = "BOY_S7";
            public const string VariableUi = "BOY_S8";
            public const string VariableForm = "BOY_S9";
            public const string Warning = "BOY_S10";
        }

        public struct ComboBox
        {
            public const string Language = "BOY_C1";
        }

        public struct Button
        {
            public const string Test = "BOY_B1";
            public const string Import = "BOY_B2";
            public const string Export = "BOY_B3";
        }

        /// <summary>
        /// Code editor shown in place of the bound code text area; its text and the U_BOY_DOTDYCO
        /// field are separate copies that the handlers below keep in step.
        /// </summary>
        private readonly CodeEditorUserControl _codeEditorUserControl;
        
        public DotNetCodeForm()
            : base(Translation.DotNetCode, BoFormBorderStyle.fbs_Sizable, 692, 470, "BOY_B1UP_DOTNETCODE")
        {
            // DesignForm must come before the editor control, which is created against the
            // DotNetCode edit text item.
            DesignForm();

            _codeEditorUserControl = DotNetUserControls.Add(() => new CodeEditorUserControl(UniqueID, EditText.DotNetCode),
                                                            new FreePlacement(this, 4, 59, 98, 6, 0));
        }

        /// <summary>
        /// Creates the form and, while frozen, sets the language combo to show value and
        /// description, adds environment information to the title and puts focus on Description.
        /// </summary>
        public static void OpenForm()
        {
            var f = new DotNetCodeForm();

            using (f.Freeze())
            {
                // Set on every open, even when DesignForm returned early because the layout came
                // from saved XML.
                f.ComboBoxes[ComboBox.Language].ExpandType = BoExpandType.et_ValueDescription;
                f.AddEnviromentInformationToTitle();
                f.EditTexts[EditText.Description].Focus();
            }
        }

        /// <summary>
        /// For a log instance the editor shows the stored code and is made read-only.
        /// </summary>
        public override void LogInstanceOpenAdditionalActions(LogInstanceOpenEventArgs e)
        {
            base.LogInstanceOpenAdditionalActions(e);

            _codeEditorUserControl.SetCode(EditTextDotNetCode.ValueAsString);

            _codeEditorUserControl.SetAsReadOnly();
        }

        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            if (pVal.IsItemPressed(Button.Test))
            {
                // Copies the editor text into the bound field first, so the test compiles what is
                // on screen rather than the last loaded value.
                _codeEditorUserControl.SendCodeBackTextToUdo();

                var codeCode = EditTextCode.ValueAsString;
                var codeDotnetCode = EditTextDotNetCode.ValueAsString;
                // The combo values are the enum's integer values written as strings (see
                // DesignForm), so the selected value casts straight back; for example, choosing
                // VB.Net gives the integer of VbNet.
                var codeLanguage = (DotNetProgrammingLanauge) ComboBoxLanguage.Selected.ValueAsInteger;
                var codeReferences = EditTextReference.ValueAsString;
                var codeUsing = EditTextUsing.ValueAsString;

                var ed = new DotNetEventObject(0, null, pVal.RawEventInfo);

                // Builds a DotNetCode from the screen values with an empty second argument and
                // passes it, with this form and the add-on data, to DotNetCodeExecutorController.
                var result = DotNetCodeExecutorController.GetResultFromCode(new DotNetCode(codeCode, string.Empty, codeDotnetCode, codeLanguage, codeReferences, codeUsing), this, Addon.AddonData, ed, false);

                // Only the exact result Success shows a message here; any other result returns
                // without a message from this method.
                if (result == "Success")
                {
                    Notification.MessageBox("Code can successfully compile "+Environment.NewLine+"(NB: This is not a guarantee that functionality is correct though)");
                    return;
                }
            }
            else if (pVal.IsItemPressed(Button.Export))
            {
                Export();
            }
            else if (pVal.IsItemPressed(Button.Import))
            {
                Import();
            }
            else
            {
                // After item 1 is pressed in add or update mode, the editor text is written back
                // into the bound field.
                if (pVal.IsItemPressed("1", EventState.After))
                {
                    if (pVal.IsFormModeAdd || pVal.IsFormModeUpdate)
                    {
                        _codeEditorUserControl.SendCodeBackTextToUdo();
                        return;
                    }
                }

                // In add mode, on the press itself, the editor is reloaded from the bound field.
                if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.Pressed))
                {
                    _codeEditorUserControl.SetCode(EditTextDotNetCode.ValueAsString);
                }
            }
        }

        private void Import()
        {
            // Three-way prompt: First imports one file into this form, Second opens the bulk form,
            // and Cancel matches no case, so nothing happens.
            var askForImportType = Notification.Prompt(SboTranslation.ImportOneOrMultipleConfigurations, SboTranslation.One,
                                      SboTranslation.Multiple, SboTranslation.Cancel);

            switch (askForImportType)
            {
                case MessageBoxButton.First:
                    var choseFilePath = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.Xml);

                    if (!string.IsNullOrEmpty(choseFilePath))
                    {
                        // A single import fills this form as a new record, so the form is first
                        // moved to add mode through menu 1282 unless it is already in add mode.
                        if (Mode != BoFormMode.fm_ADD_MODE)
                        {
                            B1MenuItem.ActivateMenuItem("1282");
                        }

                        // A file that fails the .NET code check only gets a message, and the form
                        // stays on the add-mode record it now shows.
                        if (DotNetCodeImportExportController.IsDotNetCode(choseFilePath))
                        {
                            DotNetCodeImportExportController.ImportFromXml(choseFilePath, this);
                            // The import writes into the form's data, so the editor is refreshed
                            // from the data source and the cached code is reset.
                            SendCodeToUserControl();
                            DotNetCodeController.ResetCache();
                        }
                        else
                        {
                            Notification.MessageBox(string.Format(SboTranslation.TheFileYouHaveSelectedIsNotValid,
                                                                  ".NET code"));
                        }
                    }
                    break;

                case MessageBoxButton.Second:
                    // Opens the bulk form with 1 and switches this form to find mode.
                    DotNetCodeImportExportForm.OpenForm(1);
                    SwitchToFind();
                    break;
            }
        }

        private void Export()
        {
            // A single export needs a saved record, so only OK and update modes offer the choice;
            // in any other mode the bulk form opens directly.
            if (Mode == BoFormMode.fm_OK_MODE || Mode == BoFormMode.fm_UPDATE_MODE)
            {
                var result =
                    Notification.Prompt(SboTranslation.ExportThisOrMultipleConfigurations,
                                        SboTranslation.This, SboTranslation.Multiple, SboTranslation.Cancel);

                switch (result)
                {
                    case MessageBoxButton.First:
                        // Syncs the editor into the bound field before the export reads the form.
                        _codeEditorUserControl.SendCodeBackTextToUdo();

                        var file = string.Format("{0}", EditTextCode.ValueAsString);

                        // Characters not allowed in file names become underscores in the suggested
                        // name; for example, a code A/B suggests A_B.
                        foreach (var c in Path.GetInvalidFileNameChars())
                        {
                            file = file.Replace(c, '_');
                        }

                        var selectedPath = SaveFileDialog.ChooseFile(new System.Windows.Forms.SaveFileDialog()
                                                                     {
                                                                         RestoreDirectory = true,
                                                                         Filter = CommonDialogFunctions.GetFilter(CommonDialogFilterTypes.Xml),
                                                                         FileName = file
                                                                     });

                        // A cancelled save dialog gives an empty path and skips the export.
                        if (!string.IsNullOrEmpty(selectedPath))
                        {
                            DotNetCodeImportExportController.Export(this, selectedPath);

                            Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                        }
                        
                        break;

                    case MessageBoxButton.Second:
                        ExportMultiple();
                        break;
                }
            }
            else
            {
                ExportMultiple();
            }
        }

        /// <summary>
        /// Opens the bulk form with 2, where Import passes 1.
        /// </summary>
        private static void ExportMultiple()
        {
            DotNetCodeImportExportForm.OpenForm(2);
        }

        /// <summary>
        /// Keeps the editor in step with the record menus handled below and adds a custom menu that
        /// reloads the editor.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal)
        {
            base.EventMenu(pVal);

            switch (pVal.MenuUID)
            {
                // Before removal the user must confirm; declining cancels the menu through
                // BubbleEvent, and confirming clears the editor first.
                case "1283":
                    if (pVal.BeforeAction)
                    {
                        if (!Notification.Prompt(Translation.AreYouSureYouWantToRemoveThis))
                        {
                            pVal.BubbleEvent = false;
                        }
                        else
                        {
                            _codeEditorUserControl.ResetCodeField();
                        }
                    }
                    break;

                // 1282 is the menu Import uses to reach add mode; after it runs, the editor is
                // emptied to match the blank record and Code gets focus.
                case "1282":
                    if (!pVal.BeforeAction)
                    {
                        _codeEditorUserControl.SetCode(string.Empty);
                        EditTextCode.Focus();
                    }
                    break;

                // After this menu runs, the editor field is reset and Code gets focus.
                case "1281":
                    if (!pVal.BeforeAction)
                    {
                        _codeEditorUserControl.ResetCodeField();
                        EditTextCode.Focus();
                    }
                    break;

                // Custom menu that reloads the editor from the bound field before its action.
                case "BOY_DOTNETCODE_FORCEUC":
                    if (pVal.BeforeAction)
                    {
                        _codeEditorUserControl.SetCode(EditTextDotNetCode.ValueAsString);
                    }
                    break;
            }

            if (pVal.MenuUID == "1282" ||
                pVal.MenuUID == "1281")
            {
                if (!pVal.BeforeAction)
                {
                    EditTextCode.Focus();
                }
            }
        }

        public override void EventFormData(B1FormDataEvent pVal)
        {
            base.EventFormData(pVal);

            // Pushes the stored code into the editor only after a load that succeeded.
            if (pVal.IsDataLoad() && pVal.ActionSuccess)
            {
                SendCodeToUserControl();
            }
            else if (pVal.IsDataAdd() || pVal.IsDataUpdate())
            {
                // Before add or update, the editor text is pulled into the bound field, so the
                // saved value is the edited one.
                if (pVal.BeforeAction)
                {
                    _codeEditorUserControl.SendCodeBackTextToUdo();
                }
            }

            // Checked apart from the branch above, so an add or update gets both the before-action
            // sync and, on success, the cache reset.
            if (pVal.IsDataAdd() || pVal.IsDataUpdate() || pVal.IsDataDelete())
            {
                if (pVal.ActionSuccess)
                {
                    DotNetCodeController.ResetCache();
                }
            }
        }

        private void SendCodeToUserControl()
        {
            // Reads U_BOY_DOTDYCO straight from the form's DB data source rather than from the
            // edit text.
            _codeEditorUserControl.SetCode(Dbds.GetValueAsString("U_BOY_DOTDYCO"));
        }

        private void DesignForm()
        {
            // Returns at once when the layout was restored from saved XML; otherwise it builds
            // every item and stores the result with SaveToXML.
            if (LoadedFromXml())
            {
                return;
            }

            var staticTextCode = StaticTexts.Add(StaticText.Code, SboTranslation.Code);
            var staticTextDescription = StaticTexts.Add(StaticText.Description, SboTranslation.Description);

            // Code and Name are bound to the user table's Code and Name fields; Code also becomes
            // the BrowseBy field at the end.
            var editTextCode = EditTexts.Add(EditText.Code, SboTranslation.Code, "@BOY_B1UP_DOTNETCODE",
                                             "Code", 150);

            var editTextDescription = EditTexts.Add(EditText.Description, SboTranslation.Name,
                                                    "@BOY_B1UP_DOTNETCODE",
                                                    "Name", 150);

            staticTextCode.Move(5, 5);

            PlaceItems(2, true, staticTextCode, editTextCode, staticTextDescription, editTextDescription);

            var staticTextReference = StaticTexts.Add(StaticText.Reference, "References", 80);
            var staticTextUsing = StaticTexts.Add(StaticText.Using, "Using/Imports", 70);
            var staticTextLanguage = StaticTexts.Add(StaticText.Language, "Language", 60);
            var staticTextVariablesToUse = StaticTexts.Add(StaticText.VariablesToUse, "Variables to use", 80);

            var staticTextDi = StaticTexts.Add(StaticText.VariableDi, "company     [SAPBobsCOM.Company]", 190);
            var staticTextUi = StaticTexts.Add(StaticText.VariableUi, "application   [SAPbouiCOM.Application]", 190);
            var staticTextForm = StaticTexts.Add(StaticText.VariableForm, "form            [SAPbouiCOM.Form]", 190);

            // Red warning label as wide as the code text area.
            var staticTextWarning = StaticTexts.Add(StaticText.Warning, "WARNING: Only recommended for developers - All support from Elderix IT A/S on .Net Code are considered \"Premium\" (paid) service!", 665);
            staticTextWarning.ForeColorEx = System.Drawing.Color.Red;

            // This bound text area holds the code, but it is moved off screen below; the user
            // edits the code through the editor control instead.
            var editTextDotNetCode = EditTexts.AddTextArea(EditText.DotNetCode, "Code",
                                                           "@BOY_B1UP_DOTNETCODE",
                                                           "U_BOY_DOTDYCO", 665, 275, true);

            var editTextReference = EditTexts.Add(EditText.Reference, "Additional references",
                                          "@BOY_B1UP_DOTNETCODE",
                                          "U_BOY_DOTDYCOR", 175);

            var editTextUsing = EditTexts.Add(EditText.Using, "Additional using/imports",
                                              "@BOY_B1UP_DOTNETCODE",
                                              "U_BOY_DOTDYCOU", 175);

            // Keys are the enum values as integer strings, which the Test handler casts back
            // through ValueAsInteger.
            var validValues = new ValidValues()
                              {
                                  {Convert.ToInt32(DotNetProgrammingLanauge.CSharp).ToString(), "C#"},
                                  {Convert.ToInt32(DotNetProgrammingLanauge.VbNet).ToString(), "VB.Net"}
                              };

            var comboBoxLanguage = ComboBoxes.Add(ComboBox.Language, validValues, true, "@BOY_B1UP_DOTNETCODE",
                                                  "U_BOY_DOTDYCOL", 50);

            // Test compile is enabled only in OK mode, that is, for a loaded record with no
            // pending changes.
            var buttonTestCompile = Buttons.Add(Button.Test, "Test compile code", 125);
            buttonTestCompile.SetEnabledStatus(BoAutoFormMode.afm_All, false);
            buttonTestCompile.SetEnabledStatus(BoAutoFormMode.afm_Ok, true);

            var buttonOk = Buttons.AddOk();

            Buttons.AddCancel();

            staticTextWarning.Move(5, 45);

            editTextDotNetCode.MoveOffScreen();

            staticTextReference.PlaceBelow(staticTextWarning);

            // The references row is pushed down by the text area's height, which leaves that gap
            // below the warning label while the text area itself sits off screen.
            staticTextReference.Move(0, editTextDotNetCode.Height);

            editTextReference.PlaceRightTo(staticTextReference);
            staticTextUsing.PlaceRightTo(editTextReference, 5);
            editTextUsing.PlaceRightTo(staticTextUsing);
            staticTextLanguage.PlaceRightTo(editTextUsing, 5);
            comboBoxLanguage.PlaceRightTo(staticTextLanguage);

            staticTextVariablesToUse.PlaceBelow(staticTextReference);

            staticTextDi.PlaceRightTo(staticTextVariablesToUse);
            staticTextUi.PlaceBelow(staticTextDi);
            staticTextForm.PlaceBelow(staticTextUi);

            buttonTestCompile.PlaceBelow(staticTextLanguage);

            editTextUsing.LinkTo(staticTextUsing);

            Buttons.AddBottomRight(Button.Export, SboTranslation.Export);
            // Import is placed to the left of Export, which sits at the bottom right.
            Buttons.Add(Button.Import, SboTranslation.Import).PlaceLeftTo(Button.Export);

            Buttons.AddHelpButton(EditText.Code);

            // Record browsing is keyed on the Code field.
            BrowseBy = editTextCode.UniqueID;

            AddSupportForHebrewLanguage();

            SaveToXML();
        }

        private B1EditText EditTextCode
        {
            get { return EditTexts[EditText.Code]; }
        }

        private B1EditText EditTextDotNetCode
        {
            get { return EditTexts[EditText.DotNetCode]; }
        }

        private B1ComboBox ComboBoxLanguage
        {
            get { return ComboBoxes[ComboBox.Language]; }
        }

        private B1EditText EditTextReference
        {
            get { return EditTexts[EditText.Reference]; }
        }

        private B1EditText EditTextUsing
        {
            get { return EditTexts[EditText.Using]; }
        }

        private B1DBDatasource Dbds
        {
            get { return DBDatasources["@BOY_B1UP_DOTNETCODE"]; }
        }

        /// <summary>
        /// Sets the help topic after the base call, so this topic is the one left in e.
        /// </summary>
        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);
            e.TopicId = "DotNetSnippet";
        }
    }
}
