namespace SBO.UI.FormItems
{
    /// <summary>
    /// How B1DataTable.LoadData fills the table: cell by cell in code, or in one XML pass. The other
    /// names used by the parts load through code, which handles every value type.
    /// </summary>
    public enum B1DataTableLoadMethod
    {
        Code,
        Xml,

        Append = Code, ClearAndInsert = Code, New = Code, AddNew = Code, Replace = Code, AllowEmpty = Code,
    }
}
