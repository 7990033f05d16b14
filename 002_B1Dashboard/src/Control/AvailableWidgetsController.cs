/*
 * Lists the widgets a user can place and creates the control for each widget type.
 * GetAvailableWidgets builds a new list on every call: four fixed built-ins, then, with state
 * widgets, the SQL report grid and one flow widget per common function of the current user, then
 * one widget per dashboard that DashboardController finds relevant to the current user.
 * GetWidgetDefinitionWidgetIdentifier always asks for the full list, so every lookup rebuilds it.
 * It returns null when nothing matches, and GetUnknowWidgetDefinition supplies a placeholder for
 * that case. GetWidgetUserControlFromType returns a new control per call.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using B1Dashboard.IXVONIX;
using B1Dashboard.Model;
using B1Dashboard.View.Widgets.CommonFunctionsWidget.View;
using B1Dashboard.View.Widgets.DashboardWidget.View;
using B1Dashboard.View.Widgets.FlowWidget.Model;
using B1Dashboard.View.Widgets.FlowWidget.View;
using B1Dashboard.View.Widgets.OpenItemsWidget.View;
using B1Dashboard.View.Widgets.SqlReportGridWidget.View;
using B1Dashboard.View.Widgets.UnknownWidget.View;
using B1Dashboard.View.Widgets.WorldClockWidget.View;
using B1Dashboard.View.Widgets.WorldMapWidget.View;
using Shared.Control;

namespace B1Dashboard.Control
{
    /// <summary>
    /// The widgets a user can place: the built-in widgets (fixed identifiers, also used by the
    /// default views) and one dashboard widget per dashboard the user may see (identifier = the
    /// dashboard's code).
    /// </summary>
    public class AvailableWidgetsController
    {
        /// <summary>
        /// Lookups compare these strings exactly, so changing one means an identifier stored under
        /// the old value no longer finds its widget.
        /// </summary>
        public const string OpenItemListIdentifier = "792e9131-2fc4-4f62-9adc-44a599dc9823";
        public const string CommonFunctionsIdentifier = "792e9131-2fc4-4f62-9adc-44a599dc9825";
        public const string SqlReportGridIdentifier = "792e9131-2fc4-4f62-9adc-44a599dc9824";
        public const string WorldClockIdentifier = "792e9131-2fc4-4f62-9adc-44a599dc9826";
        public const string WorldMapIdentifier = "792e9131-2fc4-4f62-9adc-44a599dc9827";
        public const string FlowIdentifier = "792e9131-2fc4-4f62-9adc-44a599dc9822";

        /// <summary>withStateWidgets adds the widgets that carry a setting (SQL report grid, the user's flows).</summary>
        public List<WidgetDefinition> GetAvailableWidgets(bool withStateWidgets)
        {
            // These four are added whatever withStateWidgets is.
            var result = new List<WidgetDefinition>
            {
                new WidgetDefinition(OpenItemListIdentifier, WidgetType.OpenItemList, Translation.OpenItemList, null, Translation.B1Dashboard, 2, 2),
                new WidgetDefinition(CommonFunctionsIdentifier, WidgetType.CommonFunctions, Translation.CommonFunctions, null, Translation.B1Dashboard, 2, 2),
                new WidgetDefinition(WorldClockIdentifier, WidgetType.WorldClokcs, Translation.WorldClock, null, Translation.B1Dashboard, 2, 1),
                new WidgetDefinition(WorldMapIdentifier, WidgetType.WorldMap, Translation.WorldMap, null, Translation.B1Dashboard, 2, 2)
            };
            if (withStateWidgets)
            {
                // The SQL report grid is only listed when state widgets are asked for.
                result.Add(new WidgetDefinition(SqlReportGridIdentifier, WidgetType.SqlReportGrid, Translation.SqlReport, null, Translation.B1Dashboard, 2, 2));
                // One flow widget per stored flow of the user; it shows the flow with that code.
                foreach (var flow in new CommonFunctionController().GetCommonFunctions(UsernameController.GetUsername()))
                {
                    // Each flow gets its own identifier, the flow identifier plus "_" plus its
                    // code; for a flow with code F1 that is FlowIdentifier + "_F1". Its title is
                    // the code, which is also put into the configuration data under
                    // FlowControl.XmlKey.
                    var definition = new WidgetDefinition(FlowIdentifier + "_" + flow.Code, WidgetType.Flow, flow.Code, null, Translation.B1Dashboard, 4, 2);
                    definition.ConfigurationData.AddOrUpdate(FlowControl.XmlKey, flow.Code);
                    result.Add(definition);
                }
            }
            // Dashboards are added whatever withStateWidgets is, with the dashboard's code as the
            // identifier. Since FirstOrDefault returns the first match, a built-in listed earlier
            // wins over a dashboard with the same code.
            foreach (var dashboard in DashboardController.Instance.GetAll().Where(x => DashboardController.Instance.IsRelevantForCurrentUser(x)))
            {
                result.Add(new WidgetDefinition(dashboard.Code, WidgetType.Dashboard, dashboard.Title, null, Translation.Dashboard, 2, 2));
            }
            return result;
        }

        public WidgetDefinition GetWidgetDefinitionWidgetIdentifier(string widgetIdentifier)
        {
            // Passing true makes the SQL grid and flow widgets findable; a widget that is missing,
            // or a dashboard no longer relevant to the user, gives null.
            return GetAvailableWidgets(true).FirstOrDefault(x => x.WidgetIdentifier == widgetIdentifier);
        }

        /// <summary>The placeholder for a widget whose definition is gone or not permitted.</summary>
        public WidgetDefinition GetUnknowWidgetDefinition(string widgetIdentifier)
        {
            // The requested identifier is kept, so the placeholder stands in the same spot as the
            // widget it replaces.
            return new WidgetDefinition(widgetIdentifier, WidgetType.Unknown, "Unknown", null, Translation.B1Dashboard, 1, 1);
        }

        public IWidget GetWidgetUserControlFromType(WidgetType widgetType)
        {
            // WidgetType.Unknown and any type not listed fall to the unknown-widget control.
            switch (widgetType)
            {
                case WidgetType.Dashboard: return new DashboardWidgetUserControl();
                case WidgetType.OpenItemList: return new OpenItemsWidgetUserControl();
                case WidgetType.Flow: return new FlowControl();
                case WidgetType.SqlReportGrid: return new SqlReportGridWidgetUserControl();
                case WidgetType.CommonFunctions: return new CommonFunctionsWidgetUserControl();
                case WidgetType.WorldMap: return new WorldMapUserControl();
                case WidgetType.WorldClokcs: return new WorldClockUserControl();
                default: return new UnknownWidgetUserControl();
            }
        }
    }
}
