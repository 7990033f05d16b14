namespace SBO.DI.BusinessObjectGenerators.Common
{
    /// <summary>
    /// What a business object validator found wrong with a property.
    /// </summary>
    public enum ValidationErrorType
    {
        PropertyValueTooLong,
        ValueDoesNotExistInDatabase,
        CardCodeDoesNotExist,
        ItemCodeDoesNotExist,
    }
}
