namespace B1Print.Model
{
    /// <summary>
    /// Report action SQL
    /// </summary>
    public class ReportActionSql
    {
        /// <summary>
        /// Sql
        /// </summary>
        public string Sql { get; private set; }

        /// <summary>
        /// Creates an instance of the ReportActionSql
        /// </summary>
        /// <param name="sql"></param>
        public ReportActionSql(string sql)
        {
            // The statement text is stored unchanged; nothing here checks or runs it.
            Sql = sql;
        }
    }
}
