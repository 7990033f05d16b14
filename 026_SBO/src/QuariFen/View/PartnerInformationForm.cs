/*
 * Shows a form bound to the @BOY_SBO_PARTNER table with a single e-mail field, and saves it
 * through PartnerInformationController when button 1 is pressed in update mode. OpenForm calls the
 * controller's GetPartnerInformation, builds or loads the layout, then queries the table
 * datasource so the field is filled. UpdateConfiguration turns the datasource's current record
 * into a PartnerInformation object and hands it to the controller.
 */
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.FormItems;
using SBO.UI.Events;
using System.Runtime.CompilerServices;
using SBO.QuariFen.Control;
using SBO.QuariFen.Model;
using static SBO.QuariFen.LRF.SboTranslation;


namespace SBO.QuariFen.View
{
    public class PartnerInformationForm : ModuleFormAdapter
    {
        #region Constants

        public const string FormType = "BOY_B1UP_PARTNER";

        #endregion
        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PartnerInformationForm(AddonData addonData)
            : base(addonData)
        {
        }

        #endregion
        #region Form Events

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                // BubbleEvent is left untouched here, so after the controller call the form's own
                // handling of the press still runs.
                if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.BeforeAction))
                {
                    UpdateConfiguration(eventForm);
                }
            }
        }

        #endregion

        #region Form Event Functions
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void UpdateConfiguration(B1Form eventForm)
        {
            //Get data for persistence
            var partner = SBO.UI.FormItems.B1DBDatasource.ObjectGenerator<PartnerInformation>.GetCurrentRecord(eventForm);

            //Update data
            PartnerInformationController.UpdatePartnerInformation(partner);
        }
        #endregion
        #region Form Open and Create

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OpenForm()
        {
            //Get partner information
            PartnerInformationController.GetPartnerInformation();


            //Open form
            var form = DesignForm();
            try
            {
                form.Freeze();
                // Query is called without conditions; the edit text then shows the datasource's
                // current record, and Freeze keeps the form from redrawing while it loads.
                form.DBDatasources["@BOY_SBO_PARTNER"].Query();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static B1Form DesignForm()
        {
            // A layout saved earlier by SaveToXML is loaded, and the block below runs only when
            // none exists.
            var form = B1Form.GetFromXml(FormType);

            if(form == null)
            {
                form = new B1Form(LRF.SboTranslation.PartnerInformation, FormType, BoFormBorderStyle.fbs_FixedNoTitle, 300, 100, true);

                form.DBDatasources.Add("@BOY_SBO_PARTNER");

                //Create items
                var cbLbl = form.StaticTexts.Add("BOY_2", PartnerEmail);

                // The edit text is bound to column U_BOY_EMAIL of the table datasource, so the
                // Query in OpenForm fills it and GetCurrentRecord reads it back.
                var cb = form.EditTexts.Add("BOY_1", PartnerEmail, "@BOY_SBO_PARTNER", "U_BOY_EMAIL", 175);

                //Place items
                cbLbl.Move(5, 5);
                cb.PlaceRightTo(cbLbl);

                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }
        #endregion
    }
}
