/*
 * Provides an SAP Business One form for recording manual hour corrections: each record links a
 * task and an employee and holds hours, a date and a comment, stored in the "@BOY_38_MANUALC"
 * table. OpenForm checks that the current user is a configured manager, then DesignForm either
 * loads a stored XML definition or builds the layout in code and saves it. Item, data and menu
 * event handlers react only when the event's form type matches FormType, except for the opening
 * menu and the shared setup calls. Task and employee names are kept in user data sources rather
 * than table columns, so they are looked up again on every record load, cleared on add, find and
 * delete, and reset together with their ids when either side is emptied.
 */
using B1TimeTask.Control;
using B1TimeTask.LRF;
using B1TimeTask.Model;
using SAPbouiCOM;
using SBO;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;
using System.Text;
using Translation = B1TimeTask.LRF.Translation;
using BoFormMode = SAPbouiCOM.BoFormMode;

namespace B1TimeTask.View
{
    public class ManualCorrectionForm : ModuleFormAdapter
    {
        /// <summary>
        /// Serves as the stored XML key, the registered form type and the filter compared against
        /// every event's form type.
        /// </summary>
        public const string FormType = "BOY_38_MCORREC";

        public ManualCorrectionForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // These two setup calls run for every item event, before the form-type filter below,
            // and receive the form type and Task item themselves.
            pVal.SetNextAutoNumberOnActionSucess(ManualCorrectionForm.FormType, EditText.Task);
            // OpenAdditionalActions is passed as the callback, so opening a logged instance also
            // fills in the task and employee names.
            pVal.SetupLogInstanceOpen(ManualCorrectionForm.FormType, "BOY_38_MANUALCORRE", eventForm, null, OpenAdditionalActions);

            if (pVal.FormTypeEx == FormType)
            {

                // After a successful add the form stays in add mode for the next entry, so the
                // name fields are emptied and focus returns to Task.
                if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.ActionSuccess))
                {
                    ClearFields(eventForm);
                    eventForm.EditTexts[EditText.Task].Click();
                }
                else if (pVal.IsChooseFromList(EditText.Task, ChooseFromList.Task) ||
                         pVal.IsChooseFromList(EditText.TaskName, ChooseFromList.TaskName))
                {
                    // The code field and the name field each have their own list, but both return
                    // a task row, so one handler serves both.
                    HandleTaskSelected(pVal, eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.Employee, ChooseFromList.Employee) ||
                         pVal.IsChooseFromList(EditText.EmployeeName, ChooseFromList.EmployeeName))
                {
                    ChooseEmployee(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(LinkedButton.Task))
                {
                    // The Task link button is created with lf_None, so the platform opens nothing
                    // itself; this press opens TaskForm with the DocEntry held in the Task field.
                    TaskForm.OpenForm(eventForm.EditTexts[EditText.Task].ValueAsInteger);
                }
                else if (pVal.IsValidate(EditText.Employee) || pVal.IsValidate(EditText.EmployeeName))
                {
                    // Validating either the employee id or its name runs the same reset, which
                    // keeps the two consistent.
                    ResetEmployee(eventForm);
                }
                else if (pVal.IsValidate(EditText.Task) || pVal.IsValidate(EditText.TaskName))
                {
                    ResetTask(eventForm);
                }
                else if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.BeforeAction) || pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.BeforeAction))
                {
                    // Returning false from validation sets BubbleEvent to false, which cancels the
                    // press so nothing is saved; on add the data-add event below validates again.
                    pVal.BubbleEvent = ValidateBeforeSave(eventForm);
                }
            }
        }

        private void OpenAdditionalActions(B1Form eventform, LogInstanceOpenEventArgs e)
        {
            SetNameOfTaskAndEmployee(eventform);
        }

        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                // The names are not table columns, so a loaded record would otherwise show the
                // previous record's names or blanks.
                if (pVal.IsDataLoad() && pVal.ActionSuccess)
                {
                    SetNameOfTaskAndEmployee(eventForm);
                }
                else if (pVal.IsDataAdd() && pVal.BeforeAction)
                {
                    pVal.BubbleEvent = ValidateBeforeSave(eventForm);
                }
                else if (pVal.IsDataDelete() && pVal.ActionSuccess)
                {
                    // After a delete the unbound name fields would still show the removed record's
                    // names.
                    ClearFields(eventForm);
                }
            }
        }

        private static void SetNameOfTaskAndEmployee(B1Form eventForm)
        {
            // Both ids come from table-bound fields; each lookup result has its display name
            // copied into the matching user data source.
            int taskDocEntry = eventForm.EditTexts[EditText.Task].ValueAsInteger;
            int employeeId = eventForm.EditTexts[EditText.Employee].ValueAsInteger;

            Task task = TaskController.GetTaskByDocEntry(taskDocEntry);
            Employee employee = EmployeeController.GetEmployeeById(employeeId);

            eventForm.UserDatasources[UserDataSource.EmployeeName].ValueAsString = employee.FullName;
            eventForm.UserDatasources[UserDataSource.TaskName].ValueAsString = task.Name;
        }

        private static void ClearFields(B1Form form)
        {
            // Only the two name fields are cleared here; fields bound to table columns are not
            // touched.
            form.EditTexts[EditText.EmployeeName].SetDatasourceValue(string.Empty);
            form.EditTexts[EditText.TaskName].SetDatasourceValue(string.Empty);
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            // This check comes before the form-type filter because the menu that opens this form
            // is clicked while another form is active; BeforeAction limits it to one call per
            // click.
            if (pVal.MenuUID == "BOY_38_MANCOR" && pVal.BeforeAction)
            {
                OpenForm();
            }

            if (eventForm.TypeEx == FormType)
            {
                // 1282 and 1281 are the platform's Add and Find menus; after either, the name
                // fields from the previous record are cleared.
                if (pVal.MenuUID == "1282" || pVal.MenuUID == "1281")
                {
                    if (!pVal.BeforeAction)
                    {
                        ClearFields(eventForm);
                    }
                }

                switch (pVal.MenuUID)
                {
                    case "1282":
                        // The Add menu can be refused, so the mode is checked before requesting
                        // the next number and turning off Duplicate (1287).
                        if (!pVal.BeforeAction && eventForm.Mode == BoFormMode.fm_ADD_MODE)
                        {
                            eventForm.SetNextAutoNumber(EditText.Task);
                            eventForm.EnableMenu("1287", false);
                        }
                        break;
                    case "1281":
                        if (!pVal.BeforeAction && eventForm.Mode == BoFormMode.fm_FIND_MODE)
                        {
                            eventForm.EnableMenu("1287", false);
                        }
                        break;
                    case "1283":
                        if (pVal.BeforeAction)
                        {
                            // Remove (1283) asks for confirmation first; answering no cancels the
                            // menu action before anything is deleted.
                            if (!Notification.Prompt(Translation.AreYouSureYouWantToRemove))
                            {
                                pVal.BubbleEvent = false;
                            }
                        }
                        break;
                    case "1287":
                        // After Duplicate the copy gets a fresh number and Duplicate is turned off
                        // again, so the copy cannot itself be duplicated before it is saved.
                        if (!pVal.BeforeAction)
                        {
                            eventForm.EnableMenu("1287", false);
                            eventForm.SetNextAutoNumber();
                        }
                        break;
                }
            }

            // Runs for every menu event on any form, after the form-specific handling above.
            pVal.SetupAutoNumberControl(eventForm, ManualCorrectionForm.FormType, EditText.Task);
        }

        /// <summary>
        /// Checks the four required table values, collects every problem into one status-bar
        /// message and returns true only when none were found. Each message is followed by " - ",
        /// so a missing task and zero hours give "PleaseSelectATask -
        /// HoursShouldBeDifferentFromZero - ", trailing separator included.
        /// </summary>
        private bool ValidateBeforeSave(B1Form eventForm)
        {
            B1DBDatasource ds = eventForm.DBDatasources["@BOY_38_MANUALC"];
            
            StringBuilder errorMessageBuilder = new StringBuilder();

            if (string.IsNullOrEmpty(ds.GetValueAsString("U_BOY_TASKFK")))
            {
                errorMessageBuilder.Append(Translation.PleaseSelectATask + " - ");
            }
            if (string.IsNullOrEmpty(ds.GetValueAsString("U_BOY_EMPFK")))
            {
                errorMessageBuilder.Append(Translation.PleaseSelectAEmployee + " - ");
            }
            // Only exactly zero is rejected; negative hours pass this check.
            if (ds.GetValueAsDouble("U_BOY_HOURS") == 0)
            {
                errorMessageBuilder.Append(Translation.HoursShouldBeDifferentFromZero + " - ");
            }
            if (string.IsNullOrEmpty(ds.GetValueAsString("U_BOY_DT")))
            {
                errorMessageBuilder.Append(Translation.PleaseSelectADate + " - ");
            }

            if (errorMessageBuilder.Length > 0)
            {
                Notification.StatusbarError(errorMessageBuilder.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// If either the stored task id or the shown task name is empty, both are cleared. For
        /// example, deleting the name text leaves the id set, and this empties it, so a name can
        /// never be missing while an id is kept, or the reverse.
        /// </summary>
        private void ResetTask(B1Form eventForm)
        {
            B1DBDatasource mcDs = eventForm.DBDatasources["@BOY_38_MANUALC"];
            string taskId = mcDs.GetValueAsString("U_BOY_TASKFK");
            string taskName = eventForm.UserDatasources[UserDataSource.TaskName].ValueAsString;

            if (string.IsNullOrEmpty(taskId) || string.IsNullOrEmpty(taskName))
            {
                mcDs.SetValue("U_BOY_TASKFK", string.Empty);
                eventForm.UserDatasources[UserDataSource.TaskName].ValueAsString = string.Empty;
            }
        }

        /// <summary>
        /// Same rule as ResetTask, applied to the employee id and name.
        /// </summary>
        private void ResetEmployee(B1Form eventForm)
        {
            B1DBDatasource mcDs = eventForm.DBDatasources["@BOY_38_MANUALC"];
            string employeeId = mcDs.GetValueAsString("U_BOY_EMPFK");
            string employeeName = eventForm.UserDatasources[UserDataSource.EmployeeName].ValueAsString;

            if (string.IsNullOrEmpty(employeeId) || string.IsNullOrEmpty(employeeName))
            {
                mcDs.SetValue("U_BOY_EMPFK", string.Empty);
                eventForm.UserDatasources[UserDataSource.EmployeeName].ValueAsString = string.Empty;
            }
        }

        /// <summary>
        /// Reads only the first selected row, so a multi-row selection uses its first employee. The
        /// middle name is included only when it is non-empty: "Ana", "", "Lee" gives "Ana Lee",
        /// while "Ana", "B", "Lee" gives "Ana B Lee".
        /// </summary>
        private static void ChooseEmployee(B1ItemEvent pVal, B1Form eventForm)
        {
            B1DataTable dt = pVal.SelectedObjects;
            int empId = dt.GetValueAsInteger("empID", 0);
            string firstName = dt.GetValueAsString("firstName", 0);
            string middleName = dt.GetValueAsString("middleName", 0);
            string lastName = dt.GetValueAsString("lastName", 0);
            string fullName = firstName + " " + (string.IsNullOrEmpty(middleName) ? "" : middleName + " ") + lastName;

            eventForm.EditTexts[EditText.Employee].SetDatasourceValue(empId);
            eventForm.UserDatasources[UserDataSource.EmployeeName].ValueAsString = fullName;
        }

        /// <summary>
        /// Reads only the first selected row and stores its DocEntry in the Task field, even though
        /// the list is searched by DocNum; SetNameOfTaskAndEmployee later looks the task up by that
        /// same DocEntry.
        /// </summary>
        private static void HandleTaskSelected(B1ItemEvent pVal, B1Form eventForm)
        {
            B1DataTable dt = pVal.SelectedObjects;
            int docEntry = dt.GetValueAsInteger("DocEntry", 0);
            string taskName = dt.GetValueAsString("U_BOY_NAME", 0);

            eventForm.EditTexts[EditText.Task].SetDatasourceValue(docEntry);
            eventForm.EditTexts[EditText.TaskName].SetDatasourceValue(taskName);
        }

        public static void OpenForm()
        {
            // Managers is read from the stored configuration on every open and matched against the
            // current user's name.
            string managers = ConfigurationController.GetConfiguration().Managers;

            if (!UserController.IsRelevantForUser(UserInformation.CurrentUser.Username, managers, Shared.Model.UserSetting.SBO))
            {
                Notification.StatusbarError(Translation.OnlyB1TimeTaskManagerCanOpenThisWindow);
                // Unauthorised users get only a status-bar message; no form is created.
                return;
            }

            B1Form form = DesignForm();
            // The form is frozen while its title and next number are set; the finally block
            // unfreezes it even if either call throws.
            try
            {
                form.Freeze();
                form.AddEnviromentInformationToTitle();
                form.SetNextAutoNumber(EditText.Task);
            }
            finally
            {
                form.UnFreeze();
            }
        }

        private static B1Form DesignForm()
        {
            // When a stored definition is found, the whole build block is skipped, so layout
            // changes made below take effect only when no stored XML exists for this form type.
            B1Form form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                const int formWidth = 450;
                form = new B1Form(
                    Translation.ManualCorrection,
                    FormType,
                    BoFormBorderStyle.fbs_Fixed, formWidth,
                    250,
                    "BOY_38_MANUALCORRE",
                    true);

                // Each code/name field pair gets its own list on the same object, so each field
                // can bind it with a different alias.
                form.ChooseFromLists.Add(ChooseFromList.Employee, "171", false);
                form.ChooseFromLists.Add(ChooseFromList.EmployeeName, "171", false);
                form.ChooseFromLists.Add(ChooseFromList.Task, "BOY_38_TASK", false);
                form.ChooseFromLists.Add(ChooseFromList.TaskName, "BOY_38_TASK", false);

                // The name data sources cap task names at 100 characters and employee names at
                // 254.
                form.UserDatasources.Add(UserDataSource.TaskName, BoDataType.dt_SHORT_TEXT, 100);
                form.UserDatasources.Add(UserDataSource.EmployeeName, BoDataType.dt_SHORT_TEXT, 254);

                B1StaticText swEmpDesc = form.StaticTexts.Add(StaticText.Employee, SboTranslation.Employee, 120);
                B1StaticText swHoursDesc = form.StaticTexts.Add(StaticText.Hours, Translation.Hours, 120);
                B1StaticText swDateDesc = form.StaticTexts.Add(StaticText.Date, SboTranslation.Date, 120);
                B1StaticText swCommentsDesc = form.StaticTexts.Add(StaticText.Comments, SboTranslation.Comment, 120);
                B1StaticText swTaskDesc = form.StaticTexts.Add(StaticText.Task, Translation.Task, 120);
                B1StaticText swId = form.StaticTexts.Add(StaticText.Id, SboTranslation.Id, 20);

                // Task, employee, hours, date, comments and Id are bound to table columns, while
                // the two name fields below use the unbound user data sources.
                B1EditText edEmployee = form.EditTexts.Add(EditText.Employee, string.Empty, "@BOY_38_MANUALC", "U_BOY_EMPFK", 45);
                edEmployee.SetChooseFromList(ChooseFromList.Employee, "empId");

                B1EditText edHours = form.EditTexts.Add(EditText.Hours, string.Empty, "@BOY_38_MANUALC", "U_BOY_HOURS", 195);
                B1EditText edDate = form.EditTexts.Add(EditText.Date, string.Empty, "@BOY_38_MANUALC", "U_BOY_DT", 195);

                B1EditText edTask = form.EditTexts.Add(EditText.Task, string.Empty, "@BOY_38_MANUALC", "U_BOY_TASKFK", 45);
                edTask.SetChooseFromList(ChooseFromList.Task, "DocNum");

                B1EditText edId = form.EditTexts.Add(EditText.Id, string.Empty, "@BOY_38_MANUALC", "DocNum", 50);
                edId.RightJustified = true;

                B1EditText edComments = form.EditTexts.AddTextArea(EditText.Comments, string.Empty, "@BOY_38_MANUALC", "U_BOY_COM", 195, 100, true);

                // The task-name field uses the same task object through its own list, searched by
                // U_BOY_NAME instead of DocNum.
                B1EditText edTaskName = form.EditTexts.Add(EditText.TaskName, Translation.Task, UserDataSource.TaskName, 149);
                edTaskName.SetChooseFromList(ChooseFromList.TaskName, "U_BOY_NAME");

                B1EditText edEmployeeName = form.EditTexts.Add(EditText.EmployeeName, string.Empty, UserDataSource.EmployeeName, 149);
                edEmployeeName.SetChooseFromList(ChooseFromList.EmployeeName, "firstName");

                form.LinkedButtons.Add(LinkedButton.Employee, EditText.Employee, BoLinkedObject.lf_Employee);
                form.LinkedButtons.Add(LinkedButton.Task, EditText.Task, BoLinkedObject.lf_None);

                //-- Arrange fields on screen --//
                swTaskDesc.Move(5, 5);
                // Items are passed as label/field pairs in display order, starting from the task
                // label placed at 5,5.
                form.PlaceItems(2, true, swTaskDesc, edTask, swEmpDesc,
                    edEmployee, swHoursDesc, edHours, swDateDesc, edDate, swCommentsDesc, edComments);

                // Each name field sits one unit to the right of its id field, so they read as one
                // control.
                edTaskName.PlaceRightTo(edTask, 1);
                edEmployeeName.PlaceRightTo(edEmployee, 1);

                edId.Move(5, 5);
                // With a form width of 450, the Id field starts at 370, near the right edge.
                edId.Left = formWidth - 80;
                // Id is read-only in every mode except Find, where the user types a number to
                // search for a record.
                edId.SetEnabledStatus(BoAutoFormMode.afm_All, false);
                edId.SetEnabledStatus(BoAutoFormMode.afm_Find, true);

                swId.PlaceLeftTo(edId);

                // The tab order runs through code then name for task and employee, then hours,
                // date and comments.
                form.SetTabOrder(edTask, edTaskName, edEmployee, edEmployeeName, edHours, edDate, edComments);

                edEmployee.LinkToLinkButton(LinkedButton.Employee);
                edTask.LinkToLinkButton(LinkedButton.Task);
                // Browsing by the Id field makes record navigation follow DocNum.
                form.BrowseBy = EditText.Id;
                form.AddSupportForHebrewLanguage();

                // Saving the built form lets later opens take the stored-XML path above.
                form.SaveToXML();
            }

            return form;
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            
            // Points the help request at the "ManualCorrection" topic after the base handler runs.
            e.TopicId = "ManualCorrection";
        }

        /// <summary>
        /// Item UIDs are grouped by item kind; values must stay unique on the form and match those
        /// in the stored XML, since a reloaded form is found by these ids.
        /// </summary>
        private struct ChooseFromList
        {
            public const string Task = "BOY_CF1";
            public const string TaskName = "BOY_CF2";
            public const string Employee = "BOY_CF3";
            public const string EmployeeName = "BOY_CF4";
        }
        private struct EditText
        {
            public const string Employee = "BOY_E1";
            public const string Task = "BOY_E2";
            public const string Id = "BOY_E3";
            public const string Hours = "BOY_E4";
            public const string Date = "BOY_E5";
            public const string Comments = "BOY_E6";
            public const string TaskName = "BOY_E7";
            public const string EmployeeName = "BOY_E8";
        }
        private struct LinkedButton
        {
            public const string Employee = "BOY_LB1";
            public const string Task = "BOY_LB2";
        }
        private struct StaticText
        {
            public const string Employee = "BOY_S1";
            public const string Task = "BOY_S2";
            public const string Id = "BOY_S3";
            public const string Hours = "BOY_S4";
            public const string Date = "BOY_S5";
            public const string Comments = "BOY_S6";
        }

        /// <summary>
        /// UIDs of the unbound data sources behind the two name fields.
        /// </summary>
        private struct UserDataSource
        {
            public const string TaskName = "BOY_U1";
            public const string EmployeeName = "BOY_U2";
        }
    }
}
