using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace alsaNia.Shared
{
    /// <summary>
    /// Holds information about UDT
    /// </summary>
    public struct Tables
    {
        /// <summary>
        /// Holds information about UDT
        /// </summary>
        public struct BusinessPartnerCreditCards
        {
            /// <summary>
            /// SAP ID of the UDT
            /// </summary>
            [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
            public const string Uid = "BOY_E0_CREDITCAEX";

            /// <summary>
            /// Holds information about UDF on the L2
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Business Partner Code
                /// </summary>
                public const string CardCode = "CardCode";
                /// <summary>
                /// Transaction Reference from the Gateway
                /// </summary>
                public const string TransactionReference = "TransRef";
                /// <summary>
                /// Name of the card holder
                /// </summary>
                public const string Name = "Name";
                /// <summary>
                /// MONTH (Integer) / YEAR (Long)
                /// </summary>
                public const string Expiration = "Expiration";
                /// <summary>
                /// Type of object
                /// Visa, Mastercard, Maestro, Etc
                /// </summary>
                public const string CreditCardType = "CardType";
                /// <summary>
                /// Credit Card Number
                /// </summary>
                public const string CreditCardNumber = "CardNumber";
                /// <summary>
                /// Depends on what was configured for the selected company
                /// </summary>
                public const string Gateway = "Gateway";
                /// <summary>
                /// alsaNia encryption version
                /// </summary>
                public const string EncryptionVersion = "EVersion";
                /// <summary>
                /// The contact person associated with this
                /// </summary>
                public const string ContactPerson = "CONTACTPERSON";
                /// <summary>
                /// The maximum amount that can be authorized using this card
                /// </summary>
                public const string MaximumAmount = "MAXIMUMAMOUNT";
                /// <summary>
                /// The first name of the card holder. Is required for eWay
                /// </summary>
                public const string FirstName = "FIRSTNAME";
                /// <summary>
                /// The last name of the card holder. Is required for eWay
                /// </summary>
                public const string LastName = "LASTNAME";
                /// <summary>
                /// The premise of the address of the card holder. Is required for eWay
                /// </summary>
                public const string Premise = "PREMISE";
                /// <summary>
                /// The street of the address of the card holder. Is required for eWay
                /// </summary>
                public const string Street = "STREET";
                /// <summary>
                /// The street number of the address of the card holder. Is NOT required for eWay. But will slow down the processing of eWay. Is only used for eWay
                /// </summary>
                public const string StreetNumber = "STREETNUM";
                /// <summary>
                /// The city of the address of the card holder. Is required for eWay
                /// </summary>
                public const string City = "CITY";
                /// <summary>
                /// The state of the address of the card holder. Is required for eWay
                /// </summary>
                public const string State = "STATE";
                /// <summary>
                /// The county of the address of the card holder. Is required for eWay
                /// </summary>
                public const string County = "COUNTY";
                /// <summary>
                /// The zip code of the address of the card holder. Is required for eWay
                /// </summary>
                public const string ZipCode = "ZIPCODE";
                /// <summary>
                /// The country of the address of the card holder. Is required for eWay
                /// </summary>
                public const string Country = "COUNTRY";
                /// <summary>
                /// The email of the account holder, may be used to send the customer a receipt of the transaction
                /// </summary>
                public const string Email = "EMAIL";
                ///<summary>
                /// CVV Status of last transaction
                /// </summary>
                [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
                public const string CvvStatus = "CVV";
                ///<summary>
                /// AVS Status of last transaction
                /// </summary>
                [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
                public const string AvsStatus = "AVS";
            }
        }

        /// <summary>
        /// Holds information about UDT
        /// </summary>
        public struct BusinessPartnerExtended
        {
            /// <summary>
            /// SAP ID of the UDT
            /// </summary>
            [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Public facing API")]
            [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Widely used in products")]
            public const string Uid = "BOY_E0_BPEXT";

            /// <summary>
            /// Holds information about UDF on the L2
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Business Partner Code
                /// </summary>
                [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Widely used in products")]
                public const string CardCode = "CardCode";
                /// <summary>
                /// Customer Profile Identifier from Authorize.Net gateway
                /// </summary>
                [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Widely used in products")]
                public const string AuthorizeNetCustomerProfileIdentifier = "Identifier";
                /// <summary>
                /// Key of a credit card set as default on the Business Partner
                /// </summary>
                [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Widely used in products")]
                public const string DefaultCard = "DefaultCard";
            }
        }

        /// <summary>
        /// Holds information about UDT
        /// </summary>
        public struct BusinessPartnerMasterData
        {
            /// <summary>
            /// SAP ID of the UDT
            /// </summary>
            [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Public facing API")]
            [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Widely used in products")]
            public const string Uid = "OCRD";

            /// <summary>
            /// Holds information about UDF on the L2
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Whether the Business Partner uses a credit card as payment
                /// </summary>
                [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Widely used in products")]
                public const string UseCreditCardAsPayment = "BOY_E0_CCPAY";

                /// <summary>
                /// Indicates whether the customer is a one time credit card customer
                /// </summary>
                [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Widely used in products")]
                public const string OneTimeCustomer = "BOY_E0_OTCC";
            }
        }

        /// <summary>
        /// Holds information about UDT
        /// </summary>
        public struct Configuration
        {
            /// <summary>
            /// SAP ID of the UDT
            /// </summary>
            [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
            public const string Uid = "BOY_E0_CONFIG";

            /// <summary>
            /// Holds information about UDF on the L2
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Site Reference at Secure Trading
                /// </summary>
                public const string StSiteReference = "SiteRef";
                /// <summary>
                /// API User at Secure Trading
                /// </summary>
                public const string StUser = "User";
                /// <summary>
                /// Password fo API User
                /// </summary>
                public const string StPassword = "Password";

                /// <summary>
                /// Whether an new Sales order must be authorized on creation
                /// </summary>
                public const string AuthorizeSalesOrder = "AutSalOrder";
                /// <summary>
                /// Whether an new Sales order confirmation must be authorized on creation
                /// </summary>
                public const string AuthorizeSalesOrderType = "AutSalOrderType";
                /// <summary>
                /// Whether a new delivery must be authorized on creation
                /// </summary>
                public const string AuthorizeSalesDelivery = "AutSalDel";
                /// <summary>
                /// Whether a new delivery confirmation must be authorized on creation
                /// </summary>
                public const string AuthorizeSalesDeliveryType = "AutSalDelType";
                /// <summary>
                /// Whether a new down payment  invoice must be authorized on creation
                /// </summary>
                public const string AuthorizeSalesDownPaymentInvoice = "AutSalDwnPayInv";
                /// <summary>
                /// Whether a new down payment invoice confirmation must be authorized on creation
                /// </summary>
                public const string AuthorizeSalesDownPaymentInvoiceType = "AutSalDwPayInvType";
                /// <summary>
                /// Whether a new invoice must be authorized on creation
                /// </summary>
                public const string AuthorizeSalesInvoice = "AutSalInv";
                /// <summary>
                /// Whether a new invoice confirmation must be authorized on creation
                /// </summary>
                public const string AuthorizeSalesInvoiceType = "AutSalInvPopType";
                /// <summary>
                /// Whether a new reserve invoice must be authorized on creation
                /// </summary>
                public const string AuthorizeSalesReserveInvoice = "AutSalResInv";
                /// <summary>
                /// Whether a new reserve invoice confirmation must be authorized on creation
                /// </summary>
                public const string AuthorizeSalesReserveInvoiceType = "AutSalResInvType";

                /// <summary>
                /// How the markup is calculated
                /// P = Percentage
                /// F = Flat Rate
                /// </summary>
                public const string AuthorizationMarkupType = "AutMarkupType";
                /// <summary>
                /// The amount of the markup
                /// </summary>
                public const string AuthorizationMarkupValue = "AutMarkupValue";
                /// <summary>
                /// If the markup is a flat rate this is the currency
                /// </summary>
                public const string AuthorizationMarkupCurrency = "AutMarkupCur";
                /// <summary>
                /// Whether to allow editing of the markup at authorization
                /// </summary>
                public const string AllowEditingOfMarkupAtAuthorization = "AllowEditMarkup";

                /// <summary>
                /// Control Sales Order approval based on validity - RamTool2 ONLY
                /// </summary>
                public const string ControlSalesOrderApproval = "ControlSOApproval";

                /// <summary>
                /// If True the system will also do an incoming payment for the transaction if the sales credit note,
                /// is not attached to an invoice - RamTool2 ONLY
                /// </summary>
                public const string ProcessSalesCreditNotesNotLinkedToAnInvoice = "ProcessSalCre";

                /// <summary>
                /// Password to retrieve databases on client side
                /// </summary>
                public const string StSiteSecurity = "SiteSecurity";

                /// <summary>
                /// The account where the money is received in SAP based on the Business Partners Group
                /// </summary>
                public const string PaymentAccount = "PaymentAccount";
                /// <summary>
                /// The account where the commission that Gateways Charges
                /// </summary>
                public const string FeeAccount = "FeeAccount";

                /// <summary>
                /// The key used to identify this company, and its databases (dev, demo, live)
                /// </summary>
                public const string DatabaseIdentifier = "DatabaseIdentifier";
                /// <summary>
                /// Whether transactions are in live or demo mode for Secure Trading
                /// </summary>
                public const string StDemoMode = "DemoMode";

                /// <summary>
                /// Whether transactions are in live or demo mode for Authorize.Net CIM
                /// </summary>
                public const string AuthorizeNetDemoMode = "AuthDemoMode";
                /// <summary>
                /// Login ID that can be acquired from the Authorize.Net Settings
                /// </summary>
                public const string AuApiLogin = "AuApiLogin";
                /// <summary>
                /// Transaction Key that can be acquired from the Authorize.Net Settings
                /// </summary>
                public const string AuTransactionKey = "AuTransactionKey";
                /// <summary>
                /// Whether transactions are in live or demo mode for Authorize.Net CIM
                /// </summary>
                public const string AuLiveTransactions = "AuLiveTransactions";

                /// <summary>
                /// Whether to create an incoming payment when a Sales Document has received an settlement notice through Authorize.Net
                /// </summary>
                public const string CreateIncomingPaymentsOnSettelment = "IncommingPayOnSet";

                /// <summary>
                /// Holds the folder of Ramtool emails form 1.0
                /// </summary>
                public const string RamtoolFolder = "RamtoolFolder";

                /// <summary>
                /// Holds whether to block removal suggestion of via dunning wizard
                /// </summary>
                public const string BlockDunning = "BlockDunning";

                /// <summary>
                /// Holds which Gateway to use
                /// </summary>
                public const string Gateway = "Gateway";

                /// <summary>
                /// Indications whether to show the alsaNia tab in Sales A/R documents and Sales Order,
                /// if not all operations that can be performed manually via this tab, must be done using
                /// the Sales A/R Document menu
                /// </summary>
                public const string ShowTabOnDocuments = "ShowTabOnDocuments";
                /// <summary>
                /// Indications whether to use the Credit Card controls in native SAP instead of the web page in the alsaNia Tab
                /// </summary>
                public const string UseCreditCardsFromInsteadOfWebpage = "UseCRFormInstead";

                /// <summary>
                /// Whether to send an email message in case of an error
                /// </summary>
                public const string SendMessageOnError = "SendMsgOnError";

                /// <summary>
                /// Recipients of error messages, separated by commas
                /// </summary>
                public const string ErrorMessageRecipients = "ErroMsgRecipients";

                /// <summary>
                /// Whether to automatically settle the downpayment invoice in case of Full Authorize in One Step
                /// </summary>
                public const string AutomaticSettlementDownPaymentInvoice = "AutoSetDPInvoice";
                /// <summary>
                /// Whether to automatically settle the invoice in case of Full / FAOS
                /// </summary>
                public const string AutomaticSettlementInvoice = "AutoSetInvoice";
                /// <summary>
                /// Whether to automatically settle the invoice in case of  Full Authorize in One Step
                /// </summary>
                public const string AutomaticSettlementReserveInvoice = "AutoSetResInvoice";

                /// <summary>
                /// The encryption version used
                /// </summary>
                public const string EncryptionVersion = "EVersion";

                /// <summary>
                /// The last update
                /// </summary>
                public const string LastUpdated = "LASTUPDATE";

                /// <summary>
                /// The stored procedure version
                /// </summary>
                public const string StoredProcedureVersion = "SPVERSION";

                /// <summary>
                /// The amount of day to check for reauth for Secure Trading
                /// </summary>
                public const string StReauthDays = "STREAUTHD";

                /// <summary>
                /// The amount of day to check for reauth for Authorize.Net
                /// </summary>
                public const string AuReauthDays = "AUREAUTHD";

                /// <summary>
                /// Indicates the last run of the Server Component
                /// </summary>
                public const string ServerComponentLastRunTime = "SERVLASTRUN";

                /// <summary>
                /// Indicates whether the credit cards has been migrated to the version 2 structure
                /// </summary>
                public const string CreditCardsMigration = "MIGRATED";

                /// <summary>
                /// Whether to use CVV for this company
                /// </summary>
                public const string UseCvv = "USECVV";

                /// <summary>
                /// The level of detail stored in SAP to secure the credit cards
                /// </summary>
                public const string CreditCardDataLevel = "DATALEVEL";

                #region CyberSource
                /// <summary>
                /// Certficate to use for CyberSource
                /// </summary>
                public const string CyberSourceCertificate = "CYBERSOURCECERT";

                /// <summary>
                /// Merchant ID of CyberSource
                /// </summary>
                public const string CyberSourceMerchantId = "CYBERSOURCEMERCH";

                /// <summary>
                /// Whether to user demo mode
                /// </summary>
                public const string CyberSourceDemoMode = "CYBERSOURCEDEMO";

                /// <summary>
                /// Whether transactions are live for CyberSource
                /// </summary>
                public const string CyberSourceLiveTransactions = "CYBERSOURCELIVET";

                /// <summary>
                /// Amounts of days between re-authorization checks
                /// </summary>
                public const string CyberSourceReauthDays = "CYBERREAUTHDAYS";

                /// <summary>
                /// Username to retrieve reports from CyberSource
                /// </summary>
                public const string CyberSourceReportUsername = "CYBERREUSERNAME";

                /// <summary>
                /// Password to retrieve reports from CyberSource
                /// </summary>
                public const string CyberSourceReportPassword = "CYBERREPASSWORD";
                #endregion

                #region eWay
                /// <summary>
                /// The API Login on eWay
                /// </summary>
                public const string EwApiLogin = "EWAYLOGIN";
                /// <summary>
                /// The API Password on eWay
                /// </summary>
                public const string EwApiPassword = "EWAYPASSWORD";
                /// <summary>
                /// The DemoMode on eWay
                /// </summary>
                public const string EwayDemoMode = "EWAYDEMOMODE";
                #endregion

                #region Moneris
                /// <summary>
                /// The integer value associated with the account
                /// </summary>
                public const string MonerisStoreId = "MONSTOREID";
                /// <summary>
                /// The unique alphanumeric string associated with the account
                /// </summary>
                public const string MonerisApiKey = "MONAPIKEY";
                /// <summary>
                /// The integer value associated with the hosted tokenization profile
                /// </summary>
                public const string MonerisHostedTokenProfileId = "MONHCTID";
                /// <summary>
                /// The unique alphanumeric string associated with the HTPOST interface
                /// </summary>
                public const string MonerisResKey = "MONRESKEY";
                /// <summary>
                /// Whether the demomode is active on Moneris
                /// </summary>
                public const string MonerisDemoMode = "MONDEMOMODE";
                /// <summary>
                /// The amount of day to check for reauth at Moneris
                /// </summary>
                public const string MonerisReauthDays = "MONREAUTHDAYS";
                #endregion

                /// <summary>
                /// Three Character currency supported by Authorize.NET
                /// </summary>
                public const string AuthorizeNetCurrency = "AUTCURRENCY";

                /// <summary>
                /// Three Character currency supported by eWay
                /// </summary>
                public const string EwayCurrency = "EWCURRENCY";

                /// <summary>
                /// Amounts of days between re-authorization checks
                /// </summary>
                public const string EwayReauthDays = "EWAYREAUTHDAYS";

                /// <summary>
                /// Whether the user is asked about providing feedback
                /// </summary>
                public const string AskedAboutFeedback = "ASKEDFEEDB";

                /// <summary>
                /// The G/L Account to use when there is made a refund with the specified option
                /// </summary>
                public const string OutgoingPaymentAccount = "OUTPAYMENTACC";

                /// <summary>
                /// What action to perform when a refund is created, where the available options are
                /// 1) Create JE (always create Journal Entry)
                /// 2) Create OP with G/L ACC (always create Outgoing Payment, and choose G/L Account instead of cash account makes it type of Journal Entry in nature)
                /// 3) Ask User (let the user choose each time which is the best used on the spot)
                /// </summary>
                public const string CreateOutgoingPaymentOnRefund = "CREATEOUTPAYMENT";

                /// <summary>
                /// Whether to save new credit cards added via class R7 to Business Partner when importing payments from the Payment Wizard. (This is settable by the Finance users instead because the R7 is used in multiple departments per department only the temporary datatable is saved)
                /// </summary>
                public const string SaveCreditCardToBusinessPartnerWhenImporting = "SAVECCTOBP";

                /// <summary>
                /// The ID used to identify the Profile.
                /// </summary>
                public const string CyberSourceProfileId = "CYBERPROID";

                /// <summary>
                /// Access key of the user of the Security Key
                /// </summary>
                public const string CyberSourceAccessKey = "CYBERACCK";

                /// <summary>
                /// The Security Key withouth dashes
                /// </summary>
                public const string CyberSourceSecretKey = "CYBERSEK";

                /// <summary>
                /// Whether to show the Payment Form after a Credit Card has been added for a Sales Order
                /// </summary>
                public const string AuthorizeNetCimDoAuthValidationOnCreditCardAdd = "AUTCIMVAL";

                /// <summary>
                /// Whether the Refund option is availabel by rightclicking on a payment in the reconciliation wizard
                /// </summary>
                public const string RightClickRefundPermission = "RIGHTCLICKRPER";

                /// <summary>
                /// Whether to open the Credit Card form in Chrome instead of Internet Explorer. Internet Explorer
                /// is needed in order to work i UAC enabled environments
                /// </summary>
                public const string UseInternalBrowser = "USEINTERBROWSER";

                /// <summary>
                /// alsaNia 4
                /// Use account description instead of account number as identifier
                /// </summary>
                public const string StAccountTypeDescription = "STACCDESC";

                /// <summary>
                /// alsaNia 4
                /// Only available in Enterprise version installed
                /// </summary>
                public const string B1PrintAndDeliveryIntegration = "B1PDINT";
            }
        }

        /// <summary>
        /// Holds information about UDT
        /// </summary>
        public struct CreditCardMapping
        {
            /// <summary>
            /// SAP ID of the UDT
            /// </summary>
            [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
            public const string Uid = "BOY_E0_CC_MAPPING";

            /// <summary>
            /// Holds information about UDF on the L2
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// The internal key as generated by SAP
                /// </summary>
                public const string InternalKey = "InternalKey";
                /// <summary>
                /// The SAP Name or SAP key of the Credit Card
                /// </summary>
                public const string SapKey = "SapKey";
                /// <summary>
                /// The gateway provider of this mapping
                /// </summary>
                public const string Gateway = "Gateway";
            }
        }

        /// <summary>
        /// Holds information about UDT
        /// </summary>
        public struct DeletedCreditCards
        {
            /// <summary>
            /// SAP ID of the UDT
            /// </summary>
            [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
            public const string Uid = "BOY_E0_DEL_CRE_CAR";

            /// <summary>
            /// Holds information about UDF on the L2
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Transaction Reference from the Gateway
                /// </summary>
                public const string TransactionReference = "TransRef";
            }
        }

        /// <summary>
        /// Holds information about UDT
        /// </summary>
        public struct DocumentStatus
        {
            /// <summary>
            /// SAP ID of the UDT
            /// </summary>
            [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
            public const string Uid = "BOY_E0_DOC_STATUS";

            /// <summary>
            /// Holds information about UDF on the L2
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Document Entry of the Document being tracked
                /// </summary>
                public const string DocEntry = "DocEntry";
                /// <summary>
                /// Object Type of the Document being tracked
                /// </summary>
                public const string ObjectType = "ObjectType";

                /// <summary>
                /// The status of the montioring for that document
                /// 
                /// Time = Elapsed Seconds
                /// Object Type
                /// Document Entry
                /// Callback Type
                /// Time of Expiry
                /// Arguments to pass if any (optional)
                /// Status
                /// Will Resend Re Authorization Notice
                /// Unable To Verify And Gateway Error
                /// Gateway Error Count
                /// Time to expiry (optional)
                /// </summary>
                public const string Status = "Status";
                /// <summary>
                /// The timestamp for when the security check expires
                /// </summary>
                public const string Timestamp = "Timestamp";
            }
        }

        /// <summary>
        /// Holds information about UDT
        /// </summary>
        public struct Documents
        {
            /// <summary>
            /// SAP ID of the UDT
            /// </summary>
            [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
            public const string Uid = "ORDR";

            /// <summary>
            /// Holds information about UDF on the L2
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Overrides the Credit Card on associated with the Business Partner
                /// </summary>
                public const string UseCreditCardAsPayment = "BOY_E0_CCPAYEX";
                /// <summary>
                /// The authorization action to take when a document is created
                /// </summary>
                public const string AuthorizationAction = "BOY_E0_AUTHACTION";
                /// <summary>
                /// Whether the document uses a one time credit card
                /// </summary>
                public const string OneTimeCreditCard = "BOY_E0_ONETIMCC";
            }
        }

        /// <summary>
        /// Holds information about UDT
        /// </summary>
        public struct GatewayInteraction
        {
            /// <summary>
            /// SAP ID of the UDT
            /// </summary>
            [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
            public const string Uid = "BOY_E0_AUTH_DATAST";

            /// <summary>
            /// Holds information about UDF on the L2
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Document Entry this transaction is related to
                /// </summary>
                public const string DocEntry = "DocEntry";
                /// <summary>
                /// Object Type this transaction is related to
                /// </summary>
                public const string ObjectType = "ObjectType";
                /// <summary>
                /// The Gateway that we are using, defines whether to use alsaNia Integration or Authorize.NET Integration
                /// </summary>
                public const string Gateway = "Gateway";

                /// <summary>
                /// The Credit Card Transaction Reference from the Gateway
                /// </summary>
                public const string CreditCardTransactionReference = "CreditCardId";
                /// <summary>
                /// The Authorization Code of Transaction from the Gateway
                /// </summary>
                public const string TransactionAuthCode = "AuthCode";
                /// <summary>
                /// The timestamp of the transaction
                /// </summary>
                public const string Timestamp = "TimeStamp";
                /// <summary>
                /// Whether the transaction was made live
                /// </summary>
                public const string Live = "LiveEx";
                /// <summary>
                /// The Transaction Reference from the Gateway
                /// </summary>
                public const string TransactionReference = "TransRef";
                /// <summary>
                /// The currency of the transaction
                /// </summary>
                public const string Currency = "Currency";
                /// <summary>
                /// The amount of the total authorization
                /// Free Text Field of 30 characters max on DB
                /// </summary>
                public const string AuthorizedAmount = "Amount";
                /// <summary>
                /// Authorized Markup Amount
                /// </summary>
                public const string AuthorizedMarkupAmount = "MarkupAmount";
                /// <summary>
                /// The reponse code of the gateway
                /// </summary>
                public const string ReponseCode = "ReponseCode";
                /// <summary>
                /// The message recived from the gateway
                /// </summary>
                public const string ResponseMessage = "ResponseMessage";
                /// <summary>
                /// The reason for the reponse the user recieved
                /// </summary>
                public const string ResponseReasonCode = "ResponseReason";
                /// <summary>
                /// Core Banking Reference to previous (parent) transaction
                /// </summary>
                public const string ParentTransactionReference = "ParentTransRef";
                ///<summary>
                /// In the Secure Trading. If incorrect transaction request details have been submitted,
                /// this person can correct the request via the platform or your batch-upload system.
                /// This person can also overwrite account funds beyond your payment page limits.
                /// If you wish to receive information about a pending transaction reference,
                /// you must send the example request.
                /// When you do this, the card transaction is referred to as a “resend request”.
                /// This type of transaction reference is needed for keeping record of any funds that are overwritten.
                /// The resend transactionreference is stored when IsResend belongs to truth.
                ///</summary>
                public const string AuthorizeTransactionReference = "AUTHTRANSREF";
                /// <summary>
                /// The reference we generated before authorization was made wihout connecting back to SAP
                /// </summary>
                [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Accessed from Stored Procedure")]
                public const string OwnTransactionReferenceForAuth = "OwnTransRef";
                /// <summary>
                /// Settlement Due Date format: YYYY-MM-DD
                /// </summary>
                [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Accessed from Stored Procedure")]
                public const string SettleDueDate = "SettleDueDate";
                /// <summary>
                /// Settlement Status
                /// </summary>
                public const string SettleStatus = "SettleStatus";

                /// <summary>
                /// Type of Credit Card such as Visa, Mastercard, Maestro
                /// As Authorize.Net only supportes, Visa, Master, Amex, Diners, JCB, it is of
                /// utmostness importance that this is the same as used previously
                /// otherwise transaction will go through Amex transaction key instead of Visa, etc.
                /// </summary>
                public const string CardType = "CardType";
                /// <summary>
                /// Plain Credit Card Number (Only used in On the spot authorization)
                /// </summary>
                public const string CardNumber = "CardNumber";
                /// <summary>
                /// Amount that actuelly was settled
                /// </summary>
                public const string SettledAmount = "SettledAmount";

                /// <summary>
                /// Authorization Date for the Payment
                /// </summary>
                public const string AuthorizationDate = "Date";
                /// <summary>
                /// Whether the Credit Card on this Transaction is a one time credit card
                /// </summary>
                public const string OneTimeCreditCard = "OnTimeCC";
                /// <summary>
                /// The encryption version used for the credit card
                /// </summary>
                [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Accessed from Stored Procedure")]
                public const string EncryptionVersion = "EVersion";

                /// <summary>
                /// AVS Check Error of last transaction
                /// </summary>
                [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
                public const string AVSCheckError = "AVSERROR";
                /// <summary>
                /// AVS Check Code Of last transaction
                /// </summary>
                [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
                public const string AVSCheckCode = "AVSCODE";
                /// <summary>
                /// AVS Check Message of last transaction
                /// </summary>
                [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
                public const string AVSCheckMessage = "AVSEMSG";
                /// <summary>
                /// AVS Check Error of last transaction
                /// </summary>
                [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
                public const string CAVVCheckError = "CAVVERROR";
                /// <summary>
                /// AVS Check Code Of last transaction
                /// </summary>
                [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
                public const string CAVVCheckCode = "CAVVCODE";
                /// <summary>
                /// AVS Check Message of last transaction
                /// </summary>
                [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
                public const string CAVVCheckMessage = "CAVVEMSG";
                /// <summary>
                /// CCV Check Error of last transaction
                /// </summary>
                [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
                public const string CCVCheckError = "CCVERROR";
                /// <summary>
                /// CCV Check Code Of last transaction
                /// </summary>
                [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
                public const string CCVCheckCode = "CCVCODE";
                /// <summary>
                /// CCV Check Message of last transaction
                /// </summary>
                [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
                public const string CCVCheckMessage = "CCVMSG";

                /// <summary>
                /// The amount refunded
                /// </summary>
                public const string RefundedAmount = "REFUNDEDAMOUNT";
                /// <summary>
                /// The Reference for which step generated the reference.
                /// null = Authorization
                /// 1 = Refund
                /// 2 = Settlement
                /// </summary>
                public const string GeneratedOrderReference = "GENORDERREF";
                /// <summary>
                /// The date the document was refunded
                /// </summary>
                public const string RefundedDate = "REFUNDEDATE";
            }
        }

        /// <summary>
        /// Holds information about UDT
        /// </summary>
        public struct InternalMessageQueue
        {
            /// <summary>
            /// SAP ID of the UDT
            /// </summary>
            [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
            public const string Uid = "BOY_E0_IMQ";

            /// <summary>
            /// Holds information about UDF on the L2
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Type of the message
                /// Email, etc
                /// </summary>
                public const string MessageType = "MESSAGETYPE";
                /// <summary>
                /// The subject of the message
                /// </summary>
                public const string Subject = "SUBJECT";
                /// <summary>
                /// The body of the message
                /// </summary>
                public const string Body = "BODY";
                /// <summary>
                /// The unique identifier of the object this message holds the data for
                /// </summary>
                public const string Identifier = "IDENTIFIER";
                /// <summary>
                /// The object type of the record this message holds the data for
                /// </summary>
                public const string ObjectType = "OBJECTTYPE";
                /// <summary>
                /// The recipiants of the message
                /// </summary>
                [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "UDF")]
                public const string Recipiants = "RECIPIANTS";
            }
        }

        /// <summary>
        /// Holds information about UDT
        /// </summary>
        public struct InternalMessageRecipiants
        {
            /// <summary>
            /// SAP ID of the UDT
            /// </summary>
            [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
            public const string Uid = "BOY_E0_IMR";

            /// <summary>
            /// Holds information about UDF on the L2
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// The unique identifier of the object this message holds the data for
                /// </summary>
                public const string Identifier = "IDENTIFIER";
                /// <summary>
                /// The object type of the record this message holds the data for
                /// </summary>
                public const string ObjectType = "OBJECTTYPE";
                /// <summary>
                /// The recipiants of the message
                /// </summary>
                [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "UDF")]
                public const string Recipiants = "RECIPIANTS";
            }
        }

        /// <summary>
        /// Holds information about UDT
        /// </summary>
        public struct LogAction
        {
            /// <summary>
            /// SAP ID of the UDT
            /// </summary>
            [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
            public const string Uid = "BOY_E0_LOG";

            /// <summary>
            /// Holds information about UDF on the L2
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Card Code of the Business Partner related to this event / callback
                /// </summary>
                public const string CardCode = "CardCode";
                /// <summary>
                /// User Code of the Business Partner related to this event / callback
                /// </summary>
                public const string UserCode = "UserCode";
                /// <summary>
                /// Action Type
                /// </summary>
                public const string ActionType = "ActionType";
                /// <summary>
                /// Document Entry of the Document being tracked
                /// </summary>
                public const string DocEntry = "DocEntry";
                /// <summary>
                /// Object Type of the Document being tracked
                /// </summary>
                public const string ObjectType = "ObjectType";
                /// <summary>
                /// The Gateway that we are using, defines whether to use alsaNia Integration or Authorize.NET Integration
                /// </summary>
                public const string Gateway = "Gateway";

                /// <summary>
                /// The Customer Profile Transaction Reference from 
                /// SecureTrading = SpecialFields[2]
                /// </summary>
                public const string CustomerProfileTransactionReference = "ProfileId";
                /// <summary>
                /// The Credit Card Transaction Reference from 
                /// SecureTrading = SpecialFields[3]
                /// </summary>
                public const string CreditCardTransactionReference = "CreditCardId";
                /// <summary>
                /// The Authorization Code of Transaction
                /// </summary>
                public const string TransactionAuthCode = "AuthCode";
                /// <summary>
                /// The timestamp of the transaction
                /// </summary>
                public const string Timestamp = "TimeStamp";
                /// <summary>
                /// Whether the transaction was made live
                /// </summary>
                public const string Live = "LiveEx";
                /// <summary>
                /// The Transaction Reference, from 
                /// SecureTrading = SpecialFields[1]
                /// </summary>
                public const string TransactionReference = "TransRef";
                /// <summary>
                /// The currency of the transaction
                /// </summary>
                public const string Currency = "Currency";
                /// <summary>
                /// The amount, also specified as Free Text Field of 50 characters max
                /// </summary>
                public const string Amount = "Amount";
                /// <summary>
                /// Authorized Markup Amount
                /// </summary>
                public const string AuthorizedMarkupAmount = "MarkupAmount";
                /// <summary>
                /// The reponse code, from:
                /// SecureTrading = ErrorCode
                /// </summary>
                public const string ResponseCode = "ReponseCode";
                /// <summary>
                /// The message, from:
                /// SecureTrading = SpecialFields[NUM] -> [ERRORNUM]
                /// </summary>
                public const string ResponseMessage = "ResponseMessage";
                /// <summary>
                /// The reason for the reponse the user recieved
                /// </summary>
                public const string ResponseReasonCode = "ResponseReason";
                /// <summary>
                /// Transaction Reference to previous (parent) transaction
                /// </summary>
                public const string ParentTransactionReference = "ParentTransRef";
                /// <summary>
                /// The reference we generated before authorization was made wihout connecting back to SAP
                /// </summary>
                public const string OwnTransactionReferenceForAuth = "OwnTransRef";
                /// <summary>
                /// Settlement Due Date format: YYYY-MM-DD
                /// </summary>
                public const string SettleDueDate = "SettleDueDate";
                /// <summary>
                /// Settlement Status
                /// </summary>
                public const string SettleStatus = "SettleStatus";

                /// <summary>
                /// Type of Credit Card such as Visa, Mastercard, Maestro
                /// </summary>
                public const string CardType = "CardType";
                /// <summary>
                /// Plain Credit Card Number (Only used in On the spot authorization)
                /// </summary>
                public const string CardNumber = "CardNumber";
                /// <summary>
                /// Amount that actually was settled
                /// </summary>
                public const string SettledAmount = "SettledAmount";

                /// <summary>
                /// Automatically Logged Date
                /// </summary>
                public const string Date = "Date";
                /// <summary>
                /// Whether the Credit Card on this Transaction is a one time credit card
                /// </summary>
                public const string OneTimeCreditCard = "OnTimeCC";

                /// <summary>
                /// Message sent back from the engine based on what happened during a specific action
                /// </summary>
                public const string SystemMessage = "SYSMESSAGE";

                /// <summary>
                /// Which account the Gateway uses
                /// </summary>
                public const string GatewayAccountDetailsUsed = "GATACCDETUSED";
            }
        }

        /// <summary>
        /// Holds information about UDT
        /// </summary>
        public struct LogActionArchive
        {
            /// <summary>
            /// SAP ID of the UDT
            /// </summary>
            [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
            public const string Uid = "BOY_E0_LOGARCH";

            /// <summary>
            /// Holds information about UDF on the L2
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// See BOY_E0_LOG
                /// </summary>
                public const string CardCode = "CardCode";
                /// <summary>
                /// See BOY_E0_LOG
                /// </summary>
                public const string UserCode = "UserCode";
                /// <summary>
                /// See BOY_E0_LOG
                /// </summary>
                public const string ActionType = "ActionType";
                /// <summary>
                /// See BOY_E0_LOG
                /// </summary>
                public const string DocEntry = "DocEntry";
                /// <summary>
                /// See BOY_E0_LOG
                /// </summary>
                public const string ObjectType = "ObjectType";
                /// <summary>
                /// See BOY_E0_LOG
                /// </summary>
                public const string Gateway = "Gateway";
                /// <summary>
                /// See BOY_E0_LOG
                /// </summary>
                public const string CustomerProfileTransactionReference = "ProfileId";
                /// <summary>
                /// See BOY_E0_LOG
                /// </summary>
                public const string CreditCardTransactionReference = "CreditCardId";
                /// <summary>
                /// See BOY_E0_LOG
                /// </summary>
                public const string TransactionAuthCode = "AuthCode";
                /// <summary>
                /// See BOY_E0_LOG
                /// </summary>
                public const string Timestamp = "TimeStamp";
                /// <summary>
                /// See BOY_E0_LOG
                /// </summary>
                public const string Live = "LiveEx";
                /// <summary>
                /// See BOY_E0_LOG
                /// </summary>
                public const string TransactionReference = "TransRef";
                /// <summary>
                /// See BOY_E0_LOG
                /// </summary>
                public const string Currency = "Currency";
                /// <summary>
                /// See BOY_E0_LOG
                /// </summary>
                public const string Amount = "Amount";
                /// <summary>
                /// See BOY_E0_LOG
                /// </summary>
                public const string AuthorizedMarkupAmount = "MarkupAmount";
                /// <summary>
                /// See BOY_E0_LOG
                /// </summary>
                public const string ResponseCode = "ReponseCode";
                /// <summary>
                /// See BOY_E0_LOG
                /// </summary>
                public const string ResponseMessage = "ResponseMessage";
                /// <summary>
                /// See BOY_E0_LOG
                /// </summary>
                public const string ResponseReasonCode = "ResponseReason";
                /// <summary>
                /// See BOY_E0_LOG
                /// </summary>
                public const string ParentTransactionReference = "ParentTransRef";
                /// <summary>
                /// See BOY_E0_LOG
                /// </summary>
                public const string OwnTransactionReferenceForAuth = "OwnTransRef";
                /// <summary>
                /// See BOY_E0_LOG
                /// </summary>
                public const string SettleDueDate = "SettleDueDate";
                /// <summary>
                /// See BOY_E0_LOG
                /// </summary>
                public const string SettleStatus = "SettleStatus";
                /// <summary>
                /// See BOY_E0_LOG
                /// </summary>
                public const string CardType = "CardType";
                /// <summary>
                /// See BOY_E0_LOG
                /// </summary>
                public const string CardNumber = "CardNumber";
                /// <summary>
                /// See BOY_E0_LOG
                /// </summary>
                public const string SettledAmount = "SettledAmount";
                /// <summary>
                /// See BOY_E0_LOG
                /// </summary>
                public const string Date = "Date";
                /// <summary>
                /// See BOY_E0_LOG
                /// </summary>
                public const string OneTimeCreditCard = "OnTimeCC";
                /// <summary>
                /// See BOY_E0_LOG
                /// </summary>
                public const string SystemMessage = "SYSMESSAGE";
                /// <summary>
                /// See BOY_E0_LOG
                /// </summary>
                public const string GatewayAccountDetailsUsed = "GATACCDETUSED";
            }
        }

        /// <summary>
        /// Holds information about UDT
        /// </summary>
        public struct OneTimeCreditCardIntegration
        {
            /// <summary>
            /// SAP ID of the UDT
            /// </summary>
            [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
            public const string Uid = "BOY_E0_OTCINTE";

            /// <summary>
            /// Holds information about UDF on the L2
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Document Entry of the Document being tracked
                /// </summary>
                public const string DocEntry = "DOCENTRY";
                /// <summary>
                /// Object Type of the Document being tracked
                /// </summary>
                public const string ObjectType = "OBJECTTYPE";

                /// <summary>
                /// The Customer Profile Transaction Reference from 
                /// SecureTrading = SpecialFields[2]
                /// </summary>
                public const string CustomerProfileTransactionReference = "IDENTIFIER";
                /// <summary>
                /// The Credit Card Transaction Reference from 
                /// SecureTrading = SpecialFields[3]
                /// </summary>
                public const string CreditCardTransactionReference = "CREDITIDENTIFIER";
                /// <summary>
                /// Type of Credit Card such as Visa, Mastercard, Maestro
                /// </summary>
                public const string CreditCardType = "CARDTYPE";
                /// <summary>
                /// Simply a date object representing the expiration of the card
                /// </summary>
                public const string Expiration = "EXPIRATION";

                /// <summary>
                /// Authorization Transaction Reference
                /// </summary>
                public const string AuthorizationTransactionReference = "AUTHREF";
                /// <summary>
                /// Authorized Amount
                /// </summary>
                public const string AuthorizedAmount = "AUTHAMOUNT";

                /// <summary>
                /// The Gateway that we are using, defines whether to use alsaNia Integration or Authorize.NET Integration
                /// </summary>
                public const string Gateway = "GATEWAY";

                /// <summary>
                /// The encryption version used to encrypt the credit card data
                /// </summary>
                public const string Version = "VERSION";

                /// <summary>
                /// Date on which the credit card was added
                /// </summary>
                public const string Timestamp = "TIMESTAMP";
                /// <summary>
                /// Import Status of the record, including error messages
                /// </summary>
                public const string ImportStatus = "IMPORTSTATUS";
                /// <summary>
                /// Returned message from the add performed in SAP
                /// </summary>
                public const string ImportMessage = "IMPORTMSG";
            }
        }

        /// <summary>
        /// Holds information about UDT
        /// </summary>
        public struct OneTimeCreditCardLinkRequest
        {
            /// <summary>
            /// SAP ID of the UDT
            /// </summary>
            [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
            public const string Uid = "BOY_E0_OTCCL";

            /// <summary>
            /// Holds information about UDF on the L2
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// The unique identifier of the object this message holds the data for
                /// </summary>
                [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Used for binding to other projects")]
                public const string Identifier = "IDENTIFIER";
                /// <summary>
                /// The object type of the record this message holds the data for
                /// </summary>
                [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Used for binding to other projects")]
                public const string ObjectType = "OBJECTTYPE";
                /// <summary>
                /// The recipiants of the message
                /// </summary>
                [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Used for binding to other projects")]
                public const string Recipiants = "RECIPIANTS";
                /// <summary>
                /// The Credit Card Link retrieved from Secure Trading
                /// </summary>
                [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Used for binding to other projects")]
                public const string CreditCardLink = "CCLINK";
                /// <summary>
                /// The unique identifier of the credit card as we provide it
                /// </summary>
                [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Used for binding to other projects")]
                public const string CustomerProfileTransactionReference = "CCIDENTIFIER";
                /// <summary>
                /// The unique identifier defined in SAP (such a key)
                /// </summary>
                [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Used for binding to other projects")]
                public const string SapUniqueIdentifier = "SAPIDENTIFIER";
                /// <summary>
                /// Timestamp of the creation of the link request
                /// </summary>
                [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Used for binding to other projects")]
                public const string Timestamp = "TIMESTAMP";
            }
        }

        /// <summary>
        /// Holds information about UDT
        /// </summary>
        public struct OneTimeCreditCards
        {
            /// <summary>
            /// SAP ID of the UDT
            /// </summary>
            [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
            public const string Uid = "BOY_E0_OTCC";

            /// <summary>
            /// Holds information about UDF on the L2
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// The Customer Profile Transaction Reference from
                /// SecureTrading = SpecialFields[2]
                /// </summary>
                public const string CustomerProfileTransactionReference = "CPROFILE";
                /// <summary>
                /// Whether this record is deleted (used for reporting purposes)
                /// </summary>
                public const string Deleted = "DELETED";
                /// <summary>
                /// Document Entry of the Document being tracked
                /// </summary>
                public const string DocEntry = "DOCENTRY";
                /// <summary>
                /// Object Type of the Document being tracked
                /// </summary>
                public const string ObjectType = "OBJECTTYPE";

                /// <summary>
                /// The SAP Unique Identifier from
                /// SecureTrading
                /// </summary>
                public const string SapUniqueIdentifier = "IDENTIFIER";
                /// <summary>
                /// The Credit Card Transaction Reference from
                /// SecureTrading = SpecialFields[3]
                /// </summary>
                public const string CreditCardTransactionReference = "TRANSREF";

                /// <summary>
                /// Date on which the credit card was added
                /// </summary>
                public const string Date = "DATE";
                /// <summary>
                /// The Gateway that we are using, defines whether to use alsaNia Integration or Authorize.NET Integration
                /// </summary>
                public const string Gateway = "GATEWAY";
                /// <summary>
                /// Expiration of the Card so it can be used to create a new transaction with the same amount,
                /// expiration (general) is recorded now, should be individualized in near future
                /// </summary>
                public const string Expiration = "EXPIRATION";
                /// <summary>
                /// Type of Credit Card such as Visa, Mastercard, Maestro
                /// </summary>
                public const string CreditCardType = "CARDTYPE";
                /// <summary>
                /// Plain Credit Card Number (Only used in SAP Managed and Credit Card Import)
                /// </summary>
                public const string CreditCardNumber = "CARDNUMBER";
            }
        }

        /// <summary>
        /// Holds information about UDT
        /// </summary>
        public struct OneTimeCreditCardsIncomingPayment
        {
            /// <summary>
            /// SAP ID of the UDT
            /// </summary>
            [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
            public const string Uid = "BOY_E0_OTCCP";

            /// <summary>
            /// Holds information about UDF on the L2
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// The Customer Profile Transaction Reference from 
                /// SecureTrading = SpecialFields[2]
                /// </summary>
                public const string CustomerProfileTransactionReference = "CPROFILE";
                /// <summary>
                /// The SAP Unique Identifier
                /// </summary>
                public const string SapUniqueIdentifier = "IDENTIFIER";
                /// <summary>
                /// The Credit Card Transaction Reference from 
                /// SecureTrading = SpecialFields[3]
                /// </summary>
                public const string CreditCardTransactionReference = "TRANSREF";

                /// <summary>
                /// Date on which the credit card was added
                /// </summary>
                public const string Date = "DATE";
                /// <summary>
                /// The Gateway that we are using, defines whether to use alsaNia Integration or Authorize.NET Integration
                /// </summary>
                public const string Gateway = "GATEWAY";
                /// <summary>
                /// Expiration of the Card so it can be used to create a new transaction with the same amount,
                /// expiration (general) is recorded now, should be individualized in near future
                /// </summary>
                public const string Expiration = "EXPIRATION";
                /// <summary>
                /// Type of Credit Card such as Visa, Mastercard, Maestro
                /// </summary>
                public const string CreditCardType = "CARDTYPE";
                /// <summary>
                /// Plain Credit Card Number (Only used in SAP Managed and Credit Card Import)
                /// </summary>
                public const string CreditCardNumber = "CARDNUMBER";
            }
        }

        /// <summary>
        /// Holds information about UDT
        /// </summary>
        public struct PaymentMeans
        {
            /// <summary>
            /// Holds information about UDF on the L2
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// The default reference to use when reconciling CC payments
                /// </summary>
                [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Used for binding to other projects")]
                public const string ReconciliationId = "BOY_E0_REF";
            }
        }

        /// <summary>
        /// Holds information about UDT
        /// </summary>
        public struct PaymentTermsConfiguration
        {
            /// <summary>
            /// SAP ID of the UDT
            /// </summary>
            [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
            public const string Uid = "BOY_E0_PT_CONFIG";

            /// <summary>
            /// Holds information about UDF on the L2
            /// </summary>
            public struct Fields
            {
                ///<summary>
                /// The ID of the Payment Terms
                /// </summary>
                [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Used for binding to other projects")]
                [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int")]
                [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
                public const string PaymentTermsGroupNum = "GroupNum";

                /// <summary>
                /// Whether an new Sales order confirmation must be authorized on creation
                /// </summary>
                [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Used for binding to other projects")]
                public const string AuthorizeSalesOrderType = "AutSalOrderType";
                /// <summary>
                /// Whether a new delivery confirmation must be authorized on creation
                /// </summary>
                [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Used for binding to other projects")]
                public const string AuthorizeSalesDeliveryType = "AutSalDelType";
                /// <summary>
                /// Whether a new down payment invoice confirmation must be authorized on creation
                /// </summary>
                [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Used for binding to other projects")]
                public const string AuthorizeSalesDownPaymentInvoiceType = "AutSalDwPayInvType";
                /// <summary>
                /// Whether a new invoice confirmation must be authorized on creation
                /// </summary>
                [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Used for binding to other projects")]
                public const string AuthorizeSalesInvoiceType = "AutSalInvPopType";
                /// <summary>
                /// Whether a new reserve invoice confirmation must be authorized on creation
                /// </summary>
                [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Used for binding to other projects")]
                public const string AuthorizeSalesReserveInvoiceType = "AutSalResInvType";

                /// <summary>
                /// How the markup is calculated
                /// P = Percentage
                /// F = Flat Rate
                /// </summary>
                [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Used for binding to other projects")]
                public const string AuthorizationMarkupType = "AutMarkupType";
                /// <summary>
                /// The amount of the markup
                /// </summary>
                [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Used for binding to other projects")]
                public const string AuthorizationMarkupValue = "AutMarkupValue";
                /// <summary>
                /// If the markup is a flat rate this is the currency
                /// </summary>
                [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Used for binding to other projects")]
                public const string AuthorizationMarkupCurrency = "AutMarkupCur";
                /// <summary>
                /// Whether to allow editing of the markup at authorization
                /// </summary>
                [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Used for binding to other projects")]
                public const string AllowEditingOfMarkupAtAuthorization = "AllowEditMarkup";
            }
        }

        /// <summary>
        /// Holds information about UDT
        /// </summary>
        public struct Refund
        {
            /// <summary>
            /// SAP ID of the UDT
            /// </summary>
            [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
            public const string Uid = "BOY_E0_REFUND_ST";

            /// <summary>
            /// Holds information about UDF on the L2
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Document Entry this transaction is related to
                /// </summary>
                public const string DocEntry = "DocEntry";
                /// <summary>
                /// Object Type this transaction is related to
                /// </summary>
                public const string ObjectType = "OBJECTTYPE";
                /// <summary>
                /// Automatically Logged Date
                /// </summary>
                public const string Date = "Date";
                /// <summary>
                /// Informs whether the authorization was flagged as CFT
                /// </summary>
                public const string WasCFT = "WasCFT";

                /// <summary>
                /// The timestamp of the transaction
                /// </summary>
                public const string TimeStamp = "TimeStamp";

                /// <summary>
                /// The state of the flag Live for the refund
                /// </summary>
                public const string Live = "Live";

                /// <summary>
                /// The Transaction Reference from 
                /// SecureTrading = SpecialFields[1]
                /// </summary>
                public const string TransactionReference = "TransRef";

                /// <summary>
                /// The currency of the transaction
                /// </summary>
                public const string Currency = "Currency";

                /// <summary>
                /// The amount
                /// Free Text Field of 30 characters max on DB
                /// </summary>
                public const string Amount = "Amount";

                /// <summary>
                /// The reponse code of the gateway
                /// </summary>
                public const string ResponseCode = "ResponseCode";
                /// <summary>
                /// The message recived from the gateway
                /// </summary>
                public const string ResponseMessage = "ResponseMessage";
                /// <summary>
                /// The reason for the reponse the user recieved
                /// </summary>
                public const string ResponseReasonCode = "ResponseReason";

                /// <summary>
                /// Core Banking Reference to previous (parent) transaction
                /// </summary>
                public const string ParentTransactionReference = "ParentTransRef";

                /// <summary>
                /// Type of Credit Card such as Visa, Mastercard, Maestro
                /// As Authorize.Net only supportes, Visa, Master, Amex, Diners, JCB, it is of
                /// utmostness importance that this is the same as used previously
                /// otherwise transaction will go through Amex transaction key instead of Visa, etc.
                /// </summary>
                public const string CardType = "CardType";
                /// <summary>
                /// Plain Credit Card Number
                /// </summary>
                public const string CardNumber = "CardNumber";

                /// <summary>
                /// The status of the full lifetime of the Refund
                /// For example: The status of the refund being processed at the Gateway, but not yet completed.
                /// </summary>
                public const string Status = "STATUS";
            }
        }

        /// <summary>
        /// Holds information about a stored procedure
        /// </summary>
        public struct StoredProcedure
        {
            /// <summary>
            /// The stored procedure for checking and showing the Post Action Notice Message to the user
            /// </summary>
            [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
            public const string BoyPostTransactionNotice = "BOY_IP_SP_PostTransactionNotice";
            /// <summary>
            /// The stored procedure for checking and showing the Transaction Notification to the user before the form is opened
            /// </summary>
            [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
            public const string BoyTransactionNotice = "BOY_IP_SP_TransactionNotification";
        }

        /// <summary>
        /// Holds information about UDT
        /// </summary>
        public struct TokenRequests
        {
            /// <summary>
            /// SAP ID of the UDT
            /// </summary>
            [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
            public const string Uid = "BOY_E0_CYB_TOKENR";

            /// <summary>
            /// Holds information about UDF on the L2
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// The Token Request Gateway
                /// </summary>
                public const string Gateway = "GATEWAY";

                /// <summary>
                /// The Primary Key (BP/Doc/Gateway)
                /// </summary>
                public const string PrimayKey = "PRIMARYKEY";
                /// <summary>
                /// The type of the object (Document/BP)
                /// </summary>
                public const string ObjectType = "OBJECTYPE";

                /// <summary>
                /// The Token Request Reference
                /// </summary>
                public const string Reference = "REFERENCE";
            }
        }

        /// <summary>
        /// Holds information about UDT
        /// </summary>
        public struct TransactionNotificationLog
        {
            /// <summary>
            /// SAP ID of the UDT
            /// </summary>
            [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNewAPIsMustBeExplicitlyRemoval", Justification = "Cannot be exposed as internal as this project is used by the Control Panel")]
            public const string Uid = "BOY_E0_TNL";

            /// <summary>
            /// Holds information about UDF on the L2
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// The object on which the transaction notification were made
                /// </summary>
                public const string ObjectType = "OBJECTTYPE";
                /// <summary>
                /// The type of transaction: SystemTransaction / TransactionNotice / PostActionNotice
                /// </summary>
                public const string TransactionType = "TRANSTYPE";
                /// <summary>
                /// The column count to match
                /// </summary>
                public const string NumOfColsInKey = "NUMOFCOLS";
                /// <summary>
                /// The value column to update
                /// </summary>
                public const string ListOfValueCols = "LISTOFVAL";
                /// <summary>
                /// The key of the columns to match
                /// </summary>
                public const string ListOfKeyCols = "LISTOFKEY";
            }
        }
    }
}
