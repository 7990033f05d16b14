/*
 * Holds the toolbox's banking settings. They are one group of columns in the shared
 * @BOY_TOOLBOX_CONFIG row, which Config embeds as a sub-object. Incoming and outgoing payment
 * means are set up by parallel In/Out properties: a use flag, a default tab and a default account
 * each. Start-in-name and automatic transfer sum switches sit beside them. The class only stores
 * values, so which of them take effect is decided by the code that reads them.
 */
using SAPbouiCOM;
using SAPbobsCOM;
using SBO.Enviroment;
using SBO;


namespace Toolbox.Model
{
    [B1Table("@BOY_TOOLBOX_CONFIG")]
    public class ConfigBanking : IB1Object
    {
        [B1Field("U_BOY_BETM")]
        public bool UsePaymentMeansInConfig { get; internal set; }

        [B1Field("U_BOY_UBET")]
        public bool UsePaymentMeansOutConfig { get; internal set; }

        /// <summary>
        /// Unlike the outgoing tab, this one has a public setter, so it can be changed from outside
        /// the assembly.
        /// </summary>
        [B1Field("U_BOY_BTAB")]
        public string PaymentMeansInDefaultTab { get; set; }

        [B1Field("U_BOY_UTAB")]
        public string PaymentMeansOutDefaultTab { get; internal set; }

        /// <summary>
        /// Both default accounts have private setters, so the constructor is the one place in this
        /// class that sets them; the parameterless constructor leaves them null.
        /// </summary>
        [B1Field("U_BOY_BACT")]
        public string PaymentMeansInDefaultAccount { get; private set; }

        [B1Field("U_BOY_OACT")]
        public string PaymentMeansOutDefaultAccount { get; private set; }

        [B1Field("U_BOY_SINK")]
        public bool UseStartInName { get; internal set; }

        [B1Field("U_BOY_ATSI")]
        public bool UseAutomaticTransferSumIn { get; internal set; }

        [B1Field("U_BOY_ATSO")]
        public bool UseAutomaticTransferSumOut { get; internal set; }

        public ConfigBanking(bool usePaymentMeansInConfig, bool usePaymentMeansOutConfig, string paymentMeansInDefaultTab, string paymentMeansOutDefaultTab, string paymentMeansInDefaultAccount, string paymentMeansOutDefaultAccount, bool useStartInName, bool useAutomaticTransferSumIn, bool useAutomaticTransferSumOut)
        {
            UsePaymentMeansInConfig = usePaymentMeansInConfig;
            UsePaymentMeansOutConfig = usePaymentMeansOutConfig;
            PaymentMeansInDefaultTab = paymentMeansInDefaultTab;
            PaymentMeansOutDefaultTab = paymentMeansOutDefaultTab;
            PaymentMeansInDefaultAccount = paymentMeansInDefaultAccount;
            PaymentMeansOutDefaultAccount = paymentMeansOutDefaultAccount;
            UseStartInName = useStartInName;
            UseAutomaticTransferSumIn = useAutomaticTransferSumIn;
            UseAutomaticTransferSumOut = useAutomaticTransferSumOut;
        }

        public ConfigBanking()
        {
        }
    }
}
