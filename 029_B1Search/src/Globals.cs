/*
 * Holds the string identifiers used for menu entries, for user-defined tables and their fields,
 * and for the user-defined object. The nested structs contain only constants and serve as named
 * groups, as in Tables.DefaultUserSearch.Fields.Items.
 */
namespace B1Search
{
    /// <summary>
    /// Menu unique IDs, each value in this struct different from all the others.
    /// </summary>
    public struct MenuItems
    {
        public const string Configuration = "BOY_63_CONFIG";
        public const string ConfigurationViaRightClick = "BOY_63_CONFIGR";
        public const string B1Search = "BOY_63_01";

        public const string ForceLoadOfUserControls = "BOY_63_FORCEUC";
        public const string ForceWriteBackOfUserControls = "BOY_63_FORCEUCBACK";

        /// <summary>
        /// Entries are grouped by the kind of result they act on. Several groups have their own
        /// OpenBusinessPartner, each with its own ID, so the constant has to be picked from the
        /// group matching the result kind.
        /// </summary>
        public struct RightClickSearch
        {
            public struct Activity
            {
                public const string OpenActivity = "BOY_63_18";
                public const string OpenBusinessPartner = "BOY_63_17";
            }

            public struct BusinessPartner
            {
                public const string OpenBusinessPartner = "BOY_63_16";

                public const string NewActivity = "BOY_63_02";
                public const string NewServiceCall = "BOY_63_03";
                public const string NewArInvoice = "BOY_63_04";
                public const string NewApInvoice = "BOY_63_05";
                public const string NewSalesQuotation = "BOY_63_06";
                public const string NewSalesOrder = "BOY_63_07";
                public const string NewPurchaseOrder = "BOY_63_08";
                public const string NewDelivery = "BOY_63_09";
                public const string NewGoodsReceiptPo = "BOY_63_10";
                public const string NewArCreditMemo = "BOY_63_11";
                public const string NewApCreditMemo = "BOY_63_12";
                public const string NewOutgoingPayment = "BOY_63_13";
                public const string NewIngoingPayment = "BOY_63_14";
                public const string NewSalesOpportunity = "BOY_63_15";
                public const string NewPurchaseQuotation = "BOY_63_33";
            }

            public struct Document
            {
                public const string OpenDocument = "BOY_63_31"; 
                public const string OpenBusinessPartner = "BOY_63_32";
            }

            public struct Employee
            {
                public const string OpenEmployee = "BOY_63_30";
            }

            public struct IncomingPayment
            {
                public const string OpenIncomingPayment = "BOY_63_22";
                public const string OpenBusinessPartner = "BOY_63_23";
            }

            public struct Item
            {
                public const string OpenItem = "BOY_63_19";
            }

            public struct OutgoingPayment
            {
                public const string OpenOutgoingPayment = "BOY_63_24";
                public const string OpenBusinessPartner = "BOY_63_25";
            }

            public struct Production
            {
                public const string OpenProductionOrder = "BOY_63_26";
                public const string OpenItem = "BOY_63_27";
            }

            public struct SalesOpportunity
            {
                public const string OpenSalesOpportunity = "BOY_63_20";
                public const string OpenBusinessPartner = "BOY_63_21";
            }

            public struct ServiceCall
            {
                public const string OpenServiceCall = "BOY_63_28";
                public const string OpenBusinessPartner= "BOY_63_29";
            }
        }
    }

    public struct Tables
    {
        public struct Configuration
        {
            public const string Uid = "BOY_63_CONFIG";

            /// <summary>
            /// SearchResultLimit is the only field listed for this table.
            /// </summary>
            public struct Fields
            {
                public const string SearchResultLimit = "BOY_63_SRL";
            }
        }

        /// <summary>
        /// Holds one row per user, keyed by user name in Code, with the saved search option flags,
        /// date range and custom search list.
        /// </summary>
        public struct DefaultUserSearch
        {
            public const string Uid = "BOY_63_0";

            /// <summary>
            /// SaveTo writes all twenty of these fields, while GetUserDefault reads all of them
            /// except UserCode. The values must stay equal to the literal column names in
            /// GetUserDefault, which spells them out instead of using these constants.
            /// </summary>
            public struct Fields
            {
                public const string CustomerEquipmentCard = "BOY_63_CEC";
                public const string ServiceContract = "BOY_63_SERCON";
                public const string UserCode = "BOY_63_USERCODE";
                public const string OnlyMyData = "BOY_63_ONLYMYDATA";
                public const string AlsoClosedData = "BOY_63_ALSOCLOSED";
                public const string FromDate = "BOY_63_FROM_DATE";
                public const string ToDate = "BOY_63_TO_DATE";
                public const string BusinessPartners = "BOY_63_BPS";
                public const string Items = "BOY_63_ITEMS";
                public const string Employees = "BOY_63_EMPLOYEES";
                public const string Production = "BOY_63_PRODUCTION";
                public const string ArDocuments = "BOY_63_AR_DOCS";
                public const string ApDocuments = "BOY_63_AP_DOCS";
                public const string ArDocumentLines = "BOY_63_AR_DOCSL";
                public const string ApDocumentLines = "BOY_63_AP_DOCSL";
                public const string SalesOpportunities = "BOY_63_SALES_OPP";
                public const string ServiceCalls = "BOY_63_SERVICE_CLS";
                public const string Activities = "BOY_63_ACTIVITIES";
                public const string IncomingPayments = "BOY_63_INPAYMENTS";
                public const string OutgoingPayments = "BOY_63_OUTPAYMENTS";
                public const string CustomSearches = "BOY_63_CUSTOMSE";
            }
        }

        /// <summary>
        /// This UID is the same string as Udo.SearchCustomization, but they are separate constants,
        /// so changing one does not change the other.
        /// </summary>
        public struct SearchCustomization
        {
            public const string Uid = "BOY_63_SCONFIG";

            public struct Fields
            {
                public const string Remarks = "BOY_RMKS";
                public const string Category = "BOY_CATE";
                public const string GroupName = "BOY_GNAME";
                public const string SearchType = "BOY_STYPE";
                public const string CanDelete = "BOY_CANDELETE";
                public const string Active = "BOY_ACTIVE";
                public const string Sql = "BOY_SQL";
                public const string ResultString = "BOY_RESTRING";
                public const string UniversalFunction = "BOY_UFUNCTION";
                public const string ActivatorString = "BOU_ACSTRING";
                public const string Users = "BOY_USR";
                public const string UserSettings = "BOY_USRS";
            }
        }
    }

    /// <summary>
    /// Identifier of the user-defined object for search customizations.
    /// </summary>
    public struct Udo
    {
        public const string SearchCustomization = "BOY_63_SCONFIG";
    }


}
