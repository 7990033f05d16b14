/*
 * Gives payments their own email action (RA-D010) and save action (RA-D009), and inherits the
 * print and show actions from ReportActionImpl. Each getter builds a new ReportAction on every
 * access, and each inner object repeats its parent's code.
 */
using System.Collections.Generic;
using B1Print.Model.Wizard.Interface;

namespace B1Print.Model.Wizard.ReportActions
{
    public class Payments : ReportActionImpl
    {
        public override ReportAction ReportActionEmail
        {
            get
            {
                // There is one To recipient, taken from BpHeader, with both extra strings empty.
                var emailRecipients = new List<ReportActionEmailRecipient>()
                {
                    new ReportActionEmailRecipient(RecipientType.To, RecipientEmailType.BpHeader, string.Empty, string.Empty)
                };
                // The ReportActionEmail sits in the sixth constructor slot. The "$[OBJECTNAME_BP]
                // - $[$3.0.0]" template is passed twice. The "\r" pieces put the greeting, a blank
                // line, the attachment line, another blank line, "Kind Regards" and $[COMPANYNAME]
                // on separate lines.
                var ret = new ReportAction("RA-D010", "Email Payments", ReportActionType.EmailReport,
                    "Default Report Action to Email payments", false, new ReportActionEmail("RA-D010",
                        "$[OBJECTNAME_BP] - $[$3.0.0]",
                        "Dear $[$32.0.0]" + "\r"
                        + "\r" + "Attached are your $[OBJECTNAME_BP] - $[$3.0.0]" + "\r"
                        + "\r" + "Kind Regards" + "\r" + "$[COMPANYNAME]",
                        EmailBodyFormat.PlainText, ReportExportType.Pdf,
                        "$[OBJECTNAME_BP] - $[$3.0.0]", string.Empty, false,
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
                // Three nulls push the ReportActionSave into the ninth slot. The escaped "\\"
                // yields a single backslash after $[ATTACHMENT_FOLDER], and this path uses
                // $[OBJECTNAME] rather than $[OBJECTNAME_BP].
                var ret = new ReportAction("RA-D009", "Save Payments", ReportActionType.SaveReport,
                    "Default Report Action to save a payment to PDF", true,
                    null, null, null,
                    new ReportActionSave("RA-D009", ReportExportType.Pdf,
                        "$[ATTACHMENT_FOLDER]\\$[OBJECTNAME] - $[$3.0.0]", false)
                    );
                return ret;
            }
        }
    }
}
