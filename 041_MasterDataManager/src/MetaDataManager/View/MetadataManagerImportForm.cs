/*
 * Shows a small dialog that explains that metadata must first be exported from another database.
 * Its import button closes this dialog and opens MetadataManagerImportResultForm. The layout is
 * built in code once and saved to XML, and OpenForm only adds environment details to the title, so
 * the button press is the only transition.
 */
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace MasterDataManager.MetaDataManager.View
{
    public class MetadataManagerImportForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_81_MDMFI";

        #region Struct

        private struct Button
        {
            public const string Import = "BOY_01";
        }
        private struct StaticText
        {
            public const string Info = "BOY_02";
        }

        #endregion

        public MetadataManagerImportForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                // The dialog is closed before the result form is opened, so only one of the two is
                // showing.
                if (pVal.IsItemPressed(Button.Import))
                {
                    eventForm.Close();
                    MetadataManagerImportResultForm.OpenForm();
                    return;
                }

            }
        }

        /// <summary>
        /// Freezing around the title change, and unfreezing in finally, leaves the form unfrozen
        /// even if the title update throws.
        /// </summary>
        public static void OpenForm()
        {
            var eventForm = DesignForm();
            
            try
            {
                eventForm.Freeze();

                eventForm.AddEnviromentInformationToTitle();
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Builds the layout only when GetFromXml returns null: a 460 by 100 floating form with one
        /// info text, an import button and a cancel button, saved afterwards.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(LRF.Translation.MetadataManagerImport, FormType, BoFormBorderStyle.fbs_Floating, 460, 100);

                form.StaticTexts.Add(StaticText.Info, LRF.Translation.ToImportMetadataYouShouldExportFromADifferentDatabaseUsingTheExportFunctionFirst, 450).Move(5, 5);
                form.Buttons.AddOk(Button.Import, SBO.QuariFen.LRF.SboTranslation.Import);
                form.Buttons.AddCancel();

                form.AddSupportForHebrewLanguage();
                
                form.SaveToXML();
            }

            return form;
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "MetadataManagerImport";
        }
    }
}
