/*
 * Shows a small dialog for creating or changing one data launcher line of a parent form, together
 * with the functions tied to that line. OpenForm builds or loads the layout through DesignForm and
 * fills the grid with every known function flagged "N". It stores the parent form's UID, type and
 * key in user datasources, and in edit mode it also stores the line code and pre-checks the
 * functions already linked. When the save button is pressed, EventItem reads those datasources
 * back: an empty line code inserts a new BOY_BUTTONS_DL row, otherwise the existing row is
 * updated, and each checked function then gets a BOY_BUTTONS_DLAF row. The dialog then closes and
 * asks the parent data launcher window to reload its grid.
 */
using System;
using System.Collections.Generic;
using FunctionButtons.Control;
using FunctionButtons.LRF;
using FunctionButtons.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Businesslogic.FormInfo;
using SBO.DI;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Notification = SBO.UI.Notification;

namespace FunctionButtons.View
{
    public class DataLauncherAddForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type used as the name of the saved XML layout and to filter item events in
        /// EventItem.
        /// </summary>
        public const string FormType = "BOY_BUTTON_DLADD";

        public DataLauncherAddForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        /// <summary>
        /// Runs the base handler first, then acts only on events of this form type: the save button
        /// and a double-click on the data field.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx == FormType)
            {
                // The hidden datasources written by OpenForm tell this handler which line, parent
                // form type, key and window the save belongs to.
                if (pVal.IsItemPressed(Button.AddOrEdit))
                {
                    string lineCode = eventForm.UserDatasources[UserDatasource.LineCode].ValueAsString;
                    string parentFormType = eventForm.UserDatasources[UserDatasource.ParentFormType].ValueAsString;
                    string parentFormKey = eventForm.UserDatasources[UserDatasource.ParentFormKey].ValueAsString;
                    string parentFormUid = eventForm.UserDatasources[UserDatasource.ParentFormUid].ValueAsString;
                    // OpenForm sets LineCode only in edit mode, so an empty value means a new line
                    // is being added.
                    if (lineCode == string.Empty)
                    {
                        //add new
                        B1UserTable dataLauncherRecord = new B1UserTable("BOY_BUTTONS_DL");
                        // The header insert runs inside a transaction that is committed only when
                        // AddWithAutoCode reports success and rolled back otherwise.
                        Transactions.Start();
                        dataLauncherRecord["U_BOY_TYPE"].ValueAsString = parentFormType;
                        dataLauncherRecord["U_BOY_KEY"].ValueAsString = parentFormKey;
                        dataLauncherRecord["U_BOY_DESC"].ValueAsString = eventForm.EditTexts[EditText.Description].Value;
                        dataLauncherRecord["U_BOY_DATA"].ValueAsString = eventForm.EditTexts[EditText.Data].Value;
                        // New lines go to the end of the parent's list: if the highest sort stored
                        // for this form type and key is 3, the new line gets 4.
                        dataLauncherRecord["U_BOY_SORT"].ValueAsInteger =
                            DataLauncherController.GetMaxSort(parentFormType, parentFormKey) + 1;
                        string newCode;
                        // newCode receives the generated key of the header row; the links to the
                        // checked functions below are written against it.
                        if (dataLauncherRecord.AddWithAutoCode(true, out newCode))
                        {
                            Transactions.EndAndCommit();
                            B1DataTable dtLinesAssociatedFunctions = eventForm.DataTables[DataTable.Lines.Uid];
                            for (int i = 0; i < dtLinesAssociatedFunctions.Rows.Count; i++)
                            {
                                string functionCode = dtLinesAssociatedFunctions.GetValueAsString(DataTable.Lines.Columns.Code, i);
                                // Only rows whose Check column holds "Y" are linked;
                                // ColumnsIndex.Check addresses the third column that OpenForm
                                // adds.
                                if (dtLinesAssociatedFunctions.GetValueAsString(DataTable.Lines.ColumnsIndex.Check, i) == "Y")
                                {
                                    //add to grid
                                    B1UserTable dataLauncherAssociatedFunction = new B1UserTable("BOY_BUTTONS_DLAF");
                                    // In the link table U_BOY_DATA holds the header row's code,
                                    // not the data text that the same field name holds in
                                    // BOY_BUTTONS_DL.
                                    dataLauncherAssociatedFunction["U_BOY_DATA"].ValueAsString = newCode;
                                    dataLauncherAssociatedFunction["U_BOY_FUNK"].ValueAsString = functionCode;
                                    dataLauncherAssociatedFunction.AddWithAutoCode(true);
                                }
                            }
                        }
                        else
                        {
                            // When the header insert fails, no function links are written and the
                            // dialog still closes below.
                            Transactions.EndAndRollback();
                        }
                    }
                    else
                    {
                        //edit
                        B1UserTable dataLauncherRecord = new B1UserTable("BOY_BUTTONS_DL");
                        // If no row has this line code, nothing is written and the dialog still
                        // closes below.
                        if (dataLauncherRecord.GetByKey(lineCode))
                        {
                            // Only description and data change; type, key and sort keep their
                            // stored values, so the line keeps its place in the list.
                            dataLauncherRecord["U_BOY_DESC"].ValueAsString = eventForm.EditTexts[EditText.Description].Value;
                            dataLauncherRecord["U_BOY_DATA"].ValueAsString = eventForm.EditTexts[EditText.Data].Value;
                            if (dataLauncherRecord.Update())
                            {
                                // Existing links are deleted first and the checked rows written
                                // again, so a function that was unchecked loses its link; this
                                // runs only when the header update succeeded.
                                DataLauncherController.DeleteOldTiedFunctions(lineCode);
                                B1DataTable dtLinesAssociatedFunctions = eventForm.DataTables[DataTable.Lines.Uid];
                                for (int i = 0; i < dtLinesAssociatedFunctions.Rows.Count; i++)
                                {
                                    string functionCode = dtLinesAssociatedFunctions.GetValueAsString(DataTable.Lines.Columns.Code, i);
                                    if (dtLinesAssociatedFunctions.GetValueAsString(DataTable.Lines.ColumnsIndex.Check, i) == "Y")
                                    {
                                        //add to grid
                                        B1UserTable dataLauncherAssociatedFunction = new B1UserTable("BOY_BUTTONS_DLAF");
                                        dataLauncherAssociatedFunction["U_BOY_DATA"].ValueAsString = lineCode;
                                        dataLauncherAssociatedFunction["U_BOY_FUNK"].ValueAsString = functionCode;
                                        dataLauncherAssociatedFunction.AddWithAutoCode(true);
                                    }
                                }
                            }
                        }
                    }
                    // The dialog closes whatever the outcome of the save.
                    eventForm.Close();
                    //reload parent form DataLauncherGrid
                    try
                    {
                        // The parent window is found by the UID stored at open time; if GetForm or
                        // the reload throws, only a status bar error is shown and the database
                        // changes above stay in place.
                        B1Form parentForm = B1Form.GetForm(parentFormUid);
                        DataLauncherForm.ShowDataLauncherGridData(parentForm, parentFormType, parentFormKey);
                        // Empties the parent's function combo so it no longer shows functions of a
                        // line selected before the reload.
                        DataLauncherForm.ClearDataLauncherFunctions(parentForm);
                    }
                    catch
                    {
                        Notification.StatusbarError(Translation.ParentFormCouldNotBeFound);
                    }
                }
                else if(pVal.BeforeAction && pVal.EventType == BoEventTypes.et_DOUBLE_CLICK && pVal.ItemUID == EditText.Data)
                {
                    // Double-clicking the data field, before the default action runs, opens a file
                    // chooser; a cancelled or empty choice leaves the field unchanged.
                    string fileName = OpenFileDialog.ChooseFile();
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        eventForm.EditTexts[EditText.Data].Value = fileName;
                    }
                }
            }
        }

        /// <summary>
        /// Entry point used by DataLauncherForm: addMode chooses title and button caption, while
        /// lineCodeToEdit, data and description are used only in edit mode.
        /// </summary>
        public static void OpenForm(string parentFormUid, string parentFormType, string parentFormKey, bool addMode, string lineCodeToEdit,
            string data, string description)
        {
            //get form designes
            B1Form eventForm = DesignForm();
            try
            {
                // The form stays frozen while the grid and fields are filled, and the finally
                // block unfreezes it even if a step throws.
                eventForm.Freeze();
                //#################################################
                //formatting grid
                B1DataTable dtLinesFunctions = eventForm.DataTables[DataTable.Lines.Uid];
                dtLinesFunctions.Clear();
                // Columns are added again on every open after Clear; their order matters because
                // Check must land at index 2 to match ColumnsIndex.Check.
                dtLinesFunctions.Columns.Add(DataTable.Lines.Columns.Code, BoFieldsType.ft_AlphaNumeric, 254);
                dtLinesFunctions.Columns.Add(DataTable.Lines.Columns.Name, BoFieldsType.ft_AlphaNumeric, 254);
                dtLinesFunctions.Columns.Add("Check", BoFieldsType.ft_AlphaNumeric, 1);
                Dictionary<string, string> allFunctions = DataLauncherController.GetAllFunctions();
                // One row per function is allocated up front and filled in dictionary order, with
                // Check starting at "N".
                dtLinesFunctions.Rows.Add(allFunctions.Count);
                int currentRow = 0;
                foreach (KeyValuePair<string, string> function in allFunctions)
                {
                    dtLinesFunctions.SetValue(DataTable.Lines.Columns.Code, currentRow, function.Key);
                    dtLinesFunctions.SetValue(DataTable.Lines.Columns.Name, currentRow, function.Value);
                    dtLinesFunctions.SetValue(DataTable.Lines.ColumnsIndex.Check, currentRow, "N");
                    currentRow++;
                }
                FormatDataLauncherAddGrid(eventForm);
                //#################################################
                eventForm.UserDatasources[UserDatasource.ParentFormUid].ValueAsString = parentFormUid;
                eventForm.UserDatasources[UserDatasource.ParentFormType].ValueAsString = parentFormType;
                eventForm.UserDatasources[UserDatasource.ParentFormKey].ValueAsString = parentFormKey;
                if (addMode)
                {
                    eventForm.Title = SboTranslation.Add;
                    eventForm.Buttons[Button.AddOrEdit].Caption = SboTranslation.Add;
                }
                else
                {
                    eventForm.Title = SboTranslation.Update;
                    eventForm.Buttons[Button.AddOrEdit].Caption = SboTranslation.Update;
                    eventForm.UserDatasources[UserDatasource.LineCode].ValueAsString = lineCodeToEdit;

                    eventForm.EditTexts[EditText.Data].Value = data;
                    eventForm.EditTexts[EditText.Description].Value = description;

                    //mark already linked functions
                    B1DataTable dtLinesAssociatedFunctions = eventForm.DataTables[DataTable.Lines.Uid];
                    for (int i = 0; i < dtLinesAssociatedFunctions.Rows.Count; i++)
                    {
                        string functionCode = dtLinesAssociatedFunctions.GetValueAsString(DataTable.Lines.Columns.Code, i);
                        // A function is pre-checked when at least one link record exists for this
                        // line and function code; this costs one controller call per grid row.
                        if (DataLauncherController.GetNumberOfRecordsForFunctionAndLine(lineCodeToEdit, functionCode) != 0)
                        {
                            dtLinesAssociatedFunctions.SetValue(DataTable.Lines.ColumnsIndex.Check, i, "Y");
                        }
                    }
                }
            }
            finally { eventForm.UnFreeze(); }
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
                eventForm = new B1Form(Translation.AddEditLine, FormType, BoFormBorderStyle.fbs_FixedNoTitle, 320, 325, false);
                // These four hidden datasources carry state from OpenForm to EventItem; LineCode
                // is limited to 50 characters, the others to 254.
                eventForm.UserDatasources.Add(UserDatasource.LineCode, BoDataType.dt_SHORT_TEXT, 50);
                eventForm.UserDatasources.Add(UserDatasource.ParentFormType, BoDataType.dt_SHORT_TEXT, 254);
                eventForm.UserDatasources.Add(UserDatasource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);
                eventForm.UserDatasources.Add(UserDatasource.ParentFormKey, BoDataType.dt_SHORT_TEXT, 254);

                B1StaticText stData = eventForm.StaticTexts.Add(StaticText.Data, SboTranslation.Data);
                B1StaticText stDescription = eventForm.StaticTexts.Add(StaticText.Description, SboTranslation.Description);
                B1StaticText stFunctions = eventForm.StaticTexts.Add(StaticText.Functions, Translation.AssociatedFunctions, 200);

                B1EditText etDescription = eventForm.EditTexts.Add(EditText.Description, SboTranslation.Description, 175);
                B1EditText etData = eventForm.EditTexts.Add(EditText.Data, SboTranslation.Data, 175);
                B1DataTable dtLines = eventForm.DataTables.Add(DataTable.Lines.Uid);
                B1Grid eveLines = eventForm.Grids.Add(Grid.Lines, dtLines, 290, 200, BoMatrixSelect.ms_None);

                stDescription.Move(5, 5);
                eventForm.PlaceItems(2, true, stDescription, etDescription, stData, etData);
                stFunctions.PlaceBelow(stData, 10);
                eveLines.PlaceBelow(stFunctions);

                eventForm.Buttons.AddOk(Button.AddOrEdit, SboTranslation.Add);
                eventForm.Buttons.AddCancel();
                eventForm.AddSupportForHebrewLanguage();

                eventForm.SaveToXML();
            }
            return eventForm;
        }

        /// <summary>
        /// The Code column is hidden but stays in the data table, because EventItem reads it to
        /// know which function each checked row stands for.
        /// </summary>
        private static void FormatDataLauncherAddGrid(B1Form eventForm)
        {
            B1Grid grdDataLauncherLines = eventForm.Grids[Grid.Lines];
            grdDataLauncherLines.Columns["RowsHeader"].SetInfo(true, 20, string.Empty);
            grdDataLauncherLines.Columns[DataTable.Lines.Columns.Code].Visible = false;
            grdDataLauncherLines.CheckBoxColumns[DataTable.Lines.ColumnsIndex.Check].SetInfo(true, 50, string.Empty);
            grdDataLauncherLines.Columns[DataTable.Lines.Columns.Name].SetInfo(false, 200, SboTranslation.Name);
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // Replaces the help topic chosen by the base call.
            e.TopicId = "DataLauncherAddEditLines";
        }

        private struct Button
        {
            public const string AddOrEdit = "BOY_4";
        }

        private struct DataTable
        {
            public struct Lines
            {
                public const string Uid = "BOY_14";

                public struct Columns
                {
                    public const string Code = "Code";
                    public const string Name = "U_BOY_NAME";
                }

                public struct ColumnsIndex
                {
                    /// <summary>
                    /// Must match the position of the "Check" column, which OpenForm adds third.
                    /// </summary>
                    public const int Check = 2;
                }
            }
        }

        private struct EditText
        {
            public const string Description = "BOY_11";
            public const string Data = "BOY_12";
        }

        private struct Grid
        {
            public const string Lines = "BOY_16";
        }

        private struct StaticText
        {
            public const string Description = "BOY_1";
            public const string Data = "BOY_2";
            public const string Functions = "BOY_3";
        }

        private struct UserDatasource
        {
            public const string LineCode = "BOY_17";
            public const string ParentFormUid = "BOY_18";
            public const string ParentFormType = "BOY_19";
            public const string ParentFormKey = "BOY_20";
        }
    }
}
