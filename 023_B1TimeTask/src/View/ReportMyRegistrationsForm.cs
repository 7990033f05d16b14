/*
 * Builds and runs a report form of the current employee's time registrations, filtered by month,
 * year, task, business partner code, approval and billable status. OpenForm first checks that the
 * current user maps to an employee, then gets the form from DesignForm, fills the combo boxes,
 * sets default filter values and calls RefreshView. Every filter lives in a user data source.
 * EventItem calls RefreshView again after a combo selection, a choose-from-list pick or a cleared
 * edit text. RefreshView turns the filters into SQL condition fragments, runs the query into the
 * form's data table and formats the grid, whose link buttons open the registration or task forms.
 */
using SBO.UI.FormItems;
using SBO.UI;
using System;
using System.Collections.Generic;
using System.Globalization;
using SBO.UI.Events;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.QuariFen.LRF;
using SBO.Enviroment;
using B1TimeTask.LRF;
using Elderix.Utilities;
using B1TimeTask.Control;
using B1TimeTask.Model;

namespace B1TimeTask.View
{
    public partial class ReportMyRegistrationsForm : ModuleFormAdapter
    {
        /// <summary>
        /// Values start at 1 and become the combo keys "1", "2" and "3" in OpenForm; RefreshView
        /// reads them back with ValueAsInteger and casts them to this enum.
        /// </summary>
        private enum ApprovalStatus
        {
            All = 1,
            Approved = 2,
            NotApproved = 3
        }

        /// <summary>
        /// Numbered like ApprovalStatus. All adds no condition in RefreshView; the other two each
        /// add one fragment about billing type and invoiced hours.
        /// </summary>
        private enum BillableStatus
        {
            All = 1,
            HasHours = 2,
            NoHours = 3
        }

        /// <summary>
        /// The nested structs hold the item, data source and choose-from-list UIDs, so DesignForm,
        /// OpenForm, EventItem and RefreshView all refer to the same controls.
        /// </summary>
        private struct Button
        {
            public const string Ok = "BOY_03";
        }

        private struct ChooseFromList
        {
            public const string Task = "BOY_13";
            public const string FilterBpCode = "BOY_17";
        }

        private struct ComboBox
        {
            public const string FilterYear = "BOY_08";

            public const string FilterMonth = "BOY_09";

            public const string FilterApproved = "BOY_20";
            public const string FilterBillable = "BOY_23";
        }

        private struct DataTable
        {
            public const string Uid = "BOY_02";
        }

        private struct EditText
        {
            public const string Task = "BOY_10";
            public const string FilterBpCode = "BOY_14";
        }

        private struct Grid
        {
            public const string Report = "BOY_01";
        }

        private struct StaticText
        {
            public const string FilterYear = "BOY_04";

            public const string FilterMonth = "BOY_05";

            public const string Task = "BOY_11";
            public const string FilterBpCode = "BOY_15";
            public const string FilterApproved = "BOY_18";
            public const string FilterBillable = "BOY_21";
        }

        private struct UserdataSource
        {
            public const string FilterYear = "BOY_06";

            public const string FilterMonth = "BOY_07";

            public const string Task = "BOY_12";
            public const string FilterBpCode = "BOY_16";
            public const string FilterApproved = "BOY_19";
            public const string FilterBillable = "BOY_22";
        }

        /// <summary>
        /// Used both as the form type when the form is built and as the filter in EventItem, so
        /// events from other forms are ignored.
        /// </summary>
        public const string FormType = "BOY_38_RMYREG";

        public ReportMyRegistrationsForm(AddonData addonData) : base(addonData)
        {
            // Sets the form type this adapter is registered for with the base class.
            DefinedFormType = FormType;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handler runs first; the checks below only add handling for this report's
            // own controls.
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx == ReportMyRegistrationsForm.FormType)
            {
                // Only the before-action link press on the report grid is handled here.
                // ActivateLinkedButton decides from the column which form to open.
                if (pVal.EventType == SAPbouiCOM.BoEventTypes.et_MATRIX_LINK_PRESSED && pVal.BeforeAction && pVal.ItemUID == ReportMyRegistrationsForm.Grid.Report)
                {
                    this.ActivateLinkedButton(pVal, eventForm);
                    return;
                }

                // A pick from the choose-from-list writes the chosen CardCode of row 0 straight
                // into the user data source, so RefreshView sees it at once.
                if (pVal.IsChooseFromList(ReportMyRegistrationsForm.EditText.FilterBpCode, ReportMyRegistrationsForm.ChooseFromList.FilterBpCode))
                {
                    eventForm.UserDatasources[ReportMyRegistrationsForm.UserdataSource.FilterBpCode].ValueAsString = pVal.SelectedObjects.GetValueAsString("CardCode", 0);
                    ReportMyRegistrationsForm.RefreshView(eventForm);
                    return;
                }

                // Because this is an if/else, a lost focus on the BP code field never reaches the
                // combo and task checks below. If the field still holds a value, nothing is
                // refreshed; only clearing it re-runs the query without that filter.
                if (pVal.LostFocus(ReportMyRegistrationsForm.EditText.FilterBpCode))
                {
                    if (string.IsNullOrEmpty(eventForm.UserDatasources[ReportMyRegistrationsForm.UserdataSource.FilterBpCode].ValueAsString))
                    {
                        ReportMyRegistrationsForm.RefreshView(eventForm);
                        return;
                    }
                }
                else
                {
                    // Each of the four filter combos only needs a re-query, since RefreshView
                    // reads all filters from the data sources.
                    if (pVal.IsComboSelect(ReportMyRegistrationsForm.ComboBox.FilterMonth))
                    {
                        ReportMyRegistrationsForm.RefreshView(eventForm);
                        return;
                    }

                    if (pVal.IsComboSelect(ReportMyRegistrationsForm.ComboBox.FilterYear))
                    {
                        ReportMyRegistrationsForm.RefreshView(eventForm);
                        return;
                    }

                    if (pVal.IsComboSelect(ReportMyRegistrationsForm.ComboBox.FilterApproved))
                    {
                        ReportMyRegistrationsForm.RefreshView(eventForm);
                        return;
                    }

                    if (pVal.IsComboSelect(ReportMyRegistrationsForm.ComboBox.FilterBillable))
                    {
                        ReportMyRegistrationsForm.RefreshView(eventForm);
                        return;
                    }
                    if (pVal.IsChooseFromList(ReportMyRegistrationsForm.EditText.Task, ReportMyRegistrationsForm.ChooseFromList.Task))
                    {
                        // The task filter stores the task's DocEntry, not the DocNum that the edit
                        // text's choose-from-list is bound to, because RefreshView compares
                        // against T2.DocEntry.
                        eventForm.EditTexts[ReportMyRegistrationsForm.EditText.Task].SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("DocEntry", 0));
                        ReportMyRegistrationsForm.RefreshView(eventForm);
                        return;
                    }

                    // Same as for the BP code: only a task field left empty triggers a refresh,
                    // which drops the task condition.
                    if (pVal.LostFocus(ReportMyRegistrationsForm.EditText.Task) && string.IsNullOrEmpty(eventForm.UserDatasources[ReportMyRegistrationsForm.UserdataSource.Task].ValueAsString))
                    {
                        ReportMyRegistrationsForm.RefreshView(eventForm);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the report query from the current filter values and loads the result into the
        /// grid's data table. Each filter adds one fragment starting with " AND " to the list. An
        /// empty data source, or the All choice, adds nothing. The list goes to
        /// ReportRegistrationsController.GetMyRegistrationsSql.
        /// </summary>
        private static void RefreshView(B1Form eventForm)
        {
            try
            {
                // Freezing keeps the form from redrawing while the data table is replaced and the
                // grid reformatted; the finally block unfreezes it even when the query throws.
                eventForm.Freeze();

                B1DataTable dtRegistration = eventForm.DataTables[ReportMyRegistrationsForm.DataTable.Uid];
                List<string> conditions = new List<string>();
                string month = eventForm.UserDatasources[ReportMyRegistrationsForm.UserdataSource.FilterMonth].ValueAsString;
                if (!string.IsNullOrEmpty(month))
                {
                    // For month "3" this adds " AND MONTH(T0.U_BOY_DT) = '3'". The value passes
                    // through PrepareAsSqlValue before it is quoted.
                    conditions.Add(string.Format(" AND MONTH(T0.U_{0}) = '{1}'", "BOY_DT", month.PrepareAsSqlValue()));
                }
                string year = eventForm.UserDatasources[ReportMyRegistrationsForm.UserdataSource.FilterYear].ValueAsString;
                if (!string.IsNullOrEmpty(year))
                {
                    // The year is compared the same way against YEAR of the same date field, e.g.
                    // " AND YEAR(T0.U_BOY_DT) = '2024'" for the value "2024".
                    conditions.Add(string.Format(" AND YEAR(T0.U_{0}) = '{1}'", "BOY_DT", year.PrepareAsSqlValue()));
                }
                string task = eventForm.UserDatasources[ReportMyRegistrationsForm.UserdataSource.Task].ValueAsString;
                if (!string.IsNullOrEmpty(task))
                {
                    // The task filter compares the task's DocEntry, as set by the choose-from-list
                    // handler or by OpenForm's taskId.
                    conditions.Add(string.Format(" AND T2.DocEntry = '{0}'", task.PrepareAsSqlValue()));
                }
                string bpCode = eventForm.UserDatasources[ReportMyRegistrationsForm.UserdataSource.FilterBpCode].ValueAsString;
                if (!string.IsNullOrEmpty(bpCode))
                {
                    // Placeholder order is swapped here: {1} is the field suffix and {0} the code,
                    // giving " AND T2.U_BOY_BP_C = '<code>'".
                    conditions.Add(string.Format(" AND T2.U_{1} = '{0}'", bpCode.PrepareAsSqlValue(), "BOY_BP_C"));
                }
                // Approved adds U_BOY_APP_EMP = 'Y' and NotApproved adds 'N'. All, or any integer
                // outside the enum such as 0 from an empty source, falls through with no
                // condition.
                switch ((ReportMyRegistrationsForm.ApprovalStatus)eventForm.UserDatasources[ReportMyRegistrationsForm.UserdataSource.FilterApproved].ValueAsInteger)
                {
                    case ReportMyRegistrationsForm.ApprovalStatus.Approved:
                        conditions.Add(string.Format(" AND T0.U_{0} = '{1}'", "BOY_APP_EMP", "Y"));
                        break;
                    case ReportMyRegistrationsForm.ApprovalStatus.NotApproved:
                        conditions.Add(string.Format(" AND T0.U_{0} = '{1}'", "BOY_APP_EMP", "N"));
                        break;
                }
                switch ((ReportMyRegistrationsForm.BillableStatus)eventForm.UserDatasources[ReportMyRegistrationsForm.UserdataSource.FilterBillable].ValueAsInteger)
                {
                    // HasHours needs two things: the task's billing type differs from the integer
                    // value of BillingType.NotBillable, and the registration's invoiced hours are
                    // not zero.
                    case ReportMyRegistrationsForm.BillableStatus.HasHours:
                        conditions.Add(string.Format(" AND T2.U_{0} <> {1} AND T0.U_{2} <> 0 ", 
                            "BOY_BILLT", 
                            Convert.ToInt32(BillingType.NotBillable),
                            "BOY_INV_HOURS"));
                        break;
                    // NoHours checks only the task's billing type. Registrations with zero
                    // invoiced hours on a billable task match neither HasHours nor NoHours.
                    case ReportMyRegistrationsForm.BillableStatus.NoHours:
                        conditions.Add(string.Format(" AND T2.U_{0} = {1} ",
                            "BOY_BILLT",
                            Convert.ToInt32(BillingType.NotBillable)));
                        break;
                }
                // The data table is filled before FormatGrid runs, because the grid columns it
                // formats come from this query's result.
                dtRegistration.ExecuteQuery(ReportRegistrationsController.GetMyRegistrationsSql(conditions));
                FormatGrid(eventForm);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Opens the form behind a pressed link arrow. Only columns with link type "143" are
        /// handled. Their position is found by scanning grid.Columns for the pressed column's UID.
        /// Position 1 opens RegistrationForm and position 2 opens TaskForm, each with the integer
        /// in the pressed row at that position; for example, a press in row 4 of column 2 opens the
        /// task whose id is in that cell. If the UID is not found, col stays -1 and nothing opens.
        /// </summary>
        private void ActivateLinkedButton(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Grid grid = eventForm.Grids[ReportMyRegistrationsForm.Grid.Report];
            if (grid.EditTextColumns[pVal.ColUID].LinkedObjectType == "143")
            {
                int i = 0;
                int col = -1;
                while (i < grid.Columns.Count)
                {
                    if (grid.Columns[i].UniqueID == pVal.ColUID)
                    {
                        col = i;
                        break;
                    }
                    i++;
                }
                // Columns 1 and 2 both get link type "143" in FormatGrid, so the column position
                // is what tells them apart.
                if (col == 1)
                {
                    RegistrationForm.OpenForm(grid.Rows[pVal.Row].GetValueAsInteger(col), string.Empty);
                }
                if (col == 2)
                {
                    TaskForm.OpenForm(grid.Rows[pVal.Row].GetValueAsInteger(col));
                }
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            string uid = pVal.MenuUID;
            // The menu opens the report before the menu's own action, with no task filter, so it
            // starts on the current month and year.
            if(uid == "BOY_38_REMYREG" && pVal.BeforeAction)
            {
                ReportMyRegistrationsForm.OpenForm(null);
            }
        }

        /// <summary>
        /// Opens the report. With a taskId, only that task's filter is set and month and year are
        /// left empty, so registrations from all dates for that task are shown. Without one, month
        /// and year default to today.
        /// </summary>
        public static void OpenForm(int? taskId)
        {
            try
            {
                // Reading CurrentEmployee only checks that the user is set up; any exception is
                // shown in a message box with the user name and the error text, and no form is
                // opened.
                var dummy = EmployeeController.CurrentEmployee;
            }
            catch (Exception ex)
            {
                Notification.MessageBox(string.Format(Translation.CurrentUser0IsNotSetUpToLogHoursPleaseAssociateAnEemployeeWithCurrentUsernameAndAssignAWorkWeekTemplate, SBO.Enviroment.UserInformation.CurrentUser.Username, ex.Message));
                return;
            }
            B1Form eventForm = ReportMyRegistrationsForm.DesignForm();

            try
            {
                eventForm.Freeze();
                eventForm.ComboBoxes[ReportMyRegistrationsForm.ComboBox.FilterMonth].SetValidValues(ReportRegistrationsController.GetMonthsAsValidValues());
                B1ComboBox cmbYear = eventForm.ComboBoxes[ReportMyRegistrationsForm.ComboBox.FilterYear];
                // Year, approval and billable combos show only descriptions, because their keys
                // are plain numbers.
                cmbYear.ExpandType = SAPbouiCOM.BoExpandType.et_DescriptionOnly;
                cmbYear.SetValidValues(ReportRegistrationsController.GetYearsAsValidValues());

                Dictionary<string, string> filterApprove = new Dictionary<string, string>();
                // Keys are the enum integers as invariant strings, so a selection stores "1", "2"
                // or "3" in the bound user data source for RefreshView to cast back.
                filterApprove.Add(Convert.ToInt32(ApprovalStatus.All).ToString(CultureInfo.InvariantCulture), SboTranslation.All);
                filterApprove.Add(Convert.ToInt32(ApprovalStatus.Approved).ToString(CultureInfo.InvariantCulture), Translation.Approved);
                filterApprove.Add(Convert.ToInt32(ApprovalStatus.NotApproved).ToString(CultureInfo.InvariantCulture), Translation.NotApproved);
                B1ComboBox cmbApproved = eventForm.ComboBoxes[ReportMyRegistrationsForm.ComboBox.FilterApproved];
                cmbApproved.ExpandType = SAPbouiCOM.BoExpandType.et_DescriptionOnly;
                cmbApproved.SetValidValues(filterApprove);

                Dictionary<string, string> filterBillable = new Dictionary<string, string>();
                filterBillable.Add(Convert.ToInt32(BillableStatus.All).ToString(CultureInfo.InvariantCulture), SboTranslation.All);
                filterBillable.Add(Convert.ToInt32(BillableStatus.HasHours).ToString(CultureInfo.InvariantCulture), Translation.HasBillableHours);
                filterBillable.Add(Convert.ToInt32(BillableStatus.NoHours).ToString(CultureInfo.InvariantCulture), Translation.NoBillableHours);
                B1ComboBox cmbBillable = eventForm.ComboBoxes[ReportMyRegistrationsForm.ComboBox.FilterBillable];
                cmbBillable.ExpandType = SAPbouiCOM.BoExpandType.et_DescriptionOnly;
                cmbBillable.SetValidValues(filterBillable);

                // Both status filters start on All, so at first they add no condition.
                eventForm.UserDatasources[ReportMyRegistrationsForm.UserdataSource.FilterApproved].ValueAsInteger = Convert.ToInt32(ApprovalStatus.All);
                eventForm.UserDatasources[ReportMyRegistrationsForm.UserdataSource.FilterBillable].ValueAsInteger = Convert.ToInt32(BillableStatus.All);
                            

                if (taskId.HasValue)
                {
                    // The return still runs the finally block, so the form is unfrozen on this
                    // path too.
                    eventForm.UserDatasources[ReportMyRegistrationsForm.UserdataSource.Task].ValueAsString = taskId.Value.ToString(CultureInfo.InvariantCulture);
                    ReportMyRegistrationsForm.RefreshView(eventForm);
                    return;
                }
                // DateTime.Now.Month gives e.g. "3" for March, with no leading zero, in the same
                // form that RefreshView puts into the MONTH comparison.
                eventForm.UserDatasources[ReportMyRegistrationsForm.UserdataSource.FilterMonth].ValueAsString = DateTime.Now.Month.ToString(CultureInfo.InvariantCulture);
                eventForm.UserDatasources[ReportMyRegistrationsForm.UserdataSource.FilterYear].ValueAsString = DateTime.Now.Year.ToString(CultureInfo.InvariantCulture);
                ReportMyRegistrationsForm.RefreshView(eventForm);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Sets up the grid after each query. The indexes assume the column order of the report
        /// query: 1 and 2 get link type "143" for ActivateLinkedButton, 4 gets link type "2", 6 and
        /// 7 are right-justified numbers that get totals, and 8 is a check box.
        /// </summary>
        private static void FormatGrid(B1Form f)
        {
            B1Grid grid = f.Grids[ReportMyRegistrationsForm.Grid.Report];
            int i = 0;
            while (i < grid.Columns.Count)
            {
                // Every column title is made sortable, so the user can re-sort the fixed result
                // without a new query.
                grid.Columns[i].TitleObject.Sortable = true;
                i++;
            }
            grid.EditTextColumns[1].LinkedObjectType = "143";
            grid.EditTextColumns[2].LinkedObjectType = "143";
            grid.EditTextColumns[4].LinkedObjectType = "2";
            grid.EditTextColumns[6].RightJustified = true;
            grid.EditTextColumns[7].RightJustified = true;
            grid.CheckBoxColumns[8].Editable = false;
            int j = 0;
            while (j < grid.Columns.Count)
            {
                // All columns are made read-only after the check box column, so nothing in the
                // report can be edited in place.
                grid.Columns[j].Editable = false;
                j++;
            }
            // Column totals are only set where the running version supports sums on grids and
            // matrices; otherwise the columns show without totals.
            if (SBO.Enviroment.SboVersion.IsGridAndMatrixSumColumnSupported())
            {
                SetCumInformation(grid, 6);
                SetCumInformation(grid, 7);
            }
            // Column widths are fitted last, after the link, justification and type changes above.
            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Returns the report form. If GetFromXml gives null, the form is built in code and stored
        /// with SaveToXML, so a later call can load it from XML instead.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form f = B1Form.GetFromXml(ReportMyRegistrationsForm.FormType);
            if (f == null)
            {
                f = new B1Form(Translation.MyRegistrations, ReportMyRegistrationsForm.FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 800, 620);
                // The task list uses object "BOY_38_TASK" and the BP list object "2"; EventItem
                // reads DocEntry and CardCode from their selections.
                f.ChooseFromLists.Add(ReportMyRegistrationsForm.ChooseFromList.Task, "BOY_38_TASK");
                f.ChooseFromLists.Add(ReportMyRegistrationsForm.ChooseFromList.FilterBpCode, "2");
                // The BP code source holds at most 15 characters; the other filters use
                // 254-character short text.
                f.UserDatasources.Add(ReportMyRegistrationsForm.UserdataSource.FilterBpCode, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 15);
                f.UserDatasources.Add(ReportMyRegistrationsForm.UserdataSource.FilterMonth, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                f.UserDatasources.Add(ReportMyRegistrationsForm.UserdataSource.FilterYear, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                f.UserDatasources.Add(ReportMyRegistrationsForm.UserdataSource.Task, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                f.UserDatasources.Add(ReportMyRegistrationsForm.UserdataSource.FilterApproved, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                f.UserDatasources.Add(ReportMyRegistrationsForm.UserdataSource.FilterBillable, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);

                B1DataTable dtRegistration = f.DataTables.Add(ReportMyRegistrationsForm.DataTable.Uid);
                B1StaticText lblMonth = f.StaticTexts.Add(ReportMyRegistrationsForm.StaticText.FilterMonth, SboTranslation.Month, 40);
                B1StaticText lblYear = f.StaticTexts.Add(ReportMyRegistrationsForm.StaticText.FilterYear, SboTranslation.Year, 40);
                B1StaticText lblTask = f.StaticTexts.Add(ReportMyRegistrationsForm.StaticText.Task, Translation.Task, 80);
                B1StaticText lblBpCode = f.StaticTexts.Add(ReportMyRegistrationsForm.StaticText.FilterBpCode, SboTranslation.BusinessPartner, 80);
                B1StaticText lblApproved = f.StaticTexts.Add(ReportMyRegistrationsForm.StaticText.FilterApproved, Translation.Approved, 80);
                B1StaticText lblBillable = f.StaticTexts.Add(ReportMyRegistrationsForm.StaticText.FilterBillable, Translation.Billable, 80);
                // Each combo and edit text is bound to its user data source, so RefreshView reads
                // what the user selected or typed without touching the controls.
                B1ComboBox cmbMonth = f.ComboBoxes.Add(ReportMyRegistrationsForm.ComboBox.FilterMonth, true, ReportMyRegistrationsForm.UserdataSource.FilterMonth, 80);
                B1ComboBox cmbYear = f.ComboBoxes.Add(ReportMyRegistrationsForm.ComboBox.FilterYear, true, ReportMyRegistrationsForm.UserdataSource.FilterYear, 80);
                B1ComboBox cmbApproved = f.ComboBoxes.Add(ReportMyRegistrationsForm.ComboBox.FilterApproved, true, ReportMyRegistrationsForm.UserdataSource.FilterApproved, 80);
                B1ComboBox cmbBillable = f.ComboBoxes.Add(ReportMyRegistrationsForm.ComboBox.FilterBillable, true, ReportMyRegistrationsForm.UserdataSource.FilterBillable, 80);

                B1EditText txtTask = f.EditTexts.Add(ReportMyRegistrationsForm.EditText.Task, Translation.Task, ReportMyRegistrationsForm.UserdataSource.Task, 80);
                txtTask.SetChooseFromList(ReportMyRegistrationsForm.ChooseFromList.Task, "DocNum");
                B1EditText txtBpCode = f.EditTexts.Add(ReportMyRegistrationsForm.EditText.FilterBpCode, SboTranslation.BusinessPartner, ReportMyRegistrationsForm.UserdataSource.FilterBpCode, 80);
                txtBpCode.SetChooseFromList(ReportMyRegistrationsForm.ChooseFromList.FilterBpCode, "CardCode");

                B1Grid gridReg = f.Grids.Add(ReportMyRegistrationsForm.Grid.Report, 
                                             dtRegistration, 
                                             770, 
                                             500, 
                                             SAPbouiCOM.BoMatrixSelect.ms_None);
                // The grid is disabled as a whole, in addition to the read-only columns set in
                // FormatGrid.
                gridReg.Enabled = false;
                // Layout is relative: only the month label gets fixed coordinates. The controls
                // form rows to its right, and the grid sits below the year label.
                lblMonth.Move(5, 5);
                cmbMonth.PlaceRightTo(lblMonth);
                lblYear.PlaceBelow(lblMonth);
                cmbYear.PlaceRightTo(lblYear);
                lblTask.PlaceRightTo(cmbMonth);
                txtTask.PlaceRightTo(lblTask);
                lblBpCode.PlaceBelow(lblTask);
                txtBpCode.PlaceRightTo(lblBpCode);
                lblApproved.PlaceRightTo(txtTask);
                cmbApproved.PlaceRightTo(lblApproved);
                lblBillable.PlaceBelow(lblApproved);
                cmbBillable.PlaceRightTo(lblBillable);

                // The controls to the right are linked to the month label.
                lblTask.LinkTo(lblMonth);
                txtTask.LinkTo(lblMonth);
                lblBpCode.LinkTo(lblMonth);
                txtBpCode.LinkTo(lblMonth);
                lblApproved.LinkTo(lblMonth);
                cmbApproved.LinkTo(lblMonth);
                lblBillable.LinkTo(lblMonth);
                cmbBillable.LinkTo(lblMonth);

                gridReg.PlaceBelow(lblYear);
                f.Buttons.AddOk(ReportMyRegistrationsForm.Button.Ok, SboTranslation.Ok);
                f.Buttons.AddCancel();
                f.AddSupportForHebrewLanguage();
                f.SaveToXML();
            }
            return f;
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // The topic id is cleared after the base handler runs, overriding whatever it set.
            e.TopicId = string.Empty;
        }

        /// <summary>
        /// Shows an automatic total under the column at the given index of the report grid. The column is made
        /// an edit-text column first, since only such columns carry a sum setting.
        /// </summary>
        private static void SetCumInformation(B1Grid grid, int colIndex)
        {
            // Setting the type comes first; the column object is then fetched again so the cast
            // sees the edit-text column.
            grid.InnerGrid.Columns.Item(colIndex).Type = SAPbouiCOM.BoGridColumnType.gct_EditText;
            var column = grid.InnerGrid.Columns.Item(colIndex) as SAPbouiCOM.EditTextColumn;
            // If the column still does not cast to an EditTextColumn, no sum is set and the column
            // stays unchanged.
            if (column != null)
            {
                column.ColumnSetting.SumType = SAPbouiCOM.BoColumnSumType.bst_Auto;
            }
        }
    }
}
