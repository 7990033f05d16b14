/*
 * Supplies the default email and save report actions for activities as new ReportAction objects
 * built on each read, so callers never share an instance. The ids RA-D012 for email and RA-D011
 * for save are repeated inside the nested email and save objects.
 */
using B1Print.Model.Wizard.Interface;
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportActions
{
    public class Activity : ReportActionImpl
    {
        public override ReportAction ReportActionEmail
        { 
            get
            {
                List<ReportActionEmailRecipient> recipientToList = new List<ReportActionEmailRecipient>();
                // The list holds one To recipient of kind SelectedContactPerson, with both string
                // arguments empty.
                recipientToList.Add(new ReportActionEmailRecipient(RecipientType.To, RecipientEmailType.SelectedContactPerson, string.Empty, string.Empty));
                // The body carries a SQL(...) expression as literal text, with a $[...] token
                // inside single quotes. Subject and attachment name use the same template, and
                // lines are separated by "\r".
                return new ReportAction("RA-D012", "Email Activity Report", ReportActionType.EmailReport,
                    "Default Report Action to Email an Activity", false, new ReportActionEmail("RA-D012", "$[OBJECTNAME_BP] - $[$5.0.0]", "Dear SQL(SELECT CardName FROM OCRD WHERE CardCode = '$[$9.0.0]')\r\rAttached are your $[OBJECTNAME_BP]\r\rKind Regards\r$[COMPANYNAME]", EmailBodyFormat.PlainText, ReportExportType.Pdf, "$[OBJECTNAME_BP] - $[$5.0.0]", string.Empty,
                    false, GroupType.DocLevel, EmailDeliveryMethod.Outlook, "Y", recipientToList, null, EmailDeliveryMethod.Outlook, true, null, null, null, true, true, false, string.Empty, false, false, false));
            }
        }

        public override ReportAction ReportActionSave
        {
            get
            {
                return new ReportAction("RA-D011", "Save Activity Report", ReportActionType.SaveReport,
                    "Default Report Action to save an activity to PDF", true, null, null, null,
                    new ReportActionSave("RA-D011", ReportExportType.Pdf, "$[ATTACHMENT_FOLDER]\\$[OBJECTNAME_BP] - $[$5.0.0]", false), null, null, null, null, null);
            }
        }
    }
}
