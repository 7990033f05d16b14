namespace B1Dashboard.View.Widgets.FlowWidget.Model
{
    /// <summary>A secondary entry of a flow cell (offered in the cell's menu).</summary>
    public class CommonFunctionSubFunction
    {
        public string Title { get; }
        public CommonFunctionType Type { get; }
        public string Target { get; }

        public CommonFunctionSubFunction(string title, CommonFunctionType type, string target)
        {
            Title = title;
            Type = type;
            Target = target;
        }
    }
}
