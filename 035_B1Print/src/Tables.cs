using System;
using System.Linq;
using Elderix.Utilities;

namespace B1Print
{
    /// <summary>
    /// Contains a list of tables used in this solution.
    /// </summary>
    public struct Tables
    {
        /// <summary>
        /// Configuration
        /// </summary>
        public struct BaseConfiguration
        {
            // Stop formatting
            #region fmt: OFF

            /// <summary>
            /// Table UiId
            /// </summary>
            public const string Uid = "BOY_85_BASECONFIG";

            /// <summary>
            /// Field Uids
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Shared folder
                /// </summary>
                public const string SharedFolder = "BOY_SHAREDIR";

                /// <summary>
                /// Default action in account balance
                /// </summary>
                public const string DefaultActionInAccountBalance = "BOY_DEFABA";

                /// <summary>
                /// Default action in mass delivery
                /// </summary>
                public const string DefaultActionInMassDelivery = "BOY_DEFMD";

                /// <summary>
                /// Default action in Dunning Wizard
                /// </summary>
                public const string DefaultActionInDunningWizard = "BOY_DUNNING";

                /// <summary>
                /// Show startup wizard
                /// </summary>
                public const string ShowStartupWizard = "BOY_SHOWSWIZARD";

                /// <summary>
                /// Allow printing of draft
                /// </summary>
                public const string AllowDraftPrinting = "BOY_ADRFTPRINT";

                /// <summary>
                /// Use delivery log
                /// </summary>
                public const string UseDeliveryLog = "BOY_USE_DEL_LOG";

                /// <summary>
                /// Use error log
                /// </summary>
                public const string UseErrorLog = "BOY_USE_ERR_LOG";

                /// <summary>
                /// Use USE_BANK_LINE in formula
                /// </summary>
                public const string UseBankInIntegration = "BOY_UBII";

                /// <summary>
                /// Account balance default sorting method
                /// </summary>
                public const string DefaultAccountBalanceSortingMethod = "BOY_DABSM";

                /// <summary>
                /// Use run report generation in background
                /// </summary>
                public const string UseRunReportGenerationInBackground = "BOY_USE_GEN_BACK";

                /// <summary>
                /// Use force email
                /// </summary>
                public const string UseForceEmail = "BOY_USE_FORCE";

                /// <summary>
                /// Force email
                /// </summary>
                public const string ForceEmail = "BOY_FORCE_E";

                /// <summary>
                /// Use new API for Outlook
                /// </summary>
                public const string UseOutlookSendUsingNewApi = "BOY_SEND_N_API";

                /// <summary>
                /// Account balance preview is default
                /// </summary>
                public const string AccountBalancePreviewIsDefault = "BOY_ABPD";

                /// <summary>
                /// Account balance age by default
                /// </summary>
                public const string AccountBalanceAgeByDefault = "BOY_ABABD";

                /// <summary>
                /// Show Mass delivery in Sales Opportunities
                /// </summary>
                public const string ShowMassdeliveryUnderSalesOpportunities = "BOY_SHOW_MD_SO";

                /// <summary>
                /// Show Mass delivery in Sales
                /// </summary>
                public const string ShowMassDeliveryUnderSales = "BOY_SHOW_MD_SAL";

                /// <summary>
                /// Show Mass delivery in Purchase
                /// </summary>
                public const string ShowMassDeliveryUnderPurchase = "BOY_SHOW_MD_PUR";

                /// <summary>
                /// Show Mass delivery in Banking
                /// </summary>
                public const string ShowMassDeliveryUnderBanking = "BOY_SHOW_MD_BAN";

                /// <summary>
                /// Show Mass delivery in Service
                /// </summary>
                public const string ShowMassDeliveryUnderService = "BOY_SHOW_MD_SER";

                /// <summary>
                /// Show Account balance in Business Partners
                /// </summary>
                public const string ShowAccountBalanceUnderBusinessPartners = "BOY_SHOW_AB_BP";

            }

            #endregion
        }

        /// <summary>
        /// Business Partner Report Selection
        /// </summary>
        public struct BusinessPartnerReportSelection
        {
            // Stop formatting
            #region fmt: OFF

            /// <summary>
            /// Table UiId
            /// </summary>
            public const string Uid = "BOY_85_BP_SEL";

            /// <summary>
            /// Field Uids
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Report type
                /// </summary>
                public const string Report = "BOY_REPORT";

                /// <summary>
                /// Selction type
                /// </summary>
                public const string Type = "BOY_TYPE";

                /// <summary>
                /// Form type
                /// </summary>
                public const string FormType = "BOY_FORM";

                /// <summary>
                /// Card Code
                /// </summary>
                public const string CardCode = "BOY_BP";

                /// <summary>
                /// Language id
                /// </summary>
                public const string Language = "BOY_LANG";

                /// <summary>
                /// Business Partner Group
                /// </summary>
                public const string BusinessPartnerGroup = "BOY_GROUP";

                /// <summary>
                /// UDF value
                /// </summary>
                public const string UdfValue = "BOY_UDF_VAL";

                /// <summary>
                /// Property value
                /// </summary>
                public const string PropertyValue = "BOY_PROP_VAL";
            }

            #endregion
        }

        /// <summary>
        /// Business Partner Report Selection Order
        /// </summary>
        public struct BusinessPartnerReportSelectionOrder
        {
            // Stop formatting
            #region fmt: OFF

            /// <summary>
            /// Table UiId
            /// </summary>
            public const string Uid = "BOY_85_BP_SELORDER";

            /// <summary>
            /// Field Uids
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Order
                /// </summary>
                public const string Order = "BOY_ORDER";

                /// <summary>
                /// Type
                /// </summary>
                public const string Type = "BOY_TYPE";

                /// <summary>
                /// UDF UiD
                /// </summary>
                public const string UdfUid = "BOY_UDF_UID";
            }

            #endregion
        }

        /// <summary>
        /// ContactPersons
        /// </summary>
        public struct ContactPersons
        {
            // Stop formatting
            #region fmt: OFF

            /// <summary>
            /// Field Uids
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Email Category 1
                /// </summary>
                public const string EmailCategory1 = "BOY_85_ECAT";

                /// <summary>
                /// Email Category 2
                /// </summary>
                public const string EmailCategory2 = "BOY_85_ECAT2";

                /// <summary>
                /// Email Category 3
                /// </summary>
                public const string EmailCategory3 = "BOY_85_ECAT3";

                /// <summary>
                /// Email Category 4
                /// </summary>
                public const string EmailCategory4 = "BOY_85_ECAT4";

                /// <summary>
                /// Email Category 5
                /// </summary>
                public const string EmailCategory5 = "BOY_85_ECAT5";
            }

            #endregion
        }

        /// <summary>
        /// Crystal report definition
        /// </summary>
        public struct CrystalReportDefinition
        {
            // Stop formatting
            #region fmt: OFF

            /// <summary>
            /// Table UiId
            /// </summary>
            public const string Uid = "BOY_85_REP_DEF";

            /// <summary>
            /// Field Uids
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Remarks
                /// </summary>
                public const string Remarks = "BOY_REMARKS";

                /// <summary>
                /// Report datasource
                /// </summary>
                public const string ReportDataSource = "BOY_SOURCE";

                /// <summary>
                /// Crystal report file
                /// </summary>
                public const string CrystalReportFile = "BOY_FILE";

                /// <summary>
                /// Custom datasource
                /// </summary>
                public const string CustomReportSource = "BOY_CSOURCE";
            }

            #endregion
        }

        /// <summary>
        /// Crystal report definition parameters
        /// </summary>
        public struct CrystalReportDefinitionParameters
        {
            // Stop formatting
            #region fmt: OFF

            /// <summary>
            /// Table UiId
            /// </summary>
            public const string Uid = "BOY_85_REP_DEF_L";

            /// <summary>
            /// Field Uids
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Name
                /// </summary>
                public const string Name = "BOY_PNAME";

                /// <summary>
                /// Value
                /// </summary>
                public const string Value = "BOY_PVALUE";

                /// <summary>
                /// Remark
                /// </summary>
                public const string Remark = "BOY_REMARKS";

            }

            #endregion
        }

        /// <summary>
        /// Delivery log
        /// </summary>
        public struct DeliveryLog
        {
            // Stop formatting
            #region fmt: OFF
            /// <summary>
            /// Table UiId
            /// </summary>
            public const string Uid = "BOY_85_DEL_LOG";

            /// <summary>
            /// Field Uids
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Date
                /// </summary>
                public const string Date = "BOY_DATE";

                /// <summary>
                /// Time
                /// </summary>
                public const string Time = "BOY_TIME";

                /// <summary>
                /// User
                /// </summary>
                public const string UserSign = "BOY_USER";

                /// <summary>
                /// Report action type
                /// </summary>
                public const string ReportActionType = "BOY_ACTION";

                /// <summary>
                /// Object type
                /// </summary>
                public const string ObjectType = "BOY_OBJECTID";

                /// <summary>
                /// Document entry
                /// </summary>
                public const string Entry = "BOY_ENTRY";

                /// <summary>
                /// Id
                /// </summary>
                public const string Id = "BOY_ID";

                /// <summary>
                /// Notes
                /// </summary>
                public const string Remarks = "BOY_NOTES";

                /// <summary>
                /// Business Partner
                /// </summary>
                public const string BusinessPartner = "BOY_BP";

                /// <summary>
                /// Configuration description
                /// </summary>
                public const string ConfigurationDescription = "BOY_CONFIGDC";

                /// <summary>
                /// Configuration doc entry
                /// </summary>
                public const string ConfigurationDocEntry = "BOY_CONFIGDE";

                /// <summary>
                /// Action code
                /// </summary>
                public const string ActionCode = "BOY_ACTIONCODE";
            }
            #endregion
        }

        /// <summary>
        /// Dunning Wizard
        /// </summary>
        public struct DunningWizard
        {
            // Stop formatting
            #region fmt: OFF
            /// <summary>
            /// Field Uids
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Dunning status
                /// </summary>
                public const string DunningStatus = "BOY_85_DSTATUS";
            }
            #endregion
        }

        /// <summary>
        /// DynamicSyntaxMapper
        /// </summary>
        public struct DynamicSyntaxMapper
        {
            // Stop formatting
            #region fmt: OFF

            /// <summary>
            /// Table UiId
            /// </summary>
            public const string Uid = "BOY_85_DYN_SYN";

            /// <summary>
            /// Field Uids
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Form Type
                /// </summary>
                public const string FormType = "BOY_FORMTYPE";

                /// <summary>
                /// Report identifier
                /// </summary>
                public const string ItemUid = "BOY_ITEMUID";

                /// <summary>
                /// Field
                /// </summary>
                public const string Field = "BOY_FIELD";

                /// <summary>
                /// Table
                /// </summary>
                public const string Table = "BOY_TABLE";

            }

            #endregion
        }


        /// <summary>
        /// Email categories
        /// </summary>
        public struct EmailCategory
        {
            /// <summary>
            /// Table UiId
            /// </summary>
            public const string Uid = "BOY_85_EMAIL_CAT";
        }

        /// <summary>
        /// Error log
        /// </summary>
        public struct ErrorLog
        {
            // Stop formatting
            #region fmt: OFF
            /// <summary>
            /// Table UiId
            /// </summary>
            public const string Uid = "BOY_85_ERR_LOG";

            /// <summary>
            /// Field Uids
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Date
                /// </summary>
                public const string Date = "BOY_DATE";

                /// <summary>
                /// Time
                /// </summary>
                public const string Time = "BOY_TIME";

                /// <summary>
                /// User
                /// </summary>
                public const string UserSign = "BOY_USER";

                /// <summary>
                /// Report action type
                /// </summary>
                public const string ReportActionType = "BOY_ACTION";

                /// <summary>
                /// Object type
                /// </summary>
                public const string ObjectType = "BOY_OBJECTID";

                /// <summary>
                /// Document entry
                /// </summary>
                public const string Entry = "BOY_ENTRY";

                /// <summary>
                /// Id
                /// </summary>
                public const string Id = "BOY_ID";

                /// <summary>
                /// Notes
                /// </summary>
                public const string Remarks = "BOY_NOTES";

                /// <summary>
                /// Business Partner
                /// </summary>
                public const string BusinessPartner = "BOY_BP";

                /// <summary>
                /// Configuration description
                /// </summary>
                public const string ConfigurationDescription = "BOY_CONFIGDC";

                /// <summary>
                /// Configuration doc entry
                /// </summary>
                public const string ConfigurationDocEntry = "BOY_CONFIGDE";

                /// <summary>
                /// Action code
                /// </summary>
                public const string ActionCode = "BOY_ACTIONCODE";
            }
            #endregion
        }

        /// <summary>
        /// Exchange server configuration
        /// </summary>
        public struct ExchangeConfiguration
        {
            // Stop formatting
            #region fmt: OFF
            /// <summary>
            /// Table UiId
            /// </summary>
            public const string Uid = "BOY_85_EXCH_CONF";

            /// <summary>
            /// Field Uids
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Exchange username
                /// </summary>
                public const string Username = "BOY_EXCH_USER";

                /// <summary>
                /// Exchange mail server
                /// </summary>
                public const string Server = "BOY_EXCH_SERVER";

                /// <summary>
                /// Exchange password
                /// </summary>
                public const string Password = "BOY_EXCH_PASS";

                /// <summary>
                /// Exchange version
                /// </summary>
                public const string ExchangeVersion = "BOY_EXCH_VER";
            }
            #endregion
        }

        /// <summary>
        /// Invoice tabl.
        /// </summary>
        public struct InvoiceTable
        {
            // Stop formatting
            #region fmt: OFF

            /// <summary>
            /// Table UiId
            /// </summary>
            public const string Uid = "BOY_ACCOUNT_BANK";

            /// <summary>
            /// Column Ids
            /// </summary>
            public struct Columns
            {
                /// <summary>
                /// Fik number
                /// </summary>
                public const string FikNumber = "BOY_FIK";

                /// <summary>
                /// Document Number
                /// </summary>
                public const string DocNum = "BOY_BINR";

                /// <summary>
                /// BITY
                /// </summary>
                public const string DocType = "BOY_BITY";

                /// <summary>
                /// Customer number
                /// </summary>
                public const string CustomerNumber = "BOY_CUS";

                /// <summary>
                /// Debit
                /// </summary>
                public const string Debit = "BOY_DEB";

                /// <summary>
                /// Credit
                /// </summary>
                public const string Credit = "BOY_CRE";
            }
            #endregion
        }

        /// <summary>
        /// Mass Delivery Existing Configurations
        /// </summary>
        public struct MassDelivery
        {
            // Stop formatting
            #region fmt: OFF

            /// <summary>
            /// Table UiId
            /// </summary>
            public const string Uid = "BOY_85_CUSTOMPRINT";

            /// <summary>
            /// Header added after cancel of mass delivery
            /// </summary>
            public const string UidHistory = "ABOY_85_CSTMPRINT";

            /// <summary>
            /// Field Uids
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Remarks
                /// </summary>
                public const string Remarks = "BOY_RMKS";

                /// <summary>
                /// Configuration type
                /// </summary>
                public const string ConfigurationType = "BOY_DTYPE";

                /// <summary>
                /// Configuration active
                /// </summary>
                public const string Active = "BOY_ACTIVE";

                /// <summary>
                /// Shows button in form
                /// </summary>
                public const string ShowInForm = "BOY_SHOWF";

                /// <summary>
                /// Shows report selections
                /// </summary>
                public const string ShowReportSelection = "BOY_SHOWRS";

                /// <summary>
                /// Where conditions
                /// </summary>
                public const string SqlWhere = "BOY_SQLCON";

                /// <summary>
                /// Users
                /// </summary>
                public const string Users = "BOY_USR";

                /// <summary>
                /// User settings
                /// </summary>
                public const string UserSettings = "BOY_USRS";

                /// <summary>
                /// Custom Sql
                /// </summary>
                public const string CustomSql = "BOY_SQLCUSTOM";

                /// <summary>
                /// Custom form type
                /// </summary>
                public const string CustomFormType = "BOY_CUSTOMFORMT";

                /// <summary>
                /// Custom table
                /// </summary>
                public const string CustomTable = "BOY_CUSTOMTABLE";

                /// <summary>
                /// Custom cardcode field
                /// </summary>
                public const string CustomCardCodeUi = "BOY_CUSTOMCARD";

                /// <summary>
                /// Custom contactcode field
                /// </summary>
                public const string CustomContactCodeUi = "BOY_CUSTOMCONT";

                /// <summary>
                /// Custom languageId
                /// </summary>
                public const string CustomLanguageIdUi = "BOY_CUSTOMLANG";

                /// <summary>
                /// Custom DocKey
                /// </summary>
                public const string CustomDocKeyUi = "BOY_CUSTOMKEY";

                /// <summary>
                /// Sql order by
                /// </summary>
                public const string SqlOrderByCondition = "BOY_ORDERBY";

                /// <summary>
                /// Custom cardcode di api
                /// </summary>
                public const string CustomCardCodeDi = "BOY_CUSTOMCARDDI";

                /// <summary>
                /// Custom contactcode di api
                /// </summary>
                public const string CustomContactCodeDi = "BOY_CUSTOMCONTDI";

                /// <summary>
                /// Custom language di api
                /// </summary>
                public const string CustomLanguageIdDi = "BOY_CUSTOMLANGDI";

                /// <summary>
                /// Custom DocKey di api
                /// </summary>
                public const string CustomDocKeyDi = "BOY_CUSTOMKEYDI";

                /// <summary>
                /// Ignore distinct
                /// </summary>
                public const string IgnoreDistinct = "BOY_IGNOREDIS";

                /// <summary>
                /// Sql variables
                /// </summary>
                public const string SqlVars = "BOY_SQLVAR";

                /// <summary>
                /// Sql variable titles
                /// </summary>
                public const string SqlVarsTitle = "BOY_SQLVARTI";

                /// <summary>
                /// Additional columns After option clause
                /// </summary>
                public const string AdditionalColumns = "BOY_ACOL";

                /// <summary>
                /// Additional columns format
                /// </summary>
                public const string AdditionalColumnsFormat = "BOY_ACOF";
            }
            #endregion
        }

        /// <summary>
        /// Personal exchange credentials
        /// </summary>
        public struct PersonalExchangeCredentials
        {
            // Stop formatting
            #region fmt: OFF
            /// <summary>
            /// Table UiId
            /// </summary>
            public const string Uid = "@BOY_85_EXC_CRED";

            /// <summary>
            /// Field Uids
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// User
                /// </summary>
                public const string WindowsUser = "U_BOY_WINU";

                /// <summary>
                /// SAP User
                /// </summary>
                public const string SapUser = "U_BOY_SAPU";

                /// <summary>
                /// Exchange username
                /// </summary>
                public const string ExchangeUserName = "U_BOY_EXCU";

                /// <summary>
                /// Exchange password
                /// </summary>
                public const string ExchangePassword = "U_BOY_EXCP";

                /// <summary>
                /// Exchange configuration credentials
                /// </summary>
                public const string ExchangeCode = "U_BOY_EXCC";
            }


            #endregion
        }

        /// <summary>
        /// Report action
        /// </summary>
        public struct ReportAction
        {
            // Stop formatting
            #region fmt: OFF

            /// <summary>
            /// Table UiId
            /// </summary>
            public const string Uid = "BOY_85_ACTION";

            /// <summary>
            /// Field Uids
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Report action type
                /// </summary>
                public const string Type = "BOY_TYPE";

                /// <summary>
                /// Remarks
                /// </summary>
                public const string Remarks = "BOY_REMARKS";

                /// <summary>
                /// Mark as printed
                /// </summary>
                public const string MarkAsPrinted = "BOY_MARKASPRINT";


                /// <summary>
                /// Conditional actions
                /// </summary>
                public struct ConditionalAction
                {
                    // Stop formatting
                    #region fmt: OFF

                    /// <summary>
                    /// SQL condition
                    /// </summary>
                    public const string SqlCondition = "BOY_CONDI_SQL";

                    #endregion
                }

                /// <summary>
                /// Create activity
                /// </summary>
                public struct CreateActivity
                {
                    // Stop formatting
                    #region fmt: OFF

                    /// <summary>
                    /// Remarks (used in mass delivery id field)
                    /// </summary>
                    public const string Remarks = "BOY_CA_RMKS";

                    /// <summary>
                    /// Body
                    /// </summary>
                    public const string Content = "BOY_CA_CON";

                    /// <summary>
                    /// Link current document
                    /// </summary>
                    public const string LinkDocument = "BOY_CA_LD";

                    /// <summary>
                    /// Attach report
                    /// </summary>
                    public const string AttachReport = "BOY_CA_AR";

                    /// <summary>
                    /// Attached report type
                    /// </summary>
                    public const string AttachReportType = "BOY_CA_ART";

                    /// <summary>
                    /// Contact person type
                    /// </summary>
                    public const string ContactPersonType = "BOY_CA_CNCT";

                    /// <summary>
                    /// Subject
                    /// </summary>
                    public const string Subject = "BOY_CA_SUB";

                    /// <summary>
                    /// Activity type
                    /// </summary>
                    public const string ActivityType = "BOY_CA_ACTT";

                    /// <summary>
                    /// Activity
                    /// </summary>
                    public const string Activity = "BOY_CA_ACT";

                    /// <summary>
                    /// Specific attachement report
                    /// </summary>
                    public const string AttachReportTemplate = "BOY_CA_ARTEM";

                    /// <summary>
                    /// Assigned to user or employee
                    /// </summary>
                    public const string AssignedTo = "BOY_CA_ASS";

                    /// <summary>
                    /// User type
                    /// </summary>
                    public const string UserType = "BOY_CA_UT";

                    /// <summary>
                    /// Set reminder
                    /// </summary>
                    public const string Reminder = "BOY_CA_RE";

                    /// <summary>
                    /// Reminder period
                    /// </summary>
                    public const string ReminderPeriod = "BOY_CA_REP";

                    /// <summary>
                    /// Reminder type
                    /// </summary>
                    public const string ReminderType = "BOY_CA_RET";

                    /// <summary>
                    /// Set activity closed
                    /// </summary>
                    public const string Closed = "BOY_CA_CLO";

                    /// <summary>
                    /// Set activity inactive
                    /// </summary>
                    public const string Inactive = "BOY_CA_INC";

                    /// <summary>
                    /// Set activity personal
                    /// </summary>
                    public const string Personal = "BOY_CA_PER";

                    /// <summary>
                    /// Number of days from now
                    /// </summary>
                    public const string DaysFromNow = "BOY_CA_DFN";

                    /// <summary>
                    /// Activity time
                    /// </summary>
                    public const string Time = "BOY_CA_TIME";

                    /// <summary>
                    /// Duration
                    /// </summary>
                    public const string Duration = "BOY_CA_DUR";

                    /// <summary>
                    /// Duration type
                    /// </summary>
                    public const string DurationType = "BOY_CA_DURT";

                    #endregion
                }

                /// <summary>
                /// Email
                /// </summary>
                public struct Email
                {
                    // Stop formatting
                    #region fmt: OFF

                    /// <summary>
                    /// Message Subject
                    /// </summary>
                    public const string Subject = "BOY_MAIL_SUBJECT";

                    /// <summary>
                    /// Message Body
                    /// </summary>
                    public const string Body = "BOY_MAIL_BODY";

                    /// <summary>
                    /// Body Format
                    /// </summary>
                    public const string BodyFormat = "BOY_MAIL_BODYFOR";

                    /// <summary>
                    /// Outlook Draft
                    /// </summary>
                    public const string OutlookDraftOption = "BOY_MAIL_ODRAFT";

                    /// <summary>
                    /// Email Delivery Method
                    /// </summary>
                    public const string DeliveryMethod = "BOY_MAIL_DELI";

                    /// <summary>
                    /// Group Emails
                    /// </summary>
                    public const string GroupEmails = "BOY_MAIL_GROUP";

                    /// <summary>
                    /// Preview Email
                    /// </summary>
                    public const string PreviewEmail = "BOY_PREV_EMAIL";

                    /// <summary>
                    /// Group Type Emails
                    /// </summary>
                    public const string GroupTypeEmails = "BOY_MAIL_GROUPTYPE";

                    /// <summary>
                    /// Attachement File Template
                    /// </summary>
                    public const string AttachementFileTemplate = "BOY_MAIL_ATTFILE";

                    /// <summary>
                    /// Attachement Type
                    /// </summary>
                    public const string AttachementType = "BOY_MAIL_ATTTYPE";

                    /// <summary>
                    /// Additional Attachment
                    /// </summary>
                    public const string AdditionalAttachment = "BOY_MAIL_ADDATT";

                    /// <summary>
                    /// Compress attachment with this name
                    /// </summary>
                    public const string CompressAdditionalAttachmentsZipName = "BOY_MAIL_CAAZN";

                    /// <summary>
                    /// SMTP Configuration
                    /// </summary>
                    public const string SmtpConfiguration = "BOY_SMTP_CONFIG";

                    /// <summary>
                    /// Outlook Draft - server
                    /// </summary>
                    public const string OutlookDraftServer = "BOY_MAIL_ODRAFTS";

                    /// <summary>
                    /// Email Delivery Method - server
                    /// </summary>
                    public const string DeliveryMethodServer = "BOY_MAIL_DELIS";

                    /// <summary>
                    /// SMTP Configuration - server
                    /// </summary>
                    public const string SmtpConfigurationServer = "BOY_SMTP_CONFIGS";

                    /// <summary>
                    /// Exchange config
                    /// </summary>
                    public const string ExchangeConfiguration = "BOY_EXCH_CONFIG";

                    /// <summary>
                    /// Exchange config - server
                    /// </summary>
                    public const string ExchangeConfigurationServer = "BOY_EXCG_CONFIG";

                    /// <summary>
                    /// Exchange create draft
                    /// </summary>
                    public const string ExchangeDraft = "BOY_EXCC_DRAFT";

                    /// <summary>
                    /// Exchange create draft - server
                    /// </summary>
                    public const string ExchangeDraftServer = "BOY_EXCG_DRAFTS";

                    /// <summary>
                    /// Ignore Missing Attachements
                    /// </summary>
                    public const string IgnoreMissingAdditionalAttachments = "BOY_IGNORE_MISAT";

                    /// <summary>
                    /// Compress zip additional attachments
                    /// </summary>
                    public const string CompressAdditionalAttachments = "BOY_CADDATT";

                    /// <summary>
                    /// Use personal configuration
                    /// </summary>
                    public const string UsePersonalExchange = "BOY_PER_EXC";

                    #endregion
                }

                /// <summary>
                /// Internal message
                /// </summary>
                public struct InternalMessage
                {
                    // Stop formatting
                    #region fmt: OFF

                    /// <summary>
                    /// Users
                    /// </summary>
                    public const string Users = "BOY_IM_USERS";

                    /// <summary>
                    /// Subject
                    /// </summary>
                    public const string Subject = "BOY_IM_SUB";

                    /// <summary>
                    /// Message
                    /// </summary>
                    public const string Message = "BOY_IM_MES";

                    /// <summary>
                    /// Priority
                    /// </summary>
                    public const string Priority = "BOY_IM_PRI";

                    /// <summary>
                    /// Add internal link to document
                    /// </summary>
                    public const string AddInternalLink = "BOY_IM_AIL";

                    /// <summary>
                    /// Internal link title
                    /// </summary>
                    public const string InternalLinkTitle = "BOY_IM_ILT";

                    /// <summary>
                    /// Internal link description
                    /// </summary>
                    public const string InternalLinkDescription = "BOY_IM_ILD";

                    /// <summary>
                    /// Attach report
                    /// </summary>
                    public const string AttachReport = "BOY_IM_AR";

                    /// <summary>
                    /// Attach report type
                    /// </summary>
                    public const string AttachReportType = "BOY_IM_ART";

                    /// <summary>
                    /// Attach report template
                    /// </summary>
                    public const string AttachReportTemplate = "BOY_IM_ARTEM";

                    #endregion
                }

                /// <summary>
                /// Print
                /// </summary>
                public struct Print
                {
                    // Stop formatting
                    #region fmt: OFF

                    /// <summary>
                    /// Number of copies
                    /// </summary>
                    [Obsolete("Use Ex version instead")]
                    public const string NumberOfCopies = "BOY_PRINT_COPIES";

                    /// <summary>
                    /// Printer name
                    /// </summary>
                    public const string PrinterName = "BOY_PRINT_NAME";

                    /// <summary>
                    /// Use printer dialog
                    /// </summary>
                    public const string UsePrinterDialog = "BOY_PRINT_DIALOG";

                    /// <summary>
                    /// Number of copies
                    /// </summary>
                    public const string NumberOfCopiesEx = "BOY_PRINT_COPY_EX";

                    /// <summary>
                    /// Print from page
                    /// </summary>
                    public const string PrintFromPage = "BOY_PRINT_FROM";

                    /// <summary>
                    /// Print to page
                    /// </summary>
                    public const string PrintToPage = "BOY_PRINT_TO";

                    #endregion
                }

                /// <summary>
                /// Save
                /// </summary>
                public struct Save
                {
                    // Stop formatting
                    #region fmt: OFF

                    /// <summary>
                    /// Open after generation
                    /// </summary>
                    public const string OpenAfterGeneration = "BOY_SAVE_OPEN";

                    /// <summary>
                    /// Report export type
                    /// </summary>
                    public const string ReportExportType = "BOY_SAVE_TYPE";

                    /// <summary>
                    /// Template file name
                    /// </summary>
                    public const string TemplateFileName = "BOY_SAVE_FILE";

                    #endregion
                }

                /// <summary>
                /// Show
                /// </summary>
                public struct Show
                {
                    // Stop formatting
                    #region fmt: OFF

                    /// <summary>
                    /// Viewer type
                    /// </summary>
                    public const string ViewerType = "BOY_SHOW_VIEWER";

                    #endregion
                }

                /// <summary>
                /// Sql
                /// </summary>
                public struct Sql
                {
                    // Stop formatting
                    #region fmt: OFF

                    /// <summary>
                    /// Sql to be executed
                    /// </summary>
                    public const string SqlToExecute = "BOY_PRINT_SQL";

                    #endregion
                }

            }

            #endregion
        }


        /// <summary>
        /// Report action lines - 01 - multiple actions
        /// </summary>
        public struct ReportActionLines01MultipleActions
        {
            // Stop formatting
            #region fmt: OFF

            /// <summary>
            /// Table UiId
            /// </summary>
            public const string Uid = "BOY_85_ACTION_L01";

            /// <summary>
            /// Field Uids
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Sub action
                /// </summary>
                public const string SubAction = "BOY_SUBACTION";

            }

            #endregion
        }

        /// <summary>
        /// Report action lines - 02
        /// Reserved to be used later
        /// </summary>
        public struct ReportActionLines02
        {
            // Stop formatting
            #region fmt: OFF

            /// <summary>
            /// Table UiId
            /// </summary>
            public const string Uid = "BOY_85_ACTION_L02";

            #endregion
        }

        /// <summary>
        /// Report action lines 03 - email recipient
        /// </summary>
        public struct ReportActionLines03EmailRecipient
        {
            // Stop formatting
            #region fmt: OFF

            /// <summary>
            /// Table UiId
            /// </summary>
            public const string Uid = "BOY_85_ACTION_L03";

            /// <summary>
            /// Field Uids
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// To, Cc, Bcc = Undefined
                /// </summary>
                public const string ToCcBcc = "BOY_TO_CC_BCC";

                /// <summary>
                /// Enum type
                /// </summary>
                public const string EmailToUse = "BOY_EMAILTYPE";

                /// <summary>
                /// Direct mail
                /// </summary>
                [Obsolete("Use EX version")]
                public const string DirectMail = "BOY_DIRECTMAIL";

                /// <summary>
                /// Direct mail ex
                /// </summary>
                public const string DirectMailEx = "BOY_DIRECTMAILEX";

                /// <summary>
                /// Email category
                /// </summary>
                public const string EmailCategory = "BOY_EMAILCAT";

            }

            #endregion
        }

        /// <summary>
        /// Report action lines 04 - conditional clause
        /// </summary>
        public struct ReportActionLines04ConditionalLines
        {
            // Stop formatting
            #region fmt: OFF

            /// <summary>
            /// Table UiId
            /// </summary>
            public const string Uid = "BOY_85_ACTION_L04";

            /// <summary>
            /// Field Uids
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Condition result
                /// </summary>
                public const string ConditionResult = "BOY_RESULT";

                /// <summary>
                /// Action to perform
                /// </summary>
                public const string Action = "BOY_ACTION";

            }

            #endregion
        }

        /// <summary>
        /// Report action lines - 05
        /// Reserved to be used later
        /// </summary>
        public struct ReportActionLines05
        {
            // Stop formatting
            #region fmt: OFF

            /// <summary>
            /// Table UiId
            /// </summary>
            public const string Uid = "BOY_85_ACTION_L05";

            #endregion
        }

        /// <summary>
        /// Report action lines - 06
        /// Reserved to be used later
        /// </summary>
        public struct ReportActionLines06
        {
            // Stop formatting
            #region fmt: OFF

            /// <summary>
            /// Table UiId
            /// </summary>
            public const string Uid = "BOY_85_ACTION_L06";

            #endregion
        }

        /// <summary>
        /// Report action lines - 07
        /// Reserved to be used later
        /// </summary>
        public struct ReportActionLines07
        {
            // Stop formatting
            #region fmt: OFF

            /// <summary>
            /// Table UiId
            /// </summary>
            public const string Uid = "BOY_85_ACTION_L07";

            #endregion
        }

        /// <summary>
        /// Report action lines - 08
        /// Reserved to be used later
        /// </summary>
        public struct ReportActionLines08
        {
            // Stop formatting
            #region fmt: OFF

            /// <summary>
            /// Table UiId
            /// </summary>
            public const string Uid = "BOY_85_ACTION_L08";

            #endregion
        }

        /// <summary>
        /// Report action lines - 09
        /// Reserved to be used later
        /// </summary>
        public struct ReportActionLines09
        {
            // Stop formatting
            #region fmt: OFF

            /// <summary>
            /// Table UiId
            /// </summary>
            public const string Uid = "BOY_85_ACTION_L09";

            #endregion
        }

        /// <summary>
        /// Report action lines - 10
        /// Reserved to be used later
        /// </summary>
        public struct ReportActionLines10
        {
            // Stop formatting
            #region fmt: OFF

            /// <summary>
            /// Table UiId
            /// </summary>
            public const string Uid = "BOY_85_ACTION_L10";

            #endregion
        }

        /// <summary>
        /// Report configuration
        /// </summary>
        public struct ReportConfiguration
        {
            // Stop formatting
            #region fmt: OFF

            /// <summary>
            /// Table UiId
            /// </summary>
            public const string Uid = "BOY_85_REP_CONFIG";

            /// <summary>
            /// Field Uids
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Is default
                /// </summary>
                public const string Default = "BOY_DEFAULT";

                /// <summary>
                /// Category
                /// </summary>
                public const string Category = "BOY_CATEGORY";

                /// <summary>
                /// Active
                /// </summary>
                public const string Active = "BOY_ACTIVE";

                /// <summary>
                /// Description
                /// </summary>
                public const string Description = "BOY_DESC";

                /// <summary>
                /// Type
                /// </summary>
                public const string Type = "BOY_TYPE";

                /// <summary>
                /// Shows on right click
                /// </summary>
                public const string ShowOnRightClick = "BOY_SHOW";
            }

            #endregion
        }

        /// <summary>
        /// Report configuration category
        /// </summary>
        public struct ReportConfigurationCategory
        {
            // Stop formatting
            #region fmt: OFF

            /// <summary>
            /// Table UiId
            /// </summary>
            public const string Uid = "BOY_85_REP_CATEGORY";

            #endregion
        }

        /// <summary>
        /// Report configuration - lines
        /// </summary>
        public struct ReportConfigurationLines
        {
            // Stop formatting
            #region fmt: OFF

            /// <summary>
            /// Table UiId
            /// </summary>
            public const string Uid = "BOY_85_REP_CONFIGL";

            /// <summary>
            /// Field Uids
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Crystal report definition
                /// </summary>
                public const string CrystalDefinition = "BOY_CRYSTAL";

                /// <summary>
                /// Print action
                /// </summary>
                public const string PrintAction = "BOY_PRINT";

                /// <summary>
                /// Preview action
                /// </summary>
                public const string PreviewAction = "BOY_PREVIEW";

                /// <summary>
                /// Email action
                /// </summary>
                public const string EmailAction = "BOY_EMAIL";

                /// <summary>
                /// Add action
                /// </summary>
                public const string AddAction = "BOY_ADD";

                /// <summary>
                /// Pdf action
                /// </summary>
                public const string PdfAction = "BOY_PDF";

                /// <summary>
                /// Document Printing action
                /// </summary>
                public const string DocumentPrintingAction = "BOY_DOCPRINT";

                /// <summary>
                /// Word
                /// </summary>
                public const string WordAction = "BOY_WORD";

                /// <summary>
                /// Excel
                /// </summary>
                public const string ExcelAction = "BOY_EXCEL";

                /// <summary>
                /// Sms - Attached to Document printing
                /// </summary>
                public const string SmsAction = "BOY_SMS";

                /// <summary>
                /// Fax action
                /// </summary>
                public const string FaxAction = "BOY_FAX";
            }

            #endregion
        }

        /// <summary>
        /// Report configuration - type
        /// </summary>
        public struct ReportConfigurationType
        {
            // Stop formatting
            #region fmt: OFF

            /// <summary>
            /// Table UiId
            /// </summary>
            public const string Uid = "BOY_85_REP_TYPE";

            /// <summary>
            /// Field Uids
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Description
                /// </summary>
                public const string Description = "BOY_DESC";

                /// <summary>
                /// Category
                /// </summary>
                public const string Category = "BOY_CAT";

                /// <summary>
                /// Form type
                /// </summary>
                public const string FormType = "BOY_FORMTYPE";

                /// <summary>
                /// Can be deleted
                /// </summary>
                public const string CanBeDeleted = "BOY_CBD";

            }

            #endregion
        }

        /// <summary>
        /// Mass Delivery schedules
        /// </summary>
        public struct Schedules
        {
            // Stop formatting
            #region fmt: OFF

            /// <summary>
            /// Table UiId
            /// </summary>
            public const string Uid = "BOY_85_SCHEDULES";

            /// <summary>
            /// Field Uids
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Name
                /// </summary>
                public const string Name = "BOY_NAME";

                /// <summary>
                /// Mass delivery
                /// </summary>
                public const string MassDelivery = "BOY_MASS";

                /// <summary>
                /// Report configuration
                /// </summary>
                public const string ReportConfiguration = "BOY_RCONF";

                /// <summary>
                /// Active
                /// </summary>
                public const string Active = "BOY_ACTIVE";

                /// <summary>
                /// Report action
                /// </summary>
                public const string ReportAction = "BOY_ACTION";

                /// <summary>
                /// Posting date from
                /// </summary>
                public const string PostingdateFrom = "BOY_PDF";

                /// <summary>
                /// Posting date to
                /// </summary>
                public const string PostingdateTo = "BOY_PDT";


                /// <summary>
                /// Internal number from
                /// </summary>
                public const string InternalNumberFrom = "BOY_INF";

                /// <summary>
                /// Internal number to
                /// </summary>
                public const string InternalNumberTo = "BOY_INT";

                /// <summary>
                /// Include documents already handled
                /// </summary>
                public const string IncludeDocumentsAlreadyHandled = "BOY_IDAH";

                /// <summary>
                /// Include documents already printed
                /// </summary>
                public const string IncludeDocumentsAlreadyPrinted = "BOY_IDAP";

                /// <summary>
                /// Open only
                /// </summary>
                public const string OpenOnly = "BOY_ODSTBP";

                /// <summary>
                /// Exclude canceled
                /// </summary>
                public const string ExcludeCanceled = "BOY_EXCAN";

                /// <summary>
                /// Configuration Id
                /// </summary>
                public const string ConfigurationId = "BOY_CONFID";

                /// <summary>
                /// Business partner group
                /// </summary>
                public const string BpGroup = "BOY_BPGRP";


                /// <summary>
                /// Include business partner with zero balance
                /// </summary>
                public const string BpIncludeBpWithZeroBalance = "BOY_BPIBWZB";

                /// <summary>
                /// Business partner from
                /// </summary>
                public const string BpFrom = "BOY_BPFROM";

                /// <summary>
                /// Business partner to
                /// </summary>
                public const string BpTo = "BOY_BPTO";
                

                /// <summary>
                /// Business partner properties
                /// </summary>
                public const string BpProperties = "BOY_BPPROP";

                /// <summary>
                /// Business partner properties and/or operator 
                /// </summary>
                public const string BpPropertiesAndOr = "BOY_BPPROPAO";

                /// <summary>
                /// Business partner properties - ignore property
                /// </summary>
                public const string BpPropertiesIgnore = "BOY_PBPROPI";
            }

            #endregion
        }

        /// <summary>
        /// SMTP Configuration
        /// </summary>
        public struct SmtpConfiguration
        {
            // Stop formatting
            #region fmt: OFF
            /// <summary>
            /// Table UiId
            /// </summary>
            public const string Uid = "BOY_85_SMTP_CONF";

            /// <summary>
            /// Field Uids
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// SMTP username
                /// </summary>
                public const string Username = "BOY_MAIL_USER";

                /// <summary>
                /// SMTP mail server
                /// </summary>
                public const string Server = "BOY_MAIL_SERVER";

                /// <summary>
                /// SMTP password
                /// </summary>
                public const string Password = "BOY_MAIL_PASS";

                /// <summary>
                /// SMTP domain
                /// </summary>
                public const string Domain = "BOY_MAIL_DOMAIN";

                /// <summary>
                /// Use SMTP authentication
                /// </summary>
                public const string UseAuthentication = "BOY_UA";

                /// <summary>
                /// Send email as
                /// </summary>
                public const string FromEmail = "BOY_FROM";

                /// <summary>
                /// SMTP port
                /// </summary>
                public const string Port = "BOY_PORT";

                /// <summary>
                /// Use SSL
                /// </summary>
                public const string UseSsl = "BOY_SSL";
            }
            #endregion
        }
    }
}
