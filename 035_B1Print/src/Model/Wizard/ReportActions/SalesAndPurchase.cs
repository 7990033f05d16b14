/*
 * Supplies the default email and save report actions for sales and purchase documents, building a
 * new ReportAction on each read. Both the Sales and the Purchase configurations name RA-D004 for
 * email and RA-D003 for save, so one action pair serves every document type those two list.
 */
using B1Print.Model.Wizard.Interface;
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportActions
{
    public class SalesAndPurchase : ReportActionImpl
    {
        public override ReportAction ReportActionEmail
        {
            get
            {
                List<ReportActionEmailRecipient> recipientToList = new List<ReportActionEmailRecipient>();
                // The list holds one To recipient of kind SelectedContactPerson, with both string
                // arguments empty.
                recipientToList.Add(new ReportActionEmailRecipient(RecipientType.To, RecipientEmailType.SelectedContactPerson, string.Empty, string.Empty));
                // The body greets $[DOCUMENT_CONTACTPERSON]. The subject, the attachment name and
                // the save path share "$[OBJECTNAME_BP] - $[$8.0.0]".
                return new ReportAction("RA-D004", "Email Document Report", ReportActionType.EmailReport,
                    "Default Report Action to Email a document", false, new ReportActionEmail("RA-D004", "$[OBJECTNAME_BP] - $[$8.0.0]", "Dear $[DOCUMENT_CONTACTPERSON]\r\rAttached are your $[OBJECTNAME_BP] - $[$8.0.0]\r\rKind Regards\r$[COMPANYNAME]", EmailBodyFormat.PlainText, ReportExportType.Pdf, "$[OBJECTNAME_BP] - $[$8.0.0]", string.Empty,
                    false, GroupType.DocLevel, EmailDeliveryMethod.Outlook, "Y", recipientToList, null, EmailDeliveryMethod.Outlook, true, null, null, null, true, true, false, string.Empty, false, false, false));
            }
        }

        public override ReportAction ReportActionSave
        {
            get
            {
                return new ReportAction("RA-D003", "Save Document Report", ReportActionType.SaveReport,
                    "Default Report Action to save a document to PDF", true, null, null, null,
                    new ReportActionSave("RA-D003", ReportExportType.Pdf, "$[ATTACHMENT_FOLDER]\\$[OBJECTNAME_BP] - $[$8.0.0]", false), null, null, null, null, null);
            }
        }
    }
}
