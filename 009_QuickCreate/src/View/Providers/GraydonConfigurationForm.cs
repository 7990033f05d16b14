/*
 * Configuration form for the Graydon provider. It has a user name field and a masked password
 * field bound to @BOY_23_QCP, plus two hidden fields bound to the row's Code and Name columns.
 * OpenForm gives the designed form to Initialize with a GraydonUpdateStrategy, so that provider's
 * row is queried into the data source. Pressing button "1" in OK mode saves through a new
 * GraydonUpdateStrategy.
 */
using QuickCreate.Model.Common;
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
    public class GraydonConfigurationForm : AbstractConfigurationForm {
        #region Constructor
        public GraydonConfigurationForm(AddonData addonData)
            : base(addonData) {
        }
        #endregion

        private struct EditTexts {
            public const string Username = "BOY_E1";
            public const string Password = "BOY_E2";
            public const string Code = "BOY_E3";
            public const string Name = "BOY_E4";
        }

        private struct Sizes {
            public const int Height = 125;
            public const int Width = 325;
        }

	    private struct StaticTexts {
		    public const string Username = "BOY_S1";
		    public const string Password = "BOY_S2";
	    }
        #region Settings

        public const string FormType = "BOY_23_GRAYDON";
        public const string FTitle = "Graydon Configuration";
        #endregion

        #region Open and Design

        public static void OpenForm() {

            Initialize(DesignForm(), new GraydonUpdateStrategy());

        }

        private static B1Form DesignForm() {
            // The design is built only when no saved XML exists and is then stored with SaveToXML.
            // Unlike the other provider forms, the constructor here passes no border style.
            var b1Form = B1Form.GetFromXml(FormType);
            if (b1Form == null) {
                b1Form = new B1Form(FTitle, FormType,
                    width:Sizes.Width,height: Sizes.Height);
                b1Form.DBDatasources.Add("@BOY_23_QCP");
                var sUsername = b1Form.StaticTexts.Add(StaticTexts.Username, "Username");
                var sPassword = b1Form.StaticTexts.Add(StaticTexts.Password, "Password");

                // CompanyHouseConfigurationForm shares these columns. Each provider keeps its own
                // values in its own row, picked by Code.
                var eUsername = b1Form.EditTexts.Add(EditTexts.Username, "Username", "@BOY_23_QCP", "U_BOY_KRAKUSERNAME", width: 200);
                var ePassword = b1Form.EditTexts.Add(EditTexts.Password, "Password", "@BOY_23_QCP", "U_BOY_KRAKPASSWORD", width: 200);
                var eName = b1Form.EditTexts.Add(EditTexts.Name, "", "@BOY_23_QCP", "Code");
                var eCode = b1Form.EditTexts.Add(EditTexts.Code, "", "@BOY_23_QCP", "Name");


                eName.Visible = false;
                eCode.Visible = false;
                ePassword.IsPassword = true;


                sUsername.Move(5, 5);
                // sUsername is moved to (5, 5) first, then PlaceItems lays out the two labels and
                // their fields.
                b1Form.PlaceItems(2, false,2,2,sUsername, eUsername, sPassword, ePassword);
                b1Form.SaveToXML();
            }
            return b1Form;
        }
        #endregion

        #region Overrides

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm) {
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx != FormType) return;
            // Runs only for this form type, and only when button "1" is pressed in OK mode. Other
            // item events go only to the base handler.
            if (pVal.IsItemPressed("1", mode: BoFormMode.fm_OK_MODE)) {
                new GraydonUpdateStrategy().UpdateConfiguration(eventForm);
            }
        }
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e) {
            base.ShowHelp(eventForm, e);
            e.TopicId = "QuickCreate";
        }
        #endregion
    }
}
