/*
 * Shows a read-only grid of tasks from a query built by ReportTasksController.GetTaskManagmentSql,
 * narrowed by business partner, task type, status, billing type and employee filters kept in user
 * data sources. OpenForm checks that the current user is linked to an employee, gets the form from
 * DesignForm (saved XML or built anew), fills the combo boxes and calls RefreshView. EventItem
 * calls RefreshView again whenever a filter changes, and sends link-arrow presses in the grid to
 * the task or registration windows. RefreshView turns the filter values into SQL fragments, runs
 * the query into the form's data table and calls FormatGrid to set captions, links and totals on
 * the columns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using B1TimeTask.Control;
using B1TimeTask.LRF;
using B1TimeTask.Model;
using SAPbouiCOM;
using SBO.Businesslogic;
using SBO.Enviroment;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Translation = B1TimeTask.LRF.Translation;

namespace B1TimeTask.View
{
    /// <summary>
    /// The tasks of every employee (ReportTasksController.GetTaskManagmentSql), with the filters of
    /// the my-tasks report and an employee filter.
    /// </summary>
    public class ReportTasksOverviewForm : ModuleFormAdapter
    {
        /// <summary>
        /// Matched against each event's FormTypeEx so that only this form's events are handled, and
        /// used as the key under which DesignForm saves and reloads the form's XML.
        /// </summary>
        public const string FormType = "BOY_38_RTAKSMAN";

        public ReportTasksOverviewForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        private struct Button
        {
            public const string Ok = "BOY_10";
        }

        /// <summary>
        /// Uid names the data table the grid shows. FormatGrid and ActivateLinkedButton look grid
        /// columns up by the Columns constants, so the query must return its columns under these
        /// names.
        /// </summary>
        public struct DataTable
        {
            public const string Uid = "BOY_02";

            /// <summary>
            /// The query's columns, in its order.
            /// </summary>
            public struct Columns
            {
                public const string Task = "BOY_02a";
                public const string Employee = "BOY_02r";
                public const string BpCode = "BOY_02b";
                public const string BpName = "BOY_02c";
                public const string Name = "BOY_02t";
                public const string Date = "BOY_02e";
                public const string ExpectedBillingDate = "BOY_02f";
                public const string TaskStatus = "BOY_02g";
                public const string AllocatedHours = "BOY_02h";
                public const string Registrated = "BOY_02s";
                public const string NegDiff = "BOY_02i";
                public const string TaskType = "BOY_02j";
                public const string BillingType = "BOY_02k";
                public const string ProfitCentre1 = "BOY_02l";
                public const string Description = "BOY_02d";
                public const string ProfitCentre2 = "BOY_02m";
                public const string ProfitCentre3 = "BOY_02n";
                public const string ProfitCentre4 = "BOY_02o";
                public const string ProfitCentre5 = "BOY_02p";
                public const string Owner = "BOY_02q";
            }
        }

        private struct ChooseFromList
        {
            public const string FilterBpCode = "BOY_07";
        }

        private struct ComboBox
        {
            public const string TaskType = "BOY_08";
            public const string TaskStatus = "BOY_13";
            public const string BillingType = "BOY_16";
            public const string Employee = "BOY_19";
        }

        private struct EditText
        {
            public const string FilterBpCode = "BOY_04";
        }

        private struct Grid
        {
            public const string Report = "BOY_01";
        }

        private struct StaticText
        {
            public const string FilterBpCode = "BOY_03";
            public const string TaskType = "BOY_06";
            public const string TaskStatus = "BOY_11";
            public const string BillingType = "BOY_14";
            public const string Employee = "BOY_17";
        }

        /// <summary>
        /// Each filter control is bound to one of these user data sources, and RefreshView reads
        /// the filter values from them rather than from the controls.
        /// </summary>
        private struct UserdataSource
        {
            public const string FilterBpCode = "BOY_05";
            public const string TaskType = "BOY_09";
            public const string TaskStatus = "BOY_12";
            public const string BillingType = "BOY_15";
            public const string Employee = "BOY_18";
        }

        /// <summary>
        /// The base handler runs for every form, and the rest only for this form type. The branches
        /// are tried in order and only the first one that matches acts.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx != FormType)
                return;

            // A link arrow in the report grid is handled on the before-action of the press.
            if (pVal.EventType == BoEventTypes.et_MATRIX_LINK_PRESSED && pVal.BeforeAction && pVal.ItemUID == Grid.Report)
                ActivateLinkedButton(pVal, eventForm);
            else if (pVal.IsChooseFromList(EditText.FilterBpCode, ChooseFromList.FilterBpCode))
            {
                // The CardCode of the first selected business partner becomes the filter, and then
                // the grid is reloaded.
                eventForm.UserDatasources[UserdataSource.FilterBpCode].ValueAsString =
                    pVal.SelectedObjects.GetValueAsString("CardCode", 0);
                RefreshView(eventForm);
            }
            else if (pVal.IsItemPressed(Button.Ok))
                eventForm.Close();
            else if (pVal.IsComboSelect(ComboBox.TaskType) || pVal.IsComboSelect(ComboBox.TaskStatus)
                     || pVal.IsComboSelect(ComboBox.BillingType) || pVal.IsComboSelect(ComboBox.Employee))
                RefreshView(eventForm);
            else if (pVal.LostFocus(EditText.FilterBpCode) && String.IsNullOrEmpty(eventForm.UserDatasources[UserdataSource.FilterBpCode].ValueAsString))
                RefreshView(eventForm);
        }

        /// <summary>
        /// Each filter that is set adds one SQL fragment starting with AND, and an empty value adds
        /// none. Single quotes in the values are doubled, so O'Neil becomes N'O''Neil' in the
        /// business partner fragment.
        /// </summary>
        private static void RefreshView(B1Form eventForm)
        {
            try
            {
                // The form stays frozen while the query runs and the grid is formatted. The
                // finally block unfreezes it even when the query or the employee lookup throws.
                eventForm.Freeze();
                var filterList = new List<string>();

                var filterBpCode = eventForm.UserDatasources[UserdataSource.FilterBpCode].ValueAsString;
                if (!String.IsNullOrEmpty(filterBpCode))
                    filterList.Add(String.Format(" AND T2.[CardCode] = N'{0}'", filterBpCode.Replace("'", "''")));

                var taskType = eventForm.UserDatasources[UserdataSource.TaskType].ValueAsString;
                if (!String.IsNullOrEmpty(taskType))
                    filterList.Add(String.Format(" AND T1.Code = '{0}'", taskType.Replace("'", "''")));

                var taskStatus = eventForm.UserDatasources[UserdataSource.TaskStatus].ValueAsString;
                // With status X the fragment reads AND T0.U_BOY_STAT = 'X'. The billing type
                // filter is built the same way on U_BOY_BILLT.
                if (!String.IsNullOrEmpty(taskStatus))
                    filterList.Add(String.Format(" AND T0.U_{0} = '{1}'", "BOY_STAT", taskStatus.Replace("'", "''")));

                var billingType = eventForm.UserDatasources[UserdataSource.BillingType].ValueAsString;
                if (!String.IsNullOrEmpty(billingType))
                    filterList.Add(String.Format(" AND T0.U_{0} = '{1}'", "BOY_BILLT", billingType.Replace("'", "''")));

                // An employee shows the tasks allocated to them and the tasks allocated to no one,
                // as in the my-tasks report; without one every task is listed.
                var employeeId = eventForm.UserDatasources[UserdataSource.Employee].ValueAsInteger;
                var employeeName = string.Empty;
                if (employeeId != 0)
                {
                    // For employee 12 this adds AND (T3.U_BOY_EMPID = '12' OR T3.U_BOY_EMPID IS
                    // NULL). The name is looked up only in this case and stays empty otherwise.
                    filterList.Add(String.Format(" AND (T3.U_{0} = '{1}' OR T3.U_{0} IS NULL)", "BOY_EMPID", employeeId));
                    employeeName = EmployeeController.GetEmployeeById(employeeId).FullName;
                }

                // The fragments, the employee id and the name all go to GetTaskManagmentSql.
                // FormatGrid runs after each query so that the returned columns get their captions
                // and links.
                eventForm.DataTables[DataTable.Uid].ExecuteQuery(ReportTasksController.GetTaskManagmentSql(filterList, employeeId, employeeName));
                FormatGrid(eventForm);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// The task id comes from the Task column of the pressed row, whichever column was pressed.
        /// Presses on columns other than Task and Registrated do nothing.
        /// </summary>
        private static void ActivateLinkedButton(B1ItemEvent pVal, B1Form eventForm)
        {
            var grid = eventForm.Grids[Grid.Report];
            int taskId = grid.Rows[pVal.Row].GetValueAsInteger(DataTable.Columns.Task);
            if (pVal.ColUID == DataTable.Columns.Task)
            {
                TaskForm.OpenForm(taskId);
            }
            else if (pVal.ColUID == DataTable.Columns.Registrated)
            {
                // The recorded hours open the registrations overview for the task, and for the
                // employee chosen here.
                var employeeId = eventForm.UserDatasources[UserdataSource.Employee].ValueAsInteger;
                // An employee id of 0 means there is no employee filter, and it is passed on as
                // null.
                ReportRegistrationsOverviewForm.OpenForm(taskId, employeeId == 0 ? (int?)null : employeeId);
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            // The form opens on the before-action of its menu item.
            if (pVal.MenuUID == MenuItems.ReportTasksManagment && pVal.BeforeAction)
                OpenForm();
        }

        public static void OpenForm()
        {
            // As the other reports, the window is only for a user linked to an employee.
            try
            {
                // Reading CurrentEmployee is the check on the user. If it throws, the message
                // names the user and gives the exception text, and no form opens.
                var currentEmployee = EmployeeController.CurrentEmployee;
            }
            catch (Exception ex)
            {
                Notification.MessageBox(String.Format(Translation.CurrentUser0IsNotSetUpToLogHoursPleaseAssociateAnEemployeeWithCurrentUsernameAndAssignAWorkWeekTemplate, UserInformation.CurrentUser.Username, ex.Message));
                return;
            }

            // DesignForm can return a saved form, so the combo values below are filled on every
            // open from current data.
            var f = DesignForm();
            try
            {
                f.Freeze();

                var taskTypes = f.ComboBoxes[ComboBox.TaskType];
                taskTypes.ExpandType = BoExpandType.et_ValueDescription;
                taskTypes.SetValidValues(TaskTypeController.GetTaskTypesAsValidValues());

                var taskStatuses = TaskStatusController.GetTaskStatusesAsValidValues();
                // The status and billing type lists get an empty first entry, which is the choice
                // that sets no filter. The task type list is set exactly as the controller returns
                // it.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(String.Empty, String.Empty), ref taskStatuses);
                var taskStatus = f.ComboBoxes[ComboBox.TaskStatus];
                taskStatus.ExpandType = BoExpandType.et_ValueDescription;
                taskStatus.SetValidValues(taskStatuses);

                var billingType = BillingTypeController.GetBilligTypesAsValidValues();
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(String.Empty, String.Empty), ref billingType);
                var billingTypeCombo = f.ComboBoxes[ComboBox.BillingType];
                billingTypeCombo.ExpandType = BoExpandType.et_ValueDescription;
                billingTypeCombo.SetValidValues(billingType);

                // The empty key comes first as the all-employees choice. Ids are keyed in
                // invariant culture, and Dictionary.Add throws if two employees share an id.
                var employees = new Dictionary<string, string> { { string.Empty, string.Empty } };
                foreach (Employee e in EmployeeController.GetEmployees())
                {
                    employees.Add(e.Id.ToString(CultureInfo.InvariantCulture), e.FullName);
                }
                f.ComboBoxes[ComboBox.Employee].SetValidValues(employees);

                // The first refresh runs inside this frozen block, so RefreshView's own freeze and
                // unfreeze are nested within it.
                RefreshView(f);
            }
            finally
            {
                f.UnFreeze();
            }
        }

        /// <summary>
        /// Runs after every query. Every column is made sortable, and then captions, link arrows
        /// and alignment are set column by column.
        /// </summary>
        private static void FormatGrid(B1Form f)
        {
            var g = f.Grids[Grid.Report];
            for (var n = 0; n < g.Columns.Count; n++)
                g.Columns[n].TitleObject.Sortable = true;

            var task = g.EditTextColumns[DataTable.Columns.Task];
            // The link arrow on the task column is what raises the link-pressed event that
            // ActivateLinkedButton handles.
            task.LinkedObjectType = "143";
            task.TitleObject.Caption = Translation.Task;

            var bpCode = g.EditTextColumns[DataTable.Columns.BpCode];
            bpCode.LinkedObjectType = ((int)BoLinkedObject.lf_BusinessPartner).ToString();
            bpCode.TitleObject.Caption = SboTranslation.BpCode;

            g.EditTextColumns[DataTable.Columns.Employee].TitleObject.Caption = SboTranslation.Employee;
            g.EditTextColumns[DataTable.Columns.BpName].TitleObject.Caption = SboTranslation.BpName;
            g.EditTextColumns[DataTable.Columns.Name].TitleObject.Caption = SboTranslation.Name;
            g.EditTextColumns[DataTable.Columns.BillingType].TitleObject.Caption = Translation.BillingType;
            g.EditTextColumns[DataTable.Columns.Date].TitleObject.Caption = SboTranslation.Date;
            g.EditTextColumns[DataTable.Columns.Description].TitleObject.Caption = SboTranslation.Description;
            g.EditTextColumns[DataTable.Columns.ExpectedBillingDate].TitleObject.Caption = Translation.ExpectedBillingDate;
            g.EditTextColumns[DataTable.Columns.TaskStatus].TitleObject.Caption = Translation.TaskStatus;
            g.EditTextColumns[DataTable.Columns.TaskType].TitleObject.Caption = Translation.TaskType;

            var owner = g.ComboBoxColumns[DataTable.Columns.Owner];
            owner.DisplayType = BoComboDisplayType.cdt_both;
            // The owner list is filled only while the column has no values, so a later call leaves
            // an existing list in place. An entry of -1 with the no-owner text is put in front.
            if (owner.ValidValues.Count == 0)
            {
                var values = EmployeeController.GetEmployees().ToDictionary(x => x.Id.ToString(), x => x.FullName);
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", Translation.NoOwner), ref values);
                owner.SetValidValues(values);
            }

            owner.TitleObject.Caption = SboTranslation.Owner;

            // Each active cost accounting dimension names its profit centre column, the others are
            // hidden; with one dimension only the first column is named.
            var profitCentres = new[] { DataTable.Columns.ProfitCentre1, DataTable.Columns.ProfitCentre2, DataTable.Columns.ProfitCentre3, DataTable.Columns.ProfitCentre4, DataTable.Columns.ProfitCentre5 };
            if (CostAccountingHelper.IsMultiDimensionCostAccountingEnabled())
            {
                var dimensions = new[] { CostAccountingHelper.Dimension1(), CostAccountingHelper.Dimension2(), CostAccountingHelper.Dimension3(), CostAccountingHelper.Dimension4(), CostAccountingHelper.Dimension5() };
                // Column n follows dimension n+1, so the two arrays must keep the same order.
                for (var n = 0; n < profitCentres.Length; n++)
                {
                    var column = g.EditTextColumns[profitCentres[n]];
                    column.Visible = dimensions[n].Active;
                    column.LinkedObjectType = ((int)BoLinkedObject.lf_ProfitCenter).ToString();
                    column.TitleObject.Caption = dimensions[n].Description;
                }
            }
            else
            {
                var profitCentre1 = g.EditTextColumns[DataTable.Columns.ProfitCentre1];
                profitCentre1.LinkedObjectType = ((int)BoLinkedObject.lf_ProfitCenter).ToString();
                profitCentre1.TitleObject.Caption = SboTranslation.ProfitCenter;
            }

            var allocatedHours = g.EditTextColumns[DataTable.Columns.AllocatedHours];
            // The hour columns are right-justified so that their numbers line up.
            allocatedHours.RightJustified = true;
            allocatedHours.TitleObject.Caption = Translation.AllocatedHours;

            // Linked only so that the arrow shows; ActivateLinkedButton opens the registrations.
            var registrated = g.EditTextColumns[DataTable.Columns.Registrated];
            registrated.RightJustified = true;
            registrated.LinkedObjectType = "143";
            registrated.TitleObject.Caption = Translation.RecordedHours;

            var negDiff = g.EditTextColumns[DataTable.Columns.NegDiff];
            negDiff.RightJustified = true;
            negDiff.TitleObject.Caption = Translation.NegDiff;

            // Where the client supports column totals, the three hour columns are made edit-text
            // columns and summed automatically. The cast is checked, so a column of another kind
            // is skipped.
            if (SboVersion.IsGridAndMatrixSumColumnSupported())
            {
                foreach (var colUid in new[] { DataTable.Columns.NegDiff, DataTable.Columns.AllocatedHours, DataTable.Columns.Registrated })
                {
                    g.InnerGrid.Columns.Item(colUid).Type = BoGridColumnType.gct_EditText;
                    var column = g.InnerGrid.Columns.Item(colUid) as SAPbouiCOM.EditTextColumn;
                    if (column != null)
                        column.ColumnSetting.SumType = BoColumnSumType.bst_Auto;
                }
            }

            // Widths are fitted last, after all captions are set.
            g.AutoResizeColumns();
        }

        /// <summary>
        /// A change to the layout below takes effect only where no saved XML exists for FormType,
        /// because a saved form is returned at once.
        /// </summary>
        private static B1Form DesignForm()
        {
            var f = B1Form.GetFromXml(FormType);
            if (f != null) return f;

            // This is a fixed-border window of 900 by 630, and the 870 by 530 grid fills most of
            // it.
            f = new B1Form(Translation.TasksOverview, FormType, BoFormBorderStyle.fbs_Fixed, 900, 630, false);

            f.ChooseFromLists.Add(ChooseFromList.FilterBpCode, ((int)BoLinkedObject.lf_BusinessPartner).ToString());

            // The business partner code holds up to 15 characters and the others up to 254. The
            // employee value is stored as text, and RefreshView reads it back as an integer.
            f.UserDatasources.Add(UserdataSource.FilterBpCode, BoDataType.dt_SHORT_TEXT, 15);
            f.UserDatasources.Add(UserdataSource.TaskType, BoDataType.dt_SHORT_TEXT, 254);
            f.UserDatasources.Add(UserdataSource.TaskStatus, BoDataType.dt_SHORT_TEXT, 254);
            f.UserDatasources.Add(UserdataSource.BillingType, BoDataType.dt_SHORT_TEXT, 254);
            f.UserDatasources.Add(UserdataSource.Employee, BoDataType.dt_SHORT_TEXT, 254);

            var dataTable = f.DataTables.Add(DataTable.Uid);

            var lblBpCode = f.StaticTexts.Add(StaticText.FilterBpCode, SboTranslation.BusinessPartner, 80);
            var lblTaskType = f.StaticTexts.Add(StaticText.TaskType, Translation.TaskType, 50);
            var lblTaskStatus = f.StaticTexts.Add(StaticText.TaskStatus, Translation.TaskStatus, 65);
            var lblBillingType = f.StaticTexts.Add(StaticText.BillingType, Translation.BillingType, 65);
            var lblEmployee = f.StaticTexts.Add(StaticText.Employee, SboTranslation.Employee, 65);

            var txtBpCode = f.EditTexts.Add(EditText.FilterBpCode, SboTranslation.BusinessPartner, UserdataSource.FilterBpCode, 90);
            // The choose-from-list returns the CardCode, and EventItem then copies it into the
            // data source and refreshes.
            txtBpCode.SetChooseFromList(ChooseFromList.FilterBpCode, "CardCode");

            var ddlTaskType = f.ComboBoxes.Add(ComboBox.TaskType, true, UserdataSource.TaskType, 90);
            var ddlTaskStatus = f.ComboBoxes.Add(ComboBox.TaskStatus, true, UserdataSource.TaskStatus, 90);
            var ddlBillingType = f.ComboBoxes.Add(ComboBox.BillingType, true, UserdataSource.BillingType, 90);
            var ddlEmployee = f.ComboBoxes.Add(ComboBox.Employee, true, UserdataSource.Employee, 90);

            // The grid is disabled so that it stays read-only, and row selection is off.
            var grid = f.Grids.Add(Grid.Report, dataTable, 870, 530, BoMatrixSelect.ms_None);
            grid.Enabled = false;

            // The filter row starts at 5,5 and each item is placed to the right of the one before
            // it. The grid goes below that row.
            lblBpCode.Move(5, 5);
            txtBpCode.PlaceRightTo(lblBpCode);
            lblTaskType.PlaceRightTo(txtBpCode);
            ddlTaskType.PlaceRightTo(lblTaskType);
            lblTaskStatus.PlaceRightTo(ddlTaskType);
            ddlTaskStatus.PlaceRightTo(lblTaskStatus);
            lblBillingType.PlaceRightTo(ddlTaskStatus);
            ddlBillingType.PlaceRightTo(lblBillingType);
            lblEmployee.PlaceRightTo(ddlBillingType);
            ddlEmployee.PlaceRightTo(lblEmployee);

            ddlTaskStatus.LinkTo(lblBpCode);
            ddlBillingType.LinkTo(lblBpCode);
            lblBillingType.LinkTo(lblBpCode);
            lblTaskType.LinkTo(lblBpCode);
            lblEmployee.LinkTo(lblBpCode);
            ddlEmployee.LinkTo(lblBpCode);
            grid.PlaceBelow(lblBpCode);

            f.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
            f.Buttons.AddCancel();

            f.AddSupportForHebrewLanguage();
            // Saving the XML is what lets later calls of DesignForm return the stored form.
            f.SaveToXML();

            return f;
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // The topic id is emptied after the base handler runs.
            e.TopicId = String.Empty;
        }
    }
}
