/*
 * Flow widget whose only saved state is the code of a common function. On load it looks that
 * function up and adds a FlowContent control built from it. RefreshData does nothing.
 */
using System.Windows.Forms;
using B1Dashboard.Model;
using DevExpress.XtraBars.Docking2010.Views.Widget;
using B1Dashboard.View.Widgets.FlowWidget.Control;
using B1Dashboard.View.Widgets.FlowWidget.Model;
using Point = System.Drawing.Point;

namespace B1Dashboard.View.Widgets.FlowWidget.View
{
    public partial class FlowControl : UserControl, IWidget
    {
        /// <summary>
        /// Null until LoadFromPersistentModel runs; GetPersistentModel writes it back unchanged.
        /// </summary>
        private string _codeOfcommonFunction;

        public string WidgetIdentifier { get; set; }

        public WidgetType WidgetType => WidgetType.Flow;

        public UserControl GetUserControl => this;

        public const string XmlKey = "CommonToLoadFromExtendedStorage";

        public FlowControl()
        {
            InitializeComponent();
        }

        public WidgetAdditionalData GetPersistentModel()
        {
            var widgetAdditionalData = new WidgetAdditionalData();
            widgetAdditionalData.AddOrUpdate(XmlKey, _codeOfcommonFunction);
            return widgetAdditionalData;
        }

        public void LoadFromPersistentModel(WidgetAdditionalData model, Document document)
        {
            _codeOfcommonFunction = model.Get<string>(XmlKey, null);
            CreateDesign();
        }

        private void CreateDesign()
        {
            var fn = new CommonFunctionController().GetCommonFunction(_codeOfcommonFunction);
            // An unknown code adds no content, leaving the control empty.
            if (fn != null)
            {
                this.Controls.Add(new FlowContent(fn));
            }
        }

        public void RefreshData()
        {
            
        }
    }
}
