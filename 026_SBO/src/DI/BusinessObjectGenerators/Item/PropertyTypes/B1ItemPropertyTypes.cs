namespace SBO.DI.BusinessObjectGenerators.Item.PropertyTypes
{
    using SBO.DI.BusinessObjectGenerators.Common;

    /// <summary>
    /// Item header fields a business object property can map to. The generator finds the price and
    /// warehouse child lists as 34 and 35.
    /// </summary>
    public enum B1ItemPropertyType
    {
        [B1BusinessObjectPropertyInformation("Mainsupplier", "CardCode", B1BusinessObjectPropertyValueType.String, 15, linkedTable: "OCRD", linkedField: "CardCode")]
        MainSupplier = 0,

        UserDefinedField = 1,
        Prices = 34,
        Warehouses = 35,
    }

    /// <summary>
    /// Item price line fields; the generator finds the price list id as 2.
    /// </summary>
    public enum B1ItemPropertyTypePricelist
    {
        UserDefinedField = 0,

        [B1BusinessObjectPropertyInformation("PriceList", "PriceList", B1BusinessObjectPropertyValueType.Integer)]
        PriceList = 2,
    }

    /// <summary>
    /// Item warehouse line fields.
    /// </summary>
    public enum B1ItemPropertyTypeWarehouse
    {
        UserDefinedField = 0,
    }
}
