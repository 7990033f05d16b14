namespace SBO.DI.BusinessObjectGenerators.BusinessPartner.PropertyTypes
{
    using SBO.DI.BusinessObjectGenerators.Common;

    /// <summary>
    /// Business partner header fields a business object property can map to; the father card and
    /// the channel partner are checked as existing card codes.
    /// </summary>
    public enum B1BusinessPartnerPropertyType
    {
        UserDefinedField = 0,
        Addresses = 1,
        ContactPersons = 2,

        [B1BusinessObjectPropertyInformation("FatherCard", "FatherCard", B1BusinessObjectPropertyValueType.String, 15, linkedTable: "OCRD", linkedField: "CardCode")]
        FatherCard = 3,

        [B1BusinessObjectPropertyInformation("ChannelBP", "ChannlBP", B1BusinessObjectPropertyValueType.String, 15, linkedTable: "OCRD", linkedField: "CardCode")]
        ChannelBp = 4,
    }

    /// <summary>
    /// Business partner address line fields.
    /// </summary>
    public enum B1BusinessPartnerPropertyTypeAddress
    {
        UserDefinedField = 0,
    }

    /// <summary>
    /// Business partner contact person fields.
    /// </summary>
    public enum B1BusinessPartnerPropertyTypeContactPerson
    {
        UserDefinedField = 0,
    }
}
