namespace Elderix.Crystal.Model
{
    /// <summary>
    /// The kind of database a report is pointed at. The callers name the same two kinds in their own words:
    /// a server reached directly by database name (Microsoft SQL Server), or a server whose tables live
    /// in a schema (HANA, through the ERP's code layer).
    /// </summary>
    public enum DatabaseSource
    {
        Default = 0,
        MicrosoftSqlServer = Default,
        SapBusinessOneDirect = Default,

        ServerWithSchema = 1,
        Hana = ServerWithSchema,
        SapBusinessOneSapCodeLayer = ServerWithSchema
    }
}
