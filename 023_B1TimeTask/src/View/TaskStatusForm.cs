/*
 * Manages the task status user table through one form, where a matrix bound to the
 * @BOY_38_TASK_STAT datasource lists each status with its register-time, billing and editable
 * flags. The menu item opens the form, which is built in code only when no saved layout is found.
 * Add and Remove change only the matrix and datasource, and removed codes are parked in a hidden
 * data table. Nothing is written until OK is pressed in update mode. UpdateConfiguration then
 * checks names and sends the deletes and add-or-updates as one batch. On success it refreshes the
 * status cache, reloads the matrix and closes open task forms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1TimeTask.Control;
using B1TimeTask.LRF;
using B1TimeTask.Model;
using SBO;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.DI;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;
using B1Form = SBO.UI.B1Form;

namespace B1TimeTask.View
{
    public class TaskStatusForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type id, checked against each item event's FormTypeEx and handed to the
        /// column-select helper.
        /// </summary>
        public const string FormType = "BOY_38_TASKSTATUS";

        public TaskStatusForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        /// <summary>
        /// Item uids of the matrix and its columns; they must match the uids created in DesignForm
        /// and read in RemoveLine.
        /// </summary>
        private struct Matrix
        {
            public struct TastStatuses
            {
                public const string Uid = "BOY_m1";

                public struct Columns
                {
                    public const string Hash = "BOY_m1f";
                    public const string Code = "BOY_m1a";
                    public const string Name = "BOY_m1b";
                    public const string CanRegisterTime = "BOY_m1c";
                    public const string CanBeBilled = "BOY_m1d";
                    public const string TaskIsEditable = "BOY_m1e";
                }
            }
        }

        private struct Button
        {
            public const string Add = "BOY_b1";
            public const string Remove = "BOY_b2";
        }

        /// <summary>
        /// Hidden data table holding the codes of saved statuses removed since the last successful
        /// OK, in one alphanumeric column of width 50.
        /// </summary>
        private struct DataTable
        {
            public struct CodesToRemove
            {
                public const string Uid = "BOY_d1";

                public struct Columns
                {
                    public const string CodeToRemove = "BOY_d1a";
                }
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            // The form opens only on the after-action pass of this menu; the before-action pass is
            // ignored.
            if (pVal.MenuUID == "BOY_38_TSM")
            {
                if (pVal.BeforeAction == false)
                {
                    OpenForm();
                }
            }
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Runs on every item event, before the form-type check below, with this form's type
            // and the hash column.
            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.TastStatuses.Uid, Matrix.TastStatuses.Columns.Hash);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.Add))
                {
                    AddLine(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Button.Remove))
                {
                    RemoveLine(pVal, eventForm);
                }
                else if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.BeforeAction))
                {
                    // OK button
                    UpdateConfiguration(pVal, eventForm);
                }
            }
        }

        /// <summary>
        /// Handles the OK press before its default action, so setting BubbleEvent false here
        /// cancels the press. Failure can come from duplicate names or from any failed database
        /// operation.
        /// </summary>
        private static void UpdateConfiguration(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Matrix taskStatuses = eventForm.Matrixes[Matrix.TastStatuses.Uid];
            B1DBDatasource dbDatasource = eventForm.DBDatasources["@BOY_38_TASK_STAT"];
            B1DataTable toDelete = eventForm.DataTables[DataTable.CodesToRemove.Uid];

            // Writes pending cell edits back to the datasource; without this, edits still in the
            // matrix would be missing from GetRecords below.
            taskStatuses.FlushToDataSource();

            // Find temp codes to delete
            var deleteCodes = new List<TaskStatus>();
            foreach (B1DataRow row in toDelete.Rows)
            {
                string value = row.GetValueAsString(DataTable.CodesToRemove.Columns.CodeToRemove);
                // Each queued code becomes a TaskStatus built from the code alone, with an empty
                // name and all flags false.
                deleteCodes.Add(new TaskStatus(value, string.Empty, false, false, false));
            }

            // Find name duplicates
            List<TaskStatus> existingStatuses = B1DBDatasource.ObjectGenerator<TaskStatus>.GetRecords(dbDatasource);
            // Names are compared upper-cased. For example, records Open and OPEN both give "OPEN".
            // The first puts it in names, and the second finds it there and is added to
            // duplicateNames in its own spelling.
            var names = new List<string>();
            var duplicateNames = new List<string>();
            foreach (TaskStatus existingStatus in existingStatuses)
            {
                string name = existingStatus.Name.ToUpperInvariant();
                if (names.Contains(name) && duplicateNames.Contains(existingStatus.Name) == false)
                {
                    duplicateNames.Add(existingStatus.Name);
                }
                else
                {
                    names.Add(name);
                }
            }

            // Any duplicate stops the whole save, so no delete or update is sent.
            if (duplicateNames.Count > 0)
            {
                pVal.BubbleEvent = false;
                Notification.StatusbarError(Translation.OneOrMoreNamesAreTheSamePleaseMakeEachNameUnique);
            }
            else
            {
                // Deletes are added first. Then every record in the datasource is added as
                // add-or-update, whether it changed or not.
                var objects = new Dictionary<IB1Object, B1UserTableBatchController.ExecutionDatabaseOperation>();
                foreach (TaskStatus deleteCode in deleteCodes)
                {
                    objects.Add(deleteCode, B1UserTableBatchController.ExecutionDatabaseOperation.Delete);
                }
                foreach (TaskStatus existingStatus in existingStatuses)
                {
                    objects.Add(existingStatus, B1UserTableBatchController.ExecutionDatabaseOperation.AddOrUpdate);
                }

                var batchController = new B1UserTableBatchController();
                // Each progress step is shown in the status bar.
                batchController.NotifyProgress += BatchControllerNotifyProgress;
                List<DatabaseOperationResult> result = batchController.ExecuteDatabaseOperation(objects, true, false, true);
                // A single non-success result cancels the OK press and leaves the form's data as
                // it was.
                if (result.Any(x => x.ResultType != DatabaseOperationResultType.Success))
                {
                    pVal.BubbleEvent = false;
                    var resultEntries = new SBO.Businesslogic.ValidationResult();
                    // Every result is listed, failed or not, each cast back to its TaskStatus and
                    // shown as "name (message)". Delete entries show an empty name because they
                    // were built from the code alone.
                    foreach (DatabaseOperationResult databaseOperationResult in result)
                    {
                        var status = (TaskStatus)databaseOperationResult.Source;
                        resultEntries.Add(new ValidationResultEntry(string.Format("{0} ({1})", status.Name, databaseOperationResult.Message)));
                    }
                    ValidationResultHelper.DisplaySimpleForm(resultEntries, Translation.ErrorUpdatingTsskStatus, string.Empty, Translation.AllChangesWasRolledBack);
                }
                else
                {
                    // On success, queued deletions are cleared so they are not sent again. The
                    // datasource is queried again and reloaded so the matrix shows the stored
                    // rows.
                    TaskStatusController.RefreshCache();
                    toDelete.Rows.Clear();
                    dbDatasource.Query();
                    taskStatuses.LoadFromDataSource();

                    // Closing any task forms
                    foreach (B1Form form in B1Form.GetFormsOfType(TaskForm.FormType))
                    {
                        form.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Shows the counts as "Updating (current/total)", for example "Updating (3/7)".
        /// </summary>
        private static void BatchControllerNotifyProgress(ProgressEventArgs obj)
        {
            Notification.StatusbarWarning(string.Format("Updating ({0}/{1})", obj.ProgressCurrentCount, obj.ProgressTotalCount));
        }        

        /// <summary>
        /// Acts only on the first selected row. The four default codes and codes used by tasks are
        /// refused; any other row is removed only after the user confirms.
        /// </summary>
        private static void RemoveLine(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Matrix tastStatuses = eventForm.Matrixes[Matrix.TastStatuses.Uid];
            B1MatrixRow selected = tastStatuses.Rows.SelectedRows.FirstOrDefault();
            if (selected != null)
            {
                string code = selected.GetValueAsString(Matrix.TastStatuses.Columns.Code);
                // These four codes are refused whatever their current name or flags.
                if (code == "C" || code == "ONRFB" || code == "O" || code == "P")
                {
                    Notification.StatusbarError(Translation.YouAreNotAllowedToRemoveThisTaskStatusAsItIsOneOfTheDefaultDeliveredWithTheProductYouCanInsteadReUseItByGivingItAnotherNameAndOptions);
                }
                else if (TaskController.IsTaskStatusUsedInTasks(code))
                {
                    Notification.StatusbarError(Translation.YouAreNotAllowedToRemoveThisTaskStatusAsItIsUsedInOneOrMoreTasks);
                }
                else
                {
                    if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
                    {
                        // A row added since the last load has an empty code, so it is only dropped
                        // from the matrix. A saved row's code is queued so OK sends its delete.
                        if (!string.IsNullOrEmpty(code))
                        {
                            B1DataTable toDelete = eventForm.DataTables[DataTable.CodesToRemove.Uid];
                            toDelete.Rows.Add();
                            toDelete.SetValue(DataTable.CodesToRemove.Columns.CodeToRemove, toDelete.Rows.Count - 1, code);
                        }

                        // Removes the row from the matrix and from the datasource it is bound to.
                        tastStatuses.Data.RemoveSelected(pVal, eventForm.DBDatasources["@BOY_38_TASK_STAT"], true, string.Empty, false);
                    }
                }
            }
            else
            {
                Notification.StatusbarWarning(SboTranslation.NoLineSelected);
            }
        }

        /// <summary>
        /// The new row lives only in the datasource until OK saves every datasource record.
        /// </summary>
        private static void AddLine(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Matrix tastStatuses = eventForm.Matrixes[Matrix.TastStatuses.Uid];
            tastStatuses.Data.Add(pVal,
                                  eventForm.DBDatasources["@BOY_38_TASK_STAT"],
                                  true,
                                  Matrix.TastStatuses.Columns.Name,
                                  false);
        }

        /// <summary>
        /// The query and load run while the form is frozen. The finally block unfreezes it even if
        /// either call throws.
        /// </summary>
        private static void OpenForm()
        {
            B1Form form = DesignForm();
            try
            {
                form.Freeze();

                form.DBDatasources["@BOY_38_TASK_STAT"].Query();

                B1Matrix tastStatuses = form.Matrixes[Matrix.TastStatuses.Uid];
                tastStatuses.LoadFromDataSource();
                tastStatuses.AutoResizeColumns();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Returns the saved form when GetFromXml finds one. Otherwise it builds the datasource,
        /// hidden table, matrix and buttons in code and saves them with SaveToXML, so later calls
        /// take the first path.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(Translation.TaskStatusManagement, FormType, BoFormBorderStyle.fbs_Fixed, 800, 400, true);

                form.DBDatasources.Add("@BOY_38_TASK_STAT");

                B1DataTable toDelete = form.DataTables.Add(DataTable.CodesToRemove.Uid);
                toDelete.Columns.Add(DataTable.CodesToRemove.Columns.CodeToRemove, BoFieldsType.ft_AlphaNumeric, 50);

                B1Matrix tastStatuses = form.Matrixes.Add(Matrix.TastStatuses.Uid, 685, 300, BoMatrixSelect.ms_Auto);
                // Unbound column with an empty title; it is the column handed to
                // DisableMatrixColumnSelectEx in EventItem.
                tastStatuses.Columns.AddEditText(Matrix.TastStatuses.Columns.Hash, string.Empty, 25, false, true);
                tastStatuses.Columns.AddEditText(Matrix.TastStatuses.Columns.Code, SboTranslation.Code, 50, true, false, "@BOY_38_TASK_STAT", "Code");
                tastStatuses.Columns.AddEditText(Matrix.TastStatuses.Columns.Name, SboTranslation.Name, 50, true, true, "@BOY_38_TASK_STAT", "Name");
                // The three checkbox columns bind to U_BOY_CAN_REG, U_BOY_CAN_BILL and U_BOY_TIE
                // of the same table that RemoveLine and UpdateConfiguration use.
                tastStatuses.Columns.AddCheckBox(Matrix.TastStatuses.Columns.CanRegisterTime, Translation.CanRegisterTime, 50, true, true, "@BOY_38_TASK_STAT", "U_BOY_CAN_REG");
                tastStatuses.Columns.AddCheckBox(Matrix.TastStatuses.Columns.CanBeBilled, Translation.CanBeBilled, 50, true, true, "@BOY_38_TASK_STAT", "U_BOY_CAN_BILL");
                tastStatuses.Columns.AddCheckBox(Matrix.TastStatuses.Columns.TaskIsEditable, Translation.TaskIsEditable, 50, true, true, "@BOY_38_TASK_STAT", "U_BOY_TIE");

                B1Button btnAdd = form.Buttons.Add(Button.Add, SboTranslation.Add);
                B1Button btnRemove = form.Buttons.Add(Button.Remove, SboTranslation.Remove);

                tastStatuses.Move(5, 5);
                // The Add and Remove buttons are placed relative to the matrix with a spacing of
                // 5.
                tastStatuses.PlaceRelatedButtons(5, btnAdd, btnRemove);

                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // Points the help request at the TaskStatusManagement topic.
            e.TopicId = "TaskStatusManagement";
        }
    }
}
