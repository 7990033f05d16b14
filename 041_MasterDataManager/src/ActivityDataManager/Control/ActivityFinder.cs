/*
 * Builds the SELECT statement that fills the activity result grid from the activity table (OCLG).
 * The caller supplies the seven column aliases once, in the constructor, and GetSql then writes
 * either SAP HANA or SQL Server syntax, depending on the current connection. Each aliased column
 * lines up with a result data-table column of the same name.
 */
using Elderix.Utilities;
using SBO.QuariFen;

namespace MasterDataManager.ActivityDataManager.Control
{
    internal class ActivityFinder : SharedMasterData.Control.IFinder
    {
        /// <summary>
        /// Column aliases put into every SELECT, so the query's output column names match the UI
        /// data table column ids.
        /// </summary>
        private readonly string _colInclude;
        private readonly string _colNumber;
        private readonly string _colDate;
        private readonly string _colOwner;
        private readonly string _colCardCode;
        private readonly string _colCardName;
        private readonly string _colRemarks;

        public ActivityFinder(string colInclude, string colNumber, string colDate, string colOwner, string colCardCode, string colCardName, string colRemarks)
        {
            _colInclude = colInclude;
            _colNumber = colNumber;
            _colDate = colDate;
            _colOwner = colOwner;
            _colCardCode = colCardCode;
            _colCardName = colCardName;
            _colRemarks = colRemarks;
        }

        /// <summary>
        /// Emits one dialect branch, either quoted HANA identifiers with IFNULL and || or bare SQL
        /// Server identifiers with ISNULL and +, then appends the caller's condition.
        /// </summary>
        public string GetSql(string whereCondition)
        {
            var sql = new SqlBuilder();

            if (Addon.IsHanaConnection)
            {
                sql.AppendFormat("SELECT DISTINCT ");
                // A constant 'Y' makes every returned row start with its include checkbox ticked.
                sql.AppendFormat("'Y' AS {0},", _colInclude);
                sql.AppendFormat("\"OCLG\".\"ClgCode\" AS {0},", _colNumber);
                sql.AppendFormat("\"OCLG\".\"Recontact\" AS {0},", _colDate);
                // Owner is the user name matched through AttendUser; when that subquery yields
                // null, it falls back to the employee's "first last" name through AttendEmpl.
                sql.AppendFormat("IFNULL(");
                sql.AppendFormat("    (SELECT TS0.\"U_NAME\" FROM \"OUSR\" TS0 WHERE TS0.\"INTERNAL_K\" = \"OCLG\".\"AttendUser\"),");
                sql.AppendFormat("    (SELECT TS0.\"firstName\" || ' ' || TS0.\"lastName\" FROM \"OHEM\" TS0 WHERE TS0.\"empID\" = \"OCLG\".\"AttendEmpl\")");
                sql.AppendFormat(") AS {0},", _colOwner);
                sql.AppendFormat("\"OCLG\".\"CardCode\" AS {0},", _colCardCode);
                sql.AppendFormat("(SELECT TS0.\"CardName\" FROM \"OCRD\" TS0 WHERE TS0.\"CardCode\" = \"OCLG\".\"CardCode\") AS {0},", _colCardName);
                sql.AppendFormat("\"OCLG\".\"Details\" AS {0}", _colRemarks);
                sql.AppendFormat("FROM \"OCLG\"");
            }
            else
            {
                sql.AppendFormat("SELECT DISTINCT ");
                sql.AppendFormat("'Y' AS {0},", _colInclude);
                sql.AppendFormat("OCLG.ClgCode AS {0},", _colNumber);
                sql.AppendFormat("OCLG.Recontact AS {0},", _colDate);
                sql.AppendFormat("ISNULL(");
                sql.AppendFormat("    (SELECT TS0.U_NAME FROM OUSR TS0 WHERE TS0.INTERNAL_K = OCLG.AttendUser),");
                sql.AppendFormat("    (SELECT TS0.firstName + ' '+TS0.lastName FROM OHEM TS0 WHERE TS0.empID = OCLG.AttendEmpl)");
                sql.AppendFormat(") AS {0},", _colOwner);
                sql.AppendFormat("OCLG.CardCode AS {0},", _colCardCode);
                sql.AppendFormat("(SELECT TS0.CardName FROM OCRD TS0 WHERE TS0.CardCode = OCLG.CardCode) AS {0},", _colCardName);
                sql.AppendFormat("OCLG.Details AS {0}", _colRemarks);
                sql.AppendFormat("FROM OCLG");
            }

            // The condition is appended after FROM exactly as given, so the caller supplies its
            // own WHERE keyword and any joins or filters.
            sql.AppendFormat(whereCondition);

            return sql.ToString();
        }
    }
}
