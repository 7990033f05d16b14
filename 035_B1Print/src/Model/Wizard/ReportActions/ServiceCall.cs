/*
 * Gives service calls their own email action (RA-D022) and save action (RA-D021), with print and
 * show inherited from ReportActionImpl. Both actions use $[OBJECTNAME_BP] with the
 * $[$540000180.0.0] placeholder, so the email templates and the saved file name share one pattern.
 */
using System.Collections.Generic;
using B1Print.Model.Wizard.Interface;

namespace B1Print.Model.Wizard.ReportActions
{
    public class ServiceCall : ReportActionImpl
    {
        public override ReportAction ReportActionEmail
        {
            get
            {
                // The one To recipient is the SelectedContactPerson, with both extra strings
                // empty.
                var emailRecipients = new List<ReportActionEmailRecipient>()
                {
                    new ReportActionEmailRecipient(RecipientType.To, RecipientEmailType.SelectedContactPerson, string.Empty, string.Empty)
                };
                // The body lines are joined with "\r": a greeting using $[$14.0.0], a blank line,
                // the attachment line, another blank line, "Kind Regards", and then
                // $[COMPANYNAME].
                var ret = new ReportAction("RA-D022", "Email Service Call Report",
                    ReportActionType.EmailReport, "Default Report Action to Email a Service Call",
                    false,
                        new ReportActionEmail("RA-D022", "$[OBJECTNAME_BP] - $[$540000180.0.0]",
                            "Dear $[$14.0.0]" + "\r"
                            + "\r" + "Attached are your $[OBJECTNAME_BP] $[$540000180.0.0]" + "\r"
                            + "\r" + "Kind Regards" + "\r" + "$[COMPANYNAME]",
                            EmailBodyFormat.PlainText, ReportExportType.Pdf,
                            "$[OBJECTNAME_BP] - $[$540000180.0.0]", string.Empty, false,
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
                // Three nulls fill the slots ahead of the ReportActionSave, which exports a PDF
                // into $[ATTACHMENT_FOLDER] using the same name pattern as the email.
                var ret = new ReportAction("RA-D021", "Save Service Call Report", ReportActionType.SaveReport,
                    "Default Report Action to save a Service Call to PDF", true,
                    null, null, null,
                    new ReportActionSave("RA-D021", ReportExportType.Pdf,
                        "$[ATTACHMENT_FOLDER]\\$[OBJECTNAME_BP] - $[$540000180.0.0]", false)
                    );
                return ret;
            }
        }
    }
}
