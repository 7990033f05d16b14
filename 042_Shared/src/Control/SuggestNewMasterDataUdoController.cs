/*
 * Suggests the next free code for a user table as the prefix plus a counter of at least three
 * digits, taking a SQL Server or HANA path depending on the connection. Both paths treat
 * alreadyReservedCodes as taken, so a caller can hand out several codes before any of them is
 * saved.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using SBO;
using SBO.DataAccess;
using SBO.QuariFen;
using SBO.DI;

namespace Shared.Control
{
    public static class SuggestNewMasterDataUdoController
    {
        public static string GetNextCode(string table, string prefix, List<string> alreadyReservedCodes = null)
        {
            if (Addon.IsHanaConnection)
            {
                return GetNextCodeHana(table, prefix, alreadyReservedCodes);
            }

            // Reserved codes get their single quotes doubled and are quoted, a null code becomes
            // '', and the list is added to the loop condition as an extra OR.
            string reserved = string.Empty;
            if(alreadyReservedCodes != null && alreadyReservedCodes.Count > 0)
            {
                reserved = string.Format(" OR @prefix + @counterPadded IN ({0}) ", string.Join(",", alreadyReservedCodes.Select(x => string.Format("'{0}'", (x ?? string.Empty).Replace("'", "''"))).ToArray()));
            }

            StringBuilder sql = new StringBuilder();
            sql.AppendFormat("DECLARE @counter AS INTEGER; ");
            sql.AppendFormat("DECLARE @counterPadded AS NVARCHAR(3); ");
            sql.AppendFormat("DECLARE @prefix AS NVARCHAR({0}); ", prefix.Length);
            sql.AppendFormat("SET @counter = 1; ");
            sql.AppendFormat("SET @counterPadded = '001'; ");
            sql.AppendFormat("SET @prefix = '{0}'; ", prefix.Replace("'", "''"));
            // Counts up from 1 while the prefix plus the padded counter is already stored in
            // [@table] or reserved, so the first gap is returned. With AB001 and AB002 stored and
            // AB003 reserved, the result is AB004.
            sql.AppendFormat("WHILE (SELECT COUNT(*) FROM [@{0}] WHERE Code = @prefix + @counterPadded) >0 {1} ", (table ?? string.Empty).Replace("]", "]]"), reserved);
            sql.AppendFormat("BEGIN ");
            sql.AppendFormat("SET @counter = @counter+1; ");
            // Pads to three characters: counter 12 gives '00012', and RIGHT keeps '012'.
            sql.AppendFormat("SET @counterPadded = (SELECT RIGHT('000'+CAST(@counter AS NVARCHAR(3)),3)) ");
            sql.AppendFormat("END ");
            sql.AppendFormat("SELECT @prefix + @counterPadded AS NewCode ");

            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(sql.ToString(), QueryParsingOptions.DefaultOptions);
        }

        /// <summary>
        /// Unlike the SQL Server path, this returns the highest numeric suffix plus one and does
        /// not fill gaps. Stored codes AB001 and AB007 give AB008, and an empty table with no
        /// reserved codes gives 0 + 1, which is AB001.
        /// </summary>
        private static string GetNextCodeHana(string table, string prefix, IEnumerable<string> alreadyReservedCodes)
        {
            List<int> codes = new List<int>();
            if(alreadyReservedCodes != null)
            {
                // Each reserved code must be numeric once the prefix is removed, because
                // Convert.ToInt32 throws otherwise.
                codes = alreadyReservedCodes.Select(reservedCode => Convert.ToInt32(reservedCode.Replace(prefix, ""))).ToList();
            }

            string[] usedCodes = B1Recordset.GetArrayAsStrings(string.Format("SELECT UPPER(\"Code\") FROM \"@{0}\"", (table ?? string.Empty).Replace("\"", "\"\"")), QueryParsingOptions.NativeSqlQueryOptions);

            foreach (var usedCode in usedCodes)
            {
                int code;
                // Codes that are not numeric after the prefix is removed are ignored. Codes are
                // read in upper case, so the prefix is removed in upper case as well.
                if(int.TryParse(usedCode.Replace(prefix.ToUpperInvariant(), ""), out code))
                {
                    codes.Add(code);
                }
            }

            int nextCode = codes.OrderByDescending(x => x).FirstOrDefault();
            nextCode++;
            return prefix + nextCode.ToString(CultureInfo.InvariantCulture).PadLeft(3, '0');
        }
    }
}
