/*
 * Opens a fixed-size form from the BOY_ABON_CONFIG menu and saves its checkbox states when item
 * "1" is pressed. OpenForm reads the stored configuration once and builds seven checkboxes in a
 * vertical chain. Each checkbox starts with the matching stored value. EventItem reads the same
 * checkboxes back by uid into a new Configuration and hands it to the controller. The CheckBox
 * uids link the building and the reading.
 */
using RecurringInvoices.Controller;
using RecurringInvoices.LRF;
using RecurringInvoices.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using SBOLRF = SBO.QuariFen.LRF.SboTranslation;

namespace RecurringInvoices.View
{
    /// <summary>
    /// The recurring invoice configuration (menu BOY_ABON_CONFIG): the wizard defaults and what
    /// "Update lines" refreshes on the template lines. OK stores them.
    /// </summary>
    public class ConfigurationForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_ABON_CONFIG";

        public ConfigurationForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            // Reacts only in the after phase of the menu event, so each menu click builds one
            // form.
            if (pVal.MenuUID == FormType && !pVal.BeforeAction)
            {
                OpenForm();
            }
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // Saves in the before phase of the press, when the checkboxes can still be read.
            if (pVal.FormTypeEx == FormType && pVal.IsItemPressed("1", EventState.BeforeEvent))
            {
                // The values must follow the parameter order of the Configuration constructor,
                // because every argument is a bare bool and a swap would not be caught.
                ConfigurationController.UpdateConfiguration(new Configuration(
                    eventForm.CheckBoxes[CheckBox.AlternativeInvoiceDate].Checked, eventForm.CheckBoxes[CheckBox.OpenDocumentPrint].Checked,
                    eventForm.CheckBoxes[CheckBox.SaveAsDraft].Checked, eventForm.CheckBoxes[CheckBox.UpdateLineDescription].Checked,
                    eventForm.CheckBoxes[CheckBox.UpdatePriceAndCurrency].Checked, eventForm.CheckBoxes[CheckBox.UpdateSalesEmployee].Checked,
                    eventForm.CheckBoxes[CheckBox.UpdateVatGroup].Checked));
            }
        }

        public static void OpenForm()
        {
            var configuration = ConfigurationController.GetConfiguration();
            var form = new B1Form(Translation.RecurringInvoiceConfiguration, FormType, BoFormBorderStyle.fbs_Fixed, 320, 240, false);
            // Items are added while the form is frozen; form.Update afterwards redraws it once.
            using (form.Freeze())
            {
                // The order of these calls sets the layout: each box passes the previous uid as
                // below. A box inserted in the middle must also become the below of the box after
                // it.
                Add(form, CheckBox.AlternativeInvoiceDate, Translation.AlternativeInvoiceData, configuration.AlternativeInvoiceDate, null);
                Add(form, CheckBox.OpenDocumentPrint, Translation.OpenDocumentPrintingAfterInvoicing, configuration.OpenDocumentPrint, CheckBox.AlternativeInvoiceDate);
                Add(form, CheckBox.SaveAsDraft, SBOLRF.SaveAsDraft, configuration.SaveAsDraft, CheckBox.OpenDocumentPrint);
                Add(form, CheckBox.UpdateLineDescription, Translation.UpdateOptionLineDescription, configuration.UpdateLineDescription, CheckBox.SaveAsDraft);
                Add(form, CheckBox.UpdatePriceAndCurrency, Translation.UpdateOptionPriceAndCurrency, configuration.UpdatePriceAndCurrency, CheckBox.UpdateLineDescription);
                Add(form, CheckBox.UpdateSalesEmployee, Translation.UpdateOptionSalesEmployee, configuration.UpdateSalesEmployee, CheckBox.UpdatePriceAndCurrency);
                Add(form, CheckBox.UpdateVatGroup, Translation.UpdateOptionVatGroup, configuration.UpdateVatGroup, CheckBox.UpdateSalesEmployee);
                form.Buttons.AddOk();
                form.Buttons.AddCancel();
            }
            form.Update();
        }

        private static void Add(B1Form form, string uid, string caption, bool value, string below)
        {
            // Each checkbox is bound to its own one-character user datasource named uid plus "U",
            // e.g. BOY_01U.
            form.UserDatasources.Add(uid + "U", BoDataType.dt_SHORT_TEXT, 1);
            var checkBox = form.CheckBoxes.Add(uid, caption, uid + "U");
            checkBox.Width = 280;
            // Only the first box, with no below, goes to (10, 10); each later box sits 5 below the
            // named item.
            if (below == null)
                checkBox.Move(10, 10);
            else
                checkBox.PlaceBelow(below, 5);
            checkBox.Checked = value;
        }

        /// <summary>
        /// These item uids are used both to build the form and to read it back in EventItem.
        /// </summary>
        private struct CheckBox
        {
            public const string AlternativeInvoiceDate = "BOY_01";
            public const string OpenDocumentPrint = "BOY_02";
            public const string SaveAsDraft = "BOY_03";
            public const string UpdateLineDescription = "BOY_04";
            public const string UpdatePriceAndCurrency = "BOY_05";
            public const string UpdateSalesEmployee = "BOY_06";
            public const string UpdateVatGroup = "BOY_07";
        }
    }
}
