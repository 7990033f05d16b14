namespace SBO.DataAccess.DI
{
    /// <summary>
    /// Where T-SQL translated to HANA SQL is cached (B1Recordset.QueryCacheOptionsHana): in the
    /// database table (default), in a file, or not at all.
    /// </summary>
    public enum B1RecordsetHanaQueryCacheOptions
    {
        Database = 0,
        File = 1,
        None = 2,
    }
}
