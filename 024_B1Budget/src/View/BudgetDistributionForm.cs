/*
 * Maintains a budget distribution record: a header with method number, name and total bound to a
 * database data source, plus a twelve-row grid of monthly factors held in a form data table. The
 * grid is not bound to the record, so factors are copied by hand. On data load they go from fields
 * U_BOY_M1 to U_BOY_M12 into grid rows 0 to 11. Before an OK press in add or update mode they are
 * validated and written back to those fields. A month-total field holds the sum of the factors,
 * recomputed after each load, reset or factor edit. Menu handling opens the form, clears the grid
 * on add or find, and blocks removal of entries still in use.
 */
using B1Budget.Control;
using B1Budget.LRF;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.DataAccess;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;


namespace B1Budget.View
{
    public class BudgetDistributionForm : ModuleFormAdapter
    {
        /// <summary>
        /// Events are filtered by comparing FormTypeEx or TypeEx with this value, and DesignForm
        /// uses it as the key for the cached XML definition.
        /// </summary>
        public const string FormType = "BOY_90_BUD_DIS";
        /// <summary>
        /// Passed both to the form constructor and to SetupLogInstanceOpen, alongside the history
        /// data source read in LogInstanceOpenAdditionalActions.
        /// </summary>
        private const string LogFormType = "BOY_90_BUD_DISP";

        #region Constructor

        public BudgetDistributionForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        #endregion

        #region Structs

        private struct Button
        {
            public const string Ok = "1";
            public const string SetAsDefault = "BOY_11";
        }

        private struct DataTable
        {
            public struct Months
            {
                public const string Uid = "BOY_8";
                public struct Columns
                {
                    public const string Month = "BOY_9";
                    public const string Factor = "BOY_10";
                }
            }
        }

        private struct DbDatasource
        {
            public const string BudgetDistribution = "@BOY_90_BUD_DIS";
            public const string BudgetDistributionHistory = "@ABOY_90_BUD_DIS";
        }

        private struct Field
        {
            public const string DocEntry = "DocEntry";
            public const string DocNum = "DocNum";
            public const string Name = "U_BOY_NAME";
            public const string Total = "U_BOY_TOT";
            /// <summary>
            /// Format pattern for the monthly factor fields: string.Format(Month, 3) gives
            /// "U_BOY_M3". The loops use months 1 to 12, and month m maps to grid row m - 1.
            /// </summary>
            public const string Month = "U_BOY_M{0}";
        }

        private struct EditText
        {
            public const string Method = "BOY_4";
            public const string Name = "BOY_5";
            public const string Total = "BOY_6";
            public const string MonthTotal = "BOY_12";
        }

        private struct Grid
        {
            public const string Months = "BOY_7";
        }

        private struct Menu
        {
            public const string BudgetDistribution = "BOY_90_BUDGET_DIS";
        }

        private struct Statictext
        {
            public const string Method = "BOY_1";
            public const string Name = "BOY_2";
            public const string Total = "BOY_3";
        }

        private struct UserDataSource
        {
            public const string MonthTotal = "BOY_13";
        }

        #endregion

        #region Public Overrides

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // These two calls are placed before the FormTypeEx filter below and receive the form
            // type as an argument instead.
            pVal.SetNextAutoNumberOnActionSucess(FormType, EditText.Name);
            // LogInstanceOpenAdditionalActions is handed over as a callback so the grid can be
            // filled from the history data source.
            pVal.SetupLogInstanceOpen(FormType, LogFormType, eventForm, null, LogInstanceOpenAdditionalActions);

            if (pVal.FormTypeEx == FormType)
            {
                // Re-sums the factors after a Factor cell is validated, keeping the month total in
                // step with the grid before OK reads it.
                if (pVal.IsValidate(Grid.Months, DataTable.Months.Columns.Factor))
                {
                    UpdateMonthTotal(eventForm);
                }

                // Runs only in the before phase of OK in add or update mode. Clearing BubbleEvent
                // cancels the save. On success the grid values are copied into the month fields
                // first, since the grid is not bound to the record.
                if (pVal.IsItemPressed(Button.Ok, EventState.ebeBefore) && (pVal.IsFormModeAdd || pVal.IsFormModeUpdate))
                {
                    decimal total = eventForm.EditTexts[EditText.Total].ValueAsDecimal;
                    decimal monthTotal = eventForm.EditTexts[EditText.MonthTotal].ValueAsDecimal;
                    // Validation receives the name, the header total and the summed factors; any
                    // entry in the result stops the save.
                    ValidationResult result = BudgetDistributionMethodController.Validate(eventForm.EditTexts[EditText.Name].ValueAsString, total, monthTotal);
                    if (result.HasEntries)
                    {
                        ValidationResultHelper.DisplaySimpleResult(ValidationResultHelper.DisplayType.StatusBar, result, Translation.ConfigurationHasTheFollowingErrors, null);
                        pVal.BubbleEvent = false;
                    }
                    else
                    {
                        SetDataToDbds(eventForm);
                    }
                }

                if (pVal.IsItemPressed(Button.SetAsDefault))
                {
                    // Uses the DocEntry of the record currently loaded; OpenForm enables this
                    // button only in OK mode.
                    BudgetDistributionMethodController.SetAsDefault(eventForm.DBDatasources[DbDatasource.BudgetDistribution].GetValueAsInteger(Field.DocEntry));
                    Notification.MessageBox(Translation.ThisEntryIsNowDefault);
                }
            }
        }

        /// <summary>
        /// Order matters: the reset creates the twelve rows that GetDataFormDbds then fills by
        /// index from the history data source, before columns are formatted and the total
        /// recomputed.
        /// </summary>
        private void LogInstanceOpenAdditionalActions(B1Form eventForm, LogInstanceOpenEventArgs e)
        {
            ResetDataTable(eventForm);
            GetDataFormDbds(eventForm, true);
            FormatGrid(eventForm);
            UpdateMonthTotal(eventForm);
        }

        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);

            // Only after a successful data load is the grid refilled from the loaded record's
            // month fields and re-summed.
            if (pVal.FormTypeEx == FormType
                && pVal.IsDataLoad()
                && pVal.ActionSuccess)
            {
                GetDataFormDbds(eventForm);
                UpdateMonthTotal(eventForm);
            }
        }

        /// <summary>
        /// With history true the history data source is read instead of the main one. The method
        /// requires at least twelve rows in the data table, which ResetDataTable guarantees.
        /// </summary>
        private static void GetDataFormDbds(B1Form eventForm, bool history = false)
        {
            using (eventForm.Freeze())
            {
                var bugetDistributionDbds = history ? eventForm.DBDatasources[DbDatasource.BudgetDistributionHistory] : eventForm.DBDatasources[DbDatasource.BudgetDistribution];

                B1DataTable dataTable = eventForm.DataTables[DataTable.Months.Uid];
                for (int month = 1; month <= 12; month++)
                {
                    dataTable.SetValue(DataTable.Months.Columns.Factor, month - 1, bugetDistributionDbds.GetValueAsDecimal(string.Format(Field.Month, month)));
                }
            }
        }

        /// <summary>
        /// Mirror of GetDataFormDbds: grid row month - 1 is written to U_BOY_M{month}, for example
        /// row 0 to U_BOY_M1.
        /// </summary>
        private static void SetDataToDbds(B1Form eventForm, bool history = false)
        {
            using (eventForm.Freeze())
            {
                var bugetDistributionDbds = history ? eventForm.DBDatasources[DbDatasource.BudgetDistributionHistory] : eventForm.DBDatasources[DbDatasource.BudgetDistribution];

                B1DataTable dataTable = eventForm.DataTables[DataTable.Months.Uid];
                for (int month = 1; month <= 12; month++)
                {
                    bugetDistributionDbds.SetValue(string.Format(Field.Month, month), dataTable.GetValueAsDecimal(DataTable.Months.Columns.Factor, month - 1));
                }
            }
        }

        /// <summary>
        /// Sums Factor over every row present; an empty table gives 0. For example, factors 0.5 in
        /// January and 0.5 in July with zeros elsewhere give 1. The result goes to the user data
        /// source bound to the month total edit text, which OK validation reads.
        /// </summary>
        private static void UpdateMonthTotal(B1Form eventForm)
        {
            decimal total = 0;
            B1DataTable dataTable = eventForm.DataTables[DataTable.Months.Uid];
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                total += dataTable.GetValueAsDecimal(DataTable.Months.Columns.Factor, i);
            }

            eventForm.UserDatasources[UserDataSource.MonthTotal].ValueAsDecimal = total;
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            // Runs for every menu event, before the form-type checks in the switch.
            pVal.SetupAutoNumberControl(eventForm, FormType, EditText.Name);

            switch (pVal.MenuUID)
            {
                case Menu.BudgetDistribution:
                    if (pVal.BeforeAction)
                    {
                        OpenForm();
                    }
                    break;
                    
                // After add or find mode is entered, the unbound grid would still show the
                // previous record's factors, so it is reset to twelve zero rows.
                case MenuUID.Generic.Add:
                case MenuUID.Generic.Find:
                    if (eventForm.TypeEx == FormType && !pVal.BeforeAction)
                    {
                        ResetDataTable(eventForm);
                    }
                    break;

                case MenuUID.Generic.Remove:
                    // Before removal, a non-zero usage count for the current DocEntry cancels the
                    // action and shows a status bar error.
                    if (eventForm.TypeEx == FormType && pVal.BeforeAction && BudgetDistributionMethodController.GetNumberOfUsagesForEntry(eventForm.DBDatasources[DbDatasource.BudgetDistribution].GetValueAsInteger(Field.DocEntry)) != 0)
                    {
                        Notification.StatusbarError(Translation.ThisEntryCannotBeRemovedSinceItIsInUse);
                        pVal.BubbleEvent = false;
                    }
                    break;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Opens the form.
        /// </summary>
        private static void OpenForm()
        {
            B1Form form = DesignForm();
            using (form.Freeze())
            {
                // Method and the month total are disabled in all modes, then Method is re-enabled
                // for Find mode only. The set-as-default button is likewise disabled everywhere
                // except OK mode.
                form.MassSetEnabledStatus(BoAutoFormMode.afm_All, false, EditText.Method);
                form.MassSetEnabledStatus(BoAutoFormMode.afm_All, false, EditText.MonthTotal);
                form.MassSetEnabledStatus(BoAutoFormMode.afm_Find, true, EditText.Method);
                form.MassSetEnabledStatus(BoAutoFormMode.afm_All, false, Button.SetAsDefault);
                form.MassSetEnabledStatus(BoAutoFormMode.afm_Ok, true, Button.SetAsDefault);

                form.SetNextAutoNumber(EditText.Name);
                FormatGrid(form);
                ResetDataTable(form);
            }
        }

        private static void FormatGrid(B1Form f)
        {
            B1Grid grid = f.Grids[Grid.Months];

            // The first SetInfo argument is false for the Month column and true for Factor, the
            // column whose validate event triggers re-summing.
            grid.Columns[DataTable.Months.Columns.Month].SetInfo(false, 100, SboTranslation.Month);

            var col = grid.Columns[DataTable.Months.Columns.Factor];
            col.SetInfo(true, 100, Translation.Factor);
            col.RightJustified = true;
            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Rebuilds exactly twelve rows: Month i and Factor 0 in row i - 1. It then recomputes the
        /// total, so the month total shows 0.
        /// </summary>
        private static void ResetDataTable(B1Form eventForm)
        {
            using (eventForm.Freeze())
            {
                B1DataTable dataTable = eventForm.DataTables[DataTable.Months.Uid];
                dataTable.Rows.Clear();
                dataTable.Rows.Add(12);
                for (int i = 1; i <= 12; i++)
                {
                    dataTable.SetValue(DataTable.Months.Columns.Month, i - 1, i);
                    dataTable.SetValue(DataTable.Months.Columns.Factor, i - 1, 0);
                }
            }

            UpdateMonthTotal(eventForm);
        }

        private static B1Form DesignForm()
        {
            // A cached XML definition is reused when present; the build below runs only when none
            // exists and ends by saving it.
            B1Form form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(Translation.BudgetDistribution, FormType, BoFormBorderStyle.fbs_Fixed, 330, 350, LogFormType, true);

                // The month total lives in a user data source, so it is shown but never stored
                // with the record.
                form.UserDatasources.Add(UserDataSource.MonthTotal, BoDataType.dt_QUANTITY);

                B1DataTable dataTable = form.DataTables.Add(DataTable.Months.Uid);
                // Month holds integers 1 to 12, and Factor holds decimals that are summed and
                // written to the month fields.
                dataTable.Columns.Add(DataTable.Months.Columns.Month, BoFieldsType.ft_Integer, 254);
                dataTable.Columns.Add(DataTable.Months.Columns.Factor, BoFieldsType.ft_Float, 254);

                B1Grid months = form.Grids.Add(Grid.Months, dataTable, 300, 220, BoMatrixSelect.ms_None);
                B1StaticText method = form.StaticTexts.Add(Statictext.Method, Translation.Method);
                B1StaticText name = form.StaticTexts.Add(Statictext.Name, SboTranslation.Name);
                B1StaticText total = form.StaticTexts.Add(Statictext.Total, Translation.Total);
                B1EditText methodEdit = form.EditTexts.Add(EditText.Method, Translation.Method, DbDatasource.BudgetDistribution, Field.DocNum);
                B1EditText nameEdit = form.EditTexts.Add(EditText.Name, SboTranslation.Name, DbDatasource.BudgetDistribution, Field.Name);
                B1EditText totalEdit = form.EditTexts.Add(EditText.Total, Translation.Total, DbDatasource.BudgetDistribution, Field.Total);
                B1EditText monthTotal = form.EditTexts.Add(EditText.MonthTotal, string.Empty, UserDataSource.MonthTotal, 150);
                monthTotal.RightJustified = true;

                form.Buttons.AddBottomRight(Button.SetAsDefault, SboTranslation.SetAsDefault, 100);

                method.Move(5, 5);
                form.PlaceItems(2, false, method, methodEdit, name, nameEdit, total, totalEdit);
                months.PlaceBelow(methodEdit, 10);
                monthTotal.PlaceBelow(months);
                monthTotal.Move(132, 0);

                // Browsing follows the Method edit text, which is bound to DocNum.
                form.BrowseBy = EditText.Method;

                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        #endregion

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);

            // Help for this form opens the BudgetDistribution topic.
            e.TopicId = "BudgetDistribution";
        }


    }
}
