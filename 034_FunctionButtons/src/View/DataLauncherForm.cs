/*
 * Shows the data launcher window for one parent form: a grid of stored lines, each with
 * description, data text and sort position, for the parent's form type and key; a combo of the
 * functions tied to the selected line; and buttons to start, add, edit, remove and reorder lines.
 * OpenForm records the parent's UID, type and key in user datasources, which the handlers read
 * back. Clicking a line fills the combo, and Start resolves the line's data text against the
 * parent form before handing it to the chosen function. Add and Edit open DataLauncherAddForm,
 * which calls the public ShowDataLauncherGridData and ClearDataLauncherFunctions to refresh this
 * window after saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FunctionButtons.Control;
using FunctionButtons.LRF;
using FunctionButtons.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.Businesslogic.FormInfo;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Notification = SBO.UI.Notification;

namespace FunctionButtons.View
{
    public class DataLauncherForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_BUTTON_DL";

        public DataLauncherForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        /// <summary>
        /// Dispatches clicks and button presses to the handlers below; the handlers that act on a
        /// line use the first selected grid row and the datasources set in OpenForm.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            //disable the ability for users to sort the datalauncher with ctrl+click on the column headers
            pVal.DisableGridColumnSelect(FormType, Grid.Lines);
            if (pVal.FormTypeEx == FormType)
            {
                // A click with row -1, the column header, selects nothing.
                if (pVal.IsClick(Grid.Lines) && pVal.Row != -1)
                {
                    SelectLine(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Button.Start))
                {
                    // Start receives the event so its row can be passed to the dynamic keyword
                    // replacement.
                    Start(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Button.MoveDown))
                {
                    MoveDown(eventForm);
                }
                else if (pVal.IsItemPressed(Button.MoveUp))
                {
                    MoveUp(eventForm);
                }
                else if (pVal.IsItemPressed(Button.Remove))
                {
                    Remove(eventForm);
                }
                else if (pVal.IsItemPressed(Button.FunctionKonfiguration))
                {
                    DataLauncherFunctionsForm.OpenForm();
                }
                else if (pVal.IsItemPressed(Button.Add))
                {
                    // Add and Edit share one path; the flag picks the mode, and edit can still
                    // fall back to add.
                    InitiateDatalaunchAddEdit(eventForm, true);
                }
                else if (pVal.IsItemPressed(Button.Edit))
                {
                    InitiateDatalaunchAddEdit(eventForm, false);
                }
            }
        }

        /// <summary>
        /// Deletes the first selected line after the user confirms, then reloads the grid from the
        /// database and empties the function combo, since the removed line may have been the one
        /// whose functions it showed.
        /// </summary>
        private static void Remove(B1Form eventForm)
        {
            B1DataTable dtDataLauncherLines = eventForm.DataTables[DataTable.Lines.Uid];
            B1Grid grdDataLauncher = eventForm.Grids[Grid.Lines];
            if (grdDataLauncher.Rows.SelectedRows.Count > 0)
            {
                if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
                {
                    // Form type and key come from the datasources set in OpenForm, not from the
                    // grid, so the reload shows the same parent's lines.
                    string formType = eventForm.UserDatasources[UserDatasource.FormType].ValueAsString;
                    string key = eventForm.UserDatasources[UserDatasource.Key].ValueAsString;
                    // Only the first selected row, taken in row order, is used, and its index is
                    // read directly as the data table row.
                    int selectedRowIndex = grdDataLauncher.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
                    string code = dtDataLauncherLines.GetValueAsString(DataTable.Lines.Columns.Code, selectedRowIndex);
                    int sort = dtDataLauncherLines.GetValueAsInteger(DataTable.Lines.Columns.Sort, selectedRowIndex);
                    DataLauncherController.RemoveElement(code, sort, key, formType);
                    ShowDataLauncherGridData(eventForm, formType, key);
                    ClearDataLauncherFunctions(eventForm);
                }
            }
            else
                Notification.StatusbarError(SboTranslation.NoLineSelected);
        }

        /// <summary>
        /// Moves the selected line one position up; a sort value of 1 is treated as the top, so
        /// nothing is stored and a warning is shown instead.
        /// </summary>
        private static void MoveUp(B1Form eventForm)
        {
            B1DataTable dtDataLauncherLines = eventForm.DataTables[DataTable.Lines.Uid];
            B1Grid grdDataLauncher = eventForm.Grids[Grid.Lines];
            if (grdDataLauncher.Rows.SelectedRows.Count > 0)
            {
                string formType = eventForm.UserDatasources[UserDatasource.FormType].ValueAsString;
                string key = eventForm.UserDatasources[UserDatasource.Key].ValueAsString;
                int selectedRowIndex = grdDataLauncher.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
                int sort = dtDataLauncherLines.GetValueAsInteger(DataTable.Lines.Columns.Sort, selectedRowIndex);

                if (sort != 1)
                {
                    string code = dtDataLauncherLines.GetValueAsString(DataTable.Lines.Columns.Code, selectedRowIndex);
                    // After the controller changes the stored sort values, the grid is rebuilt and
                    // the selection is set one row up to follow the moved line, for example row 3
                    // becomes row 2.
                    DataLauncherController.MoveElementUp(sort, key, formType, code);
                    ShowDataLauncherGridData(eventForm, formType, key);
                    ClearDataLauncherFunctions(eventForm);
                    grdDataLauncher.Rows.SelectedRows.Add(selectedRowIndex - 1);
                }
                else
                {
                    Notification.StatusbarWarning(Translation.SelectedIsAlreadyInTheTop);
                }
            }
            else
                Notification.StatusbarError(SboTranslation.NoLineSelected);
        }

        /// <summary>
        /// Mirrors MoveUp; the bottom is the highest sort stored for this key and form type.
        /// </summary>
        private static void MoveDown(B1Form eventForm)
        {
            B1DataTable dtDataLauncherLines = eventForm.DataTables[DataTable.Lines.Uid];
            B1Grid grdDataLauncher = eventForm.Grids[Grid.Lines];
            if (grdDataLauncher.Rows.SelectedRows.Count > 0)
            {
                string formType = eventForm.UserDatasources[UserDatasource.FormType].ValueAsString;
                string key = eventForm.UserDatasources[UserDatasource.Key].ValueAsString;
                int selectedRowIndex = grdDataLauncher.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
                int sort = dtDataLauncherLines.GetValueAsInteger(DataTable.Lines.Columns.Sort, selectedRowIndex);
                // Queried from the controller on each press rather than taken from the grid.
                int maxSort = DataLauncherController.GetMaxElementSort(key, formType);
                if (sort != maxSort)
                {
                    string code = dtDataLauncherLines.GetValueAsString(DataTable.Lines.Columns.Code, selectedRowIndex);
                    DataLauncherController.MoveElementDown(sort, key, formType, code);
                    ShowDataLauncherGridData(eventForm, formType, key);
                    ClearDataLauncherFunctions(eventForm);
                    // Reselects one row down after the reload, for example row 2 becomes row 3.
                    grdDataLauncher.Rows.SelectedRows.Add(selectedRowIndex + 1);
                }
                else
                {
                    Notification.StatusbarWarning(Translation.SelectedIsAlreadyInTheBottom);
                }
            }
            else
                Notification.StatusbarError(SboTranslation.NoLineSelected);
        }

        /// <summary>
        /// Runs the function chosen in the combo with the data text of the first selected line. The
        /// text first goes through the dynamic keyword replacement, then each "[$uid]" placeholder
        /// is replaced by the value of the item with that UID on the parent form. A failure while
        /// reading the parent form shows an error and nothing is launched.
        /// </summary>
        private static void Start(B1ItemEvent pVal, B1Form eventForm)
        {
            try
            {
                B1DataTable dtDataLauncherElements = eventForm.DataTables[DataTable.Lines.Uid];
                B1Grid grdDataLauncherElements = eventForm.Grids[Grid.Lines];
                if (grdDataLauncherElements.Rows.SelectedRows.Count > 0)
                {
                    try
                    {
                        // The parent form is looked up by the UID stored in OpenForm; if GetForm
                        // throws, the catch below reports it and nothing is launched.
                        B1Form parentForm = B1Form.GetForm(eventForm.UserDatasources[UserDatasource.ParentForm].ValueAsString);
                        int selectedRowIndex = grdDataLauncherElements.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
                        string enteredData =
                            dtDataLauncherElements.GetValueAsString(DataTable.Lines.Columns.Data, selectedRowIndex);
                        // Keyword replacement runs before the "[$" scan, so any "[$uid]" text it
                        // produces is resolved as well.
                        enteredData = SBO.Businesslogic.DynamicItemData.ReplaceDynamicKeywordsWithData(pVal.Row, parentForm,
                                                                                                       enteredData);

                        // allDataProvided stops the scan at the first item that cannot be read,
                        // and then the function is not launched.
                        bool allDataProvided = true;
                        int searchFrom = 0;
                        int refStart;
                        //check if the entered value contains a reference to an item on the parent form - dynamic reference
                        while (allDataProvided && (refStart = enteredData.IndexOf("[$", searchFrom)) != -1)
                        {
                            // For each placeholder found, the text between "[$" and the next "]"
                            // is taken as the item UID.
                            string itemUidRefString = string.Empty;
                            string tempStringToLookFortheItemUidIn =
                                enteredData.Substring(refStart + 2);
                            bool itemUidFound = false;
                            int counter = 0;
                            // Scans character by character from just after "[$" until the first
                            // "]".
                            while (!itemUidFound && counter <= tempStringToLookFortheItemUidIn.Length)
                            {
                                if (tempStringToLookFortheItemUidIn.Substring(counter, 1) == "]")
                                {
                                    itemUidRefString = tempStringToLookFortheItemUidIn.Substring(0, counter);
                                    itemUidFound = true;
                                }
                                else
                                    counter++;
                            }
                            try
                            {
                                string itemValue = parentForm.Items[itemUidRefString].ItemValue;
                                // Example: with "Doc [$8] end" and item 8 holding "42", refStart
                                // is 4; the UID "8" plus the three characters "[$" and "]" are cut
                                // out and "Doc 42 end" results.
                                enteredData = enteredData.Substring(0, refStart) + itemValue +
                                              enteredData.Substring(refStart + itemUidRefString.Length + 3);
                                // searchFrom moves past the inserted value (4 + 2 = 6 in the
                                // example), so a value that itself contains "[$" is not expanded
                                // again.
                                searchFrom = refStart + itemValue.Length;
                            }
                            catch (Exception ex)
                            {
                                // An item UID that cannot be read from the parent form lands here;
                                // the message carries the exception text.
                                Notification.StatusbarError(Translation.ErrorDuringCollectionOfDataFromParentForm + ":" + ex.Message);
                                allDataProvided = false;
                            }
                        }
                        if (allDataProvided)
                        {
                            string selectedFunction =
                                eventForm.ComboBoxes[ComboBox.Function].SelectedValue;
                            // An empty combo value means the selected line has no linked functions
                            // or none was chosen.
                            if (selectedFunction != string.Empty)
                                DataLauncherController.LaunchDataLauncherFunction(selectedFunction, enteredData);
                            else
                                Notification.StatusbarError(Translation.NoFunctionSelectedSelectAFunctionAndTryAgain);
                        }
                    }
                    catch (Exception ex)
                    {
                        Notification.StatusbarError(Translation.ErrorDuringCollectionOfDataFromParentForm + ":" + ex.Message);
                    }
                }
                else Notification.StatusbarError(SboTranslation.NoLineSelected);
            }
            catch (Exception ex)
            {
                // This outer catch covers errors raised outside the parent-form block, such as
                // reading the grid or its selection.
                Notification.StatusbarError(Translation.ErrorStartingFunction + " (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// Refills the function combo with the functions tied to the clicked line. The combo and
        /// its datasource are emptied first, so a line without functions leaves no stale choice;
        /// otherwise the first function is preselected, which Start then uses.
        /// </summary>
        private static void SelectLine(B1ItemEvent pVal, B1Form eventForm)
        {
            // The clicked row is added to the selection explicitly before the combo is filled.
            eventForm.Grids[Grid.Lines].Rows.SelectedRows.Add(pVal.Row);
            B1DataTable dtDataLauncherLines = eventForm.DataTables[DataTable.Lines.Uid];
            B1Grid grdDatalauncherLines = eventForm.Grids[Grid.Lines];
            // GetDataTableRowIndex turns the clicked grid row into the matching data table row
            // before the line's code is read.
            Dictionary<string, string> functionsFromDataLauncherElement = DataLauncherController.GetFunctionsFromDataLauncherElement(dtDataLauncherLines.GetValueAsString(DataTable.Lines.Columns.Code, grdDatalauncherLines.GetDataTableRowIndex(pVal.Row)));
            B1ComboBox comboBox = eventForm.ComboBoxes[ComboBox.Function];
            comboBox.Clear();
            eventForm.UserDatasources[UserDatasource.Function].ValueAsString = string.Empty;
            if (functionsFromDataLauncherElement.Count > 0)
            {
                comboBox.SetValidValues(functionsFromDataLauncherElement);
                comboBox.SelectByIndex(0);
            }
        }

        /// <summary>
        /// Reloads the grid with the stored lines for one form type and key; it is public because
        /// DataLauncherAddForm calls it on this window after a save. The table is cleared and all
        /// four columns added again, replacing the two created in DesignForm; Sort and Code are
        /// filled but hidden, because the move and remove handlers read them.
        /// </summary>
        public static void ShowDataLauncherGridData(B1Form eventForm, string formType, string key)
        {
            eventForm.Freeze();

            List<DataLauncherElement> dataLauncherElements = DataLauncherController.GetDataLauncherElements(formType, key);
            B1DataTable dtDataLauncherElements = eventForm.DataTables[DataTable.Lines.Uid];
            dtDataLauncherElements.Clear();
            dtDataLauncherElements.Columns.Add(DataTable.Lines.Columns.Code, BoFieldsType.ft_AlphaNumeric, 50);
            // Description and data use text columns of size -1 here, unlike the 254-character
            // alphanumeric description column added in DesignForm.
            dtDataLauncherElements.Columns.Add(DataTable.Lines.Columns.Description, BoFieldsType.ft_Text, -1);
            dtDataLauncherElements.Columns.Add(DataTable.Lines.Columns.Data, BoFieldsType.ft_Text, -1);
            dtDataLauncherElements.Columns.Add(DataTable.Lines.Columns.Sort, BoFieldsType.ft_Integer, 11);
            // One row per element is added at once and filled in list order, so data table row i
            // holds element i.
            dtDataLauncherElements.Rows.Add(dataLauncherElements.Count);

            for (int i = 0; i < dataLauncherElements.Count; i++)
            {
                dtDataLauncherElements.SetValue(DataTable.Lines.Columns.Code, i, dataLauncherElements[i].Code);
                dtDataLauncherElements.SetValue(DataTable.Lines.Columns.Description, i, dataLauncherElements[i].Description);
                dtDataLauncherElements.SetValue(DataTable.Lines.Columns.Data, i, dataLauncherElements[i].Data);
                dtDataLauncherElements.SetValue(DataTable.Lines.Columns.Sort, i, dataLauncherElements[i].Sort);
            }

            B1Grid grdDataLauncherElements = eventForm.Grids[Grid.Lines];
            // Column widths, captions and visibility are set again after each reload because the
            // columns are added anew each time.
            grdDataLauncherElements.RowHeaders.Width = 20;
            grdDataLauncherElements.EditTextColumns[DataTable.Lines.Columns.Data].SetInfo(false, 210, SboTranslation.Data);
            grdDataLauncherElements.EditTextColumns[DataTable.Lines.Columns.Description].SetInfo(false, 180, SboTranslation.Description);
            grdDataLauncherElements.EditTextColumns[DataTable.Lines.Columns.Sort].Visible = false;
            grdDataLauncherElements.EditTextColumns[DataTable.Lines.Columns.Code].Visible = false;

            eventForm.UnFreeze();
        }

        /// <summary>
        /// Opens the add/edit dialog only when at least one function is defined. In edit mode the
        /// first selected row supplies code, data and description; no selection stops with an
        /// error. This window's own UID is passed so the dialog can refresh this grid after saving.
        /// </summary>
        private static void InitiateDatalaunchAddEdit(B1Form eventForm, bool addMode)
        {
            if (DataLauncherController.GetNumberOfDataLauncherFunctions() != 0)
            {
                B1DataTable dtDataLauncherLines = eventForm.DataTables[DataTable.Lines.Uid];
                B1Grid grdDataLauncher = eventForm.Grids[Grid.Lines];
                string description = string.Empty;
                string data = string.Empty;
                string code = string.Empty;
                string parentFormType = eventForm.UserDatasources[UserDatasource.FormType].ValueAsString;
                string parentFormKey = eventForm.UserDatasources[UserDatasource.Key].ValueAsString;
                if (!addMode)
                {
                    if (grdDataLauncher.Rows.SelectedRows.Count > 0)
                    {
                        code = dtDataLauncherLines.GetValueAsString(DataTable.Lines.Columns.Code, grdDataLauncher.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder));
                        data = dtDataLauncherLines.GetValueAsString(DataTable.Lines.Columns.Data, grdDataLauncher.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder));
                        description = dtDataLauncherLines.GetValueAsString(DataTable.Lines.Columns.Description, grdDataLauncher.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder));
                        // A selected row without a code cannot be edited, so the dialog opens in
                        // add mode instead, with a warning.
                        if (code == string.Empty)
                        {
                            Notification.StatusbarWarning(Translation.EmptyLineSelectedSwitchingToAddMode);
                            addMode = true;
                        }
                    }
                    else
                    {
                        Notification.StatusbarError(SboTranslation.NoLineSelected);
                        return;
                    }
                }
                DataLauncherAddForm.OpenForm(eventForm.UniqueID, parentFormType, parentFormKey, addMode, code, data, description);
            }
            else
            {
                Notification.StatusbarError(Translation.NoFunctionsDefinedDefineFunctionsBeforeYouAddEditLines);
            }
        }

        /// <summary>
        /// Builds the layout only when GetFromXml returns null, then saves it, so later opens take
        /// the XML path and changes to the items below have no effect while a saved layout is
        /// found.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form eventForm = B1Form.GetFromXml(FormType);
            if (eventForm == null)
            {
                eventForm = new B1Form(Translation.DataLauncher, FormType, BoFormBorderStyle.fbs_FixedNoTitle, 535, 320, false);
                eventForm.UserDatasources.Add(UserDatasource.ParentForm, BoDataType.dt_SHORT_TEXT, 254);
                eventForm.UserDatasources.Add(UserDatasource.Function, BoDataType.dt_SHORT_TEXT, 50);
                eventForm.UserDatasources.Add(UserDatasource.FormType, BoDataType.dt_SHORT_TEXT, 254);
                eventForm.UserDatasources.Add(UserDatasource.Key, BoDataType.dt_SHORT_TEXT, 254);
                // The two columns added here are replaced when ShowDataLauncherGridData rebuilds
                // the table.
                B1DataTable dtDataLauncherElements = eventForm.DataTables.Add(DataTable.Lines.Uid);
                dtDataLauncherElements.Columns.Add(DataTable.Lines.Columns.Description, BoFieldsType.ft_AlphaNumeric, 254);
                dtDataLauncherElements.Columns.Add(DataTable.Lines.Columns.Data, BoFieldsType.ft_Text, -1);

                B1StaticText stCode = eventForm.StaticTexts.Add(StaticText.Code, SboTranslation.Code, 50);
                B1StaticText stFunction = eventForm.StaticTexts.Add(StaticText.Function, Translation.FunctionsForSelected, 200);
                B1StaticText stType = eventForm.StaticTexts.Add(StaticText.Type, SboTranslation.Type, 50);

                // The code field is created with the Key datasource UID and disabled, and the
                // combo below with the Function datasource UID.
                B1EditText etCode = eventForm.EditTexts.Add(EditText.Code, SboTranslation.Code, UserDatasource.Key, 100);
                etCode.Enabled = false;
                B1EditText etType = eventForm.EditTexts.Add(EditText.Type, SboTranslation.Type, 170);
                etType.Enabled = false;

                B1ComboBox cmbFunktion = eventForm.ComboBoxes.Add(ComboBox.Function, true, UserDatasource.Function, 200);

                eventForm.Buttons.AddOk(Button.Start, SboTranslation.Start);
                eventForm.Buttons.AddBottomRight(Button.FunctionKonfiguration, Translation.FunctionConfiguration, 150);

                B1Button btnAdd = eventForm.Buttons.Add(Button.Add, SboTranslation.Add);
                B1Button btnEdit = eventForm.Buttons.Add(Button.Edit, Translation.Edit);
                B1Button btnMoveDown = eventForm.Buttons.Add(Button.MoveDown, SboTranslation.MoveDown);
                B1Button btnMoveUp = eventForm.Buttons.Add(Button.MoveUp, SboTranslation.MoveUp);
                B1Button btnRemove = eventForm.Buttons.Add(Button.Remove, SboTranslation.Remove);

                eventForm.Buttons.AddCancel();

                B1Grid eveLines = eventForm.Grids.Add(Grid.Lines, dtDataLauncherElements, 430, 200, BoMatrixSelect.ms_Auto);

                stType.Move(5, 5);
                eventForm.PlaceItems(4, true, stType, etType, stCode, etCode);
                eveLines.PlaceBelow(stType, 10);
                eveLines.PlaceRelatedButtons(5, btnAdd, btnRemove, btnEdit, btnMoveUp, btnMoveDown);
                stFunction.PlaceBelow(eveLines, 10);
                cmbFunktion.PlaceRightTo(stFunction);
                stFunction.LinkTo(cmbFunktion);

                eventForm.AddSupportForHebrewLanguage();

                eventForm.SaveToXML();
            }
            return eventForm;
        }

        /// <summary>
        /// Empties both the combo and its datasource; used after reloads here and by
        /// DataLauncherAddForm after a save.
        /// </summary>
        public static void ClearDataLauncherFunctions(B1Form eventForm)
        {
            B1ComboBox comboBox = eventForm.ComboBoxes[ComboBox.Function];
            comboBox.Clear();
            eventForm.UserDatasources[UserDatasource.Function].ValueAsString = string.Empty;
        }

        /// <summary>
        /// Opens the window for the given parent form and record key. The parent's UID and TypeEx
        /// and the key are stored in user datasources for the handlers, the type field shows the
        /// form type's description, and the grid is filled while frozen; the finally block
        /// unfreezes even if loading fails.
        /// </summary>
        public static void OpenForm(B1Form eventForm, string key)
        {
            B1Form dataLauncherForm = DesignForm();
            try
            {
                dataLauncherForm.Freeze();
                // The parent's UID is kept so Start can read item values from that form.
                dataLauncherForm.UserDatasources[UserDatasource.ParentForm].ValueAsString = eventForm.UniqueID;
                string type = eventForm.TypeEx;
                dataLauncherForm.UserDatasources[UserDatasource.FormType].ValueAsString = type;
                dataLauncherForm.UserDatasources[UserDatasource.Key].ValueAsString = key;
                TypeAndDescription typeAndDescription = new TypeAndDescription(type);
                dataLauncherForm.EditTexts[EditText.Type].Value = typeAndDescription.Description;
                // Combo entries show only their description, not the function code.
                dataLauncherForm.ComboBoxes[ComboBox.Function].ExpandType = BoExpandType.et_DescriptionOnly;

                ShowDataLauncherGridData(dataLauncherForm, type, key);
            }
            finally { dataLauncherForm.UnFreeze(); }
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // Replaces the help topic chosen by the base call.
            e.TopicId = "DataLauncherMainWindow";
        }

        private struct Button
        {
            public const string Add = "BOY_4";
            public const string Remove = "BOY_5";
            public const string Edit = "BOY_6";
            public const string MoveUp = "BOY_7";
            public const string MoveDown = "BOY_8";
            public const string Start = "BOY_9";
            public const string FunctionKonfiguration = "BOY_10";
        }

        private struct ComboBox
        {
            public const string Function = "BOY_13";
        }

        private struct DataTable
        {
            public struct Lines
            {
                public const string Uid = "BOY_14";

                public struct Columns
                {
                    public const string Code = "Code";
                    /// <summary>
                    /// These column UIDs reuse the field names that DataLauncherAddForm writes in
                    /// BOY_BUTTONS_DL.
                    /// </summary>
                    public const string Sort = "U_BOY_SORT";
                    public const string Description = "U_BOY_DESC";
                    public const string Data = "U_BOY_DATA";
                }
            }
        }

        private struct EditText
        {
            public const string Type = "BOY_11";
            public const string Code = "BOY_12";
        }

        private struct Grid
        {
            public const string Lines = "BOY_16";
        }

        private struct StaticText
        {
            public const string Type = "BOY_1";
            public const string Code = "BOY_2";
            public const string Function = "BOY_3";
        }

        /// <summary>
        /// ParentForm holds the parent window's UID for Start; FormType and Key select which stored
        /// lines belong to this window.
        /// </summary>
        private struct UserDatasource
        {
            public const string ParentForm = "BOY_15";
            public const string Function = "BOY_17";
            public const string Key = "BOY_18";
            public const string FormType = "BOY_19";
        }
    }
}
