using System;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace SBO.QuariFen.View
{
    /// <summary>
    /// Client form shown when a report could not be loaded or shown: the error, the report file,
    /// and the report runtime the add-on part needs. The button closes it.
    /// </summary>
    public class CrystalErrorForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_SBO_CRYSTALE";

        private const string CloseButtonUid = "BOY_2";

        public CrystalErrorForm(AddonData addonData) : base(addonData) { }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // This handler also receives events for other forms, so it acts only on this form type
            // and its close button.
            if (pVal.FormTypeEx == FormType && pVal.IsItemPressed(CloseButtonUid))
            {
                eventForm.Close();
            }
        }

        public static void OpenForm(Exception ex, string reportPath, AdditionalInformation additionalInformation)
        {
            // DesignForm is called outside the try, so a failure there does not reach UnFreeze on
            // a form that does not exist.
            B1Form form = DesignForm();
            try
            {
                form.Freeze();
                string text = string.Format("The report could not be shown.{0}{0}Report: {1}{0}", Environment.NewLine, reportPath);
                if (additionalInformation != null)
                {
                    // Index 0 is the line break in both formats. {1} and {2} are the component and
                    // the runtime.
                    text += string.Format("Used by: {1}{0}Requires: {2}{0}", Environment.NewLine, additionalInformation.AddonComponent, additionalInformation.RequiredRuntime);
                }
                text += Environment.NewLine + ErrorForm.GetDetails(ex);
                // "BOY_4" has to match the data source that DesignForm adds and binds the text
                // area to.
                form.UserDatasources["BOY_4"].ValueAsString = text;
                form.Centrer();
            }
            finally
            {
                // UnFreeze runs in finally, so the form does not stay frozen if building the text
                // throws.
                form.UnFreeze();
            }
        }

        private static B1Form DesignForm()
        {
            // Whenever GetFromXml returns a form, the design below is skipped. Changes to that
            // design only show where no saved form exists.
            B1Form form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form("Report error", FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Sizable, 600, 400, false);
                form.UserDatasources.Add("BOY_4", SAPbouiCOM.BoDataType.dt_LONG_TEXT);

                B1EditText errorText = form.EditTexts.AddTextArea("BOY_1", "Error", "BOY_4", 565, 325, true);
                errorText.Enabled = false;
                errorText.Move(5, 5);

                form.Buttons.AddOk(CloseButtonUid, SboTranslation.Ok, 120);
                form.SaveToXML();
            }
            return form;
        }
    }
}
