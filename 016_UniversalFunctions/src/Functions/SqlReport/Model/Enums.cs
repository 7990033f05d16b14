namespace UniversalFunctions.Functions.SqlReport.Model
{
    /// <summary>
    /// Should we populate the requested SQL on the creation of the user control?
    /// </summary>
    public enum RefreshOption
    {
        NoRefresh = 0,
        Refresh = 1
    }

    public enum SqlReportViewType
    {
        /// <summary>
        /// The numbers are stored in the GridOrChart field.
        /// </summary>
        Grid = 1,
        /// <summary>
        /// The name 004_ItemPlacementTool uses for Grid.
        /// </summary>
        ListView = Grid,
        Chart = 2
    }
}
