/*
 * Shows and edits the month-by-month split of one budget entry taken from a row of a parent budget
 * scenario form, then writes the result back to that row. OpenForm loads or builds the layout,
 * records this form's unique ID on the parent, fills the user datasources and fills a 12-row
 * months table in budget start-month order. EventItem then routes validate, press and close events
 * to static handlers. These handlers share state only through the form's user datasources and the
 * months datatable. Every recalculation refreshes the reconciliation fields, and the OK handler
 * checks them before copying totals, monthly credit/debit and remarks to the parent.
 */
using System;
using B1Budget.Control;
using B1Budget.LRF;
using B1Budget.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1Budget.View
{
    /// <summary>
    /// Event adapter for the budget entry details form. All handlers are static and read their
    /// context from the event form, so one instance serves every open copy of the form.
    /// </summary>
    public class BudgetScenarioDetailsForm : ModuleFormAdapter
    {
        /// <summary>
        /// Used both to filter incoming events and as the key under which DesignForm saves and
        /// reloads the form layout XML.
        /// </summary>
        public const string FormType = "BOY_90_BSD";

        /// <summary>
        /// UIDs of the 12-row months datatable and its columns. Row index i corresponds to the i-th
        /// month counted from the budget's start month, not to the calendar month.
        /// </summary>
        struct DataTables
        {
            public struct Months
            {
                public const string Uid = "BOY_90";

                public struct Columns
                {
                    public const string Month = "BOY_90a";
                    public const string Amount = "BOY_90b";
                    public const string Percentage = "BOY_90c";
                    public const string Remarks = "BOY_90d";
                }
            }
        }

        /// <summary>
        /// Form-level values that carry state between separate events. ParentFormUid and ParentRow
        /// locate the row to write back to. ForReconAmount and ForReconPercentage are kept current
        /// by UpdateReconciliation and checked by ValidateData.
        /// </summary>
        struct Userdatasource
        {
            public const string ParentFormUid = "BOY_01";
            public const string Dynamic1 = "BOY_02";
            public const string Dynamic2 = "BOY_03";
            public const string Total = "BOY_04";
            public const string Remarks = "BOY_05";
            public const string BudgetEntryType = "BOY_06";
            public const string DistributionMethod = "BOY_07";
            public const string ForReconAmount = "BOY_08";
            public const string ForReconPercentage = "BOY_09";
            /// <summary>
            /// Holds "Y" once the user has typed a line amount, else "N". On save, "Y" makes the
            /// parent row's distribution method -1, the value CalculateNewAmounts treats as manual.
            /// </summary>
            public const string SetParentManual = "BOY_10";
            public const string ParentRow = "BOY_11";
        }

        struct Grids
        {
            public const string Months = "BOY_60";
        }


        struct EditTexts
        {
            public const string Dynamic1 = "BOY_41";
            public const string Dynamic2 = "BOY_42";
            public const string Total = "BOY_43";
            public const string Remarks = "BOY_44";
            public const string ForReconAmount = "BOY_45";
            public const string ForReconPercentage = "BOY_46";
        }

        struct StaticTexts
        {
            public const string Dynamic1 = "BOY_30";
            public const string Dynamic2 = "BOY_31";
            public const string Total = "BOY_32";
            public const string Remarks = "BOY_33";
            public const string ForReconciliation = "BOY_34";
        }

        struct Buttons
        {
            public const string UpdateDifferences = "BOY_20";
        }

        struct LinkButtons
        {
            public const string Dynamic = "BOY_50";
        }

        /// <summary>
        /// Only records the form type. The form itself is created later by the static OpenForm.
        /// </summary>
        public BudgetScenarioDetailsForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        /// <summary>
        /// Dispatches item events to one handler each. Every branch except the close branch returns
        /// at once, so a single event never triggers two handlers.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // Called before the form-type check, so it runs for every item event that reaches this
            // adapter, whatever the form.
            pVal.DisableGridColumnSelect(FormType, "BOY_60");
            if (pVal.FormTypeEx == FormType)
            {

                // The link button opens the linked record before the platform handles the press.
                if (pVal.EventType == BoEventTypes.et_ITEM_PRESSED &&
                    pVal.ItemUID == LinkButtons.Dynamic &&
                    pVal.BeforeAction)
                {
                    OpenObjectKey(eventForm);
                    return;
                }


                // Changing the total redistributes it over the months before the new value is
                // accepted.
                if (pVal.EventType == BoEventTypes.et_VALIDATE &&
                    pVal.ItemUID == EditTexts.Total &&
                    pVal.BeforeAction)
                {
                    CalculateNewAmounts(eventForm);
                    return;
                }

                // Only the Amount column triggers recalculation. Remarks edits are read straight
                // from the table when saving.
                if (pVal.EventType == BoEventTypes.et_VALIDATE &&
                    pVal.ItemUID == Grids.Months &&
                    pVal.ColUID == DataTables.Months.Columns.Amount &&
                    pVal.BeforeAction)
                {
                    ChangeLineAmount(pVal, eventForm);
                    return;
                }


                if (pVal.IsItemPressed(Buttons.UpdateDifferences, EventState.AfterAction))
                {
                    UpdateDifferences(eventForm);
                    return;
                }

                // "1" is the form's OK button. Write-back happens only in update mode and before
                // the action, so UpdateParentForm can set BubbleEvent to false to keep the form
                // open when validation or the write fails.
                if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE,
                                       EventState.BeforeAction))
                {
                    UpdateParentForm(pVal, eventForm);
                    return;
                }

                // Clears the parent's pointer to this form as the form closes.
                if (pVal.EventType == BoEventTypes.et_FORM_CLOSE && pVal.BeforeAction)
                {
                    ResetChildFormUidOnParentForm(eventForm);
                }


            }
        }

        /// <summary>
        /// The parent may already be closed, so it is checked with IsFormOpen first. Its "BOY_20"
        /// datasource is the one OpenForm filled with this form's UID.
        /// </summary>
        private static void ResetChildFormUidOnParentForm(B1Form eventForm)
        {
            var parentFormUid = eventForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString;

            if (B1Form.IsFormOpen(parentFormUid))
            {
                B1Form.GetForm(parentFormUid).UserDatasources["BOY_20"].ValueAsString = string.Empty;
            }
        }

        /// <summary>
        /// Copies this form's values into row ParentRow of the parent's "BOY_3" datatable, all
        /// inside one freeze. The sign of each amount picks the column: positive goes to CREDIT and
        /// zero or negative to DEBIT, always as an absolute value with the other column set to 0.
        /// For example, a total of -500 gives DEBIT 500, CREDIT 0 and TOTAL -500. After the row is
        /// written, the parent's totals are recomputed and the parent is put in update mode.
        /// </summary>
        private static void UpdateParentForm(B1ItemEvent pVal, B1Form eventForm)
        {
            if (ValidateData(eventForm))
            {
                try
                {
                    //Get parent form
                    B1Form parentForm =
                        B1Form.GetForm(eventForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString);

                    using (parentForm.Freeze())
                    {
                        //Update datatable
                        B1DataTable dt = parentForm.DataTables["BOY_3"];
                        int row = eventForm.UserDatasources[Userdatasource.ParentRow].ValueAsInteger;
                        decimal total =
                            eventForm.UserDatasources[Userdatasource.Total].ValueAsDecimal;
                        B1DataTable detailsTable = eventForm.DataTables[BudgetScenarioDetailsForm.DataTables.Months.Uid];



                        // A zero total marks the row as excluded. A non-zero total never sets
                        // INCLUDE back, so a row excluded earlier stays excluded here.
                        if (total == 0)
                        {
                            dt.SetValue("INCLUDE", row, "N");
                        }

                        // A manual edit on this form overrides the parent row's distribution
                        // method with -1.
                        if (eventForm.UserDatasources[Userdatasource.SetParentManual].ValueAsString == "Y")
                        {
                            dt.SetValue("U_BOY_DMETHOD", row, -1);
                        }

                        if (total > 0)
                        {
                            dt.SetValue("U_BOY_CREDIT", row, Math.Abs(total));
                            dt.SetValue("U_BOY_DEBIT", row, 0);
                        }
                        else
                        {
                            dt.SetValue("U_BOY_DEBIT", row, Math.Abs(total));
                            dt.SetValue("U_BOY_CREDIT", row, 0);
                        }
                        dt.SetValue("U_BOY_TOTAL", row, total);


                        // Months-table row i is written to the MONTH{i+1}_* columns. For example,
                        // row 0 goes to MONTH1_CREDIT, MONTH1_DEBIT and MONTH1_COMMENTS, keeping
                        // the same start-month-relative order used when the form was filled.
                        for (int i = 0; i < detailsTable.Rows.Count; i++)
                        {
                            decimal lineAmount =
                                detailsTable.GetValueAsDecimal(DataTables.Months.Columns.Amount, i);

                            if (lineAmount > 0)
                            {
                                dt.SetValue(
                                    string.Format("MONTH{0}_CREDIT", i + 1), row,
                                    Math.Abs(lineAmount));

                                dt.SetValue(
                                    string.Format("MONTH{0}_DEBIT", i + 1), row, 0);
                            }
                            else
                            {
                                dt.SetValue(
                                    string.Format("MONTH{0}_DEBIT", i + 1), row, Math.Abs(lineAmount));


                                dt.SetValue(
                                    string.Format("MONTH{0}_CREDIT", i + 1), row, 0);
                            }

                            string remarks = detailsTable.GetValue(DataTables.Months.Columns.Remarks, i).ToString();


                            dt.SetValue(
                                string.Format("MONTH{0}_COMMENTS", i + 1), row, remarks);
                        }


                        dt.SetValue("U_BOY_COMMENTS",
                                    row, eventForm.UserDatasources[Userdatasource.Remarks].ValueAsString);

                        // Must run after the row is written, so the parent's totals include the
                        // new values.
                        BudgetScenarioForm.UpdateTotals(parentForm);

                        parentForm.SwitchToUpdate();
                    }
                }
                catch (Exception exception)
                {
                    // Any failure, such as the parent form no longer being open, cancels the OK
                    // press so the user keeps the unsaved details.
                    pVal.BubbleEvent = false;

                    Notification.MessageBox(
                        Translation.ParentFormHasBeenClosed + Environment.NewLine + exception);
                }
            }
            else
            {
                // Cancelling the press leaves the form open until the monthly amounts reconcile
                // with the total.
                pVal.BubbleEvent = false;
                Notification.StatusbarError(
                    Translation.MonthlyTotalDoesNotMatchTotal );
            }

        }

        /// <summary>
        /// Passes if either the unreconciled amount is exactly 0 or the summed percentages are
        /// exactly 100. Both values are rounded sums from UpdateReconciliation. For example, total
        /// 1200 with lines summing to 1190 gives 10 and about 99.17, so it fails.
        /// </summary>
        private static bool ValidateData(B1Form eventForm)
        {
            return (eventForm.UserDatasources[Userdatasource.ForReconAmount].ValueAsDecimal == 0 || eventForm.UserDatasources[Userdatasource.ForReconPercentage].ValueAsDecimal == 100);
        }

        /// <summary>
        /// Puts whatever is left over into the last row (index 11), so all 12 rows add up to the
        /// total and to 100 percent. For example, total 1200 with rows 0-10 summing to 1095 and
        /// 91.25% sets row 11 to 105 and 8.75. This assumes the table has exactly 12 rows.
        /// </summary>
        private static void UpdateDifferences(B1Form eventForm)
        {
            using (eventForm.Freeze())
            {
                B1DataTable dt = eventForm.DataTables[BudgetScenarioDetailsForm.DataTables.Months.Uid];

                decimal total =
                            eventForm.UserDatasources[Userdatasource.Total].ValueAsDecimal;

                // Count 11 sums rows 0-10 only, leaving out the row about to be overwritten.
                decimal totalAmount = GetTotalAmount(dt, 11);
                decimal totalPercentage = GetTotalPercentage(dt, 11);

                dt.SetValue(DataTables.Months.Columns.Amount, 11, total - totalAmount);

                dt.SetValue(DataTables.Months.Columns.Percentage, 11, 100 - totalPercentage);

                // Recomputed over all rows, so after this the reconciliation amount should be 0
                // apart from rounding.
                UpdateReconciliation(eventForm, dt, total);
            }
        }

        /// <summary>
        /// Handles an edited line amount. It flags the entry as manual, recomputes only that row's
        /// percentage against the current total, then refreshes the reconciliation. Other rows keep
        /// their values, so the difference shows up in ForReconAmount.
        /// </summary>
        private static void ChangeLineAmount(B1ItemEvent pVal, B1Form eventForm)
        {
            using (eventForm.Freeze())
            {
                eventForm.UserDatasources[Userdatasource.SetParentManual].ValueAsString = "Y";

                // The grid row from the event is converted to the datatable row before any table
                // access, because the table is indexed separately from the grid.
                int index = eventForm.Grids[Grids.Months].GetDataTableRowIndex(pVal.Row);

                B1DataTable dt = eventForm.DataTables[BudgetScenarioDetailsForm.DataTables.Months.Uid];

                decimal total =
                            eventForm.UserDatasources[Userdatasource.Total].ValueAsDecimal;


                decimal amount = dt.GetValueAsDecimal(DataTables.Months.Columns.Amount,
                                                      index);

                dt.SetValue(DataTables.Months.Columns.Percentage,
                            index, GetPercentage(total, amount));


                UpdateReconciliation(eventForm, dt, total);
            }
        }

        /// <summary>
        /// The amount field holds what is still unassigned (total minus all line amounts). The
        /// percentage field holds the sum of the line percentages, not what remains. For example,
        /// total 1000 with lines summing to 950 and 95% gives 50 and 95.
        /// </summary>
        private static void UpdateReconciliation(B1Form eventForm, B1DataTable dt, decimal total)
        {
            eventForm.UserDatasources[Userdatasource.ForReconAmount].ValueAsDecimal = total -
                                                                                       GetTotalAmount(dt,
                                                                                                      dt.Rows.Count);

            eventForm.UserDatasources[Userdatasource.ForReconPercentage].
                ValueAsDecimal = GetTotalPercentage(dt, dt.Rows.Count);
        }

        /// <summary>
        /// Sums the Amount column over rows 0 to count-1. The result is rounded to the current UI
        /// culture's percent decimal digits, not a currency precision.
        /// </summary>
        private static decimal GetTotalAmount(B1DataTable dt, int count)
        {
            decimal totalAmount = 0;

            for (int i = 0; i < count; i++)
            {
                totalAmount += dt.GetValueAsDecimal(DataTables.Months.Columns.Amount, i);
            }

            return
                Math.Round(totalAmount,
                           SapCultureInfo.GetCurrentUiCulture().NumberFormat.PercentDecimalDigits);
        }

        /// <summary>
        /// Same summing and rounding as GetTotalAmount, applied to the Percentage column.
        /// </summary>
        private static decimal GetTotalPercentage(B1DataTable dt, int count)
        {
            decimal totalPercentage = 0;
            for (int i = 0; i < count; i++)
            {
                totalPercentage +=
                    dt.GetValueAsDecimal(DataTables.Months.Columns.Percentage, i);
            }

            return
                Math.Round(totalPercentage,
                           SapCultureInfo.GetCurrentUiCulture().NumberFormat.PercentDecimalDigits);

        }


        /// <summary>
        /// Redistributes the total over the months. Distribution method -1 means manual: the
        /// current line amounts are rescaled to the new total. Any other value is looked up as a
        /// stored distribution method. Each returned month amount is then written with its
        /// percentage, and the reconciliation is refreshed.
        /// </summary>
        private static void CalculateNewAmounts(B1Form eventForm)
        {
            using (eventForm.Freeze())
            {
                B1DataTable dt = eventForm.DataTables[BudgetScenarioDetailsForm.DataTables.Months.Uid];

                decimal total =
                            eventForm.UserDatasources[Userdatasource.Total].ValueAsDecimal;

                int method =
                    eventForm.UserDatasources[Userdatasource.DistributionMethod].ValueAsInteger;

                decimal[] months =
                    BudgetDistributionMethodController.GetMonthDistribution(
                        method == -1 ? GetManualDistributionMethod(dt, total) : BudgetDistributionMethodController.GetBudgetDistributionFromKey(method),
                        eventForm.UserDatasources[Userdatasource.Total].
                            ValueAsDecimal);

                // Writes as many rows as the controller returns, starting at row 0. Rows beyond
                // that count keep their old values.
                for (int i = 0; i < months.Length; i++)
                {
                    dt.SetValue(DataTables.Months.Columns.Amount, i, months[i]);

                    dt.SetValue(DataTables.Months.Columns.Percentage, i,
                                GetPercentage(total, months[i]));

                }

                UpdateReconciliation(eventForm, dt, total);
            }
        }

        /// <summary>
        /// Builds a manual distribution from the first 12 line amounts, scaled so they add up to
        /// value. The scaled amounts are also written back to the table. For example, lines summing
        /// to 1200 with a new value of 2400 give a factor of 2, so every line doubles. The method
        /// is returned with id -1.
        /// </summary>
        private static BudgetDistributionMethod GetManualDistributionMethod(B1DataTable dt, decimal value)
        {
            decimal sum = 0;
            decimal[] months = new decimal[12];

            for (int i = 0; i < 12; i++)
            {
                months[i] = dt.GetValueAsDecimal(BudgetScenarioDetailsForm.DataTables.Months.Columns.Amount, i);
                sum += months[i];
            }

            // If the lines sum to 0 there is nothing to scale, so the zeros are kept and division
            // by zero is avoided.
            if (sum != 0)
            {
                decimal originalValue = value / sum;

                for (int i = 0; i < 12; i++)
                {
                    months[i] = months[i] * originalValue;
                    dt.SetValue(BudgetScenarioDetailsForm.DataTables.Months.Columns.Amount, i, months[i]);
                }
            }


            return new BudgetDistributionMethod(-1, Translation.Manual, value, months);
        }

        /// <summary>
        /// Returns a line's share of the total in percent, or 0 when the total is 0. For example,
        /// 250 of 1000 gives 25.
        /// </summary>
        private static decimal GetPercentage(decimal total, decimal lineAmount)
        {
            decimal percentage = 0;
            if (total != 0)
            {
                percentage = (lineAmount / total) * 100;
            }
            return percentage;
        }

        /// <summary>
        /// Maps the stored BudgetEntryType (the integer value of BudgetType) to the object type
        /// string passed to the platform's OpenForm. Unmatched types pass an empty string. The key
        /// opened is the data key shown in the Dynamic1 field.
        /// </summary>
        private static void OpenObjectKey(B1Form eventForm)
        {
            int entryType =
                eventForm.UserDatasources[Userdatasource.BudgetEntryType].ValueAsInteger;


            string type;
            switch (entryType)
            {
                case 2:
                    type = "2";
                    break;
                case 5:
                    type = "1";
                    break;
                case 4:
                    type = "4";
                    break;
                default:
                    type = string.Empty;
                    break;
            }

            Connection.SboApplication.OpenForm(type, eventForm.UserDatasources[Userdatasource.Dynamic1].ValueAsString);
        }

        /// <summary>
        /// Creates or reloads the details form for one budget entry and ties it to row parentRow of
        /// parentForm. It sets captions by budget type, loads the entry's values into the user
        /// datasources, and fills 12 month rows with names shifted by the budget's start month.
        /// </summary>
        public static void OpenForm(BudgetType budgetType, BudgetEntry budgetEntry, B1Form parentForm,
                                    int parentRow)
        {
            B1Form form = DesignForm();
            // Stored on the parent before anything else, so the parent knows this form is open.
            // ResetChildFormUidOnParentForm clears it when the form closes.
            parentForm.UserDatasources["BOY_20"].ValueAsString = form.UniqueID;


            using (form.Freeze())
            {
                FormatGrid(form);

                string dataName;
                string dataKeyCaption;
                string dataNameCaption;

                switch (budgetType)
                {
                    case BudgetType.BusinessPartnerGroup:
                        dataName = SboTranslation.BusinessPartnerGroup;
                        dataKeyCaption = Translation.BusinessPartnerGroupCode;
                        dataNameCaption = Translation.BusinessPartnerGroupName;
                        // Group types have no single record to open, so the link button is hidden
                        // for them.
                        form.LinkedButtons[LinkButtons.Dynamic].Visible = false;
                        break;
                    case BudgetType.BusinessPartner:
                        dataName = SboTranslation.BusinessPartner;
                        dataKeyCaption = SboTranslation.BusinessPartnerCode;
                        dataNameCaption = SboTranslation.BusinessPartnerName;
                        break;
                    case BudgetType.ItemGroup:
                        dataName = SboTranslation.ItemGroup;
                        dataKeyCaption = Translation.ItemGroupCode;
                        dataNameCaption = Translation.ItemGroupName;
                        form.LinkedButtons[LinkButtons.Dynamic].Visible = false;
                        break;
                    case BudgetType.Item:
                        dataName = SboTranslation.Item;
                        dataKeyCaption = SboTranslation.ItemCode;
                        dataNameCaption = SboTranslation.ItemName;
                        break;
                    case BudgetType.GlAccount:
                        dataName = SboTranslation.GlAccount;
                        dataKeyCaption = SboTranslation.GlAccount;
                        dataNameCaption = Translation.GlAccountName;
                        break;
                    default:
                        // An unknown type throws after the form already exists and its UID is
                        // already stored on the parent.
                        throw new ArgumentOutOfRangeException();
                }

                form.Title = string.Format("{0} > {1}: {2} - {3}", parentForm.Title, dataName,
                                           budgetEntry.DataKey,
                                           budgetEntry.DataName);

                form.StaticTexts[StaticTexts.Dynamic1].ItemValue = dataKeyCaption;
                form.StaticTexts[StaticTexts.Dynamic2].ItemValue = dataNameCaption;

                form.UserDatasources[Userdatasource.Dynamic1].ValueAsString = budgetEntry.DataKey;
                form.UserDatasources[Userdatasource.Dynamic2].ValueAsString = budgetEntry.DataName;
                form.UserDatasources[Userdatasource.Total].ValueAsDecimal = budgetEntry.Total;
                form.UserDatasources[Userdatasource.ParentFormUid].ValueAsString = parentForm.UniqueID;
                form.UserDatasources[Userdatasource.Remarks].ValueAsString = budgetEntry.Comments;
                form.UserDatasources[Userdatasource.BudgetEntryType].ValueAsInteger = (int)budgetType;
                form.UserDatasources[Userdatasource.DistributionMethod].ValueAsInteger = budgetEntry.DistributionMethod;
                // Starts the percentage sum at 100 so ValidateData passes until a handler
                // recalculates the reconciliation.
                form.UserDatasources[Userdatasource.ForReconPercentage].ValueAsDecimal = 100.00M;
                // Not manual until a line amount is edited.
                form.UserDatasources[Userdatasource.SetParentManual].ValueAsString = "N";
                form.UserDatasources[Userdatasource.ParentRow].ValueAsInteger = parentRow;


                SapCultureInfo currentCi = SapCultureInfo.GetCurrentUiCulture();

                B1DataTable dt = form.Grids[Grids.Months].DataTable;
                // Always 12 rows. Each month key is used as key-1 for the row index, so keys must
                // lie in 1..12.
                dt.Rows.Add(12);

                Budget budget = BudgetController.GetBudgetByCode(budgetEntry.BudgetFk);

                //Display in relation to start month
                foreach (var monthKvp in budgetEntry.Months)
                {
                    // Converts a start-relative month to a calendar month index. For example, with
                    // StartMonth 4, key 1 gives 3 (the fourth month) and key 10 gives 12, which
                    // wraps to 0. A single wrap is enough for StartMonth between 1 and 12.
                    int month = monthKvp.Key - 1 + budget.StartMonth - 1;

                    if (month >= 12)
                    {
                        month = month - 12;
                    }


                    dt.SetValue(DataTables.Months.Columns.Month, monthKvp.Key - 1, currentCi.DateTimeFormat.MonthNames[month]);
                    dt.SetValue(DataTables.Months.Columns.Amount, monthKvp.Key - 1, monthKvp.Value.LineTotal);
                    dt.SetValue(DataTables.Months.Columns.Percentage, monthKvp.Key - 1,
                                monthKvp.Value.GetPercentage(budgetEntry.Total));

                    dt.SetValue(DataTables.Months.Columns.Remarks, monthKvp.Key - 1, monthKvp.Value.Comments);
                }
            }
        }

        /// <summary>
        /// Sets column width, caption and justification. Amount and Remarks, the columns the
        /// handlers read as user input, get true as the first argument. Month and Percentage, which
        /// the code fills itself, get false.
        /// </summary>
        private static void FormatGrid(B1Form f)
        {
            B1Grid g = f.Grids[Grids.Months];
            g.Columns[DataTables.Months.Columns.Month].SetInfo(false, 65, SboTranslation.Month);
            B1GridColumn a = g.Columns[DataTables.Months.Columns.Amount];
            a.SetInfo(true, 100, Translation.Amount);
            a.RightJustified = true;
            B1GridColumn p = g.Columns[DataTables.Months.Columns.Percentage];
            p.SetInfo(false, 65, Translation.Percentage);
            p.RightJustified = true;
            g.Columns[DataTables.Months.Columns.Remarks].SetInfo(true, 230, SboTranslation.Remarks);
        }

        /// <summary>
        /// Loads the saved layout for FormType. Only when none exists is the form built in code and
        /// then saved, so later calls skip the build.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form f = B1Form.GetFromXml(FormType);

            if (f == null)
            {
                f = new B1Form(string.Empty, FormType, BoFormBorderStyle.fbs_Floating, 525, 400, true);

                f.UserDatasources.Add(Userdatasource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);
                f.UserDatasources.Add(Userdatasource.Dynamic1, BoDataType.dt_SHORT_TEXT, 254);
                f.UserDatasources.Add(Userdatasource.Dynamic2, BoDataType.dt_SHORT_TEXT, 254);
                f.UserDatasources.Add(Userdatasource.Remarks, BoDataType.dt_SHORT_TEXT, 254);
                // Money and percentage values use sum-type datasources. Text values use
                // 254-character short text.
                f.UserDatasources.Add(Userdatasource.Total, BoDataType.dt_SUM);
                f.UserDatasources.Add(Userdatasource.BudgetEntryType, BoDataType.dt_SHORT_NUMBER);
                f.UserDatasources.Add(Userdatasource.DistributionMethod, BoDataType.dt_SHORT_NUMBER);
                f.UserDatasources.Add(Userdatasource.ForReconAmount, BoDataType.dt_SUM);
                f.UserDatasources.Add(Userdatasource.ForReconPercentage, BoDataType.dt_SUM);
                // One character is enough for the "Y"/"N" flag.
                f.UserDatasources.Add(Userdatasource.SetParentManual, BoDataType.dt_SHORT_TEXT, 1);
                f.UserDatasources.Add(Userdatasource.ParentRow, BoDataType.dt_SHORT_NUMBER);


                B1StaticText st1 = f.StaticTexts.Add(StaticTexts.Dynamic1, string.Empty,
                                                     150);
                B1StaticText st2 = f.StaticTexts.Add(StaticTexts.Dynamic2,
                                                     string.Empty,
                                                     200);
                B1StaticText st3 = f.StaticTexts.Add(StaticTexts.Remarks,
                                                     SboTranslation.Remarks,
                                                     73);
                B1StaticText st4 = f.StaticTexts.Add(StaticTexts.Total,
                                                     Translation.Total,
                                                     105);
                B1StaticText st5 = f.StaticTexts.Add(StaticTexts.ForReconciliation,
                                                     Translation.ForReconciliation,
                                                     85);


                B1EditText et1 = f.EditTexts.Add(EditTexts.Dynamic1, string.Empty, Userdatasource.Dynamic1, 150);
                et1.Enabled = false;
                B1EditText et2 = f.EditTexts.Add(EditTexts.Dynamic2, string.Empty,
                                                 Userdatasource.Dynamic2, 200);
                et2.Enabled = false;
                B1EditText et3 = f.EditTexts.Add(EditTexts.Total, string.Empty,
                                                 Userdatasource.Total,
                                                 105);
                et3.RightJustified = true;

                B1EditText et4 = f.EditTexts.Add(EditTexts.ForReconAmount, string.Empty,
                                                 Userdatasource.ForReconAmount, 99);
                et4.RightJustified = true;
                et4.Enabled = false;
                B1EditText et5 = f.EditTexts.Add(EditTexts.ForReconPercentage, string.Empty,
                                                 Userdatasource.ForReconPercentage,
                                                 64);
                et5.RightJustified = true;
                et5.Enabled = false;

                B1EditText et6 = f.EditTexts.AddTextArea(EditTexts.Remarks, string.Empty,
                                                         Userdatasource.Remarks, 410, 50, true);



                B1Button b1 = f.Buttons.AddBottomRight(Buttons.UpdateDifferences,
                                                       "&" + Translation.UpdateDifferences, 100);

                B1DataTable months = f.DataTables.Add(DataTables.Months.Uid);
                months.Columns.Add(DataTables.Months.Columns.Month, BoFieldsType.ft_AlphaNumeric, 50);
                months.Columns.Add(DataTables.Months.Columns.Amount, BoFieldsType.ft_Float, 254);
                months.Columns.Add(DataTables.Months.Columns.Percentage, BoFieldsType.ft_Float, 254);
                months.Columns.Add(DataTables.Months.Columns.Remarks, BoFieldsType.ft_AlphaNumeric, 254);
                // The grid is bound to the months table, so handlers read and write values through
                // the table rather than through grid cells.
                B1Grid g = f.Grids.Add(Grids.Months, months, 500, 214, BoMatrixSelect.ms_None);

                // Each placement is relative to an item placed earlier, so the order of these
                // calls fixes the layout.
                st1.Move(27, 5);
                et1.PlaceBelow(st1);
                et2.PlaceRightTo(et1, 2);
                st2.PlaceAboveEx(et2);
                et3.PlaceRightTo(et2, 2);
                st4.PlaceAboveEx(et3);
                g.PlaceBelow(et1, 5);
                g.Left -= 22;
                st5.PlaceBelow(g, 0);
                et4.PlaceRightTo(st5, 3);
                et5.PlaceRightTo(et4, 1);
                st3.PlaceBelow(st5, 10);
                et6.PlaceRightTo(st3);
                b1.Left = b1.Left - 2;

                // The link button is bound to the data key field, and pressing it is handled by
                // OpenObjectKey.
                B1LinkedButton lb = f.LinkedButtons.Add(LinkButtons.Dynamic, EditTexts.Dynamic1);
                et1.LinkToLinkButton(lb);
                st5.LinkTo(et5);
                st3.LinkTo(et6);

                f.AddSupportForHebrewLanguage();
                // Saving here lets the next GetFromXml return the stored layout instead of
                // rebuilding it.
                f.SaveToXML();
            }

            return f;
        }

        /// <summary>
        /// Every help request from this form is pointed at the budget entry help topic.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "BudgetEntry";
        }
    }


}
