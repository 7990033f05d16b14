namespace B1Dashboard.View.Widgets.FlowWidget.Model
{
    /// <summary>A separator line starting at a cell and spanning a number of columns.</summary>
    public class CommonFunctionBorder
    {
        public int Column { get; }
        public int Row { get; }
        public int ColumnSpan { get; }
        public CommonFunctionRelationSpaceType SpaceType { get; }

        public CommonFunctionBorder(int column, int row, int columnSpan, CommonFunctionRelationSpaceType spaceType)
        {
            Column = column;
            Row = row;
            ColumnSpan = columnSpan;
            SpaceType = spaceType;
        }
    }
}
