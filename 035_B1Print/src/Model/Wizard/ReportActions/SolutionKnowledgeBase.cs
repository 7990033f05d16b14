/*
 * Gives solution knowledge base entries an email action (RA-D028) and a save action (RA-D027),
 * with print and show from ReportActionImpl. Unlike the Service Call and Service Contract actions,
 * both use $[OBJECTNAME] rather than $[OBJECTNAME_BP], paired with $[$7.0.0].
 */
using System.Collections.Generic;
using B1Print.Model.Wizard.Interface;

namespace B1Print.Model.Wizard.ReportActions
{
    public class SolutionKnowledgeBase : ReportActionImpl
    {
        public override ReportAction ReportActionEmail
        {
            get
            {
                // There is one To recipient of type Direct, with both extra strings empty.
                var emailRecipients = new List<ReportActionEmailRecipient>()
                {
                    new ReportActionEmailRecipient(RecipientType.To, RecipientEmailType.Direct, string.Empty, string.Empty)
                };
                // The body is a single line, "Attached are $[OBJECTNAME] $[$7.0.0]", with no
                // greeting or company sign-off. The remaining arguments match those of the other
                // email actions.
                var ret = new ReportAction("RA-D028", "Email Solution Knowledge Base Report",
                    ReportActionType.EmailReport, "Default Report Action to Email a Solution Knowledge Base",
                    false,
                        new ReportActionEmail("RA-D028", "$[OBJECTNAME] - $[$7.0.0]",
                            "Attached are $[OBJECTNAME] $[$7.0.0]",
                            EmailBodyFormat.PlainText, ReportExportType.Pdf,
                            "$[OBJECTNAME] - $[$7.0.0]", string.Empty, false,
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
                // Exports a PDF to $[ATTACHMENT_FOLDER], followed by one backslash and the
                // "$[OBJECTNAME] - $[$7.0.0]" name, built anew on every access.
                var ret = new ReportAction("RA-D027", "Save Solution Knowledge Base Report", ReportActionType.SaveReport,
                    "Default Report Action to save a Solution Knowledge Base to PDF", true,
                    null, null, null,
                    new ReportActionSave("RA-D027", ReportExportType.Pdf,
                        "$[ATTACHMENT_FOLDER]\\$[OBJECTNAME] - $[$7.0.0]", false)
                    );
                return ret;
            }
        }
    }
}
