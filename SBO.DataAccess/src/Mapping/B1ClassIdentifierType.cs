namespace SBO
{
    /// <summary>
    /// What a class attribute binds to: a table (B1Table), a user-defined object (B1Udo) or a
    /// form data table (B1Data).
    /// </summary>
    public enum B1ClassIdentifierType
    {
        Table = 0,
        UserTable = Table,
        Udo = 1,
        TemplateTitle = 2,
        DataTableBinding = TemplateTitle
    }
}
