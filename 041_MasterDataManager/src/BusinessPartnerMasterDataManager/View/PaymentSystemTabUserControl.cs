/*
 * Builds the payment-system tab of a business-partner form and turns its state into a
 * BusinessPartnerPaymentSystem. Design adds four short-text datasources, plus a label and a bound
 * combo box for each, and arranges them. Fill loads the combo choices, Reset puts starting values
 * into the bound datasources, and GetOptions reads them back. Reset and GetOptions reach the same
 * values by different routes: Reset goes through each combo's SetDatasourceValue, while GetOptions
 * reads UserDatasources directly. Both rely on the bindings Design sets up.
 */
using MasterDataManager.BusinessPartnerMasterDataManager.Model;
using MasterDataManager.SharedMasterData.Model;
using SAPbouiCOM;
using static SBO.Businesslogic.ValidValuesHelper;
using SBO.UI;
using SBO.UI.FormItems;

namespace MasterDataManager.BusinessPartnerMasterDataManager.View
{
    /// <summary>
    /// Tab control that implements IOptionsTab for BusinessPartnerPaymentSystem, the type
    /// GetOptions builds.
    /// </summary>
    public class PaymentSystemTabUserControl : B1UserControl, IOptionsTab<BusinessPartnerPaymentSystem>
    {
        public PaymentSystemTabUserControl(B1Form form) : base(form)
        {
        }

        /// <summary>
        /// All four datasources are dt_SHORT_TEXT. Length is 30 for the two combos filled by
        /// PopulateComboBoxSpecialIgnoreYesNo and 15 for the two payment-method combos.
        /// </summary>
        public override void Design(B1UserControlPlacement placement)
        {
            Form.UserDatasources.Add(Userdatasource.OptionCollectionAuthorization,
                BoDataType.dt_SHORT_TEXT, 30);
            Form.UserDatasources.Add(Userdatasource.OptionDefaultPaymentMethodIn,
                BoDataType.dt_SHORT_TEXT, 15);
            Form.UserDatasources.Add(Userdatasource.OptionDefaultPaymentMethodOut,
                BoDataType.dt_SHORT_TEXT, 15);
            Form.UserDatasources.Add(Userdatasource.OptionSinglePayment,
                BoDataType.dt_SHORT_TEXT, 30);


            B1StaticText stOptionCollectionAuthorization = Form.StaticTexts.AddToPane(placement.Panelevel,
                StaticText.OptionCollectionAuthorization, LRF.Translation.CollectionAuthorization,
                220);
            B1StaticText stOptionDefaultPaymentMethodIn = Form.StaticTexts.AddToPane(placement.Panelevel,
                StaticText.OptionDefaultPaymentMethodIn, LRF.Translation.DefaultPaymentMethodIn,
                220);
            B1StaticText stOptionDefaultPaymentMethodOut = Form.StaticTexts.AddToPane(placement.Panelevel,
                StaticText.OptionDefaultPaymentMethodOut, LRF.Translation.DefaultPaymentMethodOut,
                220);
            B1StaticText stOptionSinglePayment = Form.StaticTexts.AddToPane(placement.Panelevel,
                StaticText.OptionSinglePayment, LRF.Translation.SinglePayment,
                220);

            B1ComboBox cbOptionCollectionAuthorization = Form.ComboBoxes.AddToPane(placement.Panelevel,
                Combobox.OptionCollectionAuthorization, true,
                Userdatasource.OptionCollectionAuthorization, 300);
            B1ComboBox cbOptionDefaultPaymentMethodIn = Form.ComboBoxes.AddToPane(placement.Panelevel,
                Combobox.OptionDefaultPaymentMethodIn, true,
                Userdatasource.OptionDefaultPaymentMethodIn, 300);
            B1ComboBox cbOptionDefaultPaymentMethodOut = Form.ComboBoxes.AddToPane(placement.Panelevel,
                Combobox.OptionDefaultPaymentMethodOut, true,
                Userdatasource.OptionDefaultPaymentMethodOut, 300);
            B1ComboBox cbOptionSinglePayment = Form.ComboBoxes.AddToPane(placement.Panelevel,
                Combobox.OptionSinglePayment, true,
                Userdatasource.OptionSinglePayment, 300);

            // The single-payment label gets a fixed position and is the first item passed to
            // PlaceItems, so single payment leads the tab even though its label and combo are
            // created last.
            stOptionSinglePayment.Move(380, 75);

            // Items go as label/combo pairs, top to bottom in display order.
            Form.PlaceItems(2, true, 15, 5,
                stOptionSinglePayment,
                cbOptionSinglePayment,
                stOptionCollectionAuthorization,
                cbOptionCollectionAuthorization,
                stOptionDefaultPaymentMethodIn,
                cbOptionDefaultPaymentMethodIn,
                stOptionDefaultPaymentMethodOut,
                cbOptionDefaultPaymentMethodOut
                );

            // The tab stops follow the same sequence as the layout, starting with single payment.
            Form.SetTabOrder(400, Combobox.OptionSinglePayment, Combobox.OptionCollectionAuthorization,
                Combobox.OptionDefaultPaymentMethodIn, Combobox.OptionDefaultPaymentMethodOut);
        }

        /// <summary>
        /// The two combos filled by PopulateComboBoxSpecialIgnoreYesNo start at -999, and the two
        /// payment-method combos start at "X". GetOptions later reads the first pair as integers
        /// and the second pair as strings.
        /// </summary>
        public void Reset()
        {
            Form.ComboBoxes[Combobox.OptionCollectionAuthorization].SetDatasourceValue(-999);
            Form.ComboBoxes[Combobox.OptionDefaultPaymentMethodIn].SetDatasourceValue("X");
            Form.ComboBoxes[Combobox.OptionDefaultPaymentMethodOut].SetDatasourceValue("X");
            Form.ComboBoxes[Combobox.OptionSinglePayment].SetDatasourceValue(-999);
        }

        /// <summary>
        /// The arguments go in this order: collection authorization, incoming method, outgoing
        /// method, single payment. This is not the on-screen order, which puts single payment
        /// first.
        /// </summary>
        public BusinessPartnerPaymentSystem GetOptions()
        {
            return
                new BusinessPartnerPaymentSystem(
                    Form.UserDatasources[Userdatasource.OptionCollectionAuthorization]
                        .ValueAsInteger,
                    Form.UserDatasources[Userdatasource.OptionDefaultPaymentMethodIn]
                        .ValueAsString,
                    Form.UserDatasources[Userdatasource.OptionDefaultPaymentMethodOut]
                        .ValueAsString,
                    Form.UserDatasources[Userdatasource.OptionSinglePayment]
                        .ValueAsInteger);
        }

        /// <summary>
        /// The payment-method combos take string-keyed entries from Common.PaymentMethodsIn and
        /// Common.PaymentMethodsOut. The other two combos are filled by
        /// PopulateComboBoxSpecialIgnoreYesNo.
        /// </summary>
        public void Fill()
        {
            this.Form.PopulateComboBoxSpecialIgnoreYesNo(Combobox.OptionSinglePayment);
            this.Form.PopulateComboBoxSpecialIgnoreYesNo(Combobox.OptionCollectionAuthorization);
            this.Form.PopulateComboBoxAsString(Combobox.OptionDefaultPaymentMethodIn,
                Common.PaymentMethodsIn, false);
            this.Form.PopulateComboBoxAsString(Combobox.OptionDefaultPaymentMethodOut,
                Common.PaymentMethodsOut, false);
        }

        /// <summary>
        /// Ids under which Design registers the combos and by which Reset and Fill look them up.
        /// </summary>
        private struct Combobox
        {
            public const string OptionSinglePayment = "BOY_73";
            public const string OptionCollectionAuthorization = "BOY_74";
            public const string OptionDefaultPaymentMethodIn = "BOY_75";
            public const string OptionDefaultPaymentMethodOut = "BOY_76";
        }

        private struct StaticText
        {
            public const string OptionSinglePayment = "BOY_44";
            public const string OptionCollectionAuthorization = "BOY_45";
            public const string OptionDefaultPaymentMethodIn = "BOY_47";
            public const string OptionDefaultPaymentMethodOut = "BOY_48";
        }

        /// <summary>
        /// Datasource ids; each one backs the combo of the same name and is read back by
        /// GetOptions.
        /// </summary>
        private struct Userdatasource
        {
            public const string OptionSinglePayment = "BOY_99";
            public const string OptionCollectionAuthorization = "BOY_100";
            public const string OptionDefaultPaymentMethodIn = "BOY_102";
            public const string OptionDefaultPaymentMethodOut = "BOY_103";
        }
    }
}
