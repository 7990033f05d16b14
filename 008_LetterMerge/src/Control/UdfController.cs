using System.Collections.Generic;
using System.Text;
using LetterMerge.Model;
using SBO.DataAccess;

namespace LetterMerge.Control
{
    /// <summary>
    /// The user-defined fields of the business partner tables that a merge fills besides the
    /// merge table: each one is selected under its own column name and replaces its own
    /// placeholder. The prefixes follow the aliases of the merge query (CPRS_ contact person,
    /// ADBT_ bill-to address, ADST_ ship-to address).
    /// </summary>
    public static class UdfController
    {
        /// <summary>
        /// The UDFs of a table. A field U_X of OCPR with prefixes "CPRS_"/"CPRS " gives column
        /// CPRS_U_X and placeholder &lt;&lt;CPRS U_X&gt;&gt;.
        /// </summary>
        public static List<BpUdf> GetEntries(string tableName, string bpValuePrefix, string docValuePrefix)
        {
            var command = new DataLayerCommand(
                "SELECT T0.AliasID, T0.TypeID, T0.EditType, " +
                "(SELECT COUNT(*) FROM UFD1 T1 WHERE T1.TableID = T0.TableID AND T1.FieldID = T0.FieldID) AS ValidValues " +
                "FROM CUFD T0 WHERE T0.TableID = @table ORDER BY T0.FieldID");
            command.AddParameter("@table", tableName);

            var result = new List<BpUdf>();
            var reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(command);
            try
            {
                foreach (IDataLayerReaderRow row in reader.Rows)
                {
                    string alias = "U_" + row.GetValueAsString("AliasID");
                    result.Add(new BpUdf(bpValuePrefix + alias, "<<" + docValuePrefix + alias + ">>",
                                         row.GetValueAsString("TypeID") + "|" + row.GetValueAsString("EditType"),
                                         row.GetValueAsInteger("ValidValues") > 0));
                }
            }
            finally
            {
                reader.Close();
            }
            return result;
        }

        /// <summary>The business partner's UDF columns (OCRD is T0 in the merge query).</summary>
        public static string GetOcrdSqlSelections(IEnumerable<BpUdf> udfs, string tableName)
        {
            var sb = new StringBuilder();
            foreach (var udf in udfs)
            {
                sb.AppendFormat("T0.{0}, ", udf.BpValue);
            }
            return sb.ToString();
        }

        /// <summary>
        /// The contact person's UDF columns, each read from the contact person the merge uses
        /// (contactPersonClause names it on alias TS0).
        /// </summary>
        public static string GetOcprSqlSelections(IEnumerable<BpUdf> udfs, string tableName, string contactPersonClause)
        {
            var sb = new StringBuilder();
            foreach (var udf in udfs)
            {
                sb.AppendFormat("(SELECT TS0.{0} FROM {1} TS0 WHERE TS0.CardCode = T0.CardCode AND {2}) AS {3}, ",
                                Column(udf, "CPRS_"), tableName, contactPersonClause, udf.BpValue);
            }
            return sb.ToString();
        }

        /// <summary>The bill-to address's UDF columns (T2 in the merge query).</summary>
        public static string GetBillToSqlSelections(IEnumerable<BpUdf> udfs, string tableName)
        {
            return Selections(udfs, "T2", "ADBT_");
        }

        /// <summary>The ship-to address's UDF columns (T3 in the merge query).</summary>
        public static string GetShipToSqlSelections(IEnumerable<BpUdf> udfs, string tableName)
        {
            return Selections(udfs, "T3", "ADST_");
        }

        private static string Selections(IEnumerable<BpUdf> udfs, string tableAlias, string prefix)
        {
            var sb = new StringBuilder();
            foreach (var udf in udfs)
            {
                sb.AppendFormat("{0}.{1} AS {2}, ", tableAlias, Column(udf, prefix), udf.BpValue);
            }
            return sb.ToString();
        }

        /// <summary>The table column of a UDF whose selected name carries a prefix.</summary>
        private static string Column(BpUdf udf, string prefix)
        {
            return udf.BpValue.Substring(prefix.Length);
        }
    }
}
