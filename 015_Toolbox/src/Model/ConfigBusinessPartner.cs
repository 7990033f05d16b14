/*
 * Holds the business partner settings as one group of columns in the shared @BOY_TOOLBOX_CONFIG
 * row, embedded by Config as a sub-object. Most members are on/off switches. A few carry extra
 * data: type strings that go with the mandatory contact person, bill-to and ship-to switches,
 * three SQL texts, and an integer password length. The class only stores values, and nothing here
 * validates them or ties a switch to its companion value.
 */
using SAPbouiCOM;
using SAPbobsCOM;
using SBO.Enviroment;
using SBO;


namespace Toolbox.Model
{
    [B1Table("@BOY_TOOLBOX_CONFIG")]
    public class ConfigBusinessPartner : IB1Object
    {
        /// <summary>
        /// Each mandatory switch has a companion type string in its own column. The two are set
        /// independently, so a true switch can sit beside a null type.
        /// </summary>
        [B1Field("U_BOY_UMCP")]
        public bool UseMandatoryContactPerson { get; internal set; }

        [B1Field("U_BOY_UMBT")]
        public bool UseMandatoryBillTo { get; internal set; }

        [B1Field("U_BOY_MBTT")]
        public string MandatoryBillToType { get; internal set; }

        [B1Field("U_BOY_UMST")]
        public bool UseMandatoryShipTo { get; internal set; }

        [B1Field("U_BOY_MBST")]
        public string MandatoryShipToType { get; internal set; }

        /// <summary>
        /// The three SQL texts are kept as plain strings with public setters, and nothing in this
        /// class checks their content.
        /// </summary>
        [B1Field("U_BOY_SBPL")]
        public string LeadSql { get; set; }

        [B1Field("U_BOY_SBPC")]
        public string CustomerSql { get; set; }

        [B1Field("U_BOY_SBPS")]
        public string SupplierSql { get; set; }

        [B1Field("U_BOY_MCPT")]
        public string MandatoryContactPersonType { get; internal set; }

        [B1Field("U_BOY_ZIP")]
        public bool UseAutoZipCode { get; internal set; }

        [B1Field("U_BOY_WEB")]
        public bool UseOpenWebsite { get; internal set; }

        [B1Field("U_BOY_GTF")]
        public bool UseGoToNew { get; internal set; }

        [B1Field("U_BOY_GTFC")]
        public bool UseGoToNewCtrlTrigger { get; internal set; }

        [B1Field("U_BOY_AFP")]
        public bool UseAutoCodes { get; internal set; }

        [B1Field("U_BOY_PW")]
        public bool UsePasswordGenerator { get; internal set; }

        [B1Field("U_BOY_PWB")]
        public bool PasswordGeneratorButton { get; internal set; }

        [B1Field("U_BOY_WEBB")]
        public bool WebsiteButton { get; internal set; }

        /// <summary>
        /// Defaults to 0 with the parameterless constructor. No range is enforced here, so any int,
        /// negative ones included, is accepted.
        /// </summary>
        [B1Field("U_BOY_PWL")]
        public int PasswordGeneratorLenght { get; internal set; }

        [B1Field("U_BOY_BPFL")]
        public bool UseFlags { get; internal set; }

        [B1Field("U_BOY_AD")]
        public bool UseAddressCopySystem { get; internal set; }

        [B1Field("U_BOY_EMB")]
        public bool UseEmailButton { get; internal set; }

        [B1Field("U_BOY_UPT")]
        public bool UseUpdatePaymentTerm { get; internal set; }

        [B1Field("U_BOY_VFC")]
        public bool UseValidFederalTaxIdCheck { get; internal set; }

        /// <summary>
        /// UseStartInName, UseHideFromList and UseFlags reuse names found in the document and item
        /// settings. Each class binds them to a different column (here U_BOY_SINB, U_BOY_HIDB,
        /// U_BOY_BPFL), so each area is switched on its own.
        /// </summary>
        [B1Field("U_BOY_SINB")]
        public bool UseStartInName { get; internal set; }

        [B1Field("U_BOY_SOBP")]
        public bool UseShowOnlyCurrentUserBps { get; internal set; }

        [B1Field("U_BOY_HIDB")]
        public bool UseHideFromList { get; internal set; }

        [B1Field("U_BOY_BPSORE")]
        public bool ShowOpenRelatedEntries { get; internal set; }

        /// <summary>
        /// Takes 27 arguments, one per property, in an order unlike the declaration order above.
        /// Most are bool, so swapped arguments compile silently. The mandatory switches and their
        /// types come after useHideFromList, and the three SQL texts follow them.
        /// </summary>
        public ConfigBusinessPartner(bool useAutoZipCode, bool useOpenWebsite, bool useGoToNew, bool useGotonewCtrlTrigger, bool useAutoCodes, bool usePasswordGenerator, bool passwordGeneratorButton, bool showWebsiteButton, int passwordGeneratorLenght, bool useFlags, 
            bool useAddressCopySystem, bool useEmailButton, bool useUpdatePaymentTerm, bool useValidFederalTaxIdCheck, bool useStartInName, bool useShowOnlyCurrentUserBps, bool useHideFromList, bool useMandatoryContactPerson, string mandatoryContactPersonType, 
            bool useMandatorydBillTo, string mandatoryBillToType, bool useMandatorydShipTo, string mandatoryShipToType, string leadSql, string customerSql, string supplierSql, bool showOpenRelatedEntries)
        {
            UseAutoZipCode =useAutoZipCode;
            UseOpenWebsite = useOpenWebsite;
            UseGoToNew = useGoToNew;
            UseGoToNewCtrlTrigger = useGotonewCtrlTrigger;
            UseAutoCodes = useAutoCodes;
            UsePasswordGenerator = usePasswordGenerator;
            PasswordGeneratorButton = passwordGeneratorButton;
            WebsiteButton = showWebsiteButton;
            PasswordGeneratorLenght = passwordGeneratorLenght;
            UseFlags = useFlags;
            UseAddressCopySystem = useAddressCopySystem;
            UseEmailButton = useEmailButton;
            UseUpdatePaymentTerm = useUpdatePaymentTerm;
            UseValidFederalTaxIdCheck = useValidFederalTaxIdCheck;
            UseStartInName = useStartInName;
            UseShowOnlyCurrentUserBps = useShowOnlyCurrentUserBps;
            UseHideFromList = useHideFromList;
            UseMandatoryContactPerson = useMandatoryContactPerson;
            MandatoryContactPersonType = mandatoryContactPersonType;
            UseMandatoryBillTo = useMandatorydBillTo;
            MandatoryBillToType = mandatoryBillToType;
            UseMandatoryShipTo = useMandatorydShipTo;
            MandatoryShipToType = mandatoryShipToType;
            LeadSql = leadSql;
            CustomerSql = customerSql;
            SupplierSql = supplierSql;
            ShowOpenRelatedEntries = showOpenRelatedEntries;
        }

        /// <summary>
        /// Leaves every switch false, the password length 0 and every string null.
        /// </summary>
        public ConfigBusinessPartner()
        {
        }
    }
}
