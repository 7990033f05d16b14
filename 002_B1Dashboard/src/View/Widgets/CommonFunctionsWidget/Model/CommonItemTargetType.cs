namespace B1Dashboard.View.Widgets.CommonFunctionsWidget.Model
{
    /// <summary>What a common-function tile opens: a client menu or a universal function.</summary>
    public enum CommonItemTargetType
    {
        MenuItem = 0,
        UniversalFunction = 1
    }
}
