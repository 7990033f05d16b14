/*
 * Builds and drives the SAP Business One form that edits one validation configuration. The header
 * is stored in @BOY_40_CONFIG and holds a trigger (form type, item, column, row, menu, event, form
 * mode, event flags and key) and a condition of none, simple or SQL that names the function to
 * run. SQL condition lines are stored in @BOY_40_CONFIGLINES. The constructor lays the form out,
 * or loads it from XML, and places an SQL editor control over a hidden text field. OpenForm then
 * fills the combos and either loads a record or prefills fields. The SQL is copied from U_BOY_ASQL
 * into the editor on load and written back before saving or exporting.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared;
using Shared.Control;
using Shared.UserControls;
using UniversalFunctions.Control;
using UniversalFunctions.View;
using ValidationSystem.Control;
using ValidationSystem.LRF;
using ValidationSystem.Model;
using SAPbouiCOM;
using HanaHelpConverterForm = Shared.View.HanaHelpConverterForm;
using ImportExportController = ValidationSystem.Control.ImportExportController;
using ConfigurationController = ValidationSystem.Control.ConfigurationController;

namespace ValidationSystem.View
{
    /// <summary>
    /// The branches in EventItem test only event types that appear in this list: choose-from-list,
    /// lost focus, click, combo select, item pressed and matrix link pressed. When adding a branch
    /// for another kind of item event, add its event type here as well so the list and the branches
    /// keep matching.
    /// </summary>
    [B1Form("BOY_40_CONFIG", new[] { B1EventTypes.et_CHOOSE_FROM_LIST, B1EventTypes.et_LOST_FOCUS, B1EventTypes.et_MATRIX_LINK_PRESSED, B1EventTypes.et_FORM_DATA_LOAD, B1EventTypes.et_FORM_DATA_ADD, B1EventTypes.et_FORM_DATA_DELETE, B1EventTypes.et_FORM_DATA_UPDATE, B1EventTypes.et_FORM_RESIZE, B1EventTypes.et_CLICK, B1EventTypes.et_COMBO_SELECT, B1EventTypes.et_ITEM_PRESSED, B1EventTypes.et_KEY_DOWN })]
    public class ValidationConfigForm : ModuleFormAdapterEx
    {
        // Must equal the string in the B1Form attribute above. EventFormData compares
        // pVal.FormTypeEx with it. The auto-number, focus, column-select and user-selection
        // helpers receive it to know which form they act on.
        public const string FormType = "BOY_40_CONFIG";

        // Value added as the last entry of the form type, menu UID and key combos. The Select*
        // methods treat it as a request to type a value by hand: they show a tip and focus the
        // edit text instead of copying the value. It has to differ from every real key in those
        // dictionaries, because Dictionary.Add throws on a duplicate key.
        private const string KeyOther = "XX";

        // Embedded SQL editor that takes the place of the hidden text area bound to U_BOY_ASQL,
        // and it keeps its own copy of the text. SendSqlToUserControl copies the SQL into it when
        // a record loads. SendSqlBackToUdo writes it back before add, update and export. Skipping
        // either step lets the editor and the saved field drift apart.
        private readonly SqlEditorUserControl _sqlEditorUserControlSqlReport;

        // The base call fixes the window at 900 by 515 with a fixed border. DesignForm's number
        // placement computes its Left from that width.
        public ValidationConfigForm()
            : base(Translation.B1ValidationConfiguration, BoFormBorderStyle.fbs_Fixed, 900, 515, FormType)
        {
            // Has to run before SetAnchors and before the editor is added, because both refer to
            // items by id. DesignForm creates those items, unless the layout was already loaded
            // from XML.
            DesignForm();
            // Registers resize behaviour for items that DesignForm has just created or loaded. The
            // SQL editor is added after this call with a fixed FreePlacement, so it is not part of
            // these anchors.
            SetAnchors();
            // SqlQuery form
            _sqlEditorUserControlSqlReport = DotNetUserControls.Add(() => new SqlEditorUserControl(UniqueID, Shared.Model.EditorUserControlType.ValidationSystem, EditText.AdvancedSql, Userdatasource.CommonSql),
                                                                  new FreePlacement(this, 374, 169, 133, 25, 0));
        }

        #region SetAnchors

        // Each Add ties one item to an anchor style. The final Resize applies all of them at once,
        // so the initial layout already follows the rules instead of waiting for the first
        // et_FORM_RESIZE event.
        private void SetAnchors()
        {
            B1Anchors.Add(RectangleComments, B1AnchorStyles.CenterRight);
            B1Anchors.Add(RectangleTrigger, B1AnchorStyles.TopLeft);
            B1Anchors.Add(EditTextComments, B1AnchorStyles.CenterRight);
            B1Anchors.Add(MatrixLines, B1AnchorStyles.BottomWidth);
            B1Anchors.Add(ComboBoxCommonSql, B1AnchorStyles.BottomLeft);
            B1Anchors.Add(StaticTextCommonSql, B1AnchorStyles.BottomLeft);
            B1Anchors.Resize();
        }

        #endregion SetAnchors

        #region OpenForm

        // Serves two callers. With a docEntry it loads that stored configuration. Without one it
        // opens a new record and writes each supplied trigger value into its field, so a
        // configuration can be registered from a known form, item and event. Parameters left null
        // or empty keep whatever the new record starts with.
        public static void OpenForm(int? docEntry = null,
            string formType = null,
            BoEventTypes? eventType = null,
            string item = null,
            string column = null,
            ValidationFormMode? mode = null,
            Validation3State? beforeAction = null,
            Validation3State? actionSuccess = null,
            Validation3State? innerEvent = null,
            Validation3State? itemChanged = null,
            Validation3State? bubbleEvent = null)
        {
            // Constructing the form runs DesignForm and SetAnchors. Nothing below can be called
            // before this line because every step reads controls by id.
            ValidationConfigForm form = new ValidationConfigForm();

            // The using block keeps the form frozen while many items change and ends the freeze
            // when disposed, including when one of the steps throws.
            using (form.Freeze())
            {
                form.AddEnviromentInformationToTitle();
                // Gives the Name field the next automatic number for a new record. EventItem and
                // EventMenu repeat this through the SetNextAutoNumberOnActionSucess and
                // SetupAutoNumberControl helpers.
                form.SetNextAutoNumber();
                // The first call disables the Number field for every mode and the second
                // re-enables it for add mode. Swapping the two lines would leave it disabled in
                // add mode as well.
                form.EditTexts[EditText.Number].SetEnabledStatus(BoAutoFormMode.afm_All, false);
                form.EditTexts[EditText.Number].SetEnabledStatus(BoAutoFormMode.afm_Add, true);
                // Hides the common SQL structure label and combo in add mode. SelectUsers is
                // disabled in the same mode two lines below.
                form.StaticTextCommonSql.SetVisibility(BoAutoFormMode.afm_Add, false);
                form.ComboBoxCommonSql.ExpandType = BoExpandType.et_ValueDescription;
                form.ComboBoxCommonSql.SetVisibility(BoAutoFormMode.afm_Add, false);
                form.Buttons[Button.SelectUsers].SetEnabledStatus(BoAutoFormMode.afm_Add, false);
                // Lets the arrow keys move between matrix rows.
                form.MatrixLines.EnableArrowKey = true;
                // Fills the valid values of every combo: events, form modes, modifiers,
                // three-state flags, comparers, value types, categories and the common lists. It
                // runs before the prefill branch below writes numeric values into those combos.
                form.SetupDefaultValues();
                form.Update();
                
                // For an existing record, the form is switched through menu 1281, the key is
                // written into the Number field and button 1 is pressed. The record therefore
                // loads the same way a user search would. EventFormData then sees the successful
                // load and copies the SQL into the editor.
                if (docEntry != null)
                {
                    //Open specific record
                    B1MenuItem.ActivateMenuItem("1281");
                    form.EditTexts[EditText.Number].ValueAsInteger = docEntry.Value;
                    form.Buttons["1"].Click();
                }
                else
                {
                    //Open a screen for easy registration. Not a new own configuration - but a configuration with known underlying values
                    if (!String.IsNullOrEmpty(formType))
                    {
                        form.EditTexts[EditText.FormType].SetDatasourceValue(formType);
                    }
                    if (!String.IsNullOrEmpty(item))
                    {
                        form.EditTexts[EditText.Item].SetDatasourceValue(item);
                    }
                    if (!String.IsNullOrEmpty(column))
                    {
                        form.EditTexts[EditText.Column].SetDatasourceValue(column);
                    }
                    if (eventType != null)
                    {
                        // Enum values are stored as their integers. The form-mode and three-state
                        // combos are keyed by Convert.ToInt32 of the same enums in
                        // SetupDefaultValues, so the stored integer matches one of their keys.
                        form.ComboBoxes[ComboBox.Event].SetDatasourceValue((int)eventType.Value);
                    }
                    if (mode != null)
                    {
                        form.ComboBoxes[ComboBox.FormMode].SetDatasourceValue((int)mode.Value);
                    }
                    if (beforeAction != null)
                    {
                        form.ComboBoxes[ComboBox.BeforeAction].SetDatasourceValue((int)beforeAction.Value);
                    }
                    if (actionSuccess != null)
                    {
                        form.ComboBoxes[ComboBox.ActionSuccess].SetDatasourceValue((int)actionSuccess.Value);
                    }
                    if (innerEvent != null)
                    {
                        form.ComboBoxes[ComboBox.InnerEvent].SetDatasourceValue((int)innerEvent.Value);
                    }
                    if (itemChanged != null)
                    {
                        form.ComboBoxes[ComboBox.ItemChange].SetDatasourceValue((int)itemChanged.Value);
                    }
                    if (bubbleEvent != null)
                    {
                        form.ComboBoxes[ComboBox.BubbleEvent].SetDatasourceValue((int)bubbleEvent.Value);
                    }
                }

                // Runs only if the form is still in add mode after the steps above. It gives the
                // SQL condition matrix one starting line to fill in.
                if (form.Mode == BoFormMode.fm_ADD_MODE)
                {
                    form.AddLineWhenInAddMode();
                }

                // Focus goes to the Name field while the form is still frozen.
                form.EditTextName.Focus();
            }

            // Runs outside the using block, after the freeze has ended and the form is fully set
            // up.
            GC.Collect();
        }

        // Repeats part of a normal open for a log instance of this form. The combos get their
        // valid values again, the editor receives the text already in the hidden SQL field, and
        // the editor is then made read-only so the logged SQL cannot be edited through it.
        public override void LogInstanceOpenAdditionalActions(LogInstanceOpenEventArgs e)
        {
            base.LogInstanceOpenAdditionalActions(e);

            SetupDefaultValues();
            _sqlEditorUserControlSqlReport.SetSql(EditTextAdvancedSql.ValueAsString);
            _sqlEditorUserControlSqlReport.SetAsReadOnly(); 
        }

        /// <summary>
        /// Opens a new configuration prefilled from the right-click wizard (Module.EventRightClick).
        /// Written for the build: the wizard calls OpenForm with these parameter names.
        /// </summary>
        public static void OpenForm(string onTheFlyFormTypes,
            ValidationFormMode onTheFlyFormMode,
            Validation3State onTheFlyBeforeActionTrue,
            Validation3State onTheFlyBubbleEventTrue,
            Validation3State onTheFlyItemChangedTrue,
            BoEventTypes? onTheFlyEventType = null,
            string onTheFlyItem = null,
            string onTheFlyColumn = null)
        {
            // Forwards to the full overload. From this path BeforeAction, BubbleEvent and
            // ItemChanged are always set and FormMode is always written. actionSuccess and
            // innerEvent stay null, so those combos are untouched, and docEntry is null, so the
            // prefill branch runs.
            OpenForm(formType: onTheFlyFormTypes, eventType: onTheFlyEventType, item: onTheFlyItem, column: onTheFlyColumn,
                mode: onTheFlyFormMode, beforeAction: onTheFlyBeforeActionTrue, itemChanged: onTheFlyItemChangedTrue,
                bubbleEvent: onTheFlyBubbleEventTrue);
        }

        #endregion OpenForm

        #region EventItem

        // The base handler and the three helper calls run for every event. After that the else-if
        // chain runs at most one branch, the first whose test matches. When adding a branch, place
        // it so an earlier, broader test does not catch the event first.
        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            // Configurations default check boxes are all enabled, but we don't want this functionality
            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.Lines.Uid, Matrix.Lines.Columns.Hash);
            // Set auto number as Name
            pVal.SetNextAutoNumberOnActionSucess(FormType, EditText.Name);
            // Set default options depending on comobo value
            if (pVal.IsComboSelect(ComboBox.Event))
            {
                // Picking an event resets BeforeAction and InnerEvent to the defaults for that
                // event, and may preset the form type. Any values the user set in those combos
                // before picking the event are overwritten.
                SetDefaultEventOptions();
            }
            else if (pVal.IsItemPressed("1", EventState.Before) && (pVal.IsFormModeAdd || pVal.IsFormModeUpdate))
            {
                // The editor's text must be copied into U_BOY_ASQL before Validate runs. The
                // SQL-condition check reads that field, so without this step a freshly typed
                // statement would be judged empty. Validate may then cancel the press through
                // BubbleEvent.
                _sqlEditorUserControlSqlReport.SendSqlBackToUdo();
                Validate(pVal);
            }
            else if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.Around))
            {
                // After button 1 is pressed in add mode in the event state this test accepts, the
                // editor is emptied and a new starting matrix line is added. The form is then
                // ready for the next record.
                _sqlEditorUserControlSqlReport.SetSql(String.Empty);
                AddLineWhenInAddMode();
            }
            else if (pVal.BeforeAction && pVal.EventType == BoEventTypes.et_ITEM_PRESSED &&
                     (pVal.ItemUID == RadioButton.SimpleCondition || pVal.ItemUID == RadioButton.Sqlcondition || pVal.ItemUID == RadioButton.NoCondition))
            {
                // Runs on the before-press of any of the three condition option buttons. All three
                // write U_BOY_TYPE, which ValidateConfiguration later reads to pick its checks.
                Update();
            }
            else if (pVal.IsItemPressed(Button.AddLine))
            {
                AddLine(pVal);
            }
            else if (pVal.IsItemPressed(Button.RemoveLine))
            {
                RemoveLine(pVal);
            }
            else if (pVal.IsChooseFromList(EditText.NoConditionThenExecute, ChooseFromList.NoConditionThenExecute))
            {
                // The three choose-from-list branches copy the Code of the chosen function into
                // the edit text or matrix cell that owns the list.
                ChooseNoConditionUf(pVal);
            }
            else if (pVal.IsChooseFromList(EditText.SimpleThenExecute, ChooseFromList.SimpleThenExecute))
            {
                ChooseSimpleConditionUf(pVal);
            }
            else if (pVal.IsChooseFromList(Matrix.Lines.Uid, Matrix.Lines.Columns.FunctionToExecute, ChooseFromList.AdvancedThenExecute))
            {
                ChooseSqlConditionUf(pVal);
            }
            else if (pVal.IsItemPressed(LinkedButton.NoConditionThenExecute))
            {
                // The two linked buttons and the matrix link column open ConfigurationForm for the
                // function code currently stored in the matching field.
                GoToNoConditionUf();
            }
            else if (pVal.IsItemPressed(LinkedButton.SimpleThenExecute))
            {
                GoToSimpleConditionUf();
            }
            else if (pVal.IsColumnLinkedButtonPressed(Matrix.Lines.Uid, Matrix.Lines.Columns.FunctionToExecute))
            {
                GoToSqlConditionUf(pVal);
            }
            else if (pVal.IsItemPressed(Button.Export))
            {
                Export();
            }
            else if (pVal.IsItemPressed(Button.Import))
            {
                Import();
            }
            else if (pVal.IsItemPressed(Button.SelectUsers))
            {
                // Opens the user picker pointed at the Users edit text, so the chosen users are
                // written into that field.
                SelectUsers.OpenForm(this, BoFormItemTypes.it_EDIT, EditText.Users, null, 0);
            }
            else if (pVal.IsChooseFromList(EditText.NoConditionThenExecute, ChooseFromList.NoConditionThenExecute, EventState.Before))
            {
                // The before-states of the three function lists record where a chosen or newly
                // created function should go. They store it in the shared
                // HandleNewButtonOnChooseFromListFormController.TargetData, and whichever list
                // opened last sets the value.
                TrackTargetsForNoConditionUf(pVal);
            }
            else if (pVal.IsChooseFromList(EditText.SimpleThenExecute, ChooseFromList.SimpleThenExecute, EventState.Before))
            {
                TrackTargetForSimpleConditionUf(pVal);
            }
            else if (pVal.BeforeAction && pVal.ChooseFromListUID == ChooseFromList.AdvancedThenExecute && pVal.EventType == BoEventTypes.et_CHOOSE_FROM_LIST &&
                     pVal.ItemUID == Matrix.Lines.Uid && pVal.ColUID == Matrix.Lines.Columns.FunctionToExecute)
            {
                TrackTargetForSqlConditionUf(pVal);
            }
            else if (pVal.IsComboSelect(ComboBox.CommonSql) && pVal.ItemChanged)
            {
                // Runs only when the selection really changed. The editor then uses the chosen
                // structure from the CommonSql combo.
                _sqlEditorUserControlSqlReport.SelectCommonSql();
            }
            else if (pVal.IsItemPressed(Button.CommonFormType))
            {
                // Each of the three common-value buttons shows its hidden combo, the selection
                // copies a value, and losing focus hides the combo again. The combo therefore
                // appears only while the user is choosing.
                ActivateCommonFormTypeSelection();
            }
            else if (pVal.IsComboSelect(ComboBox.CommonFormType))
            {
                SelectCommonFormType();
            }
            else if (pVal.LostFocus(ComboBox.CommonFormType))
            {
                ComboBoxes[pVal.ItemUID].Visible = false;
            }
            else if (pVal.IsItemPressed(Button.CommonMenuUid))
            {
                ActivateCommonMenuUidSelection();
            }
            else if (pVal.IsComboSelect(ComboBox.CommonMenuUid))
            {
                SelectCommonMenuUid();
            }
            else if (pVal.LostFocus(ComboBox.CommonMenuUid))
            {
                ComboBoxes[pVal.ItemUID].Visible = false;
            }
            else if (pVal.IsItemPressed(Button.CommonCharPressed))
            {
                ActivateCommonCharPressedSelection();
            }
            else if (pVal.IsComboSelect(ComboBox.CommonCharPressed))
            {
                SelectCommonCharPressed();
            }
            else if (pVal.LostFocus(ComboBox.CommonCharPressed))
            {
                ComboBoxes[pVal.ItemUID].Visible = false;
            }
            else if (pVal.IsClick(EditText.FormType) || pVal.LostFocus(EditText.FormType))
            {
                // Clicking the form type, menu UID or key field, or leaving it, shows on the
                // status bar what the current number refers to.
                ShowFormTypeInfo();
            }
            else if (pVal.IsClick(EditText.MenuUid) || pVal.LostFocus(EditText.MenuUid))
            {
                ShowMenuUidInfo();
            }
            else if (pVal.IsClick(EditText.CharPressed) || pVal.LostFocus(EditText.CharPressed))
            {
                ShowCharPressedInfo();
            }
        }

        // Focus moves to the edit text first and the combo is then shown and clicked open. When
        // the combo later loses focus, EventItem hides it again. The other two Activate methods
        // follow the same order.
        private void ActivateCommonCharPressedSelection()
        {
            EditTextCharPressed.Focus();
            ComboBoxCommonCharPressed.Visible = true;
            ComboBoxCommonCharPressed.Click();
        }

        private void ActivateCommonMenuUidSelection()
        {
            EditTextMenuUid.Focus();
            ComboBoxCommonMenuUid.Visible = true;
            ComboBoxCommonMenuUid.Click();
        }

        private void ActivateCommonFormTypeSelection()
        {
            EditTextFormType.Focus();
            ComboBoxCommonFormType.Visible = true;
            ComboBoxCommonFormType.Click(); 
        }

        // Targets a matrix cell, so the column and the event's row are stored with the form and
        // matrix ids. The two methods below target plain edit texts and pass an empty column and
        // row -1.
        private void TrackTargetForSqlConditionUf(B1ItemEvent pVal)
        {
            HandleNewButtonOnChooseFromListFormController.TargetData = new Shared.Control.TargetData(UniqueID, pVal.ItemUID, pVal.ColUID, pVal.Row);
        }

        private void TrackTargetForSimpleConditionUf(B1ItemEvent pVal)
        {
            HandleNewButtonOnChooseFromListFormController.TargetData = new Shared.Control.TargetData(UniqueID, pVal.ItemUID, String.Empty, -1);
        }

        private void TrackTargetsForNoConditionUf(B1ItemEvent pVal)
        {
            HandleNewButtonOnChooseFromListFormController.TargetData = new Shared.Control.TargetData(UniqueID, pVal.ItemUID, String.Empty, -1);
        }

        private void GoToSqlConditionUf(B1ItemEvent pVal)
        {
            // GetLineData loads the clicked row into the line datasource. The column read on the
            // next line then returns that row's function code rather than the code of whichever
            // row was loaded last.
            MatrixLines.GetLineData(pVal.Row);
            ConfigurationForm.OpenForm(MatrixLines.Columns[Matrix.Lines.Columns.FunctionToExecute].GetDataSourceValueAsString());
        }

        private void GoToSimpleConditionUf()
        {
            ConfigurationForm.OpenForm(EditTextSimpleThenExecute.GetDataSourceValueAsString());
        }

        private void GoToNoConditionUf()
        {
            ConfigurationForm.OpenForm(EditTextNoConditionThenExecute.GetDataSourceValueAsString());
        }

        #region ChooseFunction

        // Works on the line datasource in three steps: load the clicked row, set its function code
        // from the chosen object's Code, and write the row back to the matrix. Without SetLineData
        // the matrix would not show the choice.
        private void ChooseSqlConditionUf(B1ItemEvent pVal)
        {
            MatrixLines.GetLineData(pVal.Row);
            MatrixLines.Columns[Matrix.Lines.Columns.FunctionToExecute].SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("Code"));
            MatrixLines.SetLineData(pVal.Row);
            // When the choice was made in the last row, a new empty row is added so another result
            // can be entered at once.
            ValidateLineAndAddNewAutoLine(pVal);

            // Moves the form from OK to update mode so the changed value is saved on the next
            // press of button 1. The two single-field choose methods below do the same.
            if (Mode == BoFormMode.fm_OK_MODE)
            {
                SwitchToUpdate();
            }
        }

        private void ChooseSimpleConditionUf(B1ItemEvent pVal)
        {
            EditTextSimpleThenExecute.SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("Code"));

            if (Mode == BoFormMode.fm_OK_MODE)
            {
                SwitchToUpdate();
            }
        }

        private void ChooseNoConditionUf(B1ItemEvent pVal)
        {
            EditTextNoConditionThenExecute.SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("Code"));

            if (Mode == BoFormMode.fm_OK_MODE)
            {
                SwitchToUpdate();
            }
        }

        #endregion ChooseFunction

        #region SelectCommon

        // An empty selection is ignored. The KeyOther entry shows a tip and moves focus to the
        // edit text so the user can type the value. Any other entry is copied as text, for example
        // choosing the entry keyed "13" puts "13" in the field. The two methods below follow the
        // same pattern.
        private void SelectCommonCharPressed()
        {
            string selectedValue = ComboBoxCommonCharPressed.SelectedValue;

            if (!String.IsNullOrEmpty(selectedValue))
            {
                if (selectedValue == KeyOther)
                {
                    Notification.MessageBox(Translation.CommonCharPressedTip);
                    EditTextCharPressed.Focus();
                }
                else
                {
                    // Writes the display value of the edit text rather than calling
                    // SetDatasourceValue. The later ShowCharPressedInfo reads this same
                    // ValueAsString.
                    EditTextCharPressed.ValueAsString = selectedValue;
                }
            }
        }

        private void SelectCommonMenuUid()
        {
            string selectedValue = ComboBoxCommonMenuUid.SelectedValue;

            if (!String.IsNullOrEmpty(selectedValue))
            {
                if (selectedValue == KeyOther)
                {
                    Notification.MessageBox(Translation.CommonMenuUidTip);
                    EditTextMenuUid.Focus();
                }
                else
                {
                    EditTextMenuUid.ValueAsString = selectedValue;
                }
            }
        }

        private void SelectCommonFormType()
        {
            string selectedValue = ComboBoxCommonFormType.SelectedValue;

            if (!String.IsNullOrEmpty(selectedValue))
            {
                if (selectedValue == KeyOther)
                {
                    Notification.MessageBox(Translation.CommonFormTypeTip);
                    EditTextFormType.Focus();
                }
                else
                {
                    EditTextFormType.ValueAsString = selectedValue;
                }
            }
        }

        #endregion SelectCommon

        // Adds a row only when the filled row is the last one. For example, with two rows a choice
        // in row 2 adds row 3, while a choice in row 1 adds nothing. Focus then returns to the
        // function column of the row that was just filled.
        private void ValidateLineAndAddNewAutoLine(B1ItemEvent pVal)
        {
            if (MatrixLines.RowCount == pVal.Row)
            {
                MatrixLines.Data.Add(pVal, DbdsLines, false, true);
                MatrixLines.Columns[Matrix.Lines.Columns.FunctionToExecute].Focus(pVal.Row);
            }
        }

        // Asks for confirmation while the form is frozen and removes the selected row. When no row
        // is selected, RemoveSelected is given the NoLineSelected text to report.
        private void RemoveLine(B1ItemEvent pVal)
        {
            using (Freeze())
            {
                if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
                {
                    MatrixLines.Data.RemoveSelected(pVal, DbdsLines, true, SboTranslation.NoLineSelected, true);
                }
            }
        }

        // Datasource of the condition result lines. The matrix columns ConditionResult and
        // FunctionToExecute are bound to its U_BOY_RES and U_BOY_UF fields.
        private B1DBDatasource DbdsLines
        {
            get { return DBDatasources["@BOY_40_CONFIGLINES"]; }
        }

        // Adds a line through the matrix helper and passes the ConditionResult column id, the
        // first editable column of a new line.
        private void AddLine(B1ItemEvent pVal)
        {
            using (Freeze())
            {
                MatrixLines.Data.Add(pVal, DbdsLines, true, Matrix.Lines.Columns.ConditionResult, true);
            }
        }

        private B1Rectangle RectangleCondition
        {
            get { return Rectangles[Rectangle.Condition]; }
        }

        private B1Rectangle RectangleTrigger
        {
            get { return Rectangles[Rectangle.Trigger]; }
        }

        // Adds one line without an item event. It is called from OpenForm, after button 1 is
        // pressed in add mode, and after menu 1282.
        private void AddLineWhenInAddMode()
        {
            MatrixLines.Data.Add(false, DbdsLines, true, true);
        }

        // Only a whole number is looked up. A value such as "169;170" fails Int32.TryParse and
        // shows nothing.
        private void ShowFormTypeInfo()
        {
            int isInt;

            if (!String.IsNullOrEmpty(EditTextFormType.ValueAsString) && Int32.TryParse(EditTextFormType.ValueAsString, out isInt))
            {
                // General try catch, because we are running in such an impredictable enviroment
                try
                {
                    string formName = String.Empty;
                    // Any exception from GetFormInfo, for instance for a number that is not a
                    // known form type, is swallowed, so the status bar simply stays unchanged.
                    formName = Connection.SboApplication.ResourceData.GetFormInfo(EditTextFormType.ValueAsString).Title;
                    Notification.StatusbarWarning(String.Format("{0} = '{1}'", EditTextFormType.ValueAsString, formName));
                }
                catch
                {
                }
            }
        }

        private void ShowMenuUidInfo()
        {
            int isInt;

            if (!String.IsNullOrEmpty(EditTextMenuUid.ValueAsString) && Int32.TryParse(EditTextMenuUid.ValueAsString, out isInt))
            {
                // General try catch, because we are running in such an impredictable enviroment
                try
                {
                    // Same rules as the form type lookup: numeric input only, the menu item's
                    // caption is shown, and any lookup failure is ignored.
                    string menuNameSplitFriendly = B1MenuItem.GetMenuItem(EditTextMenuUid.ValueAsString).String;
                    Notification.StatusbarWarning(String.Format("{0} = '{1}'", EditTextMenuUid.ValueAsString, menuNameSplitFriendly));
                }
                catch
                {
                }
            }
        }

        // Named keys get their label from the switch, and any other number is shown as the
        // character with that code. For example, "13" shows "13 = 'ENTER'" and "65" shows "65 =
        // 'A'". Convert.ToChar throws for negative numbers and numbers above 65535, and the empty
        // catch then shows nothing.
        private void ShowCharPressedInfo()
        {
            int isInt;

            if (!String.IsNullOrEmpty(EditTextCharPressed.ValueAsString) && Int32.TryParse(EditTextCharPressed.ValueAsString, out isInt))
            {
                // General try catch, because we are running in such an impredictable enviroment
                try
                {
                    string value;

                    switch (isInt)
                    {
                        case 13:
                        {
                            value = "ENTER";
                            break;
                        }
                        case 9:
                        {
                            value = "TAB";
                            break;
                        }
                        case 8:
                        {
                            value = "BACKSPACE";
                            break;
                        }
                        case 32:
                        {
                            value = "SPACE";
                            break;
                        }
                        case 33:
                        {
                            value = "PAGEUP";
                            break;
                        }
                        case 34:
                        {
                            value = "PAGEDOWN";
                            break;
                        }
                        case 35:
                        {
                            value = "END";
                            break;
                        }
                        case 36:
                        {
                            value = "HOME";
                            break;
                        }
                        case 46:
                        {
                            value = "DELETE";
                            break;
                        }
                        case 38:
                        {
                            value = "UPARROW";
                            break;
                        }
                        case 37:
                        {
                            value = "LEFTARROW";
                            break;
                        }
                        case 40:
                        {
                            value = "DOWNARROW";
                            break;
                        }
                        case 39:
                        {
                            value = "RIGHTARROW";
                            break;
                        }
                        default:
                        {
                            // This default case also handles lowercase letters. The "A" entry of
                            // the key combo writes "97", which is reported here as 'a'.
                            value = Convert.ToChar(isInt).ToString();
                            break;
                        }
                    }

                    Notification.StatusbarWarning(String.Format("{0} = '{1}'", EditTextCharPressed.ValueAsString, value));
                }
                catch
                {
                }
            }
        }

        // Combines three checks into BubbleEvent for the before-press of button 1. A false result
        // cancels the press, so nothing is added or updated.
        private void Validate(B1ItemEvent pVal)
        {
            bool userApprovesState = true;

            // The content-creator warning applies only when the no-condition option is selected
            // and a function is filled in. The other condition types skip straight to the general
            // checks.
            if (RadioButtonNoCondition.Selected)
            {
                string universalFunctionToActivate = EditTextNoConditionThenExecute.GetDataSourceValueAsString();
                int eventType = ComboBoxEvent.GetDataSourceValueAsInteger();

                if (universalFunctionToActivate != String.Empty && ShowContentCreatorWarning(universalFunctionToActivate, eventType))
                {
                    // Declining this prompt sets userApprovesState to false, but the two checks
                    // below still run and may show their own messages before the press is
                    // cancelled.
                    userApprovesState = Notification.Prompt(Translation.WarningThisUniversalFunctionOfTypeContentCreator + " " + SboTranslation.ContinueAnyway);
                }
            }

            // Both checks are called unconditionally into locals, so the trigger prompt can appear
            // even when the configuration check has already failed.
            bool configurationValidationWasSuccess = ValidateConfiguration();
            bool triggerValidationWasSuccess = CheckTriggerForWarnings();

            pVal.BubbleEvent = userApprovesState && configurationValidationWasSuccess && triggerValidationWasSuccess;
        }

        // Collects trigger warnings in a ValidationResult and, when there are any, asks one
        // question listing them all. It returns true when there are no warnings or when the user
        // chooses to continue.
        private bool CheckTriggerForWarnings()
        {
            var validationResult = new ValidationResult();
            // BeforeAction is compared as the raw stored integer against 0 and 1, while
            // ActionSuccess is cast to Validation3State. For example, a stored BeforeAction of 0
            // together with ActionSuccess Ignore adds the first warning.
            int beforeActionIgnore = Dbds.GetValueAsInteger("U_BOY_BEA");
            var actionSuccessState = (Validation3State)Dbds.GetValueAsInteger("U_BOY_ACS");

            if (beforeActionIgnore == 0 && actionSuccessState == Validation3State.Ignore)
            {
                validationResult.Add(new ValidationResultEntry(Translation.HavingBeforeActionAndActionSuccessBothToIgnoreIsNormallyAnInvalidConfiguration));
            }
            if (beforeActionIgnore == 1 && actionSuccessState == Validation3State.True)
            {
                validationResult.Add(new ValidationResultEntry(Translation.HavingBeforeActionAndActionSuccessBothToTrueIsInvalidConfiguration));
            }

            if (validationResult.HasEntries)
            {
                string message = Translation.TheTriggerYouHaveCreatedMightBeInvalid;
                foreach (IValidationResultEntry entry in validationResult.GetResultEntries())
                {
                    // Each entry becomes its own line, prefixed with " - ", under the heading
                    // text. The continue question follows after a blank line.
                    message += Environment.NewLine + " - " + entry.Message;
                }
                message += Environment.NewLine + Environment.NewLine + Translation.ContinueAnyway;

                return Notification.Prompt(message);
            }

            return true;
        }

        // The three-button prompt picks a single import, a multiple import through
        // ImportExportForm, or Cancel. Cancel matches no case and does nothing.
        private void Import()
        {
            MessageBoxButton button = Notification.Prompt(SboTranslation.ImportOneOrMultipleConfigurations, SboTranslation.One, SboTranslation.Multiple, SboTranslation.Cancel);

            switch (button)
            {
                // Import one
                case MessageBoxButton.Button_1:
                {
                    string pathToFile = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.AllFiles);

                    // A cancelled file dialog returns an empty path and the import stops before
                    // any mode change.
                    if (String.IsNullOrEmpty(pathToFile))
                    {
                        break;
                    }

                    // Outside add mode the form is first switched through menu 1282, so the import
                    // fills a new record. This happens before the file is checked, so an invalid
                    // file still leaves the form in add mode.
                    if (Mode != BoFormMode.fm_ADD_MODE)
                    {
                        B1MenuItem.ActivateMenuItem("1282");
                    }

                    if (ImportExportController.IsB1ValidationConfig(pathToFile))
                    {
                        // Imports into this form and its lines matrix, then copies the imported
                        // U_BOY_ASQL into the editor. Without that copy the editor would keep
                        // showing the previous text.
                        ImportExportController.Import(pathToFile, this, Matrix.Lines.Uid);
                        SendSqlToUserControl();
                    }
                    else
                    {
                        Notification.MessageBox(String.Format(SboTranslation.TheFileYouHaveSelectedIsNotValid, Translation.B1ValidationConfiguration));
                    }

                    break;
                }
                // Import multiple
                case MessageBoxButton.Button_2: 
                {
                    ImportExportForm.OpenForm(ImportExportForm.Panelevel.Import);
                    break;
                }
            }
        }

        // Matrix edits are flushed to the datasource first so an export sees them. Only a stored
        // record, in update or OK mode, offers to export itself. In any other mode the method goes
        // straight to the multiple export.
        private void Export()
        {
            MatrixLines.FlushToDataSource();

            if (Mode == BoFormMode.fm_UPDATE_MODE || Mode == BoFormMode.fm_OK_MODE)
            {
                MessageBoxButton button = Notification.Prompt(SboTranslation.ExportThisOrMultipleConfigurations, SboTranslation.This, SboTranslation.Multiple, SboTranslation.Cancel);

                switch (button)
                {
                    // Export this
                    case MessageBoxButton.Button_1:
                    {
                        // Update SQL to UDO
                        _sqlEditorUserControlSqlReport.SendSqlBackToUdo();

                        // Ensure no invalid characters are in the file name
                        string filename = EditTextName.ValueAsString;
                        // Every character that Path.GetInvalidFileNameChars reports is replaced by
                        // an underscore. For example, a configuration named "A/B" suggests the
                        // file name "A_B".
                        foreach (char invalidChar in System.IO.Path.GetInvalidFileNameChars())
                        {
                            filename = filename.Replace(invalidChar, '_');
                        }

                        var saveFileDialog = new System.Windows.Forms.SaveFileDialog
                            {
                                RestoreDirectory = true,
                                Filter = CommonDialogFunctions.GetFilter(CommonDialogFilterTypes.AllFiles),
                                FileName = filename
                            };
                        
                        // The dialog returns an empty string when cancelled, and then no export or
                        // success message follows.
                        string fileName = SaveFileDialog.ChooseFile(saveFileDialog);

                        if (!String.IsNullOrEmpty(fileName))
                        {
                            // The SQL was written back to the datasource a few lines above, so the
                            // exported record contains the editor's current text.
                            ImportExportController.Export(this, fileName);
                            Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                        }
                        break;
                    }
                    // Export multiple
                    case MessageBoxButton.Button_2: 
                    {
                        ExportMultiple();
                        break;
                    }
                }
            }
            else
            {
                ExportMultiple();
            }
        }

        // Refreshes the controller's configurations before the export form opens, so recently
        // saved records are included.
        private void ExportMultiple()
        {
            ConfigurationController.Refresh();
            ImportExportForm.OpenForm(ImportExportForm.Panelevel.Export);
        }

        #endregion EventItem

        // Only events for this form type are handled. A successful load enables menu 1287, fills
        // the editor and renumbers the rows. Before an add or update the editor text is written
        // back to the datasource. After any successful add, update or delete, the configurations
        // are refreshed and the add-on's event filter is set up again, so saved changes are picked
        // up.
        public override void EventFormData(B1FormDataEvent pVal)
        {
            base.EventFormData(pVal);

            if (pVal.FormTypeEx == FormType)
            {
                // Menu 1287 is enabled only here, after a record has loaded. EventMenu disables it
                // on add, on search, on remove and once it has been used.
                if (pVal.IsDataLoad() && pVal.ActionSuccess)
                {
                    using (Freeze())
                    {
                        EnableMenu("1287", true);
                        SendSqlToUserControl();
                        MatrixLines.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.Delete);
                    }
                }
                else if ((pVal.IsDataAdd() || pVal.IsDataUpdate()) && pVal.BeforeAction)
                {
                    // Covers saves that do not go through the button 1 branch in EventItem, so
                    // U_BOY_ASQL always carries the editor text when the record is written.
                    _sqlEditorUserControlSqlReport.SendSqlBackToUdo();
                }
                else if (pVal.IsDataAdd() || pVal.IsDataUpdate() || pVal.IsDataDelete())
                {
                    if (pVal.ActionSuccess)
                    {
                        ConfigurationController.Refresh();
                        Addon.SetupEventFilter();
                    }
                }
            }
        }

        // Reads U_BOY_ASQL from the header datasource and pushes it both into the hidden edit text
        // and into the editor, so the two stay the same.
        private void SendSqlToUserControl()
        {
            string sqlText = Dbds.GetValueAsString("U_BOY_ASQL");
            EditTextAdvancedSql.ValueAsString = sqlText;
            _sqlEditorUserControlSqlReport.SetSql(sqlText);
        }

        // The "export all" menu item exists only after a before-right-click in OK mode. Any other
        // right-click event removes it, and so does its own menu handler once clicked.
        public override void EventRightClick(B1RightClickEvent pVal)
        {
            base.EventRightClick(pVal);

            if (pVal.BeforeAction && Mode == BoFormMode.fm_OK_MODE)
            {
                B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_40_EXALL", SboTranslation.ExportAll);
            }
            else
            {
                B1MenuItem.RemoveMenuItem("BOY_40_EXALL");
            }

            // The HANA conversion entry is offered only when right-clicking the SQL field. Its
            // icon is a bitmap loaded from the add-on's resource folder.
            if (pVal.BeforeAction && pVal.ItemUid == EditText.AdvancedSql)
            {
                B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_40_MSSQLTOHANA", SboTranslation.HanaConversionTool, Addon.AddonData.GetAddonResourceFolder() + "\\sqlToHana.bmp");
            }
            else
            {
                B1MenuItem.RemoveMenuItem("BOY_40_MSSQLTOHANA");
            }

            SelectUsers.HandleRightClickEvent(pVal, this, FormType, EditText.Users, null);
        }

        // The base handler and the auto-number, focus and user-selection helpers run first for
        // every menu event. The switch then handles the menus this form reacts to. Some cases act
        // in the before state and others in the after state.
        public override void EventMenu(B1MenuEvent pVal)
        {
            base.EventMenu(pVal);

            pVal.SetupAutoNumberControl(this, FormType, EditText.Name);
            pVal.SetupFocusControl(this, FormType, EditText.Name, EditText.Number);

            SelectUsers.HandleMenuEvent(pVal, this, FormType, BoFormItemTypes.it_EDIT, EditText.Users, null);
            switch (pVal.MenuUID)
            {
                // Before the removal runs, the user must confirm. Declining sets BubbleEvent to
                // false, which stops the menu action. Confirming clears the editor and disables
                // menu 1287.
                case "1283":
                {
                    if (pVal.BeforeAction)
                    {
                        if (!Notification.Prompt(Translation.AreYouSureYouWantRemoveThisConfiguration))
                        {
                            pVal.BubbleEvent = false;
                        }
                        else
                        {
                            _sqlEditorUserControlSqlReport.ResetSqlTextField();
                            EnableMenu("1287", false);
                        }                        
                    }
                    break;
                }
                // After the menu completes, duplication is disabled, the editor is emptied and one
                // starting matrix line is added for the new record.
                case "1282":
                {
                    if (!pVal.BeforeAction)
                    {
                        EnableMenu("1287", false);
                        _sqlEditorUserControlSqlReport.SetSql(String.Empty);
                        AddLineWhenInAddMode();
                    }
                    break;
                }
                // After the menu completes, the editor text is reset and duplication is disabled
                // until a record loads again.
                case "1281":
                {
                    if (!pVal.BeforeAction)
                    {
                        _sqlEditorUserControlSqlReport.ResetSqlTextField();
                        EnableMenu("1287", false);
                    }
                    break;
                }
                // The record is duplicated into the form and its lines matrix in the before state.
                // The menu is then disabled, so it cannot be used again until the next load. Any
                // exception is shown with its message instead of propagating.
                case "1287":
                {
                    if (pVal.BeforeAction)
                    {
                        try
                        {
                            ImportExportController.Duplicate(this, Matrix.Lines.Uid); 
                            EnableMenu("1287", false);
                        }
                        catch(Exception ex)
                        {
                            Notification.MessageBox(Translation.ErrorWhileDuplicatingData + " (" + ex.Message + ")");
                        }
                    }
                    break;
                }
                case "BOY_40_EXALL":
                {
                    if (!pVal.BeforeAction)
                    {
                        B1MenuItem.RemoveMenuItem("BOY_40_EXALL");
                        ExportMultiple();
                    }
                    break;
                }
                // Copies the text of the hidden SQL field into the editor again, overwriting
                // whatever the editor currently shows.
                case "BOY_40_FORCEUC":
                {
                    if (pVal.BeforeAction)
                    {
                        _sqlEditorUserControlSqlReport.SetSql(EditTextAdvancedSql.ValueAsString);
                    }
                    break;
                }
                case "BOY_40_MSSQLTOHANA":
                {
                    if (pVal.BeforeAction)
                    {
                        // Opens the HANA converter with the current SQL, this form's UniqueID and
                        // the SQL field id.
                        HanaHelpConverterForm.OpenForm(EditTextAdvancedSql.ValueAsString, UniqueID, EditText.AdvancedSql);
                    }
                    break;
                }
            }
        }
        
        // Creates every user datasource, choose-from-list, item and layout rule. It returns
        // immediately when LoadedFromXml reports a layout was already loaded, so changes here
        // apply only when that check returns false.
        private void DesignForm()
        {
            if (LoadedFromXml())
            {
                return;
            }

            // These user datasources back the four common-value combos. They are not part of the
            // stored record.
            UserDatasources.Add(Userdatasource.CommonSql, BoDataType.dt_LONG_NUMBER);
            UserDatasources.Add(Userdatasource.CommonFormType, BoDataType.dt_SHORT_TEXT, 254);
            UserDatasources.Add(Userdatasource.CommonMenuUid, BoDataType.dt_SHORT_TEXT, 254);
            UserDatasources.Add(Userdatasource.CommonCharPressed, BoDataType.dt_SHORT_TEXT, 254);

            // Three separate lists on BOY_41_FUNCTIONS, one each for the no-condition field, the
            // simple-condition field and the matrix function column, so each event can be told
            // apart by its list id.
            ChooseFromLists.Add(ChooseFromList.NoConditionThenExecute, "BOY_41_FUNCTIONS", false);
            ChooseFromLists.Add(ChooseFromList.SimpleThenExecute, "BOY_41_FUNCTIONS", false);
            ChooseFromLists.Add(ChooseFromList.AdvancedThenExecute, "BOY_41_FUNCTIONS", false);

            B1StaticText staticTextName = StaticTexts.Add(StaticText.Name, SboTranslation.Name, 105);
            B1StaticText staticTextNumber = StaticTexts.Add(StaticText.Number, SboTranslation.Number, 40);
            B1StaticText staticTextSort = StaticTexts.Add(StaticText.Sort, Translation.Sort, 25);
            B1StaticText staticTextTrigger = StaticTexts.Add(StaticText.Trigger, Translation.Trigger);
            staticTextTrigger.TextStyle = BoTextStyle.ts_BOLD;
            B1StaticText staticTextCondition = StaticTexts.Add(StaticText.Condition, SboTranslation.Condition);
            staticTextCondition.TextStyle = BoTextStyle.ts_BOLD;
            B1StaticText staticTextComments = StaticTexts.Add(StaticText.Comments, SboTranslation.Comments);
            staticTextComments.TextStyle = BoTextStyle.ts_BOLD;
            B1StaticText staticTextCharPressed = StaticTexts.Add(StaticText.CharPressed, Translation.CharPressed, 100);
            B1StaticText staticTextColumn = StaticTexts.Add(StaticText.Column, SboTranslation.Column, 100);
            B1StaticText staticTextEvent = StaticTexts.Add(StaticText.Event, Translation.Event, 100);
            B1StaticText staticTextFormMode = StaticTexts.Add(StaticText.FormMode, Translation.FormMode, 100);
            B1StaticText staticTextFormtype = StaticTexts.Add(StaticText.FormType, SboTranslation.Formtype, 100);
            B1StaticText staticTextItem = StaticTexts.Add(StaticText.Item, SboTranslation.GuiItem, 100);
            B1StaticText staticTextModifier = StaticTexts.Add(StaticText.Modifier, Translation.Modifier, 50);
            B1StaticText staticTextRow = StaticTexts.Add(StaticText.Row, Translation.Row, 100);
            B1StaticText staticTextBeforeAction = StaticTexts.Add(StaticText.BeforeAction, "BeforeAction", 100);
            B1StaticText staticTextActionSuccess = StaticTexts.Add(StaticText.ActionSucess, "ActionSuccess", 100);
            B1StaticText staticTextItemChange = StaticTexts.Add(StaticText.ItemChanged, "ItemChanged", 100);
            B1StaticText staticTextInnerEvent = StaticTexts.Add(StaticText.InnerEvent, "InnerEvent", 100);
            B1StaticText statictextBubbleEvent = StaticTexts.Add(StaticText.BubbleEvent, "BubbleEvent", 100);
            B1StaticText staticTextMenuUid = StaticTexts.Add(StaticText.MenuUid, SboTranslation.MenuUid, 100);
            B1StaticText staticTextCommonSql = StaticTexts.Add(StaticText.CommonSql, Shared.LRF.Translation.CommonSqlStructures, 125);
            B1StaticText staticTextCategory = StaticTexts.Add(StaticText.Category, SboTranslation.Category, 100);
            B1StaticText staticTextCharComment = StaticTexts.Add(StaticText.TipSemiColon, Translation.UseToTargetMultipleFormsItemsMenus, 200);
            staticTextCharComment.ForeColorEx = Color.Maroon;
            B1StaticText staticTextSimpleIfItem = StaticTexts.Add(StaticText.SimpleIfItem, Translation.WhenItemColumnComparisonType, 200);
            B1StaticText staticTextSimpleValue = StaticTexts.Add(StaticText.SimpleValue, Translation.ValueTypeExecutionFunction, 200);
            B1StaticText staticTextUsers = StaticTexts.Add(StaticText.Users, SboTranslation.UsersEmptyAll, 105);

            // Each edit text is bound to a field of @BOY_40_CONFIG. Number is bound to DocNum, and
            // BrowseBy is set to that field at the end of this method.
            B1EditText editTextName = EditTexts.Add(EditText.Name, SboTranslation.Name, "@BOY_40_CONFIG", "U_BOY_NAME", 520);
            B1EditText editTextNumber = EditTexts.Add(EditText.Number, SboTranslation.Number, "@BOY_40_CONFIG", "DocNum", 50);
            B1EditText editTextSort = EditTexts.Add(EditText.Sort, Translation.Sort, "@BOY_40_CONFIG", "U_BOY_SORT", 50);
            B1EditText editTextCharPressed = EditTexts.Add(EditText.CharPressed, Translation.CharPressed, "@BOY_40_CONFIG", "U_BOY_CHP", 55);
            B1EditText editTextColumn = EditTexts.Add(EditText.Column, SboTranslation.Column, "@BOY_40_CONFIG", "U_BOY_COL", 200);
            B1EditText editTextFormtype = EditTexts.Add(EditText.FormType, SboTranslation.Formtype, "@BOY_40_CONFIG", "U_BOY_FORM", 185);
            B1EditText editTextItem = EditTexts.Add(EditText.Item, SboTranslation.GuiItem, "@BOY_40_CONFIG", "U_BOY_ITM", 200);
            B1EditText editTextRow = EditTexts.Add(EditText.Row, Translation.Row, "@BOY_40_CONFIG", "U_BOY_ROW", 200);
            B1EditText editTextMenuUid = EditTexts.Add(EditText.MenuUid, SboTranslation.MenuUid, "@BOY_40_CONFIG", "U_BOY_MENU", 185);
            B1CheckBox checkBoxPreventEventLooping = CheckBoxes.Add(Checkbox.PreventEventLooping, Translation.PreventEventLooping, "@BOY_40_CONFIG", "U_BOY_PREEVTLOOP", 200); 
            // SQL text area bound to U_BOY_ASQL. It is moved off-screen further down, and the SQL
            // editor control edits its value instead.
            B1EditText editTextSqlCondition = EditTexts.AddTextArea(EditText.AdvancedSql, SboTranslation.Sql, "@BOY_40_CONFIG", "U_BOY_ASQL", 485, 175, true);
            B1EditText editTextSimpleIfItem = EditTexts.Add(EditText.SimpleIfItem, Translation.SimpleItem, "@BOY_40_CONFIG", "U_BOY_SITM");
            B1EditText editTextSimpleIfColumn = EditTexts.Add(EditText.SimpleIfColumn, Translation.SimpleColumnOptional, "@BOY_40_CONFIG", "U_BOY_SCOL");
            B1EditText editTextSimpleIfValue = EditTexts.Add(EditText.SimpleIfValue, Translation.SimpleValueToCompare, "@BOY_40_CONFIG", "U_BOY_SVAL");
            B1EditText editTextSimpleThenExecute = EditTexts.Add(EditText.SimpleThenExecute, Translation.SimpleUniversalFunctionToExecute, "@BOY_40_CONFIG", "U_BOY_SUF");
            // Binds the choose-from-list and names Code as its field. The choose handlers read
            // "Code" from the selected objects.
            editTextSimpleThenExecute.SetChooseFromList(ChooseFromList.SimpleThenExecute, "Code");
            B1EditText editTextNoConditionThenExecute = EditTexts.Add(EditText.NoConditionThenExecute, Translation.UniversalFunctionToExecute, "@BOY_40_CONFIG", "U_BOY_NUP");
            editTextNoConditionThenExecute.SetChooseFromList(ChooseFromList.NoConditionThenExecute, "Code");

            // The three common-value combos start hidden and become visible only through their
            // ".." buttons.
            B1ComboBox comboboxCommonFormType = ComboBoxes.Add(ComboBox.CommonFormType, true, Userdatasource.CommonFormType, 12);
            comboboxCommonFormType.Visible = false;
            B1ComboBox comboboxCommonMenuUid = ComboBoxes.Add(ComboBox.CommonMenuUid, true, Userdatasource.CommonMenuUid, 12);
            comboboxCommonMenuUid.Visible = false;
            B1ComboBox comboboxCommonCharPressed = ComboBoxes.Add(ComboBox.CommonCharPressed, true, Userdatasource.CommonCharPressed, 12);
            comboboxCommonCharPressed.Visible = false;
            B1EditText edittextUsers = EditTexts.Add(EditText.Users, SboTranslation.UsersEmptyAll, "@BOY_40_CONFIG", "U_BOY_USR", 500);
            B1EditText edittextComments = EditTexts.AddTextArea(EditText.Comments, SboTranslation.Comments, "@BOY_40_CONFIG", "U_BOY_COMM", 315, 60, false);
            B1CheckBox checkboxActive = CheckBoxes.Add(Checkbox.Active, Translation.ActiveWithShortcut, "@BOY_40_CONFIG", "U_BOY_AKT");
            // The three condition option buttons share U_BOY_TYPE, and the selected one writes its
            // ValOn: "2" for no condition, "0" for simple and "1" for SQL. ValidateConfiguration
            // casts this field to ValidationConditionType, so these strings must match that enum's
            // values.
            B1OptionBtn radioBtnNoConditionJustExecute = OptionBtns.Add(RadioButton.NoCondition, Translation.NoConditionJustExecuteFunction, "@BOY_40_CONFIG", "U_BOY_TYPE", String.Empty);
            radioBtnNoConditionJustExecute.Width = 218;
            radioBtnNoConditionJustExecute.ValOff = "0";
            radioBtnNoConditionJustExecute.ValOn = "2";
            B1OptionBtn radioBtnSimpleCondition = OptionBtns.Add(RadioButton.SimpleCondition, Translation.SimpleCondition, "@BOY_40_CONFIG", "U_BOY_TYPE", String.Empty);
            radioBtnSimpleCondition.Width = 218;
            radioBtnSimpleCondition.ValOff = "2";
            radioBtnSimpleCondition.ValOn = "0";
            B1OptionBtn radioBtnSqlCondition = OptionBtns.Add(RadioButton.Sqlcondition, Translation.SqlCondition, "@BOY_40_CONFIG", "U_BOY_TYPE", String.Empty);
            radioBtnSqlCondition.Width = 218;
            radioBtnSqlCondition.ValOff = "0";
            radioBtnSqlCondition.ValOn = "1";
            // Grouping the simple and SQL buttons with the no-condition button makes the three
            // mutually exclusive.
            radioBtnSimpleCondition.GroupWith(radioBtnNoConditionJustExecute.UniqueID);
            radioBtnSqlCondition.GroupWith(radioBtnNoConditionJustExecute.UniqueID);
            // The include and exclude user options share U_BOY_USRS, with "0" for the first and
            // "1" for the second. The second button names the first as its group, so the two are
            // exclusive.
            B1OptionBtn radiobtnJustExecute = OptionBtns.Add(RadioButton.UserInclude, SboTranslation.IncludeUsers, "@BOY_40_CONFIG", "U_BOY_USRS", String.Empty);
            B1OptionBtn radioBtnTargetForSelectedFormsOnly = OptionBtns.Add(RadioButton.UserExclude, SboTranslation.ExcludeUsers, "@BOY_40_CONFIG", "U_BOY_USRS", RadioButton.UserInclude);
            radiobtnJustExecute.Width = 90;
            radioBtnTargetForSelectedFormsOnly.Width = 90;
            radiobtnJustExecute.ValOn = "0";
            radiobtnJustExecute.ValOff = "1";
            radioBtnTargetForSelectedFormsOnly.ValOn = "1";
            radioBtnTargetForSelectedFormsOnly.ValOff = "0";
            // The flag, event, mode, modifier, comparer, value type and category combos are bound
            // to header fields. Their valid values are added later in SetupDefaultValues.
            B1ComboBox comboActionSuccess = ComboBoxes.Add(ComboBox.ActionSuccess, true, "@BOY_40_CONFIG", "U_BOY_ACS", 200);
            B1ComboBox comboBeforeAction = ComboBoxes.Add(ComboBox.BeforeAction, true, "@BOY_40_CONFIG", "U_BOY_BEA", 200);
            B1ComboBox comboCharPressedModifier = ComboBoxes.Add(ComboBox.CharPressedModifier, true, "@BOY_40_CONFIG", "U_BOY_MODI", 50);
            B1ComboBox comboEvent = ComboBoxes.Add(ComboBox.Event, true, "@BOY_40_CONFIG", "U_BOY_EVT", 200);
            B1ComboBox comboFormMode = ComboBoxes.Add(ComboBox.FormMode, true, "@BOY_40_CONFIG", "U_BOY_MODE", 200);
            B1ComboBox comboInnerEvent = ComboBoxes.Add(ComboBox.InnerEvent, true, "@BOY_40_CONFIG", "U_BOY_INE", 200);
            B1ComboBox comboItemChange = ComboBoxes.Add(ComboBox.ItemChange, true, "@BOY_40_CONFIG", "U_BOY_ITC", 200);
            B1ComboBox comboBubbleEvent = ComboBoxes.Add(ComboBox.BubbleEvent, true, "@BOY_40_CONFIG", "U_BOY_BBE", 200);
            B1ComboBox comboSimpleIfComparer = ComboBoxes.Add(ComboBox.SimpleIfComparer, true, "@BOY_40_CONFIG", "U_BOY_SCOM");
            B1ComboBox comboSimpleIfValueType = ComboBoxes.Add(ComboBox.SimpleIfValueType, true, "@BOY_40_CONFIG", "U_BOY_STYP");
            // The common SQL combo is bound to a user datasource, so the chosen structure is never
            // stored with the record.
            B1ComboBox comboCommonSql = ComboBoxes.Add(ComboBox.CommonSql, true, Userdatasource.CommonSql, 151);
            B1ComboBox comboCategory = ComboBoxes.Add(ComboBox.Category, true, "@BOY_40_CONFIG", "U_BOY_CATE", 200);

            B1Rectangle rectangleTrigger = Rectangles.Add(Rectangle.Trigger, 330, 260);
            B1Rectangle rectangleCondition = Rectangles.Add(Rectangle.Condition, 520, 375);
            B1Rectangle rectangleComments = Rectangles.Add(Rectangle.Comments, 330, 95);

            // Single-selection matrix. RemoveLine removes the one selected row.
            B1Matrix matrixLines = Matrixes.Add(Matrix.Lines.Uid, 400, 85, BoMatrixSelect.ms_Single);
            matrixLines.Columns.AddEditText(Matrix.Lines.Columns.Hash, "#", 25, false, true, "@BOY_40_CONFIGLINES", "VisOrder");
            matrixLines.Columns.AddEditText(Matrix.Lines.Columns.ConditionResult, Translation.ConditionResult, 187, true, true, "@BOY_40_CONFIGLINES", "U_BOY_RES");
            // The function column is a linked-button column that also owns the AdvancedThenExecute
            // choose-from-list. Both EventItem branches for this column depend on this setup.
            matrixLines.Columns.AddLinkedButton(Matrix.Lines.Columns.FunctionToExecute, Translation.FunctionToExecute, 170, true, true, "@BOY_40_CONFIGLINES", "U_BOY_UF", BoLinkedObject.lf_None).SetChooseFromList(ChooseFromList.AdvancedThenExecute, "Code");

            B1Button buttonAddLine = Buttons.Add(Button.AddLine, Translation.AddLineWithShortcut);
            B1Button buttonRemoveLine = Buttons.Add(Button.RemoveLine, Translation.RemoveLineWithShortcut);

            B1Button buttonExport = Buttons.AddBottomRight(Button.Export, SboTranslation.Export);
            B1Button buttonImport = Buttons.Add(Button.Import, SboTranslation.Import);
            B1Button buttonSelectUsers = Buttons.Add(Button.SelectUsers, "..", 20, 14);
            B1Button buttonCommonFormType = Buttons.Add(Button.CommonFormType, "..", 14, 14);
            B1Button buttonCommonMenuUid = Buttons.Add(Button.CommonMenuUid, "..", 14, 14);
            B1Button buttonCommonCharPressed = Buttons.Add(Button.CommonCharPressed, "..", 14, 14);

            B1LinkedButton linkedButtonSimpleThenExecute = LinkedButtons.Add(LinkedButton.SimpleThenExecute, editTextSimpleThenExecute.UniqueID, BoLinkedObject.lf_None);
            B1LinkedButton linkedButtonNoConditionThenExecute = LinkedButtons.Add(LinkedButton.NoConditionThenExecute, editTextNoConditionThenExecute.UniqueID, BoLinkedObject.lf_None);
            
            // Default buttons
            Buttons.AddOk();
            Buttons.AddCancel();

            //Form setup
            editTextNumber.Top = 5;
            // Right-aligns the Number field: 900 form width minus the 50 field width minus 20
            // gives a Left of 830.
            editTextNumber.Left = Width - editTextNumber.Width - 20;

            staticTextNumber.PlaceLeftTo(editTextNumber);
            staticTextName.Move(5, 5);
            editTextName.PlaceRightTo(staticTextName);
            staticTextSort.PlaceRightTo(editTextName);
            editTextSort.PlaceRightTo(staticTextSort);

            staticTextUsers.PlaceBelow(staticTextName);
            PlaceItems(2, true, staticTextUsers, edittextUsers);
            buttonSelectUsers.PlaceRightTo(edittextUsers, 1);
            radiobtnJustExecute.PlaceRightTo(buttonSelectUsers, 2);
            radioBtnTargetForSelectedFormsOnly.PlaceRightTo(radiobtnJustExecute);

            staticTextTrigger.Move(5, 40);
            rectangleTrigger.Move(5, 60);
            staticTextFormtype.Move(10, 70);
            PlaceItems(2, true, staticTextFormtype, editTextFormtype, staticTextItem, editTextItem, staticTextColumn, editTextColumn, staticTextRow, editTextRow, staticTextMenuUid, editTextMenuUid);
            // A negative offset of -12 places the hidden combo over the end of the form type edit
            // text, while the ".." button sits 1 to its right. The menu UID and key pairs below
            // use the same offsets.
            comboboxCommonFormType.PlaceRightTo(editTextFormtype, -12);
            buttonCommonFormType.PlaceRightTo(editTextFormtype, 1);
            comboboxCommonMenuUid.PlaceRightTo(editTextMenuUid, -12);
            buttonCommonMenuUid.PlaceRightTo(editTextMenuUid, 1);
            staticTextFormMode.PlaceBelow(staticTextMenuUid, 25);
            PlaceItems(2, true, staticTextFormMode, comboFormMode);
            staticTextEvent.PlaceBelow(staticTextFormMode, 5);
            PlaceItems(2, true, staticTextEvent, comboEvent);
            staticTextBeforeAction.PlaceBelow(staticTextEvent, 5);
            PlaceItems(2, true, staticTextBeforeAction, comboBeforeAction, staticTextActionSuccess, comboActionSuccess, staticTextItemChange, comboItemChange, staticTextInnerEvent, comboInnerEvent, statictextBubbleEvent, comboBubbleEvent);
            staticTextCharPressed.PlaceBelow(statictextBubbleEvent, 2);
            PlaceItems(4, true, staticTextCharPressed, editTextCharPressed, staticTextModifier, comboCharPressedModifier);
            comboboxCommonCharPressed.PlaceRightTo(editTextCharPressed, -12);
            buttonCommonCharPressed.PlaceRightTo(editTextCharPressed, 1);
            // These two moves shift the modifier label and combo 15 further right after PlaceItems
            // has positioned them.
            staticTextModifier.Move(15, 0);
            comboCharPressedModifier.Move(15, 0);
            checkBoxPreventEventLooping.PlaceBelow(editTextCharPressed);
            staticTextCharComment.PlaceBelow(editTextMenuUid);

            staticTextCondition.Move(350, 40);
            rectangleCondition.Move(350, 60);

            radioBtnNoConditionJustExecute.Move(355, 70);
            editTextNoConditionThenExecute.PlaceRightTo(radioBtnNoConditionJustExecute);    

            radioBtnSimpleCondition.PlaceBelow(radioBtnNoConditionJustExecute, 10);
            staticTextSimpleIfItem.PlaceBelow(radioBtnSimpleCondition);
            staticTextSimpleIfItem.Move(18, 0);
            editTextSimpleIfItem.PlaceRightTo(staticTextSimpleIfItem);
            editTextSimpleIfColumn.PlaceRightTo(editTextSimpleIfItem);
            comboSimpleIfComparer.PlaceRightTo(editTextSimpleIfColumn);
            staticTextSimpleValue.PlaceBelow(staticTextSimpleIfItem);
            editTextSimpleIfValue.PlaceRightTo(staticTextSimpleValue);
            comboSimpleIfValueType.PlaceRightTo(editTextSimpleIfValue);
            editTextSimpleThenExecute.PlaceRightTo(comboSimpleIfValueType);

            radioBtnSqlCondition.PlaceBelow(radioBtnSimpleCondition, 45);
            // Pushes the bound SQL text area far off-screen. Its value stays on the form for the
            // editor control and for validation.
            editTextSqlCondition.Move(-6000, -6000);
            matrixLines.PlaceBelow(radioBtnSqlCondition);
            // Shifts the matrix down by the text area's height plus 2, leaving room for the SQL
            // editor that the constructor places in that area.
            matrixLines.Move(18, editTextSqlCondition.Height + 2);
            matrixLines.PlaceRelatedButtons(5, buttonAddLine, buttonRemoveLine);

            // Common sql placement
            staticTextCommonSql.PlaceRightTo(radioBtnSqlCondition, 8);
            comboCommonSql.PlaceRightTo(staticTextCommonSql, 1);

            // Right bottom
            buttonImport.PlaceLeftTo(buttonExport);

            // Comments placement
            staticTextComments.Move(5, 325);
            rectangleComments.Move(5, 325);
            edittextComments.Move(10, 340);

            staticTextCategory.PlaceBelow(edittextComments);
            comboCategory.PlaceRightTo(staticTextCategory);
            
            // The Active check box sits 5 above button 1.
            checkboxActive.PlaceAboveEx("1", 5);

            //LinkButton Links
            editTextSimpleThenExecute.LinkToLinkButton(linkedButtonSimpleThenExecute);
            editTextNoConditionThenExecute.LinkToLinkButton(linkedButtonNoConditionThenExecute);

            //Tabs
            SetTabOrder(editTextName, editTextSort, editTextNumber, edittextUsers, editTextFormtype, editTextItem, editTextColumn, editTextRow, editTextMenuUid, comboFormMode,
                        comboEvent, comboBeforeAction, comboActionSuccess, comboItemChange, comboInnerEvent, comboBubbleEvent, editTextCharPressed, comboCharPressedModifier,
                        edittextComments, comboCategory, editTextNoConditionThenExecute, editTextSimpleIfItem, editTextSimpleIfColumn, comboSimpleIfComparer, editTextSimpleIfValue,
                        comboSimpleIfValueType, editTextSimpleThenExecute, comboCommonSql);

            // Left Right control
            buttonSelectUsers.LinkTo(edittextUsers);
            // Each LinkTo pairs an item with the item it is positioned against. When editing these
            // links, keep each pair matching the placement set up above.
            radiobtnJustExecute.LinkTo(buttonSelectUsers);
            radioBtnTargetForSelectedFormsOnly.LinkTo(buttonSelectUsers);
            staticTextSort.LinkTo(editTextName);
            editTextSort.LinkTo(staticTextSort);
            staticTextNumber.LinkTo(editTextSort);
            editTextNumber.LinkTo(staticTextNumber);
            comboInnerEvent.LinkTo(staticTextName);
            comboBubbleEvent.LinkTo(staticTextName);
            editTextCharPressed.LinkTo(staticTextName);
            comboCharPressedModifier.LinkTo(staticTextName);
            buttonCommonCharPressed.LinkTo(editTextCharPressed);
            rectangleComments.LinkTo(staticTextName);
            edittextComments.LinkTo(rectangleComments);
            checkBoxPreventEventLooping.LinkTo(editTextCharPressed);
            staticTextComments.LinkTo(staticTextTrigger);
            editTextNoConditionThenExecute.LinkTo(radioBtnNoConditionJustExecute);
            editTextSimpleIfItem.LinkTo(radioBtnNoConditionJustExecute);
            editTextSimpleIfColumn.LinkTo(radioBtnNoConditionJustExecute);
            comboSimpleIfComparer.LinkTo(radioBtnNoConditionJustExecute);
            editTextSimpleIfValue.LinkTo(radioBtnNoConditionJustExecute);
            comboSimpleIfValueType.LinkTo(radioBtnNoConditionJustExecute);
            editTextSimpleThenExecute.LinkTo(radioBtnNoConditionJustExecute);
            staticTextCommonSql.LinkTo(radioBtnSqlCondition);
            comboCommonSql.LinkTo(staticTextCommonSql);

            // Visual help
            Buttons.AddHelpButton(ComboBox.FormMode, true);
            // Adds help buttons next to the three-state and event combos and the sort field.
            Buttons.AddHelpButton(ComboBox.BeforeAction, true);
            Buttons.AddHelpButton(ComboBox.ActionSuccess, true);
            Buttons.AddHelpButton(ComboBox.ItemChange, true);
            Buttons.AddHelpButton(ComboBox.InnerEvent, true);
            Buttons.AddHelpButton(ComboBox.Event, true);
            Buttons.AddHelpButton(EditText.Sort, true);
            Buttons.AddHelpButton(ComboBox.BubbleEvent, true);
            // General
            BrowseBy = EditText.Number;
            // Applies Hebrew-language support before the layout is saved.
            AddSupportForHebrewLanguage();
            // Stores the layout built above. The check at the top of this method returns early
            // whenever a layout was loaded from XML.
            SaveToXML();
        }

        // Fills the valid values of every combo. It runs on each normal open and on each
        // log-instance open, after the layout already exists. The keys are enum integers converted
        // to strings, so they match the integers stored in the bound fields.
        private void SetupDefaultValues()
        {
            // Set default values
            ComboBoxEvent.ExpandType = BoExpandType.et_ValueDescription;
            // The event list comes from EventController. SetDefaultEventOptions and
            // ValidateConfiguration compare the stored event with BoEventTypes integers, so those
            // lists must use the same numbering.
            ComboBoxEvent.SetValidValues(EventController.GetEventsAsValidValues());
            ComboBoxFormMode.ExpandType = BoExpandType.et_ValueDescription;
            var formModesValidValues = new Dictionary<string, string>
                                           {
                                               { Convert.ToInt32(ValidationFormMode.All).ToString(), SboTranslation.All },
                                               { Convert.ToInt32(ValidationFormMode.Add).ToString(), SboTranslation.Add },
                                               { Convert.ToInt32(ValidationFormMode.Find).ToString(), SboTranslation.Find },
                                               { Convert.ToInt32(ValidationFormMode.Ok).ToString(), SboTranslation.Ok },
                                               { Convert.ToInt32(ValidationFormMode.Update).ToString(), SboTranslation.Update },
                                               { Convert.ToInt32(ValidationFormMode.OkAndUpdate).ToString(), Translation.OkUpdate },
                                               { Convert.ToInt32(ValidationFormMode.AddAndUpdate).ToString(), Translation.AddUpdate },
                                               { Convert.ToInt32(ValidationFormMode.AddAndOkAndUpdate).ToString(), Translation.AddOkUpdate },
                                               { Convert.ToInt32(ValidationFormMode.History).ToString(), Translation.HistoryMode },
                                               { Convert.ToInt32(ValidationFormMode.ReadOnly).ToString(), Translation.ReadOnly },
                                               { Convert.ToInt32(ValidationFormMode.OkAndHistory).ToString(), Translation.OkAndHistory },
                                               { Convert.ToInt32(ValidationFormMode.OkAndReadOnly).ToString(), Translation.OkAndReadOnly },
                                               { Convert.ToInt32(ValidationFormMode.OkAndHistoryAndReadOnly).ToString(), Translation.OkAndHistoryAndReadOnly },
                                           };
            // The form-mode combo lists single modes and combined modes. OpenForm stores the
            // chosen ValidationFormMode as its integer, which matches these keys.
            ComboBoxFormMode.SetValidValues(formModesValidValues);
            ComboBoxCharPressedModifier.ExpandType = BoExpandType.et_ValueDescription;
            var modifiersValidValues = new Dictionary<string, string>
                                           {
                                               {Convert.ToInt32(BoModifiersEnum.mt_None).ToString(), SboTranslation.None},
                                               {Convert.ToInt32(BoModifiersEnum.mt_ALT).ToString(), Translation.Alt},
                                               {Convert.ToInt32(BoModifiersEnum.mt_CTRL).ToString(), Translation.Ctrl},
                                               {Convert.ToInt32(BoModifiersEnum.mt_SHIFT).ToString(), Translation.Shift},
                                           };
            // The key modifiers are keyed by the integer of BoModifiersEnum.
            ComboBoxCharPressedModifier.SetValidValues(modifiersValidValues);

            // All five event flags use the same Ignore, True and False list.
            // CheckTriggerForWarnings reads two of them back from the datasource.
            ComboBoxBeforeAction.ExpandType = BoExpandType.et_ValueDescription;
            FillComboboxIgnoreTrueFalse(ComboBoxBeforeAction);
            ComboBoxActionSuccess.ExpandType = BoExpandType.et_ValueDescription;
            FillComboboxIgnoreTrueFalse(ComboBoxActionSuccess);
            ComboBoxItemChange.ExpandType = BoExpandType.et_ValueDescription;
            FillComboboxIgnoreTrueFalse(ComboBoxItemChange);
            ComboBoxInnerEvent.ExpandType = BoExpandType.et_ValueDescription;
            FillComboboxIgnoreTrueFalse(ComboBoxInnerEvent);
            ComboBoxBubbleEvent.ExpandType = BoExpandType.et_ValueDescription;
            FillComboboxIgnoreTrueFalse(ComboBoxBubbleEvent);
        
            ComboBoxSimpleIfComparer.ExpandType = BoExpandType.et_ValueDescription;
            FillComboboxComparerTypes(ComboBoxSimpleIfComparer);
            ComboBoxSimpleIfValueType.ExpandType = BoExpandType.et_ValueDescription;
            FillComboboxValueTypes(ComboBoxSimpleIfValueType);

            // The common lists are filled after the bound combos. The form type list can throw out
            // of this method because its lookups are not wrapped in a try.
            FillCommonSql();
            FillCommonFormType();
            FillCommonMenuUid();
            FillCommonCharPressed();

            // Categories come from ConfigurationCategoriesController.
            ComboBoxCategory.SetValidValues(ConfigurationCategoriesController.GetCategoriesAsValidValues());
        }

        // Each entry is keyed by a form type, and its text is the form's title from the
        // application's resource data, prefixed with a menu section caption. Some entries depend
        // on state: the purchase quotation entry needs a supporting version, Production and MRP
        // entries need those functions not hidden, and the Financials entry picks one of two form
        // types by database localization. Every form type must appear only once, or Dictionary.Add
        // throws.
        private void FillCommonFormType()
        {
            B1CompanyInfo b1CompanyInfo = B1CompanyInfo.GetCompanyInfo();
            Dictionary<string, string> validValues = new Dictionary<string, string>();
            CreateFormTypeValidValue(validValues, String.Empty, "169");
            CreateFormTypeValidValue(validValues, String.Empty, "320");
            CreateFormTypeValidValue(validValues, String.Empty, "134");
            CreateFormTypeValidValue(validValues, String.Empty, "150");
            CreateFormTypeValidValue(validValues, String.Empty, "60100");

            // Each prefix is a top-level menu caption with '&' removed. For example, a caption
            // written "&Sales" becomes "Sales", so the entry reads "Sales > <form title>".
            string prefix = B1MenuItem.MainMenuSections.Sales.String.Replace("&", String.Empty);
            CreateFormTypeValidValue(validValues, prefix, "149");
            CreateFormTypeValidValue(validValues, prefix, "139");
            CreateFormTypeValidValue(validValues, prefix, "140");
            CreateFormTypeValidValue(validValues, prefix, "180");
            CreateFormTypeValidValue(validValues, prefix, "65300");
            CreateFormTypeValidValue(validValues, prefix, "65308");
            CreateFormTypeValidValue(validValues, prefix, "133");
            CreateFormTypeValidValue(validValues, prefix, "60091");
            CreateFormTypeValidValue(validValues, prefix, "179");

            prefix = B1MenuItem.MainMenuSections.Purchasing.String.Replace("&", String.Empty);
            if (SboVersion.IsPurchaseQuotationSupported())
            {
                CreateFormTypeValidValue(validValues, prefix, "540000988");
            }

            CreateFormTypeValidValue(validValues, prefix, "142");
            CreateFormTypeValidValue(validValues, prefix, "143");
            CreateFormTypeValidValue(validValues, prefix, "182");
            CreateFormTypeValidValue(validValues, prefix, "65301");
            CreateFormTypeValidValue(validValues, prefix, "65309");
            CreateFormTypeValidValue(validValues, prefix, "141");
            CreateFormTypeValidValue(validValues, prefix, "60092");
            CreateFormTypeValidValue(validValues, prefix, "181");
            CreateFormTypeValidValue(validValues, prefix, "992");

            prefix = B1MenuItem.MainMenuSections.Service.String.Replace("&", String.Empty);
            CreateFormTypeValidValue(validValues, prefix, "60150");
            CreateFormTypeValidValue(validValues, prefix, "60110");
            CreateFormTypeValidValue(validValues, prefix, "60126");
            CreateFormTypeValidValue(validValues, prefix, "60120");

            prefix = B1MenuItem.MainMenuSections.Inventory.String.Replace("&", String.Empty);
            CreateFormTypeValidValue(validValues, prefix, "721");
            CreateFormTypeValidValue(validValues, prefix, "720");
            CreateFormTypeValidValue(validValues, prefix, "940");
            CreateFormTypeValidValue(validValues, prefix, "80");
            CreateFormTypeValidValue(validValues, prefix, "81");
            CreateFormTypeValidValue(validValues, prefix, "85");
            CreateFormTypeValidValue(validValues, prefix, "155");

            if (b1CompanyInfo.HiddenFunctions.IsProductionHidden == false)
            {
                prefix = B1MenuItem.MainMenuSections.Production.String.Replace("&", String.Empty);
                CreateFormTypeValidValue(validValues, prefix, "672");
                CreateFormTypeValidValue(validValues, prefix, "65211");
                CreateFormTypeValidValue(validValues, prefix, "65214");
                CreateFormTypeValidValue(validValues, prefix, "65213");
            }

            prefix = B1MenuItem.MainMenuSections.Banking.String.Replace("&", String.Empty);
            CreateFormTypeValidValue(validValues, prefix, "170");
            CreateFormTypeValidValue(validValues, prefix, "426");
            prefix = B1MenuItem.MainMenuSections.Financials.String.Replace("&", String.Empty);
            // Only a localization of exactly "US" selects the first form type here. Every other
            // localization gets the second.
            CreateFormTypeValidValue(validValues, prefix, Addon.CurrentDatabaseLocalization == "US" ? "390" : "392");
            if (b1CompanyInfo.HiddenFunctions.IsMrpHidden == false)
            {
                prefix = B1MenuItem.MainMenuSections.Mrp.String.Replace("&", String.Empty);
                CreateFormTypeValidValue(validValues, prefix, "65201");
                CreateFormTypeValidValue(validValues, prefix, "65000");
            }
            // KeyOther is added last, so the "other" entry always closes the list.
            validValues.Add(KeyOther, Translation.Other);
            ComboBoxCommonFormType.SetValidValues(validValues);
        }

        // Entries come from the Data and Files menu sections, keyed by menu UID and labelled
        // "section > item". Each UID must appear only once, or Dictionary.Add throws.
        private void FillCommonMenuUid()
        {
            Dictionary<string, string> validValues = new Dictionary<string, string>();
            string prefix = B1MenuItem.TopmenuSections.Data.String.Replace("&", String.Empty);
            CreateMenuUidValidValue(validValues, prefix, "1281");
            CreateMenuUidValidValue(validValues, prefix, "1282");
            CreateMenuUidValidValue(validValues, prefix, "1290");
            CreateMenuUidValidValue(validValues, prefix, "1288");
            CreateMenuUidValidValue(validValues, prefix, "1289");
            CreateMenuUidValidValue(validValues, prefix, "1291");
            CreateMenuUidValidValue(validValues, prefix, "1283");
            CreateMenuUidValidValue(validValues, prefix, "1284");
            CreateMenuUidValidValue(validValues, prefix, "1286");
            CreateMenuUidValidValue(validValues, prefix, "1285");
            CreateMenuUidValidValue(validValues, prefix, "1287");
            CreateMenuUidValidValue(validValues, prefix, "1292");
            CreateMenuUidValidValue(validValues, prefix, "1293");
            CreateMenuUidValidValue(validValues, prefix, "1299");
            CreateMenuUidValidValue(validValues, prefix, "1294");
            
            string menuUidFilesPrefix = B1MenuItem.TopmenuSections.Files.String.Replace("&", String.Empty);
            CreateMenuUidValidValue(validValues, menuUidFilesPrefix, "514");
            CreateMenuUidValidValue(validValues, menuUidFilesPrefix, "5907");
            CreateMenuUidValidValue(validValues, menuUidFilesPrefix, "518");
            CreateMenuUidValidValue(validValues, menuUidFilesPrefix, "519");
            CreateMenuUidValidValue(validValues, menuUidFilesPrefix, "520");
            CreateMenuUidValidValue(validValues, menuUidFilesPrefix, "524");
            CreateMenuUidValidValue(validValues, menuUidFilesPrefix, "523");
            CreateMenuUidValidValue(validValues, menuUidFilesPrefix, "526");
            
            validValues.Add(KeyOther, Translation.Other);
            ComboBoxCommonMenuUid.SetValidValues(validValues);
        }

        // Keys are codes as strings and the labels match the names used in ShowCharPressedInfo.
        // Letters use the codes 97 to 122 with uppercase labels, so choosing "A" stores "97".
        private void FillCommonCharPressed()
        {
            Dictionary<string, string> validValues = new Dictionary<string, string>
                                                         {
                                                             { "13", "ENTER" },
                                                             { "9", "TAB" },
                                                             { "8", "BACKSPACE" },
                                                             { "32", "SPACE" },
                                                             { "33", "PAGEUP" },
                                                             { "34", "PAGEDOWN" },
                                                             { "35", "END" },
                                                             { "36", "HOME" },
                                                             { "46", "DELETE" },
                                                             { "38", "UPARROW" },
                                                             { "37", "LEFTARROW" },
                                                             { "40", "DOWNARROW" },
                                                             { "39", "RIGHTARROW" },
                                                             { "48", "0" },
                                                             { "49", "1" },
                                                             { "50", "2" },
                                                             { "51", "3" },
                                                             { "52", "4" },
                                                             { "53", "5" },
                                                             { "54", "6" },
                                                             { "55", "7" },
                                                             { "56", "8" },
                                                             { "57", "9" },
                                                             { "97", "A" },
                                                             { "98", "B" },
                                                             { "99", "C" },
                                                             { "100", "D" },
                                                             { "101", "E" },
                                                             { "102", "F" },
                                                             { "103", "G" },
                                                             { "104", "H" },
                                                             { "105", "I" },
                                                             { "106", "J" },
                                                             { "107", "K" },
                                                             { "108", "L" },
                                                             { "109", "M" },
                                                             { "110", "N" },
                                                             { "111", "O" },
                                                             { "112", "P" },
                                                             { "113", "Q" },
                                                             { "114", "R" },
                                                             { "115", "S" },
                                                             { "116", "T" },
                                                             { "117", "U" },
                                                             { "118", "V" },
                                                             { "119", "W" },
                                                             { "120", "X" },
                                                             { "121", "Y" },
                                                             { "122", "Z" },
                                                             { KeyOther, Translation.Other },
                                                         };
            ComboBoxCommonCharPressed.SetValidValues(validValues);
        }

        // Builds one entry. For example, prefix "Sales" and a form whose title is "T" give the
        // text "Sales > T", while an empty prefix leaves just "T". GetFormInfo is called without a
        // try, so a failure propagates to the caller.
        private void CreateFormTypeValidValue(IDictionary<string, string> validValues, string prefix, string formType)
        {
            string formTypeName = Connection.SboApplication.ResourceData.GetFormInfo(formType).Title;

            if (!String.IsNullOrEmpty(prefix))
            {
                formTypeName = String.Format("{0} > {1}", prefix, formTypeName);
            }
            validValues.Add(formType, formTypeName);
        }

        // Starts with the UID as the label and replaces it with the menu caption, without '&',
        // when the lookup succeeds. A failed lookup is ignored and leaves the number, giving
        // "<prefix> > 1290" for example.
        private void CreateMenuUidValidValue(IDictionary<string, string> validValues, string prefix, string menuUid)
        {
            string menuName = menuUid;
            try
            {
                menuName = B1MenuItem.GetMenuItem(menuUid).String.Replace("&", String.Empty);
            }
            catch
            {
                // ignored
            }

            if (!String.IsNullOrEmpty(prefix))
            {
                menuName = String.Format("{0} > {1}", prefix, menuName);
            }
            validValues.Add(menuUid, menuName);
        }

        // On a HANA connection only the None and two CASE structures are offered. Other
        // connections also offer IF and IF / ELSE. The None entry has empty text, so the combo can
        // show a blank choice.
        private void FillCommonSql()
        {
            Dictionary<string, string> validValues;

            if (Addon.IsHanaConnection)
            {
                validValues = new Dictionary<string, string>()
                                      {
                                          { Convert.ToInt32(SqlStructures.None).ToString(), String.Empty },
                                          { Convert.ToInt32(SqlStructures.CaseSimple).ToString(), "SELECT CASE (Style 1)" },
                                          { Convert.ToInt32(SqlStructures.CaseAdvanced).ToString(), "SELECT CASE (Style 2)" },
                                      };
            }
            else
            {
                validValues = new Dictionary<string, string>()
                                      {
                                          { Convert.ToInt32(SqlStructures.None).ToString(), String.Empty },
                                          { Convert.ToInt32(SqlStructures.If).ToString(), "IF" },
                                          { Convert.ToInt32(SqlStructures.IfElse).ToString(), "IF / ELSE" },
                                          { Convert.ToInt32(SqlStructures.CaseSimple).ToString(), "SELECT CASE (Style 1)" },
                                          { Convert.ToInt32(SqlStructures.CaseAdvanced).ToString(), "SELECT CASE (Style 2)" },
                                      };
            }
            ComboBoxCommonSql.SetValidValues(validValues);
        }

        // Value types for the simple condition. ValidateConfiguration restricts which comparers
        // each type may be used with.
        private static void FillComboboxValueTypes(B1ComboBox combobox)
        {
            var validValues = new Dictionary<string, string>
                                  {
                                      { Convert.ToInt32(DynamicItemDataFormatType.Date).ToString(), SboTranslation.Date },
                                      { Convert.ToInt32(DynamicItemDataFormatType.Currency).ToString(), SboTranslation.Currency },
                                      { Convert.ToInt32(DynamicItemDataFormatType.Number).ToString(), SboTranslation.Number },
                                      { Convert.ToInt32(DynamicItemDataFormatType.String).ToString(), Translation.StringAka0 }
                                  };
            combobox.SetValidValues(validValues);
        }

        // Lists every ValidationComparer value. ValidateConfiguration rejects some of them for
        // certain value types.
        private static void FillComboboxComparerTypes(B1ComboBox combobox)
        {
            var validValues = new Dictionary<string, string>
                                  {
                                      { Convert.ToInt32(ValidationComparer.Contains).ToString(), SboTranslation.Contains },
                                      { Convert.ToInt32(ValidationComparer.EndsWith).ToString(), Translation.EndWith },
                                      { Convert.ToInt32(ValidationComparer.Equal).ToString(), Translation.EqualsWith },
                                      { Convert.ToInt32(ValidationComparer.GreaterThan).ToString(), SboTranslation.GreaterThan },
                                      { Convert.ToInt32(ValidationComparer.GreaterThanOrEqual).ToString(), SboTranslation.GreaterThanOrEqual },
                                      { Convert.ToInt32(ValidationComparer.LessThan).ToString(), SboTranslation.LessThan },
                                      { Convert.ToInt32(ValidationComparer.LessThanOrEqual).ToString(), SboTranslation.LessThanOrEqual },
                                      { Convert.ToInt32(ValidationComparer.NotContains).ToString(), Translation.DoesNotContain}, 
                                      { Convert.ToInt32(ValidationComparer.NotEndsWith).ToString(), Translation.DoesNotEndWith},
                                      { Convert.ToInt32(ValidationComparer.NotEquals).ToString(), SboTranslation.NotEqual },
                                      { Convert.ToInt32(ValidationComparer.NotStartsWith).ToString(), Translation.DoesNotStartWith },
                                      { Convert.ToInt32(ValidationComparer.StartsWith).ToString(), SboTranslation.StartsWith },
                                  };
            combobox.SetValidValues(validValues);
        }

        // Shared by the five event flag combos.
        private static void FillComboboxIgnoreTrueFalse(B1ComboBox combobox)
        {
            var validValues = new Dictionary<string, string>
                                  {
                                      {Convert.ToInt32(Validation3State.Ignore).ToString(), SboTranslation.Ignore},
                                      {Convert.ToInt32(Validation3State.True).ToString(), Translation.True},
                                      {Convert.ToInt32(Validation3State.False).ToString(), Translation.False}
                                  };
            combobox.SetValidValues(validValues);
        }

        // BeforeAction defaults to True, except for got-focus and lost-focus events, which get
        // False. InnerEvent is always reset to Ignore. Event value 999 also writes "169" into the
        // form type field. BeforeAction is set with SelectByValue, while InnerEvent is set
        // directly on the datasource.
        private void SetDefaultEventOptions()
        {
            Validation3State beforaction = Validation3State.True;
            Validation3State inneraction = Validation3State.Ignore;
            switch (ComboBoxEvent.GetDataSourceValueAsInteger())
            {
                case (int)BoEventTypes.et_GOT_FOCUS:
                    beforaction = Validation3State.False;
                    break;
                case (int)BoEventTypes.et_LOST_FOCUS:
                    beforaction = Validation3State.False;
                    break;
                case 999:
                    EditTextFormType.ValueAsString = "169";
                    break;
            }
           
            ComboBoxInnerEvent.SetDatasourceValue(Convert.ToInt32(inneraction));
            ComboBoxBeforeAction.SelectByValue(Convert.ToInt32(beforaction));
        }

        // The checks run in order, and the first failure writes a status bar error and returns
        // false. Name, sort, form type and menu UID for menu events are checked first, then the
        // checks for the selected condition type. A sort of 0 counts as missing.
        private bool ValidateConfiguration()
        {
            if (EditTextName.GetDataSourceValueAsString() == String.Empty || EditTextSort.GetDataSourceValueAsInteger() == 0)
            {
                Notification.StatusbarError(Translation.NameOrASortNumberIsMissing);
                return false;
            }

            if (EditTextFormType.GetDataSourceValueAsString() == String.Empty)
            {
                Notification.StatusbarError(Translation.CurrentConfigurationDoesNotIncludeAFormtype);
                return false;
            }

            // This check reads the combo's SelectedValue and the edit text's ValueAsString, while
            // the other checks read the datasource.
            if(ComboBoxEvent.SelectedValue == Convert.ToInt32(BoEventTypes.et_MENU_CLICK).ToString() && EditTextMenuUid.ValueAsString == String.Empty)
            {
                Notification.StatusbarError(Translation.TheMenuEventYouNeedToSpecifyAMenuUid);
                return false; 
            }

            // Reads the condition type that the option buttons write into U_BOY_TYPE. A value that
            // matches none of the three cases passes without further checks.
            ValidationConditionType conditionType = (ValidationConditionType)Dbds.GetValueAsInteger("U_BOY_TYPE");

            switch (conditionType)
            {
                case ValidationConditionType.Simple:
                {
                    if (EditTextSimpleIfItem.GetDataSourceValueAsString() == String.Empty || EditTextSimpleThenExecute.GetDataSourceValueAsString() == String.Empty)
                    {
                        Notification.StatusbarError(Translation.WhenChoosingSimpleConditionAnItemAndAUniversalFunctionMustBeSet);
                        return false;
                    }

                    ValidationComparer comparer = (ValidationComparer)ComboBoxSimpleIfComparer.GetDataSourceValueAsInteger();
                    DynamicItemDataFormatType valueType = (DynamicItemDataFormatType)ComboBoxSimpleIfValueType.GetDataSourceValueAsInteger();

                    // The ordering comparers reject a String value type. Contains, NotContains,
                    // StartsWith and EndsWith reject Number, Currency and Date. For example,
                    // StartsWith with Date fails, while Equal passes with any type.
                    switch (comparer)
                    {
                        case ValidationComparer.LessThan:
                        case ValidationComparer.GreaterThan:
                        case ValidationComparer.LessThanOrEqual:
                        case ValidationComparer.GreaterThanOrEqual:
                        {
                            if (valueType == DynamicItemDataFormatType.String)
                            {
                                Notification.StatusbarError(Translation.ComparetypeLessThanCannotBeUsedWithStrings);
                                return false;
                            }
                            break;
                        }
                        case ValidationComparer.Contains:
                        {
                            switch (valueType)
                            {
                                case DynamicItemDataFormatType.Number:
                                case DynamicItemDataFormatType.Currency:
                                case DynamicItemDataFormatType.Date:
                                {
                                    Notification.StatusbarError(Translation.ComparetypeContainsCanOnlyUseFormatTypeString); 
                                    return false;
                                }
                            }
                            break;
                        }
                        case ValidationComparer.NotContains:
                        {
                            switch (valueType)
                            {
                                case DynamicItemDataFormatType.Number:
                                case DynamicItemDataFormatType.Currency:
                                case DynamicItemDataFormatType.Date:
                                {
                                    Notification.StatusbarError(Translation.ComparetypeNotContainsCanOnlyUseFormatTypeString);
                                    return false;
                                }
                            }
                            break;
                        }
                        case ValidationComparer.StartsWith:
                        {
                            switch (valueType)
                            {
                                case DynamicItemDataFormatType.Number:
                                case DynamicItemDataFormatType.Currency:
                                case DynamicItemDataFormatType.Date:
                                {
                                    Notification.StatusbarError(Translation.ComparetypeStartsWithCanOnlyUseFormatTypeString);
                                    return false;
                                }
                            }
                            break;
                        }
                        case ValidationComparer.EndsWith:
                        {
                            switch (valueType)
                            {
                                case DynamicItemDataFormatType.Number:
                                case DynamicItemDataFormatType.Currency:
                                case DynamicItemDataFormatType.Date:
                                {
                                    Notification.StatusbarError(Translation.ComparetypeEndsWithCanOnlyUseFormatTypeString);
                                    return false;
                                }
                            }
                            break;
                        }
                    }
                        break;
                }
                case ValidationConditionType.Advanced:
                {
                    // The editor text has already been written into this field by SendSqlBackToUdo
                    // before Validate runs.
                    if (EditTextAdvancedSql.GetDataSourceValueAsString() == String.Empty)
                    {
                        Notification.StatusbarError(Translation.WhenChoosingSqlConditionASqlStatementMustBeSet);
                        return false;
                    }

                    if (MatrixLines.RowCount == 0)
                    {
                        Notification.StatusbarError(Translation.WhenChoosingSqlConditionAtLeastOneConditionresultLineMustBeAdded);
                        return false;
                    }

                    // Only row 1 is loaded and checked, so a first row with an empty condition
                    // result fails even if later rows are filled.
                    MatrixLines.GetLineData(1);

                    if(String.IsNullOrEmpty(MatrixLines.Columns[Matrix.Lines.Columns.ConditionResult].GetDataSourceValueAsString()))
                    {
                        Notification.StatusbarError(Translation.WhenChoosingSqlConditionAtLeastOneConditionresultLineMustBeAdded);
                        return false;
                    }
                    break;
                }
                case ValidationConditionType.NoCondition:
                {
                    if (EditTextNoConditionThenExecute.GetDataSourceValueAsString() == String.Empty)
                    {
                        Notification.StatusbarError(Translation.WhenChoosingNoConditionANoConditionUniversalFunctionMustBeSet);
                        return false;
                    }
                    break;
                }
            }

            return true;
        }

        // Returns true when the function's type code equals the literal compared below and the
        // configured event is not et_FORM_LOAD. Validate then asks the user before saving.
        private bool ShowContentCreatorWarning(string universalFunctionToActivate, int eventType)
        {
            bool showWarning = false;

            if (UniversalFunctionController.GetUniversalFunctionType(universalFunctionToActivate) == "00000004" && eventType != (int)BoEventTypes.et_FORM_LOAD)
            {
                showWarning = true;
            }
            return showWarning;
        }
        
        // Matrix of condition result lines, bound to DbdsLines.
        private B1Matrix MatrixLines
        {
            get { return Matrixes[Matrix.Lines.Uid]; }
        }
        
        // Header datasource. CheckTriggerForWarnings, SendSqlToUserControl and
        // ValidateConfiguration read raw field values from it.
        private B1DBDatasource Dbds
        {
            get { return DBDatasources["@BOY_40_CONFIG"]; }
        }

        #region B1Controls

        //Comboboxes
        private B1ComboBox ComboBoxEvent
        {
            // Each accessor looks the control up by id on every call, so it works only once
            // DesignForm or the XML load has created that id.
            get { return ComboBoxes[ComboBox.Event]; }
        }

        private B1ComboBox ComboBoxFormMode
        {
            get { return ComboBoxes[ComboBox.FormMode]; }
        }

        private B1ComboBox ComboBoxCharPressedModifier
        {
            get { return ComboBoxes[ComboBox.CharPressedModifier]; }
        }

        private B1ComboBox ComboBoxBeforeAction
        {
            get { return ComboBoxes[ComboBox.BeforeAction]; }
        }

        private B1ComboBox ComboBoxActionSuccess
        {
            get { return ComboBoxes[ComboBox.ActionSuccess]; }
        }

        private B1ComboBox ComboBoxItemChange
        {
            get { return ComboBoxes[ComboBox.ItemChange]; }
        }

        private B1ComboBox ComboBoxInnerEvent
        {
            get { return ComboBoxes[ComboBox.InnerEvent]; }
        }
       
        private B1ComboBox ComboBoxBubbleEvent
        {
            get { return ComboBoxes[ComboBox.BubbleEvent]; }
        }

        private B1ComboBox ComboBoxSimpleIfComparer
        {
            get { return ComboBoxes[ComboBox.SimpleIfComparer]; }
        }

        private B1ComboBox ComboBoxSimpleIfValueType
        {
            get { return ComboBoxes[ComboBox.SimpleIfValueType]; }
        }

        private B1ComboBox ComboBoxCategory
        {
            get { return ComboBoxes[ComboBox.Category]; }
        }

        private B1ComboBox ComboBoxCommonFormType
        {
            get { return ComboBoxes[ComboBox.CommonFormType]; }
        }

        private B1ComboBox ComboBoxCommonMenuUid
        {
            get { return ComboBoxes[ComboBox.CommonMenuUid]; }
        }

        private B1ComboBox ComboBoxCommonCharPressed
        {
            get { return ComboBoxes[ComboBox.CommonCharPressed]; }
        }

        private B1ComboBox ComboBoxCommonSql
        {
            get { return ComboBoxes[ComboBox.CommonSql]; }
        }

        // Edittexts
        private B1EditText EditTextFormType
        {
            get { return EditTexts[EditText.FormType]; }
        }

        private B1EditText EditTextName
        {
            get { return EditTexts[EditText.Name]; }
        }

        private B1EditText EditTextSort
        {
            get { return EditTexts[EditText.Sort]; }
        }

        private B1EditText EditTextMenuUid
        {
            get { return EditTexts[EditText.MenuUid]; }
        }

        private B1EditText EditTextSimpleIfItem
        {
            get { return EditTexts[EditText.SimpleIfItem]; }
        }
        
        private B1EditText EditTextSimpleThenExecute
        {
            get { return EditTexts[EditText.SimpleThenExecute]; }
        }
        
        private B1EditText EditTextAdvancedSql
        {
            get { return EditTexts[EditText.AdvancedSql]; }
        }

        private B1EditText EditTextNoConditionThenExecute
        {
            get { return EditTexts[EditText.NoConditionThenExecute]; }
        }

        // Radiobuttons
        private B1OptionBtn RadioButtonNoCondition
        {
            get { return OptionBtns[RadioButton.NoCondition]; }
        }

        // Userdatasources
        private B1UserDatasource UserdatasourceCommonSql
        {
            get { return UserDatasources[Userdatasource.CommonSql]; }
        }
       
        private B1EditText EditTextCharPressed
        {
            get { return EditTexts[EditText.CharPressed]; }
        }

        private B1Item RectangleComments
        {
            get { return Items[Rectangle.Comments]; }
        }
        
        private B1EditText EditTextComments
        {
            get { return EditTexts[EditText.Comments]; }
        }

        private B1CheckBox CheckboxPreventEventLooping
        {
            get { return CheckBoxes[Checkbox.PreventEventLooping]; }
        }
        
        private B1StaticText StaticTextComments
        {
            get { return StaticTexts[StaticText.Comments]; }
        }

        private B1StaticText StaticTextCommonSql
        {
            get { return StaticTexts[StaticText.CommonSql]; }
        }

        private B1OptionBtn RadioButtonUserInclude
        {
            get { return OptionBtns[RadioButton.UserInclude]; }
        }

        private B1OptionBtn RadioButtonUserExclude
        {
            get { return OptionBtns[RadioButton.UserExclude]; }
        }

        private B1EditText EditTextNumber
        {
            get { return EditTexts[EditText.Number]; }
        }

        private B1StaticText StaticTextSort
        {
            get { return StaticTexts[StaticText.Sort]; }
        }

        private B1StaticText StaticTextNumber
        {
            get { return StaticTexts[StaticText.Number]; }
        }
        
        #endregion B1Controls

        #region Help
        // TopicId is set after the base call, so this topic is the one used for this form.
        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);
            e.TopicId = "B1ValidationSystem";
        }
        #endregion Help
    
        #region IdsConstants

        // Item ids must be unique within the form and must match the layout saved by SaveToXML.
        // Changing one changes which item every handler and the loaded XML refer to.
        private struct Button
        {
            public const string AddLine = "BOY_35";
            public const string RemoveLine = "BOY_36";
            public const string Import = "BOY_65";
            public const string Export = "BOY_66";
            public const string SelectUsers = "BOY_69";
            public const string CommonFormType = "BOY_75";
            public const string CommonMenuUid = "BOY_76";
            public const string CommonCharPressed = "BOY_81";
        }

        private struct Checkbox
        {
            public const string Active = "BOY_24";
            public const string PreventEventLooping = "BOY_CK1";
        }

        private struct ChooseFromList
        {
            public const string SimpleThenExecute = "BOY_51";
            public const string AdvancedThenExecute = "BOY_52";
            public const string NoConditionThenExecute = "BOY_58";
        }

        public struct ChooseFromListForm
        {
            public struct Button
            {
                public const string New = "BOY_40_1";
            }
        }

        // Public, unlike most of these id structs. EditText.AdvancedSql, for example, is passed to
        // HanaHelpConverterForm, and ComboBox and EditText are given to the user-selection and
        // auto-number helpers.
        public struct ComboBox
        {
            public const string BeforeAction = "BOY_25";
            public const string ActionSuccess = "BOY_26";
            public const string ItemChange = "BOY_27";
            public const string InnerEvent = "BOY_28";
            public const string Event = "BOY_29";
            public const string FormMode = "BOY_30";
            public const string CharPressedModifier = "BOY_31";
            public const string SimpleIfValueType = "BOY_32";
            public const string SimpleIfComparer = "BOY_33";
            public const string CommonSql = "BOY_71";
            public const string CommonFormType = "BOY_74";
            public const string CommonMenuUid = "BOY_77";
            public const string CommonCharPressed = "BOY_80";
            public const string BubbleEvent = "BOY_84";
            public const string Category = "BOY_C1";
        }

        public struct EditText
        {
            public const string Number = "BOY_14";
            public const string Name = "BOY_15";
            public const string FormType = "BOY_16";
            public const string Item = "BOY_17";
            public const string Column = "BOY_18";
            public const string Row = "BOY_19";
            public const string CharPressed = "BOY_20";
            public const string SimpleIfItem = "BOY_21";
            public const string SimpleIfValue = "BOY_22";
            public const string AdvancedSql = "BOY_23";
            public const string Comments = "BOY_42";
            public const string SimpleThenExecute = "BOY_34";
            public const string Sort = "BOY_49";
            public const string SimpleIfColumn = "BOY_50";
            public const string NoConditionThenExecute = "BOY_56";
            public const string Users = "BOY_62";
            public const string MenuUid = "BOY_68";
        }

        private struct LinkedButton
        {
            public const string SimpleThenExecute = "BOY_53";
            public const string NoConditionThenExecute = "BOY_57";
        }

        // The matrix id and its three column ids. EventItem tests the column ids and DesignForm
        // binds the columns to @BOY_40_CONFIGLINES.
        private struct Matrix
        {
            public struct Lines
            {
                public const string Uid = "BOY_41";

                public struct Columns
                {
                    public const string Hash = "BOY_41a";
                    public const string ConditionResult = "BOY_41b";
                    public const string FunctionToExecute = "BOY_41c";
                }
            }
        }

        // The first three ids are the condition option buttons that share U_BOY_TYPE. The last two
        // are the user include and exclude pair that share U_BOY_USRS.
        private struct RadioButton
        {
            public const string SimpleCondition = "BOY_39";
            public const string Sqlcondition = "BOY_40";
            public const string NoCondition = "BOY_59";
            public const string UserInclude = "BOY_63";
            public const string UserExclude = "BOY_64";
        }

        private struct Rectangle
        {
            public const string Trigger = "BOY_37";
            public const string Condition = "BOY_38";
            public const string Comments = "BOY_54";
        }

        private struct StaticText
        {
            public const string Number = "BOY_1";
            public const string Name = "BOY_2";
            public const string Trigger = "BOY_3";
            public const string FormType = "BOY_4";
            public const string Event = "BOY_5";
            public const string Item = "BOY_6";
            public const string Column = "BOY_7";
            public const string Row = "BOY_8";
            public const string FormMode = "BOY_9";
            public const string CharPressed = "BOY_10";
            public const string Modifier = "BOY_11";
            public const string SimpleIfItem = "BOY_12";
            public const string BeforeAction = "BOY_43";
            public const string ActionSucess = "BOY_44";
            public const string ItemChanged = "BOY_45";
            public const string InnerEvent = "BOY_46";
            public const string Condition = "BOY_47";
            public const string Sort = "BOY_48";
            public const string Comments = "BOY_55";
            public const string SimpleValue = "BOY_60";
            public const string Users = "BOY_61";
            public const string MenuUid = "BOY_67";
            public const string CommonSql = "BOY_70";
            public const string TipSemiColon = "BOY_82";
            public const string BubbleEvent = "BOY_83";
            public const string Category = "BOY_S1";
        }

        // Ids of the user datasources behind the common-value combos. Their values live only on
        // the form and are never saved with a configuration.
        private struct Userdatasource
        {
            public const string CommonSql = "BOY_72";
            public const string CommonFormType = "BOY_73";
            public const string CommonMenuUid = "BOY_78";
            public const string CommonCharPressed = "BOY_79";
        }
  
        #endregion IdsConstants

    }
}
