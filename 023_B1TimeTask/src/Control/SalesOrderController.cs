/*
 * Reads sales order lines, joined to their order headers, that are linked to tasks through the
 * U_BOY_38_TASK_ID user field, and writes that link back. Each public read method builds only a
 * WHERE fragment. GetFromDatabase prepends one shared SELECT to that fragment and maps every
 * returned row to a SalesOrderLine. All SQL text is built by string formatting and run with
 * QueryParsingOptions.NoParsing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using B1TimeTask.Model;
using Elderix.Utilities;
using SBO;
using SBO.Businesslogic;
using SBO.DataAccess;

namespace B1TimeTask.Control
{
    public static class SalesOrderController
    {
        public static void UpdateTaskIdOnSalesOrderLine(int docEntry, int lineNum, int taskId)
        {
            // Targets exactly one line, because DocEntry and LineNum together identify a row in
            // RDR1. Writing 0 as taskId stores 0, which the read methods would then match as task
            // 0.
            DataLayer.ExecuteCommand(string.Format("UPDATE RDR1 SET U_{0} = {1} WHERE DocEntry = {2} AND LineNum = {3}", "BOY_38_TASK_ID", taskId, docEntry, lineNum), QueryParsingOptions.NoParsing);
        }

        public static SalesOrderLine GetLine(int docEntry, int lineNum)
        {
            // Returns null when no line matches the DocEntry and LineNum pair.
            return GetFromDatabase(string.Format(" WHERE T0.DocEntry = {0} AND T0.LineNum = {1} ", docEntry, lineNum)).FirstOrDefault();
        }

        public static IEnumerable<SalesOrderLine> GetTaskLines(int salesOrderEntry, int taskDocEntry)
        {
            // Returns every line of one order tagged with the given task. The result is empty
            // rather than null when nothing matches.
            return GetFromDatabase(string.Format(" WHERE T0.DocEntry = {0} AND T0.U_{1}={2} ", salesOrderEntry, "BOY_38_TASK_ID", taskDocEntry));
        }

        public static List<SalesOrderLine> GetSalesOrderLinesForTaskIds(IEnumerable<int> taskDocEntries)
        {
            // An empty sequence returns early, because joining it would produce "IN ()", which is
            // not valid SQL.
            if (!taskDocEntries.Any())
            {
                return new List<SalesOrderLine>();
            }

            // For example, ids 5 and 12 become "5,12", so the filter reads "IN (5,12)".
            var taskDocEntriesString = string.Join(",", taskDocEntries.Select(x => x.ToString()).ToArray());
            // Lines with a ShipDate later than today are left out, whichever order they belong to.
            return GetFromDatabase(string.Format(" WHERE T0.ShipDate <= '{0}'  AND T0.U_{1} IN ({2})", DateTime.Today.PrepareAsSqlValue(), "BOY_38_TASK_ID", taskDocEntriesString));
        }

        /// <summary>
        /// whereCondition must start with its own keyword (WHERE) and may use the aliases T0 (line)
        /// and T1 (header). Null or empty returns every line.
        /// </summary>
        private static List<SalesOrderLine> GetFromDatabase(string whereCondition)
        {
            var result = new List<SalesOrderLine>();

            var sb = new StringBuilder();
            sb.AppendFormat(" SELECT T0.DocEntry, ");
            sb.AppendFormat(" T0.LineNum, ");
            sb.AppendFormat(" T0.LineStatus, ");
            sb.AppendFormat(" T0.ItemCode, ");
            sb.AppendFormat(" T0.Dscription, ");
            sb.AppendFormat(" T0.Price, ");
            sb.AppendFormat(" T0.Currency, ");
            sb.AppendFormat(" T0.Project, ");
            sb.AppendFormat(" T0.SlpCode, ");
            sb.AppendFormat(" T0.OcrCode AS Profit1, ");
            // Profit2 to Profit5 are always selected, as an empty string when their dimension is
            // inactive, so the mapping loop can read all five columns by name.
            if (CostAccountingHelper.IsMultiDimensionCostAccountingEnabled())
            {
                sb.AppendFormat(CostAccountingHelper.Dimension2().Active ? " T0.OcrCode2 AS Profit2, " : " '' AS Profit2, ");
                sb.AppendFormat(CostAccountingHelper.Dimension3().Active ? " T0.OcrCode3 AS Profit3, " : " '' AS Profit3, ");
                sb.AppendFormat(CostAccountingHelper.Dimension4().Active ? " T0.OcrCode4 AS Profit4, " : " '' AS Profit4, ");
                sb.AppendFormat(CostAccountingHelper.Dimension5().Active ? " T0.OcrCode5 AS Profit5, " : " '' AS Profit5, ");
            }
            else
            {
                sb.AppendFormat(" '' AS Profit2, ");
                sb.AppendFormat(" '' AS Profit3, ");
                sb.AppendFormat(" '' AS Profit4, ");
                sb.AppendFormat(" '' AS Profit5, ");
            }

            sb.AppendFormat(" T0.ShipDate, ");
            sb.AppendFormat(" T0.U_{0}, ", "BOY_38_EXT_REM");
            sb.AppendFormat(" T0.U_{0}, ", "BOY_38_TASK_ID");
            sb.AppendFormat(" T0.Quantity, ");
            sb.AppendFormat(" T0.OpenQty, ");
            // Uses the foreign-currency total when it is positive and otherwise the local total.
            // For example, TotalFrgn 0 and LineTotal 150 gives 150.
            sb.AppendFormat(" CASE ");
            sb.AppendFormat(" WHEN T0.TotalFrgn > 0 THEN T0.TotalFrgn ");
            sb.AppendFormat(" ELSE T0.LineTotal ");
            sb.AppendFormat(" END AS LineTotal, ");
            // DocCur is the header currency, separate from the line Currency used to build the
            // price.
            sb.AppendFormat(" T1.DocCur ");
            sb.AppendFormat(" FROM RDR1 T0");
            sb.AppendFormat(" JOIN ORDR T1 ON T0.DocEntry = T1.DocEntry");

            if (!string.IsNullOrEmpty(whereCondition))
            {
                sb.AppendFormat(" {0} ", whereCondition);
            }

            var reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sb.ToString(), QueryParsingOptions.NoParsing);
            try
            {
                // Each row must expose every column alias selected above, or the named getters
                // cannot find it.
                foreach (var row in reader.Rows)
                {
                    var price = row.GetValueAsDouble("Price");

                    var b1price = new B1Price(new B1Currency(row.GetValueAsString("Currency")), price);
                    var openQty = row.GetValueAsDouble("OpenQty");
                    var itemCode = row.GetValueAsString("ItemCode");
                    var itemName = row.GetValueAsString("Dscription");
                    var project = row.GetValueAsString("Project");
                    var profit1 = row.GetValueAsString("Profit1");
                    var profit2 = row.GetValueAsString("Profit2");
                    var profit3 = row.GetValueAsString("Profit3");
                    var profit4 = row.GetValueAsString("Profit4");
                    var profit5 = row.GetValueAsString("Profit5");
                    var externalRemarks = row.GetValueAsString("U_BOY_38_EXT_REM");
                    var docEntry = row.GetValueAsInteger("DocEntry");
                    var lineNum = row.GetValueAsInteger("LineNum");
                    // Every status other than "C" counts as open.
                    var lineOpen = row.GetValueAsString("LineStatus") != "C";
                    var lineTotal = row.GetValueAsDouble("LineTotal");
                    var quantity = row.GetValueAsDouble("Quantity");
                    var currency = row.GetValueAsString("DocCur");
                    var taskId = row.GetValueAsInteger("U_BOY_38_TASK_ID");
                    var salesPersonCode = row.GetValueAsInteger("SlpCode");
                    // Arguments are positional, so their order must match the SalesOrderLine
                    // constructor, with price placed before lineNum.
                    result.Add(new SalesOrderLine(docEntry, b1price, lineNum, quantity, openQty, itemCode, itemName, project, profit1, profit2, profit3, profit4, profit5, externalRemarks, lineOpen, lineTotal, taskId, currency, salesPersonCode));
                }
            }
            finally
            {
                // Runs even when mapping a row throws, so the reader is closed on every path.
                reader.Close();
            }

            return result;
        }
    }
}
