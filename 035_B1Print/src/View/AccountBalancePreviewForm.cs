/*
 * Shows a preview grid of customer account balances for a chosen set of business partners and lets
 * the user pick which of them to run the account balance reports for. OpenForm builds or reloads
 * the form, runs a database-specific balance query into the result data table, formats the grid
 * and stores the run options in user datasources. When Ok is pressed, LaunchReports reads the
 * ticked rows and those stored options back and hands them to AccountBalanceForm.WorkerClass on a
 * new thread. The select buttons and a double click on the tick column header change the ticks,
 * and closing is refused while the executing flag holds Yes. The stored options are the only link
 * between the opening call and the later button press, so OpenForm must fill them before Ok is
 * used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Elderix.Utilities;
using SAPbouiCOM;
using SBO;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using B1Print.Control;
using B1Print.IXVONIX;
using B1Print.Model;

namespace B1Print.View
{
    /// <summary>
    /// Adapter for the preview form: EventItem dispatches this form's events, and the static
    /// members build, fill and read the form.
    /// </summary>
    public class AccountBalancePreviewForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type string shared by the constructor, the filter in EventItem and DesignForm,
        /// which loads or saves the layout under this key.
        /// </summary>
        public const string FormType = "BOY_95_ABPRE";

        public AccountBalancePreviewForm(AddonData addonData)
            : base(addonData)
        {
            // Registers the form type this adapter handles; EventItem still checks FormTypeEx
            // itself before acting.
            DefinedFormType = FormType;
        }

        /// <summary>
        /// Handles item events for this form; each matching branch returns, so a single event
        /// triggers at most one action.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handler runs first for every event, including those of other form types.
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.Ok))
                {
                    LaunchReports(eventForm);
                    return;
                }

                if (pVal.IsItemPressed(Button.SelectAll))
                {
                    SelectAll(eventForm);
                    return;
                }

                if (pVal.IsItemPressed(Button.SelectNone))
                {
                    SelectNone(eventForm);
                    return;
                }

                // A double click after the action, on the tick column of the result grid at row -1
                // (the row the event reports for the column title), toggles all ticks at once
                // instead of one row.
                if (pVal.EventType == BoEventTypes.et_DOUBLE_CLICK && pVal.BeforeAction == false && pVal.Row == -1 && pVal.ItemUID == Grid.Result && pVal.ColUID == DataTable.Result.Columns.Checked)
                {
                    SelectOrdeselctAll(eventForm);
                    return;
                }

                // Before the close happens, the executing flag is checked; this is the flag whose
                // UID LaunchReports hands to the worker.
                if (pVal.EventType == BoEventTypes.et_FORM_CLOSE
                    && pVal.BeforeAction
                    && eventForm.UserDatasources[Userdatasource.IsCurrentlyExecuting].ValueAsString == StringHelper.Yes)
                {
                    Notification.MessageBox(Translation.YouCannotCloseThisWindowWhileExecutingBatchRun);
                    // Setting BubbleEvent to false on a before-action event cancels the close, so
                    // the form stays open while the flag is Yes.
                    pVal.BubbleEvent = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Unticks every row of the result table; Freeze keeps the form from redrawing per row, and
        /// the using block ends the freeze scope even if a row throws.
        /// </summary>
        private static void SelectNone(B1Form eventForm)
        {
            using (eventForm.Freeze())
            {
                foreach (B1DataRow dataRow in eventForm.DataTables[DataTable.Result.Uid].Rows)
                {
                    dataRow.SetValue(DataTable.Result.Columns.Checked, false);
                }
            }
        }

        /// <summary>
        /// Ticks every row, the mirror of SelectNone; an empty table leaves nothing to change.
        /// </summary>
        private static void SelectAll(B1Form eventForm)
        {
            using (eventForm.Freeze())
            {
                foreach (B1DataRow dataRow in eventForm.DataTables[DataTable.Result.Uid].Rows)
                {
                    dataRow.SetValue(DataTable.Result.Columns.Checked, true);
                }
            }
        }

        /// <summary>
        /// Gathers the ticked partners and the run options saved by OpenForm, then starts the
        /// report worker on its own thread so the UI event returns at once.
        /// </summary>
        private static void LaunchReports(B1Form eventForm)
        {
            var bpModels = new List<BusinessPartnerModel>();

            B1DataTable resultTable = eventForm.DataTables[DataTable.Result.Uid];

            for (int i = 0; i < resultTable.Rows.Count; i++)
            {
                // Only rows whose tick column reads Yes are collected; since the query fills that
                // column with 'Y', every row counts as ticked until the user changes it.
                if (resultTable.GetValueAsString(DataTable.Result.Columns.Checked, i) == StringHelper.Yes)
                {
                    // Language stays null unless the company uses multi-language support, so in
                    // single-language setups the worker gets no language per partner.
                    int? languageId = null;

                    if (B1CompanyInfo.GetCompanyInfo().MultiLanguageSupport)
                    {
                        languageId = resultTable.GetValueAsInteger(DataTable.Result.Columns.BpLanguage, i);
                    }

                    bpModels.Add(new BusinessPartnerModel(
                        bpCode: resultTable.GetValueAsString(DataTable.Result.Columns.BpCode, i),
                        bpLanguage: languageId));
                }
            }

            // With nothing ticked, the run stops here with a status bar warning and no thread is
            // started.
            if (bpModels.Count <= 0)
            {
                Notification.StatusbarWarning(SboTranslation.NoData);
                return;
            }

            // The report event and options come back from the user datasources that OpenForm
            // wrote; enum values round-trip through their integer form.
            var reportEvent = (ReportEvent)eventForm.UserDatasources[Userdatasource.ReportEvent].ValueAsInteger;

            DateTime postingFromDate = eventForm.UserDatasources[Userdatasource.PostingFromDate].ValueAsDateTime;
            DateTime postingToDate = eventForm.UserDatasources[Userdatasource.PostingToDate].ValueAsDateTime;
            DateTime dueFromDate = eventForm.UserDatasources[Userdatasource.DueFromDate].ValueAsDateTime;
            DateTime dueToDate = eventForm.UserDatasources[Userdatasource.DueToDate].ValueAsDateTime;
            DateTime docFromDate = eventForm.UserDatasources[Userdatasource.DocFromDate].ValueAsDateTime;
            DateTime docToDate = eventForm.UserDatasources[Userdatasource.DocToDate].ValueAsDateTime;
            bool includeReconciledTransactions = eventForm.UserDatasources[Userdatasource.IncludeReconciledTransactions].ValueAsBoolean;
            // A branch of -1 means no branch filter in the queries built by GetSqlForHana and
            // GetSqlForMssql.
            int branch = eventForm.UserDatasources[Userdatasource.Branch].ValueAsInteger;
            var ageMethod = (AccountBalanceAgeMethod)eventForm.UserDatasources[Userdatasource.AgeMethod].ValueAsInteger;

            // Arguments are positional in the order document dates, due dates, posting dates,
            // which differs from the order they were read above, so a reordering here would swap
            // date ranges.
            var accountBalanceRunOptions = new AccountBalanceRunOptions(
                docFromDate,
                docToDate,
                dueFromDate,
                dueToDate,
                postingFromDate,
                postingToDate,
                ageMethod,
                includeReconciledTransactions,
                branch);

            // The worker gets the form, the chosen partners and the UIDs of the executing flag and
            // the Ok button; the form-close check above relies on that same flag.
            var workerClass = new AccountBalanceForm.WorkerClass(
                eventForm,
                bpModels,
                reportEvent,
                Userdatasource.IsCurrentlyExecuting,
                Button.Ok,
                accountBalanceRunOptions);

            // A new Thread is a foreground thread by default, so the process keeps running until
            // Generer returns; LaunchReports does not wait for it.
            var workerThread = new Thread(workerClass.Generer);
            workerThread.Start();
        }

        /// <summary>
        /// Builds or reloads the preview form, fills it with one balance row per matching customer
        /// and saves the options for LaunchReports; bpModels must hold at least one partner, as the
        /// card code list below shows.
        /// </summary>
        public static void OpenForm(
            IEnumerable<BusinessPartnerModel> bpModels,
            ReportEvent reportEvent,
            AccountBalanceRunOptions accountBalanceRunOptions)
        {
            B1Form eventForm = DesignForm();

            using (eventForm.Freeze())
            {
                eventForm.EnableMenu("519", false); // Payments
                eventForm.EnableMenu("520", false); // Receipts
                eventForm.EnableMenu("7176", false); // Calculation
                eventForm.EnableMenu("6657", false); // Reconciliation

                // Builds a quoted, comma-separated list for the SQL IN clause, each code first
                // passed through PrepareAsSqlValue: codes C001 and C002 give "'C001', 'C002', "
                // before the trim below.
                string commaSeparatedCardCodes = bpModels.Aggregate(
                    string.Empty,
                    (current, bpModel) => current + string.Format("'{0}', ", bpModel.BpCode.PrepareAsSqlValue()));
                // Removes the trailing comma and space, giving "'C001', 'C002'". An empty bpModels
                // leaves an empty string and Remove(-2) throws ArgumentOutOfRangeException, so
                // callers must pass at least one partner.
                commaSeparatedCardCodes = commaSeparatedCardCodes.Remove(commaSeparatedCardCodes.Length - 2);

                // The query text differs per database, but both variants use the same date
                // parameter names, which are bound below.
                DataLayerCommand dataLayerCommand = new DataLayerCommand(
                    (Addon.IsHanaConnection
                        ? GetSqlForHana(accountBalanceRunOptions, commaSeparatedCardCodes)
                        : GetSqlForMssql(accountBalanceRunOptions, commaSeparatedCardCodes)).ToString());

                // Dates are bound with the time zeroed, and the BETWEEN ranges in the queries
                // include both end dates.
                dataLayerCommand.AddParameter("@from", accountBalanceRunOptions.PostingFromDate, DateTimeParameterOptions.OnlyDatePartWithZeroedTime);
                dataLayerCommand.AddParameter("@to", accountBalanceRunOptions.PostingToDate, DateTimeParameterOptions.OnlyDatePartWithZeroedTime);
                dataLayerCommand.AddParameter("@fromDue", accountBalanceRunOptions.DueFromDate, DateTimeParameterOptions.OnlyDatePartWithZeroedTime);
                dataLayerCommand.AddParameter("@toDue", accountBalanceRunOptions.DueToDate, DateTimeParameterOptions.OnlyDatePartWithZeroedTime);
                dataLayerCommand.AddParameter("@fromDoc", accountBalanceRunOptions.DocFromDate, DateTimeParameterOptions.OnlyDatePartWithZeroedTime);
                dataLayerCommand.AddParameter("@toDoc", accountBalanceRunOptions.DocToDate, DateTimeParameterOptions.OnlyDatePartWithZeroedTime);

                // HANA runs the parsed HANA command text with upper-casing turned off, while SQL
                // Server runs the text with the parameter values already filled in.
                if (Addon.IsHanaConnection)
                {
                    eventForm.DataTables[DataTable.Result.Uid].ExecuteQuery(dataLayerCommand.CommandTextAsHanaSql, QueryParsingOptions.AlreadyParsedDontParseToUpperCase);
                }
                else
                {
                    eventForm.DataTables[DataTable.Result.Uid].ExecuteQuery(dataLayerCommand.CommandTextWithPreparedParameters);
                }

                // Formatting comes after the query because the grid columns it changes are those
                // of the query result, whose aliases are the column UIDs.
                FormatGrid(eventForm);

                // These values are the only source LaunchReports has for the run options, so every
                // option it reads must be written here.
                eventForm.UserDatasources[Userdatasource.ReportEvent].ValueAsInteger = Convert.ToInt32(reportEvent);
                eventForm.UserDatasources[Userdatasource.PostingFromDate].ValueAsDateTime = accountBalanceRunOptions.PostingFromDate;
                eventForm.UserDatasources[Userdatasource.PostingToDate].ValueAsDateTime = accountBalanceRunOptions.PostingToDate;
                eventForm.UserDatasources[Userdatasource.DueFromDate].ValueAsDateTime = accountBalanceRunOptions.DueFromDate;
                eventForm.UserDatasources[Userdatasource.DueToDate].ValueAsDateTime = accountBalanceRunOptions.DueToDate;
                eventForm.UserDatasources[Userdatasource.DocFromDate].ValueAsDateTime = accountBalanceRunOptions.DocFromDate;
                eventForm.UserDatasources[Userdatasource.DocToDate].ValueAsDateTime = accountBalanceRunOptions.DocToDate;
                eventForm.UserDatasources[Userdatasource.AgeMethod].ValueAsInteger = (int)accountBalanceRunOptions.AgeMethod;
                eventForm.UserDatasources[Userdatasource.IncludeReconciledTransactions].ValueAsBoolean = accountBalanceRunOptions.IncludeReconciledTransactions;
                eventForm.UserDatasources[Userdatasource.Branch].ValueAsInteger = accountBalanceRunOptions.Branch;
            }
        }

        /// <summary>
        /// Builds the HANA query as one grouped select over journal lines joined to partners. It is
        /// restricted to customers ('C') in the code list, with an optional branch filter and three
        /// inclusive date ranges.
        /// </summary>
        private static SqlBuilder GetSqlForHana(AccountBalanceRunOptions accountBalanceRunOptions, string cardCodesToUseAsSqlCondition)
        {
            var builder = new SqlBuilder();

            builder.AppendFormat("SELECT ");
            // Every row starts ticked because the tick column is the literal 'Y'.
            builder.AppendFormat("'Y' AS {0},", DataTable.Result.Columns.Checked);
            builder.AppendFormat("T0.ShortName AS {0}, ", DataTable.Result.Columns.BpCode);
            builder.AppendFormat("MIN(T1.CardName) AS {0},", DataTable.Result.Columns.BpName);
            builder.AppendFormat("MIN(T1.LangCode) AS {0}, ", DataTable.Result.Columns.BpLanguage);
            // With reconciled transactions included, the balance is the full debit minus credit;
            // otherwise it is the open amount. A line with Debit 100, Credit 0 and BalDueDeb 40
            // adds 100 in the first case and 40 in the second.
            builder.AppendFormat(
                accountBalanceRunOptions.IncludeReconciledTransactions
                    ? "SUM(T0.Debit-T0.Credit) AS {0} "
                    : "SUM(T0.BalDueDeb-T0.BalDueCred) AS {0} ",
                DataTable.Result.Columns.BpBalance);

            builder.AppendFormat("FROM JDT1 T0");
            builder.AppendFormat("JOIN OCRD T1 ON T0.ShortName = T1.CardCode");

            builder.AppendFormat("WHERE T1.CardType = 'C'");
            builder.AppendFormat("AND T0.ShortName IN (" + cardCodesToUseAsSqlCondition + ") ");

            // -1 skips the branch filter; any other value is appended as a number into the text.
            if (accountBalanceRunOptions.Branch != -1)
            {
                builder.AppendFormat("AND T0.BPLId = " + accountBalanceRunOptions.Branch + " ");
            }

            builder.AppendFormat("AND T0.RefDate BETWEEN @from AND @to");
            builder.AppendFormat("AND T0.DueDate BETWEEN @fromDue AND @toDue");
            builder.AppendFormat("AND T0.TaxDate BETWEEN @fromDoc AND @toDoc");

            // Without reconciled transactions, a line is kept only if some open amount in local or
            // foreign currency is non-zero and its reconciliation rows do not fully match it.
            if (!accountBalanceRunOptions.IncludeReconciledTransactions)
            {
                builder.AppendFormat("AND ");
                builder.AppendFormat("(T0.BalDueDeb<>0 OR T0.BalDueCred<>0 OR T0.BalFcDeb<>0 OR T0.BalFcCred<>0)");

                builder.AppendFormat("AND ");
                builder.AppendFormat("(");
                // The first two subqueries compare the debit-side and credit-side reconciled sums
                // with the line amount. For a line with no reconciliation rows the sums are NULL,
                // so those comparisons are not true, and the IS NULL test below keeps the line.
                builder.AppendFormat("(SELECT ");
                builder.AppendFormat("SUM(TS0.ReconSum)");
                builder.AppendFormat("FROM ITR1 TS0 ");
                builder.AppendFormat("WHERE TS0.TransId = T0.TransId ");
                builder.AppendFormat("AND TS0.TransRowId=T0.Line_ID ");
                builder.AppendFormat("AND TS0.IsCredit = 'D') <> T0.Debit-T0.Credit");
                builder.AppendFormat("OR");
                builder.AppendFormat("(SELECT ");
                builder.AppendFormat("SUM(TS0.ReconSum)");
                builder.AppendFormat("FROM ITR1 TS0 ");
                builder.AppendFormat("WHERE TS0.TransId = T0.TransId ");
                builder.AppendFormat("AND TS0.TransRowId=T0.Line_ID ");
                builder.AppendFormat("AND TS0.IsCredit = 'C') <> T0.Credit-T0.Debit");
                builder.AppendFormat("OR");
                builder.AppendFormat("(SELECT ");
                builder.AppendFormat("SUM(TS0.ReconSum)");
                builder.AppendFormat("FROM ITR1 TS0 ");
                builder.AppendFormat("WHERE TS0.TransId = T0.TransId ");
                builder.AppendFormat("AND TS0.TransRowId=T0.Line_ID) IS NULL");
                builder.AppendFormat(")");
            }

            builder.AppendFormat("GROUP BY T0.ShortName");

            // The sort order comes from the base configuration; a value outside the six cases
            // throws ArgumentOutOfRangeException and no query runs.
            switch (BaseConfigurationController.GetBaseConfiguration().AccountBalanceSortingMethod)
            {
                case AccountBalanceSortingMethod.ByBalanceAsc:
                    builder.AppendFormat("ORDER BY SUM(T0.BalDueDeb-T0.BalDueCred) ");
                    break;
                case AccountBalanceSortingMethod.ByBalanceDesc:
                    builder.AppendFormat("ORDER BY SUM(T0.BalDueDeb-T0.BalDueCred) DESC ");
                    break;
                case AccountBalanceSortingMethod.ByCardCodeAsc:
                    builder.AppendFormat("ORDER BY T0.ShortName ");
                    break;
                case AccountBalanceSortingMethod.ByCardCodeDesc:
                    builder.AppendFormat("ORDER BY T0.ShortName DESC ");
                    break;
                case AccountBalanceSortingMethod.ByCardNameAsc:
                    builder.AppendFormat("ORDER BY MIN(T1.CardName) ");
                    break;
                case AccountBalanceSortingMethod.ByCardNameDesc:
                    builder.AppendFormat("ORDER BY MIN(T1.CardName) DESC ");
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return builder;
        }

        /// <summary>
        /// Builds the SQL Server query. Both branches fill a DATA common table expression and then
        /// group it per partner, and the sort order comes from the base configuration read once at
        /// the start.
        /// </summary>
        private static SqlBuilder GetSqlForMssql(AccountBalanceRunOptions accountBalanceRunOptions, string cardCodesToUseAsSqlCondition)
        {
            var builder = new SqlBuilder();

            BaseConfiguration baseConfiguration = BaseConfigurationController.GetBaseConfiguration();

            // Without reconciled transactions, DATA is the union of three parts. The first two are
            // credit lines and debit lines reconciled after the posting to-date, with the
            // reconciled amounts added back. The third is still-open lines with no reconciliation
            // after that date.
            if (!accountBalanceRunOptions.IncludeReconciledTransactions)
            {
                builder.AppendFormat("WITH DATA AS");
                builder.AppendFormat("(");

                // This first select fixes DATA's column names ShortName, CardName, LangCode, Debit
                // and Credit; the later UNION ALL parts take these names by position.
                builder.AppendFormat("SELECT ");
                builder.AppendFormat("MAX(T0.ShortName) AS ShortName, ");
                builder.AppendFormat("MAX(T4.CardName) AS CardName,");
                builder.AppendFormat("MAX(T4.LangCode) AS LangCode,");
                builder.AppendFormat("0 AS Debit, ");
                // Credit is the current open credit plus what was reconciled on credit rows after
                // @to. With BalDueCred 200 and ReconSum rows summing to 300, it is 200 + 300 =
                // 500, and Debit is 0.
                builder.AppendFormat("MAX(T0.BalDueCred) + SUM(T1.ReconSum) AS Credit");

                builder.AppendFormat("FROM JDT1 T0  ");
                builder.AppendFormat("JOIN ITR1 T1 ON T1.TransId = T0.TransId AND T1.TransRowId = T0.Line_ID  ");
                builder.AppendFormat("JOIN OITR T2 ON T2.ReconNum = T1.ReconNum   ");
                builder.AppendFormat("JOIN OCRD T4 ON T4.CardCode = T0.ShortName    ");

                // WHERE 1=1 lets every following condition, including the optional branch test,
                // start with AND.
                builder.AppendFormat("WHERE 1=1");

                if (accountBalanceRunOptions.Branch != -1)
                {
                    builder.AppendFormat("AND T0.BPLId =" + accountBalanceRunOptions.Branch + " ");
                }

                builder.AppendFormat("AND T0.RefDate BETWEEN @from AND @to");
                builder.AppendFormat("AND T0.DueDate BETWEEN @fromDue AND @toDue");
                builder.AppendFormat("AND T0.TaxDate BETWEEN @fromDoc AND @toDoc");
                builder.AppendFormat("AND T4.CardType = 'C'");
                builder.AppendFormat("AND T4.CardCode IN ({0})", cardCodesToUseAsSqlCondition);
                // Only reconciliations dated after the posting to-date are added back; those on or
                // before it stay out of the amount.
                builder.AppendFormat("AND T2.ReconDate > @to ");
                builder.AppendFormat("AND T1.IsCredit = 'C'");

                // Grouping by transaction, line and branch name yields one row per journal line,
                // which is why the partner and amount columns are wrapped in MAX.
                builder.AppendFormat("GROUP BY T0.TransId, T0.Line_ID, T0.BPLName ");
                // <>- compares with the negated sum, so a line is dropped only when its open
                // credit equals minus the reconciled sum in both foreign and local currency.
                builder.AppendFormat("HAVING MAX(T0.BalFcCred) <>- SUM(T1.ReconSumFC) OR MAX(T0.BalDueCred) <>- SUM(T1.ReconSum)   ");

                builder.AppendFormat("UNION ALL ");
                builder.AppendFormat("SELECT ");
                builder.AppendFormat("MAX(T0.ShortName), ");
                builder.AppendFormat("MAX(T4.CardName),");
                builder.AppendFormat("MAX(T4.LangCode),");
                // The debit part mirrors the first: the fourth column is the open debit plus the
                // reconciled debit-side sums, and the fifth, Credit, is 0.
                builder.AppendFormat("MAX(T0.BalDueDeb) + SUM(T1.ReconSum),");
                builder.AppendFormat("0");

                builder.AppendFormat("FROM dbo.JDT1 T0  ");
                builder.AppendFormat("JOIN dbo.ITR1 T1 ON T1.TransId = T0.TransId  AND  T1.TransRowId = T0.Line_ID   ");
                builder.AppendFormat("JOIN dbo.OITR T2 ON T2.ReconNum = T1.ReconNum   ");
                builder.AppendFormat("JOIN dbo.OCRD T4 ON T4.CardCode = T0.ShortName    ");

                builder.AppendFormat("WHERE 1=1");

                if (accountBalanceRunOptions.Branch != -1)
                {
                    builder.AppendFormat("AND T0.BPLId =" + accountBalanceRunOptions.Branch + " ");
                }

                builder.AppendFormat("AND T0.RefDate BETWEEN @from AND @to");
                builder.AppendFormat("AND T0.DueDate BETWEEN @fromDue AND @toDue");
                builder.AppendFormat("AND T0.TaxDate BETWEEN @fromDoc AND @toDoc");
                // Unlike the credit part, this part also requires a non-zero partner balance on
                // OCRD.
                builder.AppendFormat("AND T4.Balance <> 0");
                builder.AppendFormat("AND T4.CardType = 'C'  ");
                builder.AppendFormat("AND T4.CardCode IN ({0})", cardCodesToUseAsSqlCondition);
                builder.AppendFormat("AND T2.ReconDate > @to");
                builder.AppendFormat("AND T1.IsCredit = 'D'  ");

                builder.AppendFormat("GROUP BY T0.TransId, T0.Line_ID, T0.BPLName ");
                builder.AppendFormat("HAVING MAX(T0.BalFcDeb) <>- SUM(T1.ReconSumFC) OR  MAX(T0.BalDueDeb) <>- SUM(T1.ReconSum)");

                builder.AppendFormat("UNION ALL ");
                builder.AppendFormat("SELECT ");
                builder.AppendFormat("MAX(T0.ShortName), ");
                builder.AppendFormat("MAX(T2.CardName),");
                builder.AppendFormat("MAX(T2.LangCode),");
                // The third part takes the line's current open debit and credit as they are, since
                // no reconciliation after @to touched it.
                builder.AppendFormat("MAX(T0.BalDueDeb), ");
                builder.AppendFormat("MAX(T0.BalDueCred)");

                builder.AppendFormat("FROM  dbo.JDT1 T0  ");
                builder.AppendFormat("JOIN dbo.OJDT T1  ON  T1.TransId = T0.TransId   ");
                builder.AppendFormat("JOIN dbo.OCRD T2  ON  T2.CardCode = T0.ShortName    ");

                builder.AppendFormat("WHERE 1=1");

                if (accountBalanceRunOptions.Branch != -1)
                {
                    builder.AppendFormat("AND T0.BPLId =" + accountBalanceRunOptions.Branch + " ");
                }

                builder.AppendFormat("AND T0.RefDate BETWEEN @from AND @to");
                builder.AppendFormat("AND T0.DueDate BETWEEN @fromDue AND @toDue");
                builder.AppendFormat("AND T0.TaxDate BETWEEN @fromDoc AND @toDoc");

                builder.AppendFormat("AND  T2.CardCode IN ({0})", cardCodesToUseAsSqlCondition);
                builder.AppendFormat("AND T2.CardType = 'C'");

                // A line enters only if its open debit and credit differ in local or foreign
                // currency.
                builder.AppendFormat("AND  (T0.BalDueCred <> T0.BalDueDeb  OR  T0.BalFcCred <> T0.BalFcDeb ) AND   ");

                // NOT EXISTS leaves out lines that have any reconciliation dated after @to; the
                // first two parts handle those instead.
                builder.AppendFormat("NOT EXISTS");
                builder.AppendFormat("(");
                builder.AppendFormat("     SELECT ");
                builder.AppendFormat("     U0.TransId, ");
                builder.AppendFormat("     U0.TransRowId ");

                builder.AppendFormat("     FROM  dbo.ITR1 U0  ");
                builder.AppendFormat("     JOIN dbo.OITR U1  ON  U1.ReconNum = U0.ReconNum  ");
                builder.AppendFormat("     WHERE T0.TransId = U0.TransId  AND  T0.Line_ID = U0.TransRowId  AND  U1.ReconDate > @to");
                builder.AppendFormat("     GROUP BY U0.TransId, U0.TransRowId");
                builder.AppendFormat(")   ");

                builder.AppendFormat("GROUP BY T0.TransId, T0.Line_ID, T0.BPLName");
                builder.AppendFormat(")");

                // The outer select sums Debit minus Credit per partner. With the 500 credit row
                // above and no other rows, the balance is -500.
                builder.AppendFormat("SELECT ");
                builder.AppendFormat("'Y' AS {0},", DataTable.Result.Columns.Checked);
                builder.AppendFormat("T0.ShortName AS {0},", DataTable.Result.Columns.BpCode);
                builder.AppendFormat("MIN(T0.CardName) AS {0},", DataTable.Result.Columns.BpName);
                builder.AppendFormat("Min(T0.LangCode) AS {0},", DataTable.Result.Columns.BpLanguage);
                builder.AppendFormat("SUM(T0.Debit-T0.Credit) AS {0}", DataTable.Result.Columns.BpBalance);
                builder.AppendFormat("FROM DATA T0 GROUP BY T0.ShortName");

                // The sort cases match the HANA ones but order by the DATA columns; an unknown
                // value throws ArgumentOutOfRangeException.
                switch (baseConfiguration.AccountBalanceSortingMethod)
                {
                    case AccountBalanceSortingMethod.ByBalanceAsc:
                        builder.AppendFormat("ORDER BY SUM(T0.Debit-T0.Credit) ");
                        break;
                    case AccountBalanceSortingMethod.ByBalanceDesc:
                        builder.AppendFormat("ORDER BY SUM(T0.Debit-T0.Credit) DESC ");
                        break;
                    case AccountBalanceSortingMethod.ByCardCodeAsc:
                        builder.AppendFormat("ORDER BY T0.ShortName ");
                        break;
                    case AccountBalanceSortingMethod.ByCardCodeDesc:
                        builder.AppendFormat("ORDER BY T0.ShortName DESC ");
                        break;
                    case AccountBalanceSortingMethod.ByCardNameAsc:
                        builder.AppendFormat("ORDER BY MIN(T0.CardName) ");
                        break;
                    case AccountBalanceSortingMethod.ByCardNameDesc:
                        builder.AppendFormat("ORDER BY MIN(T0.CardName) DESC ");
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            else
            {
                // With reconciled transactions included, DATA already holds one row per partner
                // with the full debit minus credit, so the outer select only renames columns and
                // sorts.
                builder.AppendFormat("WITH DATA AS");
                builder.AppendFormat("(");
                builder.AppendFormat("SELECT ");
                builder.AppendFormat("T0.ShortName, ");
                builder.AppendFormat("MIN(T1.CardName) AS CardName,");
                builder.AppendFormat("MIN(T1.LangCode) AS LangCode,");
                builder.AppendFormat("SUM(T0.Debit - T0.Credit) AS Amount");

                builder.AppendFormat("FROM JDT1 T0");
                builder.AppendFormat("JOIN OCRD T1 ON T0.ShortName = T1.CardCode");

                // The customer type and code list filter come first here, so the branch and date
                // conditions append with AND.
                builder.AppendFormat("WHERE T1.CardType = 'C' AND T0.ShortName IN ({0})", cardCodesToUseAsSqlCondition);

                if (accountBalanceRunOptions.Branch != -1)
                {
                    builder.AppendFormat("AND T0.BPLId =" + accountBalanceRunOptions.Branch + " ");
                }

                builder.AppendFormat("AND T0.RefDate BETWEEN @from AND @to");
                builder.AppendFormat("AND T0.DueDate BETWEEN @fromDue AND @toDue");
                builder.AppendFormat("AND T0.TaxDate BETWEEN @fromDoc AND @toDoc");

                builder.AppendFormat("GROUP BY T0.ShortName");
                builder.AppendFormat(")");

                builder.AppendFormat("SELECT ");
                builder.AppendFormat("'Y' AS {0},", DataTable.Result.Columns.Checked);
                builder.AppendFormat("T0.ShortName AS {0},", DataTable.Result.Columns.BpCode);
                builder.AppendFormat("T0.CardName AS {0},", DataTable.Result.Columns.BpName);
                builder.AppendFormat("T0.LangCode AS {0},", DataTable.Result.Columns.BpLanguage);
                builder.AppendFormat("T0.Amount AS {0}", DataTable.Result.Columns.BpBalance);

                builder.AppendFormat("FROM DATA T0");

                switch (baseConfiguration.AccountBalanceSortingMethod)
                {
                    case AccountBalanceSortingMethod.ByBalanceAsc:
                        builder.AppendFormat("ORDER BY T0.Amount ");
                        break;
                    case AccountBalanceSortingMethod.ByBalanceDesc:
                        builder.AppendFormat("ORDER BY T0.Amount DESC ");
                        break;
                    case AccountBalanceSortingMethod.ByCardCodeAsc:
                        builder.AppendFormat("ORDER BY T0.ShortName ");
                        break;
                    case AccountBalanceSortingMethod.ByCardCodeDesc:
                        builder.AppendFormat("ORDER BY T0.ShortName DESC ");
                        break;
                    case AccountBalanceSortingMethod.ByCardNameAsc:
                        builder.AppendFormat("ORDER BY T0.CardName ");
                        break;
                    case AccountBalanceSortingMethod.ByCardNameDesc:
                        builder.AppendFormat("ORDER BY T0.CardName DESC ");
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            return builder;
        }

        /// <summary>
        /// Sets captions, editability and visibility on the grid columns produced by the query, so
        /// it must run after ExecuteQuery in OpenForm.
        /// </summary>
        private static void FormatGrid(B1Form eventForm)
        {
            B1Grid grid = eventForm.Grids[Grid.Result];

            grid.CheckBoxColumns[DataTable.Result.Columns.Checked].TitleObject.Caption = "";

            B1GridColumnEditText bpCodeColumn = grid.EditTextColumns[DataTable.Result.Columns.BpCode];
            bpCodeColumn.TitleObject.Caption = SboTranslation.BpCode;
            bpCodeColumn.LinkedObjectType = "2"; // 2 for BP
            bpCodeColumn.Editable = false;

            B1GridColumnEditText bpNameColumn = grid.EditTextColumns[DataTable.Result.Columns.BpName];
            bpNameColumn.TitleObject.Caption = SboTranslation.Name;
            bpNameColumn.Editable = false;

            B1GridColumnEditText bpBalanceColumn = grid.EditTextColumns[DataTable.Result.Columns.BpBalance];
            // The balance title shows the company's local currency code in brackets after the
            // translated account balance text.
            bpBalanceColumn.TitleObject.Caption = Translation.AccountBalance + " (" + B1CompanyInfo.GetCompanyInfo().LocalCurrency + ")";
            bpBalanceColumn.Editable = false;
            bpBalanceColumn.RightJustified = true;

            // The language column is read only by LaunchReports and stays hidden.
            grid.Columns[DataTable.Result.Columns.BpLanguage].Visible = false;

            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Returns the saved form layout if GetFromXml finds one; otherwise it creates the form and
        /// saves it, so the creation code runs only while no saved layout exists.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form eventForm = B1Form.GetFromXml(FormType);

            if (eventForm == null)
            {
                eventForm = new B1Form(
                    Translation.AccountBalancePreview,
                    FormType,
                    BoFormBorderStyle.fbs_Fixed,
                    800,
                    600,
                    false);

                // ReportEvent holds the enum as a number, while the executing flag and
                // IncludeReconciledTransactions are one-character text fields.
                eventForm.UserDatasources.Add(Userdatasource.ReportEvent, BoDataType.dt_SHORT_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasource.IsCurrentlyExecuting, BoDataType.dt_SHORT_TEXT, 1);

                eventForm.UserDatasources.Add(Userdatasource.PostingFromDate, BoDataType.dt_DATE);
                eventForm.UserDatasources.Add(Userdatasource.PostingToDate, BoDataType.dt_DATE);
                eventForm.UserDatasources.Add(Userdatasource.DueFromDate, BoDataType.dt_DATE);
                eventForm.UserDatasources.Add(Userdatasource.DueToDate, BoDataType.dt_DATE);
                eventForm.UserDatasources.Add(Userdatasource.DocFromDate, BoDataType.dt_DATE);
                eventForm.UserDatasources.Add(Userdatasource.DocToDate, BoDataType.dt_DATE);
                eventForm.UserDatasources.Add(Userdatasource.AgeMethod, BoDataType.dt_SHORT_NUMBER);
                eventForm.UserDatasources.Add(Userdatasource.IncludeReconciledTransactions, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.Branch, BoDataType.dt_SHORT_NUMBER);

                // The table columns defined here are filled by ExecuteQuery in OpenForm; their
                // UIDs are the same constants the query aliases use.
                B1DataTable resultDataTable = eventForm.DataTables.Add(DataTable.Result.Uid);

                resultDataTable.Columns.Add(DataTable.Result.Columns.Checked, BoFieldsType.ft_AlphaNumeric, 1);
                resultDataTable.Columns.Add(DataTable.Result.Columns.BpCode, BoFieldsType.ft_AlphaNumeric, 15);
                resultDataTable.Columns.Add(DataTable.Result.Columns.BpName, BoFieldsType.ft_AlphaNumeric, 100);
                resultDataTable.Columns.Add(DataTable.Result.Columns.BpBalance, BoFieldsType.ft_Float, -1);

                // The grid is bound to the result table and placed 5 units from the top-left
                // corner, leaving room for the buttons below on the 800 by 600 form.
                eventForm.Grids.Add(Grid.Result, resultDataTable, 770, 520).Move(5, 5);

                eventForm.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
                eventForm.Buttons.AddCancel();

                eventForm.Buttons.AddBottomRight(Button.SelectNone, SboTranslation.SelectNone);
                // SelectAll is placed left of SelectNone, so SelectNone must be added first.
                eventForm.Buttons.Add(Button.SelectAll, SboTranslation.SelectAll).PlaceLeftTo(Button.SelectNone);

                eventForm.AddSupportForHebrewLanguage();

                // Saving the layout makes later calls take the GetFromXml path.
                eventForm.SaveToXML();
            }

            return eventForm;
        }

        /// <summary>
        /// Toggles all ticks: if any row is ticked, every row is unticked; otherwise every row is
        /// ticked. With three rows and one ticked, all three end up unticked; an empty table
        /// changes nothing.
        /// </summary>
        private static void SelectOrdeselctAll(B1Form eventForm)
        {
            using (eventForm.Freeze())
            {
                B1DataTable table = eventForm.DataTables[DataTable.Result.Uid];

                var anyChecked = false;

                // The loop stops at the first ticked row because one is enough to decide.
                for (int i = 0; !anyChecked && i < table.Rows.Count; i++)
                {
                    if (table.GetValueAsString(DataTable.Result.Columns.Checked, i) == StringHelper.Yes)
                    {
                        anyChecked = true;
                    }
                }

                for (int i = 0; i < table.Rows.Count; i++)
                {
                    table.SetValue(DataTable.Result.Columns.Checked, i, anyChecked ? StringHelper.No : StringHelper.Yes);
                }
            }
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // The help topic is set after the base call, so it overrides whatever the base set.
            e.TopicId = "BPAccountBalancePrinting";
        }

        /// <summary>
        /// Item UIDs of the buttons; DesignForm reuses a saved layout, so these must keep matching
        /// the UIDs that layout was saved with.
        /// </summary>
        private struct Button
        {
            public const string Ok = "BOY_7";
            public const string SelectAll = "BOY_13";
            public const string SelectNone = "BOY_14";
        }

        /// <summary>
        /// UIDs of the result data table and its columns; the query aliases use the same constants,
        /// so the grid columns and table columns line up.
        /// </summary>
        private struct DataTable
        {
            public struct Result
            {
                public const string Uid = "BOY_2";

                public struct Columns
                {
                    public const string Checked = "BOY_3";
                    public const string BpCode = "BOY_4";
                    public const string BpName = "BOY_5";
                    public const string BpBalance = "BOY_6";
                    public const string BpLanguage = "BOY_10";
                }
            }
        }

        private struct Grid
        {
            public const string Result = "BOY_1";
        }

        /// <summary>
        /// UIDs of the user datasources through which OpenForm hands the run options to
        /// LaunchReports.
        /// </summary>
        private struct Userdatasource
        {
            public const string PostingFromDate = "BOY_U1";
            public const string PostingToDate = "BOY_U2";
            public const string DueFromDate = "BOY_U3";
            public const string DueToDate = "BOY_U4";
            public const string DocFromDate = "BOY_U5";
            public const string DocToDate = "BOY_U6";
            public const string AgeMethod = "BOY_U7";
            public const string IncludeReconciledTransactions = "BOY_U8";
            public const string ReportEvent = "BOY_8";
            public const string IsCurrentlyExecuting = "BOY_9";
            public const string Branch = "BOY_U9";
        }
    }
}
