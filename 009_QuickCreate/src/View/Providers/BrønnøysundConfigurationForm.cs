/*
 * Configuration form for the Brønnøysund provider, with one check box bound to the
 * U_BOY_COMPSTATSEARCH column of @BOY_23_QCP. OpenForm passes the designed form to Initialize,
 * which loads that provider's row. Pressing the standard button "1" in OK mode saves the row
 * through a new BrønnøyUpdateStrategy.
 */
using Elderix.Utilities;
using QuickCreate.Model.Common;
using QuickCreate.LRF;
using QuickCreate.View.Providers;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Application = SAPbouiCOM.Application;
using SBO.DataAccess;

namespace QuickCreate.View.Providers {
    public class BrønnøysundConfigurationForm : AbstractConfigurationForm {
        #region Settings

        public const string FormType = "BOY_QCPCF_BROENNOEY";
        #endregion

        #region Constructor
        public BrønnøysundConfigurationForm(AddonData addonData)
            : base(addonData) {
        }

        #endregion

        private struct CheckBoxes {
            public const string CompanyStatusSearchEnabled = "BOY_CB1";
        }

        #region Open and Design

        public static void OpenForm() {
            // Initialize sets the shared static UpdateStrategy to the Brønnøysund one, so its
            // provider row is the one loaded.
            Initialize(DesignForm(), new BrønnøyUpdateStrategy());
        }

        private static B1Form DesignForm() {
            // Builds the layout only when no saved XML design exists, then stores it with
            // SaveToXML for later opens.
            var f = B1Form.GetFromXml(FormType);
            if (f == null) {
                f = new B1Form(Translation.BrønnøysundregistreneConfiguration, FormType, BoFormBorderStyle.fbs_Fixed, width: 300, height: 200);
                f.DBDatasources.Add("@BOY_23_QCP");

                // NnmConfigurationForm binds its own check box to this same column, each in its
                // own provider row.
                var cbCompanyStatusSearch = f.CheckBoxes.Add(CheckBoxes.CompanyStatusSearchEnabled, Translation.CompanyStatusSearchEnabled, "@BOY_23_QCP", "U_BOY_COMPSTATSEARCH", 200);
                cbCompanyStatusSearch.Move(5, 5);


                f.SaveToXML();
            }
            return f;
        }
        #endregion

        

        #region Overrides

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm) {
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx != FormType) return;
            // Button "1" is the form's standard OK/Update button. The save uses a new strategy
            // instance, not the static UpdateStrategy.
            if (pVal.IsItemPressed("1", mode: BoFormMode.fm_OK_MODE)) {
                new BrønnøyUpdateStrategy().UpdateConfiguration(eventForm);
            }
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e) {
            base.ShowHelp(eventForm, e);
            e.TopicId = "QuickCreate";
        }
        #endregion
    }
}
