// Stand-in for the ERP client's DI API: the business object types and the object factory.
// Generated from stubs/SAPbobsCOM/gen/objects.txt by gen/gen.py: name, object type, client table, key.
namespace SAPbobsCOM
{
    public partial class AccountSegmentationCategories : StandInBusinessObject
    {
        internal AccountSegmentationCategories() : base(BoObjectTypes.oAccountSegmentationCategories, "OASC", false, "SegmentId", "Code") { Init(); }

        partial void Init();
    }

    public partial class AccountSegmentations : StandInBusinessObject
    {
        internal AccountSegmentations() : base(BoObjectTypes.oAccountSegmentations, "OASG", true, "AbsId") { Init(); }

        partial void Init();
    }

    public partial class ActivityLocations : StandInBusinessObject
    {
        internal ActivityLocations() : base(BoObjectTypes.oActivityLocations, "OCLO", true, "Code") { Init(); }

        partial void Init();
    }

    public partial class ActivityStatus : StandInBusinessObject
    {
        internal ActivityStatus() : base(BoObjectTypes.oActivityStatus, "OCLA", true, "statusID") { Init(); }

        partial void Init();
    }

    public partial class ActivityTypes : StandInBusinessObject
    {
        internal ActivityTypes() : base(BoObjectTypes.oActivityTypes, "OCLT", true, "Code") { Init(); }

        partial void Init();
    }

    public partial class AdditionalExpenses : StandInBusinessObject
    {
        internal AdditionalExpenses() : base(BoObjectTypes.oAdditionalExpenses, "OEXD", true, "ExpnsCode") { Init(); }

        partial void Init();
    }

    public partial class AlternateCatNum : StandInBusinessObject
    {
        internal AlternateCatNum() : base(BoObjectTypes.oAlternateCatNum, "OSCN", false, "ItemCode", "CardCode", "Substitute") { Init(); }

        partial void Init();
    }

    public partial class Attachments2 : StandInBusinessObject
    {
        internal Attachments2() : base(BoObjectTypes.oAttachments2, "OATC", true, "AbsEntry") { Init(); }

        partial void Init();
    }

    public partial class BankPages : StandInBusinessObject
    {
        internal BankPages() : base(BoObjectTypes.oBankPages, "OBNK", false, "AcctCode", "Sequence") { Init(); }

        partial void Init();
    }

    public partial class Banks : StandInBusinessObject
    {
        internal Banks() : base(BoObjectTypes.oBanks, "ODSC", true, "AbsEntry") { Init(); }

        partial void Init();
    }

    public partial class BillOfExchangeTransaction : StandInBusinessObject
    {
        internal BillOfExchangeTransaction() : base(BoObjectTypes.oBillOfExchangeTransaction, "OBOT", true, "AbsEntry") { Init(); }

        partial void Init();
    }

    public partial class BPPriorities : StandInBusinessObject
    {
        internal BPPriorities() : base(BoObjectTypes.oBPPriorities, "OBPP", true, "PrioCode") { Init(); }

        partial void Init();
    }

    public partial class Budget : StandInBusinessObject
    {
        internal Budget() : base(BoObjectTypes.oBudget, "OBGT", true, "AbsId") { Init(); }

        partial void Init();
    }

    public partial class BudgetDistribution : StandInBusinessObject
    {
        internal BudgetDistribution() : base(BoObjectTypes.oBudgetDistribution, "OBGD", true, "DivCode") { Init(); }

        partial void Init();
    }

    public partial class BudgetScenarios : StandInBusinessObject
    {
        internal BudgetScenarios() : base(BoObjectTypes.oBudgetScenarios, "OBGS", true, "AbsId") { Init(); }

        partial void Init();
    }

    public partial class IBusinessPartners : StandInBusinessObject
    {
        internal IBusinessPartners() : base(BoObjectTypes.oBusinessPartners, "OCRD", false, "CardCode") { Init(); }

        partial void Init();
    }

    /// <summary>
    /// In this stub BusinessPartners is a class derived from the class IBusinessPartners, unlike
    /// the SAPbobsCOM interop assembly, where BusinessPartners and IBusinessPartners are COM
    /// interfaces. Code that implements or mocks them as interfaces, or relies on interface casting
    /// rules, behaves differently here. The same holds for ChartOfAccounts, EmployeesInfo,
    /// ItemGroups, Items, ProductionOrders and ServiceCalls below.
    /// </summary>
    public class BusinessPartners : IBusinessPartners { }

    public partial class BusinessPartnerGroups : StandInBusinessObject
    {
        internal BusinessPartnerGroups() : base(BoObjectTypes.oBusinessPartnerGroups, "OCRG", true, "GroupCode") { Init(); }

        partial void Init();
    }

    public partial class BusinessPlaces : StandInBusinessObject
    {
        internal BusinessPlaces() : base(BoObjectTypes.oBusinessPlaces, "OBPL", true, "BPLId") { Init(); }

        partial void Init();
    }

    public partial class IChartOfAccounts : StandInBusinessObject
    {
        internal IChartOfAccounts() : base(BoObjectTypes.oChartOfAccounts, "OACT", false, "AcctCode") { Init(); }

        partial void Init();
    }

    public class ChartOfAccounts : IChartOfAccounts { }

    public partial class ChecksforPayment : StandInBusinessObject
    {
        internal ChecksforPayment() : base(BoObjectTypes.oChecksforPayment, "OCHO", true, "CheckKey") { Init(); }

        partial void Init();
    }

    public partial class ChooseFromList : StandInBusinessObject
    {
        internal ChooseFromList() : base(BoObjectTypes.oChooseFromList, "OCFL", false, "ObjName") { Init(); }

        partial void Init();
    }

    public partial class ClosingDateProcedure : StandInBusinessObject
    {
        internal ClosingDateProcedure() : base(BoObjectTypes.oClosingDateProcedure, "OCDP", true, "AbsEntry") { Init(); }

        partial void Init();
    }

    public partial class CommissionGroups : StandInBusinessObject
    {
        internal CommissionGroups() : base(BoObjectTypes.oCommissionGroups, "OCOG", true, "GroupCode") { Init(); }

        partial void Init();
    }

    public partial class Contacts : StandInBusinessObject
    {
        internal Contacts() : base(BoObjectTypes.oContacts, "OCLG", true, "ClgCode") { Init(); }

        partial void Init();
    }

    public partial class ContractTemplates : StandInBusinessObject
    {
        internal ContractTemplates() : base(BoObjectTypes.oContractTemplates, "OCTT", false, "TmpltName") { Init(); }

        partial void Init();
    }

    public partial class CreditCardPayments : StandInBusinessObject
    {
        internal CreditCardPayments() : base(BoObjectTypes.oCreditCardPayments, "OCCP", true, "AbsEntry") { Init(); }

        partial void Init();
    }

    public partial class CreditCards : StandInBusinessObject
    {
        internal CreditCards() : base(BoObjectTypes.oCreditCards, "OCRC", true, "CreditCard") { Init(); }

        partial void Init();
    }

    public partial class CreditPaymentMethods : StandInBusinessObject
    {
        internal CreditPaymentMethods() : base(BoObjectTypes.oCreditPaymentMethods, "OCRP", true, "CrTypeCode") { Init(); }

        partial void Init();
    }

    public partial class Currencies : StandInBusinessObject
    {
        internal Currencies() : base(BoObjectTypes.oCurrencyCodes, "OCRN", false, "CurrCode") { Init(); }

        partial void Init();
    }

    public partial class CustomerEquipmentCards : StandInBusinessObject
    {
        internal CustomerEquipmentCards() : base(BoObjectTypes.oCustomerEquipmentCards, "OINS", true, "insID") { Init(); }

        partial void Init();
    }

    public partial class CustomsGroups : StandInBusinessObject
    {
        internal CustomsGroups() : base(BoObjectTypes.oCustomsGroups, "OARG", true, "Code") { Init(); }

        partial void Init();
    }

    public partial class DeductionTaxGroups : StandInBusinessObject
    {
        internal DeductionTaxGroups() : base(BoObjectTypes.oDeductionTaxGroups, "OWHG", true, "AbsEntry") { Init(); }

        partial void Init();
    }

    public partial class DeductionTaxHierarchies : StandInBusinessObject
    {
        internal DeductionTaxHierarchies() : base(BoObjectTypes.oDeductionTaxHierarchies, "OWHR", true, "AbsEntry") { Init(); }

        partial void Init();
    }

    public partial class DunningLetters : StandInBusinessObject
    {
        internal DunningLetters() : base(BoObjectTypes.oDunningLetters, "ODUN", true, "LetterNum") { Init(); }

        partial void Init();
    }

    public partial class DynamicSystemStrings : StandInBusinessObject
    {
        internal DynamicSystemStrings() : base(BoObjectTypes.oDynamicSystemStrings, "ODSS", false, "FormID", "ItemID", "ColumnID") { Init(); }

        partial void Init();
    }

    public partial class IEmployeesInfo : StandInBusinessObject
    {
        internal IEmployeesInfo() : base(BoObjectTypes.oEmployeesInfo, "OHEM", true, "empID") { Init(); }

        partial void Init();
    }

    public class EmployeesInfo : IEmployeesInfo { }

    public partial class FactoringIndicators : StandInBusinessObject
    {
        internal FactoringIndicators() : base(BoObjectTypes.oFactoringIndicators, "OIDC", false, "Code") { Init(); }

        partial void Init();
    }

    public partial class FormattedSearches : StandInBusinessObject
    {
        internal FormattedSearches() : base(BoObjectTypes.oFormattedSearches, "CSHS", true, "IndexID") { Init(); }

        partial void Init();
    }

    public partial class Forms1099 : StandInBusinessObject
    {
        internal Forms1099() : base(BoObjectTypes.oForms1099, "O109", true, "FormCode") { Init(); }

        partial void Init();
    }

    public partial class HouseBankAccounts : StandInBusinessObject
    {
        internal HouseBankAccounts() : base(BoObjectTypes.oHouseBankAccounts, "DSC1", true, "AbsEntry") { Init(); }

        partial void Init();
    }

    public partial class Industries : StandInBusinessObject
    {
        internal Industries() : base(BoObjectTypes.oIndustries, "OOND", true, "IndCode") { Init(); }

        partial void Init();
    }

    public partial class InventoryCycles : StandInBusinessObject
    {
        internal InventoryCycles() : base(BoObjectTypes.oInventoryCycles, "OCYC", true, "Code") { Init(); }

        partial void Init();
    }

    public partial class IItemGroups : StandInBusinessObject
    {
        internal IItemGroups() : base(BoObjectTypes.oItemGroups, "OITB", true, "ItmsGrpCod") { Init(); }

        partial void Init();
    }

    public class ItemGroups : IItemGroups { }

    public partial class ItemProperties : StandInBusinessObject
    {
        internal ItemProperties() : base(BoObjectTypes.oItemProperties, "OITG", false, "ItmsTypCod") { Init(); }

        partial void Init();
    }

    public partial class IItems : StandInBusinessObject
    {
        internal IItems() : base(BoObjectTypes.oItems, "OITM", false, "ItemCode") { Init(); }

        partial void Init();
    }

    public class Items : IItems { }

    public partial class JournalEntries : StandInBusinessObject
    {
        internal JournalEntries() : base(BoObjectTypes.oJournalEntries, "OJDT", true, "TransId") { Init(); }

        partial void Init();
    }

    public partial class JournalVouchers : StandInBusinessObject
    {
        internal JournalVouchers() : base(BoObjectTypes.oJournalVouchers, "OBTD", true, "BatchNum") { Init(); }

        partial void Init();
    }

    public partial class KnowledgeBaseSolutions : StandInBusinessObject
    {
        internal KnowledgeBaseSolutions() : base(BoObjectTypes.oKnowledgeBaseSolutions, "OKBS", true, "SltCode") { Init(); }

        partial void Init();
    }

    public partial class LandedCostsCodes : StandInBusinessObject
    {
        internal LandedCostsCodes() : base(BoObjectTypes.oLandedCostsCodes, "OALC", false, "AlcCode") { Init(); }

        partial void Init();
    }

    public partial class LengthMeasures : StandInBusinessObject
    {
        internal LengthMeasures() : base(BoObjectTypes.oLengthMeasures, "OLGT", true, "UnitCode") { Init(); }

        partial void Init();
    }

    public partial class LocalEra : StandInBusinessObject
    {
        internal LocalEra() : base(BoObjectTypes.oLocalEra, "OERA", false, "Code") { Init(); }

        partial void Init();
    }

    public partial class Manufacturers : StandInBusinessObject
    {
        internal Manufacturers() : base(BoObjectTypes.oManufacturers, "OMRC", true, "FirmCode") { Init(); }

        partial void Init();
    }

    public partial class MaterialRevaluation : StandInBusinessObject
    {
        internal MaterialRevaluation() : base(BoObjectTypes.oMaterialRevaluation, "OMRV", true, "DocEntry") { Init(); }

        partial void Init();
    }

    public partial class Messages : StandInBusinessObject
    {
        internal Messages() : base(BoObjectTypes.oMessages, "OALR", true, "Code") { Init(); }

        partial void Init();
    }

    public partial class MultiLanguageTranslations : StandInBusinessObject
    {
        internal MultiLanguageTranslations() : base(BoObjectTypes.oMultiLanguageTranslations, "OMLT", true, "TranEntry") { Init(); }

        partial void Init();
    }

    public partial class NotaFiscalCFOP : StandInBusinessObject
    {
        internal NotaFiscalCFOP() : base(BoObjectTypes.oNotaFiscalCFOP, "OCFP", true, "AbsEntry") { Init(); }

        partial void Init();
    }

    public partial class NotaFiscalCST : StandInBusinessObject
    {
        internal NotaFiscalCST() : base(BoObjectTypes.oNotaFiscalCST, "OCST", true, "AbsEntry") { Init(); }

        partial void Init();
    }

    public partial class NotaFiscalUsage : StandInBusinessObject
    {
        internal NotaFiscalUsage() : base(BoObjectTypes.oNotaFiscalUsage, "OUSG", true, "ID") { Init(); }

        partial void Init();
    }

    public partial class PackagesTypes : StandInBusinessObject
    {
        internal PackagesTypes() : base(BoObjectTypes.oPackagesTypes, "OPKG", true, "PkgCode") { Init(); }

        partial void Init();
    }

    public partial class PaymentRunExport : StandInBusinessObject
    {
        internal PaymentRunExport() : base(BoObjectTypes.oPaymentRunExport, "OPEX", true, "AbsEntry") { Init(); }

        partial void Init();
    }

    public partial class PaymentTermsTypes : StandInBusinessObject
    {
        internal PaymentTermsTypes() : base(BoObjectTypes.oPaymentTermsTypes, "OCTG", true, "GroupNum") { Init(); }

        partial void Init();
    }

    public partial class PickLists : StandInBusinessObject
    {
        internal PickLists() : base(BoObjectTypes.oPickLists, "OPKL", true, "AbsEntry") { Init(); }

        partial void Init();
    }

    public partial class PriceLists : StandInBusinessObject
    {
        internal PriceLists() : base(BoObjectTypes.oPriceLists, "OPLN", true, "ListNum") { Init(); }

        partial void Init();
    }

    public partial class IProductionOrders : StandInBusinessObject
    {
        internal IProductionOrders() : base(BoObjectTypes.oProductionOrders, "OWOR", true, "DocEntry") { Init(); }

        partial void Init();
    }

    public class ProductionOrders : IProductionOrders { }

    public partial class ProductTrees : StandInBusinessObject
    {
        internal ProductTrees() : base(BoObjectTypes.oProductTrees, "OITT", false, "Code") { Init(); }

        partial void Init();
    }

    public partial class QueryCategories : StandInBusinessObject
    {
        internal QueryCategories() : base(BoObjectTypes.oQueryCategories, "OQCN", true, "CategoryId") { Init(); }

        partial void Init();
    }

    public partial class Queue : StandInBusinessObject
    {
        internal Queue() : base(BoObjectTypes.oQueue, "OQUE", true, "QueueID") { Init(); }

        partial void Init();
    }

    public partial class Relationships : StandInBusinessObject
    {
        internal Relationships() : base(BoObjectTypes.oRelationships, "OCRR", true, "RelCode") { Init(); }

        partial void Init();
    }

    public partial class SalesForecast : StandInBusinessObject
    {
        internal SalesForecast() : base(BoObjectTypes.oSalesForecast, "OFCT", true, "AbsID") { Init(); }

        partial void Init();
    }

    public partial class SalesOpportunities : StandInBusinessObject
    {
        internal SalesOpportunities() : base(BoObjectTypes.oSalesOpportunities, "OOPR", true, "OpprId") { Init(); }

        partial void Init();
    }

    public partial class SalesPersons : StandInBusinessObject
    {
        internal SalesPersons() : base(BoObjectTypes.oSalesPersons, "OSLP", true, "SlpCode") { Init(); }

        partial void Init();
    }

    public partial class SalesStages : StandInBusinessObject
    {
        internal SalesStages() : base(BoObjectTypes.oSalesStages, "OOST", true, "Num") { Init(); }

        partial void Init();
    }

    public partial class SalesTaxAuthorities : StandInBusinessObject
    {
        internal SalesTaxAuthorities() : base(BoObjectTypes.oSalesTaxAuthorities, "OSTA", false, "Code", "Type") { Init(); }

        partial void Init();
    }

    public partial class SalesTaxAuthoritiesTypes : StandInBusinessObject
    {
        internal SalesTaxAuthoritiesTypes() : base(BoObjectTypes.oSalesTaxAuthoritiesTypes, "OSTT", true, "AbsId") { Init(); }

        partial void Init();
    }

    public partial class SalesTaxCodes : StandInBusinessObject
    {
        internal SalesTaxCodes() : base(BoObjectTypes.oSalesTaxCodes, "OSTC", false, "Code") { Init(); }

        partial void Init();
    }

    public partial class IServiceCalls : StandInBusinessObject
    {
        internal IServiceCalls() : base(BoObjectTypes.oServiceCalls, "OSCL", true, "callID") { Init(); }

        partial void Init();
    }

    public class ServiceCalls : IServiceCalls { }

    public partial class ServiceContracts : StandInBusinessObject
    {
        internal ServiceContracts() : base(BoObjectTypes.oServiceContracts, "OCTR", true, "ContractID") { Init(); }

        partial void Init();
    }

    public partial class ShippingTypes : StandInBusinessObject
    {
        internal ShippingTypes() : base(BoObjectTypes.oShippingTypes, "OSHP", true, "TrnspCode") { Init(); }

        partial void Init();
    }

    public partial class SpecialPrices : StandInBusinessObject
    {
        internal SpecialPrices() : base(BoObjectTypes.oSpecialPrices, "OSPP", false, "ItemCode", "CardCode") { Init(); }

        partial void Init();
    }

    public partial class StockTaking : StandInBusinessObject
    {
        internal StockTaking() : base(BoObjectTypes.oStockTaking, "OINC", false, "ItemCode", "WhsCode") { Init(); }

        partial void Init();
    }

    public partial class StockTransfer : StandInBusinessObject
    {
        internal StockTransfer() : base(BoObjectTypes.oStockTransfer, "OWTR", true, "DocEntry") { Init(); }

        partial void Init();
    }

    public partial class TaxInvoices : StandInBusinessObject
    {
        internal TaxInvoices() : base(BoObjectTypes.oSalesTaxInvoice, "OTSI", true, "DocEntry") { Init(); }

        partial void Init();
    }

    public partial class Teams : StandInBusinessObject
    {
        internal Teams() : base(BoObjectTypes.oTeams, "OTEM", true, "teamID") { Init(); }

        partial void Init();
    }

    public partial class Territories : StandInBusinessObject
    {
        internal Territories() : base(BoObjectTypes.oTerritories, "OTER", true, "territryID") { Init(); }

        partial void Init();
    }

    public partial class UserDefaultGroups : StandInBusinessObject
    {
        internal UserDefaultGroups() : base(BoObjectTypes.oUserDefaultGroups, "OUDG", false, "Code") { Init(); }

        partial void Init();
    }

    public partial class UserLanguages : StandInBusinessObject
    {
        internal UserLanguages() : base(BoObjectTypes.oUserLanguages, "OULN", true, "Code") { Init(); }

        partial void Init();
    }

    public partial class UserPermissionTree : StandInBusinessObject
    {
        internal UserPermissionTree() : base(BoObjectTypes.oUserPermissionTree, "OUPT", false, "PermId") { Init(); }

        partial void Init();
    }

    public partial class UserQueries : StandInBusinessObject
    {
        internal UserQueries() : base(BoObjectTypes.oUserQueries, "OUQR", false, "QCategory", "IntrnalKey") { Init(); }

        partial void Init();
    }

    public partial class Users : StandInBusinessObject
    {
        internal Users() : base(BoObjectTypes.oUsers, "OUSR", true, "USERID") { Init(); }

        partial void Init();
    }

    public partial class VatGroups : StandInBusinessObject
    {
        internal VatGroups() : base(BoObjectTypes.oVatGroups, "OVTG", false, "Code") { Init(); }

        partial void Init();
    }

    public partial class Warehouses : StandInBusinessObject
    {
        internal Warehouses() : base(BoObjectTypes.oWarehouses, "OWHS", false, "WhsCode") { Init(); }

        partial void Init();
    }

    public partial class WarehouseLocations : StandInBusinessObject
    {
        internal WarehouseLocations() : base(BoObjectTypes.oWarehouseLocations, "OLCT", true, "Code") { Init(); }

        partial void Init();
    }

    public partial class WeightMeasures : StandInBusinessObject
    {
        internal WeightMeasures() : base(BoObjectTypes.oWeightMeasures, "OWGT", true, "UnitCode") { Init(); }

        partial void Init();
    }

    public partial class WithholdingTaxCodes : StandInBusinessObject
    {
        internal WithholdingTaxCodes() : base(BoObjectTypes.oWithholdingTaxCodes, "OWHT", false, "WTCode") { Init(); }

        partial void Init();
    }

    public partial class WizardPaymentMethods : StandInBusinessObject
    {
        internal WizardPaymentMethods() : base(BoObjectTypes.oWizardPaymentMethods, "OPYM", false, "PayMethCod") { Init(); }

        partial void Init();
    }

    public partial class WorkOrders : StandInBusinessObject
    {
        internal WorkOrders() : base(BoObjectTypes.oWorkOrders, "OWKO", true, "OrderNum") { Init(); }

        partial void Init();
    }

    public partial class IDocuments : StandInBusinessObject
    {
        internal IDocuments(BoObjectTypes type) : base(type, "O" + DocumentPrefix(type), true, "DocEntry")
        {
            Init();
        }

        partial void Init();

        /// <summary>The three letters of a document's tables: OINV/INV1 for invoices and so on.</summary>
        internal static string DocumentPrefix(BoObjectTypes type)
        {
            switch (type)
            {
                case BoObjectTypes.oInvoices: return "INV";
                case BoObjectTypes.oCreditNotes: return "RIN";
                case BoObjectTypes.oDeliveryNotes: return "DLN";
                case BoObjectTypes.oReturns: return "RDN";
                case BoObjectTypes.oOrders: return "RDR";
                case BoObjectTypes.oPurchaseInvoices: return "PCH";
                case BoObjectTypes.oPurchaseCreditNotes: return "RPC";
                case BoObjectTypes.oPurchaseDeliveryNotes: return "PDN";
                case BoObjectTypes.oPurchaseReturns: return "RPD";
                case BoObjectTypes.oPurchaseOrders: return "POR";
                case BoObjectTypes.oQuotations: return "QUT";
                case BoObjectTypes.oDrafts: return "DRF";
                case BoObjectTypes.oDownPayments: return "DPI";
                case BoObjectTypes.oPurchaseDownPayments: return "DPO";
                case BoObjectTypes.oInventoryGenEntry: return "IGN";
                case BoObjectTypes.oInventoryGenExit: return "IGE";
                case BoObjectTypes.oPurchaseQuotations: return "PQT";
                case BoObjectTypes.oPurchaseRequest: return "PRQ";
                case BoObjectTypes.oCorrectionInvoice: return "CSI";
                case BoObjectTypes.oCorrectionInvoiceReversal: return "CSV";
                case BoObjectTypes.oCorrectionPurchaseInvoice: return "CPI";
                case BoObjectTypes.oCorrectionPurchaseInvoiceReversal: return "CPV";
                default: throw new System.Runtime.InteropServices.COMException("Not a document type: " + type);
            }
        }
    }

    /// <summary>
    /// Documents is a class derived from IDocuments in this stub, while the interop assembly
    /// declares Documents and IDocuments as COM interfaces. Here one class serves every document
    /// type listed in DocumentPrefix, and the table name is built from that prefix, so an invoice
    /// gets OINV.
    /// </summary>
    public class Documents : IDocuments
    {
        internal Documents(BoObjectTypes type) : base(type)
        {
        }
    }

    public partial class Payments : StandInBusinessObject
    {
        internal Payments(BoObjectTypes type, string table) : base(type, table, true, "DocEntry")
        {
            Init();
        }

        partial void Init();
    }

    /// <summary>
    /// This factory stands in for GetBusinessObject on the company object of the interop assembly,
    /// which returns COM objects. Here it builds plain managed objects from a fixed switch. Any
    /// type not listed in the switch raises a COMException with a message written for the stub, not
    /// an error from the DI API.
    /// </summary>
    internal static class BusinessObjectFactory
    {
        internal static object Create(BoObjectTypes type)
        {
            switch (type)
            {
                case BoObjectTypes.BoRecordset: return new Recordset();
                case BoObjectTypes.BoBridge: return new SBObob();
                case BoObjectTypes.oUserTables: return new UserTablesMD();
                case BoObjectTypes.oUserFields: return new UserFieldsMD();
                case BoObjectTypes.oUserKeys: return new UserKeysMD();
                case BoObjectTypes.oUserObjectsMD: return new UserObjectsMD();
                case BoObjectTypes.oInventoryTransferRequest: return new StockTransfer(type, "OWTQ");
                case BoObjectTypes.oPurchaseTaxInvoice: return new TaxInvoices(type, "OTPI");
                case BoObjectTypes.oInvoices: return new Documents(type);
                case BoObjectTypes.oCreditNotes: return new Documents(type);
                case BoObjectTypes.oDeliveryNotes: return new Documents(type);
                case BoObjectTypes.oReturns: return new Documents(type);
                case BoObjectTypes.oOrders: return new Documents(type);
                case BoObjectTypes.oPurchaseInvoices: return new Documents(type);
                case BoObjectTypes.oPurchaseCreditNotes: return new Documents(type);
                case BoObjectTypes.oPurchaseDeliveryNotes: return new Documents(type);
                case BoObjectTypes.oPurchaseReturns: return new Documents(type);
                case BoObjectTypes.oPurchaseOrders: return new Documents(type);
                case BoObjectTypes.oQuotations: return new Documents(type);
                case BoObjectTypes.oDrafts: return new Documents(type);
                case BoObjectTypes.oDownPayments: return new Documents(type);
                case BoObjectTypes.oPurchaseDownPayments: return new Documents(type);
                case BoObjectTypes.oInventoryGenEntry: return new Documents(type);
                case BoObjectTypes.oInventoryGenExit: return new Documents(type);
                case BoObjectTypes.oPurchaseQuotations: return new Documents(type);
                case BoObjectTypes.oPurchaseRequest: return new Documents(type);
                case BoObjectTypes.oCorrectionInvoice: return new Documents(type);
                case BoObjectTypes.oCorrectionInvoiceReversal: return new Documents(type);
                case BoObjectTypes.oCorrectionPurchaseInvoice: return new Documents(type);
                case BoObjectTypes.oCorrectionPurchaseInvoiceReversal: return new Documents(type);
                case BoObjectTypes.oIncomingPayments: return new Payments(type, "ORCT");
                case BoObjectTypes.oVendorPayments: return new Payments(type, "OVPM");
                case BoObjectTypes.oPaymentsDrafts: return new Payments(type, "OPDF");
                case BoObjectTypes.oAccountSegmentationCategories: return new AccountSegmentationCategories();
                case BoObjectTypes.oAccountSegmentations: return new AccountSegmentations();
                case BoObjectTypes.oActivityLocations: return new ActivityLocations();
                case BoObjectTypes.oActivityStatus: return new ActivityStatus();
                case BoObjectTypes.oActivityTypes: return new ActivityTypes();
                case BoObjectTypes.oAdditionalExpenses: return new AdditionalExpenses();
                case BoObjectTypes.oAlternateCatNum: return new AlternateCatNum();
                case BoObjectTypes.oAttachments2: return new Attachments2();
                case BoObjectTypes.oBankPages: return new BankPages();
                case BoObjectTypes.oBanks: return new Banks();
                case BoObjectTypes.oBillOfExchangeTransaction: return new BillOfExchangeTransaction();
                case BoObjectTypes.oBPPriorities: return new BPPriorities();
                case BoObjectTypes.oBudget: return new Budget();
                case BoObjectTypes.oBudgetDistribution: return new BudgetDistribution();
                case BoObjectTypes.oBudgetScenarios: return new BudgetScenarios();
                case BoObjectTypes.oBusinessPartners: return new BusinessPartners();
                case BoObjectTypes.oBusinessPartnerGroups: return new BusinessPartnerGroups();
                case BoObjectTypes.oBusinessPlaces: return new BusinessPlaces();
                case BoObjectTypes.oChartOfAccounts: return new ChartOfAccounts();
                case BoObjectTypes.oChecksforPayment: return new ChecksforPayment();
                case BoObjectTypes.oChooseFromList: return new ChooseFromList();
                case BoObjectTypes.oClosingDateProcedure: return new ClosingDateProcedure();
                case BoObjectTypes.oCommissionGroups: return new CommissionGroups();
                case BoObjectTypes.oContacts: return new Contacts();
                case BoObjectTypes.oContractTemplates: return new ContractTemplates();
                case BoObjectTypes.oCreditCardPayments: return new CreditCardPayments();
                case BoObjectTypes.oCreditCards: return new CreditCards();
                case BoObjectTypes.oCreditPaymentMethods: return new CreditPaymentMethods();
                case BoObjectTypes.oCurrencyCodes: return new Currencies();
                case BoObjectTypes.oCustomerEquipmentCards: return new CustomerEquipmentCards();
                case BoObjectTypes.oCustomsGroups: return new CustomsGroups();
                case BoObjectTypes.oDeductionTaxGroups: return new DeductionTaxGroups();
                case BoObjectTypes.oDeductionTaxHierarchies: return new DeductionTaxHierarchies();
                case BoObjectTypes.oDunningLetters: return new DunningLetters();
                case BoObjectTypes.oDynamicSystemStrings: return new DynamicSystemStrings();
                case BoObjectTypes.oEmployeesInfo: return new EmployeesInfo();
                case BoObjectTypes.oFactoringIndicators: return new FactoringIndicators();
                case BoObjectTypes.oFormattedSearches: return new FormattedSearches();
                case BoObjectTypes.oForms1099: return new Forms1099();
                case BoObjectTypes.oHouseBankAccounts: return new HouseBankAccounts();
                case BoObjectTypes.oIndustries: return new Industries();
                case BoObjectTypes.oInventoryCycles: return new InventoryCycles();
                case BoObjectTypes.oItemGroups: return new ItemGroups();
                case BoObjectTypes.oItemProperties: return new ItemProperties();
                case BoObjectTypes.oItems: return new Items();
                case BoObjectTypes.oJournalEntries: return new JournalEntries();
                case BoObjectTypes.oJournalVouchers: return new JournalVouchers();
                case BoObjectTypes.oKnowledgeBaseSolutions: return new KnowledgeBaseSolutions();
                case BoObjectTypes.oLandedCostsCodes: return new LandedCostsCodes();
                case BoObjectTypes.oLengthMeasures: return new LengthMeasures();
                case BoObjectTypes.oLocalEra: return new LocalEra();
                case BoObjectTypes.oManufacturers: return new Manufacturers();
                case BoObjectTypes.oMaterialRevaluation: return new MaterialRevaluation();
                case BoObjectTypes.oMessages: return new Messages();
                case BoObjectTypes.oMultiLanguageTranslations: return new MultiLanguageTranslations();
                case BoObjectTypes.oNotaFiscalCFOP: return new NotaFiscalCFOP();
                case BoObjectTypes.oNotaFiscalCST: return new NotaFiscalCST();
                case BoObjectTypes.oNotaFiscalUsage: return new NotaFiscalUsage();
                case BoObjectTypes.oPackagesTypes: return new PackagesTypes();
                case BoObjectTypes.oPaymentRunExport: return new PaymentRunExport();
                case BoObjectTypes.oPaymentTermsTypes: return new PaymentTermsTypes();
                case BoObjectTypes.oPickLists: return new PickLists();
                case BoObjectTypes.oPriceLists: return new PriceLists();
                case BoObjectTypes.oProductionOrders: return new ProductionOrders();
                case BoObjectTypes.oProductTrees: return new ProductTrees();
                case BoObjectTypes.oQueryCategories: return new QueryCategories();
                case BoObjectTypes.oQueue: return new Queue();
                case BoObjectTypes.oRelationships: return new Relationships();
                case BoObjectTypes.oSalesForecast: return new SalesForecast();
                case BoObjectTypes.oSalesOpportunities: return new SalesOpportunities();
                case BoObjectTypes.oSalesPersons: return new SalesPersons();
                case BoObjectTypes.oSalesStages: return new SalesStages();
                case BoObjectTypes.oSalesTaxAuthorities: return new SalesTaxAuthorities();
                case BoObjectTypes.oSalesTaxAuthoritiesTypes: return new SalesTaxAuthoritiesTypes();
                case BoObjectTypes.oSalesTaxCodes: return new SalesTaxCodes();
                case BoObjectTypes.oServiceCalls: return new ServiceCalls();
                case BoObjectTypes.oServiceContracts: return new ServiceContracts();
                case BoObjectTypes.oShippingTypes: return new ShippingTypes();
                case BoObjectTypes.oSpecialPrices: return new SpecialPrices();
                case BoObjectTypes.oStockTaking: return new StockTaking();
                case BoObjectTypes.oStockTransfer: return new StockTransfer();
                case BoObjectTypes.oSalesTaxInvoice: return new TaxInvoices();
                case BoObjectTypes.oTeams: return new Teams();
                case BoObjectTypes.oTerritories: return new Territories();
                case BoObjectTypes.oUserDefaultGroups: return new UserDefaultGroups();
                case BoObjectTypes.oUserLanguages: return new UserLanguages();
                case BoObjectTypes.oUserPermissionTree: return new UserPermissionTree();
                case BoObjectTypes.oUserQueries: return new UserQueries();
                case BoObjectTypes.oUsers: return new Users();
                case BoObjectTypes.oVatGroups: return new VatGroups();
                case BoObjectTypes.oWarehouses: return new Warehouses();
                case BoObjectTypes.oWarehouseLocations: return new WarehouseLocations();
                case BoObjectTypes.oWeightMeasures: return new WeightMeasures();
                case BoObjectTypes.oWithholdingTaxCodes: return new WithholdingTaxCodes();
                case BoObjectTypes.oWizardPaymentMethods: return new WizardPaymentMethods();
                case BoObjectTypes.oWorkOrders: return new WorkOrders();
            }
            throw new System.Runtime.InteropServices.COMException("GetBusinessObject - object type " + type + " is not held by the stand-in");
        }
    }
}
