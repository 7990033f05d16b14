/*
 * A SAP Business One add-on form registered under a fixed form type that opens a G/L account
 * import window. It loads the window from stored XML when available and otherwise builds a blank
 * sizable one. Help requests from it point to a shared help topic.
 */
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using BoFormBorderStyle = SAPbouiCOM.BoFormBorderStyle;
using BoFormMode = SAPbouiCOM.BoFormMode;

namespace MasterDataManager.GlAccountDataManager.View
{
    public class GlAccountImportForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_81_GLADMI";

        public GlAccountImportForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public static void OpenForm()
        {
            var frm = DesignForm();

            try
            {
                // The try/finally makes UnFreeze run even if freezing throws, so the form is not
                // left frozen.
                frm.Freeze();
            }
            finally
            {
                frm.UnFreeze();
            }
        }

        private static B1Form DesignForm()
        {
            // A null result means no XML definition exists for this form type, so a new empty
            // sizable form titled "Import" is created with the given size arguments.
            var frm = B1Form.GetFromXml(FormType);

            if (frm == null)
            {
                frm = new B1Form("Import", FormType, BoFormBorderStyle.fbs_Sizable, 200, 300, false);
            }

            return frm;
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // The topic is set after the base call, so it replaces any topic the base handler
            // assigned.
            e.TopicId = "MasterDataManagers";
        }
    }
}
