namespace SBO.DI.BusinessObjectGenerators.Common
{
    /// <summary>
    /// Which items an item code may name (CommonValidator.ValidateItemCodeExist).
    /// </summary>
    public enum ItemCodeFilter
    {
        None,
        Inventory,
        Sales,
        Purchase,
    }
}
