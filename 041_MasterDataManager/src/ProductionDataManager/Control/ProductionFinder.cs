/*
 * Builds a SELECT DISTINCT query over the OWOR table that returns, per row, a constant 'Y', the
 * document entry, the document number, the item code, the item name looked up from OITM, and the
 * status. The column aliases come from the constructor. On a HANA connection, the identifiers are
 * double-quoted. The caller's where condition is appended at the end as given.
 */
using Elderix.Utilities;
using MasterDataManager.SharedMasterData.Control;
using SBO.QuariFen;

namespace MasterDataManager.ProductionDataManager.Control
{
    internal class ProductionFinder : IFinder
    {
        private readonly string _colInclude;
        private readonly string _colDocEntry;
        private readonly string _colNumber;
        private readonly string _colItemCode;
        private readonly string _colItemName;
        private readonly string _colStatus;

        /// <summary>
        /// The six names become the column aliases of the result, in the same order as the select
        /// list.
        /// </summary>
        public ProductionFinder(string colInclude, string colDocEntry, string colNumber, string colItemCode, string colItemName, string colStatus)
        {
            _colInclude = colInclude;
            _colDocEntry = colDocEntry;
            _colNumber = colNumber;
            _colItemCode = colItemCode;
            _colItemName = colItemName;
            _colStatus = colStatus;
        }

        /// <summary>
        /// Both branches produce the same columns in the same order, so callers can read the result
        /// by alias whichever database is connected.
        /// </summary>
        public string GetSql(string whereCondition)
        {
            SqlBuilder sb = new SqlBuilder();

            if (Addon.IsHanaConnection)
            {
                sb.AppendFormat("SELECT DISTINCT ");
                // Every row comes back with 'Y' in the include column, so all found rows start
                // selected.
                sb.AppendFormat("'Y' AS {0},", _colInclude);
                sb.AppendFormat("\"OWOR\".\"DocEntry\" AS {0},", _colDocEntry);
                sb.AppendFormat("\"OWOR\".\"DocNum\" AS {0},", _colNumber);
                sb.AppendFormat("\"OWOR\".\"ItemCode\" AS {0},", _colItemCode);
                // The item name comes from a correlated subquery on OITM for each row's item code,
                // so the FROM clause holds OWOR alone.
                sb.AppendFormat("(SELECT TS0.\"ItemName\" FROM \"OITM\" TS0 WHERE TS0.\"ItemCode\" = \"OWOR\".\"ItemCode\") AS {0},", _colItemName);
                sb.AppendFormat("\"OWOR\".\"Status\" AS {0}", _colStatus);
                sb.AppendFormat("FROM \"OWOR\"");
                // The where condition is added unchanged, so it must carry its own WHERE keyword
                // and any spacing it needs.
                sb.AppendFormat(whereCondition);
            }
            else
            {
                sb.AppendFormat("SELECT DISTINCT ");
                sb.AppendFormat("'Y' AS {0},", _colInclude);
                sb.AppendFormat("OWOR.DocEntry AS {0},", _colDocEntry);
                sb.AppendFormat("OWOR.DocNum AS {0},", _colNumber);
                sb.AppendFormat("OWOR.ItemCode AS {0},", _colItemCode);
                sb.AppendFormat("(SELECT TS0.ItemName FROM OITM TS0 WHERE TS0.ItemCode = OWOR.ItemCode) AS {0},", _colItemName);
                sb.AppendFormat("OWOR.Status AS {0}", _colStatus);
                sb.AppendFormat("FROM OWOR");
                sb.AppendFormat(whereCondition);
            }

            return sb.ToString();
        }
    }
}
