namespace QuickCreate.Model
{
    /// <summary>
    /// The search fields of the company-register lookup, keys of the provider's search field list.
    /// </summary>
    public enum SearchFieldType
    {
        Name,
        Address,
        City,
        ZipCode,
        Phone,
        FederalTaxId
    }
}
