/*
 * Shows a filterable SAP Business One grid of time registrations and reacts to its filter
 * controls. OpenForm first checks that the current user maps to an employee, then loads or builds
 * the form, fills the filter combo boxes and sets default filter values. RefreshView reads every
 * filter value from the form's user data sources, turns each non-empty one into an SQL condition
 * and runs the controller's query into the grid's data table. EventItem calls RefreshView again
 * whenever a filter changes. FormatGrid and ActivateLinkedButton both rely on fixed column
 * positions in the query result: 2 and 3 are linkable, and 7 and 8 are numeric.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using B1TimeTask.Control;
using B1TimeTask.LRF;
using B1TimeTask.Model;
using Elderix.Utilities;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1TimeTask.View
{
    /// <summary>
    /// Holds no instance state of its own. The static helpers share data only through the B1Form
    /// they receive: its user data sources, its data table and its report grid.
    /// </summary>
    public class ReportRegistrationsOverviewForm : ModuleFormAdapter
    {
        /// <summary>
        /// Used three ways: as the form type set in the constructor, as the check in EventItem, and
        /// as the key under which DesignForm loads and saves the layout XML.
        /// </summary>
        public const string FormType = "BOY_38_RREGMAN";

        public ReportRegistrationsOverviewForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        /// <summary>
        /// The base handler runs first. The else-if chain lets each event reach at most one branch.
        /// Every branch that changes a filter ends in a full RefreshView, so the grid always
        /// matches the current filter values.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                // Runs only before the default action, and only for link presses in the report
                // grid, so the matching form can be opened from the pressed row.
                if (pVal.EventType == BoEventTypes.et_MATRIX_LINK_PRESSED && pVal.BeforeAction && pVal.ItemUID == Grid.Report)
                {
                    ActivateLinkedButton(pVal, eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.FilterBpCode, ChooseFromList.FilterBpCode))
                {
                    // Takes the CardCode of the first selected row and stores it in the user data
                    // source. Storing it there is what RefreshView reads on the next line.
                    eventForm.UserDatasources[UserdataSource.FilterBpCode].ValueAsString = pVal.SelectedObjects.GetValueAsString("CardCode", 0);
                    RefreshView(eventForm);
                }
                else if (pVal.LostFocus(EditText.FilterBpCode))
                {
                    // Leaving the field requeries only when it has been emptied, which removes the
                    // business partner condition. A typed non-empty value is only applied when it
                    // comes through the choose-from-list.
                    if (string.IsNullOrEmpty(eventForm.UserDatasources[UserdataSource.FilterBpCode].ValueAsString))
                    {
                        RefreshView(eventForm);
                    }
                }
                else if (pVal.IsComboSelect(ComboBox.FilterMonth))
                {
                    RefreshView(eventForm);
                }
                else if (pVal.IsComboSelect(ComboBox.FilterYear))
                {
                    RefreshView(eventForm);
                }
                else if (pVal.IsComboSelect(ComboBox.FilterApproved))
                {
                    RefreshView(eventForm);
                }
                else if (pVal.IsComboSelect(ComboBox.FilterBillable))
                {
                    RefreshView(eventForm);
                }
                else if (pVal.IsComboSelect(ComboBox.Employee))
                {
                    RefreshView(eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.Task, ChooseFromList.Task))
                {
                    // The DocEntry of the chosen task is written through the edit text into the
                    // Task user data source. RefreshView then compares it with T2.DocEntry.
                    eventForm.EditTexts[EditText.Task].SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("DocEntry", 0));
                    RefreshView(eventForm);
                }
                else if (pVal.LostFocus(EditText.Task) && string.IsNullOrEmpty(eventForm.UserDatasources[UserdataSource.Task].ValueAsString))
                {
                    RefreshView(eventForm);
                }
            }
        }

        /// <summary>
        /// Freezing before the query and unfreezing in the finally block keeps redraws off while
        /// the grid is reloaded. It also ensures the form is unfrozen even if the query or
        /// FormatGrid throws.
        /// </summary>
        private static void RefreshView(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();

                B1DataTable dataTable = eventForm.DataTables[DataTable.Uid];
                // Every fragment added below starts with " AND ". The whole list goes to the
                // controller, which returns the complete SQL text.
                List<string> whereEnhancements = new List<string>();

                string month = eventForm.UserDatasources[UserdataSource.FilterMonth].ValueAsString;
                if (!string.IsNullOrEmpty(month))
                {
                    // Each value passes through PrepareAsSqlValue before being placed in quotes.
                    // For month "3" this gives " AND MONTH(T0.U_BOY_DT) = '3'".
                    whereEnhancements.Add(string.Format(" AND MONTH(T0.U_{0}) = '{1}'", "BOY_DT", month.PrepareAsSqlValue()));
                }

                string year = eventForm.UserDatasources[UserdataSource.FilterYear].ValueAsString;
                if (!string.IsNullOrEmpty(year))
                {
                    // The year combo stores four-digit years as text, so year "2024" gives " AND
                    // YEAR(T0.U_BOY_DT) = '2024'".
                    whereEnhancements.Add(string.Format(" AND YEAR(T0.U_{0}) = '{1}'", "BOY_DT", year.PrepareAsSqlValue()));
                }

                string task = eventForm.UserDatasources[UserdataSource.Task].ValueAsString;
                if (!string.IsNullOrEmpty(task))
                {
                    // The task filter compares against DocEntry, which the choose-from-list writes
                    // into this field.
                    whereEnhancements.Add(string.Format(" AND T2.DocEntry = '{0}'", task.PrepareAsSqlValue()));
                }

                string bp = eventForm.UserDatasources[UserdataSource.FilterBpCode].ValueAsString;
                if (!string.IsNullOrEmpty(bp))
                {
                    // The placeholders are in reverse order: {1} is the field suffix and {0} the
                    // value. For business partner "C1" this gives " AND T2.U_BOY_BP_C = 'C1'".
                    whereEnhancements.Add(string.Format(" AND T2.U_{1} = '{0}'", bp.PrepareAsSqlValue(), "BOY_BP_C"));
                }

                // The combo stores the enum's integer as text, and it is cast back here. All (1),
                // or any value outside the cases below, adds no approval condition.
                ApprovalStatus selectedApprovalStatus = (ApprovalStatus)eventForm.UserDatasources[UserdataSource.FilterApproved].ValueAsInteger;
                switch (selectedApprovalStatus)
                {
                    case ApprovalStatus.Approved:
                        whereEnhancements.Add(string.Format(" AND T0.U_{0} = '{1}'", "BOY_APP_EMP", "Y"));
                        break;
                    case ApprovalStatus.NotApproved:
                        whereEnhancements.Add(string.Format(" AND T0.U_{0} = '{1}'", "BOY_APP_EMP", "N"));
                        break;
                }

                BillableStatus selectedBillableStatus = (BillableStatus)eventForm.UserDatasources[UserdataSource.FilterBillable].ValueAsInteger;
                switch (selectedBillableStatus)
                {
                    case BillableStatus.HasHours:
                        // HasHours needs both a billable task type and a registration with
                        // non-zero invoiced hours. The BillingType value is written as an unquoted
                        // integer.
                        whereEnhancements.Add(string.Format(" AND T2.U_{0} <> {1} AND T0.U_{2} <> 0 ", "BOY_BILLT", Convert.ToInt32(BillingType.NotBillable), "BOY_INV_HOURS"));
                        break;
                    case BillableStatus.NoHours:
                        // NoHours checks only the task's billing type, so it includes every
                        // registration on a NotBillable task, whatever its hours.
                        whereEnhancements.Add(string.Format(" AND T2.U_{0} = {1} ", "BOY_BILLT", Convert.ToInt32(BillingType.NotBillable)));
                        break;
                }

                string employeeId = eventForm.UserDatasources[UserdataSource.Employee].ValueAsString;
                if (!string.IsNullOrEmpty(employeeId))
                {
                    // The employee combo's keys are employee Ids. Its empty first entry leaves
                    // employeeId empty here, which drops this condition.
                    whereEnhancements.Add(string.Format(" AND T1.empID = '{0}'", employeeId.PrepareAsSqlValue()));
                }

                string sql = ReportRegistrationsController.GetRegistrationsMangamentSql(whereEnhancements);
                dataTable.ExecuteQuery(sql);
                FormatGrid(eventForm);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Acts only on columns that FormatGrid gave link type "143", namely 2 and 3. It finds the
        /// pressed column's index by matching UniqueID. If no column matches, columnIndex stays -1
        /// and nothing opens.
        /// </summary>
        private static void ActivateLinkedButton(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Grid grid = eventForm.Grids[Grid.Report];
            if (grid.EditTextColumns[pVal.ColUID].LinkedObjectType == "143")
            {
                int i = 0;
                int columnIndex = -1;

                for (; i < grid.Columns.Count; i++)
                {
                    if (grid.Columns[i].UniqueID == pVal.ColUID)
                    {
                        columnIndex = i;
                        break;
                    }
                }

                if (columnIndex == 2)
                {
                    // Column 2 holds an integer key for the registration form. Column 3 below
                    // holds one for the task form. Both are read from the pressed row.
                    RegistrationForm.OpenForm(grid.Rows[pVal.Row].GetValueAsInteger(columnIndex), string.Empty);
                }

                if (columnIndex == 3)
                {
                    TaskForm.OpenForm(grid.Rows[pVal.Row].GetValueAsInteger(columnIndex));
                }
            }
        }

        /// <summary>
        /// Opening the form from the menu passes no task or employee, so the grid starts on the
        /// current month and year.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            string uid = pVal.MenuUID;
            if (uid == "BOY_38_REREGMAN" && pVal.BeforeAction)
            {
                OpenForm();
            }
        }

        /// <summary>
        /// taskId and employeeId are optional presets. For example, OpenForm(taskId: 7) shows all
        /// registrations of task 7 across all months, because it skips the month and year defaults.
        /// </summary>
        public static void OpenForm(int? taskId = null, int? employeeId = null)
        {
            try
            {
                // The value is not used. Only whether reading CurrentEmployee throws matters, and
                // if it does, the message below is shown and no form is created.
                var currentEmployee = EmployeeController.CurrentEmployee;
            }
            catch (Exception ex)
            {
                Notification.MessageBox(String.Format(Translation.CurrentUser0IsNotSetUpToLogHoursPleaseAssociateAnEemployeeWithCurrentUsernameAndAssignAWorkWeekTemplate, UserInformation.CurrentUser.Username, ex.Message));
                return;
            }

            B1Form f = DesignForm();
            try
            {
                f.Freeze();
                // The month combo's values come from the controller. Their keys must match what
                // SQL MONTH() returns, since RefreshView compares the stored key with it.
                f.ComboBoxes[ComboBox.FilterMonth].SetValidValues(ReportRegistrationsController.GetMonthsAsValidValues());
                B1ComboBox cmb = f.ComboBoxes[ComboBox.FilterYear];
                cmb.ExpandType = BoExpandType.et_ValueDescription;
                cmb.SetValidValues(ReportRegistrationsController.GetYearsAsValidValues());

                // Keys are the enum integers as invariant strings, for example Approved becomes
                // "2". RefreshView reads them back through ValueAsInteger and the cast to
                // ApprovalStatus.
                Dictionary<string, string> approvedResult = new Dictionary<string, string>
                {
                    { Convert.ToInt32(ApprovalStatus.All).ToString(CultureInfo.InvariantCulture),           SboTranslation.All },
                    { Convert.ToInt32(ApprovalStatus.Approved).ToString(CultureInfo.InvariantCulture),       Translation.Approved },
                    { Convert.ToInt32(ApprovalStatus.NotApproved).ToString(CultureInfo.InvariantCulture),    Translation.NotApproved },
                };

                cmb = f.ComboBoxes[ComboBox.FilterApproved];
                cmb.ExpandType = BoExpandType.et_ValueDescription;
                cmb.SetValidValues(approvedResult);


                Dictionary<string, string> billableResult = new Dictionary<string, string>
                {
                    { Convert.ToInt32(BillableStatus.All).ToString(CultureInfo.InvariantCulture),           SboTranslation.All },
                    { Convert.ToInt32(BillableStatus.HasHours).ToString(CultureInfo.InvariantCulture),     Translation.HasBillableHours },
                    { Convert.ToInt32(BillableStatus.NoHours).ToString(CultureInfo.InvariantCulture),      Translation.NoBillableHours },
                };

                cmb = f.ComboBoxes[ComboBox.FilterBillable];
                cmb.ExpandType = BoExpandType.et_ValueDescription;
                cmb.SetValidValues(billableResult);

                // The leading empty entry lets the user clear the employee filter. Dictionary.Add
                // throws if GetEmployees returns the same Id twice, or an Id that formats to the
                // empty string.
                Dictionary<string, string> employees = new Dictionary<string, string> { { string.Empty, string.Empty } };
                foreach (Employee e in EmployeeController.GetEmployees())
                {
                    employees.Add(e.Id.ToString(CultureInfo.InvariantCulture), e.FirstName + " " + e.LastName);
                }
                f.ComboBoxes[ComboBox.Employee].SetValidValues(employees);

                // Presetting All means the first query applies no approval or billable condition.
                f.UserDatasources[UserdataSource.FilterApproved].ValueAsInteger = Convert.ToInt32(ApprovalStatus.All);
                f.UserDatasources[UserdataSource.FilterBillable].ValueAsInteger = Convert.ToInt32(BillableStatus.All);
                if (employeeId != null)
                {
                    // The integer is stored in the employee data source, whose string form is
                    // compared with T1.empID in RefreshView.
                    f.UserDatasources[UserdataSource.Employee].ValueAsInteger = employeeId.Value;
                }

                if (taskId != null)
                {
                    // With a task preset, month and year stay empty, so the first query covers
                    // every period of that task. Without one, the query defaults to the current
                    // month and year.
                    f.UserDatasources[UserdataSource.Task].ValueAsString = taskId.Value.ToString(CultureInfo.InvariantCulture);
                    RefreshView(f);
                }
                else
                {
                    // The month is written without a leading zero, for example "3", to match the
                    // month combo's keys and the MONTH() comparison.
                    f.UserDatasources[UserdataSource.FilterMonth].ValueAsString = DateTime.Now.Month.ToString(CultureInfo.InvariantCulture);
                    f.UserDatasources[UserdataSource.FilterYear].ValueAsString = DateTime.Now.Year.ToString(CultureInfo.InvariantCulture);
                    RefreshView(f);
                }
            }
            finally
            {
                f.UnFreeze();
            }
        }

        /// <summary>
        /// Runs after every query. The column indexes here are tied to the column order of the
        /// controller's SQL, so changing that query means updating this method and
        /// ActivateLinkedButton.
        /// </summary>
        private static void FormatGrid(B1Form f)
        {
            B1Grid grid = f.Grids[Grid.Report];

            for (int i = 0; i < grid.Columns.Count; i++)
            {
                grid.Columns[i].TitleObject.Sortable = true;
            }

            // Columns 2 and 3 get link type "143", which ActivateLinkedButton checks. Column 5
            // gets "2", the same object type the business partner choose-from-list uses.
            grid.EditTextColumns[2].LinkedObjectType = "143";
            grid.EditTextColumns[3].LinkedObjectType = "143";
            grid.EditTextColumns[5].LinkedObjectType = "2";
            grid.EditTextColumns[7].RightJustified = true;
            grid.EditTextColumns[8].RightJustified = true;
            grid.CheckBoxColumns[9].Editable = false;

            // This runs after the column-specific settings and makes every column, including the
            // check-box column 9, read-only.
            for (int i = 0; i < grid.Columns.Count; i++)
            {
                grid.Columns[i].Editable = false;
            }

            // Column totals are set only when the running client version supports sums in grids.
            // Otherwise the columns appear without them.
            if (SboVersion.IsGridAndMatrixSumColumnSupported())
            {
                SetCumInformation(grid, 7);
                SetCumInformation(grid, 8);
            }

            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Loads the layout saved under FormType when one exists. Otherwise it builds the form in
        /// code and saves it with SaveToXML, so later opens take the first path.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(
                    Translation.RegistrationsOverview,
                    FormType,
                    BoFormBorderStyle.fbs_Fixed,
                    800,
                    620,
                    false);
                form.ChooseFromLists.Add(ChooseFromList.Task, "BOY_38_TASK", false);
                form.ChooseFromLists.Add(ChooseFromList.FilterBpCode, "2", false);
                // The business partner code is limited to 15 characters. The other filter values
                // may hold up to 254.
                form.UserDatasources.Add(UserdataSource.FilterBpCode, BoDataType.dt_SHORT_TEXT, 15);
                form.UserDatasources.Add(UserdataSource.FilterMonth, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(UserdataSource.FilterYear, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(UserdataSource.Task, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(UserdataSource.FilterApproved, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(UserdataSource.FilterBillable, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(UserdataSource.Employee, BoDataType.dt_SHORT_TEXT, 254);

                B1DataTable grdData = form.DataTables.Add(DataTable.Uid);
                B1StaticText m = form.StaticTexts.Add(StaticText.FilterMonth, SboTranslation.Month, 40);
                B1StaticText y = form.StaticTexts.Add(StaticText.FilterYear, SboTranslation.Year, 40);
                B1StaticText t = form.StaticTexts.Add(StaticText.Task, Translation.Task, 80);
                B1StaticText bp = form.StaticTexts.Add(StaticText.FilterBpCode, SboTranslation.BusinessPartner, 80);
                B1StaticText a = form.StaticTexts.Add(StaticText.FilterApproved, Translation.Approved, 80);
                B1StaticText h = form.StaticTexts.Add(StaticText.FilterBillable, Translation.Billable, 80);
                B1StaticText emp = form.StaticTexts.Add(StaticText.Employee, SboTranslation.Employee, 80);

                // Each combo box and edit text is bound to its user data source. This binding is
                // how RefreshView sees what the user selected.
                B1ComboBox cmbMonth = form.ComboBoxes.Add(ComboBox.FilterMonth, true, UserdataSource.FilterMonth, 80);
                B1ComboBox cmbYear = form.ComboBoxes.Add(ComboBox.FilterYear, true, UserdataSource.FilterYear, 80);
                B1ComboBox cmbApproved = form.ComboBoxes.Add(ComboBox.FilterApproved, true, UserdataSource.FilterApproved, 80);
                B1ComboBox cmbBillable = form.ComboBoxes.Add(ComboBox.FilterBillable, true, UserdataSource.FilterBillable, 80);
                B1ComboBox cmbEmployee = form.ComboBoxes.Add(ComboBox.Employee, true, UserdataSource.Employee, 80);
                B1EditText txtTaskCode = form.EditTexts.Add(EditText.Task, Translation.Task, UserdataSource.Task, 80);
                // The task field is searched by DocNum, while the selection handler in EventItem
                // stores the DocEntry.
                txtTaskCode.SetChooseFromList(ChooseFromList.Task, "DocNum");
                B1EditText txtFilterBpCode = form.EditTexts.Add(EditText.FilterBpCode, SboTranslation.BusinessPartner, UserdataSource.FilterBpCode, 80);
                txtFilterBpCode.SetChooseFromList(ChooseFromList.FilterBpCode, "CardCode");

                // A 770 by 500 grid over the shared data table, with row selection off and the
                // grid disabled.
                B1Grid grd = form.Grids.Add(Grid.Report, grdData, 770, 500, BoMatrixSelect.ms_None);
                grd.Enabled = false;

                // The month label is anchored at (5, 5), and every other item is placed relative
                // to it. This gives four columns of label and input pairs, with the grid below the
                // year row.
                m.Move(5, 5);
                cmbMonth.PlaceRightTo(m);
                y.PlaceBelow(m);
                cmbYear.PlaceRightTo(y);

                t.PlaceRightTo(cmbMonth);
                txtTaskCode.PlaceRightTo(t);
                bp.PlaceBelow(t);
                txtFilterBpCode.PlaceRightTo(bp);

                a.PlaceRightTo(txtTaskCode);
                cmbApproved.PlaceRightTo(a);
                h.PlaceBelow(a);
                cmbBillable.PlaceRightTo(h);

                emp.PlaceRightTo(cmbApproved);
                cmbEmployee.PlaceRightTo(emp);

                // Every filter label and input outside the first column is linked to the month
                // label.
                t.LinkTo(m);
                txtTaskCode.LinkTo(m);
                bp.LinkTo(m);
                txtFilterBpCode.LinkTo(m);
                a.LinkTo(m);
                cmbApproved.LinkTo(m);
                h.LinkTo(m);
                cmbBillable.LinkTo(m);
                emp.LinkTo(m);
                cmbEmployee.LinkTo(m);

                grd.PlaceBelow(y);

                form.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
                form.Buttons.AddCancel();
                form.AddSupportForHebrewLanguage();

                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// After the base handler, the topic id is emptied, so no specific help topic is requested
        /// for this form.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);

            e.TopicId = string.Empty;
        }

        /// <summary>
        /// Item UIDs on the form. Each must be unique across the structs below, since they share
        /// one form's item namespace.
        /// </summary>
        private struct Grid
        {
            public const string Report = "BOY_01";
        }

        public struct DataTable
        {
            public const string Uid = "BOY_02";
        }

        private struct StaticText
        {
            public const string FilterYear = "BOY_04";
            public const string FilterMonth = "BOY_05";
            public const string Task = "BOY_11";
            public const string FilterBpCode = "BOY_15";
            public const string FilterApproved = "BOY_18";
            public const string FilterBillable = "BOY_21";
            public const string Employee = "BOY_24";
        }

        /// <summary>
        /// These data sources hold the filter values. OpenForm writes defaults to them, the
        /// controls are bound to them, and RefreshView reads them.
        /// </summary>
        private struct UserdataSource
        {
            public const string FilterYear = "BOY_06";
            public const string FilterMonth = "BOY_07";
            public const string Task = "BOY_12";
            public const string FilterBpCode = "BOY_16";
            public const string FilterApproved = "BOY_19";
            public const string FilterBillable = "BOY_22";
            public const string Employee = "BOY_25";
        }

        private struct ComboBox
        {
            public const string FilterYear = "BOY_08";
            public const string FilterMonth = "BOY_09";
            public const string FilterApproved = "BOY_20";
            public const string FilterBillable = "BOY_23";
            public const string Employee = "BOY_26";
        }

        private struct ChooseFromList
        {
            public const string Task = "BOY_13";
            public const string FilterBpCode = "BOY_17";
        }

        private struct EditText
        {
            public const string Task = "BOY_10";
            public const string FilterBpCode = "BOY_14";
        }

        private struct Button
        {
            public const string Ok = "BOY_03";
        }

        /// <summary>
        /// The integers 1 to 3 are the keys stored in the approval combo. Keep them in step with
        /// the dictionary in OpenForm and the switch in RefreshView.
        /// </summary>
        private enum ApprovalStatus
        {
            All = 1,
            Approved = 2,
            NotApproved = 3
        }

        /// <summary>
        /// Same scheme as ApprovalStatus, used for the billable combo and its switch in
        /// RefreshView.
        /// </summary>
        private enum BillableStatus
        {
            All = 1,
            HasHours = 2,
            NoHours = 3
        }

        /// <summary>
        /// Shows an automatic total under the column at the given index of the report grid. The column is made
        /// an edit-text column first, since only such columns carry a sum setting.
        /// </summary>
        private static void SetCumInformation(B1Grid grid, int colIndex)
        {
            grid.InnerGrid.Columns.Item(colIndex).Type = SAPbouiCOM.BoGridColumnType.gct_EditText;
            // The as-cast returns null if the column is not an EditTextColumn, in which case no
            // sum is set.
            var column = grid.InnerGrid.Columns.Item(colIndex) as SAPbouiCOM.EditTextColumn;
            if (column != null)
            {
                column.ColumnSetting.SumType = SAPbouiCOM.BoColumnSumType.bst_Auto;
            }
        }
    }
}
