namespace QuickCreate.Model
{
    /// <summary>
    /// Which business partner types the quick-create window offers for the calling form.
    /// </summary>
    public enum AllowedBusinessPartnerTypes
    {
        All,
        OnlyCustomers,
        OnlySuppliers,
        LeadsAndCustomers
    }
}
