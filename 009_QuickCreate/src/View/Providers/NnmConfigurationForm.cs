/*
 * Configuration form for the NN provider. It has a masked access key plus three check boxes for
 * searching people, searching companies and company status search, all bound to @BOY_23_QCP.
 * OpenForm hands the designed form to Initialize with an NnmUpdateStrategy, which loads that
 * provider's row. Pressing button "1" in OK mode saves the row through a new NnmUpdateStrategy.
 */
using QuickCreate.Control.NNM;
using QuickCreate.Model.Common;
using QuickCreate.LRF;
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
    public class NnmConfigurationForm : AbstractConfigurationForm {
        #region Settings

        public const string FormType = "BOY_QCPCF_NN";

        private struct EditTexts {
            public const string AccessKey = "BOY_E1";
        }
        private struct CheckBox {
            public const string SearchPrivate = "BOY_CB1";
            public const string SearchBusiness = "BOY_CB2";
            public const string CompanyStatusSearchEnabled = "BOY_CB3";
        }
        private struct StaticTexts {
            public const string AccessKey = "BOY_S1";
        }
        #endregion

        #region Constructor
        public NnmConfigurationForm(AddonData addonData)
            : base(addonData) {
        }
        #endregion

        #region Open and Design

        public static void OpenForm() {
           Initialize(DesignForm(), new NnmUpdateStrategy());
        }

        private static B1Form DesignForm() {
            // The layout is created only when GetFromXml returns null and is then saved with
            // SaveToXML, so later opens reuse it.
            var f = B1Form.GetFromXml(FormType);
            if (f == null) {
                f = new B1Form(Translation.NNConfiguration, FormType, BoFormBorderStyle.fbs_Fixed, width: 300, height: 200);
                f.DBDatasources.Add("@BOY_23_QCP");

                var sAccessKey = f.StaticTexts.Add(StaticTexts.AccessKey, Translation.AccessKey, width: 100);

                var eAccessKey = f.EditTexts.Add(EditTexts.AccessKey, Translation.AccessKey, "@BOY_23_QCP", "U_BOY_NNACCESSKEY", width: 150);
                eAccessKey.IsPassword = true;

                var cbSearchPrivate = f.CheckBoxes.Add(CheckBox.SearchPrivate, Translation.SearchPeople, "@BOY_23_QCP", "U_BOY_SEARCHPRIVATE", width: 110);
                var cbSearchBusiness = f.CheckBoxes.Add(CheckBox.SearchBusiness, Translation.SearchCompanies, "@BOY_23_QCP", "U_BOY_SEARCHBUSINESS", width: 110);
                // BrønnøysundConfigurationForm also binds U_BOY_COMPSTATSEARCH. Each form edits it
                // in its own provider row.
                var cbCompanyStatusSearch = f.CheckBoxes.Add(CheckBox.CompanyStatusSearchEnabled, Translation.CompanyStatusSearchEnabled, "@BOY_23_QCP", "U_BOY_COMPSTATSEARCH", width: 200);

                // The label is moved to (5, 5) before PlaceItems arranges it with the field. The
                // people and company check boxes then go 10 below the label and the field. The
                // status check box goes 5 below the people box.
                sAccessKey.Move(5, 5);
                f.PlaceItems(2, true, sAccessKey, eAccessKey);
                cbSearchPrivate.PlaceBelow(sAccessKey, 10);
                cbSearchBusiness.PlaceBelow(eAccessKey, 10);
                cbCompanyStatusSearch.PlaceBelow(cbSearchPrivate, 5);

                f.SaveToXML();
            }
            return f;
        }
        #endregion

        #region Overrides

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm) {
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx != FormType) return;
            // Button "1" is the standard OK/Update button. Other item events reach only the base
            // handler.
            if (pVal.IsItemPressed("1", mode: BoFormMode.fm_OK_MODE)) {
                new NnmUpdateStrategy().UpdateConfiguration(eventForm);
            }
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e) {
            base.ShowHelp(eventForm, e);
            e.TopicId = "QuickCreate";
        }
        #endregion
    }
}
