using System.Linq;
using System.Windows.Forms;
using B1Dashboard.Control;
using B1Dashboard.Model;
using B1Dashboard.View.Widgets.FlowWidget.View;
using Xunit;

namespace B1Dashboard.Tests
{
    /// <summary>Each kind of widget placed in a view of the widget area, with its data.</summary>
    public class WidgetTests : HostTest
    {
        public WidgetTests(HostFixture host) : base(host)
        {
        }

        [Fact]
        public void The_flow_widget_shows_the_flow_stored_for_the_user_and_an_unknown_one_stays_empty()
        {
            // The start-up stored the default sales flow for the user; the widget list offers it.
            var offered = new AvailableWidgetsController().GetAvailableWidgets(true).Single(x => x.WidgetType == WidgetType.Flow);
            Assert.Equal("Sales", offered.Caption);

            ShowView("Flows", new Widget(System.Guid.NewGuid().ToString(), WidgetType.Flow, offered.WidgetIdentifier, offered.ConfigurationData),
                NewWidget(WidgetType.Flow, offered.WidgetIdentifier, FlowControl.XmlKey, "Unknown"));

            var flows = Shown<FlowControl>();
            Assert.Equal(2, flows.Count);
            Assert.Contains(flows[0].Controls.Cast<System.Windows.Forms.Control>().Single().Controls.OfType<Button>(), b => b.Text == "Sales Order");
            Assert.Empty(flows[1].Controls);
        }
    }
}
