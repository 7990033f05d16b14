namespace B1Dashboard.Model
{
    /// <summary>
    /// One widget of a view: LayoutGuid ties it to its place in the layout, WidgetGuidIdentifier
    /// to its definition (a built-in widget or a dashboard key).
    /// </summary>
    public class Widget
    {
        public string LayoutGuid { get; set; }
        public WidgetType WidgetType { get; set; }
        public string WidgetGuidIdentifier { get; set; }
        public WidgetAdditionalData AdditionalData { get; set; }

        public Widget(string layoutGuid, WidgetType widgetType, string widgetGuidIdentifier, WidgetAdditionalData additionalData)
        {
            LayoutGuid = layoutGuid;
            WidgetType = widgetType;
            WidgetGuidIdentifier = widgetGuidIdentifier;
            AdditionalData = additionalData ?? new WidgetAdditionalData();
        }
    }
}
