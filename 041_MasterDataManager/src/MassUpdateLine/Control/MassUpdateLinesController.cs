/*
 * Loads the open lines of one document by joining a header table with its line table, and turns
 * each row into a line model. The caller names the header table, which is pattern-checked; the
 * line table name is derived from it, and the document entry is bound as a parameter. A single
 * shared instance, created on first use, is exposed through Instance.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Elderix.Utilities;
using MasterDataManager.MassUpdateLine.Model;
using SBO.DataAccess;

namespace MasterDataManager.MassUpdateLine.Control
{
    public sealed class MassUpdateLinesController
    {
        /// <summary>
        /// With its default mode, Lazy&lt;T&gt; builds the instance only once, even when several
        /// threads read Instance for the first time together.
        /// </summary>
        private static readonly Lazy<MassUpdateLinesController> Lazy =
            new Lazy<MassUpdateLinesController>(() => new MassUpdateLinesController());

        private static readonly Regex TableNamePattern = new Regex("^[A-Za-z0-9_@]+$");

        public static MassUpdateLinesController Instance
        {
            get
            {
                return Lazy.Value;
            }
        }

        public List<MassupdateLinesDataTableModel> GetLines(int docEntry, string headerTable)
        {
            var lines = new List<MassupdateLinesDataTableModel>();

            // The table name is spliced into the SQL text rather than bound, so a null or empty
            // name, or one with any character besides letters, digits, underscore and @, returns
            // an empty list without querying.
            if (string.IsNullOrEmpty(headerTable) || !TableNamePattern.IsMatch(headerTable))
            {
                return lines;
            }

            // Drops the first character and appends 1, e.g. OXYZ becomes XYZ1; a one-character
            // name yields just 1.
            var lineTable = headerTable.Substring(1) + "1";

            // Build SQL
            var sqlBuilder = new SqlBuilder();
            sqlBuilder.AppendFormat("SELECT T0.{0}, T0.{1}, T0.{2}, T1.{3}, T1.{4}, T1.{5}, T1.{6} ",
                "DocEntry", "DocNum", "ObjType", "LineNum", "ItemCode", "Dscription", "Quantity");

            sqlBuilder.AppendFormat("FROM {0} T0", headerTable);
            sqlBuilder.AppendFormat("JOIN {0} T1", lineTable);
            sqlBuilder.AppendFormat("ON T1.{0} = T0.{0} AND T0.{0} = @docEntry ", "DocEntry");

            // Lines with status C are left out, and rows come back sorted by VisOrder.
            sqlBuilder.AppendFormat("WHERE T1.LineStatus <> 'C'");
            sqlBuilder.AppendFormat("ORDER BY T1.VisOrder");

            var query = new DataLayerCommand(sqlBuilder.ToString());
            query.AddParameter("@docEntry", docEntry);

            using (var records = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(query))
            {
                foreach (var record in records.Rows)
                {
                    var lineDocEntry = record.GetValueAsInteger("DocEntry");
                    var docNum = record.GetValueAsInteger("DocNum");
                    var lineNum = record.GetValueAsInteger("LineNum");
                    var objectType = record.GetValueAsString("ObjType");
                    var itemCode = record.GetValueAsString("ItemCode");
                    var dscription = record.GetValueAsString("Dscription");
                    var qty = record.GetValueAsDecimal("Quantity");

                    lines.Add(new MassupdateLinesDataTableModel(lineDocEntry, docNum, lineNum, objectType, itemCode, dscription, qty, false));
                }
            }

            return lines;
        }
    }
}
