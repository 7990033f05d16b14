namespace B1Dashboard.View.Widgets.FlowWidget.Model
{
    /// <summary>Side of a row on which a flow border is drawn.</summary>
    public enum CommonFunctionRelationSpaceType
    {
        Below = 0
    }
}
