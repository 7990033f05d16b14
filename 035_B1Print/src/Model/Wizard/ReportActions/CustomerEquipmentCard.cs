/*
 * Supplies the default email and save report actions for customer equipment cards, building a new
 * ReportAction on each read. ReportConfigurations.CustomerEquipmentCard refers to these actions by
 * their ids, RA-D024 for email and RA-D023 for save, so the two files must keep those strings
 * equal.
 */
using B1Print.Model.Wizard.Interface;
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportActions
{
    public class CustomerEquipmentCard : ReportActionImpl
    {
        public override ReportAction ReportActionEmail
        {
            get
            {
                List<ReportActionEmailRecipient> recipientToList = new List<ReportActionEmailRecipient>();
                // The list holds one To recipient of kind Direct, with both string arguments
                // empty.
                recipientToList.Add(new ReportActionEmailRecipient(RecipientType.To, RecipientEmailType.Direct, string.Empty, string.Empty));
                // The subject, the attachment name and the save file name all start with
                // "$[OBJECTNAME] - Serial-number: $[$44.0.0]". The body adds four more $[...]
                // tokens.
                return new ReportAction("RA-D024", "Email Customer Equipment Card Report", ReportActionType.EmailReport,
                    "Default Report Action to Email a Customer Equipment Card", false, new ReportActionEmail("RA-D024", "$[OBJECTNAME] - Serial-number: $[$44.0.0]", "Attached are $[OBJECTNAME] for Customer $[$48.0.0] - $[$49.0.0] on Serial Number $[$44.0.0] (Item: $[$45.0.0] - $[$46.0.0])", EmailBodyFormat.PlainText, ReportExportType.Pdf, "$[OBJECTNAME] - Serial-number: $[$44.0.0]", string.Empty,
                    false, GroupType.DocLevel, EmailDeliveryMethod.Outlook, "Y", recipientToList, null, EmailDeliveryMethod.Outlook, true, null, null, null, true, true, false, string.Empty, false, false, false));
            }
        }

        public override ReportAction ReportActionSave
        {
            get
            {
                return new ReportAction("RA-D023", "Save Customer Equipment Card Report", ReportActionType.SaveReport,
                    "Default Report Action to save a Customer Equipment Card to PDF", true, null, null, null,
                    new ReportActionSave("RA-D023", ReportExportType.Pdf, "$[ATTACHMENT_FOLDER]\\$[OBJECTNAME] - Serial-number: $[$44.0.0]", false), null, null, null, null, null);
            }
        }
    }
}
