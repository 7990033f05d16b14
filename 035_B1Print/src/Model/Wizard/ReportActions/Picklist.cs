/*
 * Supplies the default email and save report actions for picklists, building a new ReportAction on
 * each read. ReportConfigurations.Picklist refers to them as RA-D014 for email and RA-D013 for
 * save, so those ids must match across both files.
 */
using B1Print.Model.Wizard.Interface;
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportActions
{
    public class Picklist : ReportActionImpl
    {
        public override ReportAction ReportActionEmail
        {
            get
            {
                List<ReportActionEmailRecipient> recipientToList = new List<ReportActionEmailRecipient>();
                // The list holds one To recipient of kind Direct, with both string arguments
                // empty.
                recipientToList.Add(new ReportActionEmailRecipient(RecipientType.To, RecipientEmailType.Direct, string.Empty, string.Empty));
                // The subject and the attachment name share "$[OBJECTNAME] - $[$6.0.0]", and the
                // save path reuses that pattern.
                return new ReportAction("RA-D014", "Email Picklist Report", ReportActionType.EmailReport,
                    "Default Report Action to Email an Picklist", false, new ReportActionEmail("RA-D014", "$[OBJECTNAME] - $[$6.0.0]", "Attached are $[OBJECTNAME] $[$6.0.0]", EmailBodyFormat.PlainText, ReportExportType.Pdf, "$[OBJECTNAME] - $[$6.0.0]", string.Empty,
                    false, GroupType.DocLevel, EmailDeliveryMethod.Outlook, "Y", recipientToList, null, EmailDeliveryMethod.Outlook, true, null, null, null, true, true, false, string.Empty, false, false, false));
            }
        }

        public override ReportAction ReportActionSave
        {
            get
            {
                return new ReportAction("RA-D013", "Save Picklist Report", ReportActionType.SaveReport,
                    "Default Report Action to save an Picklist to PDF", true, null, null, null,
                    new ReportActionSave("RA-D013", ReportExportType.Pdf, "$[ATTACHMENT_FOLDER]\\$[OBJECTNAME] - $[$6.0.0]", false), null, null, null, null, null);
            }
        }
    }
}
