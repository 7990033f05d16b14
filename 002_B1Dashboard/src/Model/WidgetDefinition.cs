using System.Drawing;

namespace B1Dashboard.Model
{
    /// <summary>A widget the user can add: its caption, tile image, group and size in the grid.</summary>
    public class WidgetDefinition
    {
        public string WidgetIdentifier { get; set; }
        public WidgetType WidgetType { get; set; }
        public string Caption { get; set; }
        public Image Image { get; set; }
        public string WidgetCategory { get; set; }
        public int ColumnSpan { get; set; }
        public int RowSpan { get; set; }
        /// <summary>The identifier a placed widget keeps (the same as WidgetIdentifier).</summary>
        public string UniqueIdentifier => WidgetIdentifier;
        /// <summary>Settings a placed widget starts with; empty unless a caller fills it.</summary>
        public WidgetAdditionalData ConfigurationData { get; set; } = new WidgetAdditionalData();

        public WidgetDefinition(string widgetIdentifier, WidgetType widgetType, string caption, Image image, string widgetCategory, int columnSpan, int rowSpan)
        {
            WidgetIdentifier = widgetIdentifier;
            WidgetType = widgetType;
            Caption = caption;
            Image = image;
            WidgetCategory = widgetCategory;
            ColumnSpan = columnSpan;
            RowSpan = rowSpan;
        }
    }
}
