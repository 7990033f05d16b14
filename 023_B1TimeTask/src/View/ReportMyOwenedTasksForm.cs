/*
 * Shows a read-only, sortable grid of tasks returned by ReportTasksController.GetMyOwnedTaskSql,
 * with filters for business partner, task type, task status and billing type. The menu entry opens
 * the form only when a current employee can be resolved; it then fills the three filter combos and
 * runs the query without filters. Each filter is bound to its own user data source, and any change
 * reruns RefreshView. RefreshView turns the non-empty filter values into extra SQL conditions,
 * reloads the data table and reformats the grid through FormatGrid. Link presses in the grid open
 * either the task or its registrations report.
 */
namespace B1TimeTask.View
{
    using System.Collections.Generic;
    using System.Linq;
    using Control;
    using LRF;
    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.QuariFen.Model;
    using SBO.Businesslogic;
    using SBO.Enviroment;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;
    using SAPbouiCOM;
    using Model;

    public partial class ReportMyOwenedTasksForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type id. It is used to build or reuse the form from saved XML and as the event
        /// filter in EventItem.
        /// </summary>
        public const string FormType = "BOY_38_RMYOTAKS";

        #region Ctor

        public ReportMyOwenedTasksForm(AddonData addonData)
            : base(addonData)
        {
            this.DefinedFormType = FormType;
        }

        #endregion


        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx != FormType) return;

            // Handled only in the before-action phase and only for link presses in the report grid
            // BOY_01.
            if (pVal.EventType == BoEventTypes.et_MATRIX_LINK_PRESSED && pVal.BeforeAction && pVal.ItemUID == "BOY_01")
            {
                ActivateLinkedButton(pVal, eventForm);
            }
            else if (pVal.IsChooseFromList("BOY_04", "BOY_07"))
            {
                // A business partner picked in the choose-from-list sets the BP filter from the
                // first selected CardCode and reruns the report.
                eventForm.UserDatasources[UserdataSource.FilterBpCode].ValueAsString =
                    pVal.SelectedObjects.GetValueAsString("CardCode", 0);
                RefreshView(eventForm);
            }
            else if (pVal.IsItemPressed("BOY_10"))
            {
                // BOY_10 is the OK button added in DesignForm. Pressing it only closes the form.
                eventForm.Close();
            }
            else if (pVal.IsComboSelect("BOY_08"))
            {
                // Each combo selection changes the user data source bound to that combo, which
                // RefreshView reads when it rebuilds the query.
                RefreshView(eventForm);
            }
            else if (pVal.IsComboSelect("BOY_13"))
            {
                RefreshView(eventForm);
            }
            else if (pVal.IsComboSelect("BOY_16"))
            {
                RefreshView(eventForm);
            }
            else if (pVal.LostFocus("BOY_04") &&
                     string.IsNullOrEmpty(eventForm.UserDatasources[UserdataSource.FilterBpCode].ValueAsString))
            {
                // If the BP field is left empty when focus leaves it, the report reruns, so
                // clearing the field drops the BP filter. A non-empty value does not refresh here,
                // because the choose-from-list branch already did.
                RefreshView(eventForm);
            }
        }

        /// <summary>
        /// Rebuilds the report from the current filter values. Each condition starts with " AND "
        /// so the controller's query can take it on, and the T0, T1 and T2 aliases must match the
        /// tables in that query.
        /// </summary>
        private static void RefreshView(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();

                B1DataTable dt = eventForm.DataTables["BOY_02"];
                List<string> additionalConditions = new List<string>();

                string filterBpCode = eventForm.UserDatasources[UserdataSource.FilterBpCode].ValueAsString;
                if (!string.IsNullOrEmpty(filterBpCode))
                {
                    // Single quotes are doubled so the value stays inside its string literal: A'B
                    // becomes N'A''B'. The N prefix makes it a Unicode literal in T-SQL.
                    additionalConditions.Add(string.Format(" AND T2.[CardCode] = N'{0}'", filterBpCode.Replace("'", "''")));
                }

                string taskType = eventForm.UserDatasources[UserdataSource.TaskType].ValueAsString;
                if (!string.IsNullOrEmpty(taskType))
                {
                    additionalConditions.Add(string.Format(" AND T1.Code = '{0}'", taskType.Replace("'", "''")));
                }

                string taskStatus = eventForm.UserDatasources[UserdataSource.TaskStatus].ValueAsString;
                if (!string.IsNullOrEmpty(taskStatus))
                {
                    // Status and billing filters compare the T0 user fields U_BOY_STAT and
                    // U_BOY_BILLT. An empty selection, such as the blank entry OpenForm puts in
                    // front, adds no condition.
                    additionalConditions.Add(string.Format(" AND T0.U_{0} = '{1}'",
                                                           "BOY_STAT",
                                                           taskStatus.Replace("'", "''")));
                }

                string billingType = eventForm.UserDatasources[UserdataSource.BillingType].ValueAsString;
                if (!string.IsNullOrEmpty(billingType))
                {
                    additionalConditions.Add(string.Format(" AND T0.U_{0} = '{1}'",
                                                           "BOY_BILLT",
                                                           billingType.Replace("'", "''")));
                }
                
                // With no filter set, the list is empty and the report runs without extra
                // conditions, as it does in OpenForm.
                dt.ExecuteQuery(ReportTasksController.GetMyOwnedTaskSql(additionalConditions));


                // FormatGrid runs again after each query so captions, links, owner values and sums
                // are set on the refreshed grid.
                FormatGrid(eventForm);

            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Routes a link press by the position of the pressed column in the grid. Only columns
        /// whose link type is "143" are handled, and FormatGrid gives that type to the Task and
        /// Registrated columns.
        /// </summary>
        private static void ActivateLinkedButton(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Grid grid = eventForm.Grids["BOY_01"];
            if (grid.EditTextColumns[pVal.ColUID].LinkedObjectType == "143")
            {
                // Searches for the index of the pressed column. taskColumnNr stays -1 if no column
                // id matches, and then neither branch below runs.
                int columIndex = 0;
                int taskColumnNr = -1;
                for (; columIndex < grid.Columns.Count; columIndex++)
                {
                    if (grid.Columns[columIndex].UniqueID == pVal.ColUID)
                    {
                        taskColumnNr = columIndex;
                        break;
                    }
                }

                // Position 0 opens the task whose id is in the pressed cell.
                if (taskColumnNr == 0)
                {
                    TaskForm.OpenForm(grid.Rows[pVal.Row].GetValueAsInteger(taskColumnNr));
                }

                if (taskColumnNr == 8)
                {
                    // Position 8 opens the registrations report for the task id in column 0 of the
                    // same row. Both positions follow the column order of the query result, so
                    // reordering its columns changes which branch fires.
                    ReportMyRegistrationsForm.OpenForm(grid.Rows[pVal.Row].GetValueAsInteger(0));
                }
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case "BOY_38_REMYOTASK":
                    // The form opens in the before-action phase of menu BOY_38_REMYOTASK.
                    if (pVal.BeforeAction)
                    {
                        this.OpenForm();
                    }
                    break;
            }
        }

        /// <summary>
        /// Opens the report for the current user. If resolving the current employee throws, a
        /// message box shows the user name and the exception text, and no form is built.
        /// </summary>
        public void OpenForm()
        {
            try
            {
                // Reading CurrentEmployee is the check itself: an exception from it ends OpenForm
                // in the catch below.
                var emp = EmployeeController.CurrentEmployee;
            }
            catch (System.Exception exp)
            {
                Notification.MessageBox(string.Format(Translation.CurrentUser0IsNotSetUpToLogHoursPleaseAssociateAnEemployeeWithCurrentUsernameAndAssignAWorkWeekTemplate,
                    UserInformation.CurrentUser.Username,
                    exp.Message));
                return;
            }

            B1Form f = DesignForm();

            try
            {
                f.Freeze();


                // The task type combo is filled with the controller's values as given and expands
                // to show value and description.
                var typeCombo = f.ComboBoxes[ComboBox.TaskType];
                typeCombo.ExpandType = BoExpandType.et_ValueDescription;
                typeCombo.SetValidValues(TaskTypeController.GetTaskTypesAsValidValues());


                var statusValidValues = TaskStatusController.GetTaskStatusesAsValidValues();
                // An empty key and description go first so the user can choose no status, which
                // RefreshView treats as no filter.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref statusValidValues);

                var statusCombo = f.ComboBoxes[ComboBox.TaskStatus];
                statusCombo.ExpandType = BoExpandType.et_ValueDescription;
                statusCombo.SetValidValues(statusValidValues);


                var billingValidValues = BillingTypeController.GetBilligTypesAsValidValues();
                // Billing type gets the same blank first entry, so clearing it removes the billing
                // filter.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref billingValidValues);

                var billingCombo = f.ComboBoxes[ComboBox.BillingType];
                billingCombo.ExpandType = BoExpandType.et_ValueDescription;
                billingCombo.SetValidValues(billingValidValues);


                var dt = f.DataTables[DataTable.Uid];
                // The first load runs the query with no extra conditions, so every row the
                // controller's query returns is shown.
                dt.ExecuteQuery(ReportTasksController.GetMyOwnedTaskSql(new List<string>() ));


                FormatGrid(f);
            }
            finally
            {
                f.UnFreeze();
            }        
        }

        /// <summary>
        /// Applies sorting, captions, link types, visibility and sums to the grid. RefreshView and
        /// OpenForm both call it after a query, so each step must work when it runs again on the
        /// same form.
        /// </summary>
        private static void FormatGrid(B1Form f)
        {
            B1Grid grid = f.Grids[Grid.Report];

            // Every column can be sorted from its title.
            foreach (var column in grid.Columns)
            {
                column.TitleObject.Sortable = true;
            }

            B1GridColumnEditText c1 = grid.EditTextColumns[DataTable.Columns.Task];
            c1.LinkedObjectType = "143";
            c1.TitleObject.Caption = Translation.Task;

            B1GridColumnEditText c2 = grid.EditTextColumns[DataTable.Columns.BpCode];
            c2.LinkedObjectType = "2";
            c2.TitleObject.Caption = SboTranslation.BpCode;

            grid.EditTextColumns[DataTable.Columns.BpName].TitleObject.Caption = SboTranslation.BpName;
            grid.EditTextColumns[DataTable.Columns.BillingType].TitleObject.Caption = Translation.BillingType;
            grid.EditTextColumns[DataTable.Columns.Date].TitleObject.Caption = SboTranslation.Date;
            grid.EditTextColumns[DataTable.Columns.Description].TitleObject.Caption = SboTranslation.Description;
            grid.EditTextColumns[DataTable.Columns.ExpectedBillingDate].TitleObject.Caption = Translation.ExpectedBillingDate;
            grid.EditTextColumns[DataTable.Columns.TaskStatus].TitleObject.Caption = Translation.TaskStatus;
           
            grid.EditTextColumns[DataTable.Columns.TaskType].TitleObject.Caption = Translation.TaskType;

            B1GridColumnComboBox cbColumn = grid.ComboBoxColumns[DataTable.Columns.Owner];
            cbColumn.DisplayType = BoComboDisplayType.cdt_both;
            // Owner values are filled only while the column has none, so repeated refreshes do not
            // add the employee list a second time.
            if (cbColumn.ValidValues.Count == 0)
            {
                // Keys are employee ids as strings, and ToDictionary throws if two employees share
                // an id. "-1" with the no-owner text goes in front for tasks without an owner.
                var employees = EmployeeController.GetEmployees().ToDictionary(x => x.Id.ToString(), y => y.FullName);
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", Translation.NoOwner), ref employees);

                cbColumn.SetValidValues(employees);
            }

            cbColumn.TitleObject.Caption = SboTranslation.Owner;

            // With multi-dimension cost accounting, each of the five profit-centre columns is
            // linked and captioned with its dimension's description when that dimension is active,
            // and hidden when it is not.
            if (CostAccountingHelper.IsMultiDimensionCostAccountingEnabled())
            {
                if (CostAccountingHelper.Dimension1().Active)
                {
                    B1GridColumnEditText c = grid.EditTextColumns[DataTable.Columns.ProfitCentre1];
                    c.LinkedObjectType = "61";
                    c.TitleObject.Caption = CostAccountingHelper.Dimension1().Description;
                }
                else
                {
                    grid.EditTextColumns[DataTable.Columns.ProfitCentre1].Visible = false;
                }

                if (CostAccountingHelper.Dimension2().Active)
                {
                    B1GridColumnEditText c = grid.EditTextColumns[DataTable.Columns.ProfitCentre2];
                    c.LinkedObjectType = "61";
                    c.TitleObject.Caption = CostAccountingHelper.Dimension2().Description;
                }
                else
                {
                    grid.EditTextColumns[DataTable.Columns.ProfitCentre2].Visible = false;
                }

                if (CostAccountingHelper.Dimension3().Active)
                {
                    B1GridColumnEditText c = grid.EditTextColumns[DataTable.Columns.ProfitCentre3];
                    c.LinkedObjectType = "61";
                    c.TitleObject.Caption = CostAccountingHelper.Dimension3().Description;
                }
                else
                {
                    grid.EditTextColumns[DataTable.Columns.ProfitCentre3].Visible = false;
                }

                if (CostAccountingHelper.Dimension4().Active)
                {
                    B1GridColumnEditText c = grid.EditTextColumns[DataTable.Columns.ProfitCentre4];
                    c.LinkedObjectType = "61";
                    c.TitleObject.Caption = CostAccountingHelper.Dimension4().Description;
                }
                else
                {
                    grid.EditTextColumns[DataTable.Columns.ProfitCentre4].Visible = false;
                }

                if (CostAccountingHelper.Dimension5().Active)
                {
                    B1GridColumnEditText c = grid.EditTextColumns[DataTable.Columns.ProfitCentre5];
                    c.LinkedObjectType = "61";
                    c.TitleObject.Caption = CostAccountingHelper.Dimension5().Description;
                }
                else
                {
                    grid.EditTextColumns[DataTable.Columns.ProfitCentre5].Visible = false;
                }
            }
            else
            {
                // Without it, only the first profit-centre column gets a link and the plain
                // profit-center caption. Columns 2 to 5 are left as the query returned them.
                B1GridColumnEditText c = grid.EditTextColumns[DataTable.Columns.ProfitCentre1];
                c.LinkedObjectType = "61";
                c.TitleObject.Caption = SboTranslation.ProfitCenter;
            }

            // The hour columns are right-aligned. The recorded-hours column also gets the "143"
            // link type, which ActivateLinkedButton handles by column position.
            var c4 = grid.EditTextColumns[DataTable.Columns.AllocatedHours];
            c4.RightJustified = true;
            c4.TitleObject.Caption = Translation.AllocatedHours;

            var c6 = grid.EditTextColumns[DataTable.Columns.Registrated];
            c6.RightJustified = true;
            c6.LinkedObjectType = "143";
            c6.TitleObject.Caption = Translation.RecordedHours;

            var c5 = grid.EditTextColumns[DataTable.Columns.NegDiff];
            c5.RightJustified = true;
            c5.TitleObject.Caption = Translation.NegDiff;

            // Column totals are set only when the running client version supports grid sums.
            if (SboVersion.IsGridAndMatrixSumColumnSupported())
            {              
                // Sum
                SetSumInformation(grid, DataTable.Columns.NegDiff);
                SetSumInformation(grid, DataTable.Columns.AllocatedHours);
                SetSumInformation(grid, DataTable.Columns.Registrated);
            }

            // Resizing comes last so the widths fit the final captions.
            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Builds the form layout once and saves it as XML. Later opens reuse that layout through
        /// GetFromXml.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form f = B1Form.GetFromXml(FormType);

            if (f == null)
            {
                f = new B1Form(Translation.TasksIOwn, FormType, BoFormBorderStyle.fbs_Fixed, 780, 630, false);

                // Choose from lists
                f.ChooseFromLists.Add("BOY_07", "2", false);
                // Filter storage: BOY_05 holds the BP code (15 characters), and BOY_09, BOY_12 and
                // BOY_15 hold the task type, status and billing type values. The UserdataSource
                // constants name the same ids.
                f.UserDatasources.Add("BOY_05", BoDataType.dt_SHORT_TEXT, 15);
                f.UserDatasources.Add("BOY_09", BoDataType.dt_SHORT_TEXT, 254);
                f.UserDatasources.Add("BOY_12", BoDataType.dt_SHORT_TEXT, 254);
                f.UserDatasources.Add("BOY_15", BoDataType.dt_SHORT_TEXT, 254);

                B1DataTable grid1 = f.DataTables.Add(DataTable.Uid);

                B1StaticText st1 = f.StaticTexts.Add("BOY_03", SboTranslation.BusinessPartner, 80);

                B1StaticText st2 = f.StaticTexts.Add("BOY_06", Translation.TaskType, 50);

                B1StaticText st3 = f.StaticTexts.Add("BOY_11", Translation.TaskStatus, 65);

                B1StaticText st4 = f.StaticTexts.Add("BOY_14", Translation.BillingType, 65);

                // The BP field is bound to BOY_05 and takes CardCode from choose-from-list BOY_07.
                // EventItem copies the picked code into the filter.
                B1EditText bp = f.EditTexts.Add("BOY_04", SboTranslation.BusinessPartner, "BOY_05", 90);
                bp.SetChooseFromList("BOY_07", "CardCode");

                B1ComboBox cb1 = f.ComboBoxes.Add("BOY_08", true, "BOY_09", 90);

                B1ComboBox cb2 = f.ComboBoxes.Add("BOY_13", true, "BOY_12", 90);

                B1ComboBox cb3 = f.ComboBoxes.Add("BOY_16", true, "BOY_15", 90);

                B1Grid g1 = f.Grids.Add("BOY_01", grid1, 750, 530, BoMatrixSelect.ms_None);
                // Disabled so the report cells cannot be edited.
                g1.Enabled = false;

                // The filters form one row starting at (5,5), each label followed by its field,
                // and the grid is placed below the first label.
                st1.Move(5, 5);
                
                bp.PlaceRightTo(st1);

                st2.PlaceRightTo(bp);
                cb1.PlaceRightTo(st2);

                st3.PlaceRightTo(cb1);
                cb2.PlaceRightTo(st3);

                st4.PlaceRightTo(cb2);
                cb3.PlaceRightTo(st4);

                cb2.LinkTo(st1);
                cb3.LinkTo(st1);
                st4.LinkTo(st1);
                st2.LinkTo(st1);

                g1.PlaceBelow(st1);

                f.Buttons.AddOk("BOY_10", SboTranslation.Ok);

                f.Buttons.AddCancel();

                f.AddSupportForHebrewLanguage();

                f.SaveToXML();
            }

            return f;
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);

            // No help topic is set for this form.
            e.TopicId = string.Empty;
        }

        private struct Button
        {
            public const string Ok = "BOY_10";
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

        /// <summary>
        /// Public column ids. FormatGrid looks up grid columns by these names, so the query's
        /// result columns must carry them.
        /// </summary>
        public struct DataTable
        {
            public const string Uid = "BOY_02";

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

        /// <summary>
        /// Ids of the filter data sources created in DesignForm and read by RefreshView and
        /// EventItem.
        /// </summary>
        private struct UserdataSource
        {
            public const string FilterBpCode = "BOY_05";
            public const string TaskType = "BOY_09";
            public const string TaskStatus = "BOY_12";
            public const string BillingType = "BOY_15";
        }

        /// <summary>
        /// Shows an automatic total under the named column of the report grid. The column is made
        /// an edit-text column first, since only such columns carry a sum setting.
        /// </summary>
        private static void SetSumInformation(B1Grid grid, string colUid)
        {
            grid.InnerGrid.Columns.Item(colUid).Type = SAPbouiCOM.BoGridColumnType.gct_EditText;
            var column = grid.InnerGrid.Columns.Item(colUid) as SAPbouiCOM.EditTextColumn;
            // The as-cast gives null for a column that is not an edit-text column, and then no sum
            // is set.
            if (column != null)
            {
                column.ColumnSetting.SumType = SAPbouiCOM.BoColumnSumType.bst_Auto;
            }
        }
    }
}
