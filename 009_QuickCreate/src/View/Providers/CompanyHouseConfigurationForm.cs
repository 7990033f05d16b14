/*
 * Configuration form for the company-house provider. It has user name, password and transaction id
 * fields bound to @BOY_23_QCP, plus two hidden fields bound to the row's Code and Name columns.
 * OpenForm hands the designed form to Initialize with a CompanyHouseUpdateStrategy, which loads
 * that provider's row into the data source. Pressing button "1" while in OK mode saves through a
 * new CompanyHouseUpdateStrategy.
 */
using QuickCreate.Model.Common;
using QuickCreate.View.Providers;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Application = SAPbouiCOM.Application;
using QuickCreate.Model.CompanyHouse;
using SBO.DataAccess;

namespace QuickCreate.View.Providers {
    public class CompanyHouseConfigurationForm : AbstractConfigurationForm {
        public const string FormType = "BOY_23_CHCFORM";

        private struct EditTexts {
            public const string UserName = "BOY_E1";
            public const string Password = "BOY_E2";
            public const string TransactionId = "BOY_E3";
            public const string Name = "BOY_E4";
            public const string Code = "BOY_E5";
        }

        private struct Sizes {
            public const int Height = 150;
            public const int Width = 325;
        }

        private struct StaticTexts {
            public const string UserName = "BOY_S1";
            public const string Password = "BOY_S2";
            public const string TransactionId = "BOY_S3";
        }

        public CompanyHouseConfigurationForm(AddonData addonData)
            : base(addonData) {
        }

        public static void OpenForm() {
            Initialize(DesignForm(), new CompanyHouseUpdateStrategy());
        }

        public static B1Form DesignForm() {
            // The layout is built only when GetFromXml finds no saved design. SaveToXML then keeps
            // it for later opens.
            var f = B1Form.GetFromXml(FormType);
            if (f == null) {
                f = new B1Form("Company Houses Configuration", FormType, BoFormBorderStyle.fbs_Fixed, width: Sizes.Width, height: Sizes.Height);
                f.DBDatasources.Add("@BOY_23_QCP");

                var sUserName = f.StaticTexts.Add(StaticTexts.UserName, "User Name");
                var sPassword = f.StaticTexts.Add(StaticTexts.Password, "Password");
                var sTransactionId = f.StaticTexts.Add(StaticTexts.TransactionId, "Transaction Id");

                // GraydonConfigurationForm also uses U_BOY_KRAKUSERNAME and U_BOY_KRAKPASSWORD.
                // The values stay apart because each form loads its own provider row by Code.
                var eUserName = f.EditTexts.Add(EditTexts.UserName, "User Name", "@BOY_23_QCP", "U_BOY_KRAKUSERNAME", width: 200);
                var ePassword = f.EditTexts.Add(EditTexts.Password, "Password", "@BOY_23_QCP", "U_BOY_KRAKPASSWORD", width: 200);
                var eTransactionId = f.EditTexts.Add(EditTexts.TransactionId, "Transaction Id", "@BOY_23_QCP", "U_BOY_TRANSID", width: 200);
                var eName = f.EditTexts.Add(EditTexts.Name, "", "@BOY_23_QCP", "Code");
                var eCode = f.EditTexts.Add(EditTexts.Code, "", "@BOY_23_QCP", "Name");

                // The password is masked. The Code and Name fields are hidden but stay bound to
                // the data source.
                ePassword.IsPassword = true;
                eName.Visible = false;
                eCode.Visible = false;

                sUserName.Move(5, 5);
                // sUserName is moved to (5, 5) first, then PlaceItems arranges all six labels and
                // fields.
                f.PlaceItems(2, true, 2, 2, new B1Item[] { sUserName, eUserName, sPassword, ePassword, sTransactionId, eTransactionId });

                f.SaveToXML();
            }
            return f;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm) {
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx != FormType) return;
            // Button "1" is the standard OK/Update button. The save uses a fresh strategy
            // instance.
            if (pVal.IsItemPressed("1", mode: BoFormMode.fm_OK_MODE)) {
                new CompanyHouseUpdateStrategy().UpdateConfiguration(eventForm);
            }
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e) {
            base.ShowHelp(eventForm, e);
            e.TopicId = "QuickCreate";
        }
    }
}
