using System;
using System.Collections.Generic;
using B1Print.Model;
using SBO.DataAccess;

namespace B1Print.Control
{
    /// <summary>Runs the SQL statements that report actions queue until the run has ended.</summary>
    public static class SqlActionHelper
    {
        /// <summary>
        /// Runs the statement of the action against the company database; a failure is returned as
        /// an execution error naming the action, never thrown, so later statements still run.
        /// </summary>
        public static List<ExecutionError> ExecuteSql(SqlAction sqlAction)
        {
            var errors = new List<ExecutionError>();
            if (sqlAction == null || string.IsNullOrWhiteSpace(sqlAction.Sql))
            {
                return errors;
            }

            try
            {
                DataLayerHelper.GetBestPossibleDataLayerInstance().ExecuteCommand(sqlAction.Sql);
            }
            catch (Exception ex)
            {
                string action = sqlAction.ReportAction != null ? sqlAction.ReportAction.Code : string.Empty;
                errors.Add(new ExecutionError("SQL (" + action + "): " + ex.Message, ex));
            }
            return errors;
        }
    }
}
