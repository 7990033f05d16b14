namespace SBO.DI.BusinessObjectGenerators.Common
{
    /// <summary>
    /// The type of a business object field as the DI object takes it (B1BusinessObjectController
    /// converts the source value to it before setting the field).
    /// </summary>
    public enum B1BusinessObjectPropertyValueType
    {
        Unknown,
        String,
        Integer,
        Double,
        Decimal,
        DateTime,
        YesNoEnum,
        ItemTypeEnum,
        BoVatStatus,
        BoStatus,
        BoItemTreeTypes,
        BoIssueMethod,
        BoInventorySystem,
        BoGlMethods,
        BoGenderTypes,
        BoFatherCardTypes,
        BoDocumentTypes,
        BoDocSpecialLineType,
        BoCardTypes,
        BoAddressType,
    }
}
