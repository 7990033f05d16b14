namespace SBO.DI.BusinessObjectGenerators.Common
{
    /// <summary>
    /// Which business partners a card code may name (CommonValidator.ValidateCardCodeExist).
    /// </summary>
    public enum CardCodeFilter
    {
        None,
        Lead,
        Customer,
        Supplier,
        LeadOrCustomer,
        CustomerOrSupplier,
        LeadOrSupplier,
    }
}
