using B1Dashboard.View.Widgets.FlowWidget.Control;

namespace B1Dashboard.View.Widgets.FlowWidget.Model
{
    /// <summary>Finds a flow by its code. Flows are not stored; the known one is the default sales flow.</summary>
    public class CommonFunctionController
    {
        public CommonFunction GetCommonFunction(string code)
        {
            var sales = new DefaultCommonFunctionController().GetDefaultSalesFlow();
            return sales.Code == code ? sales : null;
        }
    }
}
