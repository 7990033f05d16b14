/*
 * Holds the string constants the add-in shares: menu ids, user-table and field names, search-type
 * codes and provider codes. They are grouped in nested structs so a name reads as a path, such as
 * Tables.QuickCreateProviders.Fields.Username. Provider codes serve two roles. They select a
 * search controller, and they are also the Code key of that provider's row in the provider
 * settings table, as the configuration controllers show. A Code holds a digit, and its
 * subscription types append a digit to that same Code.
 */
using System.Runtime.CompilerServices;

namespace QuickCreate
{
    /// <summary>
    /// Menu unique ids; each value must stay unique among the application's menus, or adding or
    /// finding a menu would hit the wrong entry.
    /// </summary>
    public struct MenuItems
    {
        public const string QuickCreateMenuHeader = "BOY_23_QCMH";
        public const string QuickCreateConfig = "BOY_23_QCCONF";
        public const string QuickCreateBpRightClick = "BOY_23_QUIC_QCCONFB";
        public const string QuickCreateItemRightClick = "BOY_23_QUIC_QCCONFI";
        public const string DataCleaner = "BOY_23_DC";
        public const string CheckBpStatusNnMarkedsdata = "BOY_23_CBPSNN";
        public const string CheckBpStatusBrønnøysund = "BOY_23_CBPSBRØNNØY";
        public const string QuickCreateRightClickClearFields = "BOY_23_QCRCCF";
        public const string SpecialBpUidFinder = "BOY_23_SBPUIDF";
        public const string B1BpImportButton = "BOY_23_B1BPIMP";
        public const string FetchBpDecisionMakers = "BOY_23_FETCH";
        public const string ActivateBusinessPartner = "BOY_23_ACTBP";

    }

    /// <summary>
    /// Each nested struct pairs a user table's Uid with its field names. Data-access attributes add
    /// the prefixes, as CompanyHouseConfiguration does with "@" before a table Uid and "U_" before
    /// a field name.
    /// </summary>
    public struct Tables
    {
        /// <summary>
        /// One row per provider, keyed by the provider code. The fields cover flags, access keys
        /// and credentials, and each provider's configuration class maps only the fields it uses.
        /// </summary>
        public struct QuickCreateProviders
        {
            public const string Uid = "BOY_23_QCP";

            public struct Fields
            {
                public const string IsActive = "BOY_ISACTIVE";
                public const string IsDefault = "BOY_ISDEFAULT";
                public const string SearchPrivate = "BOY_SEARCHPRIVATE";
                public const string SearchBusiness = "BOY_SEARCHBUSINESS";
                public const string NnAccessKey = "BOY_NNACCESSKEY";
                /// <summary>
                /// CompanyHouseConfiguration maps this column, with the U_ prefix, as SenderId. The
                /// Password field just below is mapped the same way.
                /// </summary>
                public const string Username = "BOY_KRAKUSERNAME";
                public const string Password = "BOY_KRAKPASSWORD";
                public const string CompanyStatusSearchEnabled = "BOY_COMPSTATSEARCH";
                public const string CompanyHouseSenderId = "BOY_CHSENDERID";
                public const string CompanyHousePassword = "BOY_CHPASS";
                public const string CompanyHouseTransactionId = "BOY_TRANSID";
            }
        }

        /// <summary>
        /// OCRD is the standard business partner table; only the two user fields below are added to
        /// it.
        /// </summary>
        public struct BusinessPartner
        {
            public const string Uid = "OCRD";

            public struct Fields
            {
                public const string QuickCreateCompanyStatus = "BOY_23_QCCS";
                public const string AdProtected = "BOY_23_ADPRTCD";
            }
        }

        public struct QuickCreateConfig
        {
            public const string Uid = "BOY_23_QCCFG";

            public struct Fields
            {
                public const string UseQuickCreateItem = "BOY_UCCITM";
                public const string UseQuickCreateBp = "BOY_UCCBP";

                public const string UseQuickCreateBpBothBillToAndShipToAddress = "BOY_BP_UBTANDST";

                public const string NumberOfFieldsPerColumn = "BOY_BP_NOFPC";

                public const string CheckFederalTaxIdDuplicates = "BOY_BP_CFTID";
            }
        }

        public struct QuickCreateCustomizedBpFields
        {
            public const string Uid = "BOY_23_QCCBF";

            public struct Fields
            {
                public const string ItemUid = "BOY_ITEMUID";
                public const string Position = "BOY_POSITION";
                public const string Udf = "BOY_UDF";
            }
        }

        /// <summary>
        /// Same field names as the business partner table above; only the table Uid separates item
        /// layouts from BP layouts.
        /// </summary>
        public struct QuickCreateCustomizedItemFields
        {
            public const string Uid = "BOY_23_QCCIF";

            public struct Fields
            {
                public const string ItemUid = "BOY_ITEMUID";
                public const string Position = "BOY_POSITION";
                public const string Udf = "BOY_UDF";
            }
        }

        public struct QuickCreateProviderIdentifier
        {
            public const string Uid = "BOY_23_QCPI";

            public struct Fields
            {
                public const string ProviderCode = "BOY_PROVIDER";
                public const string BpCode = "BOY_BPCODE";
                public const string BpProviderUid = "BOY_BPPROVIDERUID";
                public const string LastUpdated = "BOY_LASTUPDATED";
            }
        }

        public struct QuickCreateXmlHash
        {
            public const string Uid = "BOY_23_QCXH";

            public struct Fields
            {
                public const string LanguageIdentifier = "BOY_XMLLI";
                public const string XmlHash = "BOY_XMLHASH";
                public const string DatabaseName = "BOY_DBNAME";
                public const string FormType = "BOY_FORMTYPE";
            }
        }
    }

    /// <summary>
    /// Codes are strings of one digit, compared as text and not as numbers.
    /// </summary>
    public struct SearchType
    {
        public const string Phone = "1";
        public const string Name = "2";
        public const string Address = "3";
        public const string FederalTaxId = "4";
        public const string UniqueProviderId = "5";
    }

    /// <summary>
    /// Subscription codes put the provider code first and then 1 for private or 2 for business, for
    /// example "31" and "32" under code "3".
    /// </summary>
    public struct Provider
    {
        public struct Brønnøysundregistrene
        {
            public const string Code = "2";
        }

        public struct CompanyHouse
        {
            public const string Code = "4";
        }

        public struct Graydon
        {
            public const string Code = "5";

            public struct SubscriptionType
            {
                public const string Private = "51";
                public const string Business = "52";
            }
        }

        public struct NnMarkedsdata
        {
            public const string Code = "3";

            public struct SubscriptionType
            {
                public const string Private = "31";
                public const string Business = "32";
            }
        }
    }
}
