/*
 * Hosts Windows Forms user controls on the parent form. Add swaps a free placement's Left and
 * Right when the client runs in Hebrew, hands the new control to the main hoster form and appends
 * it to the shared Controls list. A timer started by the first Add calls HandleActivated on each
 * visible control every second. Pane-level switches show or hide each control according to its
 * placement's pane range.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using SBO.QuariFen;
using SBO.Logging;
using SBO.UI.HostedForm.Control;

namespace SBO.QuariFen
{
    public class DotNetUserControlCollection
    {
        private readonly ModuleFormAdapterEx _parent;
        internal readonly List<DotNetUserControl> Controls;
        private Timer _timer;
        public DotNetUserControlCollection(ModuleFormAdapterEx parent)
        {
            _parent = parent;
            Controls = new List<DotNetUserControl>();
        }

        public T Add<T>(Func<T> userControl, DotNetUserControlPlacement placement) where T : System.Windows.Forms.UserControl
        {
            if (Addon.CurrentRunningLanguage == SAPbouiCOM.BoLanguages.ln_Hebrew)
            {
                // Hebrew mirrors the layout, so a free placement's Left and Right values trade
                // places; docked placements are used as given.
                switch (placement.PlacementType)
                {
                    case DotNetUserControlPlacementType.Docked:
                        {
                        }
                        break;
                    case DotNetUserControlPlacementType.FreePlacement:
                        {
                            //Switch the Left and Right in FreePlacement
                            var temp = (FreePlacement)placement;
                            var oldLeft = temp.Left;
                            var oldRight = temp.Right;
                            temp.Left = oldRight;
                            temp.Right = oldLeft;
                            placement = temp;
                        }
                        break;
                }
            }

            var dotNetUserControl = new DotNetUserControl(userControl, placement);
            HosterController.MainHosterForm.InitiateDotNetUserControl(_parent, dotNetUserControl);
            if (_timer == null)
            {
                // Created only on the first Add; due time zero and a one-second period, so the
                // first refresh runs at once on a thread-pool thread.
                _timer = new Timer(RefreshWindowCallback, null, new TimeSpan(0), new TimeSpan(0, 0, 1));
            }
            lock (Controls)
                Controls.Add(dotNetUserControl);


            // Null when the created control is not a T.
            return dotNetUserControl.CreatedUserControl as T;
        }

        private void RefreshWindowCallback(object state)
        {
            DotNetUserControl[] snapshot;
            // Copied under the lock so Add can append while this refresh iterates.
            lock (Controls)
                snapshot = Controls.ToArray();
            foreach (var hostedWindowReference in snapshot)
            {
                try
                {
                    if (hostedWindowReference.CreatedUserControl.Visible)
                        hostedWindowReference.CreatedUserControl.HandleActivated();
                }
                catch (Exception e)
                {
                    // A failure is logged and the loop continues with the next control.
                    Log.WriteDefaultLogEntry("Exception reloading Hosted Windows: " + e);
                }
            }
        }

        internal void HandlePanelevelSwitch(int newPane)
        {
            foreach (var control in Controls)
            {
                SwitchPane(control, newPane);
            }
        }

        private void SwitchPane(DotNetUserControl dotNetUserControl, int newPane)
        {
            // A FromPane or ToPane of 0 shows the control on every pane; otherwise the range is
            // inclusive, e.g. From 2 To 4 shows it on pane 3 and hides it on 5.
            if ((dotNetUserControl.Placement.FromPane == 0) || (dotNetUserControl.Placement.ToPane == 0) || ((newPane >= dotNetUserControl.Placement.FromPane) && (newPane <= dotNetUserControl.Placement.ToPane)))
            {
                dotNetUserControl.CreatedUserControl.HandleShow();
            }
            else
            {
                dotNetUserControl.CreatedUserControl.HandleHide();
            }
        }
    }
}
