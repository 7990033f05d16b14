namespace SBO.DataAccess
{
    /// <summary>Which route a provider takes: DI API recordsets or a direct ADO.NET connection.</summary>
    public enum DataLayerProviderType
    {
        B1Recordset = 0,
        DiApi = B1Recordset,
        AdoNet = 1
    }
}
