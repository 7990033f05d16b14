/*
 * Lets the user pick which of a sales order's tasks to link to an order line, or start a new task.
 * OpenForm builds or loads the form and stores the calling form's uid, the order's DocEntry, the
 * line number and the line values in user data sources. It then fills the grid's data table with
 * the order's tasks and formats the grid. In EventItem, clicking a row header stores that row's
 * task id. Button "1" links the stored task to the order and writes it into the calling form's
 * line, and the new-task button opens TaskForm and closes this form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1TimeTask.Control;
using B1TimeTask.LRF;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.DataAccess;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;

namespace B1TimeTask.View
{
    public class TaskChooserForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_TASK_CHOOSE";

        public TaskChooserForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Column selection in the grid is switched off on every item event, before the
            // form-type check.
            pVal.DisableGridColumnSelect(FormType, Grid.Uid);

            if (pVal.FormTypeEx == FormType)
            {
                // Releasing button "1" needs a task already picked through a row header. If none
                // was picked, SelectedDocEntry is still 0, an error is shown and the click is
                // cancelled. Otherwise the task is tied to the sales order and its id is written
                // into the calling form's line, and SetTaskIdOnLine then clicks that form's button
                // "1".
                if (pVal.IsItemPressed("1", EventState.ev_RELEASE))
                {
                    // Despite its name, this value holds a task id taken from the TaskId column.
                    int selectedDocEntry = eventForm.UserDatasources[UserDataSource.SelectedDocEntry].ValueAsInteger;

                    if (selectedDocEntry == 0)
                    {
                        Notification.StatusbarError(Translation.NoSalesOrderHasBeenSelected);
                        pVal.BubbleEvent = false;
                    }
                    else
                    {
                        string formUid = eventForm.UserDatasources[UserDataSource.CallingFormId].ValueAsString;
                        int lineNum = eventForm.UserDatasources[UserDataSource.SalesOrderLineNum].ValueAsInteger;
                        int salesDocEntry = eventForm.UserDatasources[UserDataSource.SalesOrderDocEntry].ValueAsInteger;

                        TaskController.UpdateTaskWithSalesOrder(selectedDocEntry, salesDocEntry);
                        SalesOrderForm.SetTaskIdOnLine(selectedDocEntry, lineNum, formUid);
                    }
                }
                else if (pVal.IsItemPressed(Grid.Uid, "RowsHeader"))
                {
                    // Row -1 is ignored. The displayed row is mapped to its data table row, since
                    // the two positions can differ.
                    if (pVal.Row != -1)
                    {
                        int actualrow = eventForm.Grids[Grid.Uid].GetDataTableRowIndex(pVal.Row);
                        eventForm.UserDatasources[UserDataSource.SelectedDocEntry].ValueAsInteger =
                            eventForm.DataTables[DataTable.Uid].GetValueAsInteger(DataTable.Fields.TaskId, actualrow);
                    }
                }
                else if (pVal.IsItemPressed(Button.NewTask))
                {
                    // The new task is opened with the line values stored by OpenForm, and the
                    // chooser then closes.
                    int salesOrderDocEntry = eventForm.UserDatasources[UserDataSource.SalesOrderDocEntry].ValueAsInteger;
                    DateTime deliveryDate = eventForm.UserDatasources[UserDataSource.DeliveryDate].ValueAsDateTime;
                    int lineNum = eventForm.UserDatasources[UserDataSource.SalesOrderLineNum].ValueAsInteger;
                    double quantity = eventForm.UserDatasources[UserDataSource.Quantity].ValueAsDouble;
                    string description = eventForm.UserDatasources[UserDataSource.Description].ValueAsString;

                    TaskForm.OpenForm(salesOrderDocEntry, lineNum, deliveryDate, quantity, description);
                    eventForm.Close();
                }
            }
        }

        /// <summary>
        /// Ids of the grid's data table and its columns; SetData fills these columns and FormatGrid
        /// captions them.
        /// </summary>
        private struct DataTable
        {
            public const string Uid = "BOY_1";

            public struct Fields
            {
                public const string TaskId = "BOY_1a";
                public const string TaskName = "BOY_1b";
                public const string TaskDescription = "BOY_1c";
                public const string TaskAllocatedHours = "BOY_1d";
                public const string TaskBillingType = "BOY_1e";
            }
        }

        private struct Grid
        {
            public const string Uid = "BOY_2";
        }

        private struct Button
        {
            public const string NewTask = "BOY_3";
        }

        /// <summary>
        /// Ids of the sources that hold the context OpenForm receives, plus the task picked in the
        /// grid.
        /// </summary>
        private struct UserDataSource
        {
            public const string CallingFormId = "BOY_4";
            public const string SelectedDocEntry = "BOY_5";
            public const string SalesOrderDocEntry = "BOY_6";
            public const string SalesOrderLineNum = "BOY_7";
            public const string ItemCode = "BOY_8";
            public const string DeliveryDate = "BOY_9";
            public const string Quantity = "BOY_10";
            public const string Description = "BOY_11";
        }

        /// <summary>
        /// The form stays frozen while values are set and the grid is filled, and is unfrozen in
        /// finally even if a step throws. Every source written here is one that DesignForm adds
        /// when it builds the form.
        /// </summary>
        public static void OpenForm(int docEntry, string callingFormId, int lineNum, string itemCode, DateTime deliveryDate, double quantity, string description)
        {
            B1Form b1Form = DesignForm();

            try
            {
                b1Form.Freeze();
                b1Form.UserDatasources[UserDataSource.CallingFormId].ValueAsString = callingFormId;
                b1Form.UserDatasources[UserDataSource.SalesOrderDocEntry].ValueAsInteger = docEntry;
                b1Form.UserDatasources[UserDataSource.SalesOrderLineNum].ValueAsInteger = lineNum;
                b1Form.UserDatasources[UserDataSource.ItemCode].ValueAsString = itemCode;
                b1Form.UserDatasources[UserDataSource.DeliveryDate].ValueAsDateTime = deliveryDate;
                b1Form.UserDatasources[UserDataSource.Quantity].ValueAsDouble = quantity;
                b1Form.UserDatasources[UserDataSource.Description].ValueAsString = description;

                SetData(b1Form, docEntry);
                FormatGrid(b1Form);
            }
            finally
            {
                b1Form.UnFreeze();
            }
        }

        /// <summary>
        /// Makes the grid read-only and sets its captions. The billing type combo shows value
        /// descriptions; its valid values are loaded only when the column has none, so a repeat
        /// call adds no duplicates.
        /// </summary>
        private static void FormatGrid(B1Form b1Form)
        {
            B1Grid grid = b1Form.Grids[Grid.Uid];
            grid.Enabled = false;
            grid.EditTextColumns[DataTable.Fields.TaskId].TitleObject.Caption = Translation.TaskId;
            grid.EditTextColumns[DataTable.Fields.TaskName].TitleObject.Caption = SboTranslation.Name;
            grid.EditTextColumns[DataTable.Fields.TaskDescription].TitleObject.Caption = SboTranslation.Description;
            B1GridColumnComboBox comboBox = grid.ComboBoxColumns[DataTable.Fields.TaskBillingType];

            comboBox.TitleObject.Caption = Translation.BillingType;
            
            comboBox.DisplayType = BoComboDisplayType.cdt_Description;

            if (comboBox.ValidValues.Count == 0)
            {
                comboBox.SetValidValues(BillingTypeController.GetBilligTypesAsValidValues());
            }

            grid.EditTextColumns[DataTable.Fields.TaskAllocatedHours].TitleObject.Caption = Translation.AllocatedHours;

            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Adds one row per task, then fills the rows from index 0, so three tasks fill rows 0, 1
        /// and 2. A task's DocEntry goes into TaskId, which the row-header click reads back.
        /// </summary>
        private static void SetData(B1Form b1Form, int docEntry)
        {
            List<Model.Task> tasks = B1TimeTask.Control.TaskController.GetTasksForSalesOrder(docEntry);
            B1DataTable ltTable = b1Form.DataTables[DataTable.Uid];

            ltTable.Rows.Add(tasks.Count);
            int rowIndex = 0;

            foreach (Model.Task task in tasks)
            {
                ltTable.SetValue(DataTable.Fields.TaskId, rowIndex, task.DocEntry);
                ltTable.SetValue(DataTable.Fields.TaskName, rowIndex, task.Name);
                ltTable.SetValue(DataTable.Fields.TaskDescription, rowIndex, task.Description);
                ltTable.SetValue(DataTable.Fields.TaskBillingType, rowIndex, task.BillingType);
                ltTable.SetValue(DataTable.Fields.TaskAllocatedHours, rowIndex, task.BudgetHours);

                rowIndex++;
            }
        }

        /// <summary>
        /// When GetFromXml yields no form, the form is built in code and saved with SaveToXML, so
        /// later opens can take the saved layout.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form b1Form = B1Form.GetFromXml(FormType);

            if (b1Form == null)
            {
                b1Form = new B1Form(Translation.ChooseTask, FormType, BoFormBorderStyle.fbs_Sizable, 700, 500, true);
                
                b1Form.UserDatasources.Add(UserDataSource.SelectedDocEntry, BoDataType.dt_LONG_NUMBER);
                b1Form.UserDatasources.Add(UserDataSource.SalesOrderDocEntry, BoDataType.dt_LONG_NUMBER);
                b1Form.UserDatasources.Add(UserDataSource.SalesOrderLineNum, BoDataType.dt_LONG_NUMBER);
                b1Form.UserDatasources.Add(UserDataSource.CallingFormId, BoDataType.dt_SHORT_TEXT, 100);
                
                b1Form.UserDatasources.Add(UserDataSource.ItemCode, BoDataType.dt_SHORT_TEXT, 20);
                b1Form.UserDatasources.Add(UserDataSource.DeliveryDate, BoDataType.dt_DATE);
                b1Form.UserDatasources.Add(UserDataSource.Quantity, BoDataType.dt_QUANTITY);
                b1Form.UserDatasources.Add(UserDataSource.Description, BoDataType.dt_SHORT_TEXT, 100);

                B1DataTable ltTable = b1Form.DataTables.Add(DataTable.Uid);

                ltTable.Columns.Add(DataTable.Fields.TaskId, BoFieldsType.ft_Integer, 254);
                ltTable.Columns.Add(DataTable.Fields.TaskName, BoFieldsType.ft_AlphaNumeric, 254);
                ltTable.Columns.Add(DataTable.Fields.TaskDescription, BoFieldsType.ft_AlphaNumeric, 254);
                ltTable.Columns.Add(DataTable.Fields.TaskBillingType, BoFieldsType.ft_AlphaNumeric, 254);
                ltTable.Columns.Add(DataTable.Fields.TaskAllocatedHours, BoFieldsType.ft_AlphaNumeric, 254);

                // The 670×400 grid sits at (5,5) inside the 700×500 form, and the new-task button
                // is placed 15 to the right of item "2".
                B1Grid grid = b1Form.Grids.Add(Grid.Uid, ltTable, 670, 400, BoMatrixSelect.ms_Auto);

                B1Button newTaskButton = b1Form.Buttons.Add(Button.NewTask, SboTranslation.New);

                grid.Move(5, 5);
                newTaskButton.PlaceRightTo("2", 15);
                
                b1Form.AddSupportForHebrewLanguage();

                b1Form.SaveToXML();
            }

            return b1Form;
        }

        /// <summary>
        /// After the base handling, help for this form points to the GridOverview topic.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);

            e.TopicId = "GridOverview";
        }
    }
}
