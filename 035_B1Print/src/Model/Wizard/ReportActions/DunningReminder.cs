/*
 * Supplies the default email and save report actions for dunning reminders, building a new
 * ReportAction on each read. ReportConfigurations.DunningReminder refers to them as RA-D008 for
 * email and RA-D007 for save, so renaming an id here means changing it there too.
 */
using B1Print.Model.Wizard.Interface;
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportActions
{
    public class DunningReminder : ReportActionImpl
    {
        public override ReportAction ReportActionEmail
        {
            get
            {
                List<ReportActionEmailRecipient> recipientToList = new List<ReportActionEmailRecipient>();
                // The list holds one To recipient of kind BpHeader, with both string arguments
                // empty.
                recipientToList.Add(new ReportActionEmailRecipient(RecipientType.To, RecipientEmailType.BpHeader, string.Empty, string.Empty));
                // The subject and the attachment name use different wording but the same
                // $[BOY_DUNNING_LETTERNUM] token. The body is plain text split by "\r".
                return new ReportAction("RA-D008", "Email dunning reminder", ReportActionType.EmailReport,
                    "Default Report Action to Email a dunning reminder", false, new ReportActionEmail("RA-D008", "Late payment reminder $[BOY_DUNNING_LETTERNUM]", "Dear $[$7.0.0]\r\rOur records indicate the you have documents that are currently past due date.\r\rPlease review the attached document.\r\rKind Regards\r$[COMPANYNAME]", EmailBodyFormat.PlainText, ReportExportType.Pdf, "Late payment notice $[BOY_DUNNING_LETTERNUM]", string.Empty,
                    false, GroupType.DocLevel, EmailDeliveryMethod.Outlook, "Y", recipientToList, null, EmailDeliveryMethod.Outlook, true, null,  null, null, true, true, false, string.Empty, false, false, false));
            }
        }

        public override ReportAction ReportActionSave
        {
            get
            {
                return new ReportAction("RA-D007", "Save Dunning Reminder", ReportActionType.SaveReport,
                    "Default Report Action to save a dunning reminder to PDF", true, null, null, null,
                    new ReportActionSave("RA-D007", ReportExportType.Pdf, "$[ATTACHMENT_FOLDER]\\Dunning reminder - $[$5.0.0]", false), null, null, null, null, null);
            }
        }
    }
}
