/*
 * Builds and drives a SAP Business One screen that configures right-click menus, keyed by form
 * type, with one line record per menu entry. Each line holds a caption, an icon, a user filter,
 * mode check boxes, and either a fixed function or an SQL statement whose results map to
 * functions. FillMenulist turns the line data source into an indented tree in a grid, and
 * selecting a grid row moves the line data source's Offset so the detail controls show that line.
 * Moves, indents and removals rewrite the grid's Index column, copy it back into each line's
 * stored position by GUID, and rebuild the grid. Removed lines are only queued, and are dropped
 * from the data source just before add or update. A separate SQL editor control mirrors the hidden
 * SQL field, so its text is pushed back before the current line changes or the record is saved,
 * and loaded again afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using RightClickMenuCreator.Control;
using RightClickMenuCreator.LRF;
using RightClickMenuCreator.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.Businesslogic.FormInfo;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared;
using Shared.Control;
using Shared.Model;
using Shared.UserControls;
using UniversalFunctions.View;

namespace RightClickMenuCreator.View
{
    /// <summary>
    /// Declares the form type and the event kinds this class handles; the handlers below test for
    /// combo selects, presses, clicks, choose-from-lists, validates, linked-button presses and data
    /// load, add, update and delete, each of which appears in this list.
    /// </summary>
    [B1Form(FormType, B1EventTypes.et_COMBO_SELECT, B1EventTypes.et_ITEM_PRESSED, B1EventTypes.et_CLICK, B1EventTypes.et_FORM_DATA_LOAD, B1EventTypes.et_FORM_DATA_ADD, B1EventTypes.et_FORM_DATA_UPDATE, B1EventTypes.et_CHOOSE_FROM_LIST, B1EventTypes.et_VALIDATE, B1EventTypes.et_FORM_DATA_DELETE, B1EventTypes.et_MATRIX_LINK_PRESSED)]
    public class RightClickMenuCreatorForm : ModuleFormAdapterEx
    {
        /// <summary>
        /// Form type string used by the attribute above and by the auto-number helpers in EventItem
        /// and EventMenu.
        /// </summary>
        public const string FormType = "BOY_I7_RCMC_CONFIG";

        /// <summary>
        /// Form mode value compared in DbdsLines and DbdsHeader; while the form is in this mode,
        /// both properties read the tables whose names carry an extra A prefix instead of the
        /// normal header and line tables.
        /// </summary>
        private const BoFormMode LogInstanceMode = (BoFormMode)7;

        /// <summary>
        /// SQL editor shown in place of the SQL text area, which DesignForm moves off screen. Its
        /// text and the bound field drift apart unless SendSqlBackToUdo is called before the
        /// current line changes or is saved, and SetSql after another line becomes current.
        /// </summary>
        private readonly SqlEditorUserControl _sqlEditorUserControl;
        /// <summary>
        /// Converts between the rows of the results grid and the single string stored in
        /// U_BOY_RESULT; used both to parse that string and to build it.
        /// </summary>
        private readonly ConditionalResultsConvertController _conditionResultConverter;

        /// <summary>
        /// GUIDs of menu lines removed from the tree but still present in DbdsLines. FillMenulist
        /// and ValidateConfiguration skip them, and EventFormData removes the matching records just
        /// before add or update. The queue is cleared on navigation, after the reset menus, on
        /// record removal and after each save, so a queued GUID does not carry over into another
        /// record.
        /// </summary>
        private readonly List<string> _guidsToDelete = new List<string>();
        /// <summary>
        /// Detail-panel items for the selected menu line. They are hidden in Add and Find mode at
        /// start and whenever the last menu line is removed, and AddMenuItem shows them again in
        /// Add mode, so line fields are not shown while no line exists.
        /// </summary>
        private readonly string[] _itemsToMassShowHide = { StaticText.SelectedMenuSettings, StaticText.Caption, StaticText.FunctionToExecute, StaticText.FunctionType, StaticText.Icon, StaticText.SqlStructure, StaticText.MenuUsers, StaticText.UniversalFunction, EditText.Caption, EditText.AdvancedSql, EditText.UniversalFunction, EditText.Icon, EditText.MenuUsers, CheckBox.Add, CheckBox.Find, CheckBox.Ok, ComboBox.FunctionToExecute, ComboBox.CommonSql, ComboBox.FunctionType, RadioButton.MenuIncludeUsers, RadioButton.MenuExcludeUsers, Grid.GridConditionResults, Button.Icon, Button.AddLine, Button.RemoveLine, Button.MenuUsers, Rectangle.settingBorder, StaticText.ItemSpecificKeywordsInformationLabel };
        /// <summary>
        /// Tree-editing buttons; the constructor disables them in Find mode and
        /// LogInstanceOpenAdditionalActions hides them.
        /// </summary>
        private readonly string[] _buttonsToEnableDisable = { Button.Add, Button.Remove, Button.Indent, Button.Outdent, Button.Up, Button.Down };

        /// <summary>
        /// DesignForm runs before the freeze block because the SQL editor, valid values and grid
        /// formatting all look up items it creates. A number opens that stored configuration once
        /// setup is done; null leaves the form in its start mode.
        /// </summary>
        public RightClickMenuCreatorForm(int? number = null) : base(Translation.RightClickMenuCreator, BoFormBorderStyle.fbs_FixedNoTitle, 865, 534, "BOY_I7_RCMCHEAD")
        {
            _conditionResultConverter = new ConditionalResultsConvertController();

            DesignForm();

            using (Freeze())
            {
                // The editor is bound to the SQL text area's id and given a fixed position, size
                // and pane 2, so it sits where the hidden text area would be and belongs to the
                // conditional pane.
                _sqlEditorUserControl = DotNetUserControls.Add(() => new SqlEditorUserControl(UniqueID, EditorUserControlType.RightClickMenuCreator, EditText.AdvancedSql, null), new FreePlacement(this, 341, 172, 209, 13, 2));

                SetNextAutoNumber(EditText.FormType);
                SetupValidValues();
                FormatSqlResultList();
                FormatMenuList();
                // Starts with the detail panel hidden, because no menu line is selected yet in Add
                // or Find mode.
                MassSetVisibility(BoAutoFormMode.afm_Add | BoAutoFormMode.afm_Find, false, _itemsToMassShowHide);
                MassSetEnabledStatus(BoAutoFormMode.afm_Find, false, _buttonsToEnableDisable);
                // Order matters: the number field is first disabled in every mode, then re-enabled
                // for Find only, so it can be typed as a search key but not edited on a loaded
                // record.
                EditTextNumber.SetEnabledStatus(BoAutoFormMode.afm_All, false);
                EditTextNumber.SetEnabledStatus(BoAutoFormMode.afm_Find, true);

                AddEnviromentInformationToTitle();

                // OpenExistingConfiguration runs inside the freeze block, so the find, load and
                // selection redraw once.
                if (number != null)
                {
                    OpenExistingConfiguration(number.Value);
                }
            }
        }

        /// <summary>
        /// This function is triggered everytime an user interacts with the form, visible as well as invisible
        /// </summary>
        /// <param name="pVal">Information about the event</param>
        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            pVal.SetNextAutoNumberOnActionSucess(FormType, EditText.FormType); //Set autonumber after close with X and when OK is pressed
            pVal.DisableGridColumnSelect(FormType, Grid.MenuList); //Remove the Blue border around the selected cell in a grid
            pVal.DisableGridColumnSelect(FormType, Grid.GridConditionResults, "RowsHeader"); //Remove the Blue border around the selected cell in a grid

            // The three branches that add, remove or switch the current line wrap their work
            // between SendSqlBackToUdo and SetSql. The editor text is first stored into the line
            // that is about to lose focus, then the editor is refilled from whichever line is
            // current afterwards.
            if (pVal.IsItemPressed(Button.Add))
            {
                _sqlEditorUserControl.SendSqlBackToUdo();
                AddMenuItem();
                _sqlEditorUserControl.SetSql(EditTextAdvancedSql.ValueAsString);
            }
            else if (pVal.IsItemPressed(Button.Remove))
            {
                _sqlEditorUserControl.SendSqlBackToUdo();
                RemoveMenuItem();
                _sqlEditorUserControl.SetSql(EditTextAdvancedSql.ValueAsString);
            }
            else if (pVal.IsItemPressed(Grid.MenuList) && pVal.Row != -1)
            {
                // Row -1 is excluded above because it is not a data row; SelectMenuItem moves the
                // line data source to the clicked row's line.
                _sqlEditorUserControl.SendSqlBackToUdo();
                SelectMenuItem(pVal.Row);
                _sqlEditorUserControl.SetSql(EditTextAdvancedSql.ValueAsString);
            }
            else if (pVal.IsItemPressed(Button.Indent))
            {
                Indent();
            }
            else if (pVal.IsItemPressed(Button.Outdent))
            {
                Outdent();
            }
            else if (pVal.IsItemPressed(Button.Up))
            {
                MenuUp();
            }
            else if (pVal.IsItemPressed(Button.Down))
            {
                MenuDown();
            }
            else if (pVal.IsComboSelect(ComboBox.FunctionType))
            {
                // The function-type combo holds 1 for simple and 2 for conditional, the same
                // numbers DesignForm passes to AddToPane. Setting PaneLevel therefore shows either
                // the fixed-function controls or the SQL controls.
                PaneLevel = ComboBoxFunctionSimpleConditional.GetDataSourceValueAsInteger();
            }
            else if (pVal.IsChooseFromList(EditText.UniversalFunction, ChooseFromList.SimpleUniversalFunction, EventState.es_BeforeAction))
            {
                // Before the list opens, the form id, item, column and row are handed to
                // HandleNewButtonOnChooseFromListFormController.TargetData, which is set through
                // the class name, so whichever list opened last owns the value.
                HandleNewButtonOnChooseFromListFormController.TargetData = new TargetData(UniqueID, pVal.ItemUID, pVal.ColUID, pVal.Row);
            }
            else if (pVal.IsChooseFromList(EditText.UniversalFunction, ChooseFromList.SimpleUniversalFunction))
            {
                // After a choice, the picked code and function key "036" are written to the
                // current line.
                ChooseSimpleUniversalFunction(pVal);
            }
            else if (pVal.IsChooseFromList(Grid.GridConditionResults, ChooseFromList.ConditionalUniversalFunction, EventState.es_BeforeAction))
            {
                HandleNewButtonOnChooseFromListFormController.TargetData = new TargetData(UniqueID, pVal.ItemUID, pVal.ColUID, pVal.Row);
            }
            else if (pVal.IsChooseFromList(Grid.GridConditionResults, ChooseFromList.ConditionalUniversalFunction))
            {
                ChooseConditionalUniversalFunction(pVal);
            }
            else if (pVal.IsComboSelect(ComboBox.CommonSql) && pVal.ItemChanged)
            {
                SelectCommonSql();
            }
            else if (pVal.IsItemPressed(Button.AddLine))
            {
                AddLine();
            }
            else if (pVal.IsItemPressed(Button.RemoveLine))
            {
                RemoveLine();
            }
            else if (pVal.IsItemPressed(LinkedButton.SimpleUniversalFunction))
            {
                ConfigurationForm.OpenForm(EditTextFunctionToExecute.GetDataSourceValueAsString());
            }
            else if (pVal.IsClick(Grid.MenuList) && pVal.Row != -1)
            {
                // A click on a menu row moves focus to the caption box and sends Home, so the
                // cursor starts at its first character.
                ActiveItem = EditText.Caption;
                Connection.SboApplication.SendKeys("{HOME}"); //Focus on first char of the textbox, just as matrix default behavior when the form was created
            }
            else if (pVal.IsValidate(Grid.GridConditionResults, DataTable.SqlConditionalResult.Columns.Conditionresult, DataTable.SqlConditionalResult.Columns.UniversalFunction))
            {
                // Edits in the results grid are folded back into U_BOY_RESULT of the current line
                // at once, because SelectMenuItem rebuilds the grid from that field when another
                // line is chosen, and unsynced edits would be lost.
                DbdsLines.SetValue("U_BOY_RESULT", ConvertSqlConditionResultsToString());
            }
            else if (pVal.IsComboSelect(Grid.GridConditionResults, DataTable.SqlConditionalResult.Columns.FunctionToExecute))
            {
                DbdsLines.SetValue("U_BOY_RESULT", ConvertSqlConditionResultsToString());
            }
            else if (pVal.IsItemPressed(Button.Icon))
            {
                ChooseIconPath();
            }
            else if (pVal.IsItemPressed(Button.MenuUsers))
            {
                SelectUsers.OpenForm(this, BoFormItemTypes.it_EDIT, EditText.MenuUsers, null, 0);
            }
            else if (pVal.IsValidate("BOY_E5") && pVal.ItemChanged)
            {
                // BOY_E5 is the caption field, the same id as EditText.Caption; the check runs
                // only when the value changed.
                ValidateCaption(pVal);
            }
            else if (pVal.IsValidate(EditText.FormType) && pVal.ItemChanged && !pVal.IsFormModeFind)
            {
                // Skipped in Find mode, so the description is filled in only while a record is
                // entered or edited.
                SetFormTypeInformation();
            }
            else if (pVal.IsItemPressed("1", EventState.es_BeforeAction))
            {
                // Before the standard button 1 acts in Add or Update mode, the conditional pane's
                // editor text is saved, so validation sees the current SQL; a false result cancels
                // the action through BubbleEvent.
                if (pVal.IsFormModeAdd || pVal.IsFormModeUpdate)
                {
                    if (PaneLevel == 2)
                    {
                        _sqlEditorUserControl.SendSqlBackToUdo();
                    }

                    pVal.BubbleEvent = ValidateConfiguration(pVal.IsFormModeAdd);
                }
            }
            else if (pVal.IsItemPressed(Button.HeaderUsers))
            {
                SelectUsers.OpenForm(this, BoFormItemTypes.it_EDIT, EditText.HeaderUsers, null, 0);
            }
            else if (pVal.IsItemPressed(Button.Import))
            {
                Import();
            }
            else if (pVal.IsItemPressed(Button.Export))
            {
                Export();
            }
            else if (pVal.IsColumnLinkedButtonPressed(Grid.GridConditionResults, DataTable.SqlConditionalResult.Columns.UniversalFunction))
            {
                // The grid row is mapped to its data-table row, the index the data table is read
                // by, before the function code is read and its configuration opened.
                int row = GridConditionResults.GetDataTableRowIndex(pVal.Row);
                string uniqueFunctionCode = DataTableSqlConditionalResult.GetValueAsString(DataTable.SqlConditionalResult.Columns.UniversalFunction, row);
                ConfigurationForm.OpenForm(uniqueFunctionCode);
            }
            else if (pVal.IsItemPressed("1", EventState.es_ActionSuccess) && pVal.IsFormModeAdd)
            {
                // After a successful add, the form returns to a blank Add state with the editor
                // emptied and the detail panel hidden; the editor itself is hidden only if the
                // mode is still Add.
                _sqlEditorUserControl.SetSql(string.Empty);
                MassSetVisibility(BoAutoFormMode.afm_Add, false, _itemsToMassShowHide);
                if (Mode == BoFormMode.fm_ADD_MODE)
                {
                    _sqlEditorUserControl.SetVisible(false);
                }
            }
        }

        public override void LogInstanceOpenAdditionalActions(ModuleFormAdapterEx.LogInstanceOpenEventArgs e)
        {
            // For a log instance, the tree is filled without a selection, the buttons that reshape
            // the tree are hidden, and the SQL of a conditional line is shown in the editor set to
            // read-only.
            base.LogInstanceOpenAdditionalActions(e);
            FillMenulist();
            Buttons[Button.Add].Visible = false;
            Buttons[Button.Remove].Visible = false;
            Buttons[Button.Up].Visible = false;
            Buttons[Button.Down].Visible = false;
            Buttons[Button.Indent].Visible = false;
            Buttons[Button.Outdent].Visible = false;

            if (PaneLevel == 2)
            {
                _sqlEditorUserControl.SetSql(EditTextAdvancedSql.ValueAsString);
                _sqlEditorUserControl.SetAsReadOnly();
            }
        }

        private void Export()
        {
            // In Update or OK mode a record is loaded, so the user may export it alone; in any
            // other mode only the multi-export form opens.
            if (Mode == BoFormMode.fm_UPDATE_MODE || Mode == BoFormMode.fm_OK_MODE)
            {
                var result = Notification.Prompt(SboTranslation.ExportThisOrMultipleConfigurations, SboTranslation.This, SboTranslation.Multiple, SboTranslation.Cancel);
                switch (result)
                {
                    case MessageBoxButton.MessageBoxButton1:
                        // The editor text is pushed into the field first, so the exported form
                        // data holds the SQL as currently typed.
                        _sqlEditorUserControl.SendSqlBackToUdo();

                        // The default file name is the form type and description joined by " - ",
                        // with each character invalid in file names replaced by an underscore;
                        // type ABC with description Orders/Returns gives ABC - Orders_Returns.
                        string filename = EditTextFormType.ValueAsString + " - " + EditTextDescription.ValueAsString;
                        foreach (char character in Path.GetInvalidFileNameChars())
                        {
                            filename = filename.Replace(character, '_');
                        }

                        string path = SaveFileDialog.ChooseFile(new System.Windows.Forms.SaveFileDialog() { RestoreDirectory = true, Filter = CommonDialogFunctions.GetFilter(CommonDialogFilterTypes.AllFilesFilter), FileName = filename });

                        // A null or empty path means the dialog was cancelled, so nothing is
                        // written.
                        if (!string.IsNullOrEmpty(path))
                        {
                            Control.ImportExportController.Export(this, path);

                            Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                        }
                        break;
                    case MessageBoxButton.MessageBoxButton2:
                        ExportMultiple();
                        break;
                }
            }
            else
            {
                ExportMultiple();
            }
        }

        private void ExportMultiple()
        {
            // The configuration cache is refreshed before the multi-export form opens.
            ConfigurationController.RefreshCache();
            new ImportExportForm(ImportExportForm.Panelevel.Export);
        }

        private void Import()
        {
            // Button 1 imports a single file into this form, button 2 opens the multi-import form,
            // and cancel does nothing.
            var res = Notification.Prompt(SboTranslation.ImportOneOrMultipleConfigurations, SboTranslation.One, SboTranslation.Multiple, SboTranslation.Cancel);
            switch (res)
            {
                case MessageBoxButton.MessageBoxButton1:

                    string path = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.AllFilesFilter);
                    if (string.IsNullOrEmpty(path))
                    {
                        return;
                    }

                    // Outside Add mode, menu 1282 is activated first; EventMenu's after-action
                    // case for that menu clears the tree grid and the deletion queue and hides the
                    // editor.
                    if (Mode != BoFormMode.fm_ADD_MODE)
                    {
                        B1MenuItem.ActivateMenuItem("1282");
                    }

                    // Only a file recognised as this configuration type is imported; afterwards,
                    // the current line's SQL goes to the editor and the tree is rebuilt with row 0
                    // selected.
                    if (Control.ImportExportController.IsFunctionButtonConfiguration(path))
                    {
                        Control.ImportExportController.Import(path, this);
                        SendSqlToUserControl();
                        FillMenulist(0);
                    }
                    else
                    {
                        Notification.MessageBox(string.Format(SboTranslation.TheFileYouHaveSelectedIsNotValid, "Rightclick menu creator configuration"));
                    }

                    break;
                case MessageBoxButton.MessageBoxButton2:
                    new ImportExportForm(ImportExportForm.Panelevel.Import);
                    break;
            }
        }

        public override void EventMenu(B1MenuEvent pVal)
        {
            base.EventMenu(pVal);
            pVal.SetupAutoNumberControl(this, FormType, EditText.FormType);

            switch (pVal.MenuUID)
            {
                // After this menu, the grid and deletion queue are emptied and the editor hidden,
                // since no line is selected.
                case "1282":
                    if (pVal.BeforeAction == false)
                    {
                        ResetData();
                        _sqlEditorUserControl.SetVisible(false);
                    }
                    break;
                // Same as the case above, but the editor text is also cleared so earlier SQL is
                // not left in it.
                case "1281":
                    if (pVal.BeforeAction == false)
                    {
                        _sqlEditorUserControl.SetSql(string.Empty);
                        ResetData();
                        _sqlEditorUserControl.SetVisible(false);
                    }
                    break;
                // After each of these four menus, the deletion queue is dropped because it
                // belonged to the previous record, and the first menu row is selected so the
                // detail panel matches the record now shown.
                case "1288":
                case "1289":
                case "1290":
                case "1291":
                    if (pVal.BeforeAction == false)
                    {
                        _guidsToDelete.Clear();
                        SelectMenuItem(0);
                    }
                    break;
                case "1283":
                    // Confirmation runs before the removal; a declined prompt clears BubbleEvent
                    // and stops it, and only a confirmed removal clears the queue and hides the
                    // editor.
                    if (pVal.BeforeAction)
                    {
                        ConfirmRemove(pVal);
                        if (pVal.BubbleEvent)
                        {
                            _guidsToDelete.Clear();
                            _sqlEditorUserControl.SetVisible(false);
                        }
                    }
                    break;
                // These two menus move SQL between editor and field on demand, and only while the
                // conditional pane, which holds the editor, is shown.
                case "BOY_I7_FORCEUC":
                    if (pVal.BeforeAction == false)
                    {
                        if (PaneLevel == 2)
                        {
                            _sqlEditorUserControl.SetSql(EditTextAdvancedSql.ValueAsString);
                        }
                    }
                    break;
                case "BOY_I7_FORCEUCBACK":
                    if (pVal.BeforeAction == false)
                    {
                        if (PaneLevel == 2)
                        {
                            _sqlEditorUserControl.SendSqlBackToUdo();
                        }
                    }
                    break;
            }
        }

        public override void EventFormData(B1FormDataEvent pVal)
        {
            base.EventFormData(pVal);

            // Before add or update, the record is brought to its final shape in this order: editor
            // text saved, queued lines removed, results string synced, queue cleared, then
            // validated.
            if ((pVal.IsDataAdd() || pVal.IsDataUpdate()) && pVal.BeforeAction)
            {
                _sqlEditorUserControl.SendSqlBackToUdo();

                //Remove all lines that should be deleted
                for (int i = DbdsLines.Size - 1; i >= 0; i--)
                {
                    // The loop runs from the last record down, so removing one does not shift the
                    // indices of records still to be checked.
                    string guid = DbdsLines.GetValueAsString("U_BOY_GUID", i);
                    if (_guidsToDelete.Contains(guid))
                    {
                        DbdsLines.RemoveRecord(i);
                    }
                }

                DbdsLines.SetValue("U_BOY_RESULT", ConvertSqlConditionResultsToString());//Sync sql condition results. Needed to base and copy functions to work

                // The queue can be cleared here because its records are already gone from the data
                // source.
                _guidsToDelete.Clear();
                // A failed validation cancels the add or update by clearing BubbleEvent.
                pVal.BubbleEvent = ValidateConfiguration(pVal.IsDataAdd());
            }
            else if (pVal.IsDataAdd() && pVal.ActionSuccess)
            {
                // After a successful add, the tree grid is cleared so the next new record starts
                // empty.
                DataTableMenuList.Rows.Clear();
            }
            else if (pVal.IsDataLoad() && pVal.ActionSuccess)
            {
                // After a record loads, the current line's SQL goes to the editor and the tree is
                // rebuilt with its first row selected.
                SendSqlToUserControl();
                FillMenulist(0);
            }

            if (pVal.IsDataAdd() || pVal.IsDataUpdate() || pVal.IsDataDelete())
            {
                // Every successful add, update or delete refreshes the controller's cache, so
                // later lookups such as the per-form-type count see the change.
                if (pVal.ActionSuccess)
                {
                    ConfigurationController.RefreshCache();
                }
            }
        }

        private void SendSqlToUserControl()
        {
            // Reads the SQL of the line at the current Offset.
            string sql = DbdsLines.GetValueAsString("U_BOY_SQL");
            _sqlEditorUserControl.SetSql(sql);
        }

        private void SetupValidValues()
        {
            // The category and common-SQL lists come from their controllers; the expand type shows
            // value and description together.
            ComboBoxCategory.SetValidValues(ConfigurationCategoriesController.GetCategoriesAsValidValues());
            ComboBoxCategory.ExpandType = BoExpandType.et_ValueDescription;

            // ComboBoxFunctionSimpleConditional is the function-type combo and gets the
            // simple/conditional choices; ComboBoxFunctionType is the function-to-execute combo
            // and, like the results grid column, gets the list from GetFunctions.
            ComboBoxFunctionSimpleConditional.SetValidValues(GetFunctionTypesAsValidValues());
            ComboBoxFunctionType.SetValidValues(GetFunctions());
            ComboBoxCommonSql.SetValidValues(new ConfigurationCommonSqlController().GetCommonSql());

            GridConditionResults.ComboBoxColumns[DataTable.SqlConditionalResult.Columns.FunctionToExecute].SetValidValues(GetFunctions());

            ComboBoxFunctionSimpleConditional.ExpandType = BoExpandType.et_ValueDescription;
            ComboBoxCommonSql.ExpandType = BoExpandType.et_ValueDescription;
            ComboBoxFunctionType.ExpandType = BoExpandType.et_ValueDescription;
        }

        private void ValidateCaption(B1ItemEvent pVal)
        {
            // Don't allow it to be empty
            if (string.IsNullOrEmpty(DbdsLines.GetValueAsString("U_BOY_CAPTION")))
            {
                // Clearing BubbleEvent keeps the caption field from being left while it is empty.
                pVal.BubbleEvent = false;
                Notification.StatusbarError(Translation.CaptionCantBeEmpty);
                return;
            }

            // A valid caption rebuilds the tree so the new text shows, reselecting the row that
            // was selected, or none if no row was.
            MenuListItem row = GetCurrentMenuItemRow();
            FillMenulist(row?.Index);
        }

        private void ChooseIconPath()
        {
            string path = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.ImageFilesFilter);

            // A null path means the dialog was cancelled; otherwise the file path is stored on the
            // current line and the form switches to update.
            if (path != null)
            {
                DbdsLines.SetValue("U_BOY_ICON", path);
                SwitchToUpdate();
            }
        }

        /// <returns>True if is valid, false if it's invalid</returns>
        private bool ValidateConfiguration(bool isFormModeAdd)
        {
            // Every problem is collected instead of stopping at the first, and all are shown
            // together at the end.
            var validationResult = new ValidationResult();

            string formType = DbdsHeader.GetValueAsString("U_BOY_FORMTYPE");
            // Counts stored configurations for this form type; in Add mode any existing one is
            // reported, so a second configuration for the same form type cannot be added.
            int numberOfConfigurations = ConfigurationController.GetNumberOfConfigurations(formType);
            int numberOfMenuItems = GridMenuList.Rows.Count;

            if (string.IsNullOrEmpty(formType))
            {
                validationResult.Add(new ValidationResultEntry(Translation.MissingFormtype));
            }

            if (numberOfConfigurations > 0 & isFormModeAdd) //Only add
            {
                validationResult.Add(new ValidationResultEntry(string.Format(Translation.ConfigurationForFormtype0Alreadyexist, formType)));
            }

            // The grid count already leaves out lines queued for deletion, so a record whose lines
            // are all queued fails this check.
            if (numberOfMenuItems == 0)
            {
                validationResult.Add(new ValidationResultEntry(Translation.YouNeedAtLeastOneMenuitem));
            }

            // Validation skips datasource lines queued for deletion, so the checks agree with the
            // grid count above, which also excludes them.
            for (int i = 0; i < DbdsLines.Size; i++)
            {
                if (_guidsToDelete.Contains(DbdsLines.GetValueAsString("U_BOY_GUID", i)))
                {
                    continue;
                }

                // Each remaining line is checked by its function type, 1 for simple and 2 for
                // conditional, the values the function-type combo stores.
                var functionType = DbdsLines.GetValueAsInteger("U_BOY_FUNCTIONTYPE", i);
                string caption = DbdsLines.GetValueAsString("U_BOY_CAPTION", i);

                if (functionType == Panelevel.Simple)
                {
                    string functionToExecute = DbdsLines.GetValueAsString("U_BOY_FUNCTOEXE", i);
                    string uf = DbdsLines.GetValueAsString("U_BOY_UNIFUNC", i);

                    // "036" is the key GetFunctions labels as universal function; choosing it
                    // without a function code is reported under the line's caption.
                    if (functionToExecute == "036" && string.IsNullOrEmpty(uf))
                    {
                        validationResult.Add(new ValidationResultEntry(string.Format(Translation.MissingUfFor, caption)));
                    }
                }
                else if (functionType == Panelevel.Conditional)
                {
                    string sql = DbdsLines.GetValueAsString("U_BOY_SQL", i);
                    string result = DbdsLines.GetValueAsString("U_BOY_RESULT", i);

                    // The results string is split on '#' into entries, then each entry on '|' into
                    // fields read by position: 0 condition result, 1 function key, 2 function
                    // code, the same order UpdateSqlCondionResult loads them in.
                    var resultNodes = _conditionResultConverter.ExtractSqlConditionResultsFromString(result, '#');

                    if (string.IsNullOrEmpty(sql))
                    {
                        validationResult.Add(new ValidationResultEntry(string.Format(Translation.MissingSqlStatementFor, caption)));
                    }

                    foreach (string resultNode in resultNodes)
                    {
                        var nodes = _conditionResultConverter.ExtractSqlConditionResultsFromString(resultNode, '|');
                        // An entry whose function key is "036" must carry a code, as in the simple
                        // case.
                        if (nodes[1] == "036" && string.IsNullOrEmpty(nodes[2]))
                        {
                            validationResult.Add(new ValidationResultEntry(string.Format(Translation.MissingUfFor, caption)));
                        }
                    }
                }
            }

            // Any entry shows all messages as one notification and returns false, so the caller
            // blocks the save.
            if (validationResult.HasEntries)
            {
                ValidationResultHelper.DisplaySimpleResult(ValidationResultHelper.DisplayType.Notification, validationResult);
                return false;
            }

            return true;
        }

        private void ConfirmRemove(B1MenuEvent pVal)
        {
            // A declined prompt cancels the removal menu.
            if (!Notification.Prompt(Translation.AreYouSureThatYouWantToRemoveThisRightClickConfiguration))
            {
                pVal.BubbleEvent = false;
            }
        }

        private void DesignForm()
        {
            // When the layout came from stored XML, the whole build below is skipped; otherwise
            // SaveToXML runs last, after every item is placed.
            if (LoadedFromXml())
            {
                return;
            }

            var staticTextFormType = StaticTexts.Add(StaticText.FormType, SboTranslation.Formtype, 100);
            var staticTextDescription = StaticTexts.Add(StaticText.Description, SboTranslation.Description, 100);
            var staticTextNummer = StaticTexts.Add(StaticText.Number, SboTranslation.Number, 185);
            var staticTextCategory = StaticTexts.Add(StaticText.Category, SboTranslation.Category, 185);
            var staticTextUsersEmptyAll = StaticTexts.Add(StaticText.HeaderUsers, SboTranslation.UsersEmptyAll, 185);
            // Header fields bind to the header table; line fields further down bind to the line
            // table, whose current record is set through DbdsLines.Offset.
            var editTextFormType = EditTexts.Add(EditText.FormType, SboTranslation.Formtype, "@BOY_I7_RCMCHEAD", "U_BOY_FORMTYPE", 200);
            var editTextDescription = EditTexts.Add(EditText.Description, SboTranslation.Description, "@BOY_I7_RCMCHEAD", "U_BOY_DESC", 200);
            var editTextNummer = EditTexts.Add(EditText.Number, SboTranslation.Number, "@BOY_I7_RCMCHEAD", "DocNum", 300);
            var editTextUsersEmptyAll = EditTexts.Add(EditText.HeaderUsers, SboTranslation.UsersEmptyAll, "@BOY_I7_RCMCHEAD", "U_BOY_USERS", 283);
            var comboBoxCategory = ComboBoxes.Add(ComboBox.Category, true, "@BOY_I7_RCMCHEAD", "U_BOY_CAT", 300);
            var buttonUsers = Buttons.Add(Button.HeaderUsers, "...", 15, 14);

            // Header include/exclude
            var optionButtonIncludeHeader = OptionBtns.Add(RadioButton.HeaderIncludeUsers, SboTranslation.IncludeUsers, "@BOY_I7_RCMCHEAD", "U_BOY_IEUSERS", string.Empty);
            // The exclude button is grouped with the include button and both write U_BOY_IEUSERS;
            // below, include stores 0 and exclude stores 1.
            var optionButtonExcludeHeader = OptionBtns.Add(RadioButton.HeaderExcludeUsers, SboTranslation.ExcludeUsers, "@BOY_I7_RCMCHEAD", "U_BOY_IEUSERS", RadioButton.HeaderIncludeUsers);
            optionButtonExcludeHeader.Width = 85;

            staticTextFormType.Move(5, 5);
            PlaceItems(2, true, staticTextFormType, editTextFormType, staticTextDescription, editTextDescription);
            staticTextNummer.PlaceRightTo(editTextFormType, 16);
            PlaceItems(2, true, staticTextNummer, editTextNummer, staticTextCategory, comboBoxCategory, staticTextUsersEmptyAll, editTextUsersEmptyAll);

            buttonUsers.PlaceRightTo(editTextUsersEmptyAll, 2);
            optionButtonIncludeHeader.PlaceBelow(editTextUsersEmptyAll);
            optionButtonExcludeHeader.PlaceRightTo(optionButtonIncludeHeader);
            optionButtonIncludeHeader.ValOn = 0.ToString();
            optionButtonIncludeHeader.ValOff = "X";
            optionButtonExcludeHeader.ValOn = 1.ToString();
            optionButtonExcludeHeader.ValOff = "X";
            // The common-SQL combo binds to this user data source instead of a table field, so the
            // chosen template number is not saved with the line.
            UserDatasources.Add(UserDataSource.CommonSql, BoDataType.dt_LONG_NUMBER);

            var rectangleSettingBorder = Rectangles.Add(Rectangle.settingBorder, 510, 265);

            // Both choose-from-lists point at the same object; one serves the simple line's code
            // field, the other the results grid column.
            ChooseFromLists.Add(ChooseFromList.ConditionalUniversalFunction, "BOY_41_FUNCTIONS", false);
            ChooseFromLists.Add(ChooseFromList.SimpleUniversalFunction, "BOY_41_FUNCTIONS", false);

            var staticTextSelectedMenu = StaticTexts.Add(StaticText.SelectedMenuSettings, Translation.SelectedMenuSettings, 150);
            staticTextSelectedMenu.TextStyle = BoTextStyle.ts_BOLD;
            var staticTextStructure = StaticTexts.Add(StaticText.RightClickMenuStructure, Translation.RightclickMenuStructure, 200);
            staticTextStructure.TextStyle = BoTextStyle.ts_BOLD;

            var staticTextCaption = StaticTexts.Add(StaticText.Caption, Translation.Caption, 100);
            var staticTextIcon = StaticTexts.Add(StaticText.Icon, Translation.Icon, 30);
            var staticTextFunctionType = StaticTexts.Add(StaticText.FunctionType, Translation.FunctionType, 100);
            var staticMenuUsersEmptyAll = StaticTexts.Add(StaticText.MenuUsers, SboTranslation.UsersEmptyAll, 100);
            // Items added to pane 1 appear only for simple lines and items in pane 2 only for
            // conditional lines, switched through PaneLevel.
            var staticTextFunctionToExecute = StaticTexts.AddToPane(1, StaticText.FunctionToExecute, Translation.FunctionToExecute, 100);
            var staticTextSqlStructure = StaticTexts.AddToPane(2, StaticText.SqlStructure, Shared.LRF.Translation.CommonSqlStructures, 120);
            var staticTextUfCode = StaticTexts.AddToPane(1, StaticText.UniversalFunction, Translation.UfCode, 50);
            // Fixed hint text listing the placeholder keywords, shown in red under the SQL field.
            var itemSpecificKeywordsInformationLabel = StaticTexts.AddToPane(2, StaticText.ItemSpecificKeywordsInformationLabel, "Use $[CURRENT_ITEM], $[CURRENT_COLUMN] and $[CURRENT_ROW] to make a menu, item specific", 495);
            itemSpecificKeywordsInformationLabel.ForeColorEx = System.Drawing.Color.Red;

            var editTextCaption = EditTexts.Add(EditText.Caption, Translation.Caption, "@BOY_I7_RCMCLINE", "U_BOY_CAPTION", 170);
            var editTextIcon = EditTexts.Add(EditText.Icon, Translation.Icon, "@BOY_I7_RCMCLINE", "U_BOY_ICON", 138);
            var editTextUsers = EditTexts.Add(EditText.MenuUsers, SboTranslation.UsersEmptyAll, "@BOY_I7_RCMCLINE", "U_BOY_USERS", 153);
            var editTextFunctionToExecute = EditTexts.AddToPane(1, EditText.UniversalFunction, SboTranslation.UniversalFunction, "@BOY_I7_RCMCLINE", "U_BOY_UNIFUNC", 109);
            editTextFunctionToExecute.SetChooseFromList(ChooseFromList.SimpleUniversalFunction, "Code");
            // The SQL text area is bound to U_BOY_SQL; it is moved off screen further down, and
            // the SQL editor control is shown and edited in its place.
            var editTextSqlStructure = EditTexts.AddTextAreaToPane(2, EditText.AdvancedSql, Translation.SqlStatement, "@BOY_I7_RCMCLINE", "U_BOY_SQL", 495, 113, true);
            var linkedButton = LinkedButtons.AddToPane(1, LinkedButton.SimpleUniversalFunction, EditText.UniversalFunction, BoLinkedObject.lf_None);

            var comboBoxFunctionType = ComboBoxes.Add(ComboBox.FunctionType, true, "@BOY_I7_RCMCLINE", "U_BOY_FUNCTIONTYPE", 170);
            var comboBoxFunctionToExecute = ComboBoxes.AddToPane(1, ComboBox.FunctionToExecute, true, "@BOY_I7_RCMCLINE", "U_BOY_FUNCTOEXE", 170);
            var comboBoxCommonSql = ComboBoxes.AddToPane(2, ComboBox.CommonSql, true, UserDataSource.CommonSql, 100);

            var checkboxAdd = CheckBoxes.Add(CheckBox.Add, Translation.AddMode, "@BOY_I7_RCMCLINE", "U_BOY_ADD");
            var checkboxOk = CheckBoxes.Add(CheckBox.Ok, Translation.OkMode, "@BOY_I7_RCMCLINE", "U_BOY_OK");
            var checkboxFind = CheckBoxes.Add(CheckBox.Find, Translation.FindMode, "@BOY_I7_RCMCLINE", "U_BOY_FIND");

            // Tree columns: display text, the GUID linking a row to its line, Level 0 to 2, Index
            // as row position, the Active flag and a note; FormatMenuList hides the GUID, Level
            // and Index.
            var dataTableMenuList = DataTables.Add(DataTable.MenuList.Uid);
            dataTableMenuList.Columns.Add(DataTable.MenuList.Columns.Display, BoFieldsType.ft_AlphaNumeric, 100);
            dataTableMenuList.Columns.Add(DataTable.MenuList.Columns.Guid, BoFieldsType.ft_AlphaNumeric, 50);
            dataTableMenuList.Columns.Add(DataTable.MenuList.Columns.Level, BoFieldsType.ft_Integer, 254);
            dataTableMenuList.Columns.Add(DataTable.MenuList.Columns.Index, BoFieldsType.ft_Integer, 254);
            dataTableMenuList.Columns.Add(DataTable.MenuList.Columns.Active, BoFieldsType.ft_AlphaNumeric, 1);
            dataTableMenuList.Columns.Add(DataTable.MenuList.Columns.Note, BoFieldsType.ft_AlphaNumeric, 100);

            // Each results row holds a condition result, a function key and a function code, the
            // three fields of one U_BOY_RESULT entry.
            var dataTableSqlConditionResult = DataTables.Add(DataTable.SqlConditionalResult.Uid);
            dataTableSqlConditionResult.Columns.Add(DataTable.SqlConditionalResult.Columns.Conditionresult, BoFieldsType.ft_AlphaNumeric, 50);
            dataTableSqlConditionResult.Columns.Add(DataTable.SqlConditionalResult.Columns.FunctionToExecute, BoFieldsType.ft_AlphaNumeric, 50);
            dataTableSqlConditionResult.Columns.Add(DataTable.SqlConditionalResult.Columns.UniversalFunction, BoFieldsType.ft_AlphaNumeric, 50);

            var gridCaptions = Grids.Add(Grid.MenuList, dataTableMenuList, 316, 350, BoMatrixSelect.ms_Auto);
            var sqlConditionTreeGrid = Grids.AddToPane(2, Grid.GridConditionResults, dataTableSqlConditionResult, 0, 415, 100, BoMatrixSelect.ms_Auto);

            // The image buttons load their bitmaps from the add-on resource folder while the
            // layout is built.
            var btnAdd = Buttons.AddImageBtn(Button.Add, Addon.AddonData.GetAddonResourceFolder() + @"\add.bmp", 20, 20);
            var btnRemove = Buttons.AddImageBtn(Button.Remove, Addon.AddonData.GetAddonResourceFolder() + @"\remove.bmp", 20, 20);
            var upButton = Buttons.AddImageBtn(Button.Up, Addon.AddonData.GetAddonResourceFolder() + @"\up.bmp", 20, 20);
            var downButton = Buttons.AddImageBtn(Button.Down, Addon.AddonData.GetAddonResourceFolder() + @"\down.bmp", 20, 20);
            var indentButton = Buttons.AddImageBtn(Button.Indent, Addon.AddonData.GetAddonResourceFolder() + @"\right.bmp", 20, 20);
            var outdentButton = Buttons.AddImageBtn(Button.Outdent, Addon.AddonData.GetAddonResourceFolder() + @"\left.bmp", 20, 20);
            var buttonIcon = Buttons.Add(Button.Icon, "...", 15, 14);
            var buttonUsersLine = Buttons.Add(Button.MenuUsers, "...", 15, 14);
            var btnAddSqlLine = Buttons.AddToPane(2, Button.AddLine, Translation.AddLine);
            var btnRemoveSqlLine = Buttons.AddToPane(2, Button.RemoveLine, Translation.RemoveLine);

            //Menu Include/exclude users
            var optionButtonIncludeMenu = OptionBtns.Add(RadioButton.MenuIncludeUsers, SboTranslation.IncludeUsers, "@BOY_I7_RCMCLINE", "U_BOY_IEUSERS", string.Empty);
            var optionButtonExcludeMenu = OptionBtns.Add(RadioButton.MenuExcludeUsers, SboTranslation.ExcludeUsers, "@BOY_I7_RCMCLINE", "U_BOY_IEUSERS", RadioButton.MenuIncludeUsers);
            optionButtonExcludeMenu.Width = 85;

            // Right placements
            staticTextStructure.PlaceBelow(staticTextDescription, 14);
            gridCaptions.PlaceBelow(staticTextStructure);
            btnAdd.PlaceBelow(gridCaptions, 5);
            btnAdd.Move(77, 0);
            btnRemove.PlaceRightTo(btnAdd, 5);
            upButton.PlaceRightTo(btnRemove, 5);
            downButton.PlaceRightTo(upButton, 5);
            outdentButton.PlaceRightTo(downButton, 5);
            indentButton.PlaceRightTo(outdentButton, 5);

            //Left placements
            staticTextSelectedMenu.PlaceRightTo(gridCaptions);
            staticTextCaption.PlaceBelow(staticTextSelectedMenu);
            editTextCaption.PlaceRightTo(staticTextCaption);
            staticTextCaption.LinkTo(editTextCaption);
            staticMenuUsersEmptyAll.PlaceBelow(staticTextCaption);
            editTextUsers.PlaceRightTo(staticMenuUsersEmptyAll);
            staticMenuUsersEmptyAll.LinkTo(editTextUsers);
            optionButtonIncludeMenu.PlaceBelow(editTextUsers);
            optionButtonExcludeMenu.PlaceRightTo(optionButtonIncludeMenu, 5);
            staticTextFunctionType.PlaceBelow(staticMenuUsersEmptyAll, optionButtonIncludeMenu.Height + 2);
            comboBoxFunctionType.PlaceRightTo(staticTextFunctionType);
            staticTextFunctionType.LinkTo(comboBoxFunctionType);
            rectangleSettingBorder.PlaceBelow(staticTextFunctionType);
            rectangleSettingBorder.Move(0, 2);
            staticTextIcon.PlaceRightTo(editTextCaption);
            editTextIcon.PlaceRightTo(staticTextIcon);
            staticTextIcon.LinkTo(editTextIcon);
            buttonIcon.PlaceRightTo(editTextIcon, 2);
            checkboxOk.PlaceBelow(staticTextIcon);
            checkboxAdd.PlaceBelow(checkboxOk);
            checkboxFind.PlaceBelow(checkboxAdd);
            buttonUsersLine.PlaceRightTo(editTextUsers, 2);

            //Pane 1 placements
            staticTextFunctionToExecute.PlaceBelow(staticTextFunctionType, 20);
            staticTextFunctionToExecute.Move(5, 0);
            comboBoxFunctionToExecute.PlaceRightTo(staticTextFunctionToExecute);
            staticTextFunctionToExecute.LinkTo(comboBoxFunctionToExecute);
            staticTextUfCode.PlaceRightTo(comboBoxFunctionToExecute);
            linkedButton.PlaceRightTo(staticTextUfCode);
            editTextFunctionToExecute.PlaceRightTo(linkedButton, 2);
            staticTextUfCode.LinkTo(editTextFunctionToExecute);
            linkedButton.Move(0, 2);

            //Pane 2 placements
            editTextSqlStructure.PlaceBelow(staticTextFunctionType, 35);
            editTextSqlStructure.Move(5, 0);
            comboBoxCommonSql.PlaceAboveEx(editTextSqlStructure);
            comboBoxCommonSql.Move(editTextSqlStructure.Width - comboBoxCommonSql.Width, 0);
            staticTextSqlStructure.PlaceLeftTo(comboBoxCommonSql);
            staticTextSqlStructure.LinkTo(comboBoxCommonSql);
            itemSpecificKeywordsInformationLabel.PlaceBelow(editTextSqlStructure, 3);

            sqlConditionTreeGrid.PlaceBelow(itemSpecificKeywordsInformationLabel);

            // Moved off screen only after its position was used to place the label and grid below
            // it.
            editTextSqlStructure.MoveOffScreen();

            // The Add Line and Remove Line buttons are placed next to the results grid.
            sqlConditionTreeGrid.PlaceRelatedButtons(btnAddSqlLine, btnRemoveSqlLine);

            optionButtonIncludeMenu.ValOn = 0.ToString();
            optionButtonIncludeMenu.ValOff = "X";
            optionButtonExcludeMenu.ValOn = 1.ToString();
            optionButtonExcludeMenu.ValOff = "X";

            var buttonExport = Buttons.AddBottomRight(Button.Export, SboTranslation.Export);
            var buttonImport = Buttons.Add(Button.Import, SboTranslation.Import);
            var activeCheckBox = CheckBoxes.Add(CheckBox.Active, SboTranslation.Active, "@BOY_I7_RCMCHEAD", "U_BOY_ACTIVE", 75);
            var okButton = Buttons.AddOk();
            var cancelButton = Buttons.AddCancel();

            activeCheckBox.PlaceAboveEx(okButton);

            buttonImport.PlaceLeftTo(buttonExport);

            // Tab order runs through the header fields, then the line fields, ending with the
            // hidden SQL text area.
            SetTabOrder(editTextFormType, editTextDescription, editTextNummer, comboBoxCategory, editTextUsersEmptyAll, editTextCaption, editTextIcon, editTextUsers, comboBoxFunctionType, comboBoxFunctionToExecute, editTextFunctionToExecute, comboBoxCommonSql, editTextSqlStructure);

            // Record browsing is keyed on the number field.
            BrowseBy = EditText.Number;

            AddSupportForHebrewLanguage();

            SaveToXML();
        }

        private void RemoveLine()
        {
            // Without a selected results row, the index is -1 and nothing changes.
            var rowIndex = GetCurrentSqlConditionResultRowIndex();
            if(rowIndex != -1)
            {
                DataTableSqlConditionalResult.Rows.Remove(rowIndex);
                DbdsLines.SetValue("U_BOY_RESULT", ConvertSqlConditionResultsToString());

                // Row headers are renumbered after a removal so they stay 1-based and contiguous.
                UpdateGridRowNumbers();

                SwitchToUpdate();
            }
        }

        private void MenuDown()
        {
            // No selected menu row means there is nothing to move.
            MenuListItem current = GetCurrentMenuItemRow();

            if (current == null)
            {
                return;
            }

            //Is trying to move menu but header level
            if (current.Index == GridMenuList.Rows.Count - 1)
            {
                return;
            }

            // The next row at the same level without crossing a shallower row; none means the item
            // is already last under its parent, and the user is told.
            MenuListItem siblingBelow = GetSiblingBelow(current);

            if (siblingBelow == null)
            {
                Notification.StatusbarError(Translation.MenuCantBeMovedDown);
                return;
            }

            //Current
            int index = current.Index;

            //Sibling below
            SetNewIndex(siblingBelow, index);
            index += 1;

            // Worked case: item at 1 with a child at 2, next sibling at 3 with a child at 4. The
            // sibling takes 1 and its child 2, then the item takes 3 and its child 4. Each subtree
            // is read before its rows are rewritten, and SetNewIndex changes only the Index
            // column, so GetChildren still sees the old layout.
            List<MenuListItem> siblingBelowChildren = GetChildren(siblingBelow);

            foreach (MenuListItem siblingChildRow in siblingBelowChildren)
            {
                SetNewIndex(siblingChildRow, index);
                index += 1;
            }

            //Current
            SetNewIndex(current, index);
            index += 1;

            foreach (MenuListItem childRow in GetChildren(current))
            {
                SetNewIndex(childRow, index);
                index += 1;
            }

            // Copies the rewritten Index values into each line's U_BOY_POS by GUID, since
            // FillMenulist orders lines by that stored position.
            SyncPositionToDbdsLines();

            // current.Index still holds the old row, so the moved item's new row is its old row
            // plus the sibling's subtree size plus one; in the case above, 1 + 1 + 1 = 3.
            FillMenulist(current.Index + siblingBelowChildren.Count + 1);

            SwitchToUpdate();
        }

        private void MenuUp()
        {
            MenuListItem current = GetCurrentMenuItemRow();

            if (current == null)
            {
                return;
            }

            //Is trying to move menu but is header level
            if (current.Index == 0)
            {
                return;
            }

            // The nearest same-level row above without crossing the parent; none means the item is
            // already first under its parent.
            MenuListItem siblingAbove = GetSiblingAbove(current);

            if (siblingAbove == null)
            {
                Notification.StatusbarError(Translation.MenuCantBeMovedUp);
                return;
            }

            //Current
            int index = siblingAbove.Index;

            // The item and its subtree take the sibling's starting row, then the sibling and its
            // subtree follow. For a sibling at 1 with a child at 2 and the item at 3 with a child
            // at 4, the item gets 1, its child 2, the sibling 3 and the sibling's child 4.
            SetNewIndex(current, index);
            index += 1;

            foreach (MenuListItem childRow in GetChildren(current))
            {
                SetNewIndex(childRow, index);
                index += 1;
            }

            //Sibling above
            SetNewIndex(siblingAbove, index);
            index += 1;

            foreach (MenuListItem siblingChildRow in GetChildren(siblingAbove))
            {
                SetNewIndex(siblingChildRow, index);
                index += 1;
            }

            SyncPositionToDbdsLines();

            // The moved item now sits at the sibling's old row, which is selected again.
            FillMenulist(siblingAbove.Index);

            SwitchToUpdate();
        }

        private void Outdent()
        {
            MenuListItem current = GetCurrentMenuItemRow();

            if (current == null)
            {
                return;
            }

            // Level-0 items have no parent to move out of.
            if (current.Level == 0)
            {
                Notification.StatusbarError(Translation.menuIsAtTopLevelAndCantOutdentFurther);
                return;
            }

            if (current.Index == 0)
            {
                Notification.StatusbarError(Translation.TheTopMenuCantbeOutdented);
                return;
            }

            // A parent exists here, because the item is below row 0 at level 1 or 2 and the tree
            // layout puts its parent somewhere above it.
            MenuListItem currentMenuParent = GetParent(current);

            // The item becomes a sibling of its parent: under the grandparent, or at top level
            // with an empty parent when the parent is at level 0. The write goes to the line at
            // the current Offset, which is the selected item's line.
            if (currentMenuParent.Level == 0)
            {
                DbdsLines.SetValue("U_BOY_PARENT", string.Empty);
            }
            else
            {
                MenuListItem parentsParent = GetParent(currentMenuParent);
                DbdsLines.SetValue("U_BOY_PARENT", parentsParent.Guid);
            }

            int index = current.Index;
            // Later siblings at the item's level, each followed by its subtree, are moved ahead of
            // the item, so that the stored positions match the rows of the rebuilt tree once the
            // item leaves its parent.
            List<MenuListItem> siblings = GetSiblings(current);

            // With no later siblings, the row order stays as it is, so only the tree is rebuilt.
            if (siblings.Count == 0)
            {
                FillMenulist(index);
                SwitchToUpdate();
                return;
            }

            // Worked case: item at 2 (level 1) with a child at 3, one later sibling at 4. The
            // sibling takes 2, the item 3 and its child 4; the line further down then gives 5 - 1
            // - 1 = 3, the item's new row.
            foreach (MenuListItem siblingRow in siblings)
            {
                SetNewIndex(siblingRow, index);
                index += 1;

                foreach (MenuListItem siblingChildRow in GetChildren(siblingRow))
                {
                    SetNewIndex(siblingChildRow, index);
                    index += 1;
                }
            }

            SetNewIndex(current, index);
            index += 1;

            List<MenuListItem> childrens = GetChildren(current);

            foreach (MenuListItem childRow in childrens)
            {
                SetNewIndex(childRow, index);
                index += 1;
            }

            index = index - childrens.Count - 1; //Select our current row again after the layout update

            SyncPositionToDbdsLines();
            FillMenulist(index);
            SwitchToUpdate();
        }

        private void Indent()
        {
            MenuListItem current = GetCurrentMenuItemRow();

            if (current == null)
            {
                return;
            }

            // Row 0 cannot be indented because no row above it can become its parent.
            if (current.Index == 0)
            {
                Notification.StatusbarError(Translation.TheTopMenuCantbeIndented);
                return;
            }

            // Level 2 is the deepest level FillMenulist shows.
            if (current.Level == 2)
            {
                Notification.StatusbarError(Translation.MenuIsOnMaxLevelAndCantIndentFurther);
                return;
            }

            // A subtree already reaching level 2 would go past that depth if indented.
            List<MenuListItem> currentChildrens = GetChildren(current);

            if (currentChildrens.Count > 0)
            {
                if (currentChildrens.Max(x => x.Level) == 2)
                {
                    Notification.StatusbarError(Translation.MenuHasChildrenOnMaxLevelAndCantIndentFurther);
                    return;
                }
            }

            // Picks the row to become the new parent. When the row just above is shallower, that
            // row is taken, and the level check below rejects it because it is already the item's
            // parent; otherwise the nearest earlier row at the same level is taken.
            MenuListItem menuAboveHeader = GetMenuListItemRow(current.Index - 1);
            MenuListItem menuAbove;

            if (menuAboveHeader.Level < current.Level)
            {
                menuAbove = menuAboveHeader;
            }
            else
            {
                menuAbove = GetRowAboveOnSameLevel(current);
            }

            if (menuAbove == null)
            {
                Notification.StatusbarError(Translation.NoSuitableHeaderMenuWasFoundCantIndentFurther);
                return;
            }

            // Only a same-level row passes, so the item becomes a child of its previous sibling.
            if (current.Level - menuAbove.Level >= 1)
            {
                Notification.StatusbarError(Translation.CantIndentBecauseMenuAboveIsNotOnSameLevel);
                return;
            }

            // Only the parent GUID changes and positions stay as they are, so the rebuilt tree
            // keeps the item on the same row and reselects it.
            DbdsLines.SetValue("U_BOY_PARENT", menuAbove.Guid);
            FillMenulist(current.Index);
            SwitchToUpdate();
        }

        private MenuListItem GetCurrentMenuItemRow()
        {
            // Takes the first selected row, or returns null when nothing is selected, which each
            // tree operation treats as nothing to do.
            var selectedRow = GridMenuList.Rows.SelectedRows.FirstOrDefault();
            if (selectedRow != null)
            {
                int rowIndex = selectedRow.GetDataTableRowIndex();
                return B1DataTable.ObjectGenerator<MenuListItem>.GetRecord(DataTableMenuList, rowIndex);
            }

            return null;
        }

        private int GetCurrentSqlConditionResultRowIndex()
        {
            int rowIndex = -1;
            // Returns the data-table index of the first selected results row, or -1 when none is
            // selected.
            var selectedRow = GridConditionResults.Rows.SelectedRows.FirstOrDefault();
            if (selectedRow != null)
            {
                rowIndex = selectedRow.GetDataTableRowIndex();
            }
            return rowIndex;
        }

        private MenuListItem GetMenuListItemRow(int index)
        {
            return B1DataTable.ObjectGenerator<MenuListItem>.GetRecord(DataTableMenuList, index);
        }

        private void SyncPositionToDbdsLines()
        {
            // Lines not in the grid, such as those queued for deletion, keep their old position.
            var menuListItems = B1DataTable.ObjectGenerator<MenuListItem>.GetRecords(DataTableMenuList);
            foreach (B1DBDatasourceRow line in DbdsLines.Rows)
            {
                var guid = line.GetValueAsString("U_BOY_GUID");
                var menuListItem = menuListItems.FirstOrDefault(x => x.Guid == guid);

                if (menuListItem != null)
                {
                    line.SetValue("U_BOY_POS", menuListItem.Index);
                }
            }
        }

        private void SetNewIndex(MenuListItem row, int index)
        {
            // Writes into the Index column of the data-table row numbered by the item's current
            // Index, so the item's Index is treated as its row number.
            DataTableMenuList.SetValue(DataTable.MenuList.Columns.Index, row.Index, index);
        }

        private void SetNewNote(MenuListItem row, string note)
        {
            DataTableMenuList.SetValue(DataTable.MenuList.Columns.Note, row.Index, note);
        }

        private MenuListItem GetRowAboveOnSameLevel(MenuListItem row)
        {
            // Scans upward across rows of any level and returns the nearest one at the same level,
            // or null if none exists.
            int rowIndex = row.Index;

            while (rowIndex > 0)
            {
                rowIndex--;
                var searchedRow = GetMenuListItemRow(rowIndex);

                if (searchedRow.Level == row.Level)
                {
                    return searchedRow;
                }
            }

            return null;
        }

        private MenuListItem GetParent(MenuListItem row)
        {
            // Nearest row above that is exactly one level shallower, which with FillMenulist's
            // layout is the direct parent; null for a level-0 item.
            int rowIndex = row.Index;

            while (rowIndex > 0)
            {
                rowIndex--;
                var searchedRow = GetMenuListItemRow(rowIndex);

                if (searchedRow.Level == row.Level - 1)
                {
                    return searchedRow;
                }
            }

            return null;
        }

        private List<MenuListItem> GetSiblings(MenuListItem row)
        {
            // Collects every later row at the same level until a shallower row ends the parent's
            // subtree; deeper rows are passed over.
            int rowIndex = row.Index;
            int totalRowsCount = GridMenuList.Rows.Count - 1;
            var siblings = new List<MenuListItem>();

            while (rowIndex < totalRowsCount)
            {
                rowIndex += 1;
                var searchedRow = GetMenuListItemRow(rowIndex);

                if (searchedRow.Level < row.Level)
                {
                    break;
                }

                if (searchedRow.Level == row.Level)
                {
                    siblings.Add(searchedRow);
                }
            }

            return siblings;
        }

        private MenuListItem GetSiblingAbove(MenuListItem row)
        {
            // Stops at the first same-level row or at a shallower row, which marks the parent;
            // null in the second case.
            int rowIndex = row.Index;
            MenuListItem sibling = null;

            while (rowIndex > 0)
            {
                rowIndex--;
                var searchedRow = GetMenuListItemRow(rowIndex);

                if (searchedRow.Level < row.Level)
                {
                    break;
                }

                if (searchedRow.Level == row.Level)
                {
                    sibling = searchedRow;
                    break;
                }
            }

            return sibling;
        }

        private MenuListItem GetSiblingBelow(MenuListItem row)
        {
            MenuListItem sibling = null;
            // Same search as GetSiblingAbove, but downward to the last grid row.
            int totalRowsCount = GridMenuList.Rows.Count - 1;

            int rowIndex = row.Index;

            while (rowIndex < totalRowsCount)
            {
                rowIndex += 1;
                var searchedRow = GetMenuListItemRow(rowIndex);

                if (searchedRow.Level < row.Level)
                {
                    break;
                }

                if (searchedRow.Level == row.Level)
                {
                    sibling = searchedRow;
                    break;
                }
            }

            return sibling;
        }

        private List<MenuListItem> GetChildren(MenuListItem row)
        {
            // Returns all descendants, not only direct children: every following row deeper than
            // the item, up to the first row at its level or shallower. For rows at levels 0, 1, 2,
            // 1, the first row gets the next three rows.
            var childrens = new List<MenuListItem>();
            int totalRowsCount = GridMenuList.Rows.Count - 1;

            int rowIndex = row.Index;

            while (rowIndex < totalRowsCount)
            {
                rowIndex += 1;
                var searchedRow = GetMenuListItemRow(rowIndex);

                if (searchedRow.Level <= row.Level)
                {
                    break;
                }

                childrens.Add(searchedRow);
            }

            return childrens;
        }

        private void UpdateAllRowsBelow(MenuListItem row, int startindex)
        {
            // Renumbers every row after the given one consecutively from startindex, closing the
            // gap left by rows about to be removed; removing row 2 of five gives rows 3 and 4 the
            // indices 2 and 3.
            int totalRowsCount = GridMenuList.Rows.Count - 1;
            int rowIndex = row.Index;

            while (rowIndex < totalRowsCount)
            {
                rowIndex += 1;
                var currentRow = GetMenuListItemRow(rowIndex);

                SetNewIndex(currentRow, startindex);
                startindex += 1;
            }
        }

        private void RemoveMenuItem()
        {
            using (Freeze())
            {
                // Freeze keeps the grid from redrawing at each removal step.
                MenuListItem current = GetCurrentMenuItemRow();
                if (current == null)
                {
                    return;
                }

                List<MenuListItem> children = GetChildren(current);

                if (children.Count > 0)
                {
                    // Button 1 removes only the item and lifts its direct children one level,
                    // button 3 removes it with all descendants, and button 2 does nothing.
                    var result = Notification.Prompt(Translation.AreYouSureYouWantToDeleteTheSelectedMenu, SboTranslation.Yes, SboTranslation.No, Translation.YesChildren);
                    if (result == MessageBoxButton.MessageBoxButton1)
                    {
                        RemoveMenu(current, children);
                    }
                    else if (result == MessageBoxButton.MessageBoxButton3)
                    {
                        RemoveMenuAndChildren(children, current);
                    }
                }
                else if (Notification.Prompt(Translation.DeleteSelectedMenu))
                {
                    RemoveMenu(current, children);
                }
            }
        }

        private void RemoveMenuAndChildren(List<MenuListItem> children, MenuListItem currentRow)
        {
            // children is non-empty here because the caller offers this path only when children
            // exist; rows after the last descendant are renumbered from the removed item's row.
            int index = currentRow.Index;
            UpdateAllRowsBelow(children.Last(), index);

            _guidsToDelete.Add(currentRow.Guid);
            DataTableMenuList.Rows.Remove(currentRow.Index);

            foreach (var child in children)
            {
                _guidsToDelete.Add(child.Guid);
                // The same index is removed each time because each removal shifts the next
                // descendant up into that row.
                DataTableMenuList.Rows.Remove(currentRow.Index);
            }

            SyncPositionToDbdsLines();

            // With rows left, the first row is selected; otherwise the empty tree is shown and the
            // detail panel hidden in OK and Add modes.
            if (GridMenuList.Rows.Count > 0)
            {
                FillMenulist(0);
            }
            else
            {
                FillMenulist();
                MassSetVisibility(BoAutoFormMode.afm_Ok | BoAutoFormMode.afm_Add, false, _itemsToMassShowHide);
            }

            SwitchToUpdate();
        }

        private void RemoveMenu(MenuListItem currentRow, List<MenuListItem> children)
        {
            // An item with no parent leaves an empty parent GUID, which turns its direct children
            // into top-level items.
            MenuListItem currentParent = GetParent(currentRow);
            string currentParentGuid = string.Empty;

            if (currentParent != null)
            {
                currentParentGuid = currentParent.Guid;
            }

            if (children.Count != 0)
            {
                foreach (MenuListItem child in children)
                {
                    // Only direct children are re-parented. Selecting each one moves
                    // DbdsLines.Offset, so the following SetValue writes to that child's line, and
                    // grandchildren keep their own parent.
                    MenuListItem childParent = GetParent(child);
                    if (childParent.Guid == currentRow.Guid)
                    {
                        SelectMenuItem(child.Index);
                        DbdsLines.SetValue("U_BOY_PARENT", currentParentGuid);
                    }
                }
            }

            // Rows after the removed item are renumbered from its row before it is removed; the
            // positions are then copied to the lines.
            UpdateAllRowsBelow(currentRow, currentRow.Index);

            // The line is only queued and stays in DbdsLines until the next add or update.
            _guidsToDelete.Add(currentRow.Guid);
            DataTableMenuList.Rows.Remove(currentRow.Index);

            SyncPositionToDbdsLines();
            if (GridMenuList.Rows.Count > 0)
            {
                FillMenulist(0);
            }
            else
            {
                FillMenulist();
                MassSetVisibility(BoAutoFormMode.afm_Ok | BoAutoFormMode.afm_Add, false, _itemsToMassShowHide);
            }

            SwitchToUpdate();
        }

        private void ResetData()
        {
            // Clears the tree grid and the deletion queue; the data source itself is left to the
            // menu action that called this.
            DataTableMenuList.Rows.Clear();
            _guidsToDelete.Clear();
        }

        private void SelectMenuItem(int rowIndex)
        {
            // An empty grid has no row to select.
            if (GridMenuList.Rows.Count == 0)
            {
                return;
            }

            GridMenuList.Rows.SelectedRows.Add(rowIndex);
            // The grid row is mapped to its data-table row before the GUID and Active flag are
            // read.
            int tableIndex = GridMenuList.GetDataTableRowIndex(rowIndex);

            string dataTableGuid = DataTableMenuList.GetValueAsString(DataTable.MenuList.Columns.Guid, tableIndex);
            bool dataTableActive = DataTableMenuList.GetValueAsBoolean(DataTable.MenuList.Columns.Active, tableIndex);

            // Finds the line with that GUID and makes it current; every later DbdsLines call
            // without a row index, and every item bound to the line table, now works on that line.
            // If no line matches, an error shows and the previous line stays current.
            int? temp = SetOffsetViaGuid(dataTableGuid);

            if (temp != null)
            {
                DbdsLines.Offset = temp.Value;
            }
            else
            {
                Notification.StatusbarError("Menu with GUID {0} not found. Please contact your SAP Partner", dataTableGuid);
                return;
            }

            // The stored function type picks the pane: 1 shows the simple controls, 2 the SQL
            // controls.
            PaneLevel = DbdsLines.GetValueAsInteger("U_BOY_FUNCTIONTYPE");
            // The grid's Active value is copied onto the line's U_BOY_ACTIVEMENU field.
            DbdsLines.SetValue("U_BOY_ACTIVEMENU", dataTableActive);

            using (Freeze())
            {
                ShowNotes(B1DataTable.ObjectGenerator<MenuListItem>.GetRecords(this));
            }

            // Last step: the results grid is reloaded from U_BOY_RESULT of the line that is now
            // current.
            UpdateSqlCondionResult();
        }

        private int? SetOffsetViaGuid(string guid)
        {
            // Returns the matching line's offset, or null when no line has that GUID.
            var line = DbdsLines.Rows.FirstOrDefault(x => x.GetValueAsString("U_BOY_GUID") == guid);

            return line?.Offset;
        }

        private void AddMenuItem()
        {
            // A new record is inserted unless there is exactly one line and its caption is empty;
            // that single blank line is reused for the new menu item.
            if (DbdsLines.Size == 0 || DbdsLines.Size != 1 || DbdsLines.Size == 1 && !string.IsNullOrEmpty(DbdsLines.GetValueAsString("U_BOY_CAPTION", 0)))
            {
                DbdsLines.InsertRecord();
            }

            // The item is appended as the last grid row: its position is the current row count and
            // it has no parent, so it appears at level 0.
            int newIndex = GridMenuList.Rows.Count;
            int offset = DbdsLines.Size - 1;

            // The default caption is the translated word followed by the line count, so the third
            // line gets 3; the GUID is 32 hex digits without hyphens (format N).
            string value = SboTranslation.Menuitem + " " + DbdsLines.Size;
            DbdsLines.SetValue("U_BOY_CAPTION", offset, value);

            string newGuid = Guid.NewGuid().ToString("N");
            DbdsLines.SetValue("U_BOY_GUID", offset, newGuid);

            DbdsLines.SetValue("U_BOY_POS", offset, newIndex);

            // In Add mode the detail panel was hidden until now, so it is shown for the new item.
            if (Mode == BoFormMode.fm_ADD_MODE)
            {
                MassSetVisibility(BoAutoFormMode.afm_Add, true, _itemsToMassShowHide);
            }

            // Rebuilding with the new row selected moves Offset to the new line.
            FillMenulist(newIndex);
            SwitchToUpdate();
        }

        private void FormatMenuList()
        {
            // Only the caption, Active and Note columns stay visible; caption and note are
            // read-only here, since the caption is edited in the detail field.
            var colDisplay = GridMenuList.EditTextColumns[DataTable.MenuList.Columns.Display];
            colDisplay.Editable = false;
            colDisplay.TitleObject.Caption = Translation.Menus;

            GridMenuList.EditTextColumns[DataTable.MenuList.Columns.Guid].Visible = false;
            GridMenuList.EditTextColumns[DataTable.MenuList.Columns.Level].Visible = false;
            GridMenuList.EditTextColumns[DataTable.MenuList.Columns.Index].Visible = false;
            GridMenuList.CheckBoxColumns[DataTable.MenuList.Columns.Active].TitleObject.Caption = SboTranslation.Active;

            var col = GridMenuList.EditTextColumns[DataTable.MenuList.Columns.Note];
            col.TitleObject.Caption = SboTranslation.Note;
            col.Editable = false;

            GridMenuList.AutoResizeColumns();
        }

        private void FormatSqlResultList()
        {
            // The function column shows descriptions from GetFunctions instead of keys; the
            // function-code column opens the conditional choose-from-list, and its link opens the
            // chosen function through EventItem.
            var columnToConvert = GridConditionResults.ComboBoxColumns[DataTable.SqlConditionalResult.Columns.FunctionToExecute];
            columnToConvert.TitleObject.Caption = Translation.FunctionToExecute;
            columnToConvert.ExpandType = BoExpandType.et_ValueDescription;
            columnToConvert.DisplayType = BoComboDisplayType.cdt_Description;
            columnToConvert.Width = 160;

            var col = GridConditionResults.EditTextColumns[DataTable.SqlConditionalResult.Columns.Conditionresult];
            col.TitleObject.Caption = Translation.ConditionResult;
            col.Width = 105;

            var columnUf = GridConditionResults.EditTextColumns[DataTable.SqlConditionalResult.Columns.UniversalFunction];
            columnUf.TitleObject.Caption = SboTranslation.UniversalFunction;
            columnUf.LinkedObjectType = "143";
            columnUf.SetChooseFromList(ChooseFromList.ConditionalUniversalFunction, "Code");
            columnUf.Width = 110;
        }

        /// <summary>
        /// Fills the menu list grid
        /// </summary>
        private void FillMenulist(int? rowToSelect = null)
        {
            // The grid is rebuilt from the line data source on each call, so it is only a view;
            // order and nesting come from stored position and parent GUID.
            DataTableMenuList.Rows.Clear();
            var allLines = B1DBDatasource.ObjectGenerator<MenuListItemSource>.GetRecords(DbdsLines);
            // Queued lines are dropped from the view, while the levels below are still worked out
            // against all lines.
            List<MenuListItemSource> allLinesButDeleted = allLines.Where(line => !_guidsToDelete.Contains(line.Guid)).ToList();
            var headersAndChildren = new List<MenuListItemSource>();

            // Lines are grouped by level and each group sorted by position. The tree is then
            // assembled with each level-0 line followed by its level-1 children, each of those
            // followed by its level-2 children. Lines at other levels, or whose parent is not in
            // the view, do not appear.
            var levelOneLines = allLinesButDeleted.Where(x => x.GetLevel(allLines) == 1).OrderBy(x => x.Position).ToList();
            var levelZeroLines = allLinesButDeleted.Where(x => x.GetLevel(allLines) == 0).OrderBy(x => x.Position).ToList();
            var levelTwoLines = allLinesButDeleted.Where(x => x.GetLevel(allLines) == 2).OrderBy(x => x.Position).ToList();

            foreach (var item in levelZeroLines)
            {
                headersAndChildren.Add(item);

                foreach (var itemHastChild in levelOneLines)
                {
                    if (itemHastChild.ParentGuid == item.Guid)
                    {
                        headersAndChildren.Add(itemHastChild);
                        headersAndChildren.AddRange(levelTwoLines.Where(l2 => l2.ParentGuid == itemHastChild.Guid));
                    }
                }
            }

            var list = new List<MenuListItem>();
            foreach (var line in headersAndChildren)
            {
                int level = line.GetLevel(headersAndChildren);
                // The indent is two dashes per level plus a space: level 0 gives just a space
                // before the caption, level 2 gives four dashes and a space.
                string padding = string.Empty.PadLeft(level * 2, '-') + " ";
                string display = padding + line.Caption;

                // The stored position goes into the Index column, which the move helpers treat as
                // the row number.
                list.Add(new MenuListItem(display, line.Guid, level, line.Position, line.Active));
            }

            using (Freeze())
            {
                // Appends the built items to the tree data table that was cleared at the start.
                B1DataTable.LoadData(this, list, false, B1DataTableLoadMethod.Append);

                // Selection happens after loading so SelectMenuItem can resolve the row's GUID.
                if (rowToSelect != null)
                {
                    SelectMenuItem(rowToSelect.Value);
                }

                ShowNotes(list);
            }
        }

        private void ShowNotes(List<MenuListItem> menuListItems)
        {
            // All notes are cleared first so notes from an earlier state do not remain.
            foreach (var menuListItem in menuListItems)
            {
                SetNewNote(menuListItem, ""); //Clear notes
            }

            foreach (var menuListItem in menuListItems)
            {
                // The children here are all descendants of the item, as GetChildren returns them.
                List<MenuListItem> children = GetChildren(menuListItem);

                // Active descendants of an inactive item get a note that they will not be shown.
                if (!menuListItem.Active)
                {
                    foreach (var child in children)
                    {
                        if (child.Active)
                        {
                            SetNewNote(child, Translation.MenuWillNotbeShownParentMenuIsInactive);
                        }
                    }
                }
                else if (menuListItem.Level == 0 && children.Count > 0)
                {
                    // For an active level-0 item with exactly one active descendant, a note about
                    // display in the header is set.
                    int activeChildren = children.Count(child => child.Active);
                    if (activeChildren == 1)
                    {
                        SetNewNote(children[0], Translation.MenuWillBeShownInHeaderMenuIsOnlyChildToLevel0Parent);
                    }
                }
            }
        }

        /// <summary>
        /// Choose function for a conditional result
        /// </summary>
        private void ChooseConditionalUniversalFunction(B1ItemEvent pVal)
        {
            // Takes the first selected code and writes it, with function key "036", into the grid
            // row; U_BOY_RESULT is rebuilt from the grid later, for example just before add or
            // update.
            string choosenUf = pVal.SelectedObjects.GetValueAsString("Code", 0);
            int row = GridConditionResults.GetDataTableRowIndex(pVal.Row);

            DataTableSqlConditionalResult.SetValue(DataTable.SqlConditionalResult.Columns.UniversalFunction, row, choosenUf);
            DataTableSqlConditionalResult.SetValue(DataTable.SqlConditionalResult.Columns.FunctionToExecute, row, "036");

            SwitchToUpdate();
        }

        /// <summary>
        /// Choose function for a normal / static uf function
        /// </summary>
        private void ChooseSimpleUniversalFunction(B1ItemEvent pVal)
        {
            // The code is stored on the current line and the function key is set to "036", the key
            // validation requires to carry a code.
            string choosenUf = pVal.SelectedObjects.GetValueAsString("Code", 0);

            DbdsLines.SetValue("U_BOY_UNIFUNC", choosenUf);
            DbdsLines.SetValue("U_BOY_FUNCTOEXE", "036");

            SwitchToUpdate();
        }

        private void AddLine()
        {
            using (Freeze())
            {
                // A new result row starts with no condition and function key "037", listed as do
                // nothing in GetFunctions.
                B1DataTable.LoadData(this, new List<SqlConditionResult> { new SqlConditionResult(String.Empty, "037", string.Empty) }, false, B1DataTableLoadMethod.Append);

                DbdsLines.SetValue("U_BOY_RESULT", ConvertSqlConditionResultsToString()); //Sync sql condition results. Needed to base and copy functions to work

                UpdateGridRowNumbers();
                SwitchToUpdate();
            }
        }

        private void UpdateGridRowNumbers()
        {
            // Row numbers are written only when the running client version supports row-header
            // titles; otherwise the headers are left as they are.
            if (SboVersion.IsRowHeadersTitleObjectSupported())
            {
                var rowHeaders = GridConditionResults.RowHeaders;
                foreach (var row in GridConditionResults.Rows)
                {
                    // Headers are 1-based, so grid row 0 shows 1.
                    rowHeaders.SetText(row.GridRowIndex, (row.GridRowIndex + 1).ToString());
                }
            }
        }

        private Dictionary<string, string> GetFunctionTypesAsValidValues()
        {
            // The keys are the Panelevel values as strings, "1" and "2", the numbers later read
            // back as the function type.
            return new Dictionary<string, string>
            {
                {Convert.ToInt32(Panelevel.Simple).ToString(), Translation.Simple},
                {Convert.ToInt32(Panelevel.Conditional).ToString(), Translation.Conditional}
            };
        }

        private void SelectCommonSql()
        {
            // The editor text is saved first so the emptiness check below sees what the user
            // typed.
            _sqlEditorUserControl.SendSqlBackToUdo();
            string sqlEditorElementText = EditTextAdvancedSql.ValueAsString;
            // A nonzero value means a template was picked. Existing SQL is replaced only after
            // confirmation, and a refusal resets the combo to SqlStructures.None.
            if (UserDatasourceCommonSql.ValueAsInteger != 0)
            {
                if (!string.IsNullOrEmpty(sqlEditorElementText))
                {
                    if (!Notification.Prompt(Translation.ReplaceCurrentSql))
                    {
                        UserDatasourceCommonSql.ValueAsInteger = Convert.ToInt32(SqlStructures.None);
                    }
                    else
                    {
                        SelectCommonSqlValue();
                    }
                }
                else
                {
                    SelectCommonSqlValue();
                }

                // The editor is refreshed from the field whether or not a template was written.
                _sqlEditorUserControl.SetSql(EditTextAdvancedSql.ValueAsString);
            }
        }

        private void SelectCommonSqlValue()
        {
            // HANA connections get their own template set.
            if (Addon.IsHanaConnection)
            {
                SelectCommonSqlValueHana();
                return;
            }

            // The non-HANA templates end with FOR BROWSE, and the angle-bracket parts are
            // placeholders to replace; any other value writes nothing.
            switch ((SqlStructures)UserDatasourceCommonSql.ValueAsInteger)
            {
                case SqlStructures.If:
                    EditTextAdvancedSql.ValueAsString = string.Format("IF(<Boolean_expression>){0}BEGIN{0}SELECT '<Action>' FOR BROWSE{0}END", Environment.NewLine);
                    break;
                case SqlStructures.IfElse:
                    EditTextAdvancedSql.ValueAsString = string.Format("IF(<Boolean_expression>){0}BEGIN{0}SELECT '<Action1>' FOR BROWSE{0}END{0}ELSE{0}BEGIN{0}SELECT '<Action2>' FOR BROWSE{0}END", Environment.NewLine);
                    break;
                case SqlStructures.CaseSimple:
                    EditTextAdvancedSql.ValueAsString = string.Format("SELECT CASE <FieldToTest>{0}WHEN <Value1> THEN '<Action1>'{0}WHEN <Value2> THEN '<Action2>'{0}WHEN <Value3> THEN '<Action3>'{0}END FOR BROWSE", Environment.NewLine);
                    break;
                case SqlStructures.CaseAdvanced:
                    EditTextAdvancedSql.ValueAsString = string.Format("SELECT CASE{0}WHEN <Boolean_expression> THEN '<Action1>'{0}WHEN <Boolean_expression> THEN '<Action2>'{0}WHEN <Boolean_expression> THEN '<Action3>'{0}END FOR BROWSE", Environment.NewLine);
                    break;
            }
        }

        private void UpdateSqlCondionResult()
        {
            using (Freeze())
            {
                var sqlConditionResults = new List<SqlConditionResult>();
                // Reads U_BOY_RESULT of the current line, so Offset must already point at the
                // selected line.
                string result = DbdsLines.GetValueAsString("U_BOY_RESULT");
                foreach (string resultNode in _conditionResultConverter.ExtractSqlConditionResultsFromString(result, '#'))
                {
                    var nodes = _conditionResultConverter.ExtractSqlConditionResultsFromString(resultNode, '|');
                    sqlConditionResults.Add(new SqlConditionResult(nodes[0], nodes[1], nodes[2]));
                }

                // Existing rows are cleared before loading so the previous line's results do not
                // mix in.
                DataTableSqlConditionalResult.Rows.Clear();

                B1DataTable.LoadData(this, sqlConditionResults, false, B1DataTableLoadMethod.Append);

                UpdateGridRowNumbers();
            }

        }

        private void SelectCommonSqlValueHana()
        {
            // Only the two CASE templates have HANA forms, ending in FROM DUMMY; the IF templates
            // write nothing here.
            switch ((SqlStructures)UserDatasourceCommonSql.ValueAsInteger)
            {
                case SqlStructures.CaseSimple:
                    EditTextAdvancedSql.ValueAsString = string.Format("SELECT CASE <FieldToTest>{0}WHEN <Value1> THEN '<Action1>'{0}WHEN <Value2> THEN '<Action2>'{0}WHEN <Value3> THEN '<Action3>'{0}END FROM DUMMY", Environment.NewLine);
                    break;
                case SqlStructures.CaseAdvanced:
                    EditTextAdvancedSql.ValueAsString = string.Format("SELECT CASE{0}WHEN <Boolean_expression> THEN '<Action1>'{0}WHEN <Boolean_expression> THEN '<Action2>'{0}WHEN <Boolean_expression> THEN '<Action3>'{0}END FROM DUMMY", Environment.NewLine);
                    break;
            }
        }

        private string ConvertSqlConditionResultsToString()
        {
            // Builds the string from the grid rows in display order, one converter entry per row;
            // the callers write the result to the current line.
            var sb = new StringBuilder(string.Empty);
            var rows = GridConditionResults.Rows;
            foreach (var row in rows)
            {
                string conditionResult = row.GetValueAsString(DataTable.SqlConditionalResult.Columns.Conditionresult);
                string selectedFunction = row.GetValueAsString(DataTable.SqlConditionalResult.Columns.FunctionToExecute);
                string uniqueFunctionCode = row.GetValueAsString(DataTable.SqlConditionalResult.Columns.UniversalFunction);
                sb.Append(_conditionResultConverter.CreateConditionResultStringEntry(conditionResult, selectedFunction, uniqueFunctionCode));
            }

            return sb.ToString();
        }

        private void SetFormTypeInformation()
        {
            using (Freeze())
            {
                // Reads the raw item value; an empty value leaves the description unchanged.
                string formTypeValue = Items[EditText.FormType].ItemValue;
                if (formTypeValue != string.Empty)
                {
                    var formTypeAndDescription = new TypeAndDescription(formTypeValue);
                    DbdsHeader.SetValue("U_BOY_DESC", formTypeAndDescription.Description);
                }
            }
        }

        private Dictionary<string, string> GetFunctions()
        {
            // Function keys as three-digit strings mapped to translated labels; the same list
            // fills the function combo and the results grid column, and "036" and "037" are the
            // keys the code above sets directly.
            return new Dictionary<string, string>
            {
                {"033", SboTranslation.Opportunity},
                {"043", SboTranslation.BlanketAgreement},

                {"001", SboTranslation.Quotation},

                {"002", SboTranslation.Order},

                {"003", Shared.LRF.Translation.DeliveryOrGoodsReceiptPo},

                {"012", SboTranslation.Return},

                {"044", SboTranslation.DownPayment},

                {"004", SboTranslation.Invoice},
                {"005", SboTranslation.CreditNote},
                {"041", SboTranslation.Activity},

                {"006", SboTranslation.IncomingPayment},
                {"007", SboTranslation.OutgoingPayment},
                {"039", SboTranslation.ServiceCall},
                {"009", Shared.LRF.Translation.PostingPeriods},
                {"011", SboTranslation.Reconciliation},
                {"018", SboTranslation.GoodsReceipt},
                {"019", SboTranslation.GoodsIssue},
                {"040", SboTranslation.InventoryTransfer},
                {"024", Shared.LRF.Translation.LastPricesReport},
                {"026", SboTranslation.SpecialPrices},
                {"027", SboTranslation.DiscountGroups},
                {"028", SboTranslation.Aging},

                {"036", SboTranslation.UniversalFunction},
                {"037", Shared.LRF.Translation.DoNothing}
            };
        }

        /// <summary>
        /// Switches to Find, enters the number and presses button 1 to run the search; the
        /// data-load handler rebuilds the tree, and row 0 is selected again if any rows were
        /// loaded.
        /// </summary>
        public void OpenExistingConfiguration(int number)
        {
            SwitchToFind();
            EditTextNumber.ValueAsInteger = number;
            Buttons["1"].Click();

            if (GridMenuList.Rows.Count > 0)
            {
                SelectMenuItem(0);
            }
        }

        internal void AddNewConfiguration(string formType)
        {
            EditTextFormType.ValueAsString = formType;
        }

        private B1EditText EditTextFormType
        {
            get { return EditTexts[EditText.FormType]; }
        }

        private B1DataTable DataTableMenuList
        {
            get { return DataTables[DataTable.MenuList.Uid]; }
        }

        private B1Grid GridMenuList
        {
            get { return Grids[Grid.MenuList]; }
        }

        private B1Grid GridConditionResults
        {
            get { return Grids[Grid.GridConditionResults]; }
        }

        private B1DataTable DataTableSqlConditionalResult
        {
            get { return DataTables[DataTable.SqlConditionalResult.Uid]; }
        }

        private B1EditText EditTextAdvancedSql
        {
            get { return EditTexts[EditText.AdvancedSql]; }
        }

        private B1UserDatasource UserDatasourceCommonSql
        {
            get { return UserDatasources[UserDataSource.CommonSql]; }
        }

        /// <summary>
        /// Line data source; each Get/SetValue on it without a row index works on the record at its
        /// current Offset, which SelectMenuItem sets.
        /// </summary>
        private B1DBDatasource DbdsLines
        {
            get
            {
                if (Mode == LogInstanceMode)
                {
                    return DBDatasources["@ABOY_I7_RCMCLINE"];
                }

                return DBDatasources["@BOY_I7_RCMCLINE"];
            }
        }

        /// <summary>
        /// Header data source, switched in the same way when the form is in log instance mode.
        /// </summary>
        private B1DBDatasource DbdsHeader
        {
            get
            {
                if (Mode == LogInstanceMode)
                {
                    return DBDatasources["@ABOY_I7_RCMCHEAD"];
                }

                return DBDatasources["@BOY_I7_RCMCHEAD"];
            }
        }

        private B1ComboBox ComboBoxCommonSql
        {
            get { return ComboBoxes[ComboBox.CommonSql]; }
        }

        /// <summary>
        /// Returns the function-to-execute combo, which SetupValidValues fills from GetFunctions.
        /// </summary>
        private B1ComboBox ComboBoxFunctionType
        {
            get { return ComboBoxes[ComboBox.FunctionToExecute]; }
        }

        /// <summary>
        /// Returns the function-type combo, which holds simple or conditional.
        /// </summary>
        private B1ComboBox ComboBoxFunctionSimpleConditional
        {
            get { return ComboBoxes[ComboBox.FunctionType]; }
        }

        private B1ComboBox ComboBoxCategory
        {
            get { return ComboBoxes[ComboBox.Category]; }
        }

        private B1EditText EditTextNumber
        {
            get { return EditTexts[EditText.Number]; }
        }

        private B1EditText EditTextFunctionToExecute
        {
            get { return EditTexts[EditText.UniversalFunction]; }
        }

        private B1EditText EditTextDescription
        {
            get { return EditTexts[EditText.Description]; }
        }

        private struct Button
        {
            public const string HeaderUsers = "BOY_B1";
            public const string Import = "BOY_B2";
            public const string Export = "BOY_B3";
            public const string Add = "BOY_B4";
            public const string Remove = "BOY_B5";
            public const string Up = "BOY_B6";
            public const string Down = "BOY_B7";
            public const string Indent = "BOY_B8";
            public const string Outdent = "BOY_B9";
            public const string Icon = "BOY_B10";
            public const string MenuUsers = "BOY_B11";
            public const string AddLine = "BOY_B12";
            public const string RemoveLine = "BOY_B13";
        }

        private struct CheckBox
        {
            public const string Active = "BOY_CH1";
            public const string Add = "BOY_CH2";
            public const string Ok = "BOY_CH3";
            public const string Find = "BOY_CH4";
        }

        private struct ChooseFromList
        {
            public const string SimpleUniversalFunction = "BOY_CFL1";
            public const string ConditionalUniversalFunction = "BOY_CFL2";
        }

        private struct ComboBox
        {
            public const string Category = "BOY_CB1";
            public const string FunctionType = "BOY_CB2";
            public const string FunctionToExecute = "BOY_CB3";
            public const string CommonSql = "BOY_CB4";
        }

        /// <summary>
        /// Data-table and column ids for the two tables DesignForm creates.
        /// </summary>
        public struct DataTable
        {
            public struct MenuList
            {
                public const string Uid = "BOY_D1";

                public struct Columns
                {
                    public const string Display = "BOY_D1A";
                    public const string Guid = "BOY_D1B";
                    public const string Level = "BOY_D1C";
                    public const string Index = "BOY_D1D";
                    public const string Active = "BOY_D1E";
                    public const string Note = "BOY_D1F";
                }
            }

            public struct SqlConditionalResult
            {
                public const string Uid = "BOY_D2";

                public struct Columns
                {
                    public const string Conditionresult = "BOY_D2B";
                    public const string FunctionToExecute = "BOY_D2C";
                    public const string UniversalFunction = "BOY_D2D";
                }
            }
        }

        private struct EditText
        {
            public const string FormType = "BOY_E1";
            public const string Description = "BOY_E2";
            public const string Number = "BOY_E3";
            public const string HeaderUsers = "BOY_E4";
            public const string Caption = "BOY_E5";
            public const string Icon = "BOY_E6";
            public const string MenuUsers = "BOY_E7";
            public const string UniversalFunction = "BOY_E8";
            public const string AdvancedSql = "BOY_E9";
        }

        private struct Grid
        {
            public const string MenuList = "BOY_G1";
            public const string GridConditionResults = "BOY_G2";
        }

        private struct LinkedButton
        {
            public const string SimpleUniversalFunction = "BOY_LB1";
        }

        /// <summary>
        /// Function-type values stored in U_BOY_FUNCTIONTYPE; they double as the pane numbers set
        /// through PaneLevel.
        /// </summary>
        public struct Panelevel
        {
            public const int Simple = 1;
            public const int Conditional = 2;
        }

        private struct RadioButton
        {
            public const string HeaderIncludeUsers = "BOY_RB1";
            public const string HeaderExcludeUsers = "BOY_RB2";
            public const string MenuIncludeUsers = "BOY_RB3";
            public const string MenuExcludeUsers = "BOY_RB4";
        }

        private struct Rectangle
        {
            public const string settingBorder = "BOY_R1";
        }

        private struct StaticText
        {
            public const string FormType = "BOY_S1";
            public const string Description = "BOY_S2";
            public const string Number = "BOY_S3";
            public const string Category = "BOY_S4";
            public const string HeaderUsers = "BOY_S5";
            public const string SelectedMenuSettings = "BOY_S6";
            public const string Caption = "BOY_S7";
            public const string Icon = "BOY_S8";
            public const string FunctionType = "BOY_S9";
            public const string MenuUsers = "BOY_S10";
            public const string FunctionToExecute = "BOY_S11";
            public const string SqlStructure = "BOY_S12";
            public const string UniversalFunction = "BOY_S13";
            public const string RightClickMenuStructure = "BOY_S14";
            public const string ItemSpecificKeywordsInformationLabel = "BOY_S15";
        }

        private struct UserDataSource
        {
            public const string CommonSql = "BOY_U1";
        }

        /// <summary>
        /// The base handling runs first, then the help topic is set for this form.
        /// </summary>
        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);
            e.TopicId = "RightClickMenuCreatorConfiguration";
        }
    }
}
