namespace SBO.UI.FormItems
{
    /// <summary>
    /// The parts of a grid a click can select; a member's name is the column uid the client gives
    /// that part (RowsHeader is B1Grid.ROWS_HEADER_UID).
    /// </summary>
    public enum MatrixSelectDimension
    {
        RowsHeader
    }
}
