/*
 * Shows the current user's tasks in a read-only grid that can be filtered by business partner,
 * task type, task status and billing type. OpenForm checks that the user is linked to an employee,
 * then builds or loads the form through DesignForm, fills the three combo boxes, runs an
 * unfiltered query and styles the grid in FormatGrid. After that, EventItem reacts to the filter
 * controls by calling RefreshView, which reads the form's user data sources, builds SQL filter
 * fragments, re-runs the query and styles the grid again. Link clicks in the grid open either a
 * task or its registrations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1TimeTask.Control;
using B1TimeTask.LRF;
using B1TimeTask.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using QuariFen = SBO.QuariFen;

namespace B1TimeTask.View
{
    public partial class ReportMyTasksForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type string that DesignForm uses to build or load the form and that EventItem
        /// checks, so events from other forms are ignored.
        /// </summary>
        public const string FormType = "BOY_38_RMYTAKS";

        public ReportMyTasksForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        /// <summary>
        /// The nested structs below group the item, data source and data table UIDs that DesignForm
        /// creates and that the event handlers and FormatGrid look up again. A UID changed in one
        /// place must be changed in every other place that uses it.
        /// </summary>
        private struct Button
        {
            public const string Ok = "BOY_10";
        }

        public struct DataTable
        {
            public const string Uid = "BOY_02";

            /// <summary>
            /// UIDs that FormatGrid passes to the grid's column collections when it sets captions,
            /// link types and sums.
            /// </summary>
            public struct Columns
            {
                public const string Task = "BOY_02a";
                public const string BpCode = "BOY_02b";
                public const string BpName = "BOY_02c";
                public const string Description = "BOY_02d";
                public const string Date = "BOY_02e";
                public const string ExpectedBillingDate = "BOY_02f";
                public const string TaskStatus = "BOY_02g";
                public const string AllocatedHours = "BOY_02h";
                public const string NegDiff = "BOY_02i";
                public const string TaskType = "BOY_02j";
                public const string BillingType = "BOY_02k";
                public const string ProfitCentre1 = "BOY_02l";
                public const string ProfitCentre2 = "BOY_02m";
                public const string ProfitCentre3 = "BOY_02n";
                public const string ProfitCentre4 = "BOY_02o";
                public const string ProfitCentre5 = "BOY_02p";
                public const string Owner = "BOY_02q";
                public const string Registrated = "BOY_02r";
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
        }

        private struct UserdataSource
        {
            public const string FilterBpCode = "BOY_05";
            public const string TaskType = "BOY_09";
            public const string TaskStatus = "BOY_12";
            public const string BillingType = "BOY_15";
        }

        /// <summary>
        /// Runs the base handling first, then sends only this form's events to the branch for the
        /// item that raised them. The else-if chain means each event triggers at most one action.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx != FormType)
                return;

            // Opens the linked record before the platform acts on the link itself.
            if (pVal.EventType == BoEventTypes.et_MATRIX_LINK_PRESSED && pVal.BeforeAction && pVal.ItemUID == Grid.Report)
                ActivateLinkedButton(pVal, eventForm);

            else if (pVal.IsChooseFromList(EditText.FilterBpCode, ChooseFromList.FilterBpCode))
            {
                // Copies the CardCode from the first row of the choose-from-list selection into
                // the data source that RefreshView reads, then refreshes right away.
                eventForm.UserDatasources[UserdataSource.FilterBpCode].ValueAsString =
                    pVal.SelectedObjects.GetValueAsString("CardCode", 0);
                RefreshView(eventForm);
            }
            else if (pVal.IsItemPressed(Button.Ok))
                eventForm.Close();
            else if (pVal.IsComboSelect(ComboBox.TaskType))
                RefreshView(eventForm);
            else if (pVal.IsComboSelect(ComboBox.TaskStatus))
                RefreshView(eventForm);
            else if (pVal.IsComboSelect(ComboBox.BillingType))
                RefreshView(eventForm);
            else if (pVal.LostFocus(EditText.FilterBpCode) && String.IsNullOrEmpty(eventForm.UserDatasources[UserdataSource.FilterBpCode].ValueAsString))
                RefreshView(eventForm);
        }

        /// <summary>
        /// Builds one SQL fragment for each filter that is not empty and passes the list to
        /// ReportTasksController.GetMyTaskSql. Each fragment starts with " AND ". Quotes in the
        /// value are doubled so the value stays inside its string literal. For example, a business
        /// partner code O'Neil gives " AND T2.[CardCode] = N'O''Neil'". If all four values are
        /// empty, the list is empty, which is the same query OpenForm runs.
        /// </summary>
        private static void RefreshView(B1Form eventForm)
        {
            try
            {
                // Freezing stops the form from redrawing during the query and the restyling. The
                // finally block unfreezes it even if the query or the formatting throws.
                eventForm.Freeze();
                var dataTable = eventForm.DataTables[DataTable.Uid];

                var filterList = new List<string>();

                var filterBpCode = eventForm.UserDatasources[UserdataSource.FilterBpCode].ValueAsString;
                if (!String.IsNullOrEmpty(filterBpCode))
                    filterList.Add(String.Format(" AND T2.[CardCode] = N'{0}'", filterBpCode.Replace("'", "''")));

                var taskType = eventForm.UserDatasources[UserdataSource.TaskType].ValueAsString;
                if (!String.IsNullOrEmpty(taskType))
                    filterList.Add(String.Format(" AND T1.Code = '{0}'", taskType.Replace("'", "''")));

                var taskStatus = eventForm.UserDatasources[UserdataSource.TaskStatus].ValueAsString;
                if (!String.IsNullOrEmpty(taskStatus))
                    filterList.Add(String.Format(" AND T0.U_{0} = '{1}'", "BOY_STAT", taskStatus.Replace("'", "''")));

                var billingType = eventForm.UserDatasources[UserdataSource.BillingType].ValueAsString;
                if (!String.IsNullOrEmpty(billingType))
                    filterList.Add(String.Format(" AND T0.U_{0} = '{1}'", "BOY_BILLT", billingType.Replace("'", "''")));
                dataTable.ExecuteQuery(ReportTasksController.GetMyTaskSql(filterList));

                // FormatGrid runs again after every query so that captions, link types, hidden
                // columns and sums are set on the new result.
                FormatGrid(eventForm);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Acts only on columns whose link type is "143", which FormatGrid gives to the Task and
        /// Registrated columns. It looks up the clicked column's position by its unique ID.
        /// </summary>
        private static void ActivateLinkedButton(B1ItemEvent pVal, B1Form eventForm)
        {
            var grid = eventForm.Grids[Grid.Report];

            if (grid.EditTextColumns[pVal.ColUID].LinkedObjectType == "143")
            {
                var colNum = 0;
                var column = -1;
                for (; colNum < grid.Columns.Count; colNum++)
                {
                    if (grid.Columns[colNum].UniqueID == pVal.ColUID)
                    {
                        column = colNum;
                        break;
                    }
                }

                // A click in the first column opens the task form with the integer ID in that
                // cell.
                if (column == 0)
                    TaskForm.OpenForm(grid.Rows[pVal.Row].GetValueAsInteger(column));

                // A click in the ninth column opens the registrations report. It uses the ID from
                // column 0 of the same row, not the value that was clicked.
                if (column == 8)
                {
                    ReportMyRegistrationsForm.OpenForm(grid.Rows[pVal.Row].GetValueAsInteger(0));
                }
            }
        }

        /// <summary>
        /// Opens the report when the menu entry "BOY_38_REMYTASK" is selected, before the platform
        /// handles the click.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            var menuItem = pVal.MenuUID;
            if (menuItem == "BOY_38_REMYTASK" && pVal.BeforeAction)
                OpenForm();
        }

        /// <summary>
        /// Reading CurrentEmployee acts as a precondition. If it throws, a message box shows the
        /// user name and the exception text, and no form is opened.
        /// </summary>
        public void OpenForm()
        {
            try
            {
                var currentEmployee = EmployeeController.CurrentEmployee;
            }
            catch (Exception ex)
            {
                Notification.MessageBox(String.Format(Translation.CurrentUser0IsNotSetUpToLogHoursPleaseAssociateAnEemployeeWithCurrentUsernameAndAssignAWorkWeekTemplate, UserInformation.CurrentUser.Username, ex.Message));
                return;
            }

            // DesignForm returns either a form loaded from saved XML or a new one, so the combo
            // box and grid setup below runs in both cases.
            var f = DesignForm();
            try
            {
                f.Freeze();

                var taskTypes = f.ComboBoxes[ComboBox.TaskType];
                taskTypes.ExpandType = BoExpandType.et_ValueDescription;
                // The task type list is set exactly as the controller returns it, with no blank
                // entry added in front.
                taskTypes.SetValidValues(TaskTypeController.GetTaskTypesAsValidValues());

                var taskStatuses = TaskStatusController.GetTaskStatusesAsValidValues();
                // A blank entry is placed first so the user can select "no filter". RefreshView
                // skips a filter when its value is empty.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(String.Empty, String.Empty), ref taskStatuses);
                var taskStatus = f.ComboBoxes[ComboBox.TaskStatus];
                taskStatus.ExpandType = BoExpandType.et_ValueDescription;
                taskStatus.SetValidValues(taskStatuses);

                var billingType = BillingTypeController.GetBilligTypesAsValidValues();
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(String.Empty, String.Empty), ref billingType);
                var billingTypeCombo = f.ComboBoxes[ComboBox.BillingType];
                billingTypeCombo.ExpandType = BoExpandType.et_ValueDescription;
                billingTypeCombo.SetValidValues(billingType);

                // The first load passes an empty filter list, so all of the user's tasks are shown
                // before any filter is picked.
                f.DataTables[DataTable.Uid].ExecuteQuery(ReportTasksController.GetMyTaskSql(new List<string>()));

                FormatGrid(f);
            }
            finally
            {
                f.UnFreeze();
            }
        }

        /// <summary>
        /// Styles whatever columns the latest query produced. It makes every column sortable, sets
        /// captions, and sets link types that turn cells into clickable links. It is called after
        /// each query.
        /// </summary>
        private static void FormatGrid(B1Form f)
        {
            var g = f.Grids[Grid.Report];
            for (var n = 0; n < g.Columns.Count; n++)
                g.Columns[n].TitleObject.Sortable = true;

            var task = g.EditTextColumns[DataTable.Columns.Task];
            // The same "143" link type is set on the Registrated column. ActivateLinkedButton
            // tells the two columns apart by their position.
            task.LinkedObjectType = "143";
            task.TitleObject.Caption = Translation.Task;

            var bpCode = g.EditTextColumns[DataTable.Columns.BpCode];
            bpCode.LinkedObjectType = ((int)BoLinkedObject.lf_BusinessPartner).ToString();
            bpCode.TitleObject.Caption = QuariFen.LRF.SboTranslation.BpCode;

            g.EditTextColumns[DataTable.Columns.BpName].TitleObject.Caption = QuariFen.LRF.SboTranslation.BpName;
            g.EditTextColumns[DataTable.Columns.BillingType].TitleObject.Caption = Translation.BillingType;
            g.EditTextColumns[DataTable.Columns.Date].TitleObject.Caption = QuariFen.LRF.SboTranslation.Date;
            g.EditTextColumns[DataTable.Columns.Description].TitleObject.Caption = QuariFen.LRF.SboTranslation.Description;
            g.EditTextColumns[DataTable.Columns.ExpectedBillingDate].TitleObject.Caption = Translation.ExpectedBillingDate;
            g.EditTextColumns[DataTable.Columns.TaskStatus].TitleObject.Caption = Translation.TaskStatus;
            g.EditTextColumns[DataTable.Columns.TaskType].TitleObject.Caption = Translation.TaskType;

            // The owner column shows both the stored employee ID and its name.
            var owner = g.ComboBoxColumns[DataTable.Columns.Owner];
            owner.DisplayType = BoComboDisplayType.cdt_both;
            // The values are added only while the list is empty, so repeated refreshes do not add
            // the employees again. An entry "-1" with the NoOwner caption is placed first, ahead
            // of the employees keyed by their ID.
            if (owner.ValidValues.Count == 0)
            {
                var values = EmployeeController.GetEmployees().ToDictionary(x => x.Id.ToString(), x => x.FullName);
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", Translation.NoOwner), ref values);
                owner.SetValidValues(values);
            }

            owner.TitleObject.Caption = QuariFen.LRF.SboTranslation.Owner;

            // When multi-dimension cost accounting is on, each of the five profit centre columns
            // is either linked and captioned with its dimension's description, or hidden when that
            // dimension is inactive.
            if (CostAccountingHelper.IsMultiDimensionCostAccountingEnabled())
            {
                if (CostAccountingHelper.Dimension1().Active)
                {
                    var profitCentre1 = g.EditTextColumns[DataTable.Columns.ProfitCentre1];
                    profitCentre1.LinkedObjectType = ((int)BoLinkedObject.lf_ProfitCenter).ToString();
                    profitCentre1.TitleObject.Caption = CostAccountingHelper.Dimension1().Description;
                }
                else
                {
                    g.EditTextColumns[DataTable.Columns.ProfitCentre1].Visible = false;
                }

                if (CostAccountingHelper.Dimension2().Active)
                {
                    var profitCentre2 = g.EditTextColumns[DataTable.Columns.ProfitCentre2];
                    profitCentre2.LinkedObjectType = ((int)BoLinkedObject.lf_ProfitCenter).ToString();
                    profitCentre2.TitleObject.Caption = CostAccountingHelper.Dimension2().Description;
                }
                else
                {
                    g.EditTextColumns[DataTable.Columns.ProfitCentre2].Visible = false;
                }

                if (CostAccountingHelper.Dimension3().Active)
                {
                    var profitCentre3 = g.EditTextColumns[DataTable.Columns.ProfitCentre3];
                    profitCentre3.LinkedObjectType = ((int)BoLinkedObject.lf_ProfitCenter).ToString();
                    profitCentre3.TitleObject.Caption = CostAccountingHelper.Dimension3().Description;
                }
                else
                {
                    g.EditTextColumns[DataTable.Columns.ProfitCentre3].Visible = false;
                }

                if (CostAccountingHelper.Dimension4().Active)
                {
                    var profitCentre4 = g.EditTextColumns[DataTable.Columns.ProfitCentre4];
                    profitCentre4.LinkedObjectType = ((int)BoLinkedObject.lf_ProfitCenter).ToString();
                    profitCentre4.TitleObject.Caption = CostAccountingHelper.Dimension4().Description;
                }
                else
                {
                    g.EditTextColumns[DataTable.Columns.ProfitCentre4].Visible = false;
                }

                if (CostAccountingHelper.Dimension5().Active)
                {
                    var profitCentre5 = g.EditTextColumns[DataTable.Columns.ProfitCentre5];
                    profitCentre5.LinkedObjectType = ((int)BoLinkedObject.lf_ProfitCenter).ToString();
                    profitCentre5.TitleObject.Caption = CostAccountingHelper.Dimension5().Description;
                }
                else
                {
                    g.EditTextColumns[DataTable.Columns.ProfitCentre5].Visible = false;
                }
            }
            else
            {
                // Without multi-dimension cost accounting, only the first profit centre column is
                // styled. The other four are left as the query returns them.
                var profitCentre1 = g.EditTextColumns[DataTable.Columns.ProfitCentre1];
                profitCentre1.LinkedObjectType = ((int)BoLinkedObject.lf_ProfitCenter).ToString();
                profitCentre1.TitleObject.Caption = QuariFen.LRF.SboTranslation.ProfitCenter;
            }

            var allocatedHours = g.EditTextColumns[DataTable.Columns.AllocatedHours];
            allocatedHours.RightJustified = true;
            allocatedHours.TitleObject.Caption = Translation.AllocatedHours;

            var registrated = g.EditTextColumns[DataTable.Columns.Registrated];
            registrated.RightJustified = true;
            registrated.LinkedObjectType = "143";
            registrated.TitleObject.Caption = Translation.RecordedHours;

            var negDiff = g.EditTextColumns[DataTable.Columns.NegDiff];
            negDiff.RightJustified = true;
            negDiff.TitleObject.Caption = Translation.NegDiff;

            // Column totals are added only when the SAP Business One version supports sums on
            // grids and matrices. The three columns that get totals are the hour columns.
            if (SboVersion.IsGridAndMatrixSumColumnSupported())
            {
                SetSumInformation(g, DataTable.Columns.NegDiff);
                SetSumInformation(g, DataTable.Columns.AllocatedHours);
                SetSumInformation(g, DataTable.Columns.Registrated);
            }

            g.AutoResizeColumns();
        }

        /// <summary>
        /// Returns the saved form for this type if B1Form.GetFromXml finds one. Otherwise it builds
        /// the layout, saves it to XML and returns it. The data sources and the data table are
        /// added before the edit text, the combo boxes and the grid that are bound to them.
        /// </summary>
        private static B1Form DesignForm()
        {
            var f = B1Form.GetFromXml(FormType);
            if (f != null) return f;

            f = new B1Form(Translation.MyTasks, FormType, BoFormBorderStyle.fbs_Fixed, 780, 630, false);

            f.ChooseFromLists.Add(ChooseFromList.FilterBpCode, ((int)BoLinkedObject.lf_BusinessPartner).ToString());

            // The business partner data source holds up to 15 characters. The other three filter
            // sources hold up to 254.
            f.UserDatasources.Add(UserdataSource.FilterBpCode, BoDataType.dt_SHORT_TEXT, 15);
            f.UserDatasources.Add(UserdataSource.TaskType, BoDataType.dt_SHORT_TEXT, 254);
            f.UserDatasources.Add(UserdataSource.TaskStatus, BoDataType.dt_SHORT_TEXT, 254);
            f.UserDatasources.Add(UserdataSource.BillingType, BoDataType.dt_SHORT_TEXT, 254);

            var dataTable = f.DataTables.Add(DataTable.Uid);

            var lblBpCode = f.StaticTexts.Add(StaticText.FilterBpCode, QuariFen.LRF.SboTranslation.BusinessPartner, 80);

            var lblTaskType = f.StaticTexts.Add(StaticText.TaskType, Translation.TaskType, 50);
            var lblTaskStatus = f.StaticTexts.Add(StaticText.TaskStatus, Translation.TaskStatus, 65);
            var lblBillingType = f.StaticTexts.Add(StaticText.BillingType, Translation.BillingType, 65);

            var txtBpCode = f.EditTexts.Add(EditText.FilterBpCode, QuariFen.LRF.SboTranslation.BusinessPartner, UserdataSource.FilterBpCode, 90);
            // The choose-from-list is bound to the CardCode field, which matches the field
            // EventItem reads from the selection.
            txtBpCode.SetChooseFromList(ChooseFromList.FilterBpCode, "CardCode");

            var ddlTaskType = f.ComboBoxes.Add(ComboBox.TaskType, true, UserdataSource.TaskType, 90);
            var ddlTaskStatus = f.ComboBoxes.Add(ComboBox.TaskStatus, true, UserdataSource.TaskStatus, 90);
            var ddlBillingType = f.ComboBoxes.Add(ComboBox.BillingType, true, UserdataSource.BillingType, 90);

            var grid = f.Grids.Add(Grid.Report, dataTable, 750, 530, BoMatrixSelect.ms_None);
            // The grid is disabled so the report cannot be edited. Link clicks still reach
            // EventItem through the link-pressed event.
            grid.Enabled = false;

            // The top row is laid out left to right, starting from the business partner label at
            // (5, 5). The grid is placed below that row.
            lblBpCode.Move(5, 5);
            txtBpCode.PlaceRightTo(lblBpCode);
            lblTaskType.PlaceRightTo(txtBpCode);
            ddlTaskType.PlaceRightTo(lblTaskType);
            lblTaskStatus.PlaceRightTo(ddlTaskType);
            ddlTaskStatus.PlaceRightTo(lblTaskStatus);
            lblBillingType.PlaceRightTo(ddlTaskStatus);
            ddlBillingType.PlaceRightTo(lblBillingType);

            ddlTaskStatus.LinkTo(lblBpCode);
            ddlBillingType.LinkTo(lblBpCode);
            lblBillingType.LinkTo(lblBpCode);
            lblTaskType.LinkTo(lblBpCode);
            grid.PlaceBelow(lblBpCode);

            f.Buttons.AddOk(Button.Ok, QuariFen.LRF.SboTranslation.Ok);
            f.Buttons.AddCancel();

            f.AddSupportForHebrewLanguage();
            f.SaveToXML();

            return f;
        }

        /// <summary>
        /// Clears the help topic after the base handling has set it.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = String.Empty;
        }

        /// <summary>
        /// Shows an automatic total under the named column of the report grid. The column is made
        /// an edit-text column first, since only such columns carry a sum setting.
        /// </summary>
        private static void SetSumInformation(B1Grid grid, string colUid)
        {
            // Sets the column's type first, because the sum setting is reached only through an
            // edit-text column. The cast is checked for null before the sum is set.
            grid.InnerGrid.Columns.Item(colUid).Type = SAPbouiCOM.BoGridColumnType.gct_EditText;
            var column = grid.InnerGrid.Columns.Item(colUid) as SAPbouiCOM.EditTextColumn;
            if (column != null)
            {
                column.ColumnSetting.SumType = SAPbouiCOM.BoColumnSumType.bst_Auto;
            }
        }
    }
}
