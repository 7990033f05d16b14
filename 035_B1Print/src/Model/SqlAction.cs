namespace B1Print.Model
{
    /// <summary>
    /// Links a SQL statement to its report action and the run guid, so statements can be tied back
    /// to one run.
    /// </summary>
    public class SqlAction
    {
        #region Constructor

        /// <summary>
        /// Creates an instance of the SqlAction class
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="reportAction"></param>
        /// <param name="runGuid"></param>
        public SqlAction(string sql, ReportAction reportAction, string runGuid)
        {
            Sql = sql;
            ReportAction = reportAction;
            RunGuid = runGuid;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Sql
        /// </summary>
        public string Sql { get; private set; }
        /// <summary>
        /// ReportAction
        /// </summary>
        public ReportAction ReportAction { get; private set; }
        /// <summary>
        /// RunGuid
        /// </summary>
        public string RunGuid { get; private set; }

        #endregion
    }
}
