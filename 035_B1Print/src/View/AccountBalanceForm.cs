/*
 * Drives a customer account-balance batch run from a small selection window. A menu click opens
 * the window after checking that a report configuration exists. Several controls are shown only
 * when some report definition declares a matching parameter. When OK is pressed, the form's user
 * data sources are read into a business-partner list and an AccountBalanceRunOptions object. The
 * list then either goes to a preview window, or is narrowed by a journal-line SQL query and handed
 * to WorkerClass on a new thread. WorkerClass runs each report, sends the collected emails and SQL
 * actions, and uses the IsCurrentlyExecuting data source to block closing the window until it
 * finishes.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Threading;
using B1Print.Control;
using B1Print.Control.DI;
using B1Print.IXVONIX;
using B1Print.Model;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Elderix.Utilities;
using Action = System.Action;
using DataTable = System.Data.DataTable;

namespace B1Print.View
{
    /// <summary>
    /// Form adapter that reacts to menu, item and help events for the form type below. All of its
    /// UI state lives in the form's user data sources, keyed by the private UID structs at the end
    /// of the class.
    /// </summary>
    public class AccountBalanceForm : ModuleFormAdapter
    {
        /// <summary>
        /// Used for several things: the form type, the menu UID that opens the window, the key for
        /// the cached XML layout, and the key for report configuration lookups.
        /// </summary>
        public const string FormType = "BOY_85_ACCTBAL";
        /// <summary>
        /// Initial AND/OR choice for property filtering. GetPropertiesSummeryText treats "A" as AND
        /// and any other value as OR.
        /// </summary>
        private const string PropertiesAll = "A";

        public AccountBalanceForm(AddonData addonData)
            : base(addonData)
        {
            // Tells the base adapter which form type this adapter handles, so EventItem's
            // FormTypeEx check matches windows built by DesignForm.
            DefinedFormType = FormType;
        }

        /// <summary>
        /// Opens the window only in the before-action phase of the menu event whose UID equals
        /// FormType. Other menus fall through the switch and do nothing.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            // Browser-access sessions get the base handling only; the window is never opened
            // there.
            if (Addon.IsBrowserAccess())
            {
                return;
            }

            switch (pVal.MenuUID)
            {
                case AccountBalanceForm.FormType:
                    if (pVal.BeforeAction)
                    {
                        // If there is no report configuration for this form type, the user gets a
                        // message and no window is built.
                        if (!ReportConfigurationController.HasConfiguration(AccountBalanceForm.FormType))
                        {
                            Notification.MessageBox(Translation.B1PrintAndDelivery + ": " + Translation.NoActiveAccountBalanceReportConfigurationsDetected);
                            return;
                        }

                        OpenForm();
                    }
                    break;
            }
        }
        /// <summary>
        /// Routes item events for this form type: OK starts a run, the choose-from-lists fill the
        /// BP range, Properties opens the filter dialog, and closing is vetoed while a run is in
        /// progress.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (Addon.IsBrowserAccess())
            {
                return;
            }

            if (pVal.FormTypeEx == FormType)
            {
                // The run starts on the OK press. LaunchReports still checks BubbleEvent before it
                // does anything.
                if (pVal.IsItemPressed(Button.Ok))
                {
                    LaunchReports(pVal, eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.From, ChooseFromList.From))
                {
                    // Copies the CardCode of the first selected row into the From data source. Any
                    // further selected rows are ignored.
                    eventForm.UserDatasources[Userdatasource.From].ValueAsString = pVal.SelectedObjects.GetValueAsString("CardCode", 0);
                }
                else if (pVal.IsChooseFromList(EditText.To, ChooseFromList.To))
                {
                    eventForm.UserDatasources[Userdatasource.To].ValueAsString = pVal.SelectedObjects.GetValueAsString("CardCode", 0);
                }
                else if (pVal.IsItemPressed(Button.Properties))
                {
                    // Passes the current filter, AND/OR flag and ignore flag, so the properties
                    // dialog opens with the values already chosen.
                    BpPropertiesForm.OpenForm(eventForm, eventForm.UserDatasources[Userdatasource.Properties].ValueAsString, eventForm.UserDatasources[Userdatasource.PropertiesAndOr].ValueAsString, eventForm.UserDatasources[Userdatasource.PropertiesIgnore].ValueAsString);
                }
                else if (pVal.EventType == BoEventTypes.et_FORM_CLOSE && pVal.BeforeAction && eventForm.UserDatasources[Userdatasource.IsCurrentlyExecuting].ValueAsString == "Y")
                {
                    // The flag tested here is "Y" only between WorkerClass.Generer's setup and its
                    // finally block. Cancelling the before-action close keeps the worker's form
                    // reference valid.
                    Notification.MessageBox(Translation.YouCannotCloseThisWindowWhileExecutingBatchRun);
                    pVal.BubbleEvent = false;
                }
            }

        }
        /// <summary>
        /// Reads every filter from the form, builds the BP list, then either previews or filters it
        /// with SQL and starts a background worker. With an empty list it only shows a "no data"
        /// warning.
        /// </summary>
        private static void LaunchReports(B1ItemEvent pVal, B1Form eventForm)
        {
            // Does nothing if an earlier handler has already cancelled the event.
            if (pVal.BubbleEvent)
            {
                // A value of -1 comes from the "All" entry that OpenForm puts first in the group
                // combo. Passing null asks GetFromTo not to filter by group.
                int? bpGroup = eventForm.UserDatasources[Userdatasource.BpGroup].ValueAsInteger;
                if (bpGroup.Value == -1)
                {
                    bpGroup = null;
                }

                // Branch keeps -1 for "All". The SQL below leaves out the BPLId condition in that
                // case.
                var branch = eventForm.UserDatasources[Userdatasource.Branch].ValueAsInteger;
                DateTime fromDate = eventForm.UserDatasources[Userdatasource.FromDate].ValueAsDateTime;
                DateTime toDate = eventForm.UserDatasources[Userdatasource.ToDate].ValueAsDateTime;
                DateTime fromDueDate = eventForm.UserDatasources[Userdatasource.FromDueDate].ValueAsDateTime;
                DateTime toDueDate = eventForm.UserDatasources[Userdatasource.ToDueDate].ValueAsDateTime;
                DateTime fromDocDate = eventForm.UserDatasources[Userdatasource.FromDocDate].ValueAsDateTime;
                DateTime toDocDate = eventForm.UserDatasources[Userdatasource.ToDocDate].ValueAsDateTime;
                // The AgeBy combo is filled from AgeByController, so the stored integer is cast
                // straight back to the enum.
                AccountBalanceAgeMethod accountBalanceAgeMethod = (AccountBalanceAgeMethod)eventForm.UserDatasources[Userdatasource.AgeBy].ValueAsInteger;
                string bpCodeFrom = eventForm.UserDatasources[Userdatasource.From].ValueAsString;
                string bpCodeTo = eventForm.UserDatasources[Userdatasource.To].ValueAsString;
                // The action combo values are the enum's integer values written as invariant
                // strings. For example, value "3" is read back here as the ReportEvent whose
                // numeric value is 3.
                ReportEvent reportEvent = (ReportEvent)eventForm.UserDatasources[Userdatasource.Action].ValueAsInteger;
                string properties = eventForm.UserDatasources[Userdatasource.Properties].ValueAsString;
                string propertiesAndOr = eventForm.UserDatasources[Userdatasource.PropertiesAndOr].ValueAsString;
                // Checkbox-backed sources hold "Y" when ticked. Anything else, including empty,
                // counts as false.
                bool propertiesIgnore = eventForm.UserDatasources[Userdatasource.PropertiesIgnore].ValueAsString == "Y";
                bool displayBpWithZeroBalance = eventForm.UserDatasources[Userdatasource.DisplayBpWithZeroBalance].ValueAsString == "Y";
                bool preview = eventForm.UserDatasources[Userdatasource.Preview].ValueAsString == "Y";
                string includingRtYnOnAccountBalance = eventForm.UserDatasources[Userdatasource.IncludeReconciledTransactions].ValueAsString;

                // Resolves the BP range, group, property filter and zero-balance choice into the
                // candidate list. Dates and branch are not applied here; the non-preview path
                // applies them in SQL.
                List<BusinessPartnerModel> bpModels = AccountBalanceController.GetFromTo(bpCodeFrom, bpCodeTo, bpGroup, properties, propertiesAndOr, propertiesIgnore, displayBpWithZeroBalance);

                // Bundles every date range, the age method, the reconciled flag and the branch.
                // The same object goes to the preview form, to the query parameters and to each
                // report run.
                AccountBalanceRunOptions accountBalanceRunOptions = new AccountBalanceRunOptions(
                    fromDocDate, toDocDate,
                    fromDueDate, toDueDate,
                    fromDate, toDate,
                    accountBalanceAgeMethod,
                    includingRtYnOnAccountBalance == "Y", branch);

                if (bpModels.Count > 0)
                {
                    if (preview)
                    {
                        AccountBalancePreviewForm.OpenForm(bpModels, reportEvent, accountBalanceRunOptions);
                    }
                    else
                    {
                        //**start the running
                        //fix the bp list string
                        string bpsString = bpModels.Aggregate(string.Empty, (current, bpModel) => current + string.Format("'{0}', ", bpModel.BpCode.PrepareAsSqlValue()));

                        // Trims the trailing ", " left by the aggregate. For BPs C1 and C2 the
                        // text "'C1', 'C2', " becomes "'C1', 'C2'" for the IN list. The Count > 0
                        // guard above keeps this from running on an empty string.
                        bpsString = bpsString.Remove(bpsString.Length - 2);

                        // Query that keeps only customers (CardType 'C') from the candidate list
                        // whose journal lines fall in all three date windows. It returns one row
                        // per BP, with the smallest LangCode as that BP's report language.
                        SqlBuilder sqlBuilder = new SqlBuilder();

                        sqlBuilder.AppendFormat("SELECT ");
                        sqlBuilder.AppendFormat("T0.ShortName,");
                        sqlBuilder.AppendFormat("MIN(T1.LangCode) AS LangCode ");
                        sqlBuilder.AppendFormat("FROM JDT1 T0");
                        sqlBuilder.AppendFormat("JOIN OCRD T1 ON T0.ShortName = T1.CardCode");
                        sqlBuilder.AppendFormat("WHERE T1.CardType = 'C'");
                        sqlBuilder.AppendFormat("AND T0.ShortName IN (" + bpsString + ") ");
                        sqlBuilder.AppendFormat("AND T0.RefDate BETWEEN @from AND @to");
                        sqlBuilder.AppendFormat("AND T0.DueDate BETWEEN @fromDue AND @toDue");
                        sqlBuilder.AppendFormat("AND T0.TaxDate BETWEEN @fromDoc AND @toDoc");

                        
                        // When reconciled transactions are excluded, a line must still carry an
                        // open balance in local or foreign currency. It must also either have no
                        // reconciliation rows, or a debit or credit reconciliation sum that
                        // differs from the line's net amount.
                        if (!accountBalanceRunOptions.IncludeReconciledTransactions)
                        {
                            sqlBuilder.AppendFormat("AND ");
                            sqlBuilder.AppendFormat("(T0.BalDueDeb<>0 OR T0.BalDueCred<>0 OR T0.BalFcDeb<>0 OR T0.BalFcCred<>0)");
                            sqlBuilder.AppendFormat("AND ");
                            sqlBuilder.AppendFormat("(");
                            sqlBuilder.AppendFormat("(SELECT ");
                            sqlBuilder.AppendFormat("SUM(TS0.ReconSum)");
                            sqlBuilder.AppendFormat("FROM ITR1 TS0 ");
                            sqlBuilder.AppendFormat("WHERE TS0.TransId = T0.TransId ");
                            sqlBuilder.AppendFormat("AND TS0.TransRowId=T0.Line_ID ");
                            sqlBuilder.AppendFormat("AND TS0.IsCredit = 'D') <> T0.Debit-T0.Credit");
                            sqlBuilder.AppendFormat("OR");
                            sqlBuilder.AppendFormat("(SELECT ");
                            sqlBuilder.AppendFormat("SUM(TS0.ReconSum)");
                            sqlBuilder.AppendFormat("FROM ITR1 TS0 ");
                            sqlBuilder.AppendFormat("WHERE TS0.TransId = T0.TransId ");
                            sqlBuilder.AppendFormat("AND TS0.TransRowId=T0.Line_ID ");
                            sqlBuilder.AppendFormat("AND TS0.IsCredit = 'C') <> T0.Credit-T0.Debit");
                            sqlBuilder.AppendFormat("OR");
                            sqlBuilder.AppendFormat("(SELECT ");
                            sqlBuilder.AppendFormat("SUM(TS0.ReconSum)");
                            sqlBuilder.AppendFormat("FROM ITR1 TS0 ");
                            sqlBuilder.AppendFormat("WHERE TS0.TransId = T0.TransId ");
                            sqlBuilder.AppendFormat("AND TS0.TransRowId=T0.Line_ID) IS NULL");
                            sqlBuilder.AppendFormat(")");
                        }

                        // The branch number is appended as an integer literal, and only when a
                        // specific branch was picked.
                        if (accountBalanceRunOptions.Branch != -1)
                        {
                            sqlBuilder.AppendFormat("AND T0.BPLId =" + accountBalanceRunOptions.Branch + " ");
                        }

                        // Grouping by ShortName turns many journal lines into one result row per
                        // BP. That is why LangCode and CardName are wrapped in MIN.
                        sqlBuilder.AppendFormat("GROUP BY T0.ShortName");


                        //--set the order

                        switch (BaseConfigurationController.GetBaseConfiguration().AccountBalanceSortingMethod)
                        {
                            // Row order here sets the order in which WorkerClass processes BPs.
                            // Balance sorts use the summed debit minus credit of the matched
                            // lines.
                            case AccountBalanceSortingMethod.ByBalanceAsc:
                                sqlBuilder.AppendFormat("ORDER BY SUM(T0.BalDueDeb-T0.BalDueCred) ");
                                break;
                            case AccountBalanceSortingMethod.ByBalanceDesc:
                                sqlBuilder.AppendFormat("ORDER BY SUM(T0.BalDueDeb-T0.BalDueCred) DESC ");
                                break;
                            case AccountBalanceSortingMethod.ByCardCodeAsc:
                                sqlBuilder.AppendFormat("ORDER BY T0.ShortName ");
                                break;
                            case AccountBalanceSortingMethod.ByCardCodeDesc:
                                sqlBuilder.AppendFormat("ORDER BY T0.ShortName DESC ");
                                break;
                            case AccountBalanceSortingMethod.ByCardNameAsc:
                                sqlBuilder.AppendFormat("ORDER BY MIN(T1.CardName) ");
                                break;
                            case AccountBalanceSortingMethod.ByCardNameDesc:
                                sqlBuilder.AppendFormat("ORDER BY MIN(T1.CardName) DESC ");
                                break;
                            default:
                                // A sorting method not listed here stops the run before any query
                                // executes.
                                throw new ArgumentOutOfRangeException();
                        }

                        // The six date placeholders are bound as command parameters, not spliced
                        // into the SQL text.
                        DataLayerCommand command = new DataLayerCommand(sqlBuilder.ToString());
                        
                        // Each date goes through OnlyReturnDateValueIfItDiffersFromDefaultDate, so
                        // how an unset date field acts in the BETWEEN depends on how
                        // DataLayerCommand handles that option.
                        command.AddParameter("@from", accountBalanceRunOptions.PostingFromDate, DateTimeParameterOptions.OnlyReturnDateValueIfItDiffersFromDefaultDate);
                        command.AddParameter("@to", accountBalanceRunOptions.PostingToDate, DateTimeParameterOptions.OnlyReturnDateValueIfItDiffersFromDefaultDate);
                        command.AddParameter("@fromDue", accountBalanceRunOptions.DueFromDate, DateTimeParameterOptions.OnlyReturnDateValueIfItDiffersFromDefaultDate);
                        command.AddParameter("@toDue", accountBalanceRunOptions.DueToDate, DateTimeParameterOptions.OnlyReturnDateValueIfItDiffersFromDefaultDate);
                        command.AddParameter("@fromDoc", accountBalanceRunOptions.DocFromDate, DateTimeParameterOptions.OnlyReturnDateValueIfItDiffersFromDefaultDate);
                        command.AddParameter("@toDoc", accountBalanceRunOptions.DocToDate, DateTimeParameterOptions.OnlyReturnDateValueIfItDiffersFromDefaultDate);

                        // Rebuilds the models from the query rows. The worker therefore gets the
                        // SQL's order and language, and BPs with no matching lines are dropped.
                        List<BusinessPartnerModel> bpModelsFiltered = new List<BusinessPartnerModel>();
                        // The reader is disposed before the thread starts, so the worker only sees
                        // the copied list.
                        using (IDataLayerReader dataReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(command))
                        {
                            bpModelsFiltered.AddRange(dataReader.Rows.Select(row => new BusinessPartnerModel(row.GetValueAsString("ShortName"), row.GetValueAsInteger("LangCode"))));
                        }

                        //Report progress
                        Thread thread = new Thread(new WorkerClass(eventForm, bpModelsFiltered, reportEvent, Userdatasource.IsCurrentlyExecuting, Button.Ok, accountBalanceRunOptions).Generer);
                        // The worker runs off the UI thread. Its effects on the window are
                        // disabling buttons, setting the executing flag and resetting both in its
                        // finally block.
                        thread.Start();
                    }
                }
                else
                {
                    // Shown when the range and filters match no BP at all. A preview or SQL filter
                    // that leaves nothing is not reported here.
                    Notification.StatusbarWarning(SboTranslation.NoData);
                }
            }
        }
        /// <summary>
        /// Opens the selection window. A non-empty bpCardCode sets both ends of the range to that
        /// one BP.
        /// </summary>
        public static void OpenForm(string bpCardCode = null)
        {
            // DesignForm either reuses the cached XML layout or builds and caches it. Everything
            // below only sets values and visibility.
            B1Form form = DesignForm();
            // Changes made while the form is frozen are applied together when the using block
            // disposes the freeze.
            using (form.Freeze())
            {
                BaseConfiguration baseConfig = BaseConfigurationController.GetBaseConfiguration();
                // Disables three form menus by their UIDs for this window.
                form.EnableMenu("519", false);
                form.EnableMenu("520", false);
                form.EnableMenu("6657", false);
                //set valid values

                //group
                B1ComboBox groupCombobox = form.ComboBoxes[Combobox.BpGroup];
                // The combo shows descriptions only. The stored value is the group key, or -1 for
                // the "All" entry added below.
                groupCombobox.ExpandType = BoExpandType.et_DescriptionOnly;
                var customerGroup = ValidValuesHelper.Common.BpCustomerGroups;
                // Inserts -1/"All" first. LaunchReports maps -1 back to "no group filter".
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", SboTranslation.All), ref customerGroup);
                groupCombobox.SetValidValues(customerGroup);

                //action
                B1ComboBox actionCombobox = form.ComboBoxes[Combobox.Action];
                // Keys are enum values written with the invariant culture, so LaunchReports can
                // cast the integer back to ReportEvent.
                var actions = new Dictionary<string, string>();
                actions.Add(Convert.ToInt32(ReportEvent.EmailButton).ToString(System.Globalization.CultureInfo.InvariantCulture), SboTranslation.Email);
                actions.Add(Convert.ToInt32(ReportEvent.PrintPreviewButton).ToString(System.Globalization.CultureInfo.InvariantCulture), Translation.PrintPreview);
                actions.Add(Convert.ToInt32(ReportEvent.PrintButton).ToString(System.Globalization.CultureInfo.InvariantCulture), SboTranslation.Print);
                actions.Add(Convert.ToInt32(ReportEvent.PdfButton).ToString(System.Globalization.CultureInfo.InvariantCulture), Translation.SaveAsFile);
                actionCombobox.SetValidValues(actions);
                actionCombobox.ExpandType = BoExpandType.et_DescriptionOnly;
                // Preselects the default action from base configuration. Its integer must be one
                // of the four keys added above.
                actionCombobox.SelectByValue((int)baseConfig.DefaultAccountBalanceAction);

                //age by
                B1ComboBox ageByCombobox = form.ComboBoxes["BOY_CB1"];
                // Same UID as Combobox.AgeBy, written as a literal.
                ageByCombobox.ExpandType = BoExpandType.et_DescriptionOnly;
                ageByCombobox.SetValidValues(AgeByController.GetAsValidValues());

                //Branches
                B1ComboBox branchCombobox = form.ComboBoxes["BOY_CB2"];
                Dictionary<string, string> allBranchtypes = ValidValuesHelper.Common.Branches;
                // Same "All" = -1 convention as the group combo. LaunchReports skips the branch
                // condition for -1.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", SboTranslation.All), ref allBranchtypes);
                branchCombobox.SetValidValues(allBranchtypes);
                branchCombobox.ExpandType = BoExpandType.et_DescriptionOnly;


                // Age method and "All groups" defaults are written to the data sources, which the
                // combos are bound to.
                form.UserDatasources[Userdatasource.AgeBy].ValueAsInteger = (int)baseConfig.AccountBalanceAgeMethod;
                form.UserDatasources[Userdatasource.BpGroup].ValueAsInteger = -1;
                //set initial values
                form.UserDatasources[Userdatasource.PropertiesSummary].ValueAsString = SboTranslation.Ignore;
                // Property filtering starts ignored ("Y") with an empty filter and AND mode. The
                // summary text matches that state until SetPropertiesData replaces all four.
                form.UserDatasources[Userdatasource.PropertiesAndOr].ValueAsString = PropertiesAll;
                form.UserDatasources[Userdatasource.PropertiesIgnore].ValueAsString = "Y";
                form.UserDatasources[Userdatasource.Properties].ValueAsString = string.Empty;
                // The worker sets this to "Y" while a run is in progress. Starting at "N" lets the
                // window close normally.
                form.UserDatasources[Userdatasource.IsCurrentlyExecuting].ValueAsString = "N";
                form.UserDatasources[Userdatasource.Branch].ValueAsString = "-1";
                // Preview is ticked only when the configuration says so. Otherwise the data source
                // keeps whatever value it starts with.
                if (baseConfig.AccountBalancePreviewIsDefault)
                {
                    form.UserDatasources[Userdatasource.Preview].ValueAsString = "Y";
                }

                // Prefills From and To with the same code, so GetFromTo gets a one-BP range.
                if (!string.IsNullOrEmpty(bpCardCode))
                {
                    form.UserDatasources[Userdatasource.From].ValueAsString = bpCardCode;
                    form.UserDatasources[Userdatasource.To].ValueAsString = bpCardCode;
                }

                // Definitions are scanned so that only the inputs some report can use are shown.
                Dictionary<string, CrystalReportDefinition> reports = CrystalReportDefinitionController.GetCrystalReportDefinitions();


                // Each flag becomes true if any parameter of any returned definition has the
                // matching name. hasDates stands for the posting from-date.
                bool hasDates = false;
                bool hasToDate = false;
                bool hasFromDueDate = false;
                bool hasToDueDate = false;
                bool hasFromDocDate = false;
                bool hasToDocDate = false;
                bool hasAgeBy = false;
                bool hasIncludeRt = false;
                bool hasBranch = false;

                // Only exact parameter names are compared. A definition with none of them leaves
                // all the optional inputs hidden.
                foreach (KeyValuePair<string, CrystalReportDefinition> report in reports)
                {
                    foreach (CrystalReportDefinitionParameter parameter in report.Value.Parameters)
                    {
                        if (parameter.ParameterName == "$[BOY_AB_TODATE]")
                        {
                            hasToDate = true;
                        }
                        else if (parameter.ParameterName == "$[BOY_AB_FROMDATE]")
                        {
                            hasDates = true;
                        }
                        else if (parameter.ParameterName == "$[BOY_AB_DUE_FROMDATE]")
                        {
                            hasFromDueDate = true;
                        }
                        else if (parameter.ParameterName == "$[BOY_AB_DUE_TODATE]")
                        {
                            hasToDueDate = true;
                        }
                        else if (parameter.ParameterName == "$[BOY_AB_DOC_FROMDATE]")
                        {
                            hasFromDocDate = true;
                        }
                        else if (parameter.ParameterName == "$[BOY_AB_DOC_TODATE]")
                        {
                            hasToDocDate = true;
                        }
                        else if (parameter.ParameterName == "$[BOY_AB_AGE_BY]")
                        {
                            hasAgeBy = true;
                        }
                        else if (parameter.ParameterName == "$[BOY_AB_INCLUDE_RT]")
                        {
                            hasIncludeRt = true;
                        }
                        else if (parameter.ParameterName == "$[BOY_AB_BRANCH]")
                        {
                            hasBranch = true;
                        }
                    }
                }

                // The posting to-date defaults to today only when a report declares that
                // parameter.
                if (hasToDate)
                {
                    form.UserDatasources[Userdatasource.ToDate].ValueAsDateTime = DateTime.Today;
                }
                // The shared "Posting date" caption shows if either end is used. Each end's label
                // and field depend on its own flag.
                form.Items[StaticText.PostingDate].Visible = hasToDate || hasDates;
                form.Items[StaticText.PostingFromDate].Visible = hasDates;
                form.Items[EditText.FromDate].Visible = hasDates;

                form.Items[StaticText.PostingToDate].Visible = hasToDate;
                form.Items[EditText.ToDate].Visible = hasToDate;

                // The due from-date parameter controls the "from" label and both due-date edit
                // fields.
                form.Items[StaticText.DueFromDate].Visible = hasFromDueDate;
                form.Items[EditText.FromDueDate].Visible = hasFromDueDate;
                form.Items[EditText.ToDueDate].Visible = hasFromDueDate;

                // The due to-date parameter controls the "Due date" caption and the "to" label.
                form.Items[StaticText.DueDate].Visible = hasToDueDate;
                form.Items[StaticText.DueToDate].Visible = hasToDueDate;

                // Document dates follow the same split as due dates: the from parameter controls
                // both edit fields, the to parameter controls the caption and the "to" label.
                form.Items[StaticText.DocFromDate].Visible = hasFromDocDate;
                form.Items[EditText.FromDocDate].Visible = hasFromDocDate;
                form.Items[EditText.ToDocDate].Visible = hasFromDocDate;

                form.Items[StaticText.DocDate].Visible = hasToDocDate;
                form.Items[StaticText.DocToDate].Visible = hasToDocDate;

                form.Items[StaticText.AgeBy].Visible = hasAgeBy;
                form.Items[Combobox.AgeBy].Visible = hasAgeBy;

                form.Items[StaticText.Branch].Visible = hasBranch;
                form.Items[Combobox.Branch].Visible = hasBranch;

                // The reconciled checkbox only matters for reports that read that parameter. The
                // SQL filter in LaunchReports still reads its value.
                form.Items[CheckBox.IncludeReconciledTransactions].Visible = hasIncludeRt;

                // With no posting-date parameter at all, a grey tip takes the place of the
                // posting-date row (DesignForm puts it there).
                if (!hasToDate && !hasDates)
                {
                    form.StaticTexts[StaticText.TipForMoreOptions].Visible = true;
                }
            }
        }
        /// <summary>
        /// Returns the saved layout for FormType. Only when none exists does it build the window,
        /// its data sources, controls and layout, then save it as XML for next time.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);
            // A null result means no saved layout, so the window is created at 365 by 300.
            if (form == null)
            {
                form = new B1Form(Translation.AccountBalance, FormType, BoFormBorderStyle.fbs_Fixed, 365, 300);

                // Both range lookups use the same customer-only condition, which matches the
                // CardType 'C' filter in LaunchReports' SQL.
                form.ChooseFromLists.Add(ChooseFromList.From, "2", false, SBO.UI.B1Conditions.CommonConditions.BpOnlyCustomers);
                form.ChooseFromLists.Add(ChooseFromList.To, "2", false, SBO.UI.B1Conditions.CommonConditions.BpOnlyCustomers);
                
                // Data sources are created before the controls that bind to them.
                form.UserDatasources.Add(Userdatasource.BpGroup, BoDataType.dt_LONG_NUMBER, 11);
                
                form.UserDatasources.Add(Userdatasource.DisplayBpWithZeroBalance, BoDataType.dt_SHORT_TEXT, 1);
                // The BP code sources hold up to 15 characters.
                form.UserDatasources.Add(Userdatasource.From, BoDataType.dt_SHORT_TEXT, 15);
                form.UserDatasources.Add(Userdatasource.PropertiesSummary, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.To, BoDataType.dt_SHORT_TEXT, 15);
                form.UserDatasources.Add(Userdatasource.Action, BoDataType.dt_LONG_NUMBER, 11);
                // Holds the raw property selection, up to 64 characters. Only the summary source
                // is shown to the user.
                form.UserDatasources.Add(Userdatasource.Properties, BoDataType.dt_SHORT_TEXT, 64);
                form.UserDatasources.Add(Userdatasource.PropertiesAndOr, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasource.PropertiesIgnore, BoDataType.dt_SHORT_TEXT, 1);
                // One-character "Y"/"N" flag shared with EventItem's close veto and the worker.
                form.UserDatasources.Add(Userdatasource.IsCurrentlyExecuting, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasource.Preview, BoDataType.dt_SHORT_TEXT, 1);     
                // Date sources take no length argument.
                form.UserDatasources.Add(Userdatasource.FromDate, BoDataType.dt_DATE);
                form.UserDatasources.Add(Userdatasource.ToDate, BoDataType.dt_DATE);
                form.UserDatasources.Add(Userdatasource.FromDueDate, BoDataType.dt_DATE);
                form.UserDatasources.Add(Userdatasource.ToDueDate, BoDataType.dt_DATE);
                form.UserDatasources.Add(Userdatasource.FromDocDate, BoDataType.dt_DATE);
                form.UserDatasources.Add(Userdatasource.ToDocDate, BoDataType.dt_DATE);
                // Numeric sources for age method and branch, cast or compared as integers in
                // LaunchReports.
                form.UserDatasources.Add(Userdatasource.AgeBy, BoDataType.dt_LONG_NUMBER);
                form.UserDatasources.Add(Userdatasource.IncludeReconciledTransactions, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasource.Branch, BoDataType.dt_LONG_NUMBER);

                //first column
                B1StaticText fromLabelStaticText = form.StaticTexts.Add(StaticText.BpCardCode, SboTranslation.BpCode, 50);
                // The number after each caption is that label's width.
                B1StaticText groupLabelStaticText = form.StaticTexts.Add(StaticText.BpGroup, SboTranslation.Group, 50);
                B1StaticText postingFromDateLabelStaticText = form.StaticTexts.Add(StaticText.From, SboTranslation.From, 30);
                B1StaticText postingToDateLabelStaticText = form.StaticTexts.Add(StaticText.To, SboTranslation.To, 30);

                //second column
                B1StaticText actionTextStaticText = form.StaticTexts.Add(StaticText.Action, Translation.Action, 50);
                // The date-row captions are 95 wide, so the from/to labels and fields line up
                // across the three rows.
                B1StaticText postingDateStaticText = form.StaticTexts.Add(StaticText.PostingDate, Translation.PostingDate, 95);
                B1StaticText dueDateStaticText = form.StaticTexts.Add(StaticText.DueDate, Translation.DueDate, 95);
                B1StaticText docDateStaticText = form.StaticTexts.Add(StaticText.DocDate, Translation.DocumentDate, 95);
                B1StaticText ageByStaticText = form.StaticTexts.Add(StaticText.AgeBy, Translation.AgeBy, 95);

                B1StaticText fromDateStaticText = form.StaticTexts.Add(StaticText.PostingFromDate, SboTranslation.From, 30);
                B1StaticText fromDueDateStaticText = form.StaticTexts.Add(StaticText.DueFromDate, SboTranslation.From, 30);
                B1StaticText fromDocDateStaticText = form.StaticTexts.Add(StaticText.DocFromDate, SboTranslation.From, 30);
                B1StaticText toDateStaticText = form.StaticTexts.Add(StaticText.PostingToDate, SboTranslation.To, 30);
                B1StaticText toDueDateStaticText = form.StaticTexts.Add(StaticText.DueToDate, SboTranslation.To, 30);
                B1StaticText toDocDateStaticText = form.StaticTexts.Add(StaticText.DocToDate, SboTranslation.To, 30);
                B1StaticText moreOptionTipStaticText = form.StaticTexts.Add(StaticText.TipForMoreOptions, Translation.ToGetMoreOptionsPleaseUpgradeTheCrystalReportLayout, 300);
                B1StaticText branchStaticText = form.StaticTexts.Add(StaticText.Branch, Translation.Branch, 50);

                // The tip starts hidden. OpenForm shows it only when no posting-date parameter
                // exists.
                moreOptionTipStaticText.ForeColorEx = System.Drawing.Color.Gray;
                moreOptionTipStaticText.TextStyle = BoTextStyle.ts_ITALIC;
                moreOptionTipStaticText.Visible = false;

                // Each range field is bound to its own data source and choose-from-list. EventItem
                // copies the chosen CardCode into that source.
                B1EditText fromEditText = form.EditTexts.Add(EditText.From, SboTranslation.From, Userdatasource.From);
                fromEditText.SetChooseFromList(ChooseFromList.From, "CardCode");

                B1EditText toEditText = form.EditTexts.Add(EditText.To, SboTranslation.To, Userdatasource.To);
                toEditText.SetChooseFromList(ChooseFromList.To, "CardCode");

                // The properties field shows the summary text and is read-only. Changes come only
                // through the Properties button and SetPropertiesData.
                B1EditText propertiesEditText = form.EditTexts.Add(EditText.Properties, SboTranslation.Properties, Userdatasource.PropertiesSummary, 220);
                propertiesEditText.Enabled = false;

                // From fields are 75 wide and to fields 74.
                B1EditText fromDateEditText = form.EditTexts.Add(EditText.FromDate, SboTranslation.From, Userdatasource.FromDate, 75);
                B1EditText toDateEditText = form.EditTexts.Add(EditText.ToDate, SboTranslation.To, Userdatasource.ToDate, 74);
                B1EditText fromDueDateEditText = form.EditTexts.Add(EditText.FromDueDate, SboTranslation.From, Userdatasource.FromDueDate, 75);
                B1EditText toDueDateEditText = form.EditTexts.Add(EditText.ToDueDate, SboTranslation.To, Userdatasource.ToDueDate, 74);
                B1EditText fromDocDateEditText = form.EditTexts.Add(EditText.FromDocDate, SboTranslation.From, Userdatasource.FromDocDate, 75);
                B1EditText toDocDateEditText = form.EditTexts.Add(EditText.ToDocDate, SboTranslation.To, Userdatasource.ToDocDate, 74);

                // Each combo is bound to a numeric data source, 220 wide.
                B1ComboBox groupComboBox = form.ComboBoxes.Add(Combobox.BpGroup, true, Userdatasource.BpGroup,220);
                B1ComboBox actionComboBox = form.ComboBoxes.Add(Combobox.Action, true, Userdatasource.Action, 220);
                B1ComboBox ageByComboBox = form.ComboBoxes.Add(Combobox.AgeBy, true, Userdatasource.AgeBy, 220);
                B1ComboBox branchComboBox = form.ComboBoxes.Add(Combobox.Branch, true, Userdatasource.Branch, 220);

                // EventItem reacts to this button and to OK by their UIDs. AddCancel supplies the
                // close button.
                B1Button propertiesButton = form.Buttons.Add(Button.Properties, SboTranslation.Properties);
                // The worker disables this OK button and the button with UID "2" during a run.
                form.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
                form.Buttons.AddCancel();

                // Checkboxes are bound to the one-character sources that LaunchReports compares to
                // "Y".
                B1CheckBox includeWithBalance = form.CheckBoxes.Add(CheckBox.DisplayBpWithZeroBalance, Translation.DisplayBusinessPartnerWithZeroBalance, Userdatasource.DisplayBpWithZeroBalance, 300);
                B1CheckBox preview = form.CheckBoxes.Add(CheckBox.Preview, Translation.PreviewBeforeExecution, Userdatasource.Preview, 300);
                B1CheckBox includeReconciledCheckBox = form.CheckBoxes.Add(CheckBox.IncludeReconciledTransactions, Translation.DisplayReconciledTransactions, Userdatasource.IncludeReconciledTransactions,300);


                //first column
                fromLabelStaticText.Move(5, 5);
                // Layout is relative: each control is placed right of or below one placed earlier.
                // Moving one control shifts everything chained after it.
                postingFromDateLabelStaticText.PlaceRightTo(fromLabelStaticText);
                fromEditText.PlaceRightTo(postingFromDateLabelStaticText);
                postingToDateLabelStaticText.PlaceRightTo(fromEditText);
                toEditText.PlaceRightTo(postingToDateLabelStaticText);

                // The second row starts under the BP row: group label and combo, then the
                // Properties button and summary field.
                groupLabelStaticText.PlaceBelow(fromLabelStaticText, 5);
                groupComboBox.PlaceBelow(fromEditText, 5);
                propertiesButton.PlaceBelow(groupLabelStaticText, 3);

                propertiesEditText.PlaceBelow(groupComboBox, 5);
                branchStaticText.PlaceBelow(propertiesButton, 5);
                branchComboBox.PlaceBelow(propertiesEditText, 8);

                actionTextStaticText.PlaceBelow(branchStaticText, 5);
                actionComboBox.PlaceBelow(branchComboBox,5);

                ageByStaticText.PlaceBelow(actionTextStaticText, 8);
                ageByComboBox.PlaceRightTo(ageByStaticText);
                
                //second column
                postingDateStaticText.PlaceBelow(ageByStaticText, 8);
                // The three date rows share one pattern: caption, "from" label, from field (gap
                // 5), "to" label (gap 3), to field (gap 3).
                fromDateStaticText.PlaceRightTo(postingDateStaticText);
                fromDateEditText.PlaceRightTo(fromDateStaticText, 5);
                toDateStaticText.PlaceRightTo(fromDateEditText,3);
                toDateEditText.PlaceRightTo(toDateStaticText, 3);

                dueDateStaticText.PlaceBelow(postingDateStaticText);
                fromDueDateStaticText.PlaceRightTo(dueDateStaticText);
                fromDueDateEditText.PlaceRightTo(fromDueDateStaticText, 5);
                toDueDateStaticText.PlaceRightTo(fromDueDateEditText,3);
                toDueDateEditText.PlaceRightTo(toDueDateStaticText, 3);

                docDateStaticText.PlaceBelow(dueDateStaticText);
                fromDocDateStaticText.PlaceRightTo(docDateStaticText);
                fromDocDateEditText.PlaceRightTo(fromDocDateStaticText, 5);
                toDocDateStaticText.PlaceRightTo(fromDocDateEditText, 3);
                toDocDateEditText.PlaceRightTo(toDocDateStaticText, 3);
                
                //page footer
                preview.PlaceAboveEx(Button.Ok, 5);
                // The footer checkboxes stack upward from OK, so they stay anchored to the bottom
                // whatever sits above them.
                includeReconciledCheckBox.PlaceAboveEx(preview);
                includeWithBalance.PlaceAboveEx(includeReconciledCheckBox);
                

                //group controls relevant only if more columns/rows in report
                moreOptionTipStaticText.Top = postingDateStaticText.Top;
                // The tip sits on the posting-date row, shifted right, in the space left when that
                // row is hidden.
                moreOptionTipStaticText.Left = postingDateStaticText.Left + 25;

                // Tab order runs through the range fields, combos and date fields in reading
                // order.
                form.SetTabOrder(fromEditText, toEditText, groupComboBox, actionComboBox, ageByComboBox, fromDateEditText, toDateEditText, fromDueDateEditText, toDueDateEditText, fromDocDateEditText, toDocDateEditText);

                form.AddSupportForHebrewLanguage();

                // Saving the layout lets later OpenForm calls skip this whole build path.
                form.SaveToXML();
            }
            // The returned form is set up further by OpenForm.
            return form;
        }
        /// <summary>
        /// Writes a property filter chosen in another window back onto the account-balance form and
        /// refreshes its summary, then brings that form to the front.
        /// </summary>
        public static void SetPropertiesData(B1Form parent, string properties, int numOfCheckedProperties, string ignoreProperties, string andOr)
        {
            // If the parent window is already gone, writing to it throws. The catch shows a
            // message instead of letting the exception escape.
            try
            {
                parent.UserDatasources[Userdatasource.Properties].ValueAsString = properties;
                parent.UserDatasources[Userdatasource.PropertiesIgnore].ValueAsString = ignoreProperties;
                parent.UserDatasources[Userdatasource.PropertiesAndOr].ValueAsString = andOr;

                // The summary is built from the same ignore and AND/OR values just stored.
                string propertiesSummaryText = GetPropertiesSummeryText(numOfCheckedProperties, andOr, ignoreProperties);

                parent.UserDatasources[Userdatasource.PropertiesSummary].ValueAsString = propertiesSummaryText;

                // Returns focus to the parent after the properties dialog.
                parent.Select();
            }
            catch (Exception ex)
            {
                // The exception's message is appended in parentheses so the user sees its cause.
                Notification.MessageBox(Translation.ErrorTheFormThatOpenedTheWindowHasBeenClosed + " (" + ex.Message + ")");
            }
        }
        /// <summary>
        /// Turns the filter state into the read-only summary text. Example: ignore "N", 3 checked,
        /// andOr "A" gives "3 " + the Properties caption + " ]AND[".
        /// </summary>
        private static string GetPropertiesSummeryText(int numOfCheckedProperties, string andOr, string ignoreProperties)
        {
            // Any ignore value other than "N", including "Y" and empty, shows the "ignore
            // properties" text.
            string propertiesSummaryText = Translation.IgnoreProperties;
            if (ignoreProperties == "N")
            {
                propertiesSummaryText = Translation.NoneOfTheProperties;
                if (numOfCheckedProperties > 0)
                {
                    // Only "A" counts as AND; every other value is shown as OR.
                    string formatedAndOr = andOr == "A" ? "AND" : "OR";

                    // With no property checked the result stays the "none of the properties" text,
                    // even though ignore is "N".
                    propertiesSummaryText = numOfCheckedProperties + " " + SboTranslation.Properties + " ]" + formatedAndOr + "[";
                }
            }
            return propertiesSummaryText;
        }
        /// <summary>
        /// Keeps the base help handling, then sets the topic for this window.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);

            e.TopicId = "BPAccountBalancePrinting";
        }

        /// <summary>
        /// Runs a batch on a background thread. It locks the window, runs every BP through the
        /// report controller, sends emails and SQL once at the end, and then unlocks the window
        /// whatever happened.
        /// </summary>
        public class WorkerClass
        {
            /// <summary>
            /// The form is owned by the UI; the worker reads its type and toggles its buttons and
            /// the executing flag.
            /// </summary>
            private readonly B1Form _eventForm;
            private readonly List<BusinessPartnerModel> _bpModels;
            private readonly ReportEvent _reportEvent;
            /// <summary>
            /// UIDs are passed in rather than read from the private structs. LaunchReports passes
            /// the IsCurrentlyExecuting source and the OK button.
            /// </summary>
            private readonly string _isCurrentlyExecutingUdsUid;
            private readonly string _buttonOkUid;
            private readonly AccountBalanceRunOptions _accountBalanceRunOptions;

            /// <summary>
            /// Stores the run inputs. The BP list is the one LaunchReports filtered and ordered
            /// with SQL.
            /// </summary>
            public WorkerClass(B1Form eventForm, List<BusinessPartnerModel> bpModels, ReportEvent reportEvent, string isCurrentlyExecutingUdsUid, string buttonOkUid, AccountBalanceRunOptions accountBalanceRunOptions)
            {
                _eventForm = eventForm;
                _buttonOkUid = buttonOkUid;
                _accountBalanceRunOptions = accountBalanceRunOptions;
                _isCurrentlyExecutingUdsUid = isCurrentlyExecutingUdsUid;
                _bpModels = bpModels;
                _reportEvent = reportEvent;
            }

            /// <summary>
            /// Thread entry point. Per-BP failures in bank-in handling are reported and skipped;
            /// other failures end the run through the outer catch. The finally block always resets
            /// the flag and buttons.
            /// </summary>
            public void Generer()
            {
                // Collects report errors from every BP so they can be shown together after the
                // emails are sent.
                List<ExecutionError> allErrors = new List<ExecutionError>();
                try
                {
                    // Counts one run, incremented before anything can fail.
                    Module.Feedback.AccountBalanceRuns++;

                    // Locks OK and the button with UID "2", and sets the flag EventItem checks, so
                    // the run cannot be restarted or its window closed.
                    _eventForm.Buttons[_buttonOkUid].Enabled = false;
                    _eventForm.Buttons["2"].Enabled = false;
                    _eventForm.UserDatasources[_isCurrentlyExecutingUdsUid].ValueAsString = "Y";

                    // A single controller spans the whole batch. BatchBegin gets the BP count for
                    // progress, and BatchIncrementCounter adds one per BP.
                    DiReportExecutionController diReportExecutionController = new DiReportExecutionController();

                    diReportExecutionController.BatchBegin(_bpModels.Count);
                    diReportExecutionController.Notify += Module.ShowNotificationFromExecution;

                    // Bank-in handling is active only if base configuration enables it and a
                    // configuration exists for this form type and action.
                    bool isBankInUsed = BaseConfigurationController.GetBaseConfiguration().UseBankInIntegration && ReportConfigurationController.HasConfigurations(FormType, _reportEvent);
                    // Accumulates emails and SQL actions from every executed BP so they are sent
                    // in one pass after the loop.
                    PostExecutionResult overAllPostExecutionResult = new PostExecutionResult();

                    // BPs are processed in list order, the ORDER BY chosen in LaunchReports.
                    foreach (BusinessPartnerModel bpModel in _bpModels)
                    {
                        // Each BP gets fresh report data seeded with a placeholder text. The
                        // bank-in step below may change it.
                        AccountBalanceData accountBalanceData = new AccountBalanceData("<<BANKIN INTEGRATION IS NOT ACTIVE IN BASE CONFIG>>", _accountBalanceRunOptions);
                        try
                        {
                            //Update should not run when in HANA, as it needs a lock on table RCT2
                            if (!Addon.IsHanaConnection)
                            {
                                // Runs before the report, so any bank data it stores in
                                // accountBalanceData is available to that report.
                                AccountBalanceController.HandelBankInIntegration(isBankInUsed, accountBalanceData, bpModel, _accountBalanceRunOptions);
                            }    
                        }   
                        catch (Exception e)
                        {
                            // A bank-in failure only produces a status bar error; the report for
                            // that BP still runs.
                            Notification.StatusbarError("Could not update BankInformation for {0} - {1}", bpModel.BpCode, e);
                        }


                        // Report input for one BP: the source kind, the OCRD key with the BP code,
                        // the BP's language from the query, and the balance data.
                        ExternalFormPrintingData externalFormPrintingData = new ExternalFormPrintingData(ExternalPrintSource.AccountBalancePrinting, "OCRD", bpModel.BpCode, bpModel.Lang, accountBalanceData);
                        PostExecutionResult postExecutionResult = new PostExecutionResult();

                        // Every run gets a new GUID string, and the window's form type selects the
                        // matching configurations.
                        ExecutionResult result = diReportExecutionController.ReactToEventBatchRun(_eventForm.TypeEx, _reportEvent, externalFormPrintingData, postExecutionResult, Guid.NewGuid().ToString(), ExecutionSource.Window);

                        // Results are merged only from executed runs. EventParameters is
                        // overwritten each time, so the last executed BP's value is the one passed
                        // on.
                        if (result.Executed)
                        {
                            overAllPostExecutionResult.CreatedEmails.AddRange(postExecutionResult.CreatedEmails);
                            overAllPostExecutionResult.SqlActions.AddRange(postExecutionResult.SqlActions);
                            overAllPostExecutionResult.EventParameters = postExecutionResult.EventParameters;
                        }

                        // Errors are collected whether the run executed or not.
                        foreach (var error in result.Errors)
                        {
                            // Prefixes each description with the BP so the combined error list
                            // shows which partner failed.
                            error.Description = string.Format("{0}: {1} - {2}", SboTranslation.BusinessPartner, bpModel, error.Description);
                            allErrors.Add(error);
                        }

                        // Counts the BP as done even when it produced errors.
                        diReportExecutionController.BatchIncrementCounter(1);
                    }

                    // Runs after every BP is processed; the merged emails and SQL actions are sent
                    // with the error list in one call.
                    DiCreatedEmailController diCreatedEmailController = new DiCreatedEmailController();
                    diCreatedEmailController.Notify += Module.ShowNotificationFromExecution;
                    DiBatchExecutionHelper.SendEmailsAndExecuteSql(diCreatedEmailController, null, allErrors, overAllPostExecutionResult, _eventForm.TypeEx, ExecutionSource.Window, overAllPostExecutionResult.EventParameters);

                    // Closes the batch only after the emails are sent.
                    diReportExecutionController.BatchEnd();

                    // Reports completion even when errors were collected; those are shown in the
                    // separate error form below.
                    Notification.StatusbarSuccess(Translation.PrintingComplete);

                    // The error form opens only when at least one BP produced an error.
                    if (allErrors.Count > 0)
                    {
                        ExecutionErrorForm.OpenForm(allErrors);
                    }
                }
                catch (Exception exception)
                {
                    // Anything not caught per BP ends the loop and is shown here; the finally
                    // block still unlocks the window.
                    Addon.ShowError(exception);
                }
                finally
                {
                    // Clearing the flag lets EventItem allow closing again, and both buttons are
                    // re-enabled for another run.
                    _eventForm.UserDatasources[_isCurrentlyExecutingUdsUid].ValueAsString = "N";
                    _eventForm.Buttons[_buttonOkUid].Enabled = true;
                    _eventForm.Buttons["2"].Enabled = true;
                }
            }
        }

        /// <summary>
        /// Button UIDs that EventItem and the worker look up by value.
        /// </summary>
        private struct Button
        {
            public const string Properties = "BOY_12";
            public const string Ok = "BOY_13";
        }

        /// <summary>
        /// Checkbox item UIDs; their values go through the Userdatasource sources of the same
        /// names.
        /// </summary>
        private struct CheckBox
        {
            public const string DisplayBpWithZeroBalance = "BOY_11";
            public const string Preview = "BOY_26";
            public const string IncludeReconciledTransactions = "BOY_CK1";
        }

        /// <summary>
        /// Choose-from-list UIDs paired with the From and To edit fields in EventItem and
        /// DesignForm.
        /// </summary>
        private struct ChooseFromList
        {
            public const string From = "BOY_8";
            public const string To = "BOY_9";
        }

        /// <summary>
        /// Combo item UIDs; each is bound to the Userdatasource entry of the same name.
        /// </summary>
        private struct Combobox
        {
            public const string BpGroup = "BOY_10";
            public const string Action = "BOY_19";
            /// <summary>
            /// OpenForm reads this combo by the literal "BOY_CB1", so both must stay equal.
            /// </summary>
            public const string AgeBy = "BOY_CB1";
            public const string Branch = "BOY_CB2";
        }

        /// <summary>
        /// Edit field UIDs. The date fields' visibility is set in OpenForm from the report
        /// parameters found.
        /// </summary>
        private struct EditText
        {
            public const string From = "BOY_5";
            public const string To = "BOY_6";
            public const string Properties = "BOY_7";
            public const string FromDate = "BOY_E1";
            public const string ToDate = "BOY_29";
            public const string FromDueDate = "BOY_E2";
            public const string ToDueDate = "BOY_E3";
            public const string FromDocDate = "BOY_E4";
            public const string ToDocDate = "BOY_E5"; 
            
        }

        /// <summary>
        /// Label UIDs, several of which are shown or hidden by OpenForm according to report
        /// parameters.
        /// </summary>
        private struct StaticText
        {
            public const string BpCardCode = "BOY_1";
            public const string From = "BOY_2";
            public const string To = "BOY_3";
            public const string BpGroup = "BOY_4";
            public const string Action = "BOY_20";
            public const string PostingDate = "BOY_28";
            public const string DueDate = "BOY_S1";
            public const string DocDate = "BOY_S2";
            public const string PostingFromDate = "BOY_S3";
            public const string DueFromDate = "BOY_S4";
            public const string DocFromDate = "BOY_S5";
            public const string PostingToDate = "BOY_S6";
            public const string DueToDate = "BOY_S7";
            public const string DocToDate = "BOY_S8";
            public const string AgeBy = "BOY_S9";
            public const string TipForMoreOptions = "BOY_S10";
            public const string Branch = "BOY_S11";
        }

        /// <summary>
        /// User data source UIDs that hold all form state read by LaunchReports, SetPropertiesData
        /// and the worker.
        /// </summary>
        private struct Userdatasource
        {
            public const string PropertiesIgnore = "BOY_22";
            public const string PropertiesAndOr = "BOY_23";
            public const string Properties = "BOY_24";
            public const string From = "BOY_14";
            public const string To = "BOY_15";
            public const string PropertiesSummary = "BOY_16";
            public const string BpGroup = "BOY_17";
            public const string DisplayBpWithZeroBalance = "BOY_18";
            public const string Action = "BOY_21";
            /// <summary>
            /// Shared by EventItem's close veto and WorkerClass; LaunchReports passes it to the
            /// worker as the flag UID.
            /// </summary>
            public const string IsCurrentlyExecuting = "BOY_25";
            public const string Preview = "BOY_27";
            public const string FromDate = "BOY_U1";
            public const string ToDate = "BOY_30";
            public const string FromDueDate = "BOY_U2";
            public const string ToDueDate = "BOY_U3";
            public const string FromDocDate = "BOY_U4";
            public const string ToDocDate = "BOY_U5";
            public const string AgeBy = "BOY_U6";
            public const string IncludeReconciledTransactions = "BOY_U7";
            public const string Branch = "BOY_U8";
        }

        
    }
}
