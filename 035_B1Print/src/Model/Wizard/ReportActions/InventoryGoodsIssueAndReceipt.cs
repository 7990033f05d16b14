/*
 * Supplies one pair of email and save report actions that serves inventory goods issues and
 * receipts alike. The InventoryGoodsIssue and InventoryGoodsReceipt configurations both name
 * RA-D032 for email and RA-D031 for save, so a change here affects both. Each read builds a new
 * ReportAction.
 */
using B1Print.Model.Wizard.Interface;
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportActions
{
    public class InventoryGoodsIssueAndReceipt : ReportActionImpl
    {
        public override ReportAction ReportActionEmail
        {
            get
            {
                List<ReportActionEmailRecipient> recipientToList = new List<ReportActionEmailRecipient>();
                // The list holds one To recipient of kind Direct, with both string arguments
                // empty.
                recipientToList.Add(new ReportActionEmailRecipient(RecipientType.To, RecipientEmailType.Direct, string.Empty, string.Empty));
                // The subject is "$[OBJECTNAME] - $[$7.0.0]", and the attachment name is that same
                // text followed by ".pdf".
                return new ReportAction("RA-D032", "Email Goods Issue/Receipt Report", ReportActionType.EmailReport,
                    "Default Report Action to Email an Goods Issue/Receipt", false, new ReportActionEmail("RA-D032", "$[OBJECTNAME] - $[$7.0.0]", "Attached are $[OBJECTNAME] $[$7.0.0]", EmailBodyFormat.PlainText, ReportExportType.Pdf, "$[OBJECTNAME] - $[$7.0.0].pdf", string.Empty,
                    false, GroupType.DocLevel, EmailDeliveryMethod.Outlook, "Y", recipientToList, null, EmailDeliveryMethod.Outlook, true, null, null, null, true, true, false, string.Empty, false, false, false));
            }
        }

        public override ReportAction ReportActionSave
        {
            get
            {
                return new ReportAction("RA-D031", "Save Goods Issue/Receipt Report", ReportActionType.SaveReport,
                    "Default Report Action to save an Goods Issue/Receipt to PDF", true, null, null, null,
                    new ReportActionSave("RA-D031", ReportExportType.Pdf, "$[ATTACHMENT_FOLDER]\\$[OBJECTNAME] - $[$7.0.0].pdf", false), null, null, null, null, null);
            }
        }
    }
}
