/*
 * Gives sales opportunities their own email action (RA-D020) and save action (RA-D019), on top of
 * the shared print and show actions from ReportActionImpl. A new ReportAction is built on each
 * access.
 */
using System.Collections.Generic;
using B1Print.Model.Wizard.Interface;

namespace B1Print.Model.Wizard.ReportActions
{
    public class SalesOpportunity : ReportActionImpl
    {
        public override ReportAction ReportActionEmail
        {
            get
            {
                // The single To recipient is of type Direct with empty strings, unlike Payments,
                // which takes its recipient from BpHeader.
                var emailRecipients = new List<ReportActionEmailRecipient>()
                {
                    new ReportActionEmailRecipient(RecipientType.To, RecipientEmailType.Direct, string.Empty, string.Empty)
                };
                // The body is one line with no greeting or sign-off. The "$[OBJECTNAME] -
                // $[$74.0.0]" template is passed twice, as the second and sixth arguments of
                // ReportActionEmail.
                var ret = new ReportAction("RA-D020", "Email Sales Opportunity Report",
                    ReportActionType.EmailReport, "Default Report Action to Email a Sales Opportunity",
                    false,
                        new ReportActionEmail("RA-D020", "$[OBJECTNAME] - $[$74.0.0]",
                            "Attached are your $[OBJECTNAME] $[$74.0.0]",
                            EmailBodyFormat.PlainText, ReportExportType.Pdf,
                            "$[OBJECTNAME] - $[$74.0.0]", string.Empty, false,
                            GroupType.DocLevel, EmailDeliveryMethod.Outlook, "Y", emailRecipients, null,
                            EmailDeliveryMethod.Outlook, true, null, null, null, true, true, false, string.Empty, false, false, false)
                    );
                return ret;
            }
        }
        public override ReportAction ReportActionSave
        {
            get
            {
                // The save path joins $[ATTACHMENT_FOLDER] and the object name template with a
                // single backslash, and the export type is PDF.
                var ret = new ReportAction("RA-D019", "Save Sales Opportunity Report", ReportActionType.SaveReport,
                    "Default Report Action to save a Sales Opportunity  to PDF", true,
                    null, null, null,
                    new ReportActionSave("RA-D019", ReportExportType.Pdf,
                        "$[ATTACHMENT_FOLDER]\\$[OBJECTNAME] - $[$74.0.0]", false)
                    );
                return ret;
            }
        }
    }
}
