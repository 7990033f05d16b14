/*
 * Gathers form type IDs as string constants, grouped by nested structs that act only as naming
 * scopes, and adds lookups over them. IsPurchaseDocument and IsSalesDocument match a form type
 * against fixed case lists, and IsSalesOrPurchaseDocument ORs the two. GetFromTable turns a table
 * code into one of these constants. Everything is a compile-time constant except a few static
 * string fields. The helpers depend only on their argument, except for GetFromTable's OJDT case,
 * which reads SBO.QuariFen.Addon.CurrentDatabaseLocalization at call time. Several names in
 * different areas share one value, so a form type string does not always tell which name it came
 * from.
 */
namespace SBO.ID
{
    /// <summary>
    /// A struct with no instance fields; it and every nested struct only scope constants and static
    /// members, so nothing here needs to be created.
    /// </summary>
    public struct FormType
    {
        /// <summary>
        /// IDs are strings, and the switches below compare them by exact ordinal match, so "142", "
        /// 142" and "0142" are different keys.
        /// </summary>
        public const string SerialNumberSetup = "21";
        public const string SerialNumberSelection = "25";
        public const string BatchNumberSelection = "42";
        public const string FreightCharges = "3007";
        public const string Translations = "60422";
        public const string MessageBox = "0";
        public const string MainMenu = "169";
        public const string LockScreen = "821";
        public const string FormSettingsNormal = "998";
        public const string MessagesAndAlerts = "198";
        public const string PaymentMeansIn = "146";
        public const string PaymentMeansOut = "196";
        public const string Calendar = "40005";
        public const string DocumentTransferWizard = "425";
        public const string OpeningAndClosingRemarks = "60072";
        public const string ProcurementConfirmationWizard = "540010007";
        public const string ChangeLog = "285";

        // Short names some parts use for screens listed under their menu area below.
        public const string SalesOpportunity = SalesOpportunities.SalesOpportunity;
        /// <summary>
        /// Each alias is a const taken from its area at compile time, so it always equals that
        /// value; ServiceCall here is "60110", the same as Service.ServiceCall.
        /// </summary>
        public const string ServiceCall = Service.ServiceCall;
        public const string ServiceContract = Service.ServiceContract;
        public const string KnowledgeBase = Service.SolutionsKnowledgeBase;
        public const string Activity = BusinessPartners.Activity;
        /// <summary>
        /// Inventory here resolves to the top-level FormType.Inventory, not
        /// Administration.Setup.Inventory, because lookup from FormType's scope finds the outer
        /// struct first; InventoryTransfer is "940" and InventoryTransferRequest is "1250000940".
        /// </summary>
        public const string InventoryTransfer = Inventory.InventoryTransactions.StockTransfer;
        public const string InventoryTransferRequest = Inventory.InventoryTransactions.StockTransferRequest;
        public const string GoodsReceipt = Inventory.InventoryTransactions.GoodsReceipt;
        public const string GoodsIssue = Inventory.InventoryTransactions.GoodsIssue;
        public const string PickList = Inventory.PickAndPack.PickList;
        public const string ProductionOrder = Production.ProductionOrder;
        public const string Bom = Production.BillOfMaterials;
        
        /// <summary>
        /// None of the values under Administration is matched by the document checks or returned by
        /// GetFromTable; they are only read by name.
        /// </summary>
        public struct Administration
        {
            public const string ChooseCompany = "820";
            public const string ChooseCompanyNew = "70";
            public const string ChooseCompanyNewPostingPeriod = "636";
            public const string AlertManagement = "202";
            
            public struct SystemInitialization
            {
                public const string CompanyDetails = "136";
                /// <summary>
                /// PostingPeriods is a static field, not a const: it is read at run time, can be
                /// reassigned, and cannot be used as a switch case label or inside another const.
                /// </summary>
                public static string PostingPeriods = "1596";
                public const string PrintPreferences = "183";

                /// <summary>
                /// Two nested structs here both name a member Header, so Header only has meaning
                /// with its struct path: AdditionalAuthorizationCreator.Header is "60750" but
                /// GeneralAuthorisations.Header is "951".
                /// </summary>
                public struct Authorisations
                {
                    public const string DataOwnershipAuthorisation = "60214";
                    public const string DataOwnershipExceptions = "60215";

                    public struct AdditionalAuthorizationCreator
                    {
                        public const string Header = "60750";
                        public const string AdditionalAuthorizationformId = "60751";
                    }

                    public struct GeneralAuthorisations
                    {
                        public const string Header = "951";
                        public const string EncryptionTable = "989";
                    }
                }

                public struct DocumentNumbering
                {
                    public const string Header = "138";
                    public const string NameChange = "427";
                    public const string SeriesSetup = "185";
                }

                public struct DocumentSettings
                {
                    public const string Header = "228";               
                }

                public struct GeneralSettings
                {
                    public const string Header = "138";                    
                }

                public struct OpeningBalances
                {
                    public const string GlAccountsOpeningBalances = "168";
                    public const string GlAccountsOpeningBalancesSelectionCriteria = "923";
                    public const string BpOpeningBalances = "430";
                    public const string BpOpeningBalancesSelectionCriteria = "922";
                    public const string OpeningBalance1099SelectionCriteria = "3907";
                    public const string R1099OpeningBalance = "3908";
                }
            }

            /// <summary>
            /// AddOnManager sits directly in AddOns while the other add-on forms sit one level
            /// deeper, so reaching "60057" takes the full path
            /// AddOns.AddOnAdministration.Registration.
            /// </summary>
            public struct AddOns
            {
                public const string AddOnManager = "60059";
                public struct AddOnAdministration
                {
                    public const string Header = "60058";
                    public const string Registration = "60057";
                    public const string SendNotification = "10060554";
                }                
            }

            public struct ApprovalProcedures
            {
                public const string ApprovalStages = "50101";
                public const string ApprovalTemplates = "50102";
                public const string ApprovalStatusReport = "50104";
                public const string ApprovalDecisionReport = "50107";
            }

            public struct ExchangeRatesAndIndexes
            {
                public const string Header = "866";
                public const string SetRateForSelectionCriteria = "8661";
            }

            public struct License
            {
                public const string LicenseAdministration = "60070";
                public const string AddOnIdentifierGenerator = "60021";
            }

            /// <summary>
            /// Banking, Financials and Inventory here reuse the names of top-level structs; code
            /// inside Setup that writes Banking gets Setup.Banking, so reaching the outer one from
            /// there needs FormType.Banking.
            /// </summary>
            public struct Setup
            {
                public struct Banking
                {
                    public const string Banks = "705";
                    public const string HouseBankAccounts = "60701";
                    public const string CreditCards = "424";
                    public const string CreditCardPayment = "436";
                    public const string CreditCardPaymentMethods = "435";
                    public const string CreditVendors = "878";
                    public const string BankChargesAllocationCodes = "10065047";
                    public const string PaymentMethods = "505";
                }

                public struct BusinessPartner
                {
                    public const string CustomerGroups = "174";
                }

                public struct Financials
                {
                    public const string EditChartOfAccountsSelectionCriteria = "751";
                    public const string EditChartOfAccounts = "750";
                    public const string GlAccountDetermination = "10000010";
                    public const string GlAccountDeterminationControlAccounts = "60200";
                    public const string AccountSegmentation = "64";
                    public const string Currencies = "148";
                    public const string TransactionCodes = "710";
                    public const string Projects = "711";
                    public const string PeriodIndicators = "65100";
                    public const string R1099Table = "779";
                    public const string DoubtfullDebts = "8018";

                    public struct TaxUs
                    {
                        public const string SalesTaxJuristrictionTypes = "713";
                        public const string SalesTaxJuristrictionsSelectionCriteria = "50";
                        public const string SalesTaxJuristrictions = "712";
                        public const string SalesTaxCodes = "51";
                    }
                }

                public struct General
                {
                    public const string PasswordAdministration = "12000005";
                    public const string Users = "20700";
                    public const string UserDefaults = "153";
                    public const string ChangePassword = "20701";
                    public const string SalesEmployee = "666";
                    public const string Territories = "20605";
                    public const string CommissionGroups = "664";
                    public const string PredefinedText = "60071";
                    public const string Languages = "60421";
                    public const string Freight = "890";
                }

                public struct Inventory
                {
                    public const string ItemGroups = "63";
                    public const string ShippingTypes = "899";
                    public const string Warehouses = "62";
                }
            }

            public struct Utilities
            {
                public const string UpdateControlReport = "5003";

                public struct CheckDocumentNumbering
                {
                    public const string SelectionCriteria = "520";
                    public const string Result = "530";
                }

                public struct PeriodEndClosing
                {
                    public const string SelectionCriteria = "60410";
                    public const string Result = "60414";
                    public const string Settings = "60411";
                }
            }
        }

        public struct Banking
        {
            public struct BankStatementsAndReconciliations
            {
                public struct Reconciliation
                {
                    public const string SelectionCriteria = "386";
                }
            }

            public struct Deposits
            {
                public const string PostDatedChequeDeposit = "612";
                public const string PostDatedCreditVoucherDeposit = "614";
                public const string Deposit = "606";
            }

            /// <summary>
            /// These two values equal those of Sales.DocumentPrinting and
            /// Purchasing.DocumentPrinting, so "184" or "191" alone does not say which area's name
            /// was meant.
            /// </summary>
            public struct DocumentPrinting
            {
                public const string SelectionCriteria = "184";
                public const string Result = "191";
            }
            
            /// <summary>
            /// IncommingPayments is the only member; GetFromTable returns it, "170", for the ORCT
            /// table code, and neither document check counts it.
            /// </summary>
            public struct IncommingPaymentsHeader
            {
                public const string IncommingPayments = "170";
            }
            
            /// <summary>
            /// OutgoingPayments, "426", is what GetFromTable returns for OVPM; the other IDs here
            /// are not reached by any lookup in this file.
            /// </summary>
            public struct OutgoingPaymentsHeader
            {
                public const string PaymentsDraftsReport = "655";
                public const string ChequesForPaymentDrafts = "850";
                public const string CheckAndRestorePreviousReconciliations = "841";
                public const string CheckForPayment = "854";
                public const string OutgoingPayments = "426";
                public const string ProcessExternalBankStatement = "385";
            }

            public struct PaymentSystem
            {
                public const string PaymentWizard = "504";
            }
        }

        public struct BusinessPartners
        {
            /// <summary>
            /// BusinessPartnersMasterData is returned for OCRD and Activity for OCLG; Activity is
            /// also aliased at the top of FormType.
            /// </summary>
            public const string BusinessPartnersMasterData = "134";
            public const string Activity = "651";
            public const string Campaign = "1320000022";
            
            public struct InternalReconciliations
            {
                public const string Reconciliation = "9459";
            }
        }

        public struct ChooseFromList
        {
            public const string Udo = "9999";
            public const string Account = "10000";
            public const string BusinessPartner = "10001";
            public const string Items = "10003";
            public const string DistributionRules = "10061";
            public const string Projects = "10062";
        }

        public struct Financials
        {
            public const string ReverseTransactions = "75";
            /// <summary>
            /// JournalEntry and JournalEntryUs are the two possible results for OJDT in
            /// GetFromTable, chosen by the current database localization.
            /// </summary>
            public const string JournalEntry = "392";
            public const string JournalEntryUs = "390";
            public const string PostingTemplates = "800";
            public const string RecurringPostings = "670";
            
            public struct ChartOfAccount
            {
                public const string Header = "804";
                public const string AccountDetails = "805";
            }

            /// <summary>
            /// Shares AccountDetails "805" with ChartOfAccount but has its own Header, "806" versus
            /// "804", so only the header ID differs between the two.
            /// </summary>
            public struct ChartOfAccountSegmentated
            {
                public const string Header = "806";
                public const string AccountDetails = "805";
            }

            public struct CostAccounting
            {
                public const string CostCentersSetup = "810";
            }

            /// <summary>
            /// Result and SelectionCriteria carry the same values, "750" and "751", as
            /// EditChartOfAccounts and EditChartOfAccountsSelectionCriteria under
            /// Administration.Setup.Financials.
            /// </summary>
            public struct EditChartOfAccounts
            {
                public const string Result = "750";
                public const string SelectionCriteria = "751";
            }

            /// <summary>
            /// JournalVoucherEntry, "393", is returned by GetFromTable for OBTF, while Header is
            /// not used by any lookup here.
            /// </summary>
            public struct JournalVouchers
            {
                public const string Header = "229";
                public const string JournalVoucherEntry = "393";
            }
        }

        public struct HumanResources
        {
            public const string EmployeeMasterData = "60100";
            public const string EmployeeAbsenceinformation = "60101";
            public const string EmployeeEducation = "60102";
            public const string EmployeeReviews = "60103";
            public const string EmployeePreviousEmployment = "60104";     
        }

        /// <summary>
        /// ItemMasterData, "150", is what GetFromTable returns for OITM; the transaction IDs below
        /// feed the OIGN, OIGE and OWTR cases and the top-level aliases.
        /// </summary>
        public struct Inventory
        {
            public const string ItemMasterData = "150";
            public struct InventoryTransactions
            {
                public const string GoodsReceipt = "721";
                public const string GoodsIssue = "720";
                public const string StockTransferRequest = "1250000940";
                public const string StockTransfer = "940";
                public const string RecurringTransactions = "540010036";
                public const string RecurringTransactionTemplates = "540010035";
                /// <summary>
                /// InventoryOpeningBalance, CycleCountRecommendations and StockReevaluation are
                /// static fields rather than consts, so unlike their neighbours they cannot serve
                /// as case labels or initialise other consts.
                /// </summary>
                public static string InventoryOpeningBalance = "1474000005";
                public static string CycleCountRecommendations = "1474000013";
                public static string StockReevaluation = "70001";
                public const string OpeningBalanceTrackingPosting = "907";
                public const string InventoryTracking = "840";
                public const string InventoryPosting = "902";

                /// <summary>
                /// InventoryPosting here, "1474000006", differs from
                /// InventoryTransactions.InventoryPosting, "902", even though the member names
                /// match; the enclosing struct decides which is meant.
                /// </summary>
                public struct InventoryCountingTransactions
                {
                    public const string InventoryCounting = "1474000001";
                    public const string InventoryPosting = "1474000006";
                }
            }

            public struct InventoryReports
            {
                public const string LastPriceReport = "96";               
            }

            public struct PickAndPack
            {
                public const string PickListDetails = "60020";
                public const string PickAndPackManagerSelectionCriteria = "80";
                public const string PickAndPackManager = "81";
                public const string PickList = "85";
                /// <summary>
                /// Holds the same value as PickListDetails, "60020", so comparing a form type
                /// against either name gives the same result.
                /// </summary>
                public const string PickListCreationWindow = "60020";
                public const string PickListGenerationWizard = "1470000152";
            }

            /// <summary>
            /// PriceLists sits directly here and the special-price forms in SpecialPrices; none of
            /// these values is checked or returned by the helpers below.
            /// </summary>
            public struct PriceListsHeader
            {
                public const string PriceLists = "155";
                public const string PeriodAndVolumeDiscounts = "640";
                
                public struct SpecialPrices
                {
                    public const string SpecialPricesForBusinessPartner = "668";
                    public const string CopySpecialPricesToSelectionCriteria = "336";
                    public const string UpdateSpecialPricesGlobally = "339";
                    public const string DiscountGroups = "958";
                    public const string UpdateParentItemPricesGlobally = "65018";
                }
            }
        }

        public struct Mrp
        {
            public const string Forecasts = "65201";
            public const string MrpWizard = "65000";
        }

        /// <summary>
        /// Four of these five values also appear in Tools.PrintLayoutDesigner under longer names,
        /// e.g. Editor and PrintLayoutDesignerEditor are both "60500"; LayoutSelectionWindow,
        /// "60213", appears only here.
        /// </summary>
        public struct PrintLayoutDesigner
        {
            public const string DocumentProperties = "60401";
            public const string LayoutSelectionWindow = "60213";
            public const string Editor = "60500";
            public const string EditorFieldIndex = "60550";
            public const string EditorProperties = "60551";
        }
        
        /// <summary>
        /// BillOfMaterials and ProductionOrder are aliased at the top of FormType as Bom and
        /// ProductionOrder, and GetFromTable returns them for OITT and OWOR.
        /// </summary>
        public struct Production
        {
            public const string BillOfMaterials = "672";
            public const string ProductionOrder = "65211";
            public const string ReceiptFromProduction = "65214";
            public const string IssueForProduction = "65213";
        }
        /// <summary>
        /// Purchasing mirrors the Sales member names with different IDs for the documents, e.g.
        /// Order is "142" here and "139" in Sales. AddressComponent, BlanketAgreement and the
        /// DocumentDraft and DocumentPrinting values are the same in both areas.
        /// </summary>
        public struct Purchasing
        {
            public const string Quotation = "540000988";
            public const string BlanketAgreement = "1250000100";
            public const string AddressComponent = "13000000";
            public const string Order = "142";
            public const string GoodsReceiptPo = "143";
            public const string GoodsReturn = "182";
            public const string DownPaymentRequest = "65309";
            public const string DownPaymentInvoice = "65301";
            public const string Invoice = "141";
            public const string CreditMemo = "181";
            public const string ReserveInvoice = "60092";
            public const string LandedCosts = "992";
            /// <summary>
            /// Request, BlanketAgreement and LandedCosts are Purchasing forms that
            /// IsPurchaseDocument does not list, so it returns false for "1470000200", "1250000100"
            /// and "992".
            /// </summary>
            public const string Request = "1470000200";

            /// <summary>
            /// Neither document check matches "3001" or "3002", so a draft form type counts as
            /// neither a sales nor a purchase document.
            /// </summary>
            public struct DocumentDraft
            {
                public const string SelectionCriteria = "3001";
                public const string Result = "3002";
            }

            public struct DocumentPrinting
            {
                public const string SelectionCriteria = "184";
                public const string Result = "191";
            }

            public struct PurchasingReports
            {
                public const string OpenItemsList = "152";

                public struct PurchaseAnalysis
                {
                    public const string SelectionCriteria = "870";
                }

                public struct VendorLiabilitiesAging
                {
                    public const string SelectionCriteria = "963";
                    public const string Result = "965";
                }
            }
        }
        /// <summary>
        /// ResourceMasterData, "90000", is the only Resources value GetFromTable returns, for ORSC.
        /// </summary>
        public struct Resources
        {
            public const string ResourceMasterData = "90000";
            public const string ResourceCapacity = "1880000000";
            public const string SetDailyInternalCapacities = "1880000001";
        }
        /// <summary>
        /// Each Sales document ID that IsSalesDocument lists is also one GetFromTable can return,
        /// except DownPaymentRequest, InvoiceAndPayments and ReserveInvoice.
        /// </summary>
        public struct Sales
        {
            public const string AddressComponent = "13000000";
            public const string BlanketAgreement = "1250000100";
            public const string Quotation = "149";
            public const string Order = "139";
            public const string Delivery = "140";
            public const string Return = "180";
            public const string DownPaymentRequest = "65308";
            public const string DownPaymentInvoice = "65300";
            public const string Invoice = "133";
            public const string InvoiceAndPayments = "60090";
            public const string CreditMemo = "179";
            public const string ReserveInvoice = "60091";
            /// <summary>
            /// DocumentGenerationWizard, DunningWizard and LineDetailsWindow are Sales forms that
            /// IsSalesDocument does not list, so it returns false for them.
            /// </summary>
            public const string DocumentGenerationWizard = "953";
            public const string DunningWizard = "60014";
            public const string LineDetailsWindow = "65088";

            public struct DocumentDraft
            {
                public const string SelectionCriteria = "3001";
                public const string Result = "3002";
            }

            public struct DocumentPrinting
            {
                public const string SelectionCriteria = "184";
                public const string Result = "191";
            }

            /// <summary>
            /// OpenItemsList, "152", equals Purchasing.PurchasingReports.OpenItemsList. The nested
            /// report structs pair a SelectionCriteria ID with a Result ID, but SalesAnalysis has
            /// only the former.
            /// </summary>
            public struct SalesReports
            {
                public const string OpenItemsList = "152";

                public struct Backorder
                {
                    public const string SelectionCriteria = "10065065";
                    public const string Result = "10065066";
                }

                public struct CustomerReceivablesAging
                {
                    public const string SelectionCriteria = "962";
                    public const string Result = "964";
                }

                public struct SalesAnalysis
                {
                    public const string SelectionCriteria = "857";
                }
            }
        }

        /// <summary>
        /// Wraps one ID, "320", which is aliased at the top of FormType and returned by
        /// GetFromTable for OOPR.
        /// </summary>
        public struct SalesOpportunities
        {
            public const string SalesOpportunity = "320";
        }
        
        /// <summary>
        /// ServiceCall, ServiceContract and SolutionsKnowledgeBase are aliased at the top of
        /// FormType; CustomerEquipmentCard is reached only through this struct and GetFromTable's
        /// OINS case.
        /// </summary>
        public struct Service
        {
            public const string ServiceCall = "60110";
            public const string CustomerEquipmentCard = "60150";
            public const string ServiceContract = "60126";
            public const string SolutionsKnowledgeBase = "60120";
        }
        
        public struct Tools
        {
            public struct PrintLayoutDesigner
            {
                public const string PrintLayoutDesignerEditor = "60500";
                public const string PrintLayoutDesignerIndex = "60550";
                public const string PrintLayoutDesignerItemProperties = "60551";
                public const string PrintLayoutDesignerDocumentProperties = "60401";
            }

            public struct Queries
            {
                public const string QueryGenerator = "115";
            }
        }

        /// <summary>
        /// Returns true when formType equals one of the listed Purchasing document IDs or the
        /// literal "65306", and false otherwise; a null or unknown string falls to default. For
        /// example, "142" (Purchasing.Order) gives true, while "139" (Sales.Order) gives false.
        /// </summary>
        public static bool IsPurchaseDocument(string formType)
        {
            // Case labels must be compile-time constants, so only const members can appear here; a
            // static field such as PostingPeriods could not.
            switch (formType)
            {
                case Purchasing.CreditMemo:
                case Purchasing.DownPaymentInvoice:
                case Purchasing.DownPaymentRequest:
                case Purchasing.GoodsReceiptPo:
                case Purchasing.GoodsReturn:
                case Purchasing.Invoice:
                case Purchasing.Order:
                case Purchasing.Quotation:
                case Purchasing.ReserveInvoice:
                // Matched as a literal with no named constant in this struct, so renaming or
                // changing constants does not affect it.
                case "65306":
                    {
                        return true;
                    }

                default:
                    {
                        return false;
                    }
            }
        }

        /// <summary>
        /// Mirrors IsPurchaseDocument for Sales: true for the ten named Sales document IDs and five
        /// literals, and false for anything else, null included; "133" gives true, while "953"
        /// gives false.
        /// </summary>
        public static bool IsSalesDocument(string formType)
        {
            switch (formType)
            {
                case SBO.ID.FormType.Sales.CreditMemo:
                case SBO.ID.FormType.Sales.Delivery:
                case SBO.ID.FormType.Sales.DownPaymentInvoice:
                case SBO.ID.FormType.Sales.DownPaymentRequest:
                case SBO.ID.FormType.Sales.Invoice:
                case SBO.ID.FormType.Sales.InvoiceAndPayments:
                case SBO.ID.FormType.Sales.Order:
                case SBO.ID.FormType.Sales.Quotation:
                case SBO.ID.FormType.Sales.Return:
                case SBO.ID.FormType.Sales.ReserveInvoice:
                // These literals have no named constant in this struct; they run consecutively
                // except for "65306", which IsPurchaseDocument matches instead.
                case "65302":
                case "65303":
                case "65304":
                case "65305":
                case "65307":
                    {
                        return true;
                    }

                default:
                    {
                        return false;
                    }
            }
        }

        /// <summary>
        /// The two case lists share no value, so at most one check can be true; || stops after
        /// IsSalesDocument when it matches, so "133" never reaches IsPurchaseDocument.
        /// </summary>
        public static bool IsSalesOrPurchaseDocument(string formType)
        {
            return IsSalesDocument(formType) ||
                IsPurchaseDocument(formType);
        }

        /// <summary>
        /// Maps a table code to one form type constant. Matching is exact and case-sensitive, so
        /// "oinv", " OINV" or null return null, as does any code not listed; callers must handle a
        /// null result.
        /// </summary>
        public static string GetFromTable(string table)
        {
            switch (table)
            {
                case "ORIN": return SBO.ID.FormType.Sales.CreditMemo;
                case "ODLN": return SBO.ID.FormType.Sales.Delivery;
                // ODPI and ODPO split the down payment invoice between Sales, "65300", and
                // Purchasing, "65301"; no code here returns either DownPaymentRequest.
                case "ODPI": return SBO.ID.FormType.Sales.DownPaymentInvoice;
                case "ODPO": return SBO.ID.FormType.Purchasing.DownPaymentInvoice;
                case "OINV": return SBO.ID.FormType.Sales.Invoice;
                case "ORDN": return SBO.ID.FormType.Sales.Return;
                case "ORDR": return SBO.ID.FormType.Sales.Order;
                case "OQUT": return SBO.ID.FormType.Sales.Quotation;
                // ORCT and OVPM reach into Banking for the payment forms, "170" and "426", which
                // neither document check counts.
                case "ORCT": return SBO.ID.FormType.Banking.IncommingPaymentsHeader.IncommingPayments;
                case "OVPM": return SBO.ID.FormType.Banking.OutgoingPaymentsHeader.OutgoingPayments;
                case "OCLG": return SBO.ID.FormType.BusinessPartners.Activity;
                case "OCRD": return SBO.ID.FormType.BusinessPartners.BusinessPartnersMasterData;
                case "OCTR": return SBO.ID.FormType.Service.ServiceContract;
                case "OINS": return SBO.ID.FormType.Service.CustomerEquipmentCard;
                case "OIGE": return SBO.ID.FormType.Inventory.InventoryTransactions.GoodsIssue;
                case "OIGN": return SBO.ID.FormType.Inventory.InventoryTransactions.GoodsReceipt;
                case "OITM": return SBO.ID.FormType.Inventory.ItemMasterData;
                // OJDT is the only code whose result depends on state outside the argument, so the
                // same call can return different values when
                // SBO.QuariFen.Addon.CurrentDatabaseLocalization changes.
                case "OJDT":
                    {
                        // Ordinal, case-sensitive comparison: "US" gives JournalEntryUs, "390",
                        // while "us", null or any other localization gives JournalEntry, "392".
                        if (SBO.QuariFen.Addon.CurrentDatabaseLocalization == "US")
                        {
                            return SBO.ID.FormType.Financials.JournalEntryUs;
                        }

                        return SBO.ID.FormType.Financials.JournalEntry;
                    }

                case "OOPR":
                    {
                        return SBO.ID.FormType.SalesOpportunities.SalesOpportunity;
                    }

                case "OPDN": return SBO.ID.FormType.Purchasing.GoodsReceiptPo;
                case "OPCH": return SBO.ID.FormType.Purchasing.Invoice;
                case "OPOR": return SBO.ID.FormType.Purchasing.Order;
                case "OPQT": return SBO.ID.FormType.Purchasing.Quotation;
                case "OWTR": return SBO.ID.FormType.Inventory.InventoryTransactions.StockTransfer;
                case "OPKL": return SBO.ID.FormType.Inventory.PickAndPack.PickList;
                case "OSCL": return SBO.ID.FormType.Service.ServiceCall;
                case "OSLT": return SBO.ID.FormType.Service.SolutionsKnowledgeBase;
                case "OHEM": return SBO.ID.FormType.HumanResources.EmployeeMasterData;
                case "ORSC": return SBO.ID.FormType.Resources.ResourceMasterData;
                // ORCR returns RecurringPostings, "670", from Financials, not the inventory
                // RecurringTransactions forms.
                case "ORCR": return SBO.ID.FormType.Financials.RecurringPostings;
                case "ORPC": return SBO.ID.FormType.Purchasing.CreditMemo;
                case "ORPD": return SBO.ID.FormType.Purchasing.GoodsReturn;
                case "OITT": return SBO.ID.FormType.Production.BillOfMaterials;
                case "OBTF": return SBO.ID.FormType.Financials.JournalVouchers.JournalVoucherEntry;
                // OWOR returns ProductionOrder, "65211"; the other Production forms,
                // ReceiptFromProduction and IssueForProduction, have no table code here.
                case "OWOR": return SBO.ID.FormType.Production.ProductionOrder;
            }

            // Reached for every unlisted table code, since the switch has no default and each case
            // returns.
            return null;
        }
    }
}
