namespace SBO
{
    /// <summary>
    /// What a property attribute binds to. Field, Header and FieldFlag all name a table column
    /// (B1Field); TemplateTitle and DataTableBinding name a column of a form data table
    /// (B1DataColumn).
    /// </summary>
    public enum B1PropertyIdentifierType
    {
        Field = 0,
        Header = Field,
        FieldFlag = Field,
        TemplateTitle = 1,
        DataTableBinding = TemplateTitle
    }
}
