/*
 * Builds and runs SQL for an object type. The type maps to a table name, a SELECT on that table is
 * built with double-quoted identifiers on HANA and bare ones otherwise, and the caller's where
 * text is appended. One path returns distinct primary key values and the other a row count, both
 * as string lists.
 */
using System.Collections.Generic;
using System.Text;

using SBO.DataAccess;
using SBO.ID;

namespace MasterDataManager.DataManagerSchedules.Control
{
    public class SqlController
    {
        public List<string> ExecuteSqlAndGetPrimaryKeys(string objectType, string whereCondition)
        {
            var instance = DataLayerHelper.GetBestPossibleDataLayerInstance();
            var selectSql = GetSelectSql(objectType, instance.Provider.IsHanaConnection);
            var command = new DataLayerCommand(CreateSqlStatement(selectSql, whereCondition));

            return instance.GetListOfStrings(command);
        }

        /// <summary>
        /// A blank selectSql gives null. Otherwise whereCondition is appended with no keyword or
        /// space added, so it must start with its own WHERE and it relies on the trailing space in
        /// the select. For example, "SELECT Count(*) FROM T " plus "WHERE X = 1" gives "SELECT
        /// Count(*) FROM T WHERE X = 1".
        /// </summary>
        public string CreateSqlStatement(string selectSql, string whereCondition)
        {
            if (string.IsNullOrWhiteSpace(selectSql) == false)
            {
                var sqlQuery = new StringBuilder();
                
                sqlQuery.Append(selectSql);
                if (string.IsNullOrWhiteSpace(whereCondition) == false)
                {                    
                    sqlQuery.Append(whereCondition);
                }

                return sqlQuery.ToString();
            }

            return null;
        }

        /// <summary>
        /// For table T with key K this gives SELECT DISTINCT "T"."K" FROM "T" on HANA and SELECT
        /// DISTINCT T.K FROM T otherwise. An unknown object type gives null.
        /// </summary>
        public string GetSelectSql(string objectType, bool isHanaConnection)
        {
            var tableName = Table.GetFromObjectType(objectType);
            if (string.IsNullOrWhiteSpace(tableName) == false)
            {
                var primaryKeyName = TableFields.GetPrimaryKeyFromTable(tableName);

                if (isHanaConnection)
                {
                    return string.Format("SELECT DISTINCT \"{0}\".\"{1}\" FROM \"{2}\" ", tableName, primaryKeyName, tableName);
                }

                return string.Format("SELECT DISTINCT {0}.{1} FROM {2} ", tableName, primaryKeyName, tableName);
            }

            return null;
        }

        public List<string> ExecuteValidationSql(string objectType, string whereCondition)
        {
            var instance = DataLayerHelper.GetBestPossibleDataLayerInstance();
            var selectSql = this.GetValidateSqlSql(objectType, instance.Provider.IsHanaConnection);
            var command = new DataLayerCommand(CreateSqlStatement(selectSql, whereCondition));

            return instance.GetListOfStrings(command);
        }

        /// <summary>
        /// Works like GetSelectSql but counts rows instead of listing keys.
        /// </summary>
        private string GetValidateSqlSql(string objectType, bool isHanaConnection)
        {
            var tableName = Table.GetFromObjectType(objectType);
            if (string.IsNullOrWhiteSpace(tableName) == false)
            {
                if (isHanaConnection)
                {
                    return string.Format("SELECT Count(*) FROM \"{0}\" ", tableName);
                }

                return string.Format("SELECT Count(*) FROM {0} ", tableName);
            }

            return null;
        }
    }
}
