/*
 * Event arguments carrying the ReportActionType an event refers to, fixed at construction.
 */
using System;

namespace B1Print.Model
{
    public class ActionEventArgs : EventArgs
    {
        public ActionEventArgs(ReportActionType reportAction)
        {
            ReportAction = reportAction;
        }

        public ReportActionType ReportAction { get; private set; }
    }
}
