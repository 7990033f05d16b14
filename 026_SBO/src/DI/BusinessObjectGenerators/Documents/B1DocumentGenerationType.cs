namespace SBO.DI.BusinessObjectGenerators.Documents
{
    /// <summary>
    /// Whether a B1DocumentGenerator adds the document itself or a draft of it.
    /// </summary>
    public enum B1DocumentGenerationType
    {
        Normal,
        Draft,
    }
}
