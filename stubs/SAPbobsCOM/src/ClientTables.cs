// Stand-in for the ERP client's DI API: the client's own tables. A table the add-on reads is created
// when a statement first needs it, with the columns that statements name (typed for the metadata
// tables the stand-in keeps itself).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace SAPbobsCOM
{
    internal static class ClientTables
    {
        /// <summary>Every table without the '@' of user tables is a client table the stand-in made.</summary>
        internal static bool IsClientTable(string name)
        {
            return !name.StartsWith("@") && Regex.IsMatch(name, @"^[A-Za-z][A-Za-z0-9_]*$");
        }

        private const string Text = "NVARCHAR(254) COLLATE NOCASE";

        /// <summary>Typed columns of the metadata tables the stand-in fills itself.</summary>
        private static readonly Dictionary<string, string[]> Typed = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
        {
            { "OUTB", new[] { "TableName " + Text, "Descr " + Text, "ObjectType INTEGER", "Archivable " + Text } },
            { "CUFD", new[] { "TableID " + Text, "FieldID INTEGER", "AliasID " + Text, "Descr " + Text, "TypeID " + Text, "EditType " + Text, "SizeID INTEGER", "EditSize INTEGER", "Dflt " + Text, "NotNull " + Text, "RTable " + Text, "RelUDO " + Text } },
            { "UFD1", new[] { "TableID " + Text, "FieldID INTEGER", "IndexID INTEGER", "FldValue " + Text, "Descr " + Text } },
            { "OUKD", new[] { "TableName " + Text, "KeyId INTEGER", "KeyName " + Text, "UniqueKey " + Text } },
            { "UKD1", new[] { "TableName " + Text, "KeyId INTEGER", "ColAlias " + Text } },
            { "OUDO", new[] { "Code " + Text, "Name " + Text, "TableName " + Text, "LogTable " + Text, "TYPE INTEGER", "MngSeries " + Text, "CanDelete " + Text, "CanClose " + Text, "CanCancel " + Text, "CanFind " + Text, "CanYrTrnsf " + Text, "CanDefForm " + Text, "CanLog " + Text, "ExtName " + Text } },
            { "UDO1", new[] { "Code " + Text, "SonNum INTEGER", "TableName " + Text, "LogName " + Text } },
            { "CINF", new[] { "Version INTEGER", "LawsSet " + Text } },
            { "OADM", new[] { "CompnyName " + Text, "MainCurncy " + Text, "SysCurrncy " + Text, "PriceDec INTEGER", "SumDec INTEGER", "QtyDec INTEGER", "RateDec INTEGER", "PercentDec INTEGER", "ActSep " + Text, "DecSep " + Text, "ThousSep " + Text } },
            { "OUSR", new[] { "USERID INTEGER", "INTERNAL_K INTEGER", "USER_CODE " + Text, "U_NAME " + Text, "SUPERUSER " + Text, "GROUPS INTEGER", "E_Mail " + Text, "Locked " + Text } },
            { "UDO2", new[] { "Code " + Text, "ColumnNum INTEGER", "ColAlias " + Text, "ColumnDesc " + Text } },
        };

        /// <summary>
        /// The rows every company database holds: its version and company record, and the user who
        /// logs on (a super user when the database has no users yet).
        /// </summary>
        internal static void EnsureCompany(string companyName, string userName)
        {
            Ensure("CINF");
            Ensure("OADM");
            Ensure("OUSR");
            // The company's address (ADM1) and paths (OADP) records, read joined to OADM.
            foreach (var single in new[] { "ADM1", "OADP" })
            {
                Ensure(single);
                if (StandInDatabase.Select("SELECT 1 FROM " + single).Rows.Count == 0) StandInDatabase.Execute("INSERT INTO " + single + " DEFAULT VALUES");
            }
            if (StandInDatabase.Select("SELECT 1 FROM CINF").Rows.Count == 0)
            {
                StandInDatabase.Execute("INSERT INTO CINF (Version, LawsSet) VALUES (920150, 'US')");
            }
            if (StandInDatabase.Select("SELECT 1 FROM OADM").Rows.Count == 0)
            {
                StandInDatabase.Execute("INSERT INTO OADM (CompnyName, MainCurncy, SysCurrncy, PriceDec, SumDec, QtyDec, RateDec, PercentDec, ActSep, DecSep, ThousSep) VALUES (@n, 'EUR', 'EUR', 2, 2, 2, 4, 2, '-', '.', ',')",
                    Meta.P("@n", companyName));
            }
            if (StandInDatabase.Select("SELECT 1 FROM OUSR WHERE USER_CODE = @u", Meta.P("@u", userName)).Rows.Count == 0)
            {
                var first = StandInDatabase.Select("SELECT 1 FROM OUSR").Rows.Count == 0;
                var next = System.Convert.ToInt32(StandInDatabase.Select("SELECT IFNULL(MAX(USERID), 0) + 1 FROM OUSR").Rows[0][0], System.Globalization.CultureInfo.InvariantCulture);
                StandInDatabase.Execute("INSERT INTO OUSR (USERID, INTERNAL_K, USER_CODE, U_NAME, SUPERUSER, GROUPS, E_Mail, Locked) VALUES (@k, @k, @u, @u, @s, 0, '', 'N')",
                    Meta.P("@k", next, "@u", userName, "@s", first ? "Y" : "N"));
            }
        }

        /// <summary>Creates a client table or column an SQLite error names; false when it is no such case.</summary>
        internal static bool CreateMissing(string message, string sql = null)
        {
            var table = Regex.Match(message, @"no such table: ([\w@$#]+)");
            if (table.Success)
            {
                return Ensure(table.Groups[1].Value);
            }

            var noColumn = Regex.Match(message, @"table ([\w@$#]+) has no column named (\w+)");
            if (noColumn.Success)
            {
                return AddColumn(noColumn.Groups[1].Value, noColumn.Groups[2].Value);
            }

            var column = Regex.Match(message, @"no such column: (?:([\w@$#]+)\.)?(\w+)");
            if (column.Success && sql != null)
            {
                var owner = FindTable(sql, column.Groups[1].Success ? column.Groups[1].Value : null, column.Groups[2].Value);
                return owner != null && AddColumn(owner, column.Groups[2].Value);
            }
            return false;
        }

        /// <summary>Creates a client table (no '@' user table) if it does not exist yet.</summary>
        internal static bool Ensure(string name)
        {
            if (!IsClientTable(name)) return false;
            if (StandInDatabase.TableExists(name)) return true;
            string[] columns;
            var definition = Typed.TryGetValue(name, out columns)
                ? string.Join(", ", columns.Select(c => StandInDatabase.Quote(c.Split(' ')[0]) + c.Substring(c.IndexOf(' '))))
                : "\"_Row\" INTEGER PRIMARY KEY AUTOINCREMENT";
            StandInDatabase.Execute("CREATE TABLE " + StandInDatabase.Quote(name) + " (" + definition + ")");
            return true;
        }

        /// <summary>The client's number keys: typed, so that they compare with numbers written as text as SQL Server does.</summary>
        private static readonly HashSet<string> NumberKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "DocEntry", "DocNum", "LineNum", "empID" };

        private static bool AddColumn(string table, string column)
        {
            if (!IsClientTable(table) || !StandInDatabase.TableExists(table) || StandInDatabase.ColumnExists(table, column)) return false;
            StandInDatabase.AddColumn(table, column, NumberKeys.Contains(column) ? "INTEGER" : "COLLATE NOCASE");
            return true;
        }

        /// <summary>
        /// The stand-in's client table an alias (or, without one, the statement) refers to. When one
        /// alias names several tables (in separate sub-selects), or none is given, the one whose
        /// sub-select uses the column and lacks it.
        /// </summary>
        private static string FindTable(string sql, string alias, string column)
        {
            var tables = new List<Tuple<string, string, int>>();
            foreach (Match m in Regex.Matches(sql, @"\b(?:FROM|JOIN|UPDATE|INTO)\s+\[?""?([\w@$#]+)""?\]?(?:\s+(?:AS\s+)?(\w+))?", RegexOptions.IgnoreCase))
            {
                tables.Add(Tuple.Create(m.Groups[1].Value, m.Groups[2].Success ? m.Groups[2].Value : null, m.Index));
            }
            var candidates = tables.Where(t => IsClientTable(t.Item1) && StandInDatabase.TableExists(t.Item1)).ToList();
            if (alias != null)
            {
                var hits = candidates.Where(t => string.Equals(t.Item2, alias, StringComparison.OrdinalIgnoreCase) || string.Equals(t.Item1, alias, StringComparison.OrdinalIgnoreCase)).ToList();
                var used = hits.Where(t => !StandInDatabase.ColumnExists(t.Item1, column) &&
                    Regex.IsMatch(SubSelect(sql, t.Item3), @"\b" + Regex.Escape(alias) + @"\s*\.\s*\[?" + Regex.Escape(column) + @"\b", RegexOptions.IgnoreCase)).ToList();
                return (used.Count > 0 ? used[0] : hits.FirstOrDefault())?.Item1;
            }
            if (candidates.Select(t => t.Item1).Distinct(StringComparer.OrdinalIgnoreCase).Count() == 1) return candidates[0].Item1;
            // Unqualified: the innermost sub-select that names the column and whose table lacks it.
            return candidates.Where(t => !StandInDatabase.ColumnExists(t.Item1, column) &&
                    Regex.IsMatch(SubSelect(sql, t.Item3), @"(?<![.\w])\[?" + Regex.Escape(column) + @"\b", RegexOptions.IgnoreCase))
                .OrderBy(t => SubSelect(sql, t.Item3).Length).Select(t => t.Item1).FirstOrDefault();
        }

        /// <summary>The text of the bracketed sub-select around index (the whole statement at the top level).</summary>
        private static string SubSelect(string sql, int index)
        {
            int start = index, depth = 0;
            for (; start > 0; start--)
            {
                if (sql[start - 1] == ')') depth++;
                else if (sql[start - 1] == '(' && depth-- == 0) break;
            }
            int end = index;
            depth = 0;
            for (; end < sql.Length; end++)
            {
                if (sql[end] == '(') depth++;
                else if (sql[end] == ')' && depth-- == 0) break;
            }
            return sql.Substring(start, end - start);
        }
    }
}
