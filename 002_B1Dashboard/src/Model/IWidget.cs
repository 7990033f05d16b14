using System.Windows.Forms;
using DevExpress.XtraBars.Docking2010.Views.Widget;

namespace B1Dashboard.Model
{
    /// <summary>A widget control placed in a document of the widget area.</summary>
    public interface IWidget
    {
        UserControl GetUserControl { get; }
        string WidgetIdentifier { get; set; }
        WidgetType WidgetType { get; }
        WidgetAdditionalData GetPersistentModel();
        void LoadFromPersistentModel(WidgetAdditionalData model, Document document);
        void RefreshData();
    }
}
