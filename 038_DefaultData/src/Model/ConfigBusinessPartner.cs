/*
 * Holds the business partner defaults stored in the shared @BOY_DEFAULT_CONFIG row. Each mapped
 * property reads and writes one U_BOY_ user field. GetEmptyObject supplies the values for the
 * record that ConfigController creates when none exists. TerritoryDescription is the one property
 * without a field. It is filled at load time, so it is never written back.
 */
using SBO;

namespace DefaultData.Model {
    [B1Table("@BOY_DEFAULT_CONFIG")]
    public class ConfigBusinessPartner : IB1Object {
        [B1Field("U_BOY_FPT")]
        public string Type { get; internal set; }

        [B1Field("U_BOY_FPGC")]
        public int GroupCustomer { get; internal set; }

        [B1Field("U_BOY_FPSC")]
        public int GroupSupplier { get; internal set; }

        [B1Field("U_BOY_FPV")]
        public string Currency { get; internal set; }

        [B1Field("U_BOY_FPFA")]
        public int ShipmentType { get; internal set; }

        [B1Field("U_BOY_FPPR")]
        public string Project { get; internal set; }

        [B1Field("U_BOY_FPOM")]
        public string Territory { get; internal set; }

        /// <summary>
        /// No B1Field attribute: ConfigController sets it from the OTER descript column whenever
        /// Territory is not empty.
        /// </summary>
        public string TerritoryDescription { get; internal set; }

        [B1Field("U_BOY_FPRG")]
        public decimal InterestOnArrears { get; internal set; }

        [B1Field("U_BOY_FPPL")]
        public int PricelistCustomer { get; internal set; }

        [B1Field("U_BOY_FPPLS")]
        public int PricelistSupplier { get; internal set; }

        [B1Field("U_BOY_FPSR")]
        public decimal Discount { get; internal set; }

        [B1Field("U_BOY_FPKM")]
        public decimal CreditLimit { get; internal set; }

        [B1Field("U_BOY_FPFM")]
        public decimal CommitmentLevel { get; internal set; }

        [B1Field("U_BOY_FPHE")]
        public string Holidays { get; internal set; }

        [B1Field("U_BOY_FPBL")]
        public string BankCountry { get; internal set; }

        [B1Field("U_BOY_FPBB")]
        public string BankName { get; internal set; }

        [B1Field("U_BOY_FPBK")]
        public string BankAccount { get; internal set; }

        [B1Field("U_BOY_FPMT")]
        public string TaxTypeCustomer { get; internal set; }

        [B1Field("U_BOY_FPMG")]
        public string TaxGroupCustomer { get; internal set; }

        [B1Field("U_BOY_FPMTL")]
        public string TaxTypeSupplier { get; internal set; }

        [B1Field("U_BOY_FPMGL")]
        public string TaxGroupSupplier { get; internal set; }

        [B1Field("U_BOY_BPLANG")]
        public int LanguageCode { get; internal set; }

        [B1Field("U_BOY_BPACT")]
        public bool BpActivated { get; internal set; }

        /// <summary>
        /// A string of per-property flags. The default is 64 'N' characters. PropertiesForm
        /// receives it for display and sends back one Active value per grid row.
        /// </summary>
        [B1Field("U_BOY_BPPROP")]
        public string BpProperties { get; internal set; }

        #region Constructors

        public ConfigBusinessPartner() { }

        /// <summary>
        /// Assigns every property from its parameter in order. The parameter named activated sets
        /// BpActivated. The territoryDescription value is kept only in memory because its property
        /// is unmapped.
        /// </summary>
        public ConfigBusinessPartner(string type, int groupCustomer, int groupSupplier, string currency, int shipmentType,
            string project, string territory, string territoryDescription, decimal interestOnArrears,
            int pricelistCustomer, int pricelistSupplier, decimal discount, decimal creditLimit,
            decimal commitmentLevel, string holidays, string bankCountry, string bankName,
            string bankAccount, string taxTypeCustomer, string taxGroupCustomer, string taxTypeSupplier,
            string taxGroupSupplier, int languageCode, bool activated, string bpProperties) {

            this.Type = type;
            this.GroupCustomer = groupCustomer;
            this.GroupSupplier = groupSupplier;
            this.Currency = currency;
            this.ShipmentType = shipmentType;
            this.Project = project;
            this.Territory = territory;
            this.TerritoryDescription = territoryDescription;
            this.InterestOnArrears = interestOnArrears;
            this.PricelistCustomer = pricelistCustomer;
            this.PricelistSupplier = pricelistSupplier;
            this.Discount = discount;
            this.CreditLimit = creditLimit;
            this.CommitmentLevel = commitmentLevel;
            this.Holidays = holidays;
            this.BankCountry = bankCountry;
            this.BankName = bankName;
            this.BankAccount = bankAccount;
            this.TaxTypeCustomer = taxTypeCustomer;
            this.TaxGroupCustomer = taxGroupCustomer;
            this.TaxTypeSupplier = taxTypeSupplier;
            this.TaxGroupSupplier = taxGroupSupplier;
            this.LanguageCode = languageCode;
            this.BpActivated = activated;
            this.BpProperties = bpProperties;
        }

        #endregion

        #region Static members

        public static ConfigBusinessPartner GetEmptyObject() {
            // Defaults are Type "C" and zero for the groups, shipment type, pricelists, interest,
            // discount, credit limit and commitment level. Strings are empty, LanguageCode is -1,
            // BpActivated is false, and BpProperties is 64 'N' characters.
            return new ConfigBusinessPartner("C", 0, 0, string.Empty, 0, string.Empty, string.Empty, string.Empty,
                0.0M, 0, 0, 0.0M, 0.0M, 0.0M, string.Empty, string.Empty, string.Empty,
                string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                -1, false, "".PadLeft(64, 'N'));
        }

        #endregion
    }
}
