/*
 * Supplies the default email and save report actions for production orders, building a new
 * ReportAction on each read. ReportConfigurations.ProductionOrder refers to them as RA-D018 for
 * email and RA-D017 for save, so renaming either id requires the same change there.
 */
using B1Print.Model.Wizard.Interface;
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportActions
{
    public class ProductionOrder : ReportActionImpl
    {
        public override ReportAction ReportActionEmail
        {
            get
            {
                List<ReportActionEmailRecipient> recipientToList = new List<ReportActionEmailRecipient>();
                // The list holds one To recipient of kind Direct, with both string arguments
                // empty.
                recipientToList.Add(new ReportActionEmailRecipient(RecipientType.To, RecipientEmailType.Direct, string.Empty, string.Empty));
                // The subject and the attachment name share "$[OBJECTNAME] - $[$18.0.0]", and the
                // save path reuses that pattern.
                return new ReportAction("RA-D018", "Email Production Order  Report", ReportActionType.EmailReport,
                    "Default Report Action to Email a Production Order", false, new ReportActionEmail("RA-D018", "$[OBJECTNAME] - $[$18.0.0]", "Attached are $[OBJECTNAME] $[$18.0.0]", EmailBodyFormat.PlainText, ReportExportType.Pdf, "$[OBJECTNAME] - $[$18.0.0]", string.Empty,
                    false, GroupType.DocLevel, EmailDeliveryMethod.Outlook, "Y", recipientToList, null, EmailDeliveryMethod.Outlook, true, null, null, null, true, true, false, string.Empty, false, false, false));
            }
        }

        public override ReportAction ReportActionSave
        {
            get
            {
                return new ReportAction("RA-D017", "Save Production Order Report", ReportActionType.SaveReport,
                    "Default Report Action to save a Production Order  to PDF", true, null, null, null,
                    new ReportActionSave("RA-D017", ReportExportType.Pdf, "$[ATTACHMENT_FOLDER]\\$[OBJECTNAME] - $[$18.0.0]", false), null, null, null, null, null);
            }
        }
    }
}
