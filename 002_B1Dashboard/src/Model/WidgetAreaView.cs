using System.Collections.Generic;
using Shared.Model;

namespace B1Dashboard.Model
{
    /// <summary>
    /// One workspace (tab) of a user: its header, the layout of its documents (Base64) and its
    /// widgets.
    /// </summary>
    public class WidgetAreaView
    {
        public string Code { get; set; }
        public string Title { get; set; }
        public string Username { get; set; }
        public int SortOrder { get; set; }
        public string LayoutSerializedAsBase64 { get; set; }
        public DashboardRefreshRate RefreshRate { get; set; }
        public List<Widget> Widgets { get; set; }

        public WidgetAreaView(string code, string title, string username, int sortOrder, string layoutSerializedAsBase64, DashboardRefreshRate refreshRate, List<Widget> widgets)
        {
            Code = code;
            Title = title;
            Username = username;
            SortOrder = sortOrder;
            LayoutSerializedAsBase64 = layoutSerializedAsBase64;
            RefreshRate = refreshRate;
            Widgets = widgets ?? new List<Widget>();
        }

        /// <summary>Equal when the stored header and layout are the same (the widgets are compared apart).</summary>
        public override bool Equals(object obj)
        {
            var other = obj as WidgetAreaView;
            return other != null && Code == other.Code && Title == other.Title && Username == other.Username
                   && SortOrder == other.SortOrder && RefreshRate == other.RefreshRate
                   && (LayoutSerializedAsBase64 ?? string.Empty) == (other.LayoutSerializedAsBase64 ?? string.Empty);
        }

        public override int GetHashCode()
        {
            return (Code ?? string.Empty).GetHashCode();
        }
    }
}
