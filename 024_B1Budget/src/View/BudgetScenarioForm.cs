/*
 * Drives an SAP Business One form that shows the entries of one budget as an editable grid. Each
 * row has a data key, a debit, credit or signed total amount, a distribution method, and hidden
 * month columns for each side. OpenForm builds or loads the layout and stores the budget code,
 * type and filters in user data sources. ShowData then fills the grid from the SQL returned by
 * BudgetEntryController. Edits to an amount or method normalise that row, spread it over twelve
 * months and recompute the footer totals, while saving sorts the rows into add, update and delete
 * lists and writes them in one transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1Budget.Control;
using B1Budget.LRF;
using B1Budget.Model;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.DI;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Budget = B1Budget.Model.Budget;

namespace B1Budget.View
{
    /// <summary>
    /// All working methods are static and take the form as a parameter; per-form state lives in the
    /// form's user data sources and its single data table, not in fields of this class.
    /// </summary>
    public class BudgetScenarioForm : ModuleFormAdapter
    {
        #region constructor

        /// <summary>
        /// Form type used as the adapter's defined form type and as the key for loading and saving
        /// the XML layout in DesignForm.
        /// </summary>
        public const string FormType = "BOY_90_BS";

        public BudgetScenarioForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        #endregion

        #region events

        /// <summary>
        /// Dispatches one item event. The branches are tested in order, and the first match handles
        /// the event and returns, so at most one handler runs per event. Only events whose
        /// FormTypeEx equals FormType reach the branches.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Runs for every event passed to this method, before the form type test below.
            pVal.DisableGridColumnSelect(FormType, Grid.Data, "RowsHeader");

            if (pVal.FormTypeEx == FormType)
            {
                #region show/hide detailed months

                // Toggling the checkbox reloads the grid. In update mode the user is first asked
                // whether to save, and a yes clicks button 1 to start the save. If the user
                // declines, ShowData still runs, and the reload replaces the unsaved grid values.
                if (pVal.IsItemPressed(CheckBox.DisplayDataWithNoBudget))
                {
                    if (eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
                    {
                        if (Notification.Prompt(Translation.UpdateBeforeSwitch))
                        {
                            eventForm.Buttons["1"].Click();
                        }
                    }

                    ShowData(eventForm);
                    return;
                }

                #endregion

                #region grid debit/credit validation

                // ItemChanged limits the work to cells whose value actually changed, so leaving an
                // unchanged cell does not reset the row's total, include flag or months.
                if (pVal.IsValidate(Grid.Data, DataTable.Data.Columns.Debit)
                    && pVal.ItemChanged)
                {
                    ValidateDebitCredit(
                        DebitCredit.Debit,
                        eventForm,
                        pVal.Row);
                    return;
                }

                if (pVal.IsValidate(Grid.Data, DataTable.Data.Columns.Credit)
                    && pVal.ItemChanged)
                {
                    ValidateDebitCredit(
                        DebitCredit.Credit,
                        eventForm,
                        pVal.Row);
                    return;
                }

                // Editing Total instead rewrites Debit or Credit from the total's sign; see
                // ValidateTotal.
                if (pVal.IsValidate(Grid.Data, DataTable.Data.Columns.Total)
                    && pVal.ItemChanged)
                {
                    ValidateTotal(eventForm, pVal.Row);
                    return;
                }

                #endregion

                #region distribution method

                // Choosing a method in the combo column re-spreads the row's current debit or
                // credit over the months with the newly chosen method.
                if (pVal.IsComboSelect(Grid.Data)
                    && pVal.ColUID == DataTable.Data.Columns.DistributionMethod)
                {
                    DistributeValueToMonths(eventForm, pVal.Row);
                    return;
                }

                #endregion

                #region update budget

                // Handled in the before-action phase of button 1 while in update mode, so the
                // entries are written before the button's own processing. An exception from Update
                // propagates out of this handler.
                if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.BeforeAction))
                {
                    Update(eventForm);
                    return;
                }

                #endregion

                #region row header double click

                // After-action double-click on the row header column of the data grid. Row -1 is
                // excluded, since it is not a data row.
                if (pVal.EventType == BoEventTypes.et_DOUBLE_CLICK && !pVal.BeforeAction &&
                    pVal.ItemUID == Grid.Data && pVal.ColUID == "RowsHeader" && pVal.Row != -1)
                {
                    ShowDetails(pVal, eventForm);
                    return;
                }

                #endregion

                #region child form

                //focus child form if active when this form is clicked
                if (pVal.EventType == BoEventTypes.et_CLICK && pVal.BeforeAction)
                {
                    // While a child form id is stored, clicks on this form are cancelled before
                    // they act; see FocusChildFormIfActive.
                    FocusChildFormIfActive(pVal, eventForm);
                    return;
                }

                //reset child form uid on parent form when closing
                if (pVal.EventType == BoEventTypes.et_FORM_CLOSE && pVal.BeforeAction)
                {
                    ResetChildFormUidOnParentForm(eventForm);
                    return;
                }

                #endregion
            }
        }

        /// <summary>
        /// Clears the parent form's BOY_22 value, which OpenForm set to this form's UniqueID. It
        /// does this only if the parent is still open, so GetForm is never called for a closed
        /// parent.
        /// </summary>
        private static void ResetChildFormUidOnParentForm(B1Form eventForm)
        {
            string parentFormUid = eventForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString;

            if (B1Form.IsFormOpen(parentFormUid, false))
            {
                B1Form parentForm = B1Form.GetForm(parentFormUid);
                parentForm.UserDatasources["BOY_22"].ValueAsString = string.Empty;
            }
        }

        /// <summary>
        /// When ChildFormUid holds a form id, the click on this form is cancelled through
        /// BubbleEvent, and the child form is centred and made visible instead. An empty value lets
        /// the click through unchanged.
        /// </summary>
        private static void FocusChildFormIfActive(B1ItemEvent pVal, B1Form eventForm)
        {
            string childFormUid = eventForm.UserDatasources[Userdatasource.ChildFormUid].ValueAsString;
            if (childFormUid != string.Empty)
            {
                pVal.BubbleEvent = false;

                B1Form childForm = B1Form.GetForm(childFormUid);
                childForm.Centrer();
                childForm.Visible = true;
            }
        }

        /// <summary>
        /// Opens the details form for one grid row. pVal.Row is a grid row, which differs from the
        /// data table row once the grid is sorted, so it is mapped with GetDataTableRowIndex first.
        /// That data index is what gets passed on. Rows whose Include flag is not Y only produce a
        /// status bar error.
        /// </summary>
        private static void ShowDetails(B1ItemEvent pVal, B1Form eventForm)
        {
            var grid = eventForm.Grids[Grid.Data];
            var dataTable = eventForm.DataTables[DataTable.Data.Uid];
            int row = grid.GetDataTableRowIndex(pVal.Row);

            if (dataTable.GetValueAsString(DataTable.Data.Columns.Include, row) == "Y")
            {
                int salesEmployee = eventForm.UserDatasources[Userdatasource.SalesEmployee].ValueAsInteger;
                string project = eventForm.UserDatasources[Userdatasource.Project].ValueAsString;
                string profitCenter = eventForm.UserDatasources[Userdatasource.ProfitCenter].ValueAsString;

                // The entry is built from the live data table values, unsaved edits included,
                // together with the filter values stored on the form.
                BudgetEntry budgetEntry = GetBudgetEntry(row, dataTable, salesEmployee, project, profitCenter);
                BudgetScenarioDetailsForm.OpenForm(
                    (BudgetType)eventForm.UserDatasources[Userdatasource.DataType].ValueAsInteger,
                    budgetEntry,
                    eventForm,
                    row);
            }
            else
            {
                Notification.StatusbarError(Translation.ALineNeedToBeIncludedInOrderToDisplayDetails);
            }
        }

        /// <summary>
        /// Saves every grid row. A row with a DataKey is classed by whether it already has a Code
        /// and whether Include is Y. No Code and included goes to add, Code and included goes to
        /// update, and Code and not included goes to delete. No Code and not included is skipped;
        /// for example, a new row the user never ticked is never written.
        /// </summary>
        private static void Update(B1Form eventForm)
        {
            var itemsMarkedForDeletion = new List<BudgetEntry>();
            var itemsToAdd = new List<BudgetEntry>();
            var itemsToUpdate = new List<BudgetEntry>();

            #region get data

            int salesEmployee = eventForm.UserDatasources[Userdatasource.SalesEmployee].ValueAsInteger;
            string project = eventForm.UserDatasources[Userdatasource.Project].ValueAsString;
            string profitCenter = eventForm.UserDatasources[Userdatasource.ProfitCenter].ValueAsString;
            B1DataTable dataTable = eventForm.DataTables[DataTable.Data.Uid];

            Notification.StatusbarWarning(Translation.GettingDataForSave);
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                bool include = dataTable.GetValueAsString(DataTable.Data.Columns.Include, i) == "Y";

                BudgetEntry budgetEntry = GetBudgetEntry(i, dataTable, salesEmployee, project, profitCenter);

                // Rows without a data key are skipped whatever their Include flag, so they are
                // neither added, updated nor deleted.
                if (string.IsNullOrEmpty(budgetEntry.DataKey))
                {
                    //invalid item
                    continue;
                }

                // The outer test drops only the no Code and not included case. The three inner
                // branches cover the remaining combinations, so every other row lands in exactly
                // one list.
                if ( ! (string.IsNullOrEmpty(budgetEntry.Code) && ! include))
                {
                    if (string.IsNullOrEmpty(budgetEntry.Code) && include)
                    {
                        itemsToAdd.Add(budgetEntry);
                    }
                    else if ( ! string.IsNullOrEmpty(budgetEntry.Code) && include)
                    {
                        itemsToUpdate.Add(budgetEntry);
                    }
                    else if ( ! string.IsNullOrEmpty(budgetEntry.Code) && ! include)
                    {
                        itemsMarkedForDeletion.Add(budgetEntry);
                    }
                }
            }
            #endregion

            #region actual update

            // Deletes, updates and adds run inside one transaction, in that order. ShowData runs
            // only after the commit, so the grid is then reloaded from the stored data. On any
            // exception the transaction is rolled back and the exception rethrown, and the grid
            // keeps the user's edits.
            Transactions.Start();
            try
            {
                Notification.StatusbarWarning(Translation.RemovingEntriesMarkedForDeletion);
                BudgetEntryController.DeleteEntriesForBudget(itemsMarkedForDeletion);

                Notification.StatusbarWarning(Translation.UpdatingExistingEntries);
                BudgetEntryController.UpdateEntriesForBudget(itemsToUpdate);

                Notification.StatusbarWarning(Translation.AddingNewEntries);
                BudgetEntryController.AddEntriesForBudget(itemsToAdd);

                Transactions.EndAndCommit();
                ShowData(eventForm);
            }
            catch (Exception)
            {
                Transactions.EndAndRollback();
                throw;
            }
            #endregion
        }

        /// <summary>
        /// Reads one row, addressed by data table index rather than grid row, into a BudgetEntry.
        /// Month columns are found through the format strings; for example, j = 3 with
        /// MonthFormatStringDebit gives MONTH3_DEBIT. The months are stored in a dictionary keyed 1
        /// to 12. Sales employee, project and profit centre come from the caller, not from the row.
        /// </summary>
        private static BudgetEntry GetBudgetEntry(int index, B1DataTable dataTable, int salesEmployee, string project, string profitCenter)
        {
            var code = dataTable.GetValueAsString(DataTable.Data.Columns.Code, index);
            var dataKey = dataTable.GetValueAsString(DataTable.Data.Columns.DataKey, index);
            var budgetFk = dataTable.GetValueAsString(DataTable.Data.Columns.BudgetFk, index);
            var dataName = dataTable.GetValueAsString(DataTable.Data.Columns.DataName, index);
            var comments = dataTable.GetValueAsString(DataTable.Data.Columns.Comments, index);
            var credit = dataTable.GetValueAsDecimal(DataTable.Data.Columns.Credit, index);
            var debit = dataTable.GetValueAsDecimal(DataTable.Data.Columns.Debit, index);
            var distributionMethod = dataTable.GetValueAsInteger(DataTable.Data.Columns.DistributionMethod, index);

            var months = new Dictionary<int, BudgetEntryMonth>();
            for (int j = 1; j <= 12; ++j)
            {
                string month = dataTable.GetValueAsString(string.Format(DataTable.Data.Columns.MonthFormatStringCode, j), index);
                decimal monthDebit = dataTable.GetValueAsDecimal(string.Format(DataTable.Data.Columns.MonthFormatStringDebit, j), index);
                decimal monthCredit = dataTable.GetValueAsDecimal(string.Format(DataTable.Data.Columns.MonthFormatStringCredit, j), index);
                string monthComments = dataTable.GetValueAsString(string.Format(DataTable.Data.Columns.MonthFormatStringComments, j), index);

                months.Add(j, new BudgetEntryMonth(month, monthDebit, monthCredit, monthComments));
            }

            return new BudgetEntry(code, budgetFk, dataKey, dataName, debit, credit, distributionMethod, salesEmployee, project, profitCenter, comments, months);
        }

        #region debit credit and total

        /// <summary>
        /// Normalises a row after its Debit or Credit cell changed; Total counts credit as positive
        /// and debit as negative. A debit of 100 clears Credit, sets Total to -100 and sets Include
        /// to Y, while a credit of 50 sets Total to 50. A zero entry sets Total to 0 and Include to
        /// N without touching the opposite column. The month split and footer totals are then
        /// recomputed.
        /// </summary>
        private static void ValidateDebitCredit(DebitCredit sourceType, B1Form eventForm, int row)
        {
            #region define debit and credit
            string sourceUid;
            string oppositeUid;
            int sign;
            switch (sourceType)
            {
                case DebitCredit.Debit:
                    sourceUid = DataTable.Data.Columns.Debit;
                    oppositeUid = DataTable.Data.Columns.Credit;
                    sign = -1;
                    break;
                case DebitCredit.Credit:
                    sourceUid = DataTable.Data.Columns.Credit;
                    oppositeUid = DataTable.Data.Columns.Debit;
                    sign = +1;
                    break;
                default:
                    // Only Debit and Credit are handled, and any other value is rejected before
                    // the form is frozen.
                    throw new ArgumentOutOfRangeException("sourceType");
            }
            #endregion

            // The form stays frozen across the cell edits, the month redistribution and the totals
            // update; DistributeValueToMonths freezes again inside this block.
            using (eventForm.Freeze())
            {
                int dataIndex = eventForm.Grids[Grid.Data].GetDataTableRowIndex(row);
                var dataTable = eventForm.DataTables[DataTable.Data.Uid];

                decimal value = dataTable.GetValueAsDecimal(sourceUid, dataIndex);

                // Zeroing the opposite column keeps at most one of Debit and Credit non-zero.
                // DistributeValueToMonths throws when both are set.
                if (value != 0)
                {
                    dataTable.SetValue(oppositeUid, dataIndex, 0);
                    dataTable.SetValue(DataTable.Data.Columns.Total, dataIndex, value * sign);
                    dataTable.SetValue(DataTable.Data.Columns.Include, dataIndex, "Y");
                }
                else
                {
                    dataTable.SetValue(DataTable.Data.Columns.Include, dataIndex, "N");
                    dataTable.SetValue(DataTable.Data.Columns.Total, dataIndex, 0);
                }

                // row is still the grid row here, and DistributeValueToMonths maps it to the data
                // index itself.
                DistributeValueToMonths(eventForm, row);
                UpdateTotals(eventForm);
            }
        }

        /// <summary>
        /// Inverse of ValidateDebitCredit for the Total column: a positive total becomes a credit,
        /// and a negative one becomes a debit of its absolute value. For example, -250 gives Debit
        /// 250 and Credit 0, and 80 gives Credit 80 and Debit 0. Zero clears both sides and sets
        /// Include to N.
        /// </summary>
        private static void ValidateTotal(B1Form eventForm, int row)
        {
            using (eventForm.Freeze())
            {
                int dataIndex = eventForm.Grids[Grid.Data].GetDataTableRowIndex(row);

                var dataTable = eventForm.DataTables[DataTable.Data.Uid];
                decimal total = dataTable.GetValueAsDecimal(DataTable.Data.Columns.Total, dataIndex);

                if (total != 0)
                {
                    // Both sides are cleared before one is written, so a change of sign does not
                    // leave the previous side set.
                    dataTable.SetValue(DataTable.Data.Columns.Credit, dataIndex, 0);
                    dataTable.SetValue(DataTable.Data.Columns.Debit, dataIndex, 0);

                    dataTable.SetValue(total > 0 ? DataTable.Data.Columns.Credit : DataTable.Data.Columns.Debit, dataIndex, Math.Abs(total));
                    dataTable.SetValue(DataTable.Data.Columns.Include, dataIndex, "Y");
                }
                else
                {
                    dataTable.SetValue(DataTable.Data.Columns.Include, dataIndex, "N");
                    dataTable.SetValue(DataTable.Data.Columns.Credit, dataIndex, 0);
                    dataTable.SetValue(DataTable.Data.Columns.Debit, dataIndex, 0);
                }

                DistributeValueToMonths(eventForm, row);
                UpdateTotals(eventForm);
            }
        }
        #endregion

        #region dmethod

        /// <summary>
        /// Spreads the row's amount over the twelve month columns. The side is Credit if Credit is
        /// non-zero, Debit if Debit is non-zero, and none when both are zero. With a side, method
        /// key -1 builds a manual split from the row's months, and any other key is looked up
        /// through the controller. With no side, the empty method is used, and SetAllMonths then
        /// writes both month sides.
        /// </summary>
        private static void DistributeValueToMonths(B1Form eventForm, int row)
        {
            using (eventForm.Freeze())
            {
                int dataIndex = eventForm.Grids[Grid.Data].GetDataTableRowIndex(row);

                var dataTable = eventForm.DataTables[DataTable.Data.Uid];
                var debit = dataTable.GetValueAsDecimal(DataTable.Data.Columns.Debit, dataIndex);
                var credit = dataTable.GetValueAsDecimal(DataTable.Data.Columns.Credit, dataIndex);

                #region validate
                // The validators above leave at most one side non-zero before calling here; the
                // combo selection path relies on the row already keeping that rule.
                if (credit != 0 && debit != 0)
                {
                    //error situation
                    throw new ApplicationException("Values in both debit and credit. This is not allowed");
                }
                #endregion

                DebitCredit? debitCredit;
                decimal value;
                // Both zero gives no side and a value of 0, which leads SetAllMonths to write zero
                // into every month cell.
                if (credit == 0 && debit == 0)
                {
                    debitCredit = null;
                    value = (decimal)0.0;
                }
                else if (credit != 0)
                {
                    debitCredit = DebitCredit.Credit;
                    value = credit;
                }
                else if (debit != 0)
                {
                    debitCredit = DebitCredit.Debit;
                    value = debit;
                }
                else
                {
                    throw new ApplicationException("Unexpected error getting debit or credit");
                }

                int distributionMethodKey = dataTable.GetValueAsInteger(DataTable.Data.Columns.DistributionMethod, dataIndex);
                BudgetDistributionMethod distributionMethod;

                if (debitCredit != null)
                {
                    // A key of -1 selects the manual split, which rescales the month values
                    // already on the row.
                    if (distributionMethodKey == -1)
                        distributionMethod = GetManualDistributionMethod(dataIndex, dataTable, debitCredit, value);
                    else
                        distributionMethod = BudgetDistributionMethodController.GetBudgetDistributionFromKey(distributionMethodKey);
                }
                else
                {
                    distributionMethod = BudgetDistributionMethodController.GetEmptyDistributionMethod();
                }

                // If the lookup yields no method, an exception is raised before any month cell is
                // written.
                if (distributionMethod == null)
                {
                    throw new ApplicationException("Distribution Method Not Found");
                }

                SetAllMonths(distributionMethod, value, debitCredit, dataTable, dataIndex);
            }
        }

        /// <summary>
        /// Builds a manual method from the month values already on the active side, rescaled so
        /// they add up to value. For example, months 10 and 30 with the rest zero give a total of
        /// 40; with value 200 the fraction is 5, and the months become 50 and 150, written back to
        /// the row. When the months sum to zero they stay zero and nothing is written back. The
        /// result carries -1, the Manual caption, value and the months.
        /// </summary>
        private static BudgetDistributionMethod GetManualDistributionMethod(int index, B1DataTable dt, DebitCredit? debitCredit, decimal value)
        {
            #region
            if (debitCredit == null)
            {
                throw new ArgumentNullException("debitCredit");
            }
            #endregion

            // Only the month columns of the active side are read and rescaled; SetAllMonths writes
            // a zero array to the other side afterwards.
            string fieldTemplate = debitCredit == DebitCredit.Credit
                                       ? DataTable.Data.Columns.MonthFormatStringCredit
                                       : DataTable.Data.Columns.MonthFormatStringDebit;

            decimal total = 0;
            decimal[] months = new decimal[12];

            //first get value and total
            for (int i = 0; i < 12; i++)
            {
                months[i] = dt.GetValueAsDecimal(string.Format(fieldTemplate, i + 1), index);
                total += months[i];
            }

            //Then update values to correct fraction
            if (total != 0)
            {
                // The zero check above keeps this from dividing by zero when every month on the
                // side is empty.
                decimal fraction = value / total;

                for (int i = 0; i < 12; i++)
                {
                    months[i] = months[i] * fraction;
                    // These rescaled values are written now, and SetAllMonths later overwrites
                    // them with GetMonthDistribution's result for the returned method.
                    dt.SetValue(string.Format(fieldTemplate, i + 1), index, months[i]);
                }
            }

            return new BudgetDistributionMethod
                (
                -1,
                Translation.Manual,
                value,
                months);
        }

        /// <summary>
        /// Writes all twelve debit and all twelve credit month cells of one row. The active side
        /// gets GetMonthDistribution's result and the other side a fresh zero array. With no side,
        /// both names refer to the same zero array, so every month cell is set to 0.
        /// </summary>
        private static void SetAllMonths(BudgetDistributionMethod distributionMethod, decimal value, DebitCredit? debitCredit, B1DataTable dt, int index)
        {
            decimal[] debitMonths = new decimal[12];
            decimal[] creditMonths = debitMonths;

            if (debitCredit != null)
            {
                switch (debitCredit.Value)
                {
                    case DebitCredit.Debit:
                        debitMonths = BudgetDistributionMethodController.GetMonthDistribution(distributionMethod, value);
                        creditMonths = new decimal[12];
                        break;

                    case DebitCredit.Credit:
                        debitMonths = new decimal[12];
                        creditMonths = BudgetDistributionMethodController.GetMonthDistribution(distributionMethod, value);
                        break;

                    default:
                        throw new ArgumentOutOfRangeException("debitCredit");
                }
            }

            // Month columns are numbered 1 to 12 while the arrays are zero-based, hence i - 1.
            for (int i = 1; i <= 12; i++)
            {
                dt.SetValue(string.Format(DataTable.Data.Columns.MonthFormatStringDebit, i), index, debitMonths[i - 1]);
                dt.SetValue(string.Format(DataTable.Data.Columns.MonthFormatStringCredit, i), index, creditMonths[i - 1]);
            }
        }
        #endregion

        #endregion

        #region show from parent form and details

        /// <summary>
        /// Opens a scenario form for a budget from a parent form. The layout comes from DesignForm,
        /// and this form's UniqueID is stored in the parent's BOY_22 data source. The parent's
        /// UniqueID goes into ParentFormUid, the pair ResetChildFormUidOnParentForm uses on close.
        /// Budget code, type and filters go into user data sources because ShowData, Update and
        /// ShowDetails read them from there on later events.
        /// </summary>
        public static void OpenForm(Budget budget, B1Form parentForm, int salesEmployee, string project, string profitCenter, string optionsDisplayString)
        {
            B1Form f = DesignForm();
            parentForm.UserDatasources["BOY_22"].ValueAsString = f.UniqueID;

            using (f.Freeze())
            {
                #region title
                string budgetTypeDisplay;
                // Chooses the type caption for the title and which footer is shown. Only GlAccount
                // shows the debit and credit totals; every other listed type shows the single
                // Total. An unlisted type throws before any data is loaded.
                switch (budget.BudgetType)
                {
                    case BudgetType.BusinessPartnerGroup:
                        budgetTypeDisplay = SboTranslation.BusinessPartnerGroup;
                        ShowHideGrandTotals(f, false, true);
                        break;
                    case BudgetType.BusinessPartner:
                        budgetTypeDisplay = SboTranslation.BusinessPartner;
                        ShowHideGrandTotals(f, false, true);
                        break;
                    case BudgetType.ItemGroup:
                        budgetTypeDisplay = SboTranslation.ItemGroup;
                        ShowHideGrandTotals(f, false, true);
                        break;
                    case BudgetType.Item:
                        budgetTypeDisplay = SboTranslation.Item;
                        ShowHideGrandTotals(f, false, true);
                        break;
                    case BudgetType.GlAccount:
                        budgetTypeDisplay = SboTranslation.GlAccount;
                        ShowHideGrandTotals(f, true, false);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("budget");
                }

                // For example, a budget named Sales of type Item gets the title "Sales - Item - "
                // followed by its year.
                string title = string.Format("{0} - {1} - {2}", budget.Name, budgetTypeDisplay, budget.Year);
                f.Title = title;
                #endregion

                f.StaticTexts[StaticText.OptionsDisplayString].Caption = optionsDisplayString;

                f.UserDatasources[Userdatasource.BudgetCode].ValueAsString = budget.Code;
                f.UserDatasources[Userdatasource.DataType].ValueAsInteger = (int)budget.BudgetType;
                f.UserDatasources[Userdatasource.ParentFormUid].ValueAsString = parentForm.UniqueID;

                #region filters
                f.UserDatasources[Userdatasource.SalesEmployee].ValueAsInteger = salesEmployee;
                f.UserDatasources[Userdatasource.Project].ValueAsString = project;
                f.UserDatasources[Userdatasource.ProfitCenter].ValueAsString = profitCenter;
                #endregion

                // ShowData reads the budget code and filters set above, so it has to run after
                // them.
                ShowData(f);
                SetDisplayDataWithNoBudgetCaption(f, budget.BudgetType);
            }
        }

        /// <summary>
        /// DesignForm places the debit total and the single total at the same spot, so callers pass
        /// complementary flags to show only one set.
        /// </summary>
        private static void ShowHideGrandTotals(B1Form f, bool showDebitCreditTotal, bool showTotal)
        {
            f.StaticTexts[StaticText.TotalDebit].Visible = showDebitCreditTotal;
            f.StaticTexts[StaticText.TotalCredit].Visible = showDebitCreditTotal;
            f.EditTexts[EditText.TotalDebit].Visible = showDebitCreditTotal;
            f.EditTexts[EditText.TotalCredit].Visible = showDebitCreditTotal;
            f.StaticTexts[StaticText.Total].Visible = showTotal;
            f.EditTexts[EditText.Total].Visible = showTotal;
        }

        /// <summary>
        /// Fills the format placeholder of the checkbox caption with the plural type name; the
        /// GlAccount case uses the singular caption.
        /// </summary>
        private static void SetDisplayDataWithNoBudgetCaption(B1Form f, BudgetType dataType)
        {
            var cbDisplayDataWithNoBudget = f.CheckBoxes[CheckBox.DisplayDataWithNoBudget];
            switch (dataType)
            {
                case BudgetType.BusinessPartnerGroup:
                    cbDisplayDataWithNoBudget.Caption = string.Format(Translation.DisplayDataWithNoBudget,
                                                                      SboTranslation.BusinessPartnerGroups);
                    break;
                case BudgetType.BusinessPartner:
                    cbDisplayDataWithNoBudget.Caption = string.Format(Translation.DisplayDataWithNoBudget,
                                                                      SboTranslation.BusinessPartners);
                    break;
                case BudgetType.ItemGroup:
                    cbDisplayDataWithNoBudget.Caption = string.Format(Translation.DisplayDataWithNoBudget,
                                                                      SboTranslation.ItemGroups);
                    break;
                case BudgetType.Item:
                    cbDisplayDataWithNoBudget.Caption = string.Format(Translation.DisplayDataWithNoBudget,
                                                                      SboTranslation.Items);
                    break;
                case BudgetType.GlAccount:
                    cbDisplayDataWithNoBudget.Caption = string.Format(Translation.DisplayDataWithNoBudget,
                                                                      SboTranslation.GlAccount);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("dataType");
            }
        }

        #region show data

        /// <summary>
        /// Reloads the grid from the database, replacing any unsaved edits in the data table. The
        /// budget is fetched by the stored code, and the checkbox's data source decides the
        /// showAllData flag. The result is then formatted for the budget's type, and the footer
        /// totals are recomputed.
        /// </summary>
        private static void ShowData(B1Form eventForm)
        {
            Notification.StatusbarWarning(Translation.GettingData, (BoMessageTime)50);

            using (eventForm.Freeze())
            {
                #region get filters

                Budget budget = BudgetController.GetBudgetByCode(eventForm.UserDatasources[Userdatasource.BudgetCode].ValueAsString);
                // The checkbox stores Y when ticked; any other value passes false to
                // GetBudgetEntrySql.
                bool showAllData = eventForm.UserDatasources[Userdatasource.DisplayDataWithNoBudget].ValueAsString == "Y";

                int salesEmployee = eventForm.UserDatasources[Userdatasource.SalesEmployee].ValueAsInteger;
                string project = eventForm.UserDatasources[Userdatasource.Project].ValueAsString;
                string profitCenter = eventForm.UserDatasources[Userdatasource.ProfitCenter].ValueAsString;
                #endregion

                string sql = BudgetEntryController.GetBudgetEntrySql(
                    budget,
                    salesEmployee,
                    project,
                    profitCenter,
                    showAllData);

                eventForm.DataTables[DataTable.Data.Uid].ExecuteQuery(sql);
                FormatGrid(eventForm, budget.BudgetType);
                UpdateTotals(eventForm);
                Notification.StatusbarClear();
            }
        }

        /// <summary>
        /// Sets captions, visibility, editability and sorting on the columns returned by the query;
        /// ShowData calls it after every ExecuteQuery.
        /// </summary>
        private static void FormatGrid(B1Form eventForm, BudgetType dataType)
        {
            B1Grid grid = eventForm.Grids[Grid.Data];

            grid.Columns[DataTable.Data.Columns.Code].Visible = false;
            grid.Columns[DataTable.Data.Columns.BudgetFk].Visible = false;

            #region Include
            var include = grid.CheckBoxColumns[DataTable.Data.Columns.Include];
            include.TitleObject.Sortable = true;
            include.TitleObject.Caption = SboTranslation.Include;
            #endregion

            #region Comments
            var comments = grid.Columns[DataTable.Data.Columns.Comments];
            comments.TitleObject.Sortable = true;
            comments.TitleObject.Caption = SboTranslation.Comments;
            #endregion
            
            #region Data
            var dataName = grid.Columns[DataTable.Data.Columns.DataName];
            dataName.TitleObject.Caption = SboTranslation.Name;
            dataName.Editable = false;
            dataName.TitleObject.Sortable = true;
            #endregion
            
            #region Debit
            var debit = grid.Columns[DataTable.Data.Columns.Debit];
            debit.TitleObject.Caption = Translation.Debit;
            debit.RightJustified = true;
            debit.TitleObject.Sortable = true;
            #endregion

            #region Credit
            var credit = grid.Columns[DataTable.Data.Columns.Credit];
            credit.TitleObject.Caption = Translation.Credit;
            credit.RightJustified = true;
            credit.TitleObject.Sortable = true;
            #endregion

            #region Total
            var total = grid.Columns[DataTable.Data.Columns.Total];
            total.TitleObject.Caption = Translation.Total;
            total.RightJustified = true;
            total.TitleObject.Sortable = true;
            #endregion
            
            #region Actuals
            var actual = grid.Columns[DataTable.Data.Columns.Actual];
            actual.TitleObject.Caption = Translation.Actual;
            actual.RightJustified = true;
            actual.Editable = false;
            actual.TitleObject.Sortable = true;
            #endregion

            #region Method
            var method = grid.ComboBoxColumns[DataTable.Data.Columns.DistributionMethod];
            method.ExpandType = BoExpandType.et_DescriptionOnly;
            method.TitleObject.Caption = Translation.Method;
            method.DisplayType = BoComboDisplayType.cdt_Description;
            method.TitleObject.Sortable = true;

            // The combo list is filled only while it is empty, so repeated reloads do not add the
            // methods twice. The Manual entry is appended after the stored methods under
            // ManualDistributionMethodKey.
            if (method.ValidValues.Count == 0)
            {
                var distributionMethods = BudgetDistributionMethodController.GetDistributionMethodsAsValidValues();
                ValidValuesHelper.AddFixedValidValueInTheEnd(new KeyValuePair<string, string>(BudgetDistributionMethodController.ManualDistributionMethodKey.ToString(), Translation.Manual), ref distributionMethods);
                method.SetValidValues(distributionMethods);
            }
            #endregion

            #region specific settings for different datatypes

            var dataKey = grid.EditTextColumns[DataTable.Data.Columns.DataKey];
            string dataKeyCaption = string.Empty;

            dataKey.TitleObject.Sortable = true;
            // Non-GL types work on the signed Total and hide Debit and Credit. GlAccount works on
            // Debit and Credit and hides Total, which matches the footer chosen in OpenForm.
            // BusinessPartner, Item and GlAccount also set a linked object type on the key column.
            switch (dataType)
            {
                case BudgetType.BusinessPartnerGroup:
                    dataKeyCaption = SboTranslation.BusinessPartnerGroup;
                    debit.Visible = false;
                    credit.Visible = false;
                    break;
                case BudgetType.BusinessPartner:
                    dataKeyCaption = SboTranslation.BusinessPartner;
                    dataKey.LinkedObjectType = "2";
                    debit.Visible = false;
                    credit.Visible = false;
                    break;
                case BudgetType.ItemGroup:
                    dataKeyCaption = SboTranslation.ItemGroup;
                    debit.Visible = false;
                    credit.Visible = false;
                    break;
                case BudgetType.Item:
                    dataKeyCaption = SboTranslation.Item;
                    dataKey.LinkedObjectType = "4";
                    debit.Visible = false;
                    credit.Visible = false;
                    break;
                case BudgetType.GlAccount:
                    dataKeyCaption = SboTranslation.GlAccount;
                    dataKey.LinkedObjectType = "1";
                    total.Visible = false;
                    break;
            }

            dataKey.TitleObject.Caption = dataKeyCaption;
            dataKey.Editable = false;
            #endregion

            #region format month datatable columns
            // The month columns stay in the data table because GetBudgetEntry and the distribution
            // methods read and write them; they are only hidden from the grid.
            for (int i = 1; i <= 12; i++)
            {
                grid.Columns[string.Format(DataTable.Data.Columns.MonthFormatStringCode, i)].Visible = false;
                grid.Columns[string.Format(DataTable.Data.Columns.MonthFormatStringComments, i)].Visible = false;
                grid.Columns[string.Format(DataTable.Data.Columns.MonthFormatStringCredit, i)].Visible = false;
                grid.Columns[string.Format(DataTable.Data.Columns.MonthFormatStringDebit, i)].Visible = false;
            }
            #endregion

            // Sorting by data key makes grid rows differ from data table rows, which is why the
            // handlers map pVal.Row through GetDataTableRowIndex.
            dataKey.TitleObject.Sort(BoGridSortType.gst_Ascending);
            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Sums Total, Debit and Credit over every data table row, regardless of Include. The
        /// results go into the user data sources bound to the disabled footer edit texts.
        /// </summary>
        public static void UpdateTotals(B1Form eventForm)
        {
            var t = eventForm.DataTables[DataTable.Data.Uid];

            decimal total = 0;
            decimal totalDebit = 0;
            decimal totalCredit = 0;

            for (int i = 0; i < t.Rows.Count; i++)
            {
                total += t.GetValueAsDecimal(DataTable.Data.Columns.Total, i);
                totalDebit += t.GetValueAsDecimal(DataTable.Data.Columns.Debit, i);
                totalCredit += t.GetValueAsDecimal(DataTable.Data.Columns.Credit, i);
            }

            eventForm.UserDatasources[Userdatasource.Total].ValueAsDecimal = total;
            eventForm.UserDatasources[Userdatasource.TotalDebit].ValueAsDecimal = totalDebit;
            eventForm.UserDatasources[Userdatasource.TotalCredit].ValueAsDecimal = totalCredit;
        }
        #endregion

        #endregion

        #region design

        /// <summary>
        /// Loads the layout stored under FormType. When GetFromXml returns null, the form is built
        /// in code and saved with SaveToXML, so later calls load it instead of rebuilding it.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                #region create form
                form = new B1Form(string.Empty, FormType, BoFormBorderStyle.fbs_Fixed, 790, 600, true);

                #region create datasources
                // The one-character DisplayDataWithNoBudget source holds the checkbox value that
                // ShowData compares with Y. The text lengths bound the budget code, form ids,
                // project and profit centre stored here.
                form.UserDatasources.Add(Userdatasource.DisplayDataWithNoBudget, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasource.DataType, BoDataType.dt_SHORT_NUMBER, 11);
                form.UserDatasources.Add(Userdatasource.BudgetCode, BoDataType.dt_SHORT_TEXT, 50);
                form.UserDatasources.Add(Userdatasource.ChildFormUid, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.Total, BoDataType.dt_QUANTITY);
                form.UserDatasources.Add(Userdatasource.TotalCredit, BoDataType.dt_QUANTITY);
                form.UserDatasources.Add(Userdatasource.TotalDebit, BoDataType.dt_QUANTITY);
                form.UserDatasources.Add(Userdatasource.SalesEmployee, BoDataType.dt_SHORT_NUMBER, 11);
                form.UserDatasources.Add(Userdatasource.Project, BoDataType.dt_SHORT_TEXT, 20);
                form.UserDatasources.Add(Userdatasource.ProfitCenter, BoDataType.dt_SHORT_TEXT, 8);
                #endregion

                #region create datatable
                B1DataTable dt = form.DataTables.Add(DataTable.Data.Uid);
                #endregion

                #region create user interface elements
                var cbDisplayData = form.CheckBoxes.Add(CheckBox.DisplayDataWithNoBudget, string.Empty, Userdatasource.DisplayDataWithNoBudget, width: 280);
                var dataTitle = form.StaticTexts.Add(StaticText.OptionsDisplayString, string.Empty, width: 500);

                var tip = form.StaticTexts.Add(StaticText.Tip, Translation.TipDoubleClickRowHeaderToDefineOnMonthLevel, width: 400);

                // Footer labels and fields start hidden, and OpenForm makes one set visible per
                // budget type. The edit texts are disabled because only UpdateTotals fills them.
                var seTotal = form.StaticTexts.Add(StaticText.Total, Translation.Total, width: 70);
                seTotal.Visible = false;
                var seCreditTotal = form.StaticTexts.Add(StaticText.TotalCredit, Translation.TotalCredit, width: 70);
                seCreditTotal.Visible = false;
                var seDebitTotal = form.StaticTexts.Add(StaticText.TotalDebit, Translation.TotalDebit, width: 70);
                seDebitTotal.Visible = false;

                var edTotal = form.EditTexts.Add(EditText.Total, Translation.Total, Userdatasource.Total, width: 200);
                edTotal.Visible = false;
                edTotal.Enabled = false;
                edTotal.RightJustified = true;
                var edCreditTotal = form.EditTexts.Add(EditText.TotalCredit, Translation.TotalCredit, Userdatasource.TotalCredit, width: 200);
                edCreditTotal.Visible = false;
                edCreditTotal.Enabled = false;
                edCreditTotal.RightJustified = true;
                var edDebitTotal = form.EditTexts.Add(EditText.TotalDebit, Translation.TotalDebit, Userdatasource.TotalDebit, width: 200);
                edDebitTotal.Visible = false;
                edDebitTotal.Enabled = false;
                edDebitTotal.RightJustified = true;

                // Toggling the checkbox does not put the form into update mode, so ticking it
                // alone does not raise the save prompt in EventItem.
                cbDisplayData.AffectsFormMode = false;
                // The grid is bound to the data table created above; all row values are read from
                // and written to that table, not the grid.
                var grid = form.Grids.Add(Grid.Data, dt, width: 740, height: 480, selectionMode: BoMatrixSelect.ms_Auto);
                #endregion

                #region position items
                cbDisplayData.Move(5, 5);
                grid.PlaceBelow(cbDisplayData);
                tip.PlaceAboveEx("1");

                seTotal.PlaceRightTo(tip);
                edTotal.PlaceRightTo(seTotal);

                // The debit total sits at the same spot as the single total, and only one of the
                // two is made visible.
                seDebitTotal.PlaceRightTo(tip);
                edDebitTotal.PlaceRightTo(seDebitTotal);

                seCreditTotal.PlaceBelow(seDebitTotal);
                edCreditTotal.PlaceRightTo(seCreditTotal);

                dataTitle.PlaceRightTo(cbDisplayData);
                #endregion

                form.AddSupportForHebrewLanguage();

                form.SaveToXML();
                #endregion
            }

            return form;
        }
        #endregion

        /// <summary>
        /// Sets the help topic after the base handler runs, so this value is the one left in e.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "BudgetEntry";
        }

        #region uidef

        private struct CheckBox
        {
            public const string DisplayDataWithNoBudget = "BOY_2";
        }

        /// <summary>
        /// Ids of the grid's data table and its columns. Every read and write goes by these names,
        /// so they must match the column aliases of the query from GetBudgetEntrySql.
        /// </summary>
        public struct DataTable
        {
            public struct Data
            {
                public const string Uid = "BOY_3";

                public struct Columns
                {
                    public const string Include = "INCLUDE";
                    public const string DataKey = "U_BOY_DATA_KEY";
                    public const string DataName = "DATA_NAME";
                    public const string DistributionMethod = "U_BOY_DMETHOD";
                    public const string Debit = "U_BOY_DEBIT";
                    public const string Credit = "U_BOY_CREDIT";
                    public const string Total = "U_BOY_TOTAL";
                    public const string Actual = "ACTUAL";
                    public const string Comments = "U_BOY_COMMENTS";

                    public const string Code = "CODE";
                    public const string BudgetFk = "U_BOY_BUDGET_FK";

                    /// <summary>
                    /// Filled with a month number from 1 to 12 through string.Format; for example,
                    /// 12 with MonthFormatStringCredit gives MONTH12_CREDIT.
                    /// </summary>
                    public const string MonthFormatStringCode = "MONTH{0}_CODE";
                    public const string MonthFormatStringDebit = "MONTH{0}_DEBIT";
                    public const string MonthFormatStringCredit = "MONTH{0}_CREDIT";
                    public const string MonthFormatStringComments = "MONTH{0}_COMMENTS";
                }
            }
        }

        private struct EditText
        {
            public const string TotalCredit = "BOY_8";
            public const string TotalDebit = "BOY_9";
            public const string Total = "BOY_10";
        }

        private struct Grid
        {
            public const string Data = "BOY_14";
        }

        private struct StaticText
        {
            public const string Tip = "BOY_4";
            public const string TotalCredit = "BOY_5";
            public const string TotalDebit = "BOY_6";
            public const string Total = "BOY_7";
            public const string OptionsDisplayString = "BOY_28";
        }

        /// <summary>
        /// Ids of the form's user data sources created in DesignForm; between events they hold the
        /// form's budget code, type, filters, totals and the linked form ids.
        /// </summary>
        public struct Userdatasource
        {
            public const string DisplayDataWithNoBudget = "BOY_13";
            public const string DataType = "BOY_18";
            public const string BudgetCode = "BOY_19";
            public const string ChildFormUid = "BOY_20";
            public const string ParentFormUid = "BOY_21";
            public const string TotalCredit = "BOY_22";
            public const string TotalDebit = "BOY_23";
            public const string Total = "BOY_24";
            public const string SalesEmployee = "BOY_25";
            public const string Project = "BOY_26";
            public const string ProfitCenter = "BOY_27";
        }
        #endregion
    }
}
