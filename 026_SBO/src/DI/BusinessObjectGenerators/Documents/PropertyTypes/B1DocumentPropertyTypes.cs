namespace SBO.DI.BusinessObjectGenerators.Documents.PropertyTypes
{
    using SBO.DI.BusinessObjectGenerators.Common;

    /// <summary>
    /// Document header fields a business object property can map to. The numbers are fixed: the
    /// validator knows the card code as 0 and the child lists as 49, 50 and 51
    /// (B1DocumentPropertyTypeBasic). The address fields go into the document's address extension.
    /// </summary>
    public enum B1DocumentPropertyType
    {
        [B1BusinessObjectPropertyInformation("CardCode", "CardCode", B1BusinessObjectPropertyValueType.String, 15, linkedTable: "OCRD", linkedField: "CardCode")]
        CardCode = 0,

        BillToAddressType = 1,
        BillToBlock = 2,
        BillToBuilding = 3,
        BillToCity = 4,
        BillToCountry = 5,
        BillToCounty = 6,
        BillToState = 7,
        BillToStreet = 8,
        BillToStreetNo = 9,
        BillToZipCode = 10,
        ShipToAddressType = 11,
        ShipToBlock = 12,
        ShipToBuilding = 13,
        ShipToCity = 14,
        ShipToCountry = 15,
        ShipToCounty = 16,
        ShipToState = 17,
        ShipToStreet = 18,
        ShipToStreetNo = 19,
        ShipToZipCode = 20,
        BillToCode = 21,
        ShipToCode = 22,

        UserDefinedField = 48,
        Lines = 49,
        AdditionExpenses = 50,
        SpecialLines = 51,
    }

    /// <summary>
    /// The header entries that hold the document's child lists (same numbers as in
    /// B1DocumentPropertyType).
    /// </summary>
    public enum B1DocumentPropertyTypeBasic
    {
        Lines = B1DocumentPropertyType.Lines,
        AdditionExpenses = B1DocumentPropertyType.AdditionExpenses,
        SpecialLines = B1DocumentPropertyType.SpecialLines,
    }

    /// <summary>
    /// Document line fields; the validator knows the item code as 0.
    /// </summary>
    public enum B1DocumentPropertyTypeLines
    {
        [B1BusinessObjectPropertyInformation("ItemCode", "ItemCode", B1BusinessObjectPropertyValueType.String, 50, linkedTable: "OITM", linkedField: "ItemCode")]
        ItemCode = 0,

        UserDefinedField = 1,
    }

    /// <summary>
    /// Additional expense fields of a document.
    /// </summary>
    public enum B1DocumentPropertyTypeAdditionalExpenses
    {
        UserDefinedField = 0,
    }

    /// <summary>
    /// Special line (text and subtotal line) fields of a document.
    /// </summary>
    public enum B1DocumentPropertyTypeSpecialLines
    {
    }
}
