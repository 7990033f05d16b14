/*
 * Supplies the default email and save report actions for account balance reports. Each getter
 * builds a new ReportAction graph on every read, so a caller can change the returned object
 * without affecting later reads. The email action uses id RA-D006 and the save action uses
 * RA-D005.
 */
using B1Print.Model.Wizard.Interface;
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportActions
{
    public class AccountBalance : ReportActionImpl
    {
        public override ReportAction ReportActionEmail
        {
            get
            {
                List<ReportActionEmailRecipient> recipientToList = new List<ReportActionEmailRecipient>();
                // The list holds one To recipient of kind BpHeader, with both string arguments
                // left empty; it is handed to ReportActionEmail by position.
                recipientToList.Add(new ReportActionEmailRecipient(RecipientType.To, RecipientEmailType.BpHeader, string.Empty, string.Empty));
                return new ReportAction("RA-D006", "Email Account Balance Report", ReportActionType.EmailReport,
                    "Default Report Action to Email an Account Balance", false, new ReportActionEmail("RA-D006", "Account Balance", "Dear $[$7.0.0]\r\rAttached are your Account Balance\r\rKind Regards\r$[COMPANYNAME]", EmailBodyFormat.PlainText, ReportExportType.Pdf, "Account Balance", string.Empty,
                    false, GroupType.DocLevel, EmailDeliveryMethod.Outlook, "Y", recipientToList, null, EmailDeliveryMethod.Outlook, true, null, null, null, true, true, false, string.Empty, false, false, false));
            }
        }

        public override ReportAction ReportActionSave
        {
            get
            {
                // RA-D005 is passed both to the ReportAction and to its nested ReportActionSave,
                // and every other object slot receives null.
                return new ReportAction("RA-D005", "Save Account Balance Report", ReportActionType.SaveReport,
                    "Default Report Action to save an account balance to PDF", true, null, null, null,
                    new ReportActionSave("RA-D005", ReportExportType.Pdf, "$[ATTACHMENT_FOLDER]\\Account Balance - $[$7.0.0]", false), null, null, null, null, null);
            }
        }
    }
}
