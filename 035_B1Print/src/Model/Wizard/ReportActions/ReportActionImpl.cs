/*
 * Serves as the base for per-object report actions: subclasses supply the email and save actions,
 * while the print and show actions are identical for every subclass. Each getter builds a new
 * ReportAction on every access. The position of the action-specific object in the ReportAction
 * constructor, with null in the preceding slots, decides which kind of action it carries.
 */
using B1Print.Model.Wizard.Interface;

namespace B1Print.Model.Wizard.ReportActions
{
    public abstract class ReportActionImpl : IReportActions
    {
        public abstract ReportAction ReportActionEmail { get; }

        public ReportAction ReportActionPrint
        {
            get
            {
                // The ReportActionPrint takes the eighth slot, after two nulls; its arguments are
                // passed exactly as written.
                var ret = new ReportAction("RA-D001", "Print report to default printer",
                    ReportActionType.PrintReport, "Default Report Action to print to the default printer",
                    true,
                    null, null,
                        new ReportActionPrint(string.Empty, "1", false, "1", "9999")
                    );
                return ret;
            }
        }

        public abstract ReportAction ReportActionSave { get; }

        public ReportAction ReportActionShow
        {
            get
            {
                // Five nulls precede the ReportActionShow, which therefore lands in the eleventh
                // slot.
                var ret = new ReportAction("RA-D002", "Show Report", ReportActionType.ShowReport,
                    "Default Report Action to show a report in the built-in viewer", false,
                    null, null, null, null, null,
                        new ReportActionShow(ReportViewerType.ExternalViewer)
                    );
                return ret;
            }
        }
    }
}
