/*
 * Shows a resizable dialog that hosts a WinForms widget picker above native buttons, and passes
 * the picked widget to the widget area it was given. The constructor refreshes the dashboard
 * cache, builds or restores the buttons, and then places the picker 30 units below the top. When
 * item "1" finishes its press, the form hides, hands over the selected widget if there is one, and
 * closes. The editor button opens a dashboard management form and leaves this form open.
 */
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using B1Dashboard.IXVONIX;
using B1Dashboard.View.Framework;
using Shared.Control;
using Shared.View;

namespace B1Dashboard.View
{
    [B1Form(FormType, B1EventTypes.etItemPressed, 
                      B1EventTypes.etFormResize,
                      B1EventTypes.etFormUnload
        )]
    public class AddNewWidgetForm : ModuleFormAdapterEx
    {
        public const string FormType = "BOY_E7_ADDWIDGET";
        private readonly AddNewWidgetFormUserControl _addNewWidgetFormUserControl;
        private readonly WidgetAreaUserControl _widgetArea;
		
        private struct Button
        {
            public const string OpenDashboardEditor = "BOY_B1";
        }

        public AddNewWidgetForm(WidgetAreaUserControl widgetArea) 
            : base(Translation.AddWidget, SAPbouiCOM.BoFormBorderStyle.fbs_Sizable, width:900, height:700)
        {
            DashboardController.Instance.RefreshCache();
			
            _widgetArea = widgetArea;
			
            DesignForm();
			
            // The picker is added after DesignForm. This stored reference is where the item "1"
            // handler later reads the selection from.
            _addNewWidgetFormUserControl = DotNetUserControls.Add(() => new AddNewWidgetFormUserControl(), new FreePlacement(0, 30, 0, 0));
			Centrer();
        }

        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            if (pVal.IsItemPressed("1", EventState.AfterAction))
            {
                //Hide this form till the add widget dialog closes form to avoid that the dialog stays above.
                Visible = false;
                // Transfer the selected widget to the form with all widgets.
                var selectedWidget = _addNewWidgetFormUserControl.GetSelectedWidget();
                // A null result covers both an empty selection and a failed read. In either case
                // nothing is added, but the form still closes.
                if (selectedWidget != null)
                {
                    _widgetArea.AddWidget(selectedWidget);
                }

                Close();
            }
            else if (pVal.IsItemPressed(Button.OpenDashboardEditor))
            {
                new DashboardManagementForm(); 
            }
        }

        private void DesignForm()
        {
            // If the layout was restored from saved XML, the buttons already exist. Otherwise they
            // are created here and SaveToXML stores the layout.
            if (LoadedFromXml())
                return;

            Buttons.AddOk();
            Buttons.AddCancel();
			Buttons.AddBottomRight(Button.OpenDashboardEditor, Translation.DashboardEditor, width:150);
			
            SaveToXML();
        }
		
        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);
            e.TopicId = "DashboardAddWidget";
        }
    }
}
