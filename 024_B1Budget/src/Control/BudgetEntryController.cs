/*
 * Builds the SQL that lists budget lines for one budget next to the chosen master data and its
 * actual figures. It also writes BudgetEntry objects to two user tables: one row per entry, and
 * one row per month linked to the entry's code. GetBudgetEntrySql only returns command text, and
 * the caller runs it. Add and Update share the two private setters, so both write the same
 * columns. Update needs entry and month codes that already exist, such as the CODE and MONTHn_CODE
 * columns the query returns; Add creates new codes, and Delete removes an entry before its month
 * rows.
 */
using System;
using System.Collections.Generic;
using Elderix.Utilities;
using B1Budget.Model;
using System.Linq;
using SBO;
using SBO.QuariFen;
using SBO.DI;
using System.Text;
using SBO.DataAccess;

namespace B1Budget.Control
{    
    /// <summary>
    /// En klasse der er udelukkende til hjælp for BudgetEntry'er
    /// </summary>
    public static class BudgetEntryController
    {
        /// <summary>
        /// Henter SQL til hentning af budgetindtastninger
        /// </summary>
        /// <param name="budget">Budgettet der søges budgetindtastninger for</param>
        /// <param name="salesEmployee">Budgettet kan laves på forskellige sælgere (som er en filtrering)</param>
        /// <param name="project">Budgettet kan laves på forskellige projekter (som er en filtrering)</param>
        /// <param name="profitCenter">Budgettet kan laves på forskellige profitcenters (som er en filtrering)</param>
        /// <param name="includeNotDefined">Inkluderer budgetindtastninger der ikke er defineret</param>
        /// <returns>SQL til henting</returns>
        public static string GetBudgetEntrySql(Budget budget, int salesEmployee, string project, string profitCenter, bool includeNotDefined)
        {
            // Only the key of the default distribution method is kept. It becomes
            // @defaultDistributionMethod and fills U_BOY_DMETHOD for master rows that have no
            // entry yet.
            var defaultDistribution = BudgetDistributionMethodController.GetDefaultBudgetDistribution().Key;

            string dataKeyColumn;
            string dataNameColumn;
            string dataKeyTable;
            string actualDataTableBpandGls;
            string actualDataTableItems;

            // SQL fragment reused inside every invoice and credit memo subquery, where TS0 is the
            // document line and TS1 its header. When the first config row's flag is 'Y', a line
            // with SlpCode -1 falls back to the header's SlpCode; otherwise only the line's
            // SlpCode counts. An entry whose U_BOY_SEMP is -999 matches any sales employee.
            var salesEmployeeFilter = new SqlBuilder();
            salesEmployeeFilter.AppendFormat(" CASE WHEN (SELECT TOP 1 U_BOY_SEMP_HE_ONLY FROM [@BOY_90_CONFIG]) = 'Y' THEN ");
            salesEmployeeFilter.AppendFormat(" CASE WHEN TS0.SlpCode = -1 THEN TS1.SlpCode ELSE TS0.SlpCode END");
            salesEmployeeFilter.AppendFormat(" ELSE ");
            salesEmployeeFilter.AppendFormat(" TS0.SlpCode ");
            salesEmployeeFilter.AppendFormat(" END");
            salesEmployeeFilter.AppendFormat(" = T0.U_BOY_SEMP OR T0.U_BOY_SEMP = -999 ");

            // Each budget type picks the master table aliased T1, its key and name columns, an
            // extra WHERE filter on T1, and the ACTUAL expression. Any other value, including an
            // int cast that is not a defined BudgetType, throws ArgumentOutOfRangeException.
            switch (budget.BudgetType)
            {
                case BudgetType.BusinessPartnerGroup:
                    dataKeyColumn = "GroupCode";
                    dataNameColumn = "GroupName";
                    dataKeyTable = "OCRG";
                    actualDataTableBpandGls = " AND T1.GroupType='C'";
                    // Actual for a group is the discounted invoice line total for all cards in the
                    // group, minus the same for credit memo lines, skipping credit memo lines with
                    // BaseType 203. The header discount is applied per line: LineTotal 1000 with
                    // DiscPrcnt 10 counts as 1000 - 1000*10/100 = 900. The group code is cast to
                    // NVARCHAR(100) to compare with the text data key. Project and profit center
                    // must match the entry unless it holds '-999'.
                    actualDataTableItems = "ISNULL((SELECT ISNULL(SUM(TS0.LineTotal-(TS0.LineTotal*ISNULL(TS1.DiscPrcnt,0)/100)), 0) FROM INV1 TS0 JOIN OINV TS1 ON TS0.DocEntry = TS1.DocEntry WHERE TS1.CardCode IN (SELECT TSS0.CardCode FROM OCRD TSS0 WHERE CAST(TSS0.GroupCode AS NVARCHAR(100)) = T0.U_BOY_DATA_KEY) AND TS1.DocDate BETWEEN @from AND @to AND (" + salesEmployeeFilter + ") AND (ISNULL(TS0.Project,'') = T0.U_BOY_PROJ OR T0.U_BOY_PROJ = '-999') AND (ISNULL(TS0.OcrCode,'') = T0.U_BOY_PC OR T0.U_BOY_PC = '-999')) - (SELECT ISNULL(SUM(TS0.LineTotal-(TS0.LineTotal*ISNULL(TS1.DiscPrcnt,0)/100)), 0) FROM RIN1 TS0 JOIN ORIN TS1 ON TS0.DocEntry = TS1.DocEntry WHERE TS0.BaseType <> 203 AND TS1.CardCode IN (SELECT TSS0.CardCode FROM OCRD TSS0 WHERE CAST(TSS0.GroupCode AS NVARCHAR(100)) = T0.U_BOY_DATA_KEY) AND TS1.DocDate BETWEEN @from AND @to AND (" + salesEmployeeFilter + ") AND (ISNULL(TS0.Project,'') = T0.U_BOY_PROJ OR T0.U_BOY_PROJ = '-999') AND (ISNULL(TS0.OcrCode,'') = T0.U_BOY_PC OR T0.U_BOY_PC = '-999')),0) ";
                    break;
                case BudgetType.BusinessPartner:
                    dataKeyColumn = "CardCode";
                    dataNameColumn = "CardName";
                    dataKeyTable = "OCRD";
                    actualDataTableBpandGls = " AND T1.CardType='C'";
                    // Same calculation as for groups, but limited to documents whose CardCode
                    // equals the entry's data key.
                    actualDataTableItems = "ISNULL((SELECT ISNULL(SUM(TS0.LineTotal-(TS0.LineTotal*ISNULL(TS1.DiscPrcnt,0)/100)), 0) FROM INV1 TS0 JOIN OINV TS1 ON TS0.DocEntry = TS1.DocEntry WHERE TS1.CardCode = T0.U_BOY_DATA_KEY AND TS1.DocDate BETWEEN @from AND @to AND (" + salesEmployeeFilter + ") AND (ISNULL(TS0.Project,'') = T0.U_BOY_PROJ OR T0.U_BOY_PROJ = '-999') AND (ISNULL(TS0.OcrCode,'') = T0.U_BOY_PC OR T0.U_BOY_PC = '-999')) - (SELECT ISNULL(SUM(TS0.LineTotal-(TS0.LineTotal*ISNULL(TS1.DiscPrcnt,0)/100)), 0) FROM RIN1 TS0 JOIN ORIN TS1 ON TS0.DocEntry = TS1.DocEntry WHERE TS0.BaseType <> 203 AND TS1.CardCode = T0.U_BOY_DATA_KEY AND TS1.DocDate BETWEEN @from AND @to AND (" + salesEmployeeFilter + ") AND (ISNULL(TS0.Project,'') = T0.U_BOY_PROJ OR T0.U_BOY_PROJ = '-999') AND (ISNULL(TS0.OcrCode,'') = T0.U_BOY_PC OR T0.U_BOY_PC = '-999')),0) ";
                    break;
                case BudgetType.ItemGroup:
                    dataKeyColumn = "ItmsGrpCod";
                    dataNameColumn = "ItmsGrpNam";
                    dataKeyTable = "OITB";
                    actualDataTableBpandGls = string.Empty;
                    // Lines are selected through their item's group, and the date range is tested
                    // on the line's DocDate rather than the header's.
                    actualDataTableItems = "ISNULL(((SELECT ISNULL(SUM(TS0.LineTotal-(TS0.LineTotal*ISNULL(TS1.DiscPrcnt,0)/100)), 0) FROM INV1 TS0 JOIN OINV TS1 ON TS0.DocEntry = TS1.DocEntry WHERE TS0.ItemCode IN (SELECT TSS0.ItemCode FROM OITM TSS0 WHERE CAST(TSS0.ItmsGrpCod AS NVARCHAR(100)) = T0.U_BOY_DATA_KEY) AND TS0.DocDate BETWEEN @from AND @to AND (" + salesEmployeeFilter + ") AND (ISNULL(TS0.Project,'') = T0.U_BOY_PROJ OR T0.U_BOY_PROJ = '-999') AND (ISNULL(TS0.OcrCode,'') = T0.U_BOY_PC OR T0.U_BOY_PC = '-999')) - (SELECT ISNULL(SUM(TS0.LineTotal-(TS0.LineTotal*ISNULL(TS1.DiscPrcnt,0)/100)), 0) FROM RIN1 TS0 JOIN ORIN TS1 ON TS0.DocEntry = TS1.DocEntry WHERE TS0.BaseType <> 203 AND TS0.ItemCode IN (SELECT TSS0.ItemCode FROM OITM TSS0 WHERE CAST(TSS0.ItmsGrpCod AS NVARCHAR(100)) = T0.U_BOY_DATA_KEY) AND TS0.DocDate BETWEEN @from AND @to AND (" + salesEmployeeFilter + ") AND (ISNULL(TS0.Project,'') = T0.U_BOY_PROJ OR T0.U_BOY_PROJ = '-999') AND (ISNULL(TS0.OcrCode,'') = T0.U_BOY_PC OR T0.U_BOY_PC = '-999'))),0) ";
                    break;
                case BudgetType.Item:
                    dataKeyColumn = "ItemCode";
                    dataNameColumn = "ItemName";
                    dataKeyTable = "OITM";
                    // Only master items marked as sales items are listed. The actual is summed
                    // from invoice and credit memo lines with this ItemCode.
                    actualDataTableBpandGls = " AND T1.SellItem = 'Y'";
                    actualDataTableItems = "ISNULL(((SELECT ISNULL(SUM(TS0.LineTotal-(TS0.LineTotal*ISNULL(TS1.DiscPrcnt,0)/100)), 0) FROM INV1 TS0 JOIN OINV TS1 ON TS0.DocEntry = TS1.DocEntry WHERE TS0.ItemCode = T0.U_BOY_DATA_KEY AND TS1.DocDate BETWEEN @from AND @to AND (" + salesEmployeeFilter + ") AND (ISNULL(TS0.Project,'') = T0.U_BOY_PROJ OR T0.U_BOY_PROJ = '-999') AND (ISNULL(TS0.OcrCode,'') = T0.U_BOY_PC OR T0.U_BOY_PC = '-999')) - (SELECT ISNULL(SUM(TS0.LineTotal-(TS0.LineTotal*ISNULL(TS1.DiscPrcnt,0)/100)), 0) FROM RIN1 TS0 JOIN ORIN TS1 ON TS0.DocEntry = TS1.DocEntry WHERE TS0.BaseType <> 203 AND TS0.ItemCode = T0.U_BOY_DATA_KEY AND TS1.DocDate BETWEEN @from AND @to AND (" + salesEmployeeFilter + ") AND (ISNULL(TS0.Project,'') = T0.U_BOY_PROJ OR T0.U_BOY_PROJ = '-999') AND (ISNULL(TS0.OcrCode,'') = T0.U_BOY_PC OR T0.U_BOY_PC = '-999'))),0) ";
                    break;
                case BudgetType.GlAccount:
                    dataKeyColumn = "AcctCode";
                    dataNameColumn = "AcctName";
                    dataKeyTable = "OACT";
                    // Only postable accounts are listed. The actual is debit minus credit of
                    // journal lines on the account within the period; with no such lines SUM
                    // yields NULL, since this expression has no ISNULL around it.
                    actualDataTableBpandGls = " AND T1.Postable='Y'";
                    actualDataTableItems = string.Format("(SELECT SUM(Debit-Credit) FROM JDT1 WHERE Account = T1.{0} AND RefDate BETWEEN @from AND @to) ", dataKeyColumn);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("budget");
            }

            // The budget year runs twelve months from the first day of StartMonth. StartMonth 4
            // gives the 1st of month 4 through the last day of month 3 in the following year,
            // because AddYears(1) followed by AddDays(-1) lands on the day before the next start.
            // A StartMonth outside 1 to 12 makes the DateTime constructor throw.
            var from = new DateTime(budget.Year, budget.StartMonth, 1);
            var to = from.AddYears(1).AddDays(-1);

            var queryStringBuilder = new StringBuilder();

            queryStringBuilder.AppendFormat("SELECT ");
            queryStringBuilder.AppendFormat("T0.Code AS CODE,  ");
            // Master rows without an entry have NULL T0 columns. ISNULL fills in the current
            // budget code here and the master key below, so such a row can be saved as a new
            // entry. INCLUDE is 'Y' only when an entry row exists.
            queryStringBuilder.AppendFormat("ISNULL(T0.U_BOY_BUDGET_FK, @budgetFk) AS U_BOY_BUDGET_FK, ");
            queryStringBuilder.AppendFormat("CASE WHEN T0.Code IS NULL THEN 'N' ELSE 'Y' END AS INCLUDE, ");
            queryStringBuilder.AppendFormat("ISNULL(T0.U_BOY_DATA_KEY, T1.{0}) AS U_BOY_DATA_KEY, ", dataKeyColumn);
            queryStringBuilder.AppendFormat("T1.{0} AS DATA_NAME, ", dataNameColumn);
            queryStringBuilder.AppendFormat("CAST(ISNULL(T0.U_BOY_DMETHOD, @defaultDistributionMethod) AS NVARCHAR(8)) AS U_BOY_DMETHOD, ");
            queryStringBuilder.AppendFormat("T0.U_BOY_DEBIT, ");
            queryStringBuilder.AppendFormat("T0.U_BOY_CREDIT, ");
            // Total is credit minus debit: credit 500 and debit 200 gives 300. It is NULL when
            // either side is NULL.
            queryStringBuilder.AppendFormat("T0.U_BOY_CREDIT-T0.U_BOY_DEBIT AS U_BOY_TOTAL, ");
            queryStringBuilder.AppendFormat("{0} AS ACTUAL, ", actualDataTableItems);

            // Adds four columns per month, MONTH1_CODE through MONTH12_COMMENTS. Each is a scalar
            // subquery on the month table by entry code and month number, so at most one month row
            // per entry and month is expected. Every fragment ends with a comma, which the
            // comments column after the loop closes off.
            for (int i = 1; i <= 12; i++)
            {      
                queryStringBuilder.AppendFormat("(SELECT TS0.Code FROM [@BOY_90_BUD_ENTRY_M] TS0 WHERE TS0.U_BOY_ENTRY_FK = T0.Code AND U_BOY_MONTH = {0}) AS MONTH{0}_CODE, ", i);
                queryStringBuilder.AppendFormat("(SELECT TS0.U_BOY_DEBIT FROM [@BOY_90_BUD_ENTRY_M] TS0 WHERE TS0.U_BOY_ENTRY_FK = T0.Code AND U_BOY_MONTH = {0}) AS MONTH{0}_DEBIT, ", i);
                queryStringBuilder.AppendFormat("(SELECT TS0.U_BOY_CREDIT FROM [@BOY_90_BUD_ENTRY_M] TS0 WHERE TS0.U_BOY_ENTRY_FK = T0.Code AND U_BOY_MONTH = {0}) AS MONTH{0}_CREDIT, ", i);
                queryStringBuilder.AppendFormat("(SELECT TS0.U_BOY_COMMENTS FROM [@BOY_90_BUD_ENTRY_M] TS0 WHERE TS0.U_BOY_ENTRY_FK = T0.Code AND U_BOY_MONTH = {0}) AS MONTH{0}_COMMENTS, ", i);
            }

            queryStringBuilder.AppendFormat("T0.U_{0} ", Tables.BudgetEntry.Fields.Comments);
            // Entries are first joined to their budget and then RIGHT JOINed to the master table.
            // As a result, each master row appears once per matching entry, or once with NULL
            // entry columns. The sales employee number is written into the text directly, while
            // project, profit center and type go in as parameters.
            queryStringBuilder.AppendFormat("FROM [@BOY_90_BUD_ENTRY] T0 ");
            queryStringBuilder.AppendFormat("JOIN [@BOY_90_BUD] T2 ON T0.U_BOY_BUDGET_FK = T2.Code AND T0.U_BOY_BUDGET_FK = @budgetFk ");
            queryStringBuilder.AppendFormat("RIGHT JOIN {0} T1 ON T0.U_BOY_DATA_KEY = CAST(T1.{1} AS NVARCHAR(100)) AND T0.U_BOY_SEMP = {2} AND T0.U_BOY_PROJ = @project AND T0.U_BOY_PC = @profitCenter AND T2.U_BOY_DATA_TYPE = @defaultDataType ", dataKeyTable, dataKeyColumn, salesEmployee);
            // Keeps master rows flagged for the budget, or any row that already has an entry. The
            // column name comes from BusinessPartner, which has the same value as the flag column
            // of the other master tables in the constants.
            queryStringBuilder.AppendFormat("WHERE (T1.U_{0} = 'Y' OR T0.Code IS NOT NULL) ", Tables.BusinessPartner.Fields.IncludeInBudget);
            queryStringBuilder.AppendFormat(" {0} ", actualDataTableBpandGls);
            // These conditions test T0 columns in the WHERE clause. Without includeNotDefined, a
            // master row with no entry is dropped, because a comparison with NULL is never true.
            // With it, such rows are kept through the IS NULL branches.
            queryStringBuilder.AppendFormat("AND (T0.U_{0} = {1} ", Tables.BudgetEntry.Fields.SalesEmployee, salesEmployee);

            if (includeNotDefined)
                queryStringBuilder.AppendFormat("OR T0.U_{0} IS NULL ", Tables.BudgetEntry.Fields.SalesEmployee);

            queryStringBuilder.AppendFormat(") ");
            queryStringBuilder.AppendFormat("AND (T0.U_{0} = @project ", Tables.BudgetEntry.Fields.Project);

            if (includeNotDefined)
                queryStringBuilder.AppendFormat("OR T0.U_{0} IS NULL ", Tables.BudgetEntry.Fields.Project);

            queryStringBuilder.AppendFormat(") ");
            queryStringBuilder.AppendFormat("AND (T0.U_{0} = @profitCenter ", Tables.BudgetEntry.Fields.ProfitCenter);

            if (includeNotDefined)
                queryStringBuilder.AppendFormat("OR T0.U_{0} IS NULL ", Tables.BudgetEntry.Fields.ProfitCenter);

            queryStringBuilder.AppendFormat(") ");
            queryStringBuilder.AppendFormat("AND (T0.U_BOY_BUDGET_FK = @budgetFk ");

            if (includeNotDefined)
                queryStringBuilder.AppendFormat("OR T0.U_BOY_BUDGET_FK IS NULL ");

            queryStringBuilder.AppendFormat(") ");
            queryStringBuilder.AppendFormat("ORDER BY T0.U_BOY_DATA_KEY ");

            // A null project or profit center becomes an empty string, which the RIGHT JOIN
            // compares with U_BOY_PROJ and U_BOY_PC.
            var dataLayerCommand = new DataLayerCommand(queryStringBuilder.ToString());
            dataLayerCommand.AddParameter("@from", from, DateTimeParameterOptions.DateOnly);
            dataLayerCommand.AddParameter("@to", to, DateTimeParameterOptions.DateOnly);
            dataLayerCommand.AddParameter("@budgetFk", budget.Code);
            dataLayerCommand.AddParameter("@defaultDataType", (int)budget.BudgetType);
            dataLayerCommand.AddParameter("@defaultDistributionMethod", defaultDistribution);
            dataLayerCommand.AddParameter("@project", project ?? string.Empty);
            dataLayerCommand.AddParameter("@profitCenter", profitCenter ?? string.Empty);

            // Returns the text with the parameters already worked in, in HANA syntax when the
            // add-on is connected to HANA.
            return Addon.IsHanaConnection ? dataLayerCommand.CommandTextAsHanaSql : dataLayerCommand.CommandTextWithPreparedParameters;
        }

        /// <summary>
        /// Sletter budgetindtastninger for et budget
        /// </summary>
        /// <param name="budgetEntries">Liste med budgetindtastninger</param>
        public static void DeleteEntriesForBudget(IEnumerable<BudgetEntry> budgetEntries)
        {
            // Fjern eksisterende linjer som skal opdateres
            var utBudgetEntry = new B1UserTable(Tables.BudgetEntry.Uid);

            // Where runs lazily, so GetByKey loads each entry into utBudgetEntry just before its
            // loop body runs, and Remove acts on that loaded row. Entries whose Code is not found
            // are skipped without error.
            foreach (var budgetEntry in budgetEntries
                .Where(budgetEntry => utBudgetEntry.GetByKey(budgetEntry.Code)))
            {
                if (!utBudgetEntry.Remove())
                {
                    // A failed remove stops the loop. Entries already removed, together with their
                    // month rows, stay removed.
                    throw new Exception(string.Format("Could not remove entry {0} ({1})", utBudgetEntry.Code, GetLastError.ErrorNumberAndDescription));
                }

                // Month rows are deleted by SQL on the entry code after the entry itself is
                // removed. A null code is sent as an empty string.
                var deleteCommand = new DataLayerCommand(string.Format(@"DELETE FROM [@{0}] WHERE U_{1}=@budgetEntryCode", Tables.BudgetEntryMonth.Uid, Tables.BudgetEntryMonth.Fields.BudgetEntryFk));
                deleteCommand.AddParameter("@budgetEntryCode", budgetEntry.Code ?? string.Empty);
                DataLayer.ExecuteCommand(deleteCommand.CommandTextWithPreparedParameters, QueryParsingOptions.Default);
            }

            GC.Collect();
        }

        /// <summary>
        /// Tilføjer antal budgetindtastninger for et budget
        /// </summary>
        /// <param name="budgetEntries">Liste med budgetindtastninger</param>
        public static void AddEntriesForBudget(IEnumerable<BudgetEntry> budgetEntries)
        {
            // Both user-table objects are reused for every entry and month. Each round of field
            // sets overwrites the previous values before the next add.
            var utBudgetEntry = new B1UserTable(Tables.BudgetEntry.Uid);
            var utBudgetEntryMonth = new B1UserTable(Tables.BudgetEntryMonth.Uid);

            string budgetEntryCode = null;

            foreach (var budgetEntry in budgetEntries)
            {
                SetBudgetEntryData(utBudgetEntry, budgetEntry);

                // AddWithAutoCode generates the new entry's code and returns it. That code becomes
                // the foreign key of each month row added below.
                if (!utBudgetEntry.AddWithAutoCode(true, out budgetEntryCode))
                {
                    throw new Exception(string.Format("Could not add entry ({0})", GetLastError.ErrorNumberAndDescription));
                }

                // Month numbers run from 1 to Months.Count and index Months directly, so Months
                // must hold keys 1 through Count. The loop index is also what gets stored as the
                // month number.
                for (int month = 1; month <= budgetEntry.Months.Count; month++)
                {
                    SetBudgetEntryMonthData(budgetEntry, month, utBudgetEntryMonth, budgetEntryCode);

                    if (!utBudgetEntryMonth.AddWithAutoCode(true))
                    {
                        // A failure throws out of the method. Entries and months added before it
                        // are not undone here.
                        throw new Exception(string.Format("Could not add month {0} for entry ({1}): ", month, GetLastError.ErrorNumberAndDescription));
                    }
                }
            }

            GC.Collect();
        }

        /// <summary>
        /// Opdater antal budgetindtastninger for et budget
        /// </summary>
        /// <param name="budgetEntries">Liste med budgetindtastninger</param>
        public static void UpdateEntriesForBudget(IEnumerable<BudgetEntry> budgetEntries)
        {
            var utBudgetEntry = new B1UserTable(Tables.BudgetEntry.Uid);
            var utBudgetEntryMonth = new B1UserTable(Tables.BudgetEntryMonth.Uid);

            foreach (var budgetEntry in budgetEntries)
            {
                // Update works only on existing rows: a missing entry or month code throws rather
                // than adding the row.
                if (!utBudgetEntry.GetByKey(budgetEntry.Code))
                {
                    throw new Exception(string.Format("Could not update entry {0} (Code Not Found)", utBudgetEntry.Code));
                }

                SetBudgetEntryData(utBudgetEntry, budgetEntry);

                if (!utBudgetEntry.Update())
                {
                    throw new Exception(string.Format("Could not update entry {0} ({1})", utBudgetEntry.Code, GetLastError.ErrorNumberAndDescription));
                }

                for (int month = 1; month <= budgetEntry.Months.Count; month++)
                {
                    // Each month row is found by its own code, then rewritten with the entry's
                    // code as its foreign key.
                    if (!utBudgetEntryMonth.GetByKey(budgetEntry.Months[month].Code))
                    {
                        throw new Exception(string.Format("Could not update month {0} for entry with code {1} (Code Not Found): ", month, utBudgetEntryMonth.Code));
                    }

                    SetBudgetEntryMonthData(budgetEntry, month, utBudgetEntryMonth, budgetEntry.Code);

                    if (!utBudgetEntryMonth.Update())
                    {
                        throw new Exception(string.Format("Could not update month {0} for entry with code {1} ({2}): ", month, utBudgetEntryMonth.Code, GetLastError.ErrorNumberAndDescription));
                    }
                }
            }

            GC.Collect();
        }

        /// <summary>
        /// Sætter månedsdata for en budgetindtastning
        /// </summary>
        /// <param name="budgetEntry">Budgetindtastning</param>
        /// <param name="month">Måned der skal redigeres</param>
        /// <param name="utBudgetEntryMonth">Budgetindtastnings-måned UT</param>
        /// <param name="budgetEntryCode">Kode for indtastning</param>
        private static void SetBudgetEntryMonthData(BudgetEntry budgetEntry, int month, B1UserTable utBudgetEntryMonth, string budgetEntryCode)
        {
            // The month column is set from the month argument, not from the month object, so the
            // stored number follows the caller's loop position.
            utBudgetEntryMonth["U_" + Tables.BudgetEntryMonth.Fields.BudgetEntryFk].ValueAsString = budgetEntryCode;
            utBudgetEntryMonth["U_" + Tables.BudgetEntryMonth.Fields.Comments].ValueAsString = budgetEntry.Months[month].Comments;
            utBudgetEntryMonth["U_" + Tables.BudgetEntryMonth.Fields.Credit].ValueAsDecimal = budgetEntry.Months[month].Credit;
            utBudgetEntryMonth["U_" + Tables.BudgetEntryMonth.Fields.Debit].ValueAsDecimal = budgetEntry.Months[month].Debit;
            utBudgetEntryMonth["U_" + Tables.BudgetEntryMonth.Fields.Month].ValueAsInteger = month;
        }        

        /// <summary>
        /// Sætter data på en budgetindtastning
        /// </summary>
        /// <param name="utBudgetEntry">Den budgetindtastning der ønskes data på</param>
        /// <param name="budgetEntry">Budgetindtastning</param>
        private static void SetBudgetEntryData(B1UserTable utBudgetEntry, BudgetEntry budgetEntry)
        {
            // Writes the nine entry columns, using the field constants with the U_ prefix added.
            // Sales employee and distribution method are written as integers, and the rest as text
            // or decimals.
            utBudgetEntry["U_" + Tables.BudgetEntry.Fields.BudgetFk].ValueAsString = budgetEntry.BudgetFk;
            utBudgetEntry["U_" + Tables.BudgetEntry.Fields.Comments].ValueAsString = budgetEntry.Comments;
            utBudgetEntry["U_" + Tables.BudgetEntry.Fields.Credit].ValueAsDecimal = budgetEntry.Credit;
            utBudgetEntry["U_" + Tables.BudgetEntry.Fields.Debit].ValueAsDecimal = budgetEntry.Debit;
            utBudgetEntry["U_" + Tables.BudgetEntry.Fields.DataKey].ValueAsString = budgetEntry.DataKey;
            utBudgetEntry["U_" + Tables.BudgetEntry.Fields.DistributionMethod].ValueAsInteger = budgetEntry.DistributionMethod;
            utBudgetEntry["U_" + Tables.BudgetEntry.Fields.SalesEmployee].ValueAsInteger = budgetEntry.SalesEmployee;
            utBudgetEntry["U_" + Tables.BudgetEntry.Fields.Project].ValueAsString = budgetEntry.Project;
            utBudgetEntry["U_" + Tables.BudgetEntry.Fields.ProfitCenter].ValueAsString = budgetEntry.ProfitCenter;
        }
    }
}
