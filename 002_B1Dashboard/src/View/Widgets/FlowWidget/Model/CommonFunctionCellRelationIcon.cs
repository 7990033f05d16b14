namespace B1Dashboard.View.Widgets.FlowWidget.Model
{
    /// <summary>Arrow drawn from a flow cell towards its neighbour.</summary>
    public enum CommonFunctionCellRelationIcon
    {
        None = 0,
        ArrowRight = 1
    }
}
