/*
 * Builds the SELECT statement that lists item groups from the OITB table for the result grid, with
 * every row pre-marked 'Y' in the include column and the group code and name returned under the
 * column aliases given at construction. The caller's condition text is appended unchanged after
 * the FROM clause.
 */
using Elderix.Utilities;
using MasterDataManager.SharedMasterData.Control;
using SBO.QuariFen;

namespace MasterDataManager.ItemGroupMasterDataManager.Control
{
    public class ItemGroupFinder : IFinder
    {
        /// <summary>
        /// Alias for the constant 'Y' column; together with the other two aliases it makes the
        /// query output line up with the grid's own column names.
        /// </summary>
        private readonly string _colInclude;
        private readonly string _colGroupCode;
        private readonly string _colGroupName;


        public ItemGroupFinder(string colInclude, string colGroupCode, string colGroupName)
        {
            _colInclude = colInclude;
            _colGroupCode = colGroupCode;
            _colGroupName = colGroupName;
        }

        /// <summary>
        /// Gets the SQL.
        /// </summary>
        /// <param name="whereCondition">The where condition.</param>
        /// <returns></returns>
        public string GetSql(string whereCondition)
        {
            var sql = new SqlBuilder();

            // HANA needs the column names double-quoted, so the two branches differ only in
            // quoting; any change to one query has to be mirrored in the other.
            if(Addon.IsHanaConnection)
            {
                sql.AppendFormat("SELECT DISTINCT ");
                sql.AppendFormat("'Y' AS {0},", _colInclude);
                sql.AppendFormat("OITB.\"ItmsGrpCod\" AS {0},", _colGroupCode);
                sql.AppendFormat("OITB.\"ItmsGrpNam\" AS {0} ", _colGroupName);
                sql.AppendFormat("FROM OITB");
                sql.AppendFormat(whereCondition);

                return sql.ToString();            }

            sql.AppendFormat("SELECT DISTINCT ");
            sql.AppendFormat("'Y' AS {0},", _colInclude);
            sql.AppendFormat("OITB.ItmsGrpCod AS {0},", _colGroupCode);
            sql.AppendFormat("OITB.ItmsGrpNam AS {0} ", _colGroupName);
            sql.AppendFormat("FROM OITB");
            sql.AppendFormat(whereCondition);

            return sql.ToString();
        }
    }
}
