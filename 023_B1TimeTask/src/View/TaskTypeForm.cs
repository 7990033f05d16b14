/*
 * Edits the list of task types through a grid bound to an in-memory data table with a hidden Code
 * column and a visible Name column. The table is filled from TaskTypeController when the form
 * opens and again after each save. Add and Remove change only the table and switch the form to
 * update mode. Codes of removed saved rows are collected in _codesToDelete. On save, the
 * deduplicated rows and those codes go to TaskTypeController.UpdateTaskTypes, the codes are
 * cleared and the table is reloaded.
 */
using System.Collections.Generic;
using B1TimeTask.Control;
using B1TimeTask.LRF;
using B1TimeTask.Model;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbobsCOM;
using SAPbouiCOM;
using B1Form = SBO.UI.B1Form;
using SBO.QuariFen.Model;

namespace B1TimeTask.View
{
    public class TaskTypeForm : ModuleFormAdapter
    {
        /// <summary>
        /// Also serves as the menu uid that EventMenu checks.
        /// </summary>
        public const string FormType = "BOY_38_TT_CONF";

        /// <summary>
        /// This list holds codes removed since the last save, per form instance. It is passed to
        /// the controller on update, and is cleared after each save and when the form is opened.
        /// </summary>
        private readonly List<string> _codesToDelete;

        /// <summary>
        /// The list belongs to this adapter object, so every form of this type it handles shares
        /// it.
        /// </summary>
        public TaskTypeForm(AddonData addonData) : base(addonData)
        {
            _codesToDelete = new List<string>();
            DefinedFormType = FormType;
        }

        private struct DataTable
        {
            public const string Uid = "BOY_1";

            public struct Columns
            {
                public const string Code = "BOY_1a";
                public const string Name = "BOY_1b";
            }
        }

        private struct Grid
        {
            public const string Uid = "BOY_2";
        }

        private struct Button
        {
            public const string Add = "BOY_3";
            public const string Remove = "BOY_4";
            public const string Update = "BOY_5";
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            if (pVal.MenuUID == FormType)
            {
                // Pending codes are cleared before opening, so removals from a session closed
                // without saving are not sent with the next save.
                if (pVal.BeforeAction)
                {
                    _codesToDelete.Clear();
                    OpenForm();
                }
            }
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Runs on every item event, before the form-type check below.
            pVal.DisableGridColumnSelect(FormType, Grid.Uid);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.Add))
                {
                    AddNewTaskType(eventForm);
                }
                else if (pVal.IsItemPressed(Button.Remove))
                {
                    RemoveSelectedTaskTypes(eventForm);
                }
                else if (pVal.IsItemPressed(Button.Update))
                {
                    UpdateTaskTypes(eventForm);
                }
                else if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE))
                {
                    // OK in update mode saves through the same path as the Update button. The form
                    // is then switched to OK mode, and BubbleEvent false stops the default OK
                    // handling.
                    UpdateTaskTypes(eventForm);
                    eventForm.SwitchToOK();
                    pVal.BubbleEvent = false;
                }
            }
        }

        /// <summary>
        /// Empty names are skipped, and so is any name already seen upper-cased, so the first row
        /// wins. For example, rows (A1, "Meeting") and (A2, "MEETING") send only A1. A skipped
        /// row's code is not queued for deletion either.
        /// </summary>
        private void UpdateTaskTypes(B1Form eventForm)
        {
            B1DataTable taskTypeTable = eventForm.DataTables[DataTable.Uid];

            var entries = new List<TaskType>();
            var valuesToBeUpdated = new List<string>();
            for (int i = 0; i < taskTypeTable.Rows.Count; i++)
            {
                string code = taskTypeTable.GetValueAsString(DataTable.Columns.Code, i);
                string name = taskTypeTable.GetValueAsString(DataTable.Columns.Name, i);
                if (!string.IsNullOrEmpty(name))
                {
                    if (!valuesToBeUpdated.Contains(name.ToUpperInvariant()))
                    {
                        valuesToBeUpdated.Add(name.ToUpperInvariant());
                        var taskType = new TaskType(code, name);
                        entries.Add(taskType);
                    }
                }
            }

            TaskTypeController.UpdateTaskTypes(entries, _codesToDelete);
            // Codes are cleared once handed over so the same deletes are not sent twice. SetData
            // reloads the table so it shows the stored rows.
            _codesToDelete.Clear();
            SetData(eventForm);
        }

        /// <summary>
        /// The prompt appears before the selection is checked, so the user confirms even when no
        /// row is selected.
        /// </summary>
        private void RemoveSelectedTaskTypes(B1Form eventForm)
        {
            if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
            {
                var grid = eventForm.Grids[Grid.Uid];
                if (grid.Rows.SelectedRows.Count > 0)
                {
                    B1DataTable taskTypeTable = eventForm.DataTables[DataTable.Uid];
                    int selectedIndex = grid.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
                    // Maps the grid row to its data table row, since the grid's display order can
                    // differ from the table's order.
                    int dataIndex = grid.GetDataTableRowIndex(selectedIndex);

                    string code = taskTypeTable.GetValueAsString(DataTable.Columns.Code, dataIndex);
                    if (!TaskController.IsTaskTypeUsedInTasks(code))
                    {
                        // An empty code marks a row added since the last load, which has nothing
                        // to delete.
                        if (!string.IsNullOrEmpty(code))
                        {
                            _codesToDelete.Add(code);
                        }
                        taskTypeTable.Rows.Remove(dataIndex);
                        // Update mode makes the next OK press save the removal.
                        eventForm.SwitchToUpdate();
                    }
                    else
                    {
                        Notification.StatusbarError("You cannot remove this task type since it is used in tasks");
                    }

                    
                }
                else
                {
                    Notification.StatusbarError(Translation.NoRowsHaveBeenSelected);
                }
            }
        }

        /// <summary>
        /// Appends an empty row and places the cursor in its Name cell. The row is saved only when
        /// a name has been entered.
        /// </summary>
        private static void AddNewTaskType(B1Form eventForm)
        {
            B1DataRows rows = eventForm.DataTables[DataTable.Uid].Rows;
            rows.Add();
            int index = rows.Count - 1;

            var grid = eventForm.Grids[Grid.Uid];
            grid.Columns[DataTable.Columns.Name].Click(index);
            eventForm.SwitchToUpdate();
        }

        private static void OpenForm()
        {
            B1Form form = DesignForm();
            try
            {
                form.Freeze();
                SetData(form);
                FormatGrid(form);

                form.Update();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Replaces all rows with the controller's current list, keeping its order; an empty list
        /// leaves zero rows. The freeze here nests inside the one in OpenForm.
        /// </summary>
        private static void SetData(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();

                List<TaskType> list = TaskTypeController.GetTaskTypes();
                B1DataTable taskTypeTable = eventForm.DataTables[DataTable.Uid];
                taskTypeTable.Rows.Clear();
                // All rows are allocated in one call and then filled by index.
                taskTypeTable.Rows.Add(list.Count);

                for (int i = 0; i < taskTypeTable.Rows.Count; i++)
                {
                    taskTypeTable.SetValue(DataTable.Columns.Code, i, list[i].Code);
                    taskTypeTable.SetValue(DataTable.Columns.Name, i, list[i].Name);
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        private static void FormatGrid(B1Form form)
        {
            var grid = form.Grids[Grid.Uid];
            // The code column is hidden but stays in the table, because Remove and UpdateTaskTypes
            // read it.
            grid.EditTextColumns[DataTable.Columns.Code].Visible = false;
            grid.EditTextColumns[DataTable.Columns.Name].TitleObject.Caption = SboTranslation.Name;
            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Returns the saved form when GetFromXml finds one. Otherwise it builds the table, grid
        /// and buttons in code and saves them with SaveToXML for later calls.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(Translation.SetupTaskTypes, FormType, BoFormBorderStyle.fbs_Floating, 550, 400, true);

                B1DataTable taskTypeTable = form.DataTables.Add(DataTable.Uid);
                taskTypeTable.Columns.Add(DataTable.Columns.Code, BoFieldsType.ft_AlphaNumeric, 50);
                taskTypeTable.Columns.Add(DataTable.Columns.Name, BoFieldsType.ft_AlphaNumeric, 100);

                // The grid is bound to the data table, so row changes made in the table show in
                // the grid.
                B1Grid grid = form.Grids.Add(Grid.Uid, taskTypeTable, 400, 300, BoMatrixSelect.ms_Auto);

                form.Buttons.Add(Button.Add, SboTranslation.Add);
                form.Buttons.Add(Button.Remove, SboTranslation.Remove);

                grid.Move(5, 5);
                grid.PlaceRelatedButtons(5, Button.Add, Button.Remove);

                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // Points the help request at the TaskTypeSetup topic.
            e.TopicId = "TaskTypeSetup";
        }
    }
}
