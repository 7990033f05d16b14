/*
 * Gives service contracts an email action (RA-D026) and a save action (RA-D025), and inherits
 * print and show from ReportActionImpl; each access builds a fresh ReportAction. The
 * "$[OBJECTNAME_BP] - $[$10.0.0]" pattern is shared by the email templates and the saved file
 * name.
 */
using System.Collections.Generic;
using B1Print.Model.Wizard.Interface;

namespace B1Print.Model.Wizard.ReportActions
{
    public class ServiceContract : ReportActionImpl
    {
        public override ReportAction ReportActionEmail
        {
            get
            {
                // There is a single To recipient, taken from SelectedContactPerson, with empty
                // extra strings.
                var emailRecipients = new List<ReportActionEmailRecipient>()
                {
                    new ReportActionEmailRecipient(RecipientType.To, RecipientEmailType.SelectedContactPerson, string.Empty, string.Empty)
                };
                // The ReportActionEmail sits directly after the boolean, in the sixth slot. Its
                // body, joined with "\r", greets $[$4.0.0], leaves a blank line, names the
                // attachment, leaves another blank line, and ends with "Kind Regards" and
                // $[COMPANYNAME] on separate lines.
                var ret = new ReportAction("RA-D026", "Email Service Contract Report",
                    ReportActionType.EmailReport, "Default Report Action to Email a Service Contract",
                    false,
                        new ReportActionEmail("RA-D026", "$[OBJECTNAME_BP] - $[$10.0.0]",
                            "Dear $[$4.0.0]" + "\r"
                            + "\r" + "Attached are your $[OBJECTNAME_BP] $[$10.0.0]" + "\r"
                            + "\r" + "Kind Regards" + "\r" + "$[COMPANYNAME]",
                            EmailBodyFormat.PlainText, ReportExportType.Pdf,
                            "$[OBJECTNAME_BP] - $[$10.0.0]", string.Empty, false,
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
                // The "\\" escape in the save path puts exactly one backslash between the folder
                // placeholder and the file name; the export type is PDF.
                var ret = new ReportAction("RA-D025", "Save Service Contract Report", ReportActionType.SaveReport,
                    "Default Report Action to save a Service Contract to PDF", true,
                    null, null, null,
                    new ReportActionSave("RA-D025", ReportExportType.Pdf,
                        "$[ATTACHMENT_FOLDER]\\$[OBJECTNAME_BP] - $[$10.0.0]", false)
                    );
                return ret;
            }
        }
    }
}
