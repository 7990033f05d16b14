/*
 * Hosts a dashboard in a fixed-border B1 form whose title and size come from the dashboard
 * configuration. The constructor lays out the form with OK and Refresh buttons and embeds a
 * DashboardWidgetUserControl, which does all loading and data work. It then sets the window state
 * from a two-letter code. Pressing Refresh asks that control to reload its data.
 */
using DevExpress.DashboardCommon;
using DevExpress.DataAccess.ConnectionParameters;
using DevExpress.DashboardWin;
using System.Data.OleDb;
using System.Windows.Forms;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.Enviroment;
using SBO.Logging;
using Shared.Model;
using SBO.UI;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.UI.FormItems;
using UniversalFunctions.Control;
using UniversalFunctions.Model;
using BoDataServerTypes = SAPbobsCOM.BoDataServerTypes;
using SBO.UI.Events;
using UniversalFunctions.LRF;
using UniversalFunctions.View;
using Shared.Control;
using Shared.View;

namespace UniversalFunctions.Functions.Dashboard.View
{
    /// <summary>
    /// The attribute ties the form to FormType and to the item-pressed, close and resize events.
    /// </summary>
    [B1Form(FormType, B1EventTypes.etItemPressed, B1EventTypes.etClose, B1EventTypes.etFormResize)]
    public class DashboardViewForm : ModuleFormAdapterEx
    {
        private DashboardWidgetUserControl _dashboardWidgetUserControl;

        public const string FormType = "BOY_41_DASHBOARD";

        public struct Button
        {
            public const string Refresh = "BOY_B1";
        }

        /// <summary>
        /// The form is designed before the user control is added, and the configuration and
        /// activation arguments are passed on to the control unchanged.
        /// </summary>
        public DashboardViewForm(ConfigurationDashboard dashboardConfiguration, IFunctionActivationArguments activationsArguments)
           : base(dashboardConfiguration.FormTitle, BoFormBorderStyle.fbs_Fixed, dashboardConfiguration.FormWidth, dashboardConfiguration.FormHeight)
        {
            DesignForm();

            _dashboardWidgetUserControl = DotNetUserControls.Add(() => new DashboardWidgetUserControl(dashboardConfiguration, activationsArguments), new FreePlacement(0, 0, 30, 0));

            // "MI" minimizes and "MA" maximizes. "RE" and any other value, including empty or
            // null, restore the window.
            switch (dashboardConfiguration.FormState)
            {
                case "RE":
                    State = BoFormStateEnum.fs_Restore;
                    break;

                case "MI":
                    State = BoFormStateEnum.fs_Minimized;
                    break;

                case "MA":
                    State = BoFormStateEnum.fs_Maximized;
                    break;

                default:
                    State = BoFormStateEnum.fs_Restore;
                    break;
            }
        }

        public override void EventItem(SBO.UI.Events.B1ItemEvent pVal)
        {
            // The base handler runs first. Only Refresh is handled here; other items, such as OK,
            // are left to the base.
            base.EventItem(pVal);

            if (pVal.IsItemPressed(Button.Refresh))
            {
                RefreshDashboard();
            }
        }

        private void RefreshDashboard()
        {
            _dashboardWidgetUserControl.RefreshDashboardData();
        }

        private void DesignForm()
        {
            LoadedFromXml();
            Buttons.AddOk();
            // Refresh is placed at the bottom right, next to the standard OK button.
            Buttons.AddBottomRight(Button.Refresh, SBO.QuariFen.LRF.SboTranslation.Refresh);

            EndDesignNotification();
        }
    }
}
