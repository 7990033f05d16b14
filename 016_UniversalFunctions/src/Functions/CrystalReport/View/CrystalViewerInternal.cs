/*
 * Shows a report inside the client in a form that embeds the .NET Crystal viewer. OpenForm wraps
 * the document in a CrystalViewer, opens it at 1000 by 900 with a translated title, and routes
 * page clicks to the same hyperlink handler as the external window. EventItem passes resize,
 * activate and close events of this form type to the matching embedded .NET form, found by the
 * client form's unique ID.
 */
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.ID;
using SBO.UI;
using SBO.UI.Events;
using CrystalDecisions.Windows.Forms;
using Shared.Function;
using Shared.View;
using UniversalFunctions.Control;
using UniversalFunctions.LRF;
using HelpEventArgs = SBO.QuariFen.Model.HelpEventArgs;
using Module = UniversalFunctions.Module;
using Notification = SBO.UI.Notification;

namespace UniversalFunctions.Functions.CrystalReport.View
{
    public class CrystalViewerInternal : ModuleFormAdapter
    {
        public const string FormType = "BOY_41_CVCFORM";

        public CrystalViewerInternal(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx != FormType) return;

            if (pVal.EventType == BoEventTypes.et_FORM_RESIZE)
            {
                // A form with no registered .NET counterpart is skipped.
                var dotNetForm = DotNetForm.GetFormsByUniqueId(eventForm.UniqueID);
                if (dotNetForm != null)
                {
                    dotNetForm.Resized();
                }
            }
            else if (pVal.EventType == BoEventTypes.et_FORM_ACTIVATE)
            {
                var dotNetForm = DotNetForm.GetFormsByUniqueId(eventForm.UniqueID);
                if (dotNetForm != null)
                {
                    dotNetForm.Active();
                }
            }
            else if (pVal.EventType == BoEventTypes.et_FORM_CLOSE)
            {
                // Close is passed on by unique ID directly, without the lookup used for resize and
                // activate.
                DotNetForm.FormClosed(eventForm.UniqueID);
            }
        }

        public static void OpenForm(CrystalDecisions.CrystalReports.Engine.ReportDocument reportDocument)
        {
            var crystalViewer = new CrystalViewer(reportDocument, null);
            crystalViewer.OpenForm(FormType, Translation.CrystalReport, 1000, 900);
            crystalViewer.ClickPage += CrystalViewerClickPage;
        }

        private static void CrystalViewerClickPage(PageMouseEventArgs e)
        {
            CrystalReportViewer.HandleHyperLinkClick(e);
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // Help for this form opens the CrystalReport topic, the same topic as the other report
            // forms.
            e.TopicId = "CrystalReport";
        }
    }

}
