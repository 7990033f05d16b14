// Stand-in for the ERP client's DI API: the enumerations the add-on uses, with the numbers it casts and compares.

namespace SAPbobsCOM
{
    /// <summary>
    /// Only part of the DI API's object types are listed here. For example, the library has a
    /// projects object type that has no member here, so code naming it will not compile against
    /// this stub.
    /// </summary>
    public enum BoObjectTypes
    {
        oNone = -1,
        oChartOfAccounts = 1,
        oBusinessPartners = 2,
        oBanks = 3,
        oItems = 4,
        oVatGroups = 5,
        oPriceLists = 6,
        oSpecialPrices = 7,
        oItemProperties = 8,
        oBusinessPartnerGroups = 10,
        oUsers = 12,
        oInvoices = 13,
        oCreditNotes = 14,
        oDeliveryNotes = 15,
        oReturns = 16,
        oOrders = 17,
        oPurchaseInvoices = 18,
        oPurchaseCreditNotes = 19,
        oPurchaseDeliveryNotes = 20,
        oPurchaseReturns = 21,
        oPurchaseOrders = 22,
        oQuotations = 23,
        oIncomingPayments = 24,
        oJournalVouchers = 28,
        oJournalEntries = 30,
        oStockTaking = 31,
        oContacts = 33,
        oActivities = 33,
        oCreditCards = 36,
        oCurrencyCodes = 37,
        oPaymentTermsTypes = 40,
        oBankPages = 42,
        oManufacturers = 43,
        oVendorPayments = 46,
        oLandedCostsCodes = 48,
        oShippingTypes = 49,
        oLengthMeasures = 50,
        oWeightMeasures = 51,
        oItemGroups = 52,
        oSalesPersons = 53,
        oCustomsGroups = 56,
        oChecksforPayment = 57,
        oInventoryGenEntry = 59,
        oInventoryGenExit = 60,
        oWarehouses = 64,
        oCommissionGroups = 65,
        oProductTrees = 66,
        oStockTransfer = 67,
        oWorkOrders = 68,
        oCreditPaymentMethods = 70,
        oCreditCardPayments = 71,
        oAlternateCatNum = 73,
        oBudget = 77,
        oBudgetDistribution = 78,
        oMessages = 81,
        oBudgetScenarios = 91,
        oUserDefaultGroups = 93,
        oSalesOpportunities = 97,
        oOpportunities = 97,
        oSalesStages = 101,
        oActivityTypes = 103,
        oActivityLocations = 104,
        oDrafts = 112,
        oAdditionalExpenses = 125,
        oSalesTaxAuthorities = 126,
        oSalesTaxAuthoritiesTypes = 127,
        oSalesTaxCodes = 128,
        oQueryCategories = 134,
        oFactoringIndicators = 138,
        oPaymentsDrafts = 140,
        oAccountSegmentations = 142,
        oAccountSegmentationCategories = 143,
        oWarehouseLocations = 144,
        oForms1099 = 145,
        oInventoryCycles = 146,
        oWizardPaymentMethods = 147,
        oBPPriorities = 150,
        oDunningLetters = 151,
        oUserFields = 152,
        oUserTables = 153,
        oPickLists = 156,
        oPaymentRunExport = 158,
        oUserQueries = 160,
        oMaterialRevaluation = 162,
        oCorrectionPurchaseInvoice = 163,
        oCorrectionPurchaseInvoiceReversal = 164,
        oCorrectionInvoice = 165,
        oCorrectionInvoiceReversal = 166,
        oContractTemplates = 170,
        oEmployeesInfo = 171,
        oCustomerEquipmentCards = 176,
        oWithholdingTaxCodes = 178,
        oBillOfExchangeTransaction = 182,
        oKnowledgeBaseSolutions = 189,
        oServiceContracts = 190,
        oServiceCalls = 191,
        oUserKeys = 193,
        oQueue = 194,
        oSalesForecast = 198,
        oTerritories = 200,
        oIndustries = 201,
        oProductionOrders = 202,
        oDownPayments = 203,
        oPurchaseDownPayments = 204,
        oPackagesTypes = 205,
        oUserObjectsMD = 206,
        oTeams = 211,
        oRelationships = 212,
        oUserPermissionTree = 214,
        oActivityStatus = 217,
        oChooseFromList = 218,
        oFormattedSearches = 219,
        oAttachments2 = 221,
        oUserLanguages = 223,
        oMultiLanguageTranslations = 224,
        oDynamicSystemStrings = 229,
        oHouseBankAccounts = 231,
        oBusinessPlaces = 247,
        oLocalEra = 250,
        oClosingDateProcedure = 252,
        oNotaFiscalUsage = 258,
        oNotaFiscalCFOP = 259,
        oNotaFiscalCST = 260,
        oSalesTaxInvoice = 280,
        oPurchaseTaxInvoice = 281,
        BoRecordset = 300,
        BoBridge = 305,
        oPurchaseQuotations = 540000006,
        oInventoryTransferRequest = 1250000001,
        oPurchaseRequest = 1470000113,
        oDeductionTaxHierarchies = 278,
        oDeductionTaxGroups = 279,
    }

    public enum BoDataServerTypes
    {
        dst_MSSQL = 1,
        dst_DB_2 = 2,
        dst_SYBASE = 3,
        dst_MSSQL2005 = 4,
        dst_MAXDB = 5,
        dst_MSSQL2008 = 6,
        dst_MSSQL2012 = 7,
        dst_MSSQL2014 = 8,
        dst_HANADB = 9,
        dst_MSSQL2016 = 10,
        dst_MSSQL2017 = 11,
        dst_MSSQL2019 = 15,
    }

    public enum BoFieldTypes
    {
        db_Alpha = 0,
        db_Memo = 1,
        db_Numeric = 2,
        db_Date = 3,
        db_Float = 4,
    }

    public enum BoFldSubTypes
    {
        st_None = 0,
        st_Address = 63,
        st_Phone = 35,
        st_Time = 84,
        st_Rate = 82,
        st_Sum = 83,
        st_Price = 80,
        st_Quantity = 81,
        st_Percentage = 37,
        st_Measurement = 77,
        st_Measure = 77,
        st_Link = 66,
        st_Image = 73,
    }

    public enum BoUTBTableType
    {
        bott_NoObject = 0,
        bott_MasterData = 1,
        bott_MasterDataLines = 2,
        bott_Document = 3,
        bott_DocumentLines = 4,
        bott_NoObjectAutoIncrement = 5,
    }

    public enum BoUDOObjType
    {
        boud_MasterData = 1,
        boud_Document = 3,
    }

    public enum BoYesNoEnum
    {
        tNO = 0,
        tYES = 1,
    }

    public enum BoCardTypes
    {
        cCustomer = 0,
        cSupplier = 1,
        cLid = 2,
    }

    public enum BoAccountTypes
    {
        at_Revenues = 0,
        at_Expenses = 1,
        at_Other = 2,
    }

    public enum BoActivities
    {
        cn_Conversation = 0,
        cn_Meeting = 1,
        cn_Task = 2,
        cn_Other = 3,
        cn_Note = 4,
        cn_Campaign = 5,
    }

    public enum BoBpAccountTypes
    {
        accp_Primary = 0,
        accp_Domestic = 1,
        accp_Foreign = 2,
        accp_Assets = 3,
        accp_DownPayment = 4,
        accp_DoubtfulDebts = 5,
        accp_BillOfExchangeAccountReceivable = 6,
        accp_BillOfExchangeOnCollection = 7,
        accp_BillOfExchangePresented = 8,
        accp_DiscountedBills = 9,
        accp_UnpaidBillOfExchange = 10,
        accp_BillOfExchangeAccountPayable = 11,
        accp_AssetsBillOfExchangeAccountPayable = 12,
    }

    public enum BoCorInvItemStatus
    {
        ciis_Was = 0,
        ciis_ShouldBe = 1,
    }

    public enum BoDocLineType
    {
        dlt_Regular = 0,
        dlt_Text = 1,
    }

    public enum BoDocSummaryTypes
    {
        dNoSummary = 0,
        dByItems = 1,
        dByDocuments = 2,
    }

    public enum BoDocumentTypes
    {
        dDocument_Items = 0,
        dDocument_Service = 1,
    }

    public enum BoDurations
    {
        du_Seconds = 0,
        du_Minuts = 1,
        du_Hours = 2,
        du_Days = 3,
    }

    public enum BoGLMethods
    {
        glm_WH = 0,
        glm_ItemClass = 1,
        glm_ItemLevel = 2,
        glmt_WH = 0,
        glmt_ItemGroup = 1,
        glmt_ItemLevel = 2,
    }

    public enum BoGenderTypes
    {
        gt_Female = 0,
        gt_Male = 1,
        gt_Undefined = 2,
    }

    public enum BoInventorySystem
    {
        bis_Standard = 0,
        bis_MovingAverage = 1,
        bis_FIFO = 2,
    }

    public enum BoIssueMethod
    {
        im_Backflush = 0,
        im_Manual = 1,
    }

    public enum BoManageMethod
    {
        bomm_OnEveryTransaction = 0,
        bomm_OnRelease = 1,
    }

    public enum BoMeritalStatuses
    {
        mt_Single = 0,
        mt_Married = 1,
        mt_Divorced = 2,
        mt_Widowed = 3,
    }

    public enum BoMsgPriorities
    {
        pr_Low = 0,
        pr_Normal = 1,
        pr_High = 2,
    }

    public enum BoPermission
    {
        boper_NoPermission = 1,
        boper_Read = 2,
        boper_ReadOnly = 2,
        boper_ReadOwn = 3,
        boper_Add = 4,
        boper_Create_Add = 4,
        boper_Undefined = 5,
        boper_Full = 6,
        bop_Full = 6,
        None = 1,
        ReadOnly = 2,
        Add = 4,
        User = 5,
        Full = 6,
    }

    public enum BoAddressType
    {
        bo_ShipTo = 0,
        bo_BillTo = 1,
    }

    public enum BoPlanningSystem
    {
        bop_MRP = 0,
        bop_None = 1,
    }

    public enum BoProcurementMethod
    {
        bom_Buy = 0,
        bom_Make = 1,
    }

    public enum BoProductionOrderStatusEnum
    {
        boposPlanned = 0,
        boposReleased = 1,
        boposClosed = 2,
        boposCancelled = 3,
    }

    public enum BoRcptInvTypes
    {
        it_Invoice = 13,
        it_PurchaseInvoice = 18,
    }

    public enum BoRoleInTeam
    {
        rit_Leader = 0,
        rit_Member = 1,
    }

    public enum BoSalaryCostUnits
    {
        scu_Hour = 0,
        scu_Day = 1,
        scu_Week = 2,
        scu_Month = 3,
        scu_Year = 4,
        scu_SemiMonth = 5,
        scu_BiWeek = 6,
    }

    public enum BoSoStatus
    {
        sos_Open = 0,
        sos_Closed = 1,
    }

    public enum BoStatus
    {
        bost_Open = 0,
        bost_Close = 1,
        bost_Paid = 2,
        bost_Delivered = 3,
    }

    public enum BoSvcCallPriorities
    {
        scp_Low = 0,
        scp_Medium = 1,
        scp_High = 2,
    }

    public enum BoTaxTypes
    {
        tt_Yes = 0,
        tt_No = 1,
        tt_UseTax = 2,
    }

    public enum BoTransactionTypeEnum
    {
        botrntComplete = 0,
        botrntReject = 1,
    }

    public enum BoUPTOptions
    {
        bou_FullReadNone = 0,
        bou_FullNone = 1,
        bou_FullReadOwn = 2,
    }

    public enum BoVatStatus
    {
        vLiable = 0,
        bovsLiable = 0,
        vExempted = 1,
        bovsExcempted = 1,
        vEC = 2,
        bovsEC = 2,
    }

    public enum BoWfTransOpt
    {
        wf_Commit = 0,
        wf_RollBack = 1,
    }

    public enum DiscountGroupRelationsEnum
    {
        dgrLowestDiscount = 0,
        dgrHighestDiscount = 1,
        dgrAverageDiscount = 2,
        dgrDiscountTotals = 3,
        dgrMultipliedDiscount = 4,
    }

    public enum DownPaymentTypeEnum
    {
        dptRequest = 0,
        dptInvoice = 1,
    }

    public enum ItemTypeEnum
    {
        itItems = 0,
        itLabor = 1,
        itTravel = 2,
        itFixedAssets = 3,
    }

    public enum PrintStatusEnum
    {
        psNo = 0,
        psYes = 1,
        psRedistribute = 2,
    }

    public enum RecordsetXMLModeEnum
    {
        rxmData = 0,
        rxmSchema = 1,
    }

    /// <summary>
    /// Only five services are named here, numbered from zero in the order listed. The DI API's
    /// ServiceTypes enumeration holds many more services.
    /// </summary>
    public enum ServiceTypes
    {
        FormPreferencesService = 0,
        CompanyService = 1,
        ReportLayoutsService = 2,
        ActivitiesService = 3,
        SeriesService = 4,
    }

    /// <summary>
    /// Only English and German are named here, while the DI API's BoSuppLangs lists many more
    /// languages. Any other language number cast to this type has no named member in this stub.
    /// </summary>
    public enum BoSuppLangs
    {
        ln_English = 3,
        ln_German = 9,
    }

    public enum BoProductionOrderOriginEnum
    {
        bopooManual = 0,
        bopooSalesOrder = 1,
        bopooMRP = 2,
    }

    public enum BoSoOsStatus
    {
        so_Open = 0,
        so_Closed = 1,
    }
}
