/*
 * Supplies the default email and save report actions for inventory transfers, building a new
 * ReportAction on each read. ReportConfigurations.InventoryTransfer refers to these actions as
 * RA-D030 for email and RA-D029 for save, so those id strings must stay in step across both files.
 */
using B1Print.Model.Wizard.Interface;
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportActions
{
    public class InventoryTransfer : ReportActionImpl
    {
        public override ReportAction ReportActionEmail
        {
            get
            {
                List<ReportActionEmailRecipient> recipientToList = new List<ReportActionEmailRecipient>();
                // The list holds one To recipient of kind Direct, with both string arguments
                // empty.
                recipientToList.Add(new ReportActionEmailRecipient(RecipientType.To, RecipientEmailType.Direct, string.Empty, string.Empty));
                // The subject, the body and the attachment name all reuse the token pair
                // "$[OBJECTNAME] - $[$11.0.0]".
                return new ReportAction("RA-D030", "Email Inventory Transfer Report", ReportActionType.EmailReport,
                    "Default Report Action to Email a Inventory Transfer", false, new ReportActionEmail("RA-D030", "$[OBJECTNAME] - $[$11.0.0]", "Attached are your $[OBJECTNAME] - $[$11.0.0]\r\rKind Regards\r$[COMPANYNAME]", EmailBodyFormat.PlainText, ReportExportType.Pdf, "$[OBJECTNAME] - $[$11.0.0].pdf", string.Empty,
                    false, GroupType.DocLevel, EmailDeliveryMethod.Outlook, "Y", recipientToList, null, EmailDeliveryMethod.Outlook, true, null, null, null, true, true, false, string.Empty, false, false, false));
            }
        }

        public override ReportAction ReportActionSave
        {
            get
            {
                return new ReportAction("RA-D029", "Save Inventory Transfer Report", ReportActionType.SaveReport,
                    "Default Report Action to save a Inventory Transfer to PDF", true, null, null, null,
                    new ReportActionSave("RA-D029", ReportExportType.Pdf, "$[ATTACHMENT_FOLDER]\\$[OBJECTNAME] - $[$11.0.0].pdf", false), null, null, null, null, null);
            }
        }
    }
}
