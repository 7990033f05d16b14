/*
 * Holds one settings record as a flat set of properties, each tagged with a B1Field name under the
 * B1Table name on the class: gateway credentials, per-document authorization switches, accounts,
 * automatic settlement options and housekeeping values. A few read-only members combine these
 * values into decisions, mostly keyed on the selected Gateway. They decide which folder to use,
 * whether a web page is used, whether any demo flag is on, whether a credit note refund applies
 * and whether a print integration applies. The long constructor assigns the properties
 * positionally, and CloneConfig copies an instance by calling that constructor, so the two
 * argument lists must stay in step.
 */
using SBO;

namespace alsaNia.Shared.Model
{
    [B1Table("@BOY_E0_CONFIG")]
    public class Config : IB1Object
    {
        /// <summary>
        /// Fixed 24-hour pattern with the largest unit first and every part zero-padded, so two
        /// strings formatted with it compare as text in the same order as the times they hold; a
        /// time of 2:05 p.m. renders its time part as 14:05:00.
        /// </summary>
        public const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss";

        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("Name")]
        public string Name { get; set; }

        [B1Field("U_SiteRef")]
        public string StSiteReference { get; set; }               // Secure Trading site reference

        [B1Field("U_User")]
        public string StUser { get; set; }                       // User name for Secure Trading access

        [B1Field("U_Password")]
        public string StPassword { get; set; }                      // User password for Secure Trading access

        [B1Field("U_SiteSecurity")]
        public string StSiteSecurity { get; set; }                 // Site security password for Secure Trading access

        /// <summary>
        /// StDemoMode does two jobs: it switches RamtoolFolderToUse to the Demo subfolder and it
        /// feeds IsGatewayInDemoMode. Both read it even when Gateway is not Gateways.SecureTrading.
        /// </summary>
        [B1Field("U_DemoMode")]
        public bool StDemoMode { get; set; }

        /// <summary>
        /// AuthorizeNetDemoMode and AuLiveTransactions are separate flags; nothing in this class
        /// ties one to the other, so both can be true at once.
        /// </summary>
        [B1Field("U_AuthDemoMode")]
        public bool AuthorizeNetDemoMode { get; set; }

        [B1Field("U_AuApiLogin")]
        public string AuApiLogin { get; set; }                     // API login for Authorize.Net access

        [B1Field("U_AuTransactionKey")]
        public string AuTransactionKey { get; set; }               // Transaction key for Authorize.Net access

        [B1Field("U_AuLiveTransactions")]
        public bool AuLiveTransactions { get; set; }

        /// <summary>
        /// Each of the five document kinds below has an on/off flag followed by an
        /// AuthorizationTypes choice; the type is stored whatever the flag says, and this class
        /// never checks one against the other.
        /// </summary>
        [B1Field("U_AutSalOrder")]
        public bool AuthorizeSalesOrder { get; set; }

        [B1Field("U_AutSalOrderType")]
        public AuthorizationTypes AuthorizeSalesOrderType { get; set; }

        [B1Field("U_AutSalDel")]
        public bool AuthorizeSalesDelivery { get; set; }

        [B1Field("U_AutSalDelType")]
        public AuthorizationTypes AuthorizeSalesDeliveryType { get; set; }

        [B1Field("U_AutSalDwnPayInv")]
        public bool AuthorizeSalesDownPaymentInvoice { get; set; }

        [B1Field("U_AutSalDwPayInvType")]
        public AuthorizationTypes AuthorizeSalesDownPaymentInvoiceType { get; set; }

        [B1Field("U_AutSalInv")]
        public bool AuthorizeSalesInvoice { get; set; }

        [B1Field("U_AutSalInvPopType")]
        public AuthorizationTypes AuthorizeSalesInvoiceType { get; set; }

        [B1Field("U_AutSalResInv")]
        public bool AuthorizeSalesReserveInvoice { get; set; }

        [B1Field("U_AutSalResInvType")]
        public AuthorizationTypes AuthorizeSalesReserveInvoiceType { get; set; }

        /// <summary>
        /// Markup type, value and currency are stored as given; the value is a decimal with no
        /// range check here, so zero or negative amounts pass through unchanged.
        /// </summary>
        [B1Field("U_AutMarkupType")]
        public MarkupType AuthorizationMarkupType { get; set; }

        [B1Field("U_AutMarkupValue")]
        public decimal AuthorizationMarkupValue { get; set; }

        [B1Field("U_AutMarkupCur")]
        public string AuthorizationMarkupCurrency { get; set; }

        [B1Field("U_AllowEditMarkup")]
        public bool AllowEditingOfMarkupAtAuthorization { get; set; }

        [B1Field("U_ControlSOApproval")]
        public bool ControlSalesOrderApproval { get; set; }

        /// <summary>
        /// Also the second gate in CanGatewayDoCteRefund: when this is false, that method returns
        /// false for every gateway.
        /// </summary>
        [B1Field("U_ProcessSalCre")]
        public bool ProcessSalesCreditNotesNotLinkedToASettlement { get; set; }

        /// <summary>
        /// Account codes are kept as plain strings with no format or existence check in this class.
        /// </summary>
        [B1Field("U_PaymentAccount")]
        public string PaymentAccount { get; set; }

        [B1Field("U_OUTPAYMENTACC")]
        public string OutgoingPaymentAccount { get; set; }

        [B1Field("U_FeeAccount")]
        public string FeeAccount { get; set; }

        [B1Field("U_DatabaseIdentifier")]
        public string DatabaseIdentifier { get; set; }

        [B1Field("U_IncommingPayOnSet")]
        public bool CreateIncomingPaymentsOnSettelment { get; set; }

        [B1Field("U_CREATEOUTPAYMENT")]
        public bool CreateOutgoingPaymentOnRefund { get; set; }

        /// <summary>
        /// Base folder as stored; callers that need the demo-aware path read RamtoolFolderToUse
        /// instead, which appends a Demo subfolder when StDemoMode is set.
        /// </summary>
        [B1Field("U_RamtoolFolder")]
        public string RamtoolFolder { get; set; }

        [B1Field("U_BlockDunning")]
        public bool BlockDunning { get; set; }

        /// <summary>
        /// UseWebPageIfEnabledAndSupported, CanGatewayDoCteRefund and
        /// UseB1PrintAndDeliveryIntegration all branch on this value, while IsGatewayInDemoMode
        /// ignores it.
        /// </summary>
        [B1Field("U_Gateway")]
        public Gateways Gateway { get; set; }

        [B1Field("U_ShowTabOnDocuments")]
        public bool ShowTabOnDocuments { get; set; }

        /// <summary>
        /// Consulted only by UseWebPageIfEnabledAndSupported, and there only for gateways other
        /// than Gateways.None and Gateways.Eway.
        /// </summary>
        [B1Field("U_UseCRFormInstead")]
        public bool UseCreditCardsFromInsteadOfWebpage { get; set; }

        /// <summary>
        /// With StDemoMode true and RamtoolFolder "Out", Path.Combine yields Out\Demo on Windows.
        /// With StDemoMode false the stored folder comes back as is, null included. Path.Combine
        /// throws ArgumentNullException when the folder is null and demo mode is on.
        /// </summary>
        public string RamtoolFolderToUse
        {
            get
            {
                if (StDemoMode) return System.IO.Path.Combine(this.RamtoolFolder, "Demo");
                else return this.RamtoolFolder;
            }
        }

        /// <summary>
        /// Gateways.None gives false and Gateways.Eway gives true, whatever the flag says. Any
        /// other gateway gives the inverse of UseCreditCardsFromInsteadOfWebpage, so a
        /// SecureTrading config with that flag false returns true.
        /// </summary>
        public bool UseWebPageIfEnabledAndSupported
        {
            get
            {
                if (this.Gateway == Gateways.None)
                    return false;
                else if (this.Gateway == Gateways.Eway)
                    return true;
                else
                    return !this.UseCreditCardsFromInsteadOfWebpage;
            }
        }

        /// <summary>
        /// Recipients are held as a single string with no parsing or validation here.
        /// </summary>
        [B1Field("U_SendMsgOnError")]
        public bool SendMessageOnError { get; set; }

        [B1Field("U_ErroMsgRecipients")]
        public string ErrorMessageRecipients { get; set; }

        /// <summary>
        /// Three independent automatic settlement switches, one per invoice kind; nothing in this
        /// class makes any of them depend on the others or on the authorization flags.
        /// </summary>
        [B1Field("U_AutoSetDPInvoice")]
        public bool AutomaticSettlementDownPaymentInvoice { get; set; }

        [B1Field("U_AutoSetInvoice")]
        public bool AutomaticSettlementInvoice { get; set; }

        [B1Field("U_AutoSetResInvoice")]
        public bool AutomaticSettlementReserveInvoice { get; set; }

        [B1Field("U_EVersion")]
        public EncryptionVersion EncryptionVersion { get; set; }

        /// <summary>
        /// LastUpdated and ServerComponentLastRunTime are plain strings rather than DateTime, so
        /// nothing is parsed or validated when they are assigned.
        /// </summary>
        [B1Field("U_LASTUPDATE")]
        public string LastUpdated { get; set; }

        [B1Field("U_SPVERSION")]
        public int StoredProcedureVersion { get; set; }

        /// <summary>
        /// Reauthorization day counts are kept separately for each gateway as ints, with no range
        /// check, so zero or negative values are stored as given.
        /// </summary>
        [B1Field("U_STREAUTHD")]
        public int SecureTradingReauthorizationDays { get; set; }

        [B1Field("U_AUREAUTHD")]
        public int AuthorizeNetReauthorizationDays { get; set; }
        
        [B1Field("U_SERVLASTRUN")]
        public string ServerComponentLastRunTime { get; set; }

        [B1Field("U_MIGRATED")]
        public bool Migrated { get; set; }

        [B1Field("U_USECVV")]
        public bool UseCvv { get; set; }

        [B1Field("U_DATALEVEL")]
        public DataLevels DataLevel { get; set; }

        /// <summary>
        /// CyberSource demo and live flags are independent, like the Authorize.Net pair; only the
        /// demo flag feeds IsGatewayInDemoMode.
        /// </summary>
        [B1Field("U_CYBERSOURCEDEMO")]
        public bool CyberSourceDemoMode { get; set; }

        [B1Field("U_CYBERSOURCELIVET")]
        public bool CyberSourceLiveTransactions { get; set; }

        [B1Field("U_CYBERSOURCEMERCH")]
        public string CyberSourceMerchantId { get; set; }

        [B1Field("U_CYBERSOURCECERT")]
        public string CyberSourceCertificate { get; set; }

        [B1Field("U_CYBERREAUTHDAYS")]
        public int CyberSourceReauthorizationDays { get; set; }

        [B1Field("U_CYBERREUSERNAME")]
        public string CyberSourceReportUsername { get; set; }

        [B1Field("U_CYBERREPASSWORD")]
        public string CyberSourceReportPassword { get; set; }

        [B1Field("U_AUTCURRENCY")]
        public AuthorizeNetCurrencies AuthorizeNetCurrency { get; set; }

        [B1Field("U_ASKEDFEEDB")]
        public bool AskedAboutFeedback { get; set; }

        [B1Field("U_SAVECCTOBP")]
        public bool SaveCreditCardToBusinessPartnerWhenImporting { get; set; }

        [B1Field("U_CYBERPROID")]
        public string CyberSourceProfileId { get; set; }

        [B1Field("U_CYBERACCK")]
        public string CyberSourceAccessKey { get; set; }

        [B1Field("U_CYBERSEK")]
        public string CyberSourceSecretKey { get; set; }

        [B1Field("U_EWAYLOGIN")]
        public string EwayApiLogin { get; set; }

        [B1Field("U_EWAYPASSWORD")]
        public string EwayApiPassword { get; set; }

        [B1Field("U_EWAYDEMOMODE")]
        public bool EwayDemoMode { get; set; }

        [B1Field("U_MONSTOREID")]
        public string MonerisStoreId { get; set; }

        [B1Field("U_MONAPIKEY")]
        public string MonerisApiKey { get; set; }

        [B1Field("U_MONHCTID")]
        public string MonerisHostedTokenId { get; set; }

        [B1Field("U_MONDEMOMODE")]
        public bool MonerisDemoMode { get; set; }

        /// <summary>
        /// ORs all five demo flags regardless of Gateway: a config with Gateway set to
        /// SecureTrading and StDemoMode false still reports true if EwayDemoMode is true.
        /// </summary>
        public bool IsGatewayInDemoMode()
        {
            return this.AuthorizeNetDemoMode || this.StDemoMode || this.CyberSourceDemoMode || this.EwayDemoMode || this.MonerisDemoMode;
        }

        [B1Field("U_EWCURRENCY")]
        public EwayCurrencies EwayCurrency { get; set; }

        [B1Field("U_EWAYREAUTHDAYS")]
        public int EwayReauthDays { get; set; }

        [B1Field("U_MONREAUTHDAYS")]
        public int MonerisReauthDays { get; set; }

        [B1Field("U_AUTCIMVAL")]
        public bool AuthorizeNetCimDoAuthValidationOnCreditCardAdd { get; set; }

        /// <summary>
        /// Stored as raw text; nothing in this class interprets the permission value.
        /// </summary>
        [B1Field("U_RIGHTCLICKRPER")]
        public string RightClickRefundPermission { get; set; }

        [B1Field("U_USEINTERBROWSER")]
        public bool UseInternalBrowser { get; set; }

        [B1Field("U_STACCDESC")]
        public string StAccountTypeDescription { get; set; }

        [B1Field("U_B1PDINT")]
        public bool B1PrintAndDeliveryIntegration { get; set; }

        /// <summary>
        /// Eway is ruled out first. Every other gateway, Gateways.None included, then follows
        /// ProcessSalesCreditNotesNotLinkedToASettlement, so Gateways.None with that flag true
        /// returns true.
        /// </summary>
        public bool CanGatewayDoCteRefund()
        {
            if (this.Gateway == Gateways.Eway)
                return false;
            else if (!this.ProcessSalesCreditNotesNotLinkedToASettlement)
                return false;

            return true;
        }

        /// <summary>
        /// True only when Gateway is SecureTrading and B1PrintAndDeliveryIntegration is set. For
        /// any other gateway the stored flag is ignored but not cleared, so switching back to
        /// SecureTrading brings the integration back.
        /// </summary>
        public bool UseB1PrintAndDeliveryIntegration
        {
            get
            {
                if (this.Gateway != Gateways.SecureTrading)
                    return false;

                return this.B1PrintAndDeliveryIntegration;
            }
        }

        #region Constructors

        /// <summary>
        /// Assigns each argument to its property in the listed order. Many neighbouring parameters
        /// are bools, so swapping two still compiles and silently crosses settings. CloneConfig
        /// passes its arguments in this same order.
        /// </summary>
        public Config(string code, string name, string stSiteReference, string stUser, string stPassword, string stSiteSecurity,
            bool stDemoMode, bool authorizeNetDemoMode, string auApiLogin, string auTransactionKey, bool auLiveTransactions,
            bool authorizeSalesOrder, AuthorizationTypes authorizeSalesOrderType, bool authorizeSalesDelivery,
            AuthorizationTypes authorizeSalesDeliveryType, bool authorizeSalesDownPaymentInvoice, AuthorizationTypes authorizeSalesDownPaymentInvoiceType,
            bool authorizeSalesInvoice, AuthorizationTypes authorizeSalesInvoiceType, bool authorizeSalesReserveInvoice,
            AuthorizationTypes authorizeSalesReserveInvoiceType, MarkupType authorizationMarkupType, decimal authorizationMarkupValue, string authorizationMarkupCurrency,
            bool allowEditingOfMarkupAtAuthorization, bool controlSalesOrderApproval, bool processSalesCreditNotesNotLinkedToASettlement,
            string paymentAccount, string outgoingPaymentAccount, string feeAccount, string databaseIdentifier, bool createIncomingPaymentsOnSettelment,
            bool createOutgoingPaymentOnRefund, string ramtoolFolder, bool blockDunning, Gateways gateway, bool showTabOnDocuments,
            bool useCreditCardsFromInsteadOfWebpage, bool sendMessageOnError, string errorMessageRecipients, bool automaticSettlementDownPaymentInvoice,
            bool automaticSettlementInvoice, bool automaticSettlementReserveInvoice, EncryptionVersion encryptionVersion, string lastUpdated,
            int storedProcedureVersion, int secureTradingReauthorizationDays, int authorizeNetReauthorizationDays, string serverComponentLastRunTime,
            bool migrated, bool useCvv, DataLevels dataLevel, bool cyberSourceDemoMode, bool cyberSourceLiveTransactions, string cyberSourceMerchantId,
            string cyberSourceCertificate, int cyberSourceReauthorizationDays, string cyberSourceReportUsername, string cyberSourceReportPassword,
            AuthorizeNetCurrencies authorizeNetCurrency, bool askedAboutFeedback, bool saveCreditCardToBusinessPartnerWhenImporting,
            string cyberSourceProfileId, string cyberSourceAccessKey, string cyberSourceSecretKey, string ewayApiLogin, string ewayApiPassword,
            bool ewayDemoMode, EwayCurrencies ewayCurrency, int ewayReauthDays, string monerisStoreId, string monerisApiKey, bool monerisDemoMode, int monerisReauthDays,
            bool authorizeNetCimDoAuthValidationOnCreditCardAdd, string rightClickRefundPermission, bool useInternalBrowser, string stAccountTypeDescription,
            bool b1PrintAndDeliveryIntegration)
        {
            this.Code = code;
            this.Name = name;
            this.StSiteReference = stSiteReference;
            this.StUser = stUser;
            this.StPassword = stPassword;
            this.StSiteSecurity = stSiteSecurity;
            this.StDemoMode = stDemoMode;
            this.AuthorizeNetDemoMode = authorizeNetDemoMode;
            this.AuApiLogin = auApiLogin;
            this.AuTransactionKey = auTransactionKey;
            this.AuLiveTransactions = auLiveTransactions;
            this.AuthorizeSalesOrder = authorizeSalesOrder;
            this.AuthorizeSalesOrderType = authorizeSalesOrderType;
            this.AuthorizeSalesDelivery = authorizeSalesDelivery;
            this.AuthorizeSalesDeliveryType = authorizeSalesDeliveryType;
            this.AuthorizeSalesDownPaymentInvoice = authorizeSalesDownPaymentInvoice;
            this.AuthorizeSalesDownPaymentInvoiceType = authorizeSalesDownPaymentInvoiceType;
            this.AuthorizeSalesInvoice = authorizeSalesInvoice;
            this.AuthorizeSalesInvoiceType = authorizeSalesInvoiceType;
            this.AuthorizeSalesReserveInvoice = authorizeSalesReserveInvoice;
            this.AuthorizeSalesReserveInvoiceType = authorizeSalesReserveInvoiceType;
            this.AuthorizationMarkupType = authorizationMarkupType;
            this.AuthorizationMarkupValue = authorizationMarkupValue;
            this.AuthorizationMarkupCurrency = authorizationMarkupCurrency;
            this.AllowEditingOfMarkupAtAuthorization = allowEditingOfMarkupAtAuthorization;
            this.ControlSalesOrderApproval = controlSalesOrderApproval;
            this.ProcessSalesCreditNotesNotLinkedToASettlement = processSalesCreditNotesNotLinkedToASettlement;
            this.PaymentAccount = paymentAccount;
            this.OutgoingPaymentAccount = outgoingPaymentAccount;
            this.FeeAccount = feeAccount;
            this.DatabaseIdentifier = databaseIdentifier;
            this.CreateIncomingPaymentsOnSettelment = createIncomingPaymentsOnSettelment;
            this.CreateOutgoingPaymentOnRefund = createOutgoingPaymentOnRefund;
            this.RamtoolFolder = ramtoolFolder;
            this.BlockDunning = blockDunning;
            this.Gateway = gateway;
            this.ShowTabOnDocuments = showTabOnDocuments;
            this.UseCreditCardsFromInsteadOfWebpage = useCreditCardsFromInsteadOfWebpage;
            this.SendMessageOnError = sendMessageOnError;
            this.ErrorMessageRecipients = errorMessageRecipients;
            this.AutomaticSettlementDownPaymentInvoice = automaticSettlementDownPaymentInvoice;
            this.AutomaticSettlementInvoice = automaticSettlementInvoice;
            this.AutomaticSettlementReserveInvoice = automaticSettlementReserveInvoice;
            this.EncryptionVersion = encryptionVersion;
            this.LastUpdated = lastUpdated;
            this.StoredProcedureVersion = storedProcedureVersion;
            this.SecureTradingReauthorizationDays = secureTradingReauthorizationDays;
            this.AuthorizeNetReauthorizationDays = authorizeNetReauthorizationDays;
            this.ServerComponentLastRunTime = serverComponentLastRunTime;
            this.Migrated = migrated;
            this.UseCvv = useCvv;
            this.DataLevel = dataLevel;
            this.CyberSourceDemoMode = cyberSourceDemoMode;
            this.CyberSourceLiveTransactions = cyberSourceLiveTransactions;
            this.CyberSourceMerchantId = cyberSourceMerchantId;
            this.CyberSourceCertificate = cyberSourceCertificate;
            this.CyberSourceReauthorizationDays = cyberSourceReauthorizationDays;
            this.CyberSourceReportUsername = cyberSourceReportUsername;
            this.CyberSourceReportPassword = cyberSourceReportPassword;
            this.AuthorizeNetCurrency = authorizeNetCurrency;
            this.AskedAboutFeedback = askedAboutFeedback;
            this.SaveCreditCardToBusinessPartnerWhenImporting = saveCreditCardToBusinessPartnerWhenImporting;
            this.CyberSourceProfileId = cyberSourceProfileId;
            this.CyberSourceAccessKey = cyberSourceAccessKey;
            this.CyberSourceSecretKey = cyberSourceSecretKey;
            this.EwayApiLogin = ewayApiLogin;
            this.EwayApiPassword = ewayApiPassword;
            this.EwayDemoMode = ewayDemoMode;
            this.EwayCurrency = ewayCurrency;
            this.EwayReauthDays = ewayReauthDays;
            this.MonerisStoreId = monerisStoreId;
            this.MonerisApiKey = monerisApiKey;
            this.MonerisDemoMode = monerisDemoMode;
            this.MonerisReauthDays = monerisReauthDays;
            this.AuthorizeNetCimDoAuthValidationOnCreditCardAdd = authorizeNetCimDoAuthValidationOnCreditCardAdd;
            this.RightClickRefundPermission = rightClickRefundPermission;
            this.UseInternalBrowser = useInternalBrowser;
            this.StAccountTypeDescription = stAccountTypeDescription;
            this.B1PrintAndDeliveryIntegration = b1PrintAndDeliveryIntegration;
        }

        /// <summary>
        /// Leaves every property at its type default: null strings, false flags, zero numbers and
        /// the zero value of each enum.
        /// </summary>
        public Config()
        {
        }

        /// <summary>
        /// Builds the copy only through the full constructor from this instance's current values,
        /// so a property carries over only if it appears in that constructor's parameter list. A
        /// property set only through its setter keeps its default on the copy.
        /// </summary>
        public Config CloneConfig()
        {
            return new Config(this.Code, this.Name, this.StSiteReference, this.StUser, this.StPassword,
                this.StSiteSecurity, this.StDemoMode, this.AuthorizeNetDemoMode, this.AuApiLogin, this.AuTransactionKey,
                this.AuLiveTransactions, this.AuthorizeSalesOrder, this.AuthorizeSalesOrderType, this.AuthorizeSalesDelivery,
                this.AuthorizeSalesDeliveryType, this.AuthorizeSalesDownPaymentInvoice, this.AuthorizeSalesDownPaymentInvoiceType, this.AuthorizeSalesInvoice,
                this.AuthorizeSalesInvoiceType, this.AuthorizeSalesReserveInvoice, this.AuthorizeSalesReserveInvoiceType,
                this.AuthorizationMarkupType, this.AuthorizationMarkupValue, this.AuthorizationMarkupCurrency, this.AllowEditingOfMarkupAtAuthorization,
                this.ControlSalesOrderApproval, this.ProcessSalesCreditNotesNotLinkedToASettlement, this.PaymentAccount, this.OutgoingPaymentAccount,
                this.FeeAccount, this.DatabaseIdentifier, this.CreateIncomingPaymentsOnSettelment, this.CreateOutgoingPaymentOnRefund,
                this.RamtoolFolder, this.BlockDunning, this.Gateway, this.ShowTabOnDocuments, this.UseCreditCardsFromInsteadOfWebpage,
                this.SendMessageOnError, this.ErrorMessageRecipients, this.AutomaticSettlementDownPaymentInvoice, this.AutomaticSettlementInvoice,
                this.AutomaticSettlementReserveInvoice, this.EncryptionVersion, this.LastUpdated, this.StoredProcedureVersion,
                this.SecureTradingReauthorizationDays, this.AuthorizeNetReauthorizationDays, this.ServerComponentLastRunTime, this.Migrated,
                this.UseCvv, this.DataLevel, this.CyberSourceDemoMode, this.CyberSourceLiveTransactions, this.CyberSourceMerchantId, this.CyberSourceCertificate,
                this.CyberSourceReauthorizationDays, this.CyberSourceReportUsername, this.CyberSourceReportPassword, this.AuthorizeNetCurrency, this.AskedAboutFeedback,
                this.SaveCreditCardToBusinessPartnerWhenImporting, this.CyberSourceProfileId, this.CyberSourceAccessKey, this.CyberSourceSecretKey,
                this.EwayApiLogin, this.EwayApiPassword, this.EwayDemoMode, this.EwayCurrency, this.EwayReauthDays, this.MonerisStoreId, this.MonerisApiKey,
                this.MonerisDemoMode, this.MonerisReauthDays,
                this.AuthorizeNetCimDoAuthValidationOnCreditCardAdd, this.RightClickRefundPermission, this.UseInternalBrowser, this.StAccountTypeDescription,
                this.B1PrintAndDeliveryIntegration);
        }

        #endregion
    }
}
