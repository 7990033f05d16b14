/*
 * Maps host form type codes to menu item ids and publishes those ids as named string constants
 * grouped by menu area. Mainmenu and its nested structs hold no instance data. They act only as
 * nested name scopes, so callers reach an id by a path such as Mainmenu.Sales.Order.
 * GetFromFormType is the only code that runs: it switches on a form type string and returns one of
 * the constants declared below it, so changing a constant's value also changes what that method
 * returns. Most groups also declare a _UID constant alongside their entries.
 */
using System;

namespace SBO.ID
{
	/// <summary>
	/// A struct with no fields that only scopes the static method and the nested groups; creating
	/// an instance gives nothing beyond the default value.
	/// </summary>
	public struct Mainmenu
	{
        /// <summary>
        /// Looks up the menu id for a form type by exact, case-sensitive string comparison. For
        /// example, "139" returns Sales.Order, which is "2050", and "60090" returns Sales.Invoice,
        /// which is "2053". Several form types can lead to the same id. Any string with no case
        /// label, including null, yields null, so callers must check the result before using it.
        /// </summary>
        public static string GetFromFormType(string formType)
        {
            switch (formType)
            {
                // Each case returns a member of a nested group rather than a literal, so every id
                // is defined in one place below.
                case "651":
                    return Mainmenu.BusinessPartners.Activity;
                case "179":
                    return Mainmenu.Sales.CreditMemo;
                case "139":
                    return Mainmenu.Sales.Order;
                case "149":
                    return Mainmenu.Sales.Quotation;
                case "180":
                    return Mainmenu.Sales.Return;
                case "720":
                    return Mainmenu.Inventory.InventoryTransactions.GoodsIssue;
                case "721":
                    return Mainmenu.Inventory.InventoryTransactions.GoodsReceipt;
                case "940":
                    return Mainmenu.Inventory.InventoryTransactions.InventoryTransfer;
                case "150":
                    return Mainmenu.Inventory.ItemMasterData;
                // Two form types share the pick list id: both "85" and "60020" return
                // Inventory.PickAndPack.PickList, "16642". That member is a static field, not a
                // constant, so this case returns whatever value the field holds at the time of the
                // call.
                case "85":
                case "60020":
                    return Mainmenu.Inventory.PickAndPack.PickList;
                case "65211":
                    return Mainmenu.Production.ProductionOrder;
                case "672":
                    return Mainmenu.Production.BillOfMaterials;
                // Three form types fall through to the one sales invoice id, "2053".
                case "60091":
                case "60090":
                case "133":
                    return Mainmenu.Sales.Invoice;
                case "60100":
                    return Mainmenu.HumanResources.EmployeeMasterData;
                case "170":
                    return Mainmenu.Banking.IncommingPaymentsHeader.IncommingPayments;
                case "426":
                    return Mainmenu.Banking.OutgoingPaymentsHeader.OutgoingPayments;
                case "320":
                    return Mainmenu.SalesOpportunities.SalesOpportunity;
                case "142":
                    return Mainmenu.Purchasing.Order;
                case "143":
                    return Mainmenu.Purchasing.GoodsReceiptPo;
                case "181":
                    return Mainmenu.Purchasing.CreditMemo;
                case "182":
                    return Mainmenu.Purchasing.GoodsReturn;
                case "140":
                    return Mainmenu.Sales.Delivery;
                case "60110":
                    return Mainmenu.Service.ServiceCall;
                // Both journal form types, "390" and "392", give Financials.JournalEntry, "1540".
                case "390":
                case "392":
                    return Mainmenu.Financials.JournalEntry;
                // Down payment form types come in pairs: "65301" and "65309" return the purchasing
                // id "2317", while "65300" and "65308" below return the sales id "2071". Swapping
                // the pairs would return the other area's id.
                case "65301":
                case "65309":
                    return Mainmenu.Purchasing.DownPaymentInvoice;
                case "65300":
                case "65308":
                    return Mainmenu.Sales.DownPaymentInvoice;
                case "60150":
                    return Mainmenu.Service.CustomerEquipmentCard;
                case "60120":
                    return Mainmenu.Service.KnowledgeBase;
                case "60126":
                    return Mainmenu.Service.ServiceContract;
                case "134":
                    return Mainmenu.BusinessPartners.BusinessPartnerMasterdata;
                case "540000988":
                    return Mainmenu.Purchasing.Quotation;
                // "141" and "60092" return Purchasing.Invoice, "2308", which is distinct from the
                // sales invoice id that "133" reaches above.
                case "141":
                case "60092":
                    return Mainmenu.Purchasing.Invoice;
                // For this one form type the input string itself is returned instead of a numeric
                // menu id, so a caller cannot assume that every non-null result consists of
                // digits.
                case "BOY_SBO_FORMSPY":
                    return formType;
                // Unknown form types end here and get null rather than an exception, which leaves
                // the decision to the caller.
                default:
                    return null;
            }
        }
       
        /// <summary>
        /// Groups follow one pattern: a const _UID declared first, then const ids for the entries,
        /// then further nested groups. Because these are const, the compiler copies their values
        /// into every assembly that uses them, so changing one here also means rebuilding those
        /// callers.
        /// </summary>
        public struct Inventory
        {
            public const string _UID = "3072";
            /// <summary>
            /// ItemMasterData, "3073", is what GetFromFormType returns for form type "150".
            /// </summary>
            public const string ItemMasterData = "3073";

            /// <summary>
            /// Unlike most groups, PickAndPack has no _UID. Its two members are public static
            /// fields rather than constants, so they can be reassigned at run time and cannot
            /// appear where C# needs a constant expression, such as a case label or an attribute
            /// argument.
            /// </summary>
            public struct PickAndPack
            {
                public static string PickAndPackManager = "16641";
                public static string PickList = "16642";
            }
            public struct InventoryManagement
            {
                public const string _UID = "15872";

                /// <summary>
                /// SerialNumberManagement and SerialNumberDetails are also static fields, while the
                /// _UID beside them is a constant.
                /// </summary>
                public struct ItemSerialNumbers
                {
                    public const string _UID = "12032";
                    public static string SerialNumberManagement = "12033";
                    public static string SerialNumberDetails = "12034";
                }
            }
            public struct BinLocations
            {
                public const string _UID = "49153";
                /// <summary>
                /// BinLocationMasterData is a static field even though the _UID next to it is
                /// const.
                /// </summary>
                public static string BinLocationMasterData = "1611";
            }
            public struct InventoryReports
            {
                public const string _UID = "1760";
                public const string LastPriceReport = "1713";
                public const string InventoryStatus = "1763";
                public const string InventoryAuditReport = "1549";
               
            }
            /// <summary>
            /// GetFromFormType maps form type "721" to GoodsReceipt ("3078"), "720" to GoodsIssue
            /// ("3079") and "940" to InventoryTransfer ("3080").
            /// </summary>
            public struct InventoryTransactions
            {
                public const string _UID = "43540";
                public const string GoodsReceipt = "3078";
                public const string GoodsIssue = "3079";
                public const string InventoryTransfer = "3080";
            }
            public struct PriceListsHeader
            {
                public const string _UID = "43541";
                public const string PriceLists = "3076";

                /// <summary>
                /// Groups can nest several levels deep, so these ids are reached by paths such as
                /// Mainmenu.Inventory.PriceListsHeader.SpecialPrices.DiscountGroups.
                /// </summary>
                public struct SpecialPrices
                {
                    public const string _UID = "11776";
                    public const string SpecialPricesForBusinessPartners = "11777";
                    public const string DiscountGroups = "11780";
                }
            }
        }

        /// <summary>
        /// Administration declares ids at its top level as well as in nested groups.
        /// GetFromFormType returns none of them.
        /// </summary>
        public struct Administration
        {
            public const string _UID = "3328";
            public const string ExchangeRatesAndIndexes = "3333";
            public const string AlertManagement = "3338";

            public struct AddOns
            {
                public const string _UID = "43523";
                public const string AddonManager = "8201";
                public const string AddonAdministration = "8202";
            }

            public struct Setup
            {
                public const string _UID = "43525";

                /// <summary>
                /// This Financials sits inside Administration.Setup and is a different type from
                /// the top-level Mainmenu.Financials. A reference therefore needs the full path to
                /// reach the intended one.
                /// </summary>
                public struct Financials
                {
                    public const string _UID = "43526";
                    public const string EditChartOfAccount = "4116";
                    public const string GlAccountDetermination = "8199";					
					public const string Currencies = "8450";
                    public const string Indexes = "8451";
                    public const string TransactionCodes = "8455";
                    public const string Projects = "8457";
                    public const string PeriodIndicators = "8210";
                    public const string DoubtFullDebts = "8464";
                    /// <summary>
                    /// This Tax group and Financials.FinancialReports.Accounting.Tax are separate
                    /// types with separate ids.
                    /// </summary>
                    public  struct Tax 
                    {
                       public const string _UID = "15616";
                       public const string TaxGroups = "8458";
                       public const string WithholdingTax = "8463";
                       public const string TaxDeclartionBoxes = "8466";
                    }
                }
            }

            public struct SystemInitialization
            {
                public const string _UID = "8192";

                public const string CompanyDetails = "8193";
                public const string GeneralSettings = "8194";
                public const string DocumentNumbering = "8195";
                public const string DocumentSettings = "8196";
                public const string PrintPreferences = "8197";
                
                public struct Authorization
                {
                    public const string _UID = "43521";
                    public const string GeneralAuthorizations = "3332";
                    public const string AdditionalAuthorizationsCreator = "3342";
                    public const string DataOwnershipAuthorizations = "3340";
                    public const string DataOwnershipExceptions = "3341";
                }
                public struct OpeningBalances
                {
                    public const string _UID = "43522";
                    public const string GlAccountOpeningBalance = "8200";
                    public const string BusinessPartnerOpeningBalance = "2564";
                }
            }
        }

        /// <summary>
        /// Banking supplies the results GetFromFormType gives for form type "170"
        /// (IncommingPayments, "2817") and "426" (OutgoingPayments, "2818"). The names must be used
        /// with the spelling they are declared with.
        /// </summary>
        public struct Banking
        {
            public const string _UID = "43537";

            public struct BankStatementsAmdReconciliations
            {
                public const string _UID = "11008";
                public const string Reconciliation = "11010";
            }
            public struct IncommingPaymentsHeader
            {
                public const string _UID = "2816";
                public const string IncommingPayments = "2817";
            }
            public struct OutgoingPaymentsHeader
            {
                public const string _UID = "43538";

                public const string OutgoingPayments = "2818";
            }
        }

        /// <summary>
        /// BusinessPartnerMasterdata, "2561", is returned for form type "134", and Activity,
        /// "2563", for "651".
        /// </summary>
        public struct BusinessPartners
        {
            public const string _UID = "43535";

            public const string BusinessPartnerMasterdata = "2561";
            public const string Activity = "2563";

            public struct BusinessPartnerReports
            {
                public const string _UID = "43536";
                public const string MyActivities = "10771";
                public const string ActivitiesOverview = "2565";
                public const string InactiveCustomers = "14338";
                public const string DunningHistoryReport = "2068";

                /// <summary>
                /// Ageing here and Financials.FinancialReports.Accounting.Aging hold different
                /// aging ids ("4112" and "4113" against "4098" and "4099"), so the path a caller
                /// picks decides which id it gets.
                /// </summary>
                public struct Ageing
                {
                    public const string _UID = "43548";
                    public const string CustomerReceivablesAging = "4112";
                    public const string VendorLiabilitiesAging = "4113";
                    
                }
            }
        }

        /// <summary>
        /// JournalEntry, "1540", is the result for form types "390" and "392".
        /// </summary>
        public struct Financials
        {
            public const string _UID = "1536";

            public const string JournalEntry = "1540";
            public const string ChartOfAccount = "1537";
            /// <summary>
            /// CostAccounting has no _UID and declares only its single entry.
            /// </summary>
            public struct CostAccounting
            {
                public const string CostCenters = "1793";
            }


            public struct FinancialReports
            {
                public const string _UID = "43531";

                public struct Accounting
                {
                    public const string _UID = "13056";

                    public const string GlAccountsAndBusinessPartners = "13057";
                    public const string GeneralLedger = "13058";
                    public const string TransactionJournalReport = "1544";
                    public const string TransactionReportByProjects = "13064";
                    public const string DocumentJournal = "13065";

                    public struct Aging
                    {
                        public const string _UID = "4096";
                        public const string CustomersReceivablesAging = "4098";
                        public const string VendorLiabilityAging = "4099";
                    }
                    public struct Tax 
                    {
                        public const string _UID = "43532";
                        public const string TaxReport = "13068";
                        public const string EuSalesReport = "13069";
                        public const string WithholdingTaxReport = "13074";
                        public const string TaxReconciliationReport = "13084";
                        public const string TaxDeclarationBoxReport = "13081";
                    }
                }
            
                /// <summary>
                /// Budget, comparison and financial report groups each pair a _UID with their
                /// report ids, and GetFromFormType returns none of these ids.
                /// </summary>
                public struct BudgetSetup
                {
                    public const string _UID = "10240";

                    public const string BudgetRapport = "4608";
                    public const string BalanceSheetBudgetRapport = "10241";
                    public const string TrailBalanceBudgetRapport = "10242";
                    public const string ProfitAndLossStatementBudgetReport = "10243";
                }

                public struct Comparison
                {
                    public const string _UID = "1648";

                    public const string BalanceSheetComparison = "1649";
                    public const string TrialBalanceComparison = "1650";
                    public const string ProfitAndLossStatementComparison = "1651";
                }

                public struct Financial
                {
                    public const string _UID = "9728";

                    public const string BalanceSheet = "9729";
                    public const string TrialBalance = "9730";
                    public const string ProfitAndLossStatement = "9731";
                    public const string CashFlow = "4101";
                }
            }
        }

        /// <summary>
        /// EmployeeMasterData, "3590", is returned for form type "60100". The report ids nested
        /// below are not returned.
        /// </summary>
        public struct HumanResources
        {
            public const string _UID = "43544";

            public const string EmployeeMasterData = "3590";
            
            public struct HumanResourcesReports
            {
                public const string _UID = "16128";

                public const string EmployeeList = "7694";
                public const string AbsenceReport = "7696";
                public const string PhoneBook = "7695";
            }
        }

        /// <summary>
        /// Mrp holds only top-level entries and its _UID, and no form type maps to any of them.
        /// </summary>
        public struct Mrp
        {
            public const string _UID = "43543";

            public const string Forecasts = "4360";
            public const string MrpWizard = "4361";
            public const string OrderRecommendationReport = "4368";
        }

        /// <summary>
        /// GetFromFormType maps "65211" to ProductionOrder ("4369") and "672" to BillOfMaterials
        /// ("4353").
        /// </summary>
        public struct Production
        {
            public const string _UID = "4352";

            public const string ProductionOrder = "4369";
            public const string BillOfMaterials = "4353";
            public const string IssueForProduction = "4371";
            public const string ReceiptForProduction = "4370";
        }

        /// <summary>
        /// Seven of these ids are reachable through GetFromFormType: Order, GoodsReceiptPo,
        /// CreditMemo, GoodsReturn, DownPaymentInvoice, Quotation and Invoice. The others are only
        /// available by name.
        /// </summary>
        public struct Purchasing
        {
            public const string _UID = "2304";

            public const string Quotation = "39698";
            public const string Order = "2305";
            public const string GoodsReceiptPo = "2306";
            public const string GoodsReturn = "2307";
            public const string DownPaymentRequest = "2330";
            public const string DownPaymentInvoice = "2317";
            public const string Invoice = "2308";
            public const string CreditMemo = "2309";
            public const string ReserveInvoice = "2314";
            public const string LandedCosts = "2310";
            public const string DocumentDraft = "2313";
            public const string DocumentPrinting = "2312";
            public const string BlanketAgreement = "39722";

            /// <summary>
            /// PurchasingReports.OpenItemsList ("1547") and Sales.SalesReports.OpenItemsList
            /// ("4097") share a name but not a value.
            /// </summary>
            public struct PurchasingReports
            {
                public const string _UID = "43534";

                public const string PurchaseAnalysis = "12802";

                public const string OpenItemsList = "1547";
            }
        }

        /// <summary>
        /// Reports declares only its _UID and no entries.
        /// </summary>
        public struct Reports
        {
            public const string _UID = "43545";
        }

        public struct Resources
        {
            public const string _UID = "13312";

            public const string ResourceMasterData = "4372";
            public const string ResourceCapacity = "4373";
            public const string SetDailyInternalCapacities = "4384";
        }

        /// <summary>
        /// Sales and Purchasing both declare entries such as Invoice, CreditMemo,
        /// DownPaymentInvoice and BlanketAgreement with different values, so the enclosing group
        /// decides the id. GetFromFormType reaches seven Sales ids: CreditMemo, Order, Quotation,
        /// Return, Invoice, Delivery and DownPaymentInvoice.
        /// </summary>
        public struct Sales
        {
            public const string _UID = "2048";

            public const string DocumentPrinting = "2058";

            public const string Quotation = "2049";

            public const string Invoice = "2053";
            public const string InvoiceAndPayment = "2054";
            public const string Order = "2050";
            public const string Delivery = "2051";
            public const string CreditMemo = "2055";
            public const string Return = "2052";
            public const string DownPaymentRequest = "2079";
            public const string DownPaymentInvoice = "2071";
            public const string DunningWizard = "2063";
            public const string BlanketAgreement = "2705";
            public const string ReserveInvoice = "2056";

            public struct SalesReports
            {
                public const string _UID = "12800";

                public const string SalesAnalysis = "12801";

                public const string BackOrder = "1562";
                public const string OpenItemsList = "4097";
                public const string DocumentDraftsReport = "2061";
            }

        }

        /// <summary>
        /// SalesOpportunity, "2566", is returned for form type "320". The report ids in the nested
        /// group are not returned.
        /// </summary>
        public struct SalesOpportunities
        {
            public const string _UID = "2560";

            public const string SalesOpportunity = "2566";

            public struct SalesOpportunitiesreports
            {
                public const string _UID = "43533";

                public const string OpportunitiesForecastReport = "2578";
                public const string OpportunitiesForecastOverTimeReport = "2580";
                public const string OpportunitiesStatisticsReport = "2579";
                public const string OpportunitiesReport = "2577";
                public const string StageAnalysis = "2568";
                public const string InformationSourceDistributionOverTimeReport = "2574";
                public const string WonOpportunitiesReport = "2569";
                public const string LostOpportunitiesReport = "2573";
                public const string MyOpenOpportunitiesReport = "2575";
                public const string MyClosedOpportunitiesReport = "2576";
                public const string OpportunitiesPipeline = "2570";
            }
        }

        /// <summary>
        /// Service declares its _UID after two entries, and the order of constants inside a struct
        /// has no effect on their values. Form types "60110", "60150", "60120" and "60126" map to
        /// ServiceCall, CustomerEquipmentCard, KnowledgeBase and ServiceContract respectively.
        /// </summary>
        public struct Service
        {
            public const string KnowledgeBase = "3589";
            public const string ServiceContract = "3585";
            public const string _UID = "3584";
            public const string ServiceCall = "3587";
            public const string CustomerEquipmentCard = "3591";

            /// <summary>
            /// ServiceReports has no _UID, unlike most nested groups, and none of its ids is
            /// returned by GetFromFormType.
            /// </summary>
            public struct ServiceReports
            {
                public const string ServiceCalls = "7684";
                public const string ServiceContracts = "7682";
                public const string ResponseTimeByAssignedTo = "7699";
                public const string ServiceMonitor = "7691";
                public const string MyServiceCalls = "7689";
                public const string MyOpenServiceCalls = "7688";
                public const string MyOverdueServiceCalls = "7690"; 
            }
        }

	}
}
