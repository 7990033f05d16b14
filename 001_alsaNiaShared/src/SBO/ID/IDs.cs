// Built copy: 026_SBO/src/ID (FormType.cs, ObjectType.cs hold supersets of these structs; SBO.ID.Table is built from SBO.ID.cs beside this file, linked into 026) - leave this file out of 001's project.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SBO.ID
{
    /// <summary> Stores form Ids
    /// </summary>
    internal struct FormType //540000006 - Quotations (540000988 - purch. quots. )
    {
        /// <summary>
        /// Form type ids are held as strings and compared by exact, case-sensitive string equality,
        /// so a value such as " 21" or "021" never equals SerialNumberSetup. Being const, each
        /// value is copied into the code that uses it when that code is built, so any code
        /// referring to a changed value has to be rebuilt.
        /// </summary>
        internal const string SerialNumberSetup = "21";
        internal const string SerialNumberSelection = "25";
        internal const string BatchNumberSelection = "42";
        internal const string FreightCharges = "3007";
        internal const string Translations = "60422";
        /// <summary>
        /// MessageBox holds "0", and it is compared like every other id here, with no special
        /// handling in the checks below.
        /// </summary>
        internal const string MessageBox = "0";
        internal const string MainMenu = "169";
        internal const string FormSettingsNormal = "998";
        internal const string MessagesAndAlerts = "198";
        internal const string PaymentMeansIn = "146";
        internal const string PaymentMeansOut = "196";
        internal const string Calendar = "40005";
        internal const string DocumentTransferWizard = "425";
        internal const string OpeningAndClosingRemarks = "60072";
        internal const string ProcurementConfirmationWizard = "540010007";
        internal const string ChangeLog = "285";

        /// <summary>
        /// Nested structs have no instance fields and only group the constants by area. Callers
        /// reach a value through its full path, for example FormType.Administration.ChooseCompany,
        /// and the same name in two branches can carry different values.
        /// </summary>
        internal struct Administration
        {
            internal const string ChooseCompany = "820";
            internal const string ChooseCompanyNew = "70";
            internal const string ChooseCompanyNewPostingPeriod = "636";
            internal const string AlertManagement = "202";
            /// <summary>
            /// Nesting can go several levels deep. Authorisations and its sub-structs sit inside
            /// SystemInitialization, which sits inside Administration.
            /// </summary>
            internal struct SystemInitialization
            {
                internal const string CompanyDetails = "136";
                internal const string PrintPreferences = "183";

                /// <summary>
                /// PostingPeriods is a static field rather than a const. Its value is read at run
                /// time, any code in the assembly can reassign it, and it cannot be used as a case
                /// label in a switch such as the document checks at the end of this struct.
                /// </summary>
                internal static string PostingPeriods = "1596";
                /// <summary>
                /// Groups the authorisation forms. The two levels below split additional
                /// authorisations from general ones, and each level has its own Header id.
                /// </summary>
                internal struct Authorisations
                {
                    internal const string DataOwnershipAuthorisation = "60214";
                    internal const string DataOwnershipExceptions = "60215"; //Opened from data ownership

                    /// <summary>
                    /// Header is the list form, and the second id is the form opened from that list
                    /// to define a single entry.
                    /// </summary>
                    internal struct AdditionalAuthorizationCreator
                    {
                        internal const string Header = "60750"; //Additional Authorizations List
                        internal const string AdditionalAuthorizationformId = "60751"; //Additional Authorization - form is opened for data definition
                    }

                    internal struct GeneralAuthorisations
                    {
                        internal const string Header = "951";
                        internal const string EncryptionTable = "989";                        
                    }
                }

                /// <summary>
                /// A Header constant marks the main form of its group. Other members of the group
                /// are forms opened from or alongside it.
                /// </summary>
                internal struct DocumentNumbering
                {
                    internal const string Header = "138";
                    internal const string NameChange = "427";
                    internal const string SeriesSetup = "185";
                }

                internal struct DocumentSettings
                {
                    internal const string Header = "228";
                }

                internal struct GeneralSettings
                {
                    internal const string Header = "138";
                }

                /// <summary>
                /// Opening balances come in pairs: a selection-criteria form and the form showing
                /// the chosen balances. This holds for both G/L accounts and business partners.
                /// </summary>
                internal struct OpeningBalances
                {
                    internal const string GlAccountsOpeningBalances = "168";
                    internal const string GlAccountsOpeningBalancesSelectionCriteria = "923";
                    internal const string BpOpeningBalances = "430";
                    internal const string BpOpeningBalancesSelectionCriteria = "922";
                    
                    /// <summary>
                    /// Both the 1099 selection criteria and the R1099 opening balance form follow
                    /// the same pairing as the entries above them.
                    /// </summary>
                    internal const string OpeningBalance1099SelectionCriteria = "3907";
                    internal const string R1099OpeningBalance = "3908";
                }
            }


            /// <summary>
            /// AddOnManager sits directly under AddOns, while the administration forms sit one
            /// level deeper under their own Header.
            /// </summary>
            internal struct AddOns
            {
                internal const string AddOnManager = "60059";
                
                internal struct AddOnAdministration
                {
                    internal const string Header = "60058";
                    internal const string Registration = "60057";
                    internal const string SendNotification = "10060554"; //Sending notification for reregistration
                }
            }

            /// <summary>
            /// Each approval form has its own id here. None of them appears in the sales or
            /// purchase document checks.
            /// </summary>
            internal struct ApprovalProcedures
            {
                internal const string ApprovalStages = "50101";
                internal const string ApprovalTemplates = "50102";
                internal const string ApprovalStatusReport = "50104";
                internal const string ApprovalDecisionReport = "50107"; //confirm all sales and purchase approvals
            }

            /// <summary>
            /// SetRateForSelectionCriteria is a separate form id from Header. Code reacting to the
            /// exchange rate form has to check whichever of the two it handles.
            /// </summary>
            internal struct ExchangeRatesAndIndexes
            {
                internal const string Header = "866";
                internal const string SetRateForSelectionCriteria = "8661";
            }

            /// <summary>
            /// Holds the license administration form and the add-on identifier generator form.
            /// </summary>
            internal struct License
            {
                internal const string LicenseAdministration = "60070";
                internal const string AddOnIdentifierGenerator = "60021";
            }

            /// <summary>
            /// Setup is split again by area: business partner, financials, general and inventory.
            /// </summary>
            internal struct Setup
            {
                internal struct BusinessPartner
                {
                    internal const string CustomerGroups = "174";
                }

                /// <summary>
                /// EditChartOfAccountsSelectionCriteria and EditChartOfAccounts carry the same
                /// values as FormType.Financials.EditChartOfAccounts.SelectionCriteria and Result.
                /// A form type therefore matches both paths, and the path chosen does not change a
                /// comparison.
                /// </summary>
                internal struct Financials
                {
                    internal const string EditChartOfAccountsSelectionCriteria = "751";
                    internal const string EditChartOfAccounts = "750";
                    internal const string GlAccountDetermination = "10000010";
                    internal const string GlAccountDeterminationControlAccounts = "60200";
                    internal const string AccountSegmentation = "64";
                    internal const string Currencies = "148";
                    internal const string TransactionCodes = "710";
                    internal const string Projects = "711";
                    internal const string PeriodIndicators = "65100";
                    internal const string R1099Table = "779";
                    internal const string DoubtfullDebts = "8018"; //Doubtfull Debts            

                    /// <summary>
                    /// TaxUs groups the sales tax setup forms, with a selection-criteria form next
                    /// to the jurisdiction form it leads to.
                    /// </summary>
                    internal struct TaxUs
                    {
                        internal const string SalesTaxJuristrictionTypes = "713";
                        internal const string SalesTaxJuristrictionsSelectionCriteria = "50";
                        internal const string SalesTaxJuristrictions = "712";
                        internal const string SalesTaxCodes = "51";
                    }
                }

                /// <summary>
                /// General setup forms such as users, passwords, sales employees and languages.
                /// Freight here is a different id from the top-level FreightCharges form.
                /// </summary>
                internal struct General
                {
                    internal const string PasswordAdministration = "12000005";
                    internal const string Users = "20700";
                    internal const string UserDefaults = "153";
                    internal const string ChangePassword = "20701";
                    internal const string SalesEmployee = "666";
                    internal const string Territories = "20605";
                    internal const string CommissionGroups = "664";
                    internal const string PredefinedText = "60071";
                    internal const string Languages = "60421";
                    internal const string Freight = "890"; //FreightCharges
                }

                /// <summary>
                /// Setup forms for item groups, shipping types and warehouses.
                /// FormType.Inventory.ItemMasterData is a separate branch.
                /// </summary>
                internal struct Inventory
                {
                    internal const string ItemGroups = "63";
                    internal const string ShippingTypes = "899";
                    internal const string Warehouses = "62";
                }
            }

            /// <summary>
            /// Utility forms often come as a SelectionCriteria form that opens a Result form. Code
            /// handling the whole flow has to react to both ids.
            /// </summary>
            internal struct Utilities
            {
                internal const string UpdateControlReport = "5003";
                internal struct CheckDocumentNumbering
                {
                    internal const string SelectionCriteria = "520";
                    internal const string Result = "530";
                }

                /// <summary>
                /// Period-end closing has three forms: selection criteria, result and settings.
                /// </summary>
                internal struct PeriodEndClosing
                {
                    internal const string SelectionCriteria = "60410";
                    internal const string Result = "60414";
                    internal const string Settings = "60411";
                }


            }
        }

        /// <summary>
        /// Inventory groups item master data, transactions, reports, pick and pack, and price
        /// lists.
        /// </summary>
        internal struct Inventory
        {
            internal const string ItemMasterData = "150";
            internal struct InventoryTransactions
            {
                internal const string GoodsReceipt = "721";
                internal const string GoodsIssue = "720";
                /// <summary>
                /// Long ids such as this one are still plain strings, so length does not matter for
                /// comparison. Only exact text equality counts.
                /// </summary>
                internal const string StockTransferRequest = "1250000940";
                internal const string StockTransfer = "940";
                internal const string RecurringTransactions = "540010036";
                internal const string RecurringTransactionTemplates = "540010035";

                /// <summary>
                /// InventoryPosting in this struct holds a different value from
                /// InventoryCountingTransactions.InventoryPosting below, so the nesting path
                /// decides which form is matched.
                /// </summary>
                internal const string OpeningBalanceTrackingPosting = "907";
                internal const string InventoryTracking = "840";
                internal const string InventoryPosting = "902";
                /// <summary>
                /// InventoryOpeningBalance, CycleCountRecommendations and StockReevaluation are
                /// static fields, not consts. They can change at run time and cannot serve as
                /// switch case labels.
                /// </summary>
                internal static string InventoryOpeningBalance = "1474000005";

                internal static string CycleCountRecommendations = "1474000013";

                internal static string StockReevaluation = "70001";

                /// <summary>
                /// Counting forms are kept apart from the other inventory transactions. Their
                /// InventoryPosting must not be swapped for the outer one of the same name.
                /// </summary>
                internal struct InventoryCountingTransactions
                {
                    internal const string InventoryCounting = "1474000001";
                    internal const string InventoryPosting = "1474000006";
                }
            }

            internal struct InventoryReports
            {
                internal const string LastPriceReport = "96";
            }

            /// <summary>
            /// PickListDetails and PickListCreationWindow share one value. A form type equal to it
            /// matches both names, so a comparison cannot tell which name was meant.
            /// </summary>
            internal struct PickAndPack
            {
                internal const string PickListDetails = "60020";
                internal const string PickAndPackManagerSelectionCriteria = "80";
                internal const string PickAndPackManager = "81";
                internal const string PickList = "85";
                internal const string PickListCreationWindow = "60020";
                internal const string PickListGenerationWizard = "1470000152";
            }

            /// <summary>
            /// Price list forms, with special prices in a nested group that covers business partner
            /// prices, discount groups and global updates.
            /// </summary>
            internal struct PriceListsHeader
            {
                internal const string PriceLists = "155";
                internal const string PeriodAndVolumeDiscounts = "640";

                internal struct SpecialPrices
                {
                    internal const string SpecialPricesForBusinessPartner = "668";
                    internal const string CopySpecialPricesToSelectionCriteria = "336";
                    internal const string UpdateSpecialPricesGlobally = "339";
                    internal const string DiscountGroups = "958";
                    internal const string UpdateParentItemPricesGlobally = "65018";
                }
            }
        }

        /// <summary>
        /// Banking groups reconciliation, deposit, printing, payment and payment wizard forms.
        /// </summary>
        internal struct Banking
        {
            internal struct BankStatementsAndReconciliations
            {
                internal struct Reconciliation
                {
                    internal const string SelectionCriteria = "386";
                }
            }

            internal struct Deposits
            {
                internal const string PostDatedChequeDeposit = "612";
                internal const string PostDatedCreditVoucherDeposit = "614";
                internal const string Deposit = "606";
            }

            /// <summary>
            /// These document printing ids are the same as Sales.DocumentPrinting and
            /// Purchasing.DocumentPrinting. A match on them alone does not show which area opened
            /// the form.
            /// </summary>
            internal struct DocumentPrinting
            {
                internal const string SelectionCriteria = "184";
                internal const string Result = "191";
            }

            /// <summary>
            /// Incoming payments sit under their own Header struct, which makes the path
            /// FormType.Banking.IncommingPaymentsHeader.IncommingPayments.
            /// </summary>
            internal struct IncommingPaymentsHeader
            {
                internal const string IncommingPayments = "170";
            }

            /// <summary>
            /// Outgoing payment forms, including payment drafts, cheques for those drafts and the
            /// external bank statement form.
            /// </summary>
            internal struct OutgoingPaymentsHeader
            {
                internal const string PaymentsDraftsReport = "655";
                internal const string ChequesForPaymentDrafts = "850";
                internal const string CheckAndRestorePreviousReconciliations = "841";
                internal const string CheckForPayment = "854";
                internal const string OutgoingPayments = "426";
                internal const string ProcessExternalBankStatement = "385";

                
            }

            internal struct PaymentSystem
            {
                internal const string PaymentWizard = "504";
            }
        }

        /// <summary>
        /// Business partner master data and activity forms, with internal reconciliation nested
        /// below them.
        /// </summary>
        internal struct BusinessPartners
        {
            internal const string BusinessPartnersMasterData = "134";
            internal const string Activity = "651";
            
            internal struct InternalReconciliations
            {
                internal const string Reconciliation = "9459";
            }
        }

        /// <summary>
        /// Ids of the choose-from-list forms opened for user-defined objects, business partners,
        /// items and distribution rules.
        /// </summary>
        internal struct ChooseFromList
        {
            internal const string Udo = "9999";
            internal const string BusinessPartner = "10001";
            internal const string Items = "10003";
            internal const string DistributionRules = "10061";
        }

        /// <summary>
        /// JournalEntry and JournalEntryUs are separate ids. Code handling journal entry forms has
        /// to check each variant it supports.
        /// </summary>
        internal struct Financials
        {
            internal const string ReverseTransactions = "75";
            internal const string JournalEntry = "392";
            internal const string JournalEntryUs = "390";

            internal const string PostingTemplates = "800";
            internal const string RecurringPostings = "670";

            /// <summary>
            /// Both the plain and the segmented chart of accounts share the AccountDetails value
            /// but have different Header values. Only the Header tells them apart.
            /// </summary>
            internal struct ChartOfAccount
            {
                internal const string Header = "804";
                internal const string AccountDetails = "805";
            }

            internal struct ChartOfAccountSegmentated
            {
                internal const string Header = "806";
                internal const string AccountDetails = "805";
            }

            internal struct CostAccounting
            {
                internal const string CostCentersSetup = "810";
            }

            /// <summary>
            /// These values equal Administration.Setup.Financials.EditChartOfAccounts and
            /// EditChartOfAccountsSelectionCriteria, so either path gives the same comparison.
            /// </summary>
            internal struct EditChartOfAccounts
            {
                internal const string Result = "750";
                internal const string SelectionCriteria = "751";
            }

            /// <summary>
            /// Journal voucher list form and the form used to enter a single voucher.
            /// </summary>
            internal struct JournalVouchers
            {
                internal const string Header = "229";
                internal const string JournalVoucherEntry = "393";
            }
        }

        /// <summary>
        /// Each employee detail area has its own form id.
        /// </summary>
        internal struct HumanResources
        {
            internal const string EmployeeMasterData = "60100";
            internal const string EmployeeAbsenceinformation = "60101";
            internal const string EmployeeEducation = "60102";
            internal const string EmployeeReviews = "60103";
            internal const string EmployeePreviousEmployment = "60104";
        }

        /// <summary>
        /// Forecast and MRP wizard forms.
        /// </summary>
        internal struct Mrp
        {
            internal const string Forecasts = "65201";
            internal const string MrpWizard = "65000";
        }

        /// <summary>
        /// Every value here is repeated in Tools.PrintLayoutDesigner under longer names. Both paths
        /// match the same forms.
        /// </summary>
        internal struct PrintLayoutDesigner
        {
            internal const string DocumentProperties = "60401";
            internal const string LayoutSelectionWindow = "60213";
            internal const string Editor = "60500";
            internal const string EditorFieldIndex = "60550";
            internal const string EditorProperties = "60551";
        }

        /// <summary>
        /// Bill of materials and production order forms, plus the issue and receipt forms tied to
        /// production.
        /// </summary>
        internal struct Production
        {
            internal const string BillOfMaterials = "672";
            internal const string ProductionOrder = "65211";
            internal const string ReceiptFromProduction = "65214";
            internal const string IssueForProduction = "65213";
        }

        /// <summary>
        /// Only some of these ids count in IsPurchaseDocument. BlanketAgreement, AddressComponent,
        /// LandedCosts and Request are not listed there, so those forms return false.
        /// </summary>
        internal struct Purchasing
        {
            internal const string Quotation = "540000988";
            /// <summary>
            /// BlanketAgreement and AddressComponent hold the same values as in Sales. A form type
            /// check alone cannot say whether the purchasing or the sales form is open.
            /// </summary>
            internal const string BlanketAgreement = "1250000100";
            internal const string AddressComponent = "13000000";
            internal const string Order = "142";
            internal const string GoodsReceiptPo = "143";
            internal const string GoodsReturn = "182";
            internal const string DownPaymentRequest = "65309";
            internal const string DownPaymentInvoice = "65301";
            internal const string Invoice = "141";
            internal const string CreditMemo = "181";
            internal const string ReserveInvoice = "60092";
            internal const string LandedCosts = "992";
            internal const string Request = "1470000200";

            /// <summary>
            /// DocumentDraft and DocumentPrinting carry the same ids as their Sales counterparts.
            /// Code matching them needs other context to know which side it is on.
            /// </summary>
            internal struct DocumentDraft
            {
                internal const string SelectionCriteria = "3001";
                internal const string Result = "3002";
            }

            internal struct DocumentPrinting
            {
                internal const string SelectionCriteria = "184";
                internal const string Result = "191";
            }

            /// <summary>
            /// OpenItemsList has the same value as SalesReports.OpenItemsList. Purchase analysis
            /// and vendor liabilities aging follow the selection-criteria and result pattern.
            /// </summary>
            internal struct PurchasingReports
            {
                internal const string OpenItemsList = "152";
                
                internal struct PurchaseAnalysis
                {
                    internal const string SelectionCriteria = "870";
                }

                internal struct VendorLiabilitiesAging
                {
                    internal const string SelectionCriteria = "963";
                    internal const string Result = "965";
                }
            }
        }

        /// <summary>
        /// Resource master data and capacity forms.
        /// </summary>
        internal struct Resources
        {
            internal const string ResourceMasterData = "90000";
            internal const string ResourceCapacity = "1880000000";
            internal const string SetDailyInternalCapacities = "1880000001";
        }

        /// <summary>
        /// The sales documents listed in IsSalesDocument are Quotation, Order, Delivery, Return,
        /// both DownPayment forms, Invoice, InvoiceAndPayments, CreditMemo and ReserveInvoice. The
        /// wizards, LineDetailsWindow, BlanketAgreement and AddressComponent are not listed there.
        /// </summary>
        internal struct Sales
        {
            internal const string AddressComponent = "13000000";
            internal const string BlanketAgreement = "1250000100";
            internal const string Quotation = "149";
            internal const string Order = "139";
            internal const string Delivery = "140";
            internal const string Return = "180";
            internal const string DownPaymentRequest = "65308";
            internal const string DownPaymentInvoice = "65300";
            internal const string Invoice = "133";
            internal const string InvoiceAndPayments = "60090";
            internal const string CreditMemo = "179";
            internal const string ReserveInvoice = "60091";
            internal const string DocumentGenerationWizard = "953";
            internal const string DunningWizard = "60014";
            /// <summary>
            /// LineDetailsWindow is not a document form, so IsSalesDocument returns false for it.
            /// </summary>
            internal const string LineDetailsWindow = "65088";

            internal struct DocumentDraft
            {
                internal const string SelectionCriteria = "3001";
                internal const string Result = "3002";
            }

            internal struct DocumentPrinting
            {
                internal const string SelectionCriteria = "184";
                internal const string Result = "191";
            }

            /// <summary>
            /// Backorder and customer receivables aging each pair a selection-criteria form with a
            /// result form. Sales analysis has only a selection-criteria id here.
            /// </summary>
            internal struct SalesReports
            {
                internal const string OpenItemsList = "152";

                internal struct Backorder
                {
                    internal const string SelectionCriteria = "10065065";
                    internal const string Result = "10065066";
                }

                internal struct CustomerReceivablesAging
                {
                    internal const string SelectionCriteria = "962";
                    internal const string Result = "964";
                }

                internal struct SalesAnalysis
                {
                    internal const string SelectionCriteria = "857";
                }
            }
        }

        /// <summary>
        /// Holds the sales opportunity form.
        /// </summary>
        internal struct SalesOpportunities
        {
            internal const string SalesOpportunity = "320";
        }

        /// <summary>
        /// Service call, equipment card, contract and knowledge base forms.
        /// </summary>
        internal struct Service
        {
            internal const string ServiceCall = "60110";
            internal const string CustomerEquipmentCard = "60150";
            internal const string ServiceContract = "60126";
            internal const string SolutionsKnowledgeBase = "60120";
        }

        /// <summary>
        /// The Tools path gives longer names for the print layout designer values held in
        /// FormType.PrintLayoutDesigner.
        /// </summary>
        internal struct Tools
        {
            internal struct PrintLayoutDesigner
            {
                internal const string PrintLayoutDesignerEditor = "60500";
                internal const string PrintLayoutDesignerIndex = "60550";
                internal const string PrintLayoutDesignerItemProperties = "60551";
                internal const string PrintLayoutDesignerDocumentProperties = "60401";
            }
            internal struct Queries
            {
                internal const string QueryGenerator = "115";
            }
        }

        /// <summary>
        /// Returns true only when formType exactly equals one of the listed purchasing document
        /// form ids. Any other string, including an empty one, falls to default and returns false,
        /// and a null string also reaches default. Example: "142" matches Purchasing.Order and
        /// gives true, while "1470000200" (Purchasing.Request) gives false.
        /// </summary>
        internal static bool IsPurchaseDocument(string formType)
        {
                switch (formType)
                {
                    case FormType.Purchasing.DownPaymentInvoice:
                    case FormType.Purchasing.DownPaymentRequest:
                    case FormType.Purchasing.GoodsReceiptPo:
                    case FormType.Purchasing.GoodsReturn:
                    case FormType.Purchasing.Invoice:
                    case FormType.Purchasing.CreditMemo:
                    case FormType.Purchasing.Order:
                    case FormType.Purchasing.Quotation:
                    case FormType.Purchasing.ReserveInvoice:
                    // This raw id has no named constant in this struct. C# rejects two case labels
                    // with the same value, so a new entry must not repeat any value already
                    // listed.
                    case "65306":

                        return true;
                    default:
                        return false;
                }
        }

        /// <summary>
        /// Works like IsPurchaseDocument, but against the sales document form ids. None of these
        /// values appears in the purchase list, so no form type returns true from both checks.
        /// Example: "133" (Sales.Invoice) gives true here and false in IsPurchaseDocument.
        /// </summary>
        internal static bool IsSalesDocument(string formType)
        {
                switch (formType)
                {
                    case FormType.Sales.CreditMemo:
                    case FormType.Sales.Delivery:
                    case FormType.Sales.DownPaymentInvoice:
                    case FormType.Sales.DownPaymentRequest:
                    case FormType.Sales.Invoice:
                    case FormType.Sales.Order:
                    case FormType.Sales.Quotation:
                    case FormType.Sales.Return:
                    case FormType.Sales.ReserveInvoice:
                    case FormType.Sales.InvoiceAndPayments:
                    // These five raw ids have no named constants here but are treated as sales
                    // documents just like the named cases above them.
                    case "65302":
                    case "65303":
                    case "65304":
                    case "65305":
                    case "65307":

                        return true;
                    default:
                        return false;
                }
        }

        /// <summary>
        /// The sales check runs first, and the purchase check runs only if it returns false.
        /// Example: "142" fails the sales list, then matches Purchasing.Order, giving true. "425"
        /// (DocumentTransferWizard) fails both and gives false.
        /// </summary>
        internal static bool IsSalesOrPurchaseDocument(string formType)
        {
            return IsSalesDocument(formType) || IsPurchaseDocument(formType);
        }
    }

    /// <summary>
    /// Stores object codes.
    /// </summary>
    internal struct ObjectType //540000006 for marketing docs as transaction type, 22 for rest
    {
        /// <summary>
        /// Object codes are strings as well. The negative codes are compared as the text "-2", "-3"
        /// and "-1", not as numbers.
        /// </summary>
        internal const string OpeningBalance = "-2";
        internal const string ClosingBalance = "-3";
        internal const string None = "-1";
        internal const string UserDefinedObject = "0";
        internal const string GlAccounts = "1";
        internal const string BusinessPartner = "2";
        internal const string Items = "4";
        internal const string SalesEmployee = "53";
        internal const string TransactionTemplates = "55";
        internal const string JournalEntry = "30";
        internal const string LoadingFactors = "62";
        internal const string RecurringTransactions = "34";
        internal const string ProductTree = "66";
        internal const string CheckForPayment = "57";
        internal const string PaymentTermsTypes = "40";
        internal const string Deposit = "25";
        internal const string PreDatedDeposit = "76";
        internal const string Warehouse = "64";
        internal const string ImportFile = "69";
        internal const string BudgetSystem = "78";
        internal const string SalesTaxCodes = "128";
        internal const string RunExternalApplications = "86";
        internal const string DueDates = "71";
        internal const string UserDefaults = "93";
        internal const string FinancePeriod = "111";
        internal const string SalesOpportunity = "97";
        internal const string ConfirmationLevel = "120";
        internal const string ConfirmationTemplates = "121";
        internal const string ConfirmationDocuments = "122";
        internal const string Drafts = "112";
        internal const string GoodsIssue = "60";
        internal const string GoodsReceipt = "59";
        internal const string ProjectCodes = "63";
        /// <summary>
        /// Several names share one code, such as ContactWithCustAndVend and Activities. Comparing
        /// against either gives the same result, but only one of them may appear as a case in a
        /// single switch.
        /// </summary>
        internal const string ContactWithCustAndVend = "33";
        internal const string Activities = "33";
        internal const string JournalVoucher = "28";
        internal const string ProfitCenter = "61";
        internal const string DistributionRules = "62";
        /// <summary>
        /// OutgoingPayment and VendorPayment share a code, and so do Receipt and IncomingPayment.
        /// </summary>
        internal const string OutgoingPayment = "46";
        internal const string VendorPayment = "46";
        internal const string Receipt = "24";
        internal const string IncomingPayment = "24";
        internal const string Quotation = "23";
        internal const string Order = "17";
        internal const string DeliveryNotes = "15";
        internal const string DeliveryNoteReturns = "16";
        internal const string Invoice = "13";
        /// <summary>
        /// CreditMemo and InvoiceCreditMemo both hold "14", the same code used as a raw case in
        /// IsSalesDocument.
        /// </summary>
        internal const string CreditMemo = "14";
        internal const string InvoiceCreditMemo = "14";
        /// <summary>
        /// PurchaseQuotation equals Purchase.Quotation and is one of the codes IsPurchaseDocument
        /// accepts.
        /// </summary>
        internal const string PurchaseQuotation = "540000006";
        internal const string PurchaseOrder = "22";
        internal const string GoodsReceiptPo = "20";
        internal const string GoodsReturns = "21";
        internal const string PurchaseInvoice = "18";
        /// <summary>
        /// Marked obsolete so that references to it are flagged. PurchaseCreditMemo holds the same
        /// "19" and replaces it.
        /// </summary>
        [Obsolete]
        internal const string PurchaseInvoiceCreditMemo = "19";
        internal const string PurchaseCreditMemo = "19";
        internal const string CorrectionInvoice = "132";
        internal const string StockTransfers = "67";
        internal const string WorkInstructions = "68";
        internal const string AlertsTemplate = "80";
        internal const string SpecialPricesForGroups = "85";
        internal const string CustomerVendorCatalogNumber = "73";
        internal const string SpecialPrices = "7";
        internal const string SerialNumbersForItems = "94";
        internal const string ItemBatchNumber = "106";
        internal const string UserValidValues = "110";
        internal const string UserDisplayCategories = "114";
        internal const string AddressFormats = "113";
        internal const string Indicator = "138";
        internal const string CashDiscount = "133";
        internal const string DeliveryTypes = "49";
        internal const string VatGroup = "5";
        internal const string VatIndicator = "135";
        internal const string GoodsShipment = "139";
        internal const string Expensesdefinition = "125";
        internal const string CreditCards = "36";
        internal const string CentralBankIndicator = "161";
        internal const string BpBankAccount = "187";
        internal const string DiscountCodes = "3";
        internal const string PaymentBlock = "159";
        internal const string AgentPerson = "177";
        internal const string PeriodIndicator = "184";
        internal const string HolidaysTable = "186";
        internal const string Employee = "171";
        internal const string PredefinedText = "215";
        internal const string Territory = "200";
        internal const string User = "12";
        internal const string ProductionOrder = "202";
        internal const string BillOfExchange = "181";
        internal const string BillOfExchangeTransaction = "182";
        internal const string AdressFormat = "131";
        internal const string AccountsegmentationCode = "143";
        internal const string FileFormat = "183";
        internal const string StockRevaluation = "162";
        internal const string PickList = "156";
        internal const string DunningTerms = "196";
        internal const string ServiceContract = "190";
        internal const string ContractTemplate = "170";
        /// <summary>
        /// InstallBase is marked obsolete and has the same value as CustomerEquipmentCard, so
        /// switching to CustomerEquipmentCard does not change any comparison.
        /// </summary>
        [Obsolete("XY 06-11-2015: Use CustomerEquipmentCard instead")]
        internal const string InstallBase = "176";
        internal const string CustomerEquipmentCard = "176";
        internal const string ServiceCall = "191";
        internal const string ServiceCallSolution = "189";
        internal const string ItemGroups = "52";
        internal const string PackageType = "206";
        internal const string SalesForecast = "198";
        internal const string PaymentMethod = "147";
        internal const string WithHoldingTax = "178";
        /// <summary>
        /// These longer codes are still plain strings, and exact text equality is all that matters
        /// in comparisons.
        /// </summary>
        internal const string Campaign = "1320000012";
        internal const string BinLocation = "10000206";
        internal const string SerialNumbers = "10000045";
        internal const string StockTransferRequest = "1250000001";
        internal const string Resources = "290";
        /// <summary>
        /// Returns true only for an exact match with one of the seven listed purchase document
        /// codes. Anything else, including null or empty input, falls to default and returns false.
        /// Example: "22" matches PurchaseOrder and gives true, while Purchase.Request "1470000113"
        /// is not listed and gives false.
        /// </summary>
        internal static bool IsPurchaseDocument(string objectType)
        {
            switch (objectType)
            {
                // The raw "204" equals Purchase.DownPayment.
                case "204": //PurchaseDownPayment
                case PurchaseInvoice: 
                case PurchaseOrder:
                // The raw "19" equals PurchaseCreditMemo and Purchase.CreditMemo. Adding either
                // constant as another case would repeat the value, which C# does not allow.
                case "19": //PurchaseCreditNote
                case GoodsReturns:
                case GoodsReceiptPo:
                case PurchaseQuotation:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns true only for the seven listed sales document codes. None of them is in the
        /// purchase list, so no code passes both checks. Example: "13" matches Invoice and gives
        /// true, and "203" equals Sales.DownPayment.
        /// </summary>
        internal static bool IsSalesDocument(string objectType)
        {
            switch (objectType)
            {
                case "203": //SalesDownPayment
                case DeliveryNotes:
                case Order:    
                case DeliveryNoteReturns:
                // The raw "14" has the same value as CreditMemo, InvoiceCreditMemo and
                // Sales.CreditMemo. Only one case with that value may appear in this switch.
                case "14": //SalesCreditNote
                case Quotation:
                case Invoice: 
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The sales check runs first, and the purchase check runs only if it returns false.
        /// Example: "22" fails the sales list, then matches PurchaseOrder, giving true. "30"
        /// (JournalEntry) fails both and gives false.
        /// </summary>
        internal static bool IsSalesOrPurchaseDocument(string objectType)
        {
            return IsSalesDocument(objectType) || IsPurchaseDocument(objectType);
        }

        /// <summary>
        /// These values repeat the top-level purchase codes under shorter names, plus DownPayment
        /// and Request. All of them except Request are accepted by IsPurchaseDocument.
        /// </summary>
        internal struct Purchase
        {
            internal const string Quotation = "540000006";
            internal const string Order = "22";
            internal const string Returns = "21";
            internal const string GoodsReceiptPo = "20";
            internal const string Invoice = "18";
            internal const string CreditMemo = "19";
            internal const string DownPayment = "204";
            internal const string Request = "1470000113";
        }

        /// <summary>
        /// These values repeat the top-level sales codes. Returns equals DeliveryNoteReturns and
        /// Delivery equals DeliveryNotes, and all seven are accepted by IsSalesDocument.
        /// </summary>
        internal struct Sales
        {
            internal const string Quotation = "23";
            internal const string Order = "17";
            internal const string Returns = "16";
            internal const string Delivery = "15";
            internal const string Invoice = "13";
            internal const string CreditMemo = "14";
            internal const string DownPayment = "203";
        }
    }
}
