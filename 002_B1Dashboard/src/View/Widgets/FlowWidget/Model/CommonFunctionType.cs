namespace B1Dashboard.View.Widgets.FlowWidget.Model
{
    /// <summary>What a flow cell or sub-function opens.</summary>
    public enum CommonFunctionType
    {
        MenuUid = 0
    }
}
