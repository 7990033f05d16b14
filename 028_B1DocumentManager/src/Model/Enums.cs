/*
 * Defines the model's enums. Manual shares a value with Custom, and Item with Items, so neither
 * pair can both be case labels in one switch; RootType is stored as an integer in the template
 * table.
 */
namespace B1DocumentManager.Model
{
    public enum KeywordType
    {
        ProfitCenter = 0,
        Project = 1,
        Custom = 2,
        Manual = Custom,
        Document = 3,
        SalesOpportunity = 4,
        JournalEntry = 5,
        ProductionOrder = 6,
        ServiceCall = 7,
        PaymentIn = 8,
        PaymentOut = 9
    }

    public enum CategoryValidValueType
    {
        Root = 1,
        All = 2
    }

    public enum FileOperationType
    {
        Move,
        Copy
    }

    public enum AttachFileType
    {
        NewFile = 1,
        Template = 2
    }

    public enum RootType
    {
        BusinessPartner = 1,
        Items = 2,
        Item = Items
    }
}
