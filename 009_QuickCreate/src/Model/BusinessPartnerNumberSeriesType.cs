namespace QuickCreate.Model
{
    /// <summary>
    /// Business partner type a numbering series belongs to (code "C" or "S",
    /// BusinessPartnerNumberingSeriesTypeController).
    /// </summary>
    public enum BusinessPartnerNumberSeriesType
    {
        Customer,
        Supplier
    }
}
