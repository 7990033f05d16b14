namespace Toolbox.Control
{
    /// <summary>
    /// The client's tables the Toolbox controllers name in their SQL.
    /// </summary>
    internal static class ModelManager
    {
        internal static class B1Tables
        {
            public static readonly B1TableName BusinessPartner = new B1TableName("OCRD");
            public static readonly B1TableName SalesOrder = new B1TableName("ORDR");
        }

        internal class B1TableName
        {
            public B1TableName(string tableName)
            {
                TableName = tableName;
            }

            public string TableName { get; private set; }
        }
    }
}
