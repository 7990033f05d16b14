/*
 * A choose-from-list window for universal functions. OpenForm fills a grid with Code and Name rows
 * from [@BOY_41_FUNCTIONS], filtered by the caller's value, and stores the target form UID, item,
 * column and row in four user data sources. EventItem reacts to this window's events: Choose or a
 * double-click copies the selected code to that target and closes the window, while New clicks
 * Cancel and opens ConfigurationForm for the same target. DesignForm builds the layout once, saves
 * it as XML and reuses it afterwards.
 */
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using System;
using Shared;
using UniversalFunctions.LRF;
namespace UniversalFunctions.View
{
    public class CustomUfChooseFromListForm : SBO.QuariFen.ModuleFormAdapter
    {
        /// <summary>
        /// Used both to look up the saved layout in DesignForm and to filter events in EventItem.
        /// </summary>
        public const string FormType = "BOY_41_SELECTUF";
        public CustomUfChooseFromListForm(SBO.QuariFen.AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Runs for every item event this adapter receives, ahead of the form-type check below.
            pVal.DisableGridColumnSelect(FormType, Grid.Result);

            if (pVal.FormTypeEx == FormType)
            {
                // Pressing Choose and double-clicking a row both end in the same routine, which
                // also closes the window.
                if (pVal.IsItemPressed(Button.Choose))
                {
                    SelectUfFromCustomChooseFromList(eventForm);
                }
                else if (pVal.ItemUID == Grid.Result && pVal.Row != -1
                   && pVal.EventType == SAPbouiCOM.BoEventTypes.et_CLICK
                   && !pVal.BeforeAction
                   && pVal.ColUID != "RowsHeader")
                {
                    // Handles an after-event click on a data cell: row -1 (the column titles) and
                    // the RowsHeader column are excluded, and the clicked row is added to the
                    // selection.
                    eventForm.Grids[pVal.ItemUID].Rows.SelectedRows.Add(pVal.Row);

                }
                else if (pVal.ItemUID == Grid.Result && pVal.Row != -1
                   && pVal.EventType == SAPbouiCOM.BoEventTypes.et_DOUBLE_CLICK
                   && !pVal.BeforeAction)
                {
                    SelectUfFromCustomChooseFromList(eventForm);
                }
                else if (pVal.IsItemPressed(Button.New))
                {
                    // The four targets are read before item "2", the button added by AddCancel, is
                    // clicked. ConfigurationForm is then opened aimed at the same form, item,
                    // column and row.
                    string targetFormUid = eventForm.UserDatasources[Userdatasource.TargetFormUid].ValueAsString;
                    string itemUid = eventForm.UserDatasources[Userdatasource.TargetItem].ValueAsString;
                    string targetCol = eventForm.UserDatasources[Userdatasource.TargetCol].ValueAsString;
                    int rowNumber = eventForm.UserDatasources[Userdatasource.TargetRow].ValueAsInteger;

                    eventForm.Buttons["2"].Click();



                    ConfigurationForm.OpenForm(targetFormUid, itemUid, targetCol, rowNumber);
                }
            }
        }

        /// <summary>
        /// currentValue filters Code: * becomes %, single quotes are doubled, and a value without %
        /// is wrapped as %value%. Examples: AB* gives LIKE 'AB%', AB gives LIKE '%AB%', and O'X
        /// gives LIKE '%O''X%'. An empty value lists every row.
        /// </summary>
        public static void OpenForm(string currentValue, string targetFormUid, string targetItem, string targetCol, int targetRow)
        {

            B1Form form = DesignForm();
            try
            {
                form.Freeze();
                currentValue = currentValue.Replace("*", "%");

                form.UserDatasources[Userdatasource.TargetFormUid].ValueAsString = targetFormUid;
                form.UserDatasources[Userdatasource.TargetCol].ValueAsString = targetCol;
                form.UserDatasources[Userdatasource.TargetItem].ValueAsString = targetItem;
                form.UserDatasources[Userdatasource.TargetRow].ValueAsInteger = targetRow;
                // The @ prefix marks a user-defined table in SAP Business One. The selected names
                // Code and Name match Datatable.Result.Columns, which is how the code is read back
                // later.
                string sql = "SELECT Code, Name FROM [@BOY_41_FUNCTIONS] ";
                if (!string.IsNullOrEmpty(currentValue))
                {
                    string filter = currentValue.Replace("'", "''");
                    if (filter.IndexOf("%") != -1)
                    {
                        sql = sql + "WHERE Code LIKE '" + filter + "' ";
                    }
                    else
                    {
                        sql = sql + "WHERE Code LIKE '%" + filter + "%' ";
                    }
                }
                form.DataTables[Datatable.Result.Uid].ExecuteQuery(sql);

                B1Grid grid = form.Grids[Grid.Result];

                // Preselects the top row, so pressing Choose at once takes it. With no rows
                // nothing is selected, and Choose only closes the window.
                if (grid.Rows.Count > 0)
                {
                    grid.Rows.SelectedRows.Add(0);
                }
            }
            finally
            {
                form.UnFreeze();
            }
        }
        /// <summary>
        /// Returns the layout saved under FormType when GetFromXml finds one, and otherwise builds
        /// it. The SaveToXML call at the end is what lets later calls skip this block.
        /// </summary>
        static B1Form DesignForm()
        {
            B1Form form = SBO.UI.B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new SBO.UI.B1Form(Translation.ListOfUniversalFunctions, FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 450, 275);


                form.UserDatasources.Add(Userdatasource.TargetFormUid, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 255);
                form.UserDatasources.Add(Userdatasource.TargetCol, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 20);
                form.UserDatasources.Add(Userdatasource.TargetItem, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 10);
                form.UserDatasources.Add(Userdatasource.TargetRow, SAPbouiCOM.BoDataType.dt_LONG_NUMBER, 11);


                var sqlCodeDt = form.DataTables.Add(Datatable.Result.Uid);
                sqlCodeDt.Columns.Add(Datatable.Result.Columns.Code, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 50);
                sqlCodeDt.Columns.Add(Datatable.Result.Columns.Name, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 100);

                var grid = form.Grids.Add(Grid.Result, sqlCodeDt, 420, 200, SAPbouiCOM.BoMatrixSelect.ms_Auto);
                grid.Enabled = false;

                form.Buttons.AddOk(Button.Choose, SBO.QuariFen.LRF.SboTranslation.Choose);
                var createNew = form.Buttons.Add(Button.New, SBO.QuariFen.LRF.SboTranslation.New);
                form.Buttons.AddCancel();

                grid.Move(5, 5);
                // New is placed 5 to the right of item "2", the Cancel button, so AddCancel must
                // run before this line.
                createNew.PlaceRightTo("2", 5);
                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Closes the chooser on every path, including when no row is selected.
        /// </summary>
        private static void SelectUfFromCustomChooseFromList(B1Form eventForm)
        {
            string targetFormUid = eventForm.UserDatasources[Userdatasource.TargetFormUid].ValueAsString;
            string targetItem = eventForm.UserDatasources[Userdatasource.TargetItem].ValueAsString;
            string targetCol = eventForm.UserDatasources[Userdatasource.TargetCol].ValueAsString;
            int targetRow = eventForm.UserDatasources[Userdatasource.TargetRow].ValueAsInteger;

            var grid = eventForm.Grids["BOY_3"];
            var dt = eventForm.DataTables["BOY_4"];
            if (grid.Rows.SelectedRows.Count == 0)
            {
                //Just close the form
            }
            else
            {
                // Takes the first selected row in row order and converts the grid row to its data
                // table index before reading Code.
                int row = grid.GetDataTableRowIndex(grid.Rows.SelectedRows.Item(0, SAPbouiCOM.BoOrderType.ot_RowOrder));

                string code = dt.GetValueAsString(Datatable.Result.Columns.Code, row);

                // Writes only while the target form is open, and then writes into
                // B1Form.ActiveForm. Edit fields receive the code as their value, matrices receive
                // it in targetCol at targetRow, and other item types are left unchanged.
                if (B1Form.IsFormOpen(targetFormUid, true))
                {
                    B1Form frm = B1Form.ActiveForm;
                    switch (frm.Items[targetItem].Type)
                    {
                        case SAPbouiCOM.BoFormItemTypes.it_EDIT:
                            frm.EditTexts[targetItem].ValueAsString = code;
                            break;
                        case SAPbouiCOM.BoFormItemTypes.it_MATRIX:
                            frm.Matrixes[targetItem].Columns[targetCol].SetValue(targetRow, code);
                            break;

                        default:
                            //not supported
                            break;
                    }
                }
            }
            eventForm.Close();
        }

        public override void ShowHelp(B1Form eventForm, SBO.QuariFen.Model.HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "FunctionTypes";
        }
        #region Private structs
        private struct Button
        {
            public const string Choose = "BOY_5";
            public const string New = "BOY_6";
        }

        private struct Datatable
        {
            public struct Result
            {
                public const string Uid = "BOY_4";
                public struct Columns
                {
                    public const string Code = "Code";
                    public const string Name = "Name";
                }
            }
        }

        private struct Grid
        {
            public const string Result = "BOY_3";
        }

        private struct Userdatasource
        {
            public const string TargetItem = "BOY_8";
            public const string TargetCol = "BOY_9";
            public const string TargetRow = "BOY_10";
            public const string TargetFormUid = "BOY_11";
        }
        #endregion
    }
}
