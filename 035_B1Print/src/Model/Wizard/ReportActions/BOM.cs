/*
 * Supplies the default email and save report actions for bills of materials, building a new
 * ReportAction on each read of a getter. The email action has id RA-D016, and the save action has
 * RA-D015.
 */
using B1Print.Model.Wizard.Interface;
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportActions
{
    public class Bom : ReportActionImpl
    {
        public override ReportAction ReportActionEmail
        {
            get
            {
                List<ReportActionEmailRecipient> recipientToList = new List<ReportActionEmailRecipient>();
                // The list holds one To recipient of kind Direct, with both string arguments
                // empty.
                recipientToList.Add(new ReportActionEmailRecipient(RecipientType.To, RecipientEmailType.Direct, string.Empty, string.Empty));
                // The subject and the attachment name share the template "$[OBJECTNAME] -
                // $[$4.0.0]". The save path places that same pattern under $[ATTACHMENT_FOLDER].
                return new ReportAction("RA-D016", "Email BOM Report ", ReportActionType.EmailReport,
                    "Default Report Action to Email an BOM", false, new ReportActionEmail("RA-D016", "$[OBJECTNAME] - $[$4.0.0]", "Attached are $[OBJECTNAME] for Item $[$4.0.0]", EmailBodyFormat.PlainText, ReportExportType.Pdf, "$[OBJECTNAME] - $[$4.0.0]", string.Empty,
                    false, GroupType.DocLevel, EmailDeliveryMethod.Outlook, "Y", recipientToList, null, EmailDeliveryMethod.Outlook, true, null, null, null, true, true, false, string.Empty, false, false, false));
            }
        }

        public override ReportAction ReportActionSave
        {
            get
            {
                return new ReportAction("RA-D015", "Save BOM Report", ReportActionType.SaveReport,
                    "Default Report Action to save an BOM to PDF", true, null, null, null,
                    new ReportActionSave("RA-D015", ReportExportType.Pdf, "$[ATTACHMENT_FOLDER]\\$[OBJECTNAME] - $[$4.0.0]", false), null, null, null, null, null);
            }
        }
    }
}
