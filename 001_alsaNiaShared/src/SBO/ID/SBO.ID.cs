/*
 * Turns identifiers from the host application into its database table codes, and keeps those codes
 * as named string constants. The top-level constants of Table name setup and master-data tables.
 * Its nested structs pair a header table with its child tables, and the document structs are split
 * under Purchasing and Sales. GetFromFormType and GetFromObjectType each run a string switch from
 * a form type or an object type to a header table code, returning null when nothing matches.
 * GetTableDescriptionEnglish turns a table code into English text, so the calls chain: form "139"
 * gives "ORDR", which reads "Sales Order".
 */
namespace SBO.ID
{
    /// <summary>
    /// Struct containing known Ids of DocType from form type
    /// </summary>
    public struct Table
    {
        #region Internal Constants
        /// <summary>
        /// GetTableDescriptionEnglish returns "User Tables" for this code. Being a const, the value
        /// is copied into each compiled caller, so a change here reaches another assembly only
        /// after that assembly is rebuilt too.
        /// </summary>
        public const string UserDefinedTables = "OUTB";
        /// <summary>
        /// GetTableDescriptionEnglish describes this code as "CPI and FC Rates". That lookup keys
        /// on the code string alone, so the text comes from the dictionary entry and has no link to
        /// this constant's name.
        /// </summary>
        public const string ExchangeRates = "ORTT";
        /// <summary>
        /// The description lookup turns 'OAGP' into "Agent Name". As with every constant in this
        /// block, callers get the bare code string and must pass it on themselves to reach a
        /// description.
        /// </summary>
        public const string AgentPerson = "OAGP";
        /// <summary>
        /// GetTableDescriptionEnglish returns "Account Segmentation" for 'OASG'. "Account
        /// Segmentation Categories" belongs to the separate key 'OASC', so the two must not be
        /// swapped when building queries.
        /// </summary>
        public const string AccountSegmentationCode = "OASG";
        /// <summary>
        /// Resolves to "Posting Period" through the description lookup. The history-style key
        /// 'AFPR', "Posting Period-Log", is a different entry and is not reached from this
        /// constant.
        /// </summary>
        public const string PostingPeriods = "OFPR";
        /// <summary>
        /// 'OUSR' is described as "Users". The key 'AUSR', "Archive Users - History", shares the
        /// last three letters, but the dictionary treats it as an unrelated entry.
        /// </summary>
        public const string Users = "OUSR";
        /// <summary>
        /// The description lookup gives "User Defaults" here. Its rows live under 'UDG1' ("User
        /// Defaults - Documents") and 'UDG2' ("User Defaults - Credit Cards"), and no constant in
        /// this struct names those.
        /// </summary>
        public const string UserDefaults = "OUDG";
        /// <summary>
        /// Described as "Confirmation Level", and its rows as 'WST1', "Confirmation Level - Rows".
        /// Only the header code is exposed here, so callers that need the rows must spell 'WST1'
        /// themselves.
        /// </summary>
        public const string ApprovalStages = "OWST";
        /// <summary>
        /// GetTableDescriptionEnglish returns "Approval Templates" for 'OWMT'. The different key
        /// 'OWTM' carries the same text, so the description cannot be used to work back to this
        /// code.
        /// </summary>
        public const string ApprovalTemplates = "OWMT";
        /// <summary>
        /// The lookup gives "User Autorization Tree" for 'OUPT', with the extended permissions
        /// under 'UPT1'. Description strings are returned exactly as stored, spelling included.
        /// </summary>
        public const string AdditionalAuthorizationCreator = "OUPT";
        /// <summary>
        /// Resolves to "Sales Employee" through the description lookup. No switch method returns
        /// this code, so it is reachable only through this constant.
        /// </summary>
        public const string SalesEmployees = "OSLP";
        /// <summary>
        /// 'OEXD' is described as "Freight Setup", and so is the separate key 'AEXD'. The document
        /// structs' Freight constants (for example 'INV3') name per-document freight tables, not
        /// this setup table.
        /// </summary>
        public const string Freight = "OEXD";
        /// <summary>
        /// GetTableDescriptionEnglish returns "Territories" for this code. No form type or object
        /// type maps to it in the two switch methods.
        /// </summary>
        public const string Territories = "OTER";
        /// <summary>
        /// The lookup gives "Commission Groups". The text is kept in the dictionary on its own, so
        /// the spelling of this constant's name has no effect on it.
        /// </summary>
        public const string CommisionGroups = "OCOG";
        /// <summary>
        /// Described as "Predefined Text". Upper-casing in GetTableDescriptionEnglish means "opdt"
        /// would find the same entry.
        /// </summary>
        public const string PredefinedTexts = "OPDT";
        /// <summary>
        /// 'OLNG' resolves to "User Language Table". The translation table 'MLT1' ("Translations in
        /// user language") is a separate key with no constant here.
        /// </summary>
        public const string Languages = "OLNG";
        /// <summary>
        /// Both switch methods return this constant rather than a literal: form type "804" and
        /// object type "1" both give 'OACT', described as "G/L Accounts". Changing the value here
        /// changes both methods' results.
        /// </summary>
        public const string GlAccounts = "OACT";
        public const string GlAccountsDeterminations = "OACP";
        /// <summary>
        /// GetTableDescriptionEnglish returns "Currency Codes" for 'OCRN'. For example, passing
        /// Table.Currencies yields that text, and passing "ocrn" yields it too after upper-casing.
        /// </summary>
        public const string Currencies = "OCRN";
        public const string Indexes = "OIDX";
        /// <summary>
        /// Described as "Project Codes". The key 'APRJ' carries the identical text, so two codes
        /// share one description.
        /// </summary>
        public const string ProjectCodes = "OPRJ";
        /// <summary>
        /// The lookup returns "Period Indicator" for 'OPID'. No switch method yields this code.
        /// </summary>
        public const string PeriodIndicators = "OPID";
        /// <summary>
        /// Resolves to "Doubtful Debts". As for every top-level constant here, nothing else in the
        /// struct refers to it.
        /// </summary>
        public const string DoubtfulDebts = "ODOR";
        /// <summary>
        /// 'OWHT' and 'AWHT' are both described as "Withholding Tax". "Withholding Tax Definition"
        /// belongs to the distinct key 'OWTD'.
        /// </summary>
        public const string WithholdingTax = "OWHT";
        /// <summary>
        /// GetTableDescriptionEnglish returns "Box Definition" for 'OBOX'. Its child tables 'BOX1'
        /// to 'BOX4' are described as rows, accounts, choice and contra accounts, but no constant
        /// names them.
        /// </summary>
        public const string TaxDeclarationBoxes = "OBOX";
        /// <summary>
        /// Described as "Loading Expenses". Purchasing.LandedCost.Header is 'OIPF', described as
        /// "Landed Costs", so the two constants point at different tables despite their similar
        /// names.
        /// </summary>
        public const string LandedCosts = "OALC";
        /// <summary>
        /// The lookup gives "Countries" for 'OCRY'. States sit in their own table, 'OCST', held by
        /// the States constant below.
        /// </summary>
        public const string Countries = "OCRY";
        /// <summary>
        /// Resolves to "Address Formats" via the description lookup.
        /// </summary>
        public const string AddressFormats = "OADF";
        /// <summary>
        /// 'OCRG' is described as "Card Groups". BusinessPartner.Header 'OCRD' is the business
        /// partner table itself, not this group table.
        /// </summary>
        public const string BpGroups = "OCRG";
        /// <summary>
        /// GetTableDescriptionEnglish returns "Card Properties" for this code.
        /// </summary>
        public const string BpProperties = "OCQG";
        /// <summary>
        /// Described as "BP Priorities" in the description dictionary.
        /// </summary>
        public const string BpPriorities = "OBPP";
        /// <summary>
        /// The lookup returns "Dunning Letters" for 'ODUN'. DunningTerms.Header is 'ODUT', "Dunning
        /// Terms", a different table.
        /// </summary>
        public const string DunningLevels = "ODUN";
        /// <summary>
        /// Resolves to "Payment Block" through GetTableDescriptionEnglish.
        /// </summary>
        public const string PaymentBlocks = "OPYB";
        /// <summary>
        /// 'OCRC' is described as "Credit Cards", as is the separate key 'ACRC', so both codes
        /// produce the same text.
        /// </summary>
        public const string CreditCards = "OCRC";
        /// <summary>
        /// GetTableDescriptionEnglish returns "Credit Card Payment" for 'OCDT'. Not to be confused
        /// with 'OCRP' in CreditCardPaymentMethods.
        /// </summary>
        public const string CreditCardPayments = "OCDT";
        /// <summary>
        /// Described as "Payment Methods". The PaymentMethods constant below holds 'OPYM',
        /// described as "Payment Methods for Payment Wizard", so callers must choose by code rather
        /// than by name.
        /// </summary>
        public const string CreditCardPaymentMethods = "OCRP";
        public const string CreditVendors = "OPVL";
        /// <summary>
        /// The description lookup gives "Bank Charges Allocation Codes" for 'OBCA'.
        /// </summary>
        public const string BankChargesAllocationCodes = "OBCA";
        /// <summary>
        /// Resolves to "Payment Methods for Payment Wizard". Compare CreditCardPaymentMethods,
        /// whose code 'OCRP' is the one described simply as "Payment Methods".
        /// </summary>
        public const string PaymentMethods = "OPYM";
        /// <summary>
        /// 'OWHS' is described as "Warehouses". Items.Warehouses is 'OITW', "Items - Warehouse", a
        /// per-item table, so Table.Warehouses and Table.Items.Warehouses name different tables.
        /// </summary>
        public const string Warehouses = "OWHS";
        /// <summary>
        /// GetTableDescriptionEnglish returns "Length Units" for 'OLGT'.
        /// </summary>
        public const string LenghtAndWidthUoM = "OLGT";
        /// <summary>
        /// Described as "Weight Units" in the description dictionary.
        /// </summary>
        public const string WeightUoM = "OWGT";
        /// <summary>
        /// The lookup gives "Delivery Types" for 'OSHP'.
        /// </summary>
        public const string ShippingTypes = "OSHP";
        /// <summary>
        /// Resolves to "Location" through the description lookup.
        /// </summary>
        public const string Locations = "OLCT";
        /// <summary>
        /// 'OPKG' is described as "Package Types". The per-document DeliveryPackages constants (for
        /// example 'DLN7') name package rows on documents, not this table.
        /// </summary>
        public const string PackageTypes = "OPKG";
        /// <summary>
        /// GetTableDescriptionEnglish returns "States" for 'OCST'.
        /// </summary>
        public const string States = "OCST";
        /// <summary>
        /// Described as "Customs Groups".
        /// </summary>
        public const string CustomsGroups = "OARG";
        /// <summary>
        /// The lookup returns "Manufacturers" for 'OMRC'.
        /// </summary>
        public const string Manufactures = "OMRC";
        /// <summary>
        /// Resolves to "Cycle". "Cycle Count Determination" belongs to the distinct key 'OCCS'.
        /// </summary>
        public const string InventoryCycles = "OCYC";
        /// <summary>
        /// GetFromObjectType("52") returns the literal "OITB", the same value as this constant but
        /// not through it. Editing this constant would leave that method's result unchanged, so
        /// both places must be kept in step by hand.
        /// </summary>
        public const string ItemGroups = "OITB";
        /// <summary>
        /// 'OITG' is described as "Item Properties".
        /// </summary>
        public const string ItemProperties = "OITG";
        /// <summary>
        /// GetTableDescriptionEnglish returns "Activity Types" here. The activity records
        /// themselves are in 'OCLG', held by the Activity constant further down.
        /// </summary>
        public const string ActivityTypes = "OCLT";
        /// <summary>
        /// Described as "Activity Subjects".
        /// </summary>
        public const string ActivitySubjects = "OCLS";
        /// <summary>
        /// The lookup gives "Meetings Location" for 'OCLO'.
        /// </summary>
        public const string ActivityMeetingLocations = "OCLO";
        /// <summary>
        /// Resolves to "Activity Status" through the description lookup.
        /// </summary>
        public const string ActivityStatus = "OCLA";
        public const string SalesOpportunityReasons = "OOFR";
        /// <summary>
        /// 'OOIR' is described as "Interest Level".
        /// </summary>
        public const string SalesOpportunityInterestLevel = "OOIR";
        /// <summary>
        /// GetTableDescriptionEnglish returns "Interest" for 'OOIN'. The per-opportunity interests
        /// are the child table 'OPR4', held by SalesOpportunity.Interests.
        /// </summary>
        public const string SalesOpportunityDefinitionInterest = "OOIN";
        /// <summary>
        /// Described as "Opportunity Stage". SalesOpportunity.Stages names 'OPR1', the opportunity
        /// rows, which is a different table.
        /// </summary>
        public const string SalesOpportunityDefinitionSalesStages = "OOST";
        /// <summary>
        /// 'OPRT' is described as "Partners". SalesOpportunity.Partners is 'OPR2', "Opportunity -
        /// Partners", so the two Partners constants are not interchangeable.
        /// </summary>
        public const string SalesOpportunityPartners = "OPRT";
        /// <summary>
        /// The lookup returns "Competitors" for 'OCMT'. Per-opportunity competitors are 'OPR3'.
        /// </summary>
        public const string SalesOpportunityCompetitors = "OCMT";
        /// <summary>
        /// Resolves to "Relationships".
        /// </summary>
        public const string SalesOpportunityRelationships = "OORL";
        /// <summary>
        /// GetTableDescriptionEnglish returns "Industries" for 'OOND'.
        /// </summary>
        public const string SalesOpportunityIndustries = "OOND";
        /// <summary>
        /// Described as "Information Source".
        /// </summary>
        public const string SalesOpportunityInformationSource = "OOSR";
        /// <summary>
        /// 'OSCS' is described as "Service Call Statuses". Solution statuses sit in the separate
        /// key 'OSST'.
        /// </summary>
        public const string ServiceCallStatus = "OSCS";
        /// <summary>
        /// The lookup gives "Service Call Origins" for 'OSCO'.
        /// </summary>
        public const string ServiceCallOrigin = "OSCO";
        /// <summary>
        /// Resolves to "Service Call Problem Types". Subtypes are the distinct key 'OPST', "Service
        /// Call Problem Subtype".
        /// </summary>
        public const string ServiceCallProblemType = "OSCP";
        /// <summary>
        /// GetTableDescriptionEnglish returns "Service Call Types" for 'OSCT'.
        /// </summary>
        public const string ServiceCallCallType = "OSCT";
        /// <summary>
        /// Described as "Contract Template". The contracts themselves are 'OCTR',
        /// ServiceContracts.Header, which form type "60126" and object type "190" return.
        /// </summary>
        public const string ServiceCallContractTemplates = "OCTT";
        /// <summary>
        /// 'OQUE' resolves to "Queue". Its members and elements are 'QUE1' and 'QUE2', which no
        /// constant here names.
        /// </summary>
        public const string ServiceCallQueues = "OQUE";
        /// <summary>
        /// Both switch methods return this constant: form type "60120" and object type "189" give
        /// 'OSLT', described as "Service Call Solutions". A change here moves both results.
        /// </summary>
        public const string ServiceCallSolutionKnowledgeBase = "OSLT";
        /// <summary>
        /// Returned by form type "60150" and object type "176" through the switch methods. 'OINS'
        /// is described as "Customer Equipment Card", and 'AINS' as its history.
        /// </summary>
        public const string ServiceCallCustomerEquipmentCard = "OINS";
        /// <summary>
        /// Same code as Employee.RolesDefiniton, so both names reach one table. The description
        /// lookup returns "Employee Types" for it, while Employee.Roles ('HEM6') is the
        /// per-employee roles table.
        /// </summary>
        public const string EmployeeRoles = "OHTY";
        /// <summary>
        /// Equal to Employee.TeamsDefinition. It is described as "Employee Teams", and the team
        /// members sit in 'HTM1', held by Employee.Teams.
        /// </summary>
        public const string EmployeeTeams = "OHTM";
        /// <summary>
        /// Holds the same code as Employee.Position, described as "Employee Position".
        /// </summary>
        public const string EmployeePositions = "OHPS";
        /// <summary>
        /// Same value as Employee.Departments. GetTableDescriptionEnglish returns "Departments" for
        /// 'OUDP'.
        /// </summary>
        public const string EmployeeDepartments = "OUDP";
        /// <summary>
        /// Equal to Employee.Branch and described as "Branches". 'USR6' ("User Branch Assignment")
        /// links users to these branches under a separate key.
        /// </summary>
        public const string EmployeeBranches = "OUBR";
        /// <summary>
        /// Shares its code with Employee.Status and resolves to "Employee Status".
        /// </summary>
        public const string EmployeeStatus = "OHST";
        /// <summary>
        /// Same code as Employee.TerminationReason. The description lookup returns "Termination
        /// Reason".
        /// </summary>
        public const string EmployeeTerminationReasons = "OHTR";
        /// <summary>
        /// 'OHED' is described as "Education Types". Each employee's education rows are 'HEM2',
        /// held by Employee.Education.
        /// </summary>
        public const string EmployeeEducationTypes = "OHED";
        /// <summary>
        /// GetTableDescriptionEnglish returns "Price Lists" for 'OPLN', as it does for 'APLN'. Item
        /// prices per list are in 'ITM1', held by Items.Prices.
        /// </summary>
        public const string Pricelists = "OPLN";
        /// <summary>
        /// Described as "Cost Center", the same text the separate key 'APRC' carries.
        /// </summary>
        public const string ProfitCenter = "OPRC";
        public const string Dimensions = "ODIM";     //Cost Accounting Dimension
        public const string Indicator = "OIDC";      //Indicator
        public const string TransactionCodes = "OTRC";   //Journal Entry Codes
        /// <summary>
        /// No dictionary entry exists for 'OUQR', so GetTableDescriptionEnglish returns null for
        /// this constant. 'UQR1' ("Queries") is a different key.
        /// </summary>
        public const string UserQueries = "OUQR";   //User Queries
        /// <summary>
        /// GetTableDescriptionEnglish has no entry for 'OQCN' and returns null for it.
        /// </summary>
        public const string UserQueryGroups = "OQCN";   //User Query Groups
        /// <summary>
        /// 'CSHS' is absent from the description dictionary, so looking it up yields null.
        /// </summary>
        public const string FormattedSearches = "CSHS";   //Formatted Searches
        /// <summary>
        /// Returned by both switch methods, for form type "651" and object type "33". The
        /// description lookup gives "Activities" for 'OCLG'.
        /// </summary>
        public const string Activity = "OCLG";   //Activities
        /// <summary>
        /// Described as "Journal Vouchers List". The voucher rows are under 'BTF1', which belongs
        /// with JournalVoucherEntry below.
        /// </summary>
        public const string JournalVoucherList = "OBTD";   //Journal Voucher List
        /// <summary>
        /// 'OBTF' resolves to "Journal Voucher Entry". Its children 'BTF1' and 'BTF2' are rows and
        /// withholding tax.
        /// </summary>
        public const string JournalVoucherEntry = "OBTF";   //Journal Voucher Entry
        /// <summary>
        /// GetTableDescriptionEnglish returns "Financial Report Templates". "Financial Report
        /// Categories" belongs to the distinct key 'OFRC'.
        /// </summary>
        public const string FinancialReportTemplates = "OFRT";   //Financial Report Templates
        /// <summary>
        /// Described as "Budget Scenario". The budget itself is 'OBGT', Budget.Header.
        /// </summary>
        public const string BudgetScenario = "OBGS";   //Budget Scenario
        /// <summary>
        /// The lookup returns "Budget Cost Assess. Mthd" for 'OBGD'.
        /// </summary>
        public const string BudgetDistributionMethods = "OBGD";   //Budget/Cost Assessment Methods
        /// <summary>
        /// 'OCHH' is described as "Check Register". Checks issued for payments are 'OCHO',
        /// ChecksForPayments.Header, a separate table.
        /// </summary>
        public const string CheckRegister = "OCHH";   //Check Register
        /// <summary>
        /// Resolves to "Credit Card Management".
        /// </summary>
        public const string CreditCardManagement = "OCRH";   //Credit Card Management
        /// <summary>
        /// Described as "Payment Draft". Its child tables 'PDF1' to 'PDF4' and 'PDF6' to 'PDF8' are
        /// in the dictionary, and no constant names them.
        /// </summary>
        public const string PaymentDraft = "OPDF";   //Payment Draft
        /// <summary>
        /// GetTableDescriptionEnglish returns "Postdated Deposit". Ordinary deposits are 'ODPS',
        /// Deposit.Header.
        /// </summary>
        public const string PostdatedDeposit = "ODPT";   //Postdated Deposit
        /// <summary>
        /// 'OBNK' has rows under 'BNK1' (documents list) and 'BNK2' (recommendation list). "Bank
        /// Statement Header" is the different key 'OBNH'.
        /// </summary>
        public const string ExternalBankStatementReceived = "OBNK";   //External Bank Statement Received
        /// <summary>
        /// Described as "Reconciliation History". Saved reconciliations are the separate key
        /// 'OSVR'.
        /// </summary>
        public const string ReconciliationHistory = "OMTH";   //Reconciliation History
        /// <summary>
        /// The description lookup returns "Special Prices for Groups" for 'OSPG'. The key described
        /// as "Discount Groups" is 'OEDG', a different code.
        /// </summary>
        public const string DiscountGroups = "OSPG";   //Discount Groups
        /// <summary>
        /// Resolves to "Alternative Items 2".
        /// </summary>
        public const string AlternativeItems = "OALI";   //Alternative Items
        /// <summary>
        /// GetTableDescriptionEnglish gives "Customer/Vendor Cat. No." for 'OSCN'.
        /// </summary>
        public const string BpCatalogNumbers = "OSCN"; //BP Catalog Numbers
        #endregion

        #region Internal Methods
		/// <summary>
		/// Gets the document type from form type.
		/// </summary>
		/// <param name="formType">Form type</param>
		/// <returns>Document type</returns>
		public static string GetFromFormType(string formType)
        {
            // The match is exact and ordinal, so " 133" or "0133" miss every case and fall to
            // default. A null formType also reaches default, since a string switch matches null
            // against no constant label, and the method then returns null. Most branches return
            // literals. Activity, GlAccounts, ServiceCallCustomerEquipmentCard and
            // ServiceCallSolutionKnowledgeBase come from this struct, so editing them changes
            // these results. Every non-null result has an entry in GetTableDescriptionEnglish.
            switch (formType)
            {
                //A/R - Invoice 
                case ("133"):
                    // Form "133" yields "OINV", the same value as Sales.Invoice.Header. It is
                    // written as a literal, so the two do not change together. Passed on to
                    // GetTableDescriptionEnglish, "OINV" gives "A/R Invoice".
                    return "OINV";
                // A second form type for the same table. "60090", like "133" and "60091", returns
                // "OINV", so the mapping is many-to-one and the result alone cannot tell which
                // form was open.
                case ("60090"):
                    return "OINV";

                //A/R - Credit Memo
                case ("179"):
                    // Form "179" gives "ORIN", matching Sales.CreditMemo.Header. GetFromObjectType
                    // reaches the same code from object type "14", and the description is "A/R
                    // Credit Memo".
                    return "ORIN";

                //A/R - Delivery
                case ("140"):
                    // Form "140" and object type "15" both lead to "ODLN", the value of
                    // Sales.Delivery.Header, described as "Delivery".
                    return "ODLN";

                //A/R - Returns
                case ("180"):
                    // Form "180" returns "ORDN", equal to Sales.Return.Header. Object type "16"
                    // gives the same code.
                    return "ORDN";

                //A/R - Sales Order
                case ("139"):
                    // Worked trace: GetFromFormType("139") returns "ORDR", and
                    // GetTableDescriptionEnglish("ORDR") returns "Sales Order". Object type "17"
                    // reaches the same table.
                    return "ORDR";

                //A/R - Sales Quotation
                case ("149"):
                    // Form "149" maps to "OQUT", Sales.Quotation.Header, which object type "23"
                    // also yields.
                    return "OQUT";

                //A/R - Down Payment
                case ("65308"):
                    // Forms "65308" and "65300" both return "ODPI". Sales.DownPaymentInvoice and
                    // Sales.DownPaymentRequest share "ODPI" as Header, so this one code serves
                    // either struct.
                    return "ODPI";
                case ("65300"):
                    // Same result as the "65308" case. Labels stay in separate sections here
                    // rather than being stacked, with no effect on behaviour.
                    return "ODPI";

                //A/R - Invoice
                case ("60091"):
                    // Stands apart from the "133" case yet returns the same code. The position of
                    // a case does not matter, because each label may appear only once in a switch;
                    // a repeated label is a compile-time error.
                    return "OINV";

                //A/P - Invoice
                case ("141"):
                    // Form "141" gives "OPCH", the Header of both Purchasing.Invoice and
                    // Purchasing.ReserveInvoice. Object type "18" returns the same code.
                    return "OPCH";

                //A/P - Down Payment
                case ("65309"):
                    // "65309" and "65301" both return "ODPO", which Purchasing.DownPaymentInvoice
                    // and Purchasing.DownPaymentRequest share as Header.
                    return "ODPO";
                case ("65301"):
                    // The second of the two down-payment form types. It gives the same result as
                    // "65309" above.
                    return "ODPO";

                //A/P - Credit Memo
                case ("181"):
                    // Form "181" maps to "ORPC", Purchasing.CreditMemo.Header, described as "A/P
                    // Credit Memo". Object type "19" agrees.
                    return "ORPC";

                //A/P - Goods Receipt PO
                case ("143"):
                    // Form "143" returns "OPDN", Purchasing.GoodsReceiptPo.Header, described as
                    // "Goods Receipt PO".
                    return "OPDN";

                //A/P - Goods Return
                case ("182"):
                    // Form "182" gives "ORPD", Purchasing.GoodsReturn.Header. Object type "21"
                    // leads to the same table.
                    return "ORPD";

                //A/P - Purchase Quotation
                case ("540000988"):
                    // The form type here is "540000988", while GetFromObjectType uses "540000006"
                    // for the same "OPQT". The two methods' key sets differ and cannot stand in
                    // for each other.
                    return "OPQT";

                //A/P - Purchase Order
                case ("142"):
                    // Form "142" maps to "OPOR", Purchasing.Order.Header, described as "Purchase
                    // Order".
                    return "OPOR";

                //A/P - Invoice
                case ("60092"):
                    // Second A/P invoice form. "60092" returns "OPCH", just as "141" does.
                    return "OPCH";

                //Inventory - Goods Receipt
                case ("721"):
                // This case section has no statements of its own, so it shares the body below with
                // "65214". C# allows this stacking only for empty sections.
                case ("65214"):
                    // Forms "721" and "65214" return "OIGN", GoodsReceipt.Header, described as
                    // "Goods Receipt". Object type "59" matches it.
                    return "OIGN";

                //Inventory - Goods Issue
                case ("720"):
                // Empty section stacked on "65213", so both labels run the same return.
                case ("65213"):
                    // "720" and "65213" give "OIGE", GoodsIssue.Header, described as "Goods
                    // Issue". Object type "60" matches.
                    return "OIGE";

                //Banking - Incoming Payment
                case ("170"):
                    // Form "170" returns "ORCT", IncommingPayments.Header, described as "Incoming
                    // Payment".
                    return "ORCT";

                //Banking - Outgoing Payments
                case ("426"):
                    // Form "426" maps to "OVPM", OutgoingPayments.Header, which object type "46"
                    // also yields.
                    return "OVPM";

                //Business Partners
                case ("134"):
                    // Form "134" gives "OCRD", BusinessPartner.Header, described as "Business
                    // Partner".
                    return "OCRD";

                //Activities
                case ("651"):
                    // Returns the Activity constant, which resolves to "OCLG".
                    return Activity;

                //Journal Entry
                case ("392"):
                // Stacked with "390" so both journal-entry forms share one return.
                case ("390"):
                    // Forms "392" and "390" return "OJDT", JournalEntry.Header. Object type "30"
                    // gives the same.
                    return "OJDT";

                //G/L Accounts
                case ("804"):
                    // Returns GlAccounts, "OACT". Object type "1" also returns that constant.
                    return GlAccounts;

                //Employees
                case ("60100"):
                    // Form "60100" gives "OHEM", Employee.Header, described as "Employees".
                    return "OHEM";

                //Items
                case ("150"):
                    // Form "150" returns "OITM", Items.Header. Object type "4" agrees.
                    return "OITM";

                //Pick List
                case ("85"):
                    // Form "85" maps to "OPKL", PickAndPack.PickList, described as "Pick List".
                    return "OPKL";

                //Inventory Transfer
                case ("940"):
                    // Form "940" gives "OWTR", InventoryTransfer.Header. No form in this switch
                    // returns the request header 'OWTQ'.
                    return "OWTR";

                //Product Tree
                case ("672"):
                    // Form "672" returns "OITT", BillOfMaterials.Header, which the description
                    // lookup calls "Product Tree".
                    return "OITT";

                //Production Order
                case ("65211"):
                    // Form "65211" maps to "OWOR", ProductionOrder.Header.
                    return "OWOR";

                //Opportunity
                case ("320"):
                    // Form "320" gives "OOPR", SalesOpportunity.Header, described as
                    // "Opportunity".
                    return "OOPR";

                //Customer Equipment Card
                case ("60150"):
                    // Returns ServiceCallCustomerEquipmentCard, so the value is "OINS" unless that
                    // constant is changed.
                    return ServiceCallCustomerEquipmentCard;

                //Service Calls
                case ("60110"):
                    // Form "60110" returns "OSCL", ServiceCall.Header, described as "Service
                    // Calls".
                    return "OSCL";

                //Service Contracts
                case ("60126"):
                    // Form "60126" maps to "OCTR", ServiceContracts.Header.
                    return "OCTR";

                //Service Call Solutions
                case ("60120"):
                    // Returns ServiceCallSolutionKnowledgeBase, currently "OSLT".
                    return ServiceCallSolutionKnowledgeBase;

                default:
                    // Any unlisted form type, and null, ends here. Callers must test for null
                    // before passing the result to GetTableDescriptionEnglish, which upper-cases
                    // its argument and would throw on null.
                    return null;

            }
        }

        /// <summary>
        /// Gets the document type from object type.
        /// </summary>
        /// <param name="objectType">Object Type</param>
        /// <returns>Document type</returns>
        public static string GetFromObjectType(string objectType)
        {
            // Same exact, ordinal matching as GetFromFormType, and null again falls to default.
            // The key set is different: object type "13" means A/R invoice here, while form type
            // "13" matches nothing in the other switch. Only this switch maps "52" to item groups
            // and "290" to resources.
            switch (objectType)
            {
                //A/R - Invoice
                case ("13"):
                    // Object type "13" gives "OINV". The same string passed to GetFromFormType
                    // returns null, since that switch has no "13" case.
                    return "OINV";

                //A/R - Credit Memo
                case ("14"):
                    // "14" yields "ORIN", the code form "179" also returns.
                    return "ORIN";

                //A/R - Delivery
                case ("15"):
                    // "15" maps to "ODLN", described as "Delivery".
                    return "ODLN";

                //A/R - Returns
                case ("16"):
                    // "16" returns "ORDN", which the description lookup calls "Returns".
                    return "ORDN";

                //A/R - Sales Order
                case ("17"):
                    // "17" yields "ORDR". GetTableDescriptionEnglish then returns "Sales Order".
                    return "ORDR";

                //A/R - Sales Quotation
                case ("23"):
                    // "23" maps to "OQUT", Sales.Quotation.Header.
                    return "OQUT";

                //A/R - Down Payment
                case ("203"):
                    // A single object type, "203", covers what two form types ("65308" and
                    // "65300") cover in GetFromFormType.
                    return "ODPI";

                //A/P - Invoice
                case ("18"):
                    // "18" gives "OPCH", shared by Purchasing.Invoice and
                    // Purchasing.ReserveInvoice.
                    return "OPCH";

                //A/P - Down Payment
                case ("204"):
                    // "204" returns "ODPO". One object type stands where GetFromFormType needs
                    // "65309" and "65301".
                    return "ODPO";

                //A/P - Credit Memo
                case ("19"):
                    // "19" maps to "ORPC", described as "A/P Credit Memo".
                    return "ORPC";

                //A/P - Goods Receipt PO
                case ("20"):
                    // "20" yields "OPDN", Purchasing.GoodsReceiptPo.Header.
                    return "OPDN";

                //A/P - Goods Return
                case ("21"):
                    // "21" gives "ORPD", described as "Goods Return".
                    return "ORPD";

                //A/P - Purchase Quotation
                case ("540000006"):
                    // Object type "540000006" pairs with form type "540000988" in the other
                    // method. Both end at "OPQT".
                    return "OPQT";

                //A/P - Purchase Order
                case ("22"):
                    // "22" returns "OPOR", Purchasing.Order.Header.
                    return "OPOR";

                //Inventory - Goods Receipt
                case ("59"):
                    // Only "59" maps here, where GetFromFormType needs two stacked labels for the
                    // same "OIGN".
                    return "OIGN";

                //Inventory - Goods Issue
                case ("60"):
                    // "60" yields "OIGE", matching GoodsIssue.Header.
                    return "OIGE";

                //Banking - Incoming Payment
                case ("24"):
                    // "24" maps to "ORCT", IncommingPayments.Header.
                    return "ORCT";

                //Banking - Outgoing Payments
                case ("46"):
                    // "46" gives "OVPM", described as "Outgoing Payments".
                    return "OVPM";

                //Business Partners
                case ("2"):
                    // The whole label is compared, so "02" or " 2" does not match and returns
                    // null. "2" itself yields "OCRD".
                    return "OCRD";

                //Activities
                case ("33"):
                    // Object type "33" resolves through the Activity constant to "OCLG".
                    return Activity;

                //Journal Entry
                case ("30"):
                    // "30" maps to "OJDT", described as "Journal Entry".
                    return "OJDT";

                //G/L Accounts
                case ("1"):
                    // Object type "1" returns the GlAccounts constant, so this result follows any
                    // edit to it.
                    return GlAccounts;

                //Employees
                case ("171"):
                    // "171" yields "OHEM", Employee.Header.
                    return "OHEM";

                //Items
                case ("4"):
                    // "4" gives "OITM", Items.Header.
                    return "OITM";

                //Item Groups
                case ("52"):
                    // Returns the literal "OITB" instead of the ItemGroups constant, which holds
                    // the same string. GetFromFormType has no item-group case, so only this method
                    // produces it.
                    return "OITB";

                //Pick List
                case ("156"):
                    // "156" maps to "OPKL", PickAndPack.PickList.
                    return "OPKL";

                //Inventory Transfer
                case ("67"):
                    // "67" gives "OWTR", InventoryTransfer.Header.
                    return "OWTR";

                //Product Tree
                case ("66"):
                    // "66" yields "OITT", BillOfMaterials.Header, described as "Product Tree".
                    return "OITT";

                //Production Order
                case ("202"):
                    // "202" returns "OWOR", ProductionOrder.Header.
                    return "OWOR";

                //Opportunity
                case ("97"):
                    // "97" maps to "OOPR", SalesOpportunity.Header.
                    return "OOPR";

                //Customer Equipment Card
                case ("176"):
                    // "176" returns ServiceCallCustomerEquipmentCard, "OINS".
                    return ServiceCallCustomerEquipmentCard;

                //Service Calls
                case ("191"):
                    // "191" yields "OSCL", ServiceCall.Header.
                    return "OSCL";

                //Service Contracts
                case ("190"):
                    // "190" gives "OCTR", ServiceContracts.Header.
                    return "OCTR";

                //Service Call Solutions
                case ("189"):
                    // "189" returns ServiceCallSolutionKnowledgeBase, "OSLT".
                    return ServiceCallSolutionKnowledgeBase;

                //Resources
                case ("290"):
                    // "290" returns "ORSC", Resources.Header, described as "Resources".
                    // GetFromFormType has no case with this result.
                    return "ORSC";

                default:
                    // Unknown object types and null end here with null. As with the form-type
                    // method, test the result before describing it.
                    return null;

            }
        }

        /// <summary>
        /// Gets the English description of a table by its DB name
        /// </summary>
        /// <param name="tableName">Table name</param>
        /// <returns>Table description in English</returns>
        public static string GetTableDescriptionEnglish(string tableName)
        {
            // A local is built anew on every call and dropped on return. No state survives between
            // calls, and concurrent callers never share the instance. The default string comparer
            // is ordinal and case-sensitive, so keys must stay upper-case to match the upper-cased
            // argument. Each key must be unique: Add throws ArgumentException on a repeated key,
            // and that exception would surface from every call.
            System.Collections.Generic.Dictionary<string, string> tableDescriptions = new System.Collections.Generic.Dictionary<string, string>();
            // The entries appear sorted by key in ordinal order, which is why "ADO10" comes before
            // "ADO2". This only helps a reader, because Dictionary lookup does not depend on
            // insertion order.
            tableDescriptions.Add("AAC1", @"Asset Classes - Depreciation Areas - History");
            // Keys starting with 'A' often carry "History" or "Log" in their text, but the lookup
            // treats each as a plain key. 'AACP' has no link to 'OACP' beyond sharing letters.
            tableDescriptions.Add("AACP", @"Periods Category-Log");
            tableDescriptions.Add("AACS", @"Asset Classes - History");
            tableDescriptions.Add("AACT", @"G/L Account - History");
            tableDescriptions.Add("AAD1", @"Administration Extension-Log");
            tableDescriptions.Add("AADM", @"Administration - Log");
            tableDescriptions.Add("AADT", @"Fixed Assets Account Determination - History");
            tableDescriptions.Add("ABAT", @"Attribute - History");
            tableDescriptions.Add("ABFC", @"Bin Field Configuration - History");
            tableDescriptions.Add("ABIN", @"Bin Location - History");
            tableDescriptions.Add("ABO1", @"External Bank Operation Code - Rows - Log");
            tableDescriptions.Add("ABOC", @"External Bank Operation Code - Log");
            tableDescriptions.Add("ABOE", @"Bill of Exchange for Payment - History");
            tableDescriptions.Add("ABP1", @"Business Place Tax IDs");
            tableDescriptions.Add("ABP2", @"Branch Tributary Info. Log");
            tableDescriptions.Add("ABPL", @"Business Place");
            tableDescriptions.Add("ABSL", @"Warehouse Sublevel - History");
            tableDescriptions.Add("ABT1", @"Internal Bank Operation Codes - Accounts - Log");
            tableDescriptions.Add("ABTC", @"Internal Bank Operation Codes -  Log");
            // "Batch Numbers Master Data" is stored for 'ABTN', 'OBTN' and 'UBTN' alike.
            // Descriptions are not unique, so a reverse lookup from text to code cannot be done
            // reliably.
            tableDescriptions.Add("ABTN", @"Batch Numbers Master Data");
            tableDescriptions.Add("ABTW", @"Batch Attributes in Location");
            tableDescriptions.Add("ACD1", @"Credit Memo - Rows");
            tableDescriptions.Add("ACD2", @"Credit Memo - Area Journal Transactions");
            tableDescriptions.Add("ACD3", @"Credit Memo - Item Areas");
            tableDescriptions.Add("ACFP", @"CFOP for Nota Fiscal");
            tableDescriptions.Add("ACH1", @"Checks for Payment - Rows - History");
            tableDescriptions.Add("ACHO", @"Checks for Payment - History");
            tableDescriptions.Add("ACP1", @"Campaign - BPs");
            tableDescriptions.Add("ACP2", @"Campaign - Items");
            tableDescriptions.Add("ACP3", @"Campaign - Partners");
            tableDescriptions.Add("ACPA1", @"Periods Category - WIP Mapping - Log");
            tableDescriptions.Add("ACPN", @"Campaign");
            tableDescriptions.Add("ACPR", @"Contact Persons - History");
            tableDescriptions.Add("ACQ1", @"Capitalization - Rows");
            tableDescriptions.Add("ACQ2", @"Capitalization - Area Journal Transactions");
            tableDescriptions.Add("ACQ3", @"Capitalization - Item Areas");
            tableDescriptions.Add("ACR1", @"Business Partner Addresses - History");
            tableDescriptions.Add("ACR2", @"Bussiness Partners - Payment Methods-History");
            tableDescriptions.Add("ACR3", @"Business Partner Control Accounts - History");
            tableDescriptions.Add("ACR4", @"Allowed WTax Codes for BP - History");
            tableDescriptions.Add("ACR5", @"BP Payment Dates");
            tableDescriptions.Add("ACR7", @"Fiscal IDs for BP Master Data");
            tableDescriptions.Add("ACRB", @"Business Partner Bank Accounts - History");
            // 'ACRC' and 'OCRC' share the text "Credit Cards". Passing either code returns the
            // same string.
            tableDescriptions.Add("ACRC", @"Credit Cards");
            tableDescriptions.Add("ACRD", @"Business Partners - History");
            tableDescriptions.Add("ACS1", @"Asset Classes - Depreciation Areas");
            tableDescriptions.Add("ADG1", @"Discount Groups Rows");
            tableDescriptions.Add("ADM1", @"Administration Extension");
            tableDescriptions.Add("ADM2", @"Administration Electronic Report");
            tableDescriptions.Add("ADMC", @"G/L Account Determination Criteria - Inventory - History");
            tableDescriptions.Add("ADNF", @"DNF Code");
            // 'ADO1' and 'ADO9' carry identical text, another case where two keys map to one
            // description.
            tableDescriptions.Add("ADO1", @"A/R Invoice (Rows) - History");
            // Five-character keys work the same way as four-character ones. "ado10" upper-cases to
            // "ADO10" and returns this text.
            tableDescriptions.Add("ADO10", @"A/R Invoice - Row Structure - History");
            tableDescriptions.Add("ADO11", @"A/R Inv (Drawn Dpm Det) - Hist");
            tableDescriptions.Add("ADO12", @"A/R Invoice - Tax Extension - History");
            tableDescriptions.Add("ADO13", @"A/R Invoice Rows - Distributed Expenses");
            tableDescriptions.Add("ADO14", @"Invoice - Assembly - Rows - History");
            tableDescriptions.Add("ADO15", @"A/R Inv (Drawn Dpm Applied) - Hist");
            tableDescriptions.Add("ADO16", @"Draft - SnB properties");
            tableDescriptions.Add("ADO17", @"A/R Invoice - Import Process - History");
            tableDescriptions.Add("ADO18", @"A/R Invoice - Export Process - History");
            tableDescriptions.Add("ADO19", @"Bin Allocation Data - History");
            tableDescriptions.Add("ADO2", @"A/R Invoice - Freight - Rows");
            tableDescriptions.Add("ADO20", @"Intrastat Expenses");
            tableDescriptions.Add("ADO21", @"A/R Invoice - Document Reference Information - History");
            tableDescriptions.Add("ADO22", @"A/R Invoice (Resource Costs) - History");
            tableDescriptions.Add("ADO23", @"A/P Invoice - Selected Asset Master Data");
            tableDescriptions.Add("ADO3", @"A/R Invoice - Freight - History");
            tableDescriptions.Add("ADO4", @"Documents - Tax - History");
            tableDescriptions.Add("ADO5", @"Withholding Tax - History");
            tableDescriptions.Add("ADO6", @"Documents History - Installments");
            tableDescriptions.Add("ADO7", @"Delivery Packages - History");
            tableDescriptions.Add("ADO8", @"Items in Package - History");
            tableDescriptions.Add("ADO9", @"A/R Invoice (Rows) - History");
            // The 'ADO' family's header entry. Its numbered rows follow the document-table pattern
            // seen in the nested structs, with a history flavour in their text.
            tableDescriptions.Add("ADOC", @"Invoice - History");
            tableDescriptions.Add("ADPA", @"Fixed Asset Depreciation Areas - History");
            tableDescriptions.Add("ADRC", @"G/L Account Determination Criteria - Resources - History");
            tableDescriptions.Add("ADS1", @"House Bank Accounts");
            tableDescriptions.Add("ADT1", @"Depreciation Types - Rows - History");
            tableDescriptions.Add("ADTP", @"Fixed Assets Depreciation Types - History");
            tableDescriptions.Add("AEC1", @"Parameters for Various Types of Electronic Communication");
            tableDescriptions.Add("AEC2", @"Electronic Transactions");
            tableDescriptions.Add("AEC3", @"Statuses and Logs for Actions in Electronic Communication");
            tableDescriptions.Add("AECM", @"Electronic Communication Types or Protocols");
            tableDescriptions.Add("AEDG", @"Discount Groups");
            tableDescriptions.Add("AEXD", @"Freight Setup");
            tableDescriptions.Add("AFA1", @"Asset Document - Rows");
            tableDescriptions.Add("AFA2", @"Asset Document - Area Journal Transactions");
            tableDescriptions.Add("AFAD", @"Asset Document - History");
            tableDescriptions.Add("AFM1", @"Tax Formula Parameter Declaration");
            tableDescriptions.Add("AFML", @"Tax Formula Master Table");
            tableDescriptions.Add("AFPR", @"Posting Period-Log");
            tableDescriptions.Add("AGAR", @"G/L Account Advanced Rules - History");
            tableDescriptions.Add("AGRS", @"G/L Account Advanced Rules for Resources - History");
            tableDescriptions.Add("AHE1", @"Absence Information");
            tableDescriptions.Add("AHE2", @"Education");
            tableDescriptions.Add("AHE3", @"Employee Reviews");
            tableDescriptions.Add("AHE4", @"Previous Employment");
            tableDescriptions.Add("AHE6", @"Employee Roles");
            tableDescriptions.Add("AHE7", @"Savings Payments");
            // 'AHEM' and 'OHEM' are both described as "Employees". Only 'OHEM' is returned by the
            // switch methods.
            tableDescriptions.Add("AHEM", @"Employees");
            tableDescriptions.Add("AHF1", @"Hide Functions Configuration - Rows History");
            tableDescriptions.Add("AHF2", @"Hide Function Configuration - Rows History");
            tableDescriptions.Add("AHFC", @"Hide Functions Configuration - History");
            tableDescriptions.Add("AIGW", @"Item Group - Warehouse - History");
            tableDescriptions.Add("AIN1", @"Inventory Counting - Rows");
            tableDescriptions.Add("AIN10", @"Inventory Counting - Individual Counters - Row UoM");
            tableDescriptions.Add("AIN11", @"Inventory Counting - Individual Counters - Row SnB");
            tableDescriptions.Add("AIN2", @"Inventory Counting - UoM");
            tableDescriptions.Add("AIN3", @"Inventory Count - SnB");
            tableDescriptions.Add("AIN4", @"Inventory Counting - Team Counters");
            tableDescriptions.Add("AIN5", @"Inventory Counting - Team Counters - Row Counted Qty");
            tableDescriptions.Add("AIN6", @"Inventory Counting - Team Counter - Row UoM");
            tableDescriptions.Add("AIN7", @"Inventory Counting - Team Counter - Row SnB");
            tableDescriptions.Add("AIN8", @"Inventory Counting - Individual Counters");
            tableDescriptions.Add("AIN9", @"Inventory Counting - Individual Counter - Row Counted Qty");
            tableDescriptions.Add("AINC", @"Inventory Counting");
            tableDescriptions.Add("AINS", @"Customer Equipment Card - History");
            tableDescriptions.Add("AIQI", @"Inventory Opening Balance");
            tableDescriptions.Add("AIQR", @"Inventory Posting");
            tableDescriptions.Add("AIT1", @"Item - Prices - History");
            tableDescriptions.Add("AIT11", @"Asset Item Period Control");
            tableDescriptions.Add("AIT13", @"Asset Attributes");
            tableDescriptions.Add("AIT2", @"Items - Multiple Preferred Vendors - History");
            tableDescriptions.Add("AIT3", @"Items - Localization Fields - History");
            tableDescriptions.Add("AIT5", @"Asset Item Projects - History");
            tableDescriptions.Add("AIT6", @"Asset Item Distribution Rules");
            tableDescriptions.Add("AIT7", @"Asset Item Depreciation Params - History");
            tableDescriptions.Add("AIT8", @"Asset Item Balances - History");
            tableDescriptions.Add("AIT9", @"Item - UoM Prices");
            tableDescriptions.Add("AITB", @"Item Groups - History");
            // History counterpart of 'OITM'. A lookup of Items.Header ('OITM') returns "Items",
            // not this text.
            tableDescriptions.Add("AITM", @"Items - History");
            tableDescriptions.Add("AITT", @"Product Tree - History");
            tableDescriptions.Add("AITW", @"Items - Warehouse - History");
            tableDescriptions.Add("AJD1", @"Journal Entry - History - Rows");
            tableDescriptions.Add("AJD2", @"Withholding Tax - History");
            // 'AJDT' is the history entry. JournalEntry.Header, 'OJDT', gives "Journal Entry".
            tableDescriptions.Add("AJDT", @"Journal Entry - History");
            tableDescriptions.Add("AKL1", @"Pick List - Rows - History");
            tableDescriptions.Add("AKL2", @"Pick List for SnB and Bin Details");
            tableDescriptions.Add("ALR2", @"Dynamic message data row");
            tableDescriptions.Add("ALR3", @"Dynamic message data cells");
            tableDescriptions.Add("AMD1", @"Amout Differences Report Lines");
            tableDescriptions.Add("AMDR", @"Manual Distribution Rule");
            tableDescriptions.Add("AMDR1", @"Manual Distribution Rule - Rows");
            tableDescriptions.Add("AMGP", @"Material Group");
            tableDescriptions.Add("AMR1", @"Inventory Revaluation - History - Rows");
            tableDescriptions.Add("AMR2", @"Inventory Revaluation FIFO Rows (Archive)");
            tableDescriptions.Add("AMR3", @"Inventory Revaluation SNB");
            tableDescriptions.Add("AMRV", @"Inventory Revaluation - History");
            tableDescriptions.Add("ANCM", @"NCM Code");
            tableDescriptions.Add("AOA1", @"Blanket Agreement - Rows");
            tableDescriptions.Add("AOA2", @"Blanket Agreement - Details");
            tableDescriptions.Add("AOA3", @"Item Details: Activity");
            tableDescriptions.Add("AOA4", @"Blanket Agreement - Recurring Transactions");
            tableDescriptions.Add("AOAT", @"Blanket Agreement");
            tableDescriptions.Add("AOC1", @"Distribution Rule - Rows");
            tableDescriptions.Add("AOCR", @"Distribution Rule");
            // 'AOPR' and 'OOPR' share "Opportunity". Only 'OOPR' is returned by the switch methods
            // (form "320", object "97").
            tableDescriptions.Add("AOPR", @"Opportunity");
            tableDescriptions.Add("APJ1", @"Project Plan Steps");
            tableDescriptions.Add("APJ2", @"Project Plan Steps Time Record");
            tableDescriptions.Add("APJT", @"Project Plan");
            tableDescriptions.Add("APKL", @"Pick List - History");
            // Same text as 'OPLN', the value of Table.Pricelists.
            tableDescriptions.Add("APLN", @"Price Lists");
            // Same text as 'OPRC', the value of Table.ProfitCenter.
            tableDescriptions.Add("APRC", @"Cost Center");
            tableDescriptions.Add("APRJ", @"Project Codes");
            tableDescriptions.Add("AQI1", @"Inventory Opening Balance - Rows");
            tableDescriptions.Add("AQI2", @"Inventory Opening Balance - SnB");
            tableDescriptions.Add("AQR1", @"Inventory Posting - Rows");
            tableDescriptions.Add("AQR2", @"Inventory Counting - UoM");
            tableDescriptions.Add("AQR3", @"Inventory Count - SnB");
            tableDescriptions.Add("ARC1", @"Incoming Payment - Checks - History");
            tableDescriptions.Add("ARC2", @"Incoming Payment - Invoices - History");
            tableDescriptions.Add("ARC3", @"Credit Vouchers History");
            tableDescriptions.Add("ARC4", @"Incoming Payment - Account List - History");
            tableDescriptions.Add("ARC5", @"Reciept log  vat adjustment-History");
            tableDescriptions.Add("ARC6", @"Incoming Payments - WTax Rows - History");
            tableDescriptions.Add("ARC7", @"Incoming Payments - Tax Amount per Document - History");
            tableDescriptions.Add("ARC8", @"Incoming Payment - TDS Entries - History");
            tableDescriptions.Add("ARCT", @"Incoming Payment - History");
            tableDescriptions.Add("ARI1", @"Add-On");
            tableDescriptions.Add("ARPA", @"Routing Permission Areas");
            tableDescriptions.Add("ARPR", @"Routing Permissions");
            tableDescriptions.Add("ARSB", @"Resource Groups - History");
            tableDescriptions.Add("ARSC", @"Resource Master Data - Log");
            tableDescriptions.Add("ARSC1", @"Resources - Warehouses - Log");
            tableDescriptions.Add("ARSC2", @"Resources - Prices - Log");
            tableDescriptions.Add("ARSC3", @"Resouces - Fixed Assets - Log");
            tableDescriptions.Add("ARSC4", @"Resources - Employees - Log");
            tableDescriptions.Add("ARSC5", @"Resources - Preferred Vendors - Log");
            tableDescriptions.Add("ARSC6", @"Resources - Daily Capacities - Log");
            tableDescriptions.Add("ARST", @"Route Stages - History");
            tableDescriptions.Add("ASC1", @"Service Call Solutions - History");
            tableDescriptions.Add("ASC2", @"Service Call Inventory Expenses - History");
            tableDescriptions.Add("ASC3", @"Service Call Travel/Labor Expenses - History");
            tableDescriptions.Add("ASC4", @"Service Call Travel/Labor Expenses - History");
            tableDescriptions.Add("ASC5", @"Service Call Activities - History");
            tableDescriptions.Add("ASC6", @"Service Call Scheduling - History");
            // The text is stored verbatim, so a caller shows it as-is without adding context.
            tableDescriptions.Add("ASCL", @"History");
            tableDescriptions.Add("ASGP", @"Service Group for Brazil");
            tableDescriptions.Add("ASP1", @"Special Prices - Data Areas");
            tableDescriptions.Add("ASP2", @"Special Prices - Quantity Areas");
            tableDescriptions.Add("ASPP", @"Special Prices");
            tableDescriptions.Add("ASRN", @"Serial Numbers Master Data");
            tableDescriptions.Add("AST1", @"Sales Tax Codes - Rows");
            tableDescriptions.Add("ASTC", @"Sales Tax Codes");
            tableDescriptions.Add("ASTT", @"Sales Tax Authorities Type");
            tableDescriptions.Add("ATC1", @"Attachments - Rows");
            tableDescriptions.Add("ATHL", @"Thresholds");
            tableDescriptions.Add("ATSC", @"CST Code for Nota Fiscal");
            tableDescriptions.Add("ATT1", @"Bill of Materials - Components - History");
            tableDescriptions.Add("ATX1", @"Tax Invoice - History - Rows");
            tableDescriptions.Add("ATX2", @"Tax Invoice Operation Codes");
            tableDescriptions.Add("ATXI", @"Tax Invoice - History");
            tableDescriptions.Add("AUG1", @"UoM Group Detail");
            tableDescriptions.Add("AUGP", @"UoM Group");
            tableDescriptions.Add("AUOM", @"UoM Master Data");
            tableDescriptions.Add("AUSR", @"Archive Users - History");
            // 'AVT1', 'AVTG', 'AWH1', 'OVTG' and 'VTG1' all read "Tax Definition".
            // TaxGroups.Header and TaxGroups.Definitions therefore produce the same string.
            tableDescriptions.Add("AVT1", @"Tax Definition");
            tableDescriptions.Add("AVTG", @"Tax Definition");
            tableDescriptions.Add("AWD1", @"Withholding Tax Dates");
            tableDescriptions.Add("AWD2", @"Value Ranges");
            tableDescriptions.Add("AWD3", @"WTax Codes Details for BP");
            tableDescriptions.Add("AWD4", @"WTax Codes Details for Item");
            tableDescriptions.Add("AWD5", @"WTax Codes Details for Freight");
            tableDescriptions.Add("AWEX", @"Workflow Engine Execution Entity");
            tableDescriptions.Add("AWFQ", @"SWFQ History Table");
            tableDescriptions.Add("AWH1", @"Tax Definition");
            tableDescriptions.Add("AWH2", @"WTax Definition - Rows2");
            tableDescriptions.Add("AWH3", @"Value Range");
            tableDescriptions.Add("AWHS", @"Warehouses - History");
            tableDescriptions.Add("AWHT", @"Withholding Tax");
            tableDescriptions.Add("AWL1", @"Potential Processor of Tasks");
            tableDescriptions.Add("AWL2", @"Input data for tasks");
            tableDescriptions.Add("AWL3", @"Task Notes");
            tableDescriptions.Add("AWL4", @"Task Output Data");
            tableDescriptions.Add("AWL5", @"Task Field Mapping Information");
            tableDescriptions.Add("AWLS", @"Workflow - Task Details");
            tableDescriptions.Add("AWMG", @"Workflow Manager");
            tableDescriptions.Add("AWO1", @"Production Order (Rows) - History");
            tableDescriptions.Add("AWO2", @"Production Order - Base");
            tableDescriptions.Add("AWO3", @"Production Order - (Closure) - History");
            // History entry for production orders. ProductionOrder.Header ('OWOR') gives
            // "Production Order".
            tableDescriptions.Add("AWOR", @"Production Order - History");
            tableDescriptions.Add("AWTD", @"Withholding Tax Definition");
            tableDescriptions.Add("AWTS", @"Workflow Engine Task Table");
            // Budget.Lines holds 'BGT1', so describing that constant returns "Budget - Rows".
            tableDescriptions.Add("BGT1", @"Budget - Rows");
            tableDescriptions.Add("BGT2", @"Budget - Cost Accounting");
            tableDescriptions.Add("BGT3", @"Budget - Cost Accounting Rows");
            // Child table of 'OBNK', the ExternalBankStatementReceived code. 'BNK2' holds the
            // recommendation list.
            tableDescriptions.Add("BNK1", @"Bank Statement - Documents List");
            tableDescriptions.Add("BNK2", @"Bank Statement - Recommendation List");
            tableDescriptions.Add("BOC1", @"External Bank Operation Code - Rows");
            tableDescriptions.Add("BOE1", @"Bill of Exchange for Payment - Rows");
            tableDescriptions.Add("BOT1", @"Bill of Exchange Transactions");
            // 'BOX1' to 'BOX4' are the children of 'OBOX', the TaxDeclarationBoxes code.
            tableDescriptions.Add("BOX1", @"Box Definition - Rows");
            tableDescriptions.Add("BOX2", @"Box Definition - Accounts");
            tableDescriptions.Add("BOX3", @"Box Definition - Choice");
            tableDescriptions.Add("BOX4", @"Box Definition - Contra Accounts of Accounts");
            tableDescriptions.Add("BPL1", @"Branch I.E. Numbers");
            tableDescriptions.Add("BPL2", @"Branch Tributary Info.");
            tableDescriptions.Add("BTA1", @"Brazil - Tax Adjustment - Tax Types");
            tableDescriptions.Add("BTA2", @"Brazil Tax Adujstment - Taxes Paid in Advance");
            tableDescriptions.Add("BTC1", @"Internal Bank Operation Codes - Accounts");
            tableDescriptions.Add("BTF1", @"Journal Voucher  - Rows");
            tableDescriptions.Add("BTF2", @"Journal Voucher Withholding Tax - History");
            tableDescriptions.Add("CASE", @"Internal Recon. Upgrade 2007A");
            tableDescriptions.Add("CASE1", @"Internal Recon. Upgrade 2007A");
            tableDescriptions.Add("CCAL", @"Chinese Chart of Account Level Definition");
            tableDescriptions.Add("CCFG", @"Company Configuration");
            tableDescriptions.Add("CCPD", @"Period-End Closing");
            tableDescriptions.Add("CCS1", @"Cycle Count Determination- Subtable");
            tableDescriptions.Add("CDC1", @"Cash Discount - Rows");
            tableDescriptions.Add("CDIC", @"Dictionary");
            tableDescriptions.Add("CFH1", @"Cash Flow Statement Report - History - Rows");
            tableDescriptions.Add("CFUS", @"Functionality Usage Statistics");
            // ChecksForPaymentsDraft.Lines is 'CHD1', so it is described as "Checks for Payment
            // Drafts - Rows".
            tableDescriptions.Add("CHD1", @"Checks for Payment Drafts - Rows");
            // ChecksForPayments.Lines resolves here.
            tableDescriptions.Add("CHO1", @"Checks for Payment - Rows");
            // ChecksForPayments.Printstatus, 'CHO2', resolves here.
            tableDescriptions.Add("CHO2", @"Checks for Payment - Print Status");
            tableDescriptions.Add("CIF1", @"Country Specific Information");
            // CorrectionInvoice.Lines is 'CIN1'. The dictionary has no 'CIN11' or 'CIN14', so
            // CorrectionInvoice.DrawnDownPayments and CorrectionInvoice.AssemblyRows yield null
            // when described.
            tableDescriptions.Add("CIN1", @"Correction Invoice - Rows");
            tableDescriptions.Add("CIN10", @"Correction Invoice - Row Structure");
            tableDescriptions.Add("CIN12", @"Correction Invoice - Tax Extension");
            tableDescriptions.Add("CIN13", @"Correction Invoice Rows - Distributed Expenses");
            tableDescriptions.Add("CIN17", @"Correction Invoice - Bin Allocation Data");
            tableDescriptions.Add("CIN18", @"Correction Invoice - Export Process");
            tableDescriptions.Add("CIN19", @"Correction Invoice - Bin Allocation Data");
            tableDescriptions.Add("CIN2", @"A/R Correction Invoice - Freight - Rows");
            // Many keys ending in 20 ('CIN20', 'INV20', 'DLN20', 'WTR20' and others) carry this
            // same text, so it cannot identify a document type.
            tableDescriptions.Add("CIN20", @"Intrastat Expenses");
            tableDescriptions.Add("CIN21", @"Correction Invoice - Document Reference Information");
            tableDescriptions.Add("CIN22", @"Correction Invoice - Resource Costs");
            tableDescriptions.Add("CIN23", @"A/P Invoice - Selected Asset Master Data");
            tableDescriptions.Add("CIN3", @"A/R Correction Invoice - Freight");
            tableDescriptions.Add("CIN4", @"Correction Invoice - Tax Amount per Document");
            // Worked trace: CorrectionInvoice.Tax is 'CIN5', and
            // GetTableDescriptionEnglish("CIN5") returns this text.
            tableDescriptions.Add("CIN5", @"A/R Correction Invoice - Withholding Tax");
            tableDescriptions.Add("CIN6", @"Correction Invoice - Installments");
            tableDescriptions.Add("CIN7", @"Delivery Packages - Correction Invoice");
            tableDescriptions.Add("CIN8", @"Items in Package - Correction Invoice");
            tableDescriptions.Add("CIN9", @"Correction Invoice - Drawn Dpm");
            tableDescriptions.Add("CPA1", @"Periods Category - WIP Mapping");
            // Purchasing.ApCorrectionInvoice.Lines, 'CPI1', resolves here.
            tableDescriptions.Add("CPI1", @"A/P Correction Invoice - Rows");
            tableDescriptions.Add("CPI10", @"A/P Correction Invoice - Row Structure");
            tableDescriptions.Add("CPI12", @"A/P Correction Invoice - Tax Extension");
            tableDescriptions.Add("CPI13", @"A/P Correction Invoice Rows - Distributed Expenses");
            tableDescriptions.Add("CPI14", @"A/P Correction Invoice - Assembly - Rows");
            tableDescriptions.Add("CPI15", @"A/P Corr Inv - Drawn Dpm Appld");
            tableDescriptions.Add("CPI16", @"A/P Corr. Inv - SnB properties");
            tableDescriptions.Add("CPI17", @"A/P Correction Invoice - Import Process");
            tableDescriptions.Add("CPI18", @"A/P Correction Invoice - Export Process");
            tableDescriptions.Add("CPI19", @"A/P Correction Invoice - Bin Allocation Data");
            tableDescriptions.Add("CPI2", @"A/P Correction Invoice - Freight - Rows");
            tableDescriptions.Add("CPI20", @"Intrastat Expenses");
            tableDescriptions.Add("CPI21", @"A/P Correction Invoice - Document Reference Information");
            tableDescriptions.Add("CPI22", @"A/P Correction Invoice - Resource Costs");
            tableDescriptions.Add("CPI23", @"A/P Invoice - Selected Asset Master Data");
            tableDescriptions.Add("CPI3", @"A/P Correction Invoice - Freight");
            tableDescriptions.Add("CPI4", @"A/P Correction Invoice - Tax Amount per Document");
            tableDescriptions.Add("CPI5", @"Withholding Tax Data");
            tableDescriptions.Add("CPI6", @"Documents History - Installments");
            tableDescriptions.Add("CPI7", @"A/P Correction Invoice - Delivery Packages");
            tableDescriptions.Add("CPI8", @"A/P Correction Invoice - Items in Package");
            tableDescriptions.Add("CPI9", @"A/P Corr. Invoice - Drawn Dpm");
            tableDescriptions.Add("CPL1", @"Quick Copy - Instance Log");
            tableDescriptions.Add("CPN1", @"Campaign - BPs");
            tableDescriptions.Add("CPN2", @"Campaign - Items");
            tableDescriptions.Add("CPN3", @"Campaign - Partners");
            tableDescriptions.Add("CPRC", @"Contact Persons - Communication Mean");
            tableDescriptions.Add("CPT1", @"Cockpit Subtable");
            // Purchasing.ApCorrectionInvoiceReversal.Lines, 'CPV1', resolves here.
            tableDescriptions.Add("CPV1", @"A/P Correction Invoice Reversal - Rows");
            tableDescriptions.Add("CPV10", @"A/P CrIn Rev - Row Structure");
            tableDescriptions.Add("CPV12", @"A/P Correction Invoice Reversal - Tax Extension");
            tableDescriptions.Add("CPV13", @"A/P Correction Invoice Reversal Rows - Distributed Expenses");
            tableDescriptions.Add("CPV14", @"A/P Correction Invoice Reversal - Assembly - Rows");
            tableDescriptions.Add("CPV15", @"A/P CrIn Rev - Drawn Dpm Appld");
            tableDescriptions.Add("CPV16", @"A/P Correction Invoice Reversal - SnB properties");
            tableDescriptions.Add("CPV17", @"A/P Correction Invoice Reversal - Import Process");
            tableDescriptions.Add("CPV18", @"A/P Correction Invoice Reversal - Export Process");
            tableDescriptions.Add("CPV19", @"A/P Correction Invoice Reversal - Bin Allocation Data");
            tableDescriptions.Add("CPV2", @"A/P Correction Invoice Reversal - Freight - Rows");
            tableDescriptions.Add("CPV20", @"Intrastat Expenses");
            tableDescriptions.Add("CPV21", @"A/P Correction Invoice Reversal - Document Reference Information");
            tableDescriptions.Add("CPV22", @"A/P Correction Invoice Reversal - Resource Costs");
            tableDescriptions.Add("CPV23", @"A/P Invoice - Selected Asset Master Data");
            tableDescriptions.Add("CPV3", @"A/P Correction Invoice Reversal - Freight");
            tableDescriptions.Add("CPV4", @"A/P Correction Invoice Reversal - Tax Amt per Doc.");
            tableDescriptions.Add("CPV5", @"A/P Correction Invoice Reversal - WTax");
            tableDescriptions.Add("CPV6", @"A/P Correction Invoice Reversal - Installments");
            tableDescriptions.Add("CPV7", @"A/P Corr Inv Rvsl - Deliv Pkgs");
            tableDescriptions.Add("CPV8", @"A/P Correction Invoice Reversal - Items in Package");
            tableDescriptions.Add("CPV9", @"A/P Corr Inv Rvrsl - Drawn Dpm");
            // BusinessPartner.Addresses is 'CRD1', and this is its description.
            tableDescriptions.Add("CRD1", @"Business Partners - Addresses");
            // Matches BusinessPartner.PaymentMethods ('CRD2'). The history twin 'ACR2' carries the
            // same wording with "-History" added.
            tableDescriptions.Add("CRD2", @"Bussiness Partners - Payment Methods");
            // BusinessPartner.ControlAccount ('CRD3') resolves here.
            tableDescriptions.Add("CRD3", @"BP Control Account");
            tableDescriptions.Add("CRD4", @"Allowed WTax Codes for BP");
            tableDescriptions.Add("CRD5", @"BP Payment Dates");
            // BusinessPartner.PayerName is 'CRD6'.
            tableDescriptions.Add("CRD6", @"BP's Payer Name");
            tableDescriptions.Add("CRD7", @"Fiscal IDs for BP Master Data");
            tableDescriptions.Add("CRD8", @"BP Branch Assignment");
            // 'CRD9' has no constant in BusinessPartner, so only a caller spelling the code
            // reaches it.
            tableDescriptions.Add("CRD9", @"OCRD Extension");
            tableDescriptions.Add("CRDC", @"BP - Communication Means");
            // Sales.ArCorrectionInvoice.Lines, 'CSI1', resolves here.
            tableDescriptions.Add("CSI1", @"A/R Correction Invoice - Rows");
            tableDescriptions.Add("CSI10", @"A/R Correction Invoice - Row Structure");
            tableDescriptions.Add("CSI12", @"A/R Correction Invoice - Tax Extension");
            tableDescriptions.Add("CSI13", @"A/R Correction Invoice Rows - Distributed Expenses");
            tableDescriptions.Add("CSI14", @"A/R Correction Invoice - Assembly - Rows");
            tableDescriptions.Add("CSI15", @"A/R Corr Inv - Drawn Dpm Appld");
            tableDescriptions.Add("CSI16", @"A/R Corr. Inv. - SnB properties");
            tableDescriptions.Add("CSI17", @"A/R Correction Invoice - Import Process");
            tableDescriptions.Add("CSI18", @"A/R Correction Invoice - Export Process");
            tableDescriptions.Add("CSI19", @"A/R Correction Invoice - Bin Allocation Data");
            tableDescriptions.Add("CSI2", @"A/R Corr Inv - Freight - Rows");
            tableDescriptions.Add("CSI20", @"Intrastat Expenses");
            tableDescriptions.Add("CSI21", @"A/R Correction Invoice - Document Reference Information");
            tableDescriptions.Add("CSI22", @"A/R Correction Invoice - Resource Costs");
            tableDescriptions.Add("CSI23", @"A/P Invoice - Selected Asset Master Data");
            tableDescriptions.Add("CSI3", @"A/R Correction Invoice - Freight");
            tableDescriptions.Add("CSI4", @"A/R Correction Invoice - Tax Amount Per Document");
            tableDescriptions.Add("CSI5", @"A/R Correction Invoice - Withholding Tax");
            tableDescriptions.Add("CSI6", @"A/R Corr. Inv. - Installments");
            tableDescriptions.Add("CSI7", @"A/R Corr. Inv. Deliv. Pkgs");
            tableDescriptions.Add("CSI8", @"A/R Corr. Inv. - Items in Pkg");
            tableDescriptions.Add("CSI9", @"A/R Corr. Inv. - Drawn Dpm");
            tableDescriptions.Add("CSN1", @"Certificate Series - Series");
            tableDescriptions.Add("CSPI", @"Solution Packager Information");
            tableDescriptions.Add("CSTN", @"Workstation ID");
            // Sales.ArCorrectionInvoiceReversal.Lines, 'CSV1', resolves here.
            tableDescriptions.Add("CSV1", @"A/R Correction Invoice Reversal - Rows");
            tableDescriptions.Add("CSV10", @"A/R Correction Invoice Reversal - Row Structure");
            tableDescriptions.Add("CSV12", @"A/R Correction Invoice Reversal - Tax Extension");
            tableDescriptions.Add("CSV13", @"A/R Correction Invoice Reversal Rows - Distributed Expenses");
            tableDescriptions.Add("CSV14", @"A/R Correction Invoice Reversal - Assembly - Rows");
            tableDescriptions.Add("CSV15", @"A/R CrIn Rev - Drawn Dpm Appld");
            tableDescriptions.Add("CSV16", @"A/R Correction Invoice Reversal - SnB properties");
            tableDescriptions.Add("CSV17", @"A/R Correction Invoice Reversal - Bin Allocation Data");
            tableDescriptions.Add("CSV18", @"A/R Correction Invoice Reversal - Export Process");
            tableDescriptions.Add("CSV19", @"A/R Correction Invoice Reversal - Bin Allocation Data");
            tableDescriptions.Add("CSV2", @"A/R Correction Invoice Reversal - Freight - Rows");
            tableDescriptions.Add("CSV20", @"Intrastat Expenses");
            tableDescriptions.Add("CSV21", @"A/R Correction Invoice Reversal - Document Reference Information");
            tableDescriptions.Add("CSV22", @"A/R Correction Invoice Reversal - Resource Costs");
            tableDescriptions.Add("CSV23", @"A/P Invoice - Selected Asset Master Data");
            tableDescriptions.Add("CSV3", @"A/R Correction Invoice Reversal - Freight");
            tableDescriptions.Add("CSV4", @"A/R Correction Invoice Reversal - Tax Amount Per Document");
            tableDescriptions.Add("CSV5", @"A/R Correction Invoice Reversal - WTax");
            tableDescriptions.Add("CSV6", @"A/R Correction Invoice Reversal - Installments");
            tableDescriptions.Add("CSV7", @"A/R Correction Invoice Reversal - Delivery Packages");
            tableDescriptions.Add("CSV8", @"A/R Correction Invoice Reversal - Items in Package");
            tableDescriptions.Add("CSV9", @"A/R CrIn Rev - Drawn Dpm");
            // PaymentTerms.Installments is 'CTG1', so it is described as "Installment Layout".
            tableDescriptions.Add("CTG1", @"Installment Layout");
            tableDescriptions.Add("CTNS", @"Transaction Notification Setting");
            // ServiceContracts.ItemLines ('CTR1') resolves here.
            tableDescriptions.Add("CTR1", @"Service Contract - Items");
            tableDescriptions.Add("CTR2", @"Service Contract - Recurring Transactions");
            tableDescriptions.Add("CUL1", @"Customer Usage Statistics Log");
            tableDescriptions.Add("CUMF", @"Folder");
            tableDescriptions.Add("CUMI", @"My Menu Items");
            tableDescriptions.Add("DAB1", @"Dashboard Queries");
            tableDescriptions.Add("DADB", @"Data Archive DSA Balance");
            tableDescriptions.Add("DAL1", @"Mapping between form item and dashboard column");
            tableDescriptions.Add("DAR1", @"Data Archive - Transaction Log");
            tableDescriptions.Add("DAR2", @"Data Archive - Transaction Log");
            tableDescriptions.Add("DAR3", @"Data Archive - Handwritten Documents");
            tableDescriptions.Add("DATB", @"Data Archive Tax Balance");
            tableDescriptions.Add("DBADM", @"Read-Only DB User");
            tableDescriptions.Add("DDT1", @"Withholding Tax Deduction Hierarchy - Rows");
            // Sales.DocumentGenerationWizard.CustomerList is 'DGP1'. 'DGP2' and 'DGP3' below match
            // ExpandedSelectionCriteria and ExpandedConsolidationOptions.
            tableDescriptions.Add("DGP1", @"Customer List");
            tableDescriptions.Add("DGP2", @"Expanded Selection Criteria");
            tableDescriptions.Add("DGP3", @"Expanded Consolidation Options");
            tableDescriptions.Add("DGP4", @"Business Place List");
            tableDescriptions.Add("DGP5", @"Sort By List");
            // Worked trace: Sales.Delivery.Lines is 'DLN1', so
            // GetTableDescriptionEnglish(Table.Sales.Delivery.Lines) returns "Delivery - Rows".
            tableDescriptions.Add("DLN1", @"Delivery - Rows");
            tableDescriptions.Add("DLN10", @"Delivery - Row Structure");
            tableDescriptions.Add("DLN12", @"Delivery - Tax Extension");
            tableDescriptions.Add("DLN13", @"Delivery Rows - Distributed Expenses");
            tableDescriptions.Add("DLN14", @"Delivery Notes - Assembly - Rows");
            tableDescriptions.Add("DLN15", @"Delivery - Drawn Dpm Applied");
            tableDescriptions.Add("DLN16", @"Delivery - SnB properties");
            tableDescriptions.Add("DLN17", @"Delivery - Import Process");
            tableDescriptions.Add("DLN18", @"Delivery - Export Process");
            tableDescriptions.Add("DLN19", @"Delivery - Bin Allocation Data");
            tableDescriptions.Add("DLN2", @"Delivery Notes - Freight - Rows");
            tableDescriptions.Add("DLN20", @"Intrastat Expenses");
            tableDescriptions.Add("DLN21", @"Delivery - Document Reference Information");
            tableDescriptions.Add("DLN22", @"Delivery - Resource Costs");
            tableDescriptions.Add("DLN23", @"A/P Invoice - Selected Asset Master Data");
            tableDescriptions.Add("DLN3", @"Delivery Notes - Freight");
            tableDescriptions.Add("DLN4", @"Delivery - Tax Amount per Document");
            tableDescriptions.Add("DLN5", @"Delivery - Withholding Tax");
            tableDescriptions.Add("DLN6", @"Delivery - Installments");
            tableDescriptions.Add("DLN7", @"Delivery Packages");
            tableDescriptions.Add("DLN8", @"Items in Package - Delivery");
            tableDescriptions.Add("DLN9", @"Delivery - Drawn Dpm");
            tableDescriptions.Add("DMW1", @"Query List");
            tableDescriptions.Add("DOC20", @"Intrastat Expenses");
            tableDescriptions.Add("DOC23", @"A/P Invoice - Selected Asset Master Data");
            // Both Sales.DownPaymentInvoice.Lines and Sales.DownPaymentRequest.Lines hold 'DPI1',
            // so both produce this text.
            tableDescriptions.Add("DPI1", @"A/R Down Payment - Rows");
            tableDescriptions.Add("DPI10", @"A/R Down Payment - Row Structure");
            tableDescriptions.Add("DPI11", @"A/R DP - Drawn Dpm Detail");
            tableDescriptions.Add("DPI12", @"Down Payment In - Tax Extension");
            tableDescriptions.Add("DPI13", @"A/R Down Payment Rows - Distributed Expenses");
            tableDescriptions.Add("DPI14", @"A/R Down Payment - Assembly - Rows");
            tableDescriptions.Add("DPI15", @"A/R DP - Drawn Dpm Applied");
            tableDescriptions.Add("DPI16", @"A/R Down Payment - SnB properties");
            tableDescriptions.Add("DPI17", @"A/R Down Payment - Import Process");
            tableDescriptions.Add("DPI18", @"A/R Down Payment - Export Process");
            tableDescriptions.Add("DPI19", @"A/R Down Payment - Bin Allocation Data");
            tableDescriptions.Add("DPI2", @"A/R Down Payment - Freight - Rows");
            tableDescriptions.Add("DPI20", @"Intrastat Expenses");
            tableDescriptions.Add("DPI21", @"A/R Down Payment - Document Reference Information");
            tableDescriptions.Add("DPI22", @"A/R Down Payment - Resource Costs");
            tableDescriptions.Add("DPI23", @"A/P Invoice - Selected Asset Master Data");
            tableDescriptions.Add("DPI3", @"A/R Down Payment - Freight");
            tableDescriptions.Add("DPI4", @"A/R Down Payment - Tax Amount per Document");
            tableDescriptions.Add("DPI5", @"A/R Down Payment - Withholding Tax");
            tableDescriptions.Add("DPI6", @"A/R Down Payment - Installments");
            tableDescriptions.Add("DPI7", @"Delivery Packages - A/R Down Pymt");
            tableDescriptions.Add("DPI8", @"Items in Package - A/R Down Pmt.");
            tableDescriptions.Add("DPI9", @"Down Payment Incoming - Drawn Dpm");
            // Purchasing.DownPaymentInvoice.Lines and Purchasing.DownPaymentRequest.Lines both
            // resolve here.
            tableDescriptions.Add("DPO1", @"A/P Down Payment - Rows");
            tableDescriptions.Add("DPO10", @"A/P Down Payment - Row Structure");
            tableDescriptions.Add("DPO12", @"Down Payment - Tax Extension");
            tableDescriptions.Add("DPO13", @"A/P Down Payment Rows - Distributed Expenses");
            tableDescriptions.Add("DPO14", @"A/P Down Payment - Assembly - Rows");
            tableDescriptions.Add("DPO15", @"A/P DP - Drawn Dpm Applied");
            tableDescriptions.Add("DPO16", @"A/P Down Payment - SnB properties");
            tableDescriptions.Add("DPO17", @"A/P Down Payment - Import Process");
            tableDescriptions.Add("DPO18", @"A/P Down Payment - Export Process");
            tableDescriptions.Add("DPO19", @"A/P Down Payment - Bin Allocation Data");
            tableDescriptions.Add("DPO2", @"A/P Down Payment - Freight - Rows");
            tableDescriptions.Add("DPO20", @"Intrastat Expenses");
            tableDescriptions.Add("DPO21", @"A/P Down Payment - Document Reference Information");
            tableDescriptions.Add("DPO22", @"A/P Down Payment - Resource Costs");
            tableDescriptions.Add("DPO23", @"A/P Invoice - Selected Asset Master Data");
            tableDescriptions.Add("DPO3", @"A/P Down Payment - Freight");
            tableDescriptions.Add("DPO4", @"A/P Down Payment - Tax Amount per Document");
            tableDescriptions.Add("DPO5", @"A/P Down Payment - Withholding Tax");
            tableDescriptions.Add("DPO6", @"Down Payment Out - Installments");
            tableDescriptions.Add("DPO7", @"Delivery Packages - A/P Down Pymt");
            tableDescriptions.Add("DPO8", @"Items in Package - A/P Down Pmt.");
            tableDescriptions.Add("DPO9", @"Down Payment Outgoing - Drawn Dpm");
            // Deposit.Lines ('DPS1') resolves here.
            tableDescriptions.Add("DPS1", @"Deposit - Rows");
            // Purchasing.Drafts.Lines and Sales.Drafts.Lines are both 'DRF1' and share this
            // description.
            tableDescriptions.Add("DRF1", @"Draft - Rows");
            tableDescriptions.Add("DRF10", @"Draft - Row Structure");
            tableDescriptions.Add("DRF12", @"Draft - Tax Extension");
            tableDescriptions.Add("DRF13", @"Draft Rows - Distributed Expenses");
            tableDescriptions.Add("DRF14", @"Draft - Assembly - Rows");
            tableDescriptions.Add("DRF15", @"Draft - Drawn Dpm Applied");
            tableDescriptions.Add("DRF16", @"Draft - SnB - Rows");
            tableDescriptions.Add("DRF17", @"Draft - Import Process");
            tableDescriptions.Add("DRF18", @"Draft - Export Process");
            tableDescriptions.Add("DRF19", @"Draft - Bin Allocation Data");
            tableDescriptions.Add("DRF2", @"Draft - Freight - Rows");
            tableDescriptions.Add("DRF20", @"Intrastat Expenses");
            tableDescriptions.Add("DRF21", @"Draft - Document Reference Information");
            tableDescriptions.Add("DRF22", @"Draft - Resource Costs");
            tableDescriptions.Add("DRF23", @"A/P Invoice - Selected Asset Master Data");
            tableDescriptions.Add("DRF3", @"Draft - Freight");
            tableDescriptions.Add("DRF4", @"Draft Documents - Tax");
            tableDescriptions.Add("DRF5", @"Draft Documents - Withholding Tax");
            tableDescriptions.Add("DRF6", @"Document Drafts - Installments");
            tableDescriptions.Add("DRF7", @"Delivery Packages - Drafts");
            tableDescriptions.Add("DRF8", @"Items in Package - Draft");
            tableDescriptions.Add("DRF9", @"Document Draft - Drawn Dpm");
            tableDescriptions.Add("DRN1", @"Depreciation Run - Posting");
            tableDescriptions.Add("DRN2", @"Depreciation Run - Posting - Asset");
            // Banks.Accounts is 'DSC1'. 'ADS1' carries the same text.
            tableDescriptions.Add("DSC1", @"House Bank Accounts");
            tableDescriptions.Add("DTP1", @"Depreciation Types - Rows");
            // DunningTerms.Lines ('DUT1') is described here.
            tableDescriptions.Add("DUT1", @"Dunning Term Array1");
            // Sales.DunningWizard.BpFilter is 'DWZ1'. InvoiceFilter ('DWZ2') is the next entry.
            tableDescriptions.Add("DWZ1", @"Dunning Wizard Array1 - BP Filter");
            tableDescriptions.Add("DWZ2", @"Dunning Wizard Array 2-Invoice Filter");
            tableDescriptions.Add("DWZ3", @"Dunning Wizard Array 3 - Recommended Service Invoice");
            tableDescriptions.Add("DWZ4", @"Dunning Wizard Array 4-Paging Grid");
            tableDescriptions.Add("EBL1", @"E-Balance Report Data");
            tableDescriptions.Add("ECM1", @"Parameters for Various Types of Electronic Communication");
            tableDescriptions.Add("ECM2", @"Electronic Transactions");
            tableDescriptions.Add("ECM3", @"Statuses and Logs for Actions in Electronic Communication");
            tableDescriptions.Add("EDG1", @"Discount Groups Rows");
            tableDescriptions.Add("EJB1", @"ERV-JAb Wizard Signing Persons");
            tableDescriptions.Add("EJB2", @"Docs List for ERV-JAb Wizard");
            tableDescriptions.Add("EJD1", @"ERV-JAb Signing Persons List");
            tableDescriptions.Add("EOY1", @"End of Year UDOs");
            tableDescriptions.Add("ERX1", @"Excise Registering Number-Rows");
            tableDescriptions.Add("FAA1", @"Asset Attributes - Rows");
            tableDescriptions.Add("FAC1", @"Fixed Asset Parameter Change - Rows");
            tableDescriptions.Add("FAC2", @"Fixed Asset Parameter Change - Period Control Change");
            tableDescriptions.Add("FAM1", @"Fixed Asset Data Migration - Rows");
            tableDescriptions.Add("FAR1", @"Fixed Asset Revaluation - Rows");
            // SalesForcast.Lines ('FCT1') resolves here.
            tableDescriptions.Add("FCT1", @"Sales Forecast - Rows");
            tableDescriptions.Add("FIX1", @"Fixed Asset Transaction - Rows");
            tableDescriptions.Add("FLT1", @"856 Report - Selection Criteria");
            tableDescriptions.Add("FML1", @"Tax Formula Parameter Declaration");
            tableDescriptions.Add("FND1", @"Folio Numbering - Document Series");
            tableDescriptions.Add("FNS1", @"Folio Numbering - Voided Series");
            tableDescriptions.Add("FRC1", @"Extend Cat. f. Financial Rep.");
            tableDescriptions.Add("FTR1", @"Transfer - Rows");
            tableDescriptions.Add("FTR2", @"Transfer - Area Journal Transactions");
            tableDescriptions.Add("FTR3", @"Transfer - Item Areas");
            tableDescriptions.Add("FTT1", @"Financial Template Import - Files");
            tableDescriptions.Add("GBI1", @"GBI Row 1 - Electronic Account Book");
            tableDescriptions.Add("GBI10", @"GBI Row 10 - Enterprise's Cash Flow Statement");
            tableDescriptions.Add("GBI11", @"GBI Row 11 - Devalue Provision of Enterprise Assets");
            tableDescriptions.Add("GBI12", @"GBI Row 12 - Shareholder's Rights and Interests Changing Report");
            tableDescriptions.Add("GBI13", @"GBI Row 13 - Enterprise's Profit Distribution Report");
            tableDescriptions.Add("GBI14", @"GBI Row 14 - Small Enterprise's Cash Flow Statement");
            tableDescriptions.Add("GBI15", @"GBI Row 15 - Enterprise's VAT Payable Detail Report");
            tableDescriptions.Add("GBI16", @"GBI Row 16 - Employees");
            tableDescriptions.Add("GBI2", @"GBI Row 2 - G/L Account Master Records");
            tableDescriptions.Add("GBI3", @"GBI Row 3 - Departments");
            tableDescriptions.Add("GBI4", @"GBI Row 4 - Business Partners");
            tableDescriptions.Add("GBI5", @"GBI Row 5 - Projects");
            tableDescriptions.Add("GBI6", @"GBI Row 6 - G/L Account Balance");
            tableDescriptions.Add("GBI7", @"GBI Row 7 - Accounting Vouchers");
            tableDescriptions.Add("GBI8", @"GBI Row 8 - Enterprise's Balance Sheet");
            tableDescriptions.Add("GBI9", @"GBI Row 9 - Enterprise's Profit and Loss Statement");
            tableDescriptions.Add("GFL1", @"Grid Filter Rules");
            tableDescriptions.Add("GFL2", @"Grid Filter Name");
            tableDescriptions.Add("GPA1", @"Gross Profit Adjustment - Documents");
            tableDescriptions.Add("GPA2", @"Gross Profit Adjustments - Parameters");
            tableDescriptions.Add("GPA3", @"Gross Profit Adjustment - JE Details");
            tableDescriptions.Add("GPA4", @"Gross Profit Adjustment - JE Details Accounts");
            tableDescriptions.Add("GPA5", @"Product Cost Adjustment - Recalculation of Product Cost");
            tableDescriptions.Add("GPA6", @"Product Cost Adjustment - Applied Material Revaluations");
            tableDescriptions.Add("GPA7", @"Product Cost Adjustment - Journal Entry Details");
            tableDescriptions.Add("GPA8", @"Product Cost Adjustment - MRV Document Lines");
            tableDescriptions.Add("GPA9", @"Applied Gross Profit Adjustments");
            tableDescriptions.Add("GPC1", @"Authority Assignment");
            tableDescriptions.Add("GTI1", @"GTS Invoice Details");
            tableDescriptions.Add("GTM1", @"GTS Mapping Object Details");
            // Employee.Absence is 'HEM1'. 'HEM2' to 'HEM4' below match Education, Reviews and
            // PreviousEmployment in order.
            tableDescriptions.Add("HEM1", @"Absence Information");
            tableDescriptions.Add("HEM2", @"Education");
            tableDescriptions.Add("HEM3", @"Employee Reviews");
            tableDescriptions.Add("HEM4", @"Previous Employment");
            // Employee.DataOwnerShip ('HEM5') resolves here.
            tableDescriptions.Add("HEM5", @"Employee Data Ownership Authorization");
            // Employee.Roles ('HEM6') gives "Employee Roles". Employee.RolesDefiniton ('OHTY')
            // gives "Employee Types".
            tableDescriptions.Add("HEM6", @"Employee Roles");
            tableDescriptions.Add("HEM7", @"Savings Payments");
            tableDescriptions.Add("HET1", @"Employee Transfer Details");
            tableDescriptions.Add("HFC1", @"Hide Function Configuration - Rows");
            tableDescriptions.Add("HFC2", @"Hide Function Configuration - Rows");
            // Holidays.HolidayLines is 'HLD1', described as "Holiday Dates".
            tableDescriptions.Add("HLD1", @"Holiday Dates");
            tableDescriptions.Add("HMM1", @"Child Table of OHMM");
            tableDescriptions.Add("HMM2", @"Child Table of OHHM");
            tableDescriptions.Add("HMM3", @"OHMM Child Table");
            // Employee.Teams ('HTM1') resolves here.
            tableDescriptions.Add("HTM1", @"Team Members");
            // Batches.BatchNumberTransactions ('IBT1') is described here.
            tableDescriptions.Add("IBT1", @"Batch Number Transactions");
            tableDescriptions.Add("ICD1", @"Inventory Counting Draft - Rows");
            tableDescriptions.Add("ICD10", @"Inventory Counting Draft - Individual Counter - Row UoM");
            tableDescriptions.Add("ICD11", @"Inventory Counting Draft - Individual Counter - Row SnB");
            tableDescriptions.Add("ICD2", @"Inventory Counting Draft - UoM");
            tableDescriptions.Add("ICD3", @"Inventory Count Draft - SnB");
            tableDescriptions.Add("ICD4", @"Inventory Counting Draft - Team Counters");
            tableDescriptions.Add("ICD5", @"Inventory Counting Draft - Team Counter - Row Counted Qty");
            tableDescriptions.Add("ICD6", @"Inventory Counting Draft - Team Counter - Row UoM");
            tableDescriptions.Add("ICD7", @"Inventory Counting Draft - Team Counter - Row SnB");
            tableDescriptions.Add("ICD8", @"Inventory Counting Draft - Individual Counters");
            tableDescriptions.Add("ICD9", @"Inventory Counting Draft - Individual Counter - Row Counted Qty");
            // Purchasing.ExciseInvoice.Lines is 'IEI1'. The sales side uses the 'OEI' stem
            // instead.
            tableDescriptions.Add("IEI1", @"Incoming Excise Invoice - Rows");
            tableDescriptions.Add("IEI10", @"Incoming Excise Invoice - Row Structure");
            tableDescriptions.Add("IEI11", @"IEI - Drawn Dpm Detail");
            tableDescriptions.Add("IEI12", @"Incoming Excise Invoice - Tax Extension");
            tableDescriptions.Add("IEI13", @"Incoming Excise Invoice Rows - Distributed Expenses");
            tableDescriptions.Add("IEI14", @"Incoming Excise Invoice - Assembly - Rows");
            tableDescriptions.Add("IEI15", @"IEI - Drawn Dpm Applied");
            tableDescriptions.Add("IEI16", @"Incoming Excise Invoice - SnB properties");
            tableDescriptions.Add("IEI17", @"Incoming Excise Invoice - Import Process");
            tableDescriptions.Add("IEI18", @"Incoming Excise Invoice - Export Process");
            tableDescriptions.Add("IEI19", @"Incoming Excise Invoice - Bin Allocation Data");
            tableDescriptions.Add("IEI2", @"Incoming Excise Invoice - Freight - History - Rows");
            tableDescriptions.Add("IEI20", @"Intrastat Expenses");
            tableDescriptions.Add("IEI21", @"Incoming Excise Invoice - Document Reference Information");
            tableDescriptions.Add("IEI22", @"Incoming Excise Invoice - Resource Costs");
            tableDescriptions.Add("IEI23", @"A/P Invoice - Selected Asset Master Data");
            tableDescriptions.Add("IEI3", @"IEI - Freight");
            tableDescriptions.Add("IEI4", @"Incoming Excise Invoice - Tax Amount per Document");
            tableDescriptions.Add("IEI5", @"Incoming Excise Invoice - Withholding Tax");
            tableDescriptions.Add("IEI6", @"IEI - Installments");
            tableDescriptions.Add("IEI7", @"Delivery Packages - Incoming Excise Invoice");
            tableDescriptions.Add("IEI8", @"Incoming Excise Invoice - Items in Package");
            tableDescriptions.Add("IEI9", @"IEI - Drawn Dpm");
            // GoodsIssue.Lines ('IGE1') resolves here.
            tableDescriptions.Add("IGE1", @"Goods Issue - Rows");
            tableDescriptions.Add("IGE10", @"Goods Issue - Row Structure");
            tableDescriptions.Add("IGE12", @"Goods Issue - Tax Extension");
            tableDescriptions.Add("IGE13", @"Goods Issue Rows - Distributed Expenses");
            tableDescriptions.Add("IGE14", @"Goods Issue - Assembly - Rows");
            tableDescriptions.Add("IGE15", @"Gds Issue - Drawn Dpm Applied");
            tableDescriptions.Add("IGE16", @"Goods Issue - SnB properties");
            tableDescriptions.Add("IGE17", @"Goods Issue - Import Process");
            tableDescriptions.Add("IGE18", @"Goods Issue - Export Process");
            tableDescriptions.Add("IGE19", @"Goods Issue - Bin Allocation Data");
            tableDescriptions.Add("IGE2", @"Goods Issue - Freight - Rows");
            tableDescriptions.Add("IGE20", @"Intrastat Expenses");
            tableDescriptions.Add("IGE21", @"Goods Issue - Document Reference Information");
            tableDescriptions.Add("IGE22", @"Goods Issue - Resource Costs");
            tableDescriptions.Add("IGE23", @"A/P Invoice - Selected Asset Master Data");
            tableDescriptions.Add("IGE3", @"Goods Issue - Freight");
            tableDescriptions.Add("IGE4", @"Goods Issue - Tax Amount per Document");
            tableDescriptions.Add("IGE5", @"Goods Issue - Withholding Tax");
            tableDescriptions.Add("IGE6", @"Goods Issue - Installments");
            tableDescriptions.Add("IGE7", @"Delivery Packages - Goods Issue");
            tableDescriptions.Add("IGE8", @"Items in Package - Goods Issue");
            tableDescriptions.Add("IGE9", @"Goods Issue - Drawn Dpm");
            // GoodsReceipt.Lines ('IGN1') resolves here.
            tableDescriptions.Add("IGN1", @"Goods Receipt - Rows");
            tableDescriptions.Add("IGN10", @"Goods Receipt - Row Structure");
            tableDescriptions.Add("IGN12", @"Goods Receipt - Tax Extension");
            tableDescriptions.Add("IGN13", @"Goods Receipt Rows - Distributed Expenses");
            tableDescriptions.Add("IGN14", @"Goods Receipt - Assembly - Rows");
            tableDescriptions.Add("IGN15", @"Gds Rcpt - Drawn Dpm Applied");
            tableDescriptions.Add("IGN16", @"Goods Receipt - SnB properties");
            tableDescriptions.Add("IGN17", @"Goods Receipt - Import Process");
            tableDescriptions.Add("IGN18", @"Goods Receipt - Export Process");
            tableDescriptions.Add("IGN19", @"Goods Receipt - Bin Allocation Data");
            tableDescriptions.Add("IGN2", @"Goods Receipt - Freight - Rows");
            tableDescriptions.Add("IGN20", @"Intrastat Expenses");
            tableDescriptions.Add("IGN21", @"Goods Receipt - Document Reference Information");
            tableDescriptions.Add("IGN22", @"Goods Receipt - Resource Costs");
            tableDescriptions.Add("IGN23", @"A/P Invoice - Selected Asset Master Data");
            tableDescriptions.Add("IGN3", @"Goods Receipt - Freight");
            tableDescriptions.Add("IGN4", @"Goods Receipt - Tax Amount per Document");
            tableDescriptions.Add("IGN5", @"Goods Receipt - Withholding Tax");
            tableDescriptions.Add("IGN6", @"Goods Receipt- Installments");
            tableDescriptions.Add("IGN7", @"Goods Receipt - Delivery Packages");
            tableDescriptions.Add("IGN8", @"Goods Receipt - Items in Package");
            tableDescriptions.Add("IGN9", @"Goods Receipt - Drawn Dpm");
            tableDescriptions.Add("ILM1", @"Srl & Batch Det of Inv Log Msg");
            tableDescriptions.Add("ILM2", @"Inventory Account Substitute");
            tableDescriptions.Add("ILM3", @"Non-Inventory and Resource Components Log Msg");
            tableDescriptions.Add("IMT1", @"Acct data in selected template");
            tableDescriptions.Add("IMT11", @"Calculated expression's constituent with sign for specifying account in specific template");
            tableDescriptions.Add("INC1", @"Inventory Counting - Rows");
            tableDescriptions.Add("INC10", @"Inventory Counting - Individual Counters - Row UoM");
            tableDescriptions.Add("INC11", @"Inventory Counting - Individual Counter - Row SnB");
            tableDescriptions.Add("INC2", @"Inventory Counting - UoM");
            tableDescriptions.Add("INC3", @"Inventory Count - SnB");
            tableDescriptions.Add("INC4", @"Inventory Counting - Team Counters");
            tableDescriptions.Add("INC5", @"Inventory Counting - Team Counter - Row Counted Qty");
            tableDescriptions.Add("INC6", @"Inventory Counting - Team Counter - Row UoM");
            tableDescriptions.Add("INC7", @"Inventory Counting - Team Counter - Row SnB");
            tableDescriptions.Add("INC8", @"Inventory Counting - Individual Counters");
            tableDescriptions.Add("INC9", @"Inventory Counting - Individual Counters - Row Counted Qty");
            // Sales.Invoice.Lines, Sales.ReserveInvoice.Lines and the obsolete
            // Sales.ReverseInvoice.Lines all hold 'INV1' and return this text.
            tableDescriptions.Add("INV1", @"A/R Invoice - Rows");
            tableDescriptions.Add("INV10", @"A/R Invoice - Row Structure");
            // Sales.Invoice.DrawnDownPayments and Sales.ReserveInvoice.DrawnDownPayments are
            // 'INV11' and resolve here.
            tableDescriptions.Add("INV11", @"A/R Invoice - Drawn Dpm Detail");
            tableDescriptions.Add("INV12", @"A/R Invoice - Tax Extension");
            tableDescriptions.Add("INV13", @"A/R Invoice Rows - Distributed Freights");
            tableDescriptions.Add("INV14", @"A/R Invoice - Assembly - Rows");
            tableDescriptions.Add("INV15", @"A/R Inv. - Drawn Dpm Applied");
            tableDescriptions.Add("INV16", @"A/R Invoice - SnB properties");
            tableDescriptions.Add("INV17", @"A/R Invoice - Import Process");
            tableDescriptions.Add("INV18", @"A/R Invoice - Export Process");
            tableDescriptions.Add("INV19", @"A/R Invoice - Bin Allocation Data");
            tableDescriptions.Add("INV2", @"A/R Invoice - Freight - Rows");
            tableDescriptions.Add("INV20", @"Intrastat Expenses");
            tableDescriptions.Add("INV21", @"A/R Invoice - Document Reference Information");
            tableDescriptions.Add("INV22", @"A/R Invoice - Resource Costs");
            tableDescriptions.Add("INV23", @"A/P Invoice - Selected Asset Master Data");
            tableDescriptions.Add("INV3", @"A/R Invoice - Freight");
            tableDescriptions.Add("INV4", @"A/R Invoice - Tax Amount per Document");
            tableDescriptions.Add("INV5", @"A/R Invoice - Withholding Tax");
            tableDescriptions.Add("INV6", @"A/R Invoice - Installments");
            tableDescriptions.Add("INV7", @"A/R Invoice - Delivery Packages");
            tableDescriptions.Add("INV8", @"A/R Invoice - Items in Package");
            tableDescriptions.Add("INV9", @"A/R Invoice - Drawn Dpm");
            tableDescriptions.Add("IOD1", @"Inventory Opening Balance Draft - Rows");
            tableDescriptions.Add("IOD2", @"Inventory Opening Balance Draft - SnB");
            tableDescriptions.Add("IPD1", @"Inventory Posting Draft - Rows");
            tableDescriptions.Add("IPD2", @"Inventory Posting Draft - UoM");
            tableDescriptions.Add("IPD3", @"Inventory Posting Draft - SnB");
            // Purchasing.LandedCost.Lines is 'IPF1'. LandedCost.Costs ('IPF2') follows.
            tableDescriptions.Add("IPF1", @"Landed Costs - Rows");
            tableDescriptions.Add("IPF2", @"Landed Costs - Costs");
            tableDescriptions.Add("IPF3", @"Landed Costs - Customs Summary");
            tableDescriptions.Add("IQI1", @"Inventory Opening Balance - Rows");
            tableDescriptions.Add("IQI2", @"Inventory Opening Balance - SnB");
            tableDescriptions.Add("IQR1", @"Inventory Posting - Rows");
            tableDescriptions.Add("IQR2", @"Inventory Posting - UoM");
            tableDescriptions.Add("IQR3", @"Inventory Posting - SnB");
            tableDescriptions.Add("ISW1", @"Reported Business Partners");
            tableDescriptions.Add("ISW2", @"Intrastat Reported Items");
            tableDescriptions.Add("ISW3", @"Declaration Rows");
            tableDescriptions.Add("ITL1", @"Srl & Batch Details in Transac");
            // Items.Prices ('ITM1') resolves here.
            tableDescriptions.Add("ITM1", @"Items - Prices");
            tableDescriptions.Add("ITM10", @"OITM Extension");
            tableDescriptions.Add("ITM11", @"Asset Item Period Control");
            tableDescriptions.Add("ITM12", @"UoM in Item");
            tableDescriptions.Add("ITM13", @"Asset Attributes");
            tableDescriptions.Add("ITM2", @"Items - Multiple Preferred Vendors");
            tableDescriptions.Add("ITM3", @"Items - Localization Fields");
            tableDescriptions.Add("ITM4", @"Package in Items");
            tableDescriptions.Add("ITM5", @"Asset Item Projects");
            tableDescriptions.Add("ITM6", @"Asset Item Distribution Rules");
            tableDescriptions.Add("ITM7", @"Asset Item Depreciation Params");
            tableDescriptions.Add("ITM8", @"Asset Item Balances");
            tableDescriptions.Add("ITM9", @"Item - UoM Prices");
            tableDescriptions.Add("ITR1", @"Internal Reconciliation - Rows");
            // BillOfMaterials.Lines is 'ITT1'.
            tableDescriptions.Add("ITT1", @"Bill of Materials - Components");
            // Items.CountAlert ('ITW1') is described here.
            tableDescriptions.Add("ITW1", @"Item Count Alert");
            tableDescriptions.Add("IVL1", @"IVL Layer Level");
            tableDescriptions.Add("IVM1", @"Invoice Mapping Object Details");
            tableDescriptions.Add("IVRU", @"Inventory Valuation Utility");
            tableDescriptions.Add("IWB1", @"Batch No. Quantities Backup");
            tableDescriptions.Add("IWB2", @"Serial No. Quantities Backup");
            tableDescriptions.Add("IWZ1", @"Accounts Revaluation History");
            tableDescriptions.Add("IWZ2", @"Inflation Warehouse Filter");
            tableDescriptions.Add("IWZ3", @"Items Last Revaluation Data");
            // JournalEntry.Lines ('JDT1') resolves here. 'JDT2' shares its text with 'AJD2' and
            // 'ADO5'.
            tableDescriptions.Add("JDT1", @"Journal Entry - Rows");
            tableDescriptions.Add("JDT2", @"Withholding Tax - History");
            tableDescriptions.Add("JST1", @"TDS Adjustment - Rows");
            tableDescriptions.Add("KPI1", @"Key Performance Indicator Field");
            tableDescriptions.Add("KPI2", @"Key Performance Indicator Scope");
            tableDescriptions.Add("KPI3", @"Key Performance Indicator Parameter or Filter");
            tableDescriptions.Add("KPI4", @"Key Performance Indicator Discrete Value");
            tableDescriptions.Add("KPI5", @"Key Performance Indicator Formula's Variable");
            tableDescriptions.Add("KPS1", @"KPI Set Array 1");
            tableDescriptions.Add("LGL1", @"Legal Data - Rows");
            tableDescriptions.Add("LLR1", @"Electronic Report Generation Result - Reports");
            tableDescriptions.Add("MAP1", @"Input and Output of Mapping");
            tableDescriptions.Add("MAP2", @"Mapping Input and Output Relation");
            tableDescriptions.Add("MDC1", @"Master Data Cleanup - Log");
            tableDescriptions.Add("MDC2", @"Master Data Cleanup - MD Log");
            tableDescriptions.Add("MDP1", @"Manual Depreciation - Rows");
            tableDescriptions.Add("MDP2", @"Manual Depreciation - Area Journal Transactions");
            tableDescriptions.Add("MDP3", @"Manual Depreciation - Item Areas");
            tableDescriptions.Add("MDR1", @"Manual Distribution Rule - Rows");
            tableDescriptions.Add("MIN1", @"Monthly Invoice Report Document Information");
            tableDescriptions.Add("MIN2", @"Item Imformation of MI");
            tableDescriptions.Add("MIV1", @"A/P Monthly Invoice - Document");
            tableDescriptions.Add("MIV2", @"A/P Monthly Invoice - Item");
            tableDescriptions.Add("MLS1", @"Distribution Lists - Recipients");
            tableDescriptions.Add("MLT1", @"Translations in user language");
            // InventoryRevaluation.InformationArray is 'MRV1'. FifoRows ('MRV2') is the next
            // entry.
            tableDescriptions.Add("MRV1", @"Inventory Revaluation Information Array");
            tableDescriptions.Add("MRV2", @"Inventory Revaluation FIFO Rows");
            tableDescriptions.Add("MRV3", @"Inventory Revaluation SNB");
            // MrpScenarios.WarehousesArray is 'MSN1'. RunResults ('MSN2') and PeggingInformation
            // ('MSN3') follow.
            tableDescriptions.Add("MSN1", @"MRP Scenarios - Warehouses Array");
            tableDescriptions.Add("MSN2", @"MRP Run Results");
            tableDescriptions.Add("MSN3", @"MRP Pegging Information");
            tableDescriptions.Add("MSN4", @"MRP Scenarios - Items Array");
            tableDescriptions.Add("MSN5", @"MRP-Specific Document");
            tableDescriptions.Add("NCP1", @"New Cockpit Tile");
            tableDescriptions.Add("NCP2", @"New Cockpit Tile");
            tableDescriptions.Add("NFN1", @"Not a Fiscal Sequence");
            // DucumentNumbering.Series is 'NNM1'. Its Header 'ONNM' has no entry, so that constant
            // describes as null.
            tableDescriptions.Add("NNM1", @"Documents Numbering - Series");
            tableDescriptions.Add("NNM4", @"Electronic Series");
            tableDescriptions.Add("NNM5", @"Document Numbering - Removed Serial Numbers");
            tableDescriptions.Add("OACD", @"Credit Memo");
            tableDescriptions.Add("OACG", @"Account Category");
            tableDescriptions.Add("OACK", @"Acknowledge Number");
            tableDescriptions.Add("OACM", @"Accumulation");
            tableDescriptions.Add("OACP", @"Periods Category");
            tableDescriptions.Add("OACQ", @"Capitalization");
            tableDescriptions.Add("OACR", @"Accrual Type");
            tableDescriptions.Add("OACS", @"Asset Classes");
            // Table.GlAccounts resolves here, as does the result of either switch method for form
            // "804" or object "1".
            tableDescriptions.Add("OACT", @"G/L Accounts");
            tableDescriptions.Add("OADF", @"Address Formats");
            tableDescriptions.Add("OADG", @"Depreciation Groups");
            // Administration.Header is 'OADM'. Administration.Addresses ('ADM1') is described as
            // "Administration Extension".
            tableDescriptions.Add("OADM", @"Administration");
            tableDescriptions.Add("OADT", @"Fixed Assets Account Determination");
            tableDescriptions.Add("OAGM", @"Arguments for Integration Framework");
            tableDescriptions.Add("OAGP", @"Agent Name");
            tableDescriptions.Add("OAGS", @"Asset Groups");
            tableDescriptions.Add("OAIM", @"Archive Inventory Message");
            tableDescriptions.Add("OALC", @"Loading Expenses");
            tableDescriptions.Add("OALI", @"Alternative Items 2");
            tableDescriptions.Add("OAMD", @"Amount Differences Report");
            tableDescriptions.Add("OARG", @"Customs Groups");
            tableDescriptions.Add("OARI", @"Add-On - Company Definitions");
            tableDescriptions.Add("OASC", @"Account Segmentation Categories");
            tableDescriptions.Add("OASG", @"Account Segmentation");
            // BlanketAgreement.Lines is 'OAT1'. Its stem differs from the header 'OOAT', yet both
            // are listed.
            tableDescriptions.Add("OAT1", @"Blanket Agreement - Rows");
            tableDescriptions.Add("OAT2", @"Blanket Agreement - Details");
            tableDescriptions.Add("OAT3", @"Item Details: Activity");
            tableDescriptions.Add("OAT4", @"Blanket Agreement - Recurring Transactions");
            tableDescriptions.Add("OATC", @"Attachments");
            tableDescriptions.Add("OBAT", @"Bin Location Attribute");
            tableDescriptions.Add("OBBI", @"Brazil Beverage Indexer");
            tableDescriptions.Add("OBBQ", @"Item - Serial/Batch - Bin Accumulator");
            tableDescriptions.Add("OBCA", @"Bank Charges Allocation Codes");
            tableDescriptions.Add("OBCD", @"Bar Code Master Data");
            tableDescriptions.Add("OBCG", @"Bank Charge for Bank Transfers");
            tableDescriptions.Add("OBDC", @"B1i DI Configuration");
            tableDescriptions.Add("OBFC", @"Bin Field Configuration");
            tableDescriptions.Add("OBFI", @"Brazil Fuel Indexer");
            tableDescriptions.Add("OBGD", @"Budget Cost Assess. Mthd");
            tableDescriptions.Add("OBGS", @"Budget Scenario");
            // Budget.Header ('OBGT') resolves here.
            tableDescriptions.Add("OBGT", @"Budget");
            tableDescriptions.Add("OBIN", @"Bin Location");
            tableDescriptions.Add("OBMI", @"Brazilian Multi-Indexer");
            tableDescriptions.Add("OBNH", @"Bank Statement Header");
            tableDescriptions.Add("OBNI", @"Brazil Numeric Indexer");
            tableDescriptions.Add("OBNK", @"External Bank Statement Received");
            tableDescriptions.Add("OBOB", @"Business Object Brief");
            tableDescriptions.Add("OBOC", @"External Bank Operation Code Category");
            tableDescriptions.Add("OBOD", @"BIOD Master Data");
            tableDescriptions.Add("OBOE", @"Bill of Exchange for Payment");
            tableDescriptions.Add("OBOI", @"Count Widget");
            tableDescriptions.Add("OBOL", @"Business Object Link");
            tableDescriptions.Add("OBOS", @"Box Set Definition");
            tableDescriptions.Add("OBOT", @"Bill Of Exchang Transaction");
            tableDescriptions.Add("OBOX", @"Box Definition");
            tableDescriptions.Add("OBPL", @"Business Place");
            tableDescriptions.Add("OBPP", @"BP Priorities");
            tableDescriptions.Add("OBSI", @"Brazil String Indexer");
            tableDescriptions.Add("OBSL", @"Warehouse Sublevel");
            tableDescriptions.Add("OBST", @"BoE Stamp Tax");
            tableDescriptions.Add("OBTA", @"Brazil - Tax Adjustment");
            tableDescriptions.Add("OBTC", @"Internal Bank Operation Codes");
            tableDescriptions.Add("OBTD", @"Journal Vouchers List");
            tableDescriptions.Add("OBTF", @"Journal Voucher Entry");
            tableDescriptions.Add("OBTL", @"Bin Transaction Log");
            // Shares its text with 'ABTN' and 'UBTN'.
            tableDescriptions.Add("OBTN", @"Batch Numbers Master Data");
            tableDescriptions.Add("OBTQ", @"Batch No. Quantities");
            tableDescriptions.Add("OBTW", @"Batch Attributes in Location");
            tableDescriptions.Add("OBVL", @"Serial Numbers and Batch Valuation Log");
            tableDescriptions.Add("OCBI", @"Central Bank Ind.");
            tableDescriptions.Add("OCCD", @"Cargo Customs Declaration Numbers");
            tableDescriptions.Add("OCCS", @"Cycle Count Determination");
            tableDescriptions.Add("OCCT", @"Cost Center Type");
            tableDescriptions.Add("OCDC", @"Cash Discount");
            tableDescriptions.Add("OCDP", @"Closing Date Procedure");
            tableDescriptions.Add("OCDT", @"Credit Card Payment");
            tableDescriptions.Add("OCFH", @"Cash Flow Statement History");
            tableDescriptions.Add("OCFP", @"CFOP for Nota Fiscal");
            tableDescriptions.Add("OCFT", @"Cash Flow Transactions - Rows");
            tableDescriptions.Add("OCFW", @"Cash Flow Line Item");
            tableDescriptions.Add("OCFX", @"Cash Flow Forecast Object Types");
            // ChecksForPaymentsDraft.Header ('OCHD') resolves here.
            tableDescriptions.Add("OCHD", @"Checks for Payment Drafts");
            tableDescriptions.Add("OCHF", @"312");
            tableDescriptions.Add("OCHH", @"Check Register");
            // ChecksForPayments.Header is 'OCHO'. It is distinct from the CheckRegister constant,
            // 'OCHH'.
            tableDescriptions.Add("OCHO", @"Checks for Payment");
            tableDescriptions.Add("OCHP", @"India Chapter ID");
            tableDescriptions.Add("OCIF", @"Configuration of Intrastat Fields");
            tableDescriptions.Add("OCIG", @"CIG Codes");
            // CorrectionInvoice.Header is 'OCIN'. 'OCSI' (Sales.ArCorrectionInvoice.Header)
            // carries the same text.
            tableDescriptions.Add("OCIN", @"A/R Correction Invoice");
            tableDescriptions.Add("OCIP", @"Configuration of Integration Packages");
            tableDescriptions.Add("OCLA", @"Activity Status");
            // Target of the Activity constant and of form "651" and object "33".
            tableDescriptions.Add("OCLG", @"Activities");
            tableDescriptions.Add("OCLO", @"Meetings Location");
            tableDescriptions.Add("OCLS", @"Activity Subjects");
            tableDescriptions.Add("OCLT", @"Activity Types");
            tableDescriptions.Add("OCMF", @"Common Functions of Fiori-Style Cockpit");
            tableDescriptions.Add("OCMM", @"Communication Media");
            tableDescriptions.Add("OCMN", @"Customized Menu");
            tableDescriptions.Add("OCMT", @"Competitors");
            tableDescriptions.Add("OCNA", @"CNAE Code");
            tableDescriptions.Add("OCNT", @"Counties");
            tableDescriptions.Add("OCOG", @"Commission Groups");
            tableDescriptions.Add("OCPC", @"Quick Copy Config.");
            // Purchasing.ApCorrectionInvoice.Header ('OCPI') resolves here.
            tableDescriptions.Add("OCPI", @"A/P Correction Invoice");
            tableDescriptions.Add("OCPL", @"Quick Copy Log Manager");
            // Campaign.Header ('OCPN') resolves here.
            tableDescriptions.Add("OCPN", @"Campaign");
            // BusinessPartner.ContactPersons is 'OCPR', a table with its own 'O' code rather than
            // a 'CRD' child.
            tableDescriptions.Add("OCPR", @"Contact Persons");
            tableDescriptions.Add("OCPT", @"Cockpit Main Table");
            // Purchasing.ApCorrectionInvoiceReversal.Header ('OCPV') resolves here.
            tableDescriptions.Add("OCPV", @"A/P Correction Invoice Reversal");
            tableDescriptions.Add("OCQG", @"Card Properties");
            // DistributionRules.DistributionRulesLines is 'OCR1'. Its header is 'OOCR'.
            tableDescriptions.Add("OCR1", @"Distribution Rule - Rows");
            tableDescriptions.Add("OCRB", @"BP - Bank Account");
            tableDescriptions.Add("OCRC", @"Credit Cards");
            // Reached from form "134" or object "2", and from BusinessPartner.Header.
            tableDescriptions.Add("OCRD", @"Business Partner");
            tableDescriptions.Add("OCRG", @"Card Groups");
            tableDescriptions.Add("OCRH", @"Credit Card Management");
            tableDescriptions.Add("OCRN", @"Currency Codes");
            tableDescriptions.Add("OCRP", @"Payment Methods");
            tableDescriptions.Add("OCRT", @"CRDB Tables Tree List");
            tableDescriptions.Add("OCRV", @"Credit Payments");
            tableDescriptions.Add("OCRY", @"Countries");
            tableDescriptions.Add("OCSC", @"Crystal Server Configuration");
            tableDescriptions.Add("OCSI", @"A/R Correction Invoice");
            tableDescriptions.Add("OCSN", @"Certificate Series");
            tableDescriptions.Add("OCSQ", @"Column Sequences");
            tableDescriptions.Add("OCST", @"States");
            // Sales.ArCorrectionInvoiceReversal.Header ('OCSV') resolves here.
            tableDescriptions.Add("OCSV", @"A/R Correction Invoice Reversal");
            // PaymentTerms.Header is 'OCTG'.
            tableDescriptions.Add("OCTG", @"Payment Terms");
            // Target of form "60126" and object "190", and of ServiceContracts.Header.
            tableDescriptions.Add("OCTR", @"Service Contracts");
            tableDescriptions.Add("OCTT", @"Contract Template");
            tableDescriptions.Add("OCUC", @"CUS Configuration");
            tableDescriptions.Add("OCUL", @"Customer Usage Statistics Log");
            tableDescriptions.Add("OCUP", @"CUP Codes");
            tableDescriptions.Add("OCYC", @"Cycle");
            tableDescriptions.Add("ODAB", @"Dashboard");
            tableDescriptions.Add("ODAL", @"Link between dashboard and form");
            tableDescriptions.Add("ODAR", @"Data Archiving");
            tableDescriptions.Add("ODBN", @"Bat. Nos - Draft - Master Data");
            tableDescriptions.Add("ODBW", @"Batch Draft Attribs in Locat.");
            tableDescriptions.Add("ODCC", @"Dashboard Cache Configuration");
            tableDescriptions.Add("ODCI", @"Intrastat Configuration");
            tableDescriptions.Add("ODCR", @"Checking Rule");
            tableDescriptions.Add("ODDG", @"Withholding Tax Deduction Groups");
            tableDescriptions.Add("ODDT", @"Withholding Tax Deduction Hierarchy");
            tableDescriptions.Add("ODGL", @"Deduction Group List");
            // Sales.DocumentGenerationWizard.Header ('ODGP') resolves here.
            tableDescriptions.Add("ODGP", @"Document Generation Parameter Sets");
            tableDescriptions.Add("ODIM", @"Cost Accounting Dimension");
            tableDescriptions.Add("ODLL", @"Bar Code Algorithm File");
            // Worked trace: form "140" gives "ODLN", and this entry turns it into "Delivery".
            tableDescriptions.Add("ODLN", @"Delivery");
            tableDescriptions.Add("ODMC", @"G/L Account Determination Criteria - Inventory");
            tableDescriptions.Add("ODMW", @"Data Migration");
            tableDescriptions.Add("ODNF", @"DNF Code");
            tableDescriptions.Add("ODOR", @"Doubtful Debts");
            tableDescriptions.Add("ODOW", @"Data Ownership - Objects");
            tableDescriptions.Add("ODOX", @"Data Ownership - Exceptions");
            tableDescriptions.Add("ODPA", @"Fixed Asset Depreciation Areas");
            tableDescriptions.Add("ODPI", @"A/R Down Payment");
            tableDescriptions.Add("ODPO", @"A/P Down Payment");
            tableDescriptions.Add("ODPP", @"Depreciation Type Pools");
            // Deposit.Header is 'ODPS', which is not the PostdatedDeposit code 'ODPT' two entries
            // below.
            tableDescriptions.Add("ODPS", @"Deposit");
            tableDescriptions.Add("ODPT", @"Postdated Deposit");
            tableDescriptions.Add("ODPV", @"Fixed Assets Depreciation Value");
            tableDescriptions.Add("ODRC", @"G/L Account Determination Criteria - Resources");
            // Purchasing.Drafts.Header and Sales.Drafts.Header both hold 'ODRF'.
            tableDescriptions.Add("ODRF", @"Drafts");
            tableDescriptions.Add("ODRN", @"Depreciation Run");
            // Banks.Header is 'ODSC', described as "Bank Codes".
            tableDescriptions.Add("ODSC", @"Bank Codes");
            tableDescriptions.Add("ODSL", @"Schedule Row Detail");
            tableDescriptions.Add("ODSN", @"SNs - Draft - Master Data");
            tableDescriptions.Add("ODSW", @"SN Draft Attribs in Location");
            tableDescriptions.Add("ODTP", @"Fixed Assets Depreciation Types");
            tableDescriptions.Add("ODTY", @"BoE Document Type");
            tableDescriptions.Add("ODUN", @"Dunning Letters");
            // DunningTerms.Header ('ODUT') resolves here.
            tableDescriptions.Add("ODUT", @"Dunning Terms");
            // Sales.DunningWizard.Header ('ODWZ') resolves here.
            tableDescriptions.Add("ODWZ", @"Dunning Wizard");
            tableDescriptions.Add("OEBL", @"E-Balance");
            tableDescriptions.Add("OECDW", @"ECD Wizard");
            tableDescriptions.Add("OECM", @"Electronic Communication Types or Protocols");
            tableDescriptions.Add("OEDG", @"Discount Groups");
            tableDescriptions.Add("OEFDW", @"EFD Wizard");
            tableDescriptions.Add("OEGP", @"E-Mail Group");
            // Sales.ExciseInvoice.Lines is 'OEI1', though its header is 'OOEI'.
            tableDescriptions.Add("OEI1", @"Outgoing Excise Invoice - Rows");
            tableDescriptions.Add("OEI10", @"Outgoing Excise Invoice - Row Structure");
            tableDescriptions.Add("OEI11", @"OEI - Drawn Dpm Detail");
            tableDescriptions.Add("OEI12", @"Outgoing Excise Invoice - Tax Extension");
            tableDescriptions.Add("OEI13", @"Outgoing Excise Invoice Rows - Distributed Expenses");
            tableDescriptions.Add("OEI14", @"Outgoing Excise Invoice - Assembly - Rows");
            tableDescriptions.Add("OEI15", @"OEI - Drawn Dpm Applied");
            tableDescriptions.Add("OEI16", @"Outgoing Excise Invoice - SnB properties");
            tableDescriptions.Add("OEI17", @"Outgoing Excise Invoice - Import Process");
            tableDescriptions.Add("OEI18", @"Outgoing Excise Invoice - Export Process");
            tableDescriptions.Add("OEI19", @"Outgoing Excise Invoice - Bin Allocation Data");
            tableDescriptions.Add("OEI2", @"OEI - Freight Rows");
            tableDescriptions.Add("OEI20", @"Intrastat Expenses");
            tableDescriptions.Add("OEI21", @"Outgoing Excise Invoice - Document Reference Information");
            tableDescriptions.Add("OEI22", @"Outgoing Excise Invoice - Resource Costs");
            tableDescriptions.Add("OEI23", @"A/P Invoice - Selected Asset Master Data");
            tableDescriptions.Add("OEI3", @"OEI - Freight");
            tableDescriptions.Add("OEI4", @"Outgoing Excise Invoice - Tax Amount per Document");
            tableDescriptions.Add("OEI5", @"Outgoing Excise Invoice - Withholding Tax");
            tableDescriptions.Add("OEI6", @"Outgoing Excise Invoice - Installments");
            tableDescriptions.Add("OEI7", @"Delivery Packages - Outgoing Excise Invoice");
            tableDescriptions.Add("OEI8", @"Outgoing Excise Invoice - Items in Package");
            tableDescriptions.Add("OEI9", @"OEI - Drawn Dpm");
            tableDescriptions.Add("OEJB", @"Wizard Run Details for ERV-JAb");
            tableDescriptions.Add("OEJD", @"Company Details for ERV-JAb");
            tableDescriptions.Add("OENC", @"Encryption Types");
            tableDescriptions.Add("OERN", @"Excise Register Numbering");
            tableDescriptions.Add("OERT", @"Excise Register Numbering Type");
            tableDescriptions.Add("OERX", @"Excise Register Numbering Ext");
            tableDescriptions.Add("OEXD", @"Freight Setup");
            tableDescriptions.Add("OFAA", @"Asset Attributes");
            tableDescriptions.Add("OFAC", @"Fixed Asset Parameter Change");
            tableDescriptions.Add("OFAM", @"Fixed Asset Data Migration");
            tableDescriptions.Add("OFAR", @"Fixed Asset Revaluation");
            // SalesForcast.Header ('OFCT') resolves here.
            tableDescriptions.Add("OFCT", @"Sales Forecast");
            tableDescriptions.Add("OFIX", @"Fixed Asset Transactions");
            tableDescriptions.Add("OFML", @"Tax Formula Master Table");
            tableDescriptions.Add("OFND", @"Folio Numbering Documents");
            tableDescriptions.Add("OFNS", @"Folio Numbering - Series");
            tableDescriptions.Add("OFPC", @"Fixed Assets Fiscal Year Change");
            tableDescriptions.Add("OFPR", @"Posting Period");
            tableDescriptions.Add("OFRC", @"Financial Report Categories");
            tableDescriptions.Add("OFRM", @"File Format");
            tableDescriptions.Add("OFRT", @"Financial Report Templates");
            tableDescriptions.Add("OFTR", @"Transfer");
            tableDescriptions.Add("OFTT", @"Financial Template Import");
            tableDescriptions.Add("OFYM", @"Financial Year Master");
            tableDescriptions.Add("OGAR", @"G/L Account Advanced Rules");
            tableDescriptions.Add("OGBI", @"GB Interface: Common Info");
            tableDescriptions.Add("OGFL", @"Grid Filter");
            tableDescriptions.Add("OGPA", @"Gross Profit Adjustment");
            tableDescriptions.Add("OGPC", @"Government Payment Code");
            tableDescriptions.Add("OGRS", @"G/L Account Advanced Rules for Resources");
            tableDescriptions.Add("OGSP", @"Goods Shipment");
            tableDescriptions.Add("OGTI", @"GTS Invoice");
            tableDescriptions.Add("OGTM", @"GTS Mapping Object");
            tableDescriptions.Add("OHED", @"Education Types");
            // Reached from form "60100", object "171" and Employee.Header.
            tableDescriptions.Add("OHEM", @"Employees");
            tableDescriptions.Add("OHET", @"Object: HR Employee Transfer");
            tableDescriptions.Add("OHFC", @"Hide Functions Configuration");
            // Holidays.Header is 'OHLD'.
            tableDescriptions.Add("OHLD", @"Holiday Table");
            tableDescriptions.Add("OHMM", @"SAP HANA Model Management");
            tableDescriptions.Add("OHPS", @"Employee Position");
            tableDescriptions.Add("OHST", @"Employee Status");
            tableDescriptions.Add("OHTM", @"Employee Teams");
            tableDescriptions.Add("OHTR", @"Termination Reason");
            tableDescriptions.Add("OHTY", @"Employee Types");
            tableDescriptions.Add("OIBQ", @"Item - Bin Accumulator");
            tableDescriptions.Add("OIBT", @"Batch No. for Item");
            tableDescriptions.Add("OICD", @"Inventory Counting Draft");
            tableDescriptions.Add("OIDC", @"Indicator");
            tableDescriptions.Add("OIDT", @"Employee ID Type");
            tableDescriptions.Add("OIDX", @"CPI Codes");
            // Purchasing.ExciseInvoice.Header ('OIEI') resolves here.
            tableDescriptions.Add("OIEI", @"Incoming Excise Invoice");
            // Target of forms "720" and "65213", object "60", and GoodsIssue.Header.
            tableDescriptions.Add("OIGE", @"Goods Issue");
            // Target of forms "721" and "65214", object "59", and GoodsReceipt.Header.
            tableDescriptions.Add("OIGN", @"Goods Receipt");
            tableDescriptions.Add("OIGW", @"Item Group - Warehouse");
            tableDescriptions.Add("OILM", @"Inventory Log Message");
            tableDescriptions.Add("OIMT", @"Templates for Inventory JE");
            tableDescriptions.Add("OINC", @"Inventory Counting");
            tableDescriptions.Add("OIND", @"Triangular Deal");
            tableDescriptions.Add("OINM", @"Whse Journal");
            tableDescriptions.Add("OINS", @"Customer Equipment Card");
            // Worked trace: GetFromFormType("133") returns "OINV", and looking that up here
            // returns "A/R Invoice".
            tableDescriptions.Add("OINV", @"A/R Invoice");
            tableDescriptions.Add("OIOD", @"Inventory Opening Balance Draft");
            tableDescriptions.Add("OIPD", @"Inventory Posting Draft");
            // Purchasing.LandedCost.Header is 'OIPF', not the LandedCosts constant 'OALC'.
            tableDescriptions.Add("OIPF", @"Landed Costs");
            tableDescriptions.Add("OIPO", @"Internal Payment Order Number");
            tableDescriptions.Add("OIQI", @"Inventory Opening Balance");
            tableDescriptions.Add("OIQR", @"Inventory Posting");
            tableDescriptions.Add("OIRT", @"Interest Prices");
            tableDescriptions.Add("OIST", @"BoE Instruction");
            tableDescriptions.Add("OISW", @"Intrastat Wizard");
            // Reached from object type "52" and from Table.ItemGroups.
            tableDescriptions.Add("OITB", @"Item Groups");
            tableDescriptions.Add("OITG", @"Item Properties");
            tableDescriptions.Add("OITL", @"Inventory Transactions Log");
            // Target of form "150", object "4", and Items.Header.
            tableDescriptions.Add("OITM", @"Items");
            tableDescriptions.Add("OITR", @"Internal Reconciliation");
            // BillOfMaterials.Header is 'OITT', reached from form "672" or object "66".
            tableDescriptions.Add("OITT", @"Product Tree");
            // Items.Warehouses is 'OITW', not Table.Warehouses ('OWHS').
            tableDescriptions.Add("OITW", @"Items - Warehouse");
            tableDescriptions.Add("OIVE", @"FIFO Based Sales Return");
            tableDescriptions.Add("OIVK", @"IVL Vs OINM Keys");
            tableDescriptions.Add("OIVL", @"Whse Journal");
            tableDescriptions.Add("OIVM", @"GTS Invoice Mapping Object");
            tableDescriptions.Add("OIVQ", @"FIFO Queue Working Table");
            tableDescriptions.Add("OIWB", @"Items - Warehouse Counting Data Backup");
            tableDescriptions.Add("OIWZ", @"Inflation Wizard");
            // Target of forms "392" and "390", object "30", and JournalEntry.Header.
            tableDescriptions.Add("OJDT", @"Journal Entry");
            tableDescriptions.Add("OJET", @"JE Document Type");
            tableDescriptions.Add("OJPE", @"Local Era Calendar");
            tableDescriptions.Add("OJST", @"TDS Adjustment");
            tableDescriptions.Add("OKPF", @"KPI Factor");
            tableDescriptions.Add("OKPI", @"Key Performance Indicator Package");
            tableDescriptions.Add("OKPS", @"KPI Set");
            tableDescriptions.Add("OKRT", @"Tax Report Type");
            tableDescriptions.Add("OLCT", @"Location");
            tableDescriptions.Add("OLGL", @"Legal Data");
            tableDescriptions.Add("OLGT", @"Length Units");
            tableDescriptions.Add("OLLF", @"Legal List Format");
            tableDescriptions.Add("OLLR", @"Electronic Report Generation Result");
            tableDescriptions.Add("OLNG", @"User Language Table");
            tableDescriptions.Add("OLNK", @"Help Links");
            tableDescriptions.Add("OLTB", @"Location-based Tax Bal Table");
            tableDescriptions.Add("OMAO", @"Mobile Add-On Setting");
            tableDescriptions.Add("OMAP", @"Mapping Elements");
            tableDescriptions.Add("OMDC", @"Master Data Cleanup");
            tableDescriptions.Add("OMDP", @"Manual Depreciation");
            tableDescriptions.Add("OMDR", @"Manual Distribution Rule");
            tableDescriptions.Add("OMGP", @"Material Group");
            tableDescriptions.Add("OMIN", @"A/R Monthly Invoice");
            tableDescriptions.Add("OMIV", @"A/P Monthly Invoice");
            tableDescriptions.Add("OMLS", @"Distribution List");
            tableDescriptions.Add("OMLT", @"Multi-Language Translation");
            tableDescriptions.Add("OMPF", @"Message Preferences");
            tableDescriptions.Add("OMPS", @"Map Services");
            tableDescriptions.Add("OMRC", @"Manufacturers");
            tableDescriptions.Add("OMRL", @"Advanced Inventory Revaluation");
            // InventoryRevaluation.Header ('OMRV') resolves here.
            tableDescriptions.Add("OMRV", @"Inventory Revaluation");
            tableDescriptions.Add("OMSG", @"Messaging Service Settings");
            // MrpScenarios.Header ('OMSN') resolves here.
            tableDescriptions.Add("OMSN", @"MRP Scenarios");
            tableDescriptions.Add("OMTC", @"Bank Statement - Matching Criteria");
            tableDescriptions.Add("OMTH", @"Reconciliation History");
            tableDescriptions.Add("OMTP", @"Material Type");
            tableDescriptions.Add("ONCM", @"NCM Code");
            tableDescriptions.Add("ONCP", @"New Cockpit Page");
            tableDescriptions.Add("ONFM", @"Nota Fiscal Model");
            tableDescriptions.Add("ONFT", @"Nota Fiscal Tax Category (Brazil)");
            tableDescriptions.Add("ONOA", @"Nature of Assessee");
            // BlanketAgreement.Header is 'OOAT'.
            tableDescriptions.Add("OOAT", @"Blanket Agreement");
            tableDescriptions.Add("OOCC", @"BoE Occurrence Code");
            // DistributionRules.Header ('OOCR') resolves here.
            tableDescriptions.Add("OOCR", @"Distribution Rule");
            // Sales.ExciseInvoice.Header is 'OOEI'.
            tableDescriptions.Add("OOEI", @"Outgoing Excise Invoice");
            tableDescriptions.Add("OOFR", @"Defect Cause");
            tableDescriptions.Add("OOIN", @"Interest");
            tableDescriptions.Add("OOIR", @"Interest Level");
            tableDescriptions.Add("OOND", @"Industries");
            // Target of form "320", object "97", and SalesOpportunity.Header.
            tableDescriptions.Add("OOPR", @"Opportunity");
            tableDescriptions.Add("OORL", @"Relationships");
            tableDescriptions.Add("OOSR", @"Information Source");
            tableDescriptions.Add("OOST", @"Opportunity Stage");
            tableDescriptions.Add("OPAC", @"PAC Companies");
            tableDescriptions.Add("OPBD", @"Document Type");
            tableDescriptions.Add("OPBU", @"Budget ID");
            // Reached from forms "141" and "60092", object "18", and the Header of
            // Purchasing.Invoice and Purchasing.ReserveInvoice.
            tableDescriptions.Add("OPCH", @"A/P Invoice");
            tableDescriptions.Add("OPCI", @"Process Checklist Instance");
            tableDescriptions.Add("OPCT", @"Process Checklist Template");
            tableDescriptions.Add("OPDF", @"Payment Draft");
            // Purchasing.GoodsReceiptPo.Header ('OPDN') resolves here.
            tableDescriptions.Add("OPDN", @"Goods Receipt PO");
            tableDescriptions.Add("OPDT", @"Predefined Text");
            tableDescriptions.Add("OPEX", @"Payment Results Table");
            tableDescriptions.Add("OPFT", @"Portfolio Definitions");
            tableDescriptions.Add("OPHA", @"Project Management Phase");
            tableDescriptions.Add("OPID", @"Period Indicator");
            tableDescriptions.Add("OPJT", @"Project Plan");
            tableDescriptions.Add("OPKG", @"Package Types");
            // Target of form "85", object "156", and PickAndPack.PickList.
            tableDescriptions.Add("OPKL", @"Pick List");
            tableDescriptions.Add("OPLN", @"Price Lists");
            tableDescriptions.Add("OPMC", @"Project Management Configuration");
            tableDescriptions.Add("OPMG", @"Project Management Document");
            tableDescriptions.Add("OPOI", @"Incoming Payment Order");
            tableDescriptions.Add("OPOO", @"Outgoing Payment Order");
            // Purchasing.Order.Header is 'OPOR'.
            tableDescriptions.Add("OPOR", @"Purchase Order");
            tableDescriptions.Add("OPOS", @"POS Master Data");
            tableDescriptions.Add("OPPA", @"Password Administration");
            tableDescriptions.Add("OPPT", @"Payment Type");
            tableDescriptions.Add("OPQN", @"Purchase Quotation Group");
            // Reached from form "540000988" and object "540000006".
            tableDescriptions.Add("OPQT", @"Purchase Quotation");
            tableDescriptions.Add("OPQW", @"Purchase Quotation Generation: Parameter Sets");
            // SalesOpportunity.Stages is 'OPR1'. Partners to Reasons follow as 'OPR2' to 'OPR5'.
            tableDescriptions.Add("OPR1", @"Opportunity - Rows");
            tableDescriptions.Add("OPR2", @"Opportunity - Partners");
            tableDescriptions.Add("OPR3", @"Opportunity - Competitors");
            tableDescriptions.Add("OPR4", @"Opportunity - Interests");
            tableDescriptions.Add("OPR5", @"Opportunity - Reasons");
            tableDescriptions.Add("OPRC", @"Cost Center");
            tableDescriptions.Add("OPRJ", @"Project Codes");
            tableDescriptions.Add("OPRO", @"Property Object");
            // Purchasing.Request.Header is 'OPRQ'. Neither switch method returns it.
            tableDescriptions.Add("OPRQ", @"Purchase Request");
            tableDescriptions.Add("OPRS", @"Tax Payer Status");
            tableDescriptions.Add("OPRT", @"Partners");
            tableDescriptions.Add("OPSC", @"Product Source Code");
            tableDescriptions.Add("OPST", @"Service Call Problem Subtype");
            tableDescriptions.Add("OPTF", @"BoE Portfolio");
            tableDescriptions.Add("OPTI", @"Point of Issue");
            tableDescriptions.Add("OPVL", @"Lender - Pelecard");
            tableDescriptions.Add("OPWB", @"PWZ - Bank Account");
            // PaymentWizard.Header is 'OPWZ'.
            tableDescriptions.Add("OPWZ", @"Payment Wizard");
            tableDescriptions.Add("OPYB", @"Payment Block");
            // PaymentRunDefaults.Header ('OPYD') resolves here.
            tableDescriptions.Add("OPYD", @"Payment Run");
            tableDescriptions.Add("OPYM", @"Payment Methods for Payment Wizard");
            tableDescriptions.Add("OPYR", @"Payment Reason");
            tableDescriptions.Add("OQUE", @"Queue");
            // Target of form "149", object "23", and Sales.Quotation.Header.
            tableDescriptions.Add("OQUT", @"Sales Quotation");
            tableDescriptions.Add("OQWZ", @"Query Wizard");
            tableDescriptions.Add("ORCJ", @"Resource Capacity Log");
            tableDescriptions.Add("ORCL", @"Recurring Transaction Instances");
            tableDescriptions.Add("ORCM", @"Recommendation Data");
            tableDescriptions.Add("ORCN", @"Retail Chains");
            tableDescriptions.Add("ORCP", @"Recurring Transaction Template");
            // RecurringPostings.Header is 'ORCR'.
            tableDescriptions.Add("ORCR", @"Recurring Postings");
            // Target of form "170", object "24", and IncommingPayments.Header.
            tableDescriptions.Add("ORCT", @"Incoming Payment");
            // Sales.Return.Header is 'ORDN'.
            tableDescriptions.Add("ORDN", @"Returns");
            // Worked trace: form "139" returns "ORDR", and this entry yields "Sales Order".
            tableDescriptions.Add("ORDR", @"Sales Order");
            tableDescriptions.Add("OREQ", @"External System Call Request");
            tableDescriptions.Add("ORFL", @"Already Displayed 347, 349 and WTax Reports");
            // Sales.CreditMemo.Header ('ORIN') resolves here.
            tableDescriptions.Add("ORIN", @"A/R Credit Memo");
            tableDescriptions.Add("ORIT", @"Dunning Interest Rate");
            tableDescriptions.Add("ORMK", @"Remark 1");
            tableDescriptions.Add("OROC", @"Retorno Operation Codes");
            tableDescriptions.Add("ORPA", @"Routing Permission Areas");
            // Purchasing.CreditMemo.Header ('ORPC') resolves here.
            tableDescriptions.Add("ORPC", @"A/P Credit Memo");
            // Purchasing.GoodsReturn.Header is 'ORPD'.
            tableDescriptions.Add("ORPD", @"Goods Return");
            tableDescriptions.Add("ORPR", @"Routing Permissions");
            tableDescriptions.Add("ORPT", @"Response Type");
            tableDescriptions.Add("ORSB", @"Resource Groups");
            // Resources.Header is 'ORSC', reached only from object type "290".
            tableDescriptions.Add("ORSC", @"Resources");
            tableDescriptions.Add("ORSG", @"Resource Properties");
            tableDescriptions.Add("ORST", @"Route Stages");
            tableDescriptions.Add("ORTI", @"Retirement");
            tableDescriptions.Add("ORTL", @"Resource Transaction Log");
            tableDescriptions.Add("ORTM", @"Rate Differences");
            tableDescriptions.Add("ORTS", @"CPI and FC Rates for Reports");
            tableDescriptions.Add("ORTT", @"CPI and FC Rates");
            tableDescriptions.Add("ORTW", @"Boleto Retorno Wizard: Parameter Sets");
            tableDescriptions.Add("OSAB", @"Social");
            tableDescriptions.Add("OSBQ", @"Item - Serial/Batch - Bin Accumulator");
            tableDescriptions.Add("OSCD", @"Service Code Table");
            tableDescriptions.Add("OSCG", @"Service Category");
            // Target of form "60110", object "191", and ServiceCall.Header.
            tableDescriptions.Add("OSCL", @"Service Calls");
            tableDescriptions.Add("OSCM", @"Special Ledger - Analytical Accounting Configuration Rules: Material");
            tableDescriptions.Add("OSCN", @"Customer/Vendor Cat. No.");
            tableDescriptions.Add("OSCO", @"Service Call Origins");
            tableDescriptions.Add("OSCP", @"Service Call Problem Types");
            tableDescriptions.Add("OSCR", @"Special Ledger - Analytical Accounting Configuration Rules: Revenues & Expenses");
            tableDescriptions.Add("OSCS", @"Service Call Statuses");
            tableDescriptions.Add("OSCT", @"Service Call Types");
            tableDescriptions.Add("OSEC", @"Sections");
            tableDescriptions.Add("OSES", @"");
            tableDescriptions.Add("OSGP", @"Service Group for Brazil");
            tableDescriptions.Add("OSHP", @"Delivery Types");
            tableDescriptions.Add("OSHR", @"Shareholder's Rights and Interests Report History");
            tableDescriptions.Add("OSLD", @"Schedule Row Detail");
            tableDescriptions.Add("OSLM", @"Special Ledger - Analytical Accounting Report: Material");
            tableDescriptions.Add("OSLP", @"Sales Employee");
            tableDescriptions.Add("OSLR", @"Special Ledger - Analytical Accounting Report: Revenues & Expenses");
            tableDescriptions.Add("OSLT", @"Service Call Solutions");
            tableDescriptions.Add("OSPG", @"Special Prices for Groups");
            // SpecialPrices.Header is 'OSPP'.
            tableDescriptions.Add("OSPP", @"Special Prices");
            tableDescriptions.Add("OSRA", @"Scheduled Report Actions");
            // Batches.BatchesAndSerialNumbers ('OSRD') resolves here.
            tableDescriptions.Add("OSRD", @"Batches and Serial Numbers");
            // SerialNumbersManagement.SerialNumbersForItems is 'OSRI'.
            tableDescriptions.Add("OSRI", @"Serial Numbers for Items");
            // SerialNumbersManagement.SerialNumbers ('OSRL') resolves here.
            tableDescriptions.Add("OSRL", @"Serial Numbers");
            tableDescriptions.Add("OSRN", @"Serial Numbers Master Data");
            tableDescriptions.Add("OSRQ", @"Serial No. Quantities");
            tableDescriptions.Add("OSRT", @"Korean Summary Report");
            tableDescriptions.Add("OSRW", @"Serial No. Attribs in Location");
            tableDescriptions.Add("OSSP", @"Service Supply");
            tableDescriptions.Add("OSST", @"Service Call Solution Statuses");
            // TaxGroupsUs.Definitions is 'OSTA', described as "Sales Tax Authorities".
            tableDescriptions.Add("OSTA", @"Sales Tax Authorities");
            tableDescriptions.Add("OSTB", @"Template");
            // TaxGroupsUs.Header ('OSTC') resolves here.
            tableDescriptions.Add("OSTC", @"Sales Tax Codes");
            tableDescriptions.Add("OSTT", @"Sales Tax Authorities Type");
            tableDescriptions.Add("OSUL", @"Support User Login Record");
            tableDescriptions.Add("OSUS", @"Support Usage Statistics");
            tableDescriptions.Add("OSVR", @"Saved Reconciliations");
            tableDescriptions.Add("OSVT", @"Define Summary VAT Report Type");
            tableDescriptions.Add("OSWA", @"Specific Withholding Amounts");
            tableDescriptions.Add("OTAX", @"VAT Transactions");
            tableDescriptions.Add("OTBP", @"Target Group Business Partner");
            tableDescriptions.Add("OTCD", @"Tax Code Determination");
            tableDescriptions.Add("OTCN", @"Tracking Note");
            tableDescriptions.Add("OTCX", @"Tax Code Determination");
            tableDescriptions.Add("OTER", @"Territories");
            tableDescriptions.Add("OTFC", @"Tax Type Combination");
            tableDescriptions.Add("OTGG", @"Target Group");
            tableDescriptions.Add("OTHL", @"Thresholds");
            tableDescriptions.Add("OTIZ", @"Company Time Zone");
            tableDescriptions.Add("OTNC", @"Transaction Category");
            tableDescriptions.Add("OTNN", @"1099 Forms");
            tableDescriptions.Add("OTOB", @"1099 Opening Balance");
            tableDescriptions.Add("OTOF", @"Tax Offices");
            tableDescriptions.Add("OTPA", @"Tax Parameter Attributes");
            tableDescriptions.Add("OTPI", @"Purchase Tax Invoice");
            tableDescriptions.Add("OTPL", @"Import Template");
            tableDescriptions.Add("OTPR", @"Tax Return Values");
            tableDescriptions.Add("OTPS", @"Tax Parameter");
            tableDescriptions.Add("OTRB", @"Tax Report Wizard for Brazil");
            tableDescriptions.Add("OTRC", @"Journal Entry Codes");
            tableDescriptions.Add("OTRN", @"Multilingual Service Table");
            tableDescriptions.Add("OTRS", @"Tax Report Saving Object");
            // PostingTemplates.Header is 'OTRT'.
            tableDescriptions.Add("OTRT", @"Posting Templates");
            tableDescriptions.Add("OTRX", @"Transformation Documents");
            tableDescriptions.Add("OTSC", @"CST Code for Nota Fiscal");
            tableDescriptions.Add("OTSH", @"Project Management Time Sheet - Header");
            tableDescriptions.Add("OTSI", @"Sales Tax Invoice");
            tableDescriptions.Add("OTWS", @"E-Tax Web Site");
            tableDescriptions.Add("OTXD", @"Tax Invoice Draft");
            tableDescriptions.Add("OUAL", @"User Action Log");
            tableDescriptions.Add("OUBR", @"Branches");
            tableDescriptions.Add("OUDG", @"User Defaults");
            tableDescriptions.Add("OUDO", @"User-Defined Object");
            tableDescriptions.Add("OUDP", @"Departments");
            tableDescriptions.Add("OUGP", @"UoM Group");
            tableDescriptions.Add("OUGR", @"Authorization Group");
            tableDescriptions.Add("OULA", @"EULA");
            tableDescriptions.Add("OUOM", @"UoM Master Data");
            tableDescriptions.Add("OUPT", @"User Autorization Tree");
            tableDescriptions.Add("OUSG", @"Usage of Nota Fiscal");
            tableDescriptions.Add("OUSR", @"Users");
            tableDescriptions.Add("OUTB", @"User Tables");
            tableDescriptions.Add("OUTX", @"Unreported VAT Transactions");
            tableDescriptions.Add("OUWTX", @"Unreported WTax Transactions");
            tableDescriptions.Add("OVNM", @"VAT Report Numbering");
            // Target of form "426", object "46", and OutgoingPayments.Header.
            tableDescriptions.Add("OVPM", @"Outgoing Payments");
            tableDescriptions.Add("OVRT", @"Tax Invoice Report");
            tableDescriptions.Add("OVRW", @"VAT Reposting Wizard");
            // TaxGroups.Header is 'OVTG'. Its child 'VTG1' carries the identical text.
            tableDescriptions.Add("OVTG", @"Tax Definition");
            tableDescriptions.Add("OVTP", @"Vendor Type");
            tableDescriptions.Add("OVTR", @"Tax Report");
            tableDescriptions.Add("OWDD", @"Docs. for Confirmation");
            tableDescriptions.Add("OWDT", @"Widget Table");
            tableDescriptions.Add("OWEX", @"Workflow Engine Execution Entity");
            tableDescriptions.Add("OWFER", @"Workflow Error Message");
            tableDescriptions.Add("OWFI", @"Workflow - Instances");
            tableDescriptions.Add("OWGT", @"Weight Units");
            tableDescriptions.Add("OWHS", @"Warehouses");
            tableDescriptions.Add("OWHT", @"Withholding Tax");
            tableDescriptions.Add("OWIN", @"Workflow Engine Information");
            tableDescriptions.Add("OWJB", @"Workflow Job Entity");
            tableDescriptions.Add("OWKO", @"Production Instructions");
            tableDescriptions.Add("OWLS", @"Workflow - Task Details");
            tableDescriptions.Add("OWMG", @"Workflow Manager");
            tableDescriptions.Add("OWMT", @"Approval Templates");
            // Target of form "65211", object "202", and ProductionOrder.Header.
            tableDescriptions.Add("OWOR", @"Production Order");
            tableDescriptions.Add("OWPK", @"Dashboard Packages");
            tableDescriptions.Add("OWST", @"Confirmation Level");
            tableDescriptions.Add("OWTC", @"WTax Certificates");
            tableDescriptions.Add("OWTD", @"Withholding Tax Definition");
            tableDescriptions.Add("OWTI", @"Workflow Timer Definition");
            tableDescriptions.Add("OWTJ", @"Workflow Timer Job");
            tableDescriptions.Add("OWTM", @"Approval Templates");
            // InventoryTransferRequest.Header is 'OWTQ'. No switch method returns it.
            tableDescriptions.Add("OWTQ", @"Inventory Transfer Request");
            // Reached from form "940", object "67", and InventoryTransfer.Header.
            tableDescriptions.Add("OWTR", @"Inventory Transfer");
            tableDescriptions.Add("OWTS", @"Workflow Engine Task Table");
            tableDescriptions.Add("OWTT", @"Withholding Tax Type");
            tableDescriptions.Add("OWTX", @"WTax Transactions");
            tableDescriptions.Add("OWWT", @"Workbench");
            tableDescriptions.Add("OXAP", @"XAPP Master Data");
            tableDescriptions.Add("OZRD", @"POS Daily Summary");
            tableDescriptions.Add("PACT", @"Pervasive's Insight to Action");
            tableDescriptions.Add("PACT1", @"Pervasive's Insight to Actions' Subitem");
            tableDescriptions.Add("PACT3", @"Pervasive's Insight to Action's Table Field");
            // Purchasing.Invoice.Lines and Purchasing.ReserveInvoice.Lines both resolve here.
            tableDescriptions.Add("PCH1", @"A/P Invoice - Rows");
            tableDescriptions.Add("PCH10", @"A/P Invoice - Row Structure");
            tableDescriptions.Add("PCH12", @"A/P Invoice - Tax Extension");
            tableDescriptions.Add("PCH13", @"A/P Invoice Rows - Distributed Expenses");
            tableDescriptions.Add("PCH14", @"A/P Invoice - Assembly - Rows");
            tableDescriptions.Add("PCH15", @"A/P Invoice - Drawn Dpm Appld");
            tableDescriptions.Add("PCH16", @"A/P Invoice - SnB properties");
            tableDescriptions.Add("PCH17", @"A/P Invoice - Import Process");
            tableDescriptions.Add("PCH18", @"A/P Invoice - Export Process");
            tableDescriptions.Add("PCH19", @"A/P Invoice - Bin Allocation Data");
            tableDescriptions.Add("PCH2", @"A/P Invoice - Freight - Rows");
            tableDescriptions.Add("PCH20", @"Intrastat Expenses");
            tableDescriptions.Add("PCH21", @"A/P Invoice - Document Reference Information");
            tableDescriptions.Add("PCH22", @"A/P Invoice - Resource Costs");
            tableDescriptions.Add("PCH23", @"A/P Invoice - Selected Asset Master Data");
            tableDescriptions.Add("PCH3", @"A/P Invoice - Freight");
            tableDescriptions.Add("PCH4", @"A/P Invoice - Tax Amount per Document");
            tableDescriptions.Add("PCH5", @"A/P Invoice - Withholding Tax Data");
            tableDescriptions.Add("PCH6", @"A/P Invoice - Installments");
            tableDescriptions.Add("PCH7", @"Delivery Packages - A/P Invoice");
            tableDescriptions.Add("PCH8", @"A/P Invoice - Items in Package");
            tableDescriptions.Add("PCH9", @"A/P Invoice - Drawn Dpm");
            tableDescriptions.Add("PCI1", @"Process Checklist Element Extended Data");
            tableDescriptions.Add("PDF1", @"Payment Draft - Checks");
            tableDescriptions.Add("PDF2", @"Payment Draft - Invoices");
            tableDescriptions.Add("PDF3", @"Payment Draft - Credit Vouchers");
            tableDescriptions.Add("PDF4", @"Payment Draft - Account List");
            tableDescriptions.Add("PDF6", @"Payment Drafts - Withholding Tax - Rows");
            tableDescriptions.Add("PDF7", @"Payment Draft - Tax Amount per Document");
            tableDescriptions.Add("PDF8", @"Payment Draft - TDS Entries");
            // Purchasing.GoodsReceiptPo.Lines is 'PDN1'.
            tableDescriptions.Add("PDN1", @"Goods Receipt PO - Rows");
            tableDescriptions.Add("PDN10", @"Goods Receipt PO - Row Structure");
            tableDescriptions.Add("PDN12", @"Goods Receipt PO - Tax Extension");
            tableDescriptions.Add("PDN13", @"Goods Receipt PO Rows - Distributed Expenses");
            tableDescriptions.Add("PDN14", @"Goods Receipt PO - Assembly - Rows");
            tableDescriptions.Add("PDN15", @"GRPO - Drawn Dpm Applied");
            tableDescriptions.Add("PDN16", @"Goods Receipt PO - SnB properties");
            tableDescriptions.Add("PDN17", @"Goods Receipt PO - Import Process");
            tableDescriptions.Add("PDN18", @"Goods Receipt PO - Export Process");
            tableDescriptions.Add("PDN19", @"Goods Receipt PO - Bin Allocation Data");
            tableDescriptions.Add("PDN2", @"Goods Receipt PO - Freight - Rows");
            tableDescriptions.Add("PDN20", @"Intrastat Expenses");
            tableDescriptions.Add("PDN21", @"Goods Receipt PO - Document Reference Information");
            tableDescriptions.Add("PDN22", @"Goods Receipt PO - Resource Costs");
            tableDescriptions.Add("PDN23", @"A/P Invoice - Selected Asset Master Data");
            tableDescriptions.Add("PDN3", @"Goods Receipt PO - Freight");
            tableDescriptions.Add("PDN4", @"Goods Receipt PO - Tax Amount per Document");
            tableDescriptions.Add("PDN5", @"Goods Reciept PO - Withholding Tax");
            tableDescriptions.Add("PDN6", @"Goods Receipt PO - Installments");
            tableDescriptions.Add("PDN7", @"Goods Receipt PO - Delivery Packages");
            tableDescriptions.Add("PDN8", @"Goods Receipt PO - Items in Package");
            tableDescriptions.Add("PDN9", @"Goods Receipt PO - Drawn Dpm");
            tableDescriptions.Add("PEX1", @"Payment Results Table - Rows");
            tableDescriptions.Add("PHA1", @"Project Management - Stages");
            tableDescriptions.Add("PHA2", @"Project Management - Stages - Open Issues");
            tableDescriptions.Add("PHA3", @"Project Management - Stages - Attachments");
            tableDescriptions.Add("PHA4", @"Project Management - Stages - Documents");
            tableDescriptions.Add("PHA5", @"Project Management - Stages - Resources");
            tableDescriptions.Add("PHA6", @"Project Management - Stages - Activities");
            tableDescriptions.Add("PHA7", @"Project Management - Workorders");
            tableDescriptions.Add("PHA8", @"Project Management - Summary");
            tableDescriptions.Add("PJT1", @"Project Plan Steps");
            tableDescriptions.Add("PJT2", @"Project Plan Steps Time Record");
            // PickAndPack.PickListLines ('PKL1') resolves here.
            tableDescriptions.Add("PKL1", @"Pick List - Rows");
            tableDescriptions.Add("PKL2", @"Pick List for SnB and Bin Details");
            tableDescriptions.Add("PMC1", @"Project Management Configuration - Phase Types");
            tableDescriptions.Add("PMC2", @"Project Management Configuration - Stages Setup");
            tableDescriptions.Add("PMC3", @"Project Management Configuration - Area");
            tableDescriptions.Add("PMC4", @"Project Management Configuration - Priority");
            tableDescriptions.Add("PMC5", @"Project Management Configuration - Activity Type");
            tableDescriptions.Add("PMC6", @"Project Management Configuration - Tasks");
            tableDescriptions.Add("PMG1", @"Project Management - Stages");
            tableDescriptions.Add("PMG2", @"Project Management - Stages - Open Issues");
            tableDescriptions.Add("PMG3", @"Project Management - Stages - Attachments");
            tableDescriptions.Add("PMG4", @"Project Management - Stages - Documents");
            tableDescriptions.Add("PMG5", @"Project Management - Stages - Resources");
            tableDescriptions.Add("PMG6", @"Project Management - Stages - Activities");
            tableDescriptions.Add("PMG7", @"Project Management - Workorders");
            tableDescriptions.Add("PMG8", @"Project Management - Summary");
            tableDescriptions.Add("PMV8", @"Incoming Payment - TDS Entries");
            // Purchasing.Order.Lines is 'POR1'.
            tableDescriptions.Add("POR1", @"Purchase Order - Rows");
            tableDescriptions.Add("POR10", @"Purchase Order - Row structure");
            tableDescriptions.Add("POR12", @"Purchase Order - Tax Extension");
            tableDescriptions.Add("POR13", @"Purchase Order Rows - Distributed Expenses");
            tableDescriptions.Add("POR14", @"Purchase Order - Assembly - Rows");
            tableDescriptions.Add("POR15", @"PO - Drawn Dpm Applied");
            tableDescriptions.Add("POR16", @"Purchase Order - SnB properties");
            tableDescriptions.Add("POR17", @"Purchase Order - Import Process");
            tableDescriptions.Add("POR18", @"Purchase Order - Export Process");
            tableDescriptions.Add("POR19", @"Purchase Order - Bin Allocation Data");
            tableDescriptions.Add("POR2", @"Purchase Order - Freight - Rows");
            tableDescriptions.Add("POR20", @"Intrastat Expenses");
            tableDescriptions.Add("POR21", @"Purchase Order - Document Reference Information");
            tableDescriptions.Add("POR22", @"Purchase Order - Resource Costs");
            tableDescriptions.Add("POR23", @"A/P Invoice - Selected Asset Master Data");
            tableDescriptions.Add("POR3", @"Purchase Order - Freight");
            tableDescriptions.Add("POR4", @"Purchase Order - Tax Amount per Document");
            tableDescriptions.Add("POR5", @"Purchase Order - Withholding Tax");
            tableDescriptions.Add("POR6", @"Purchase Order - Installments");
            tableDescriptions.Add("POR7", @"Delivery Packages - Purchase Order");
            tableDescriptions.Add("POR8", @"Items in Package - Purchase Order");
            tableDescriptions.Add("POR9", @"Purchase Order - Drawn Dpm");
            // Purchasing.Quotation.Lines ('PQT1') resolves here.
            tableDescriptions.Add("PQT1", @"Purchase Quotation - Rows");
            tableDescriptions.Add("PQT10", @"Purchase Quotation - Row Structure");
            tableDescriptions.Add("PQT12", @"Purchase Quotation - Tax Extension");
            tableDescriptions.Add("PQT13", @"Purchase Quotation Rows - Distributed Expenses");
            tableDescriptions.Add("PQT14", @"Purchase Quotation - Assembly - Rows");
            tableDescriptions.Add("PQT15", @"PQ - Drawn DPM Applied");
            tableDescriptions.Add("PQT16", @"Purchase Quotation - SnB properties");
            tableDescriptions.Add("PQT17", @"Purchase Quotation - Import Process");
            tableDescriptions.Add("PQT18", @"Purchase Quotation - Export Process");
            tableDescriptions.Add("PQT19", @"Purchase Quotation - Bin Allocation Data");
            tableDescriptions.Add("PQT2", @"Purchase Quotation - Freight - Rows");
            tableDescriptions.Add("PQT20", @"Intrastat Expenses");
            tableDescriptions.Add("PQT21", @"Purchase Quotation - Document Reference Information");
            tableDescriptions.Add("PQT22", @"Purchase Quotation - Resource Costs");
            tableDescriptions.Add("PQT23", @"A/P Invoice - Selected Asset Master Data");
            tableDescriptions.Add("PQT3", @"Purchase Quotation - Freight");
            tableDescriptions.Add("PQT4", @"Purchase Quotation - Tax Amount per Document");
            tableDescriptions.Add("PQT5", @"Purchase Quotation - Withholding Tax");
            tableDescriptions.Add("PQT6", @"Purchase Quotation - Installments");
            tableDescriptions.Add("PQT7", @"Delivery Packages - Purchase Quotation");
            tableDescriptions.Add("PQT8", @"Items in Package - Purchase Quotation");
            tableDescriptions.Add("PQT9", @"Purchase Quotation - Drawn DPM");
            tableDescriptions.Add("PQW1", @"Purchase Quotation Generation: Line Items");
            // Purchasing.Request.Lines is 'PRQ1'.
            tableDescriptions.Add("PRQ1", @"Purchase Request - Rows");
            tableDescriptions.Add("PRQ10", @"Purchase Request - Row Structure");
            tableDescriptions.Add("PRQ12", @"Purchase Request - Tax Extension");
            tableDescriptions.Add("PRQ13", @"Purchase Request Rows - Distributed Expenses");
            tableDescriptions.Add("PRQ14", @"Purchase Request - Assembly - Rows");
            tableDescriptions.Add("PRQ15", @"PR - Drawn DPM Applied");
            tableDescriptions.Add("PRQ16", @"Purchase Request - SnB Properties");
            tableDescriptions.Add("PRQ17", @"Purchase Request - Bin Allocation Data");
            tableDescriptions.Add("PRQ18", @"Purchase Request - Export Process");
            tableDescriptions.Add("PRQ19", @"Purchase Request - Bin Allocation Data");
            tableDescriptions.Add("PRQ2", @"Purchase Request - Freight - Rows");
            tableDescriptions.Add("PRQ20", @"Intrastat Expenses");
            tableDescriptions.Add("PRQ21", @"Purchase Request - Document Reference Information");
            tableDescriptions.Add("PRQ22", @"Purchase Request - Resource Costs");
            tableDescriptions.Add("PRQ23", @"A/P Invoice - Selected Asset Master Data");
            tableDescriptions.Add("PRQ3", @"Purchase Request - Freight");
            tableDescriptions.Add("PRQ4", @"Purchase Request - Tax Amount per Document");
            tableDescriptions.Add("PRQ5", @"Purchase Request - Withholding Tax");
            tableDescriptions.Add("PRQ6", @"Purchase Request - Installments");
            tableDescriptions.Add("PRQ7", @"Delivery Packages - Purchase Request");
            tableDescriptions.Add("PRQ8", @"Items in Package - Purchase Request");
            tableDescriptions.Add("PRQ9", @"Purchase Request - Drawn DPM");
            tableDescriptions.Add("PRS1", @"Detail Lines of Print Sequence Definition");
            tableDescriptions.Add("PUTR", @"Pre-Upgrade Test Result");
            tableDescriptions.Add("PUTR1", @"Pre-Upgrade Test Result Line");
            // The wizard's rows start at 'PWZ2' here. PaymentWizard.Lines1 holds 'PWZ1', which has
            // no entry, so it describes as null, while Lines2 to Lines5 resolve to this and the
            // following entries.
            tableDescriptions.Add("PWZ2", @"Payment Wizard - Rows 2");
            tableDescriptions.Add("PWZ3", @"Payment Wizard - Rows 3");
            tableDescriptions.Add("PWZ4", @"Payment Wizard - Rows 4");
            tableDescriptions.Add("PWZ5", @"Payment Wizard - Rows 5");
            tableDescriptions.Add("PWZ6", @"Payment Wizard Rows - 6");
            // PaymentRunDefaults.PaymentTermsAllowedInPaymentRun is 'PYD1'.
            tableDescriptions.Add("PYD1", @"Payment Terms Allowed in Payment Run");
            tableDescriptions.Add("PYM1", @"Currency Selection");
            tableDescriptions.Add("QUE1", @"Queue Members");
            tableDescriptions.Add("QUE2", @"Queue Elements");
            // Sales.Quotation.Lines ('QUT1') resolves here.
            tableDescriptions.Add("QUT1", @"Sales Quotation - Rows");
            tableDescriptions.Add("QUT10", @"Sales Quotation - Row Structure");
            tableDescriptions.Add("QUT12", @"Sales Quotation - Tax Extension");
            tableDescriptions.Add("QUT13", @"Sales Quotation Rows - Distributed Expenses");
            tableDescriptions.Add("QUT14", @"Sales Quotation - Assembly - Rows");
            tableDescriptions.Add("QUT15", @"Sls Quote - Drawn Dpm Applied");
            tableDescriptions.Add("QUT16", @"Sales Quotation - SnB properties");
            tableDescriptions.Add("QUT17", @"Sales Quotation - Import Process");
            tableDescriptions.Add("QUT18", @"Sales Quotation - Export Process");
            tableDescriptions.Add("QUT19", @"Sales Quotation - Bin Allocation Data");
            tableDescriptions.Add("QUT2", @"Sales Quotation - Freight - Rows");
            tableDescriptions.Add("QUT20", @"Intrastat Expenses");
            tableDescriptions.Add("QUT21", @"Sales Quotation - Document Reference Information");
            tableDescriptions.Add("QUT22", @"Sales Quotation - Resource Costs");
            tableDescriptions.Add("QUT23", @"A/P Invoice - Selected Asset Master Data");
            tableDescriptions.Add("QUT3", @"Sales Quotation - Freight");
            tableDescriptions.Add("QUT4", @"Sales Quotation - Tax Amount per Document");
            tableDescriptions.Add("QUT5", @"Sales Quotation - Tax");
            tableDescriptions.Add("QUT6", @"Sales Quotation - Installments");
            tableDescriptions.Add("QUT7", @"Delivery Packages - Sales Quotation");
            tableDescriptions.Add("QUT8", @"Sales Quotation - Items in Package");
            tableDescriptions.Add("QUT9", @"Sales Quotation - Drawn Dpm");
            tableDescriptions.Add("QWZ1", @"Query Tables");
            tableDescriptions.Add("QWZ2", @"Query Result Fields");
            tableDescriptions.Add("QWZ3", @"Query Condition Fields");
            tableDescriptions.Add("RCC4", @"Incoming Payment - Credit Vouchers");
            tableDescriptions.Add("RCON", @"Connection Map for CR Templates");
            // RecurringPostings.Lines is 'RCR1'.
            tableDescriptions.Add("RCR1", @"Recurring Postings - Rows");
            // IncommingPayments.Checks is 'RCT1'. Invoices, CreditVouchers and Accounts follow as
            // 'RCT2' to 'RCT4', then WTaxRows 'RCT6' and TaxAmountPerDocument 'RCT7'.
            tableDescriptions.Add("RCT1", @"Incoming Payment - Checks");
            tableDescriptions.Add("RCT2", @"Incoming Payments - Invoices");
            tableDescriptions.Add("RCT3", @"Incoming Pmt - Credit Vouchers");
            tableDescriptions.Add("RCT4", @"Incoming Payment - Account List");
            tableDescriptions.Add("RCT6", @"Incoming Payments - WTax Rows");
            tableDescriptions.Add("RCT7", @"Incoming Pmt - Tax Amount per Document");
            tableDescriptions.Add("RCT8", @"Incoming Payment - TDS Entries");
            tableDescriptions.Add("RDC1", @"Multilingual Report");
            // Sales.Return.Lines ('RDN1') resolves here.
            tableDescriptions.Add("RDN1", @"Returns - Rows");
            tableDescriptions.Add("RDN10", @"Returns - Row Structure");
            tableDescriptions.Add("RDN12", @"Returns - Tax Extension");
            tableDescriptions.Add("RDN13", @"Returns Rows - Distributed Expenses");
            tableDescriptions.Add("RDN14", @"Return - Assembly - Rows");
            tableDescriptions.Add("RDN15", @"Returns - Drawn Dpm Applied");
            tableDescriptions.Add("RDN16", @"Returns - SnB properties");
            tableDescriptions.Add("RDN17", @"Returns - Import Process");
            tableDescriptions.Add("RDN18", @"Returns - Export Process");
            tableDescriptions.Add("RDN19", @"Returns - Bin Allocation Data");
            tableDescriptions.Add("RDN2", @"Return - Freight - Rows");
            tableDescriptions.Add("RDN20", @"Intrastat Expenses");
            tableDescriptions.Add("RDN21", @"Returns - Document Reference Information");
            tableDescriptions.Add("RDN22", @"Returns - Resource Costs");
            tableDescriptions.Add("RDN23", @"A/P Invoice - Selected Asset Master Data");
            tableDescriptions.Add("RDN3", @"Return - Freight");
            tableDescriptions.Add("RDN4", @"Returns - Tax Amount per Document");
            tableDescriptions.Add("RDN5", @"Returns - Withholding Tax");
            tableDescriptions.Add("RDN6", @"Returns - Installments");
            tableDescriptions.Add("RDN7", @"Delivery Packages - Returns");
            tableDescriptions.Add("RDN8", @"Returns - Items in Package");
            tableDescriptions.Add("RDN9", @"Returns - Drawn Dpm");
            tableDescriptions.Add("RDOC", @"Document");
            // Sales.Order.Lines is 'RDR1'.
            tableDescriptions.Add("RDR1", @"Sales Order - Rows");
            tableDescriptions.Add("RDR10", @"Sales Order - Row Structure");
            tableDescriptions.Add("RDR12", @"Sales Order - Tax Extension");
            tableDescriptions.Add("RDR13", @"Sales Order Rows - Distributed Expenses");
            tableDescriptions.Add("RDR14", @"Sales Order - Assembly - Rows");
            tableDescriptions.Add("RDR15", @"Sls Ord. - Drawn Dpm Applied");
            tableDescriptions.Add("RDR16", @"Sales Order - SnB properties");
            tableDescriptions.Add("RDR17", @"Sales Order - Import Process");
            tableDescriptions.Add("RDR18", @"Sales Order - Export Process");
            tableDescriptions.Add("RDR19", @"Sales Order - Bin Allocation Data");
            tableDescriptions.Add("RDR2", @"Sales Order - Freight - Rows");
            tableDescriptions.Add("RDR20", @"Intrastat Expenses");
            tableDescriptions.Add("RDR21", @"Sales Order - Document Reference Information");
            tableDescriptions.Add("RDR22", @"Sales Order - Resource Costs");
            tableDescriptions.Add("RDR23", @"A/P Invoice - Selected Asset Master Data");
            tableDescriptions.Add("RDR3", @"Sales Order - Freight");
            tableDescriptions.Add("RDR4", @"Sales Order - Tax Amount per Document");
            tableDescriptions.Add("RDR5", @"Sales Order - Withholding Tax");
            tableDescriptions.Add("RDR6", @"Sales Order - Installments");
            tableDescriptions.Add("RDR7", @"Delivery Packages - Sales Order");
            tableDescriptions.Add("RDR8", @"Sales Order - Items in Package");
            tableDescriptions.Add("RDR9", @"Order - Drawn Dpm");
            tableDescriptions.Add("REQ1", @"External System Call Request - Message List");
            tableDescriptions.Add("REQ2", @"External System Call Request - Argument List");
            tableDescriptions.Add("REQ3", @"External System Call Request - Message Argument List");
            // Sales.CreditMemo.Lines ('RIN1') resolves here.
            tableDescriptions.Add("RIN1", @"A/R Credit Memo - Rows");
            tableDescriptions.Add("RIN10", @"A/R Credit Memo - Row Structure");
            tableDescriptions.Add("RIN12", @"A/R Credit Memo - Tax Extension");
            tableDescriptions.Add("RIN13", @"A/R Credit Memo Rows - Distributed Expenses");
            tableDescriptions.Add("RIN14", @"A/R Credit Memo - Assembly - Rows");
            tableDescriptions.Add("RIN15", @"A/R Cr. Memo - Drawn Dpm Appld");
            tableDescriptions.Add("RIN16", @"A/R Credit Memo - SnB properties");
            tableDescriptions.Add("RIN17", @"A/R Credit Memo - Import Process");
            tableDescriptions.Add("RIN18", @"A/R Credit Memo - Export Process");
            tableDescriptions.Add("RIN19", @"A/R Credit Memo - Bin Allocation Data");
            tableDescriptions.Add("RIN2", @"A/R Credit Memo - Freight - Rows");
            tableDescriptions.Add("RIN20", @"Intrastat Expenses");
            tableDescriptions.Add("RIN21", @"A/R Credit Memo - Document Reference Information");
            tableDescriptions.Add("RIN22", @"A/R Credit Memo - Resource Costs");
            tableDescriptions.Add("RIN23", @"A/P Invoice - Selected Asset Master Data");
            tableDescriptions.Add("RIN3", @"A/R Credit Memo - Freight");
            tableDescriptions.Add("RIN4", @"A/R Credit Memo - Tax Amount per Document");
            tableDescriptions.Add("RIN5", @"A/R Credit Memo - Withholding Tax");
            tableDescriptions.Add("RIN6", @"A/R Credit Memo - Installments");
            tableDescriptions.Add("RIN7", @"A/R Credit Memo - Delivery Packages");
            tableDescriptions.Add("RIN8", @"Items in Package - A/R Credit Memo");
            tableDescriptions.Add("RIN9", @"A/R Credit Memo - Drawn Dpm");
            tableDescriptions.Add("RIT1", @"Interest Rates");
            tableDescriptions.Add("RITM", @"Reporting Element");
            // Purchasing.CreditMemo.Lines is 'RPC1'.
            tableDescriptions.Add("RPC1", @"A/P Credit Memo - Rows");
            tableDescriptions.Add("RPC10", @"A/P Credit Memo - Row Structure");
            tableDescriptions.Add("RPC12", @"A/P Credit Memo - Tax Extension");
            tableDescriptions.Add("RPC13", @"A/P Credit Memo Rows - Distributed Expenses");
            tableDescriptions.Add("RPC14", @"A/P Credit Memo - Assembly - Rows");
            tableDescriptions.Add("RPC15", @"A/P Cr. Memo - Drawn Dpm Appld");
            tableDescriptions.Add("RPC16", @"A/P Credit Memo - SnB properties");
            tableDescriptions.Add("RPC17", @"A/P Credit Memo - Import Process");
            tableDescriptions.Add("RPC18", @"A/P Credit Memo - Export Process");
            tableDescriptions.Add("RPC19", @"A/P Credit Memo - Bin Allocation Data");
            tableDescriptions.Add("RPC2", @"A/P Credit Memo Rows - Expenses");
            tableDescriptions.Add("RPC20", @"Intrastat Expenses");
            tableDescriptions.Add("RPC21", @"A/P Credit Memo - Document Reference Information");
            tableDescriptions.Add("RPC22", @"A/P Credit Memo - Resource Costs");
            tableDescriptions.Add("RPC23", @"A/P Invoice - Selected Asset Master Data");
            tableDescriptions.Add("RPC3", @"A/P Credit Memo - Freight");
            tableDescriptions.Add("RPC4", @"A/P Credit Memo - Tax Amount per Document");
            tableDescriptions.Add("RPC5", @"A/P Credit Memo - Withholding Tax");
            tableDescriptions.Add("RPC6", @"A/P Credit Memo - Installments");
            tableDescriptions.Add("RPC7", @"Delivery Packages - A/P Credit Memo");
            tableDescriptions.Add("RPC8", @"Items in Package - A/P Credit Memo");
            tableDescriptions.Add("RPC9", @"A/P Credit Memo - Drawn Dpm");
            // Purchasing.GoodsReturn.Lines ('RPD1') resolves here.
            tableDescriptions.Add("RPD1", @"Goods Return - Rows");
            tableDescriptions.Add("RPD10", @"Goods Return - Row Structure");
            tableDescriptions.Add("RPD12", @"Goods Return - Tax Extension");
            tableDescriptions.Add("RPD13", @"Goods Returns Rows - Distributed Expenses");
            tableDescriptions.Add("RPD14", @"Goods Return - Assembly - Rows");
            tableDescriptions.Add("RPD15", @"Gds Return - Drawn Dpm Applied");
            tableDescriptions.Add("RPD16", @"Goods Return - SnB properties");
            tableDescriptions.Add("RPD17", @"Goods Return - Import Process");
            tableDescriptions.Add("RPD18", @"Goods Return - Export Process");
            tableDescriptions.Add("RPD19", @"Goods Return - Bin Allocation Data");
            tableDescriptions.Add("RPD2", @"Goods Return - Freight - Rows");
            tableDescriptions.Add("RPD20", @"Intrastat Expenses");
            tableDescriptions.Add("RPD21", @"Goods Return - Document Reference Information");
            tableDescriptions.Add("RPD22", @"Goods Return - Resource Costs");
            tableDescriptions.Add("RPD23", @"A/P Invoice - Selected Asset Master Data");
            tableDescriptions.Add("RPD3", @"Goods Return - Freight");
            tableDescriptions.Add("RPD4", @"Goods Return - Tax Amount per Document");
            tableDescriptions.Add("RPD5", @"Goods Return - Withholding Tax Data");
            tableDescriptions.Add("RPD6", @"Goods Return - Installments");
            tableDescriptions.Add("RPD7", @"Goods Return - Delivery Packages");
            tableDescriptions.Add("RPD8", @"Goods Return - Items in Package");
            tableDescriptions.Add("RPD9", @"Goods Return - Drawn Dpm");
            tableDescriptions.Add("RPRS", @"Print Sequence Definition");
            // Resources.Warehouses is 'RSC1'. Prices through DailyCapacities map to 'RSC2' to
            // 'RSC6' in the same order.
            tableDescriptions.Add("RSC1", @"Resources - Warehouses");
            tableDescriptions.Add("RSC2", @"Resources - Prices");
            tableDescriptions.Add("RSC3", @"Resouces - Fixed Assets");
            tableDescriptions.Add("RSC4", @"Resources - Employees");
            // Resources.PreferredSuppliers is 'RSC5', and the stored text is returned unchanged.
            tableDescriptions.Add("RSC5", @"Resources - Preferred Vendors");
            tableDescriptions.Add("RSC6", @"Resources - Daily Capacities");
            tableDescriptions.Add("RTI1", @"Retirement - Rows");
            tableDescriptions.Add("RTI2", @"Retirement - Area Journal Transactions");
            tableDescriptions.Add("RTI3", @"Retirement - Item Areas");
            tableDescriptions.Add("RTL1", @"Resource Transaction Log");
            tableDescriptions.Add("RTM1", @"Rate Differences - Rows");
            tableDescriptions.Add("RTM2", @"Rate Differences - SC Adjustment Rows");
            tableDescriptions.Add("RTW1", @"Boleto Retorno Wizard: Import Table");
            tableDescriptions.Add("RTW2", @"Boleto Retorno Wizard: Import Archive");
            tableDescriptions.Add("RTYP", @"Document Type List");
            // ServiceCall.Lines is 'SCL1'. InventoryExpenses to Activities map to 'SCL2' to
            // 'SCL5'.
            tableDescriptions.Add("SCL1", @"Service Call Solutions - Rows");
            tableDescriptions.Add("SCL2", @"Service Call Inventory Expenses");
            tableDescriptions.Add("SCL3", @"Service Call Travel/Labor Expenses");
            tableDescriptions.Add("SCL4", @"Expense Documents");
            tableDescriptions.Add("SCL5", @"Service Call Activities");
            tableDescriptions.Add("SCL6", @"Service Call Scheduling");
            tableDescriptions.Add("SCM1", @"Special Ledger - Analytical Accounting Configuration Rule Conditions: Material");
            tableDescriptions.Add("SCM2", @"Special Ledger - Analytical Accounting Configuration Rule Goals: Material");
            tableDescriptions.Add("SCM3", @"Special Ledger - Analytical Accounting Configuration Rule Additional Calculations: Material");
            tableDescriptions.Add("SCR1", @"Special Ledger - Analytical Accounting Configuration Rule Conditions: Revenues & Expenses");
            tableDescriptions.Add("SCR2", @"Special Ledger - Analytical Accounting Configuration Rule Goals: Revenues & Expenses");
            tableDescriptions.Add("SCR3", @"Special Ledger - Analytical Accounting Configuration Rule Additional Calculations: Revenues & Expenses");
            tableDescriptions.Add("SCRT", @"SAP Crystal Reports Translations");
            tableDescriptions.Add("SHR1", @"Shareholder's Rights and Interests Report History - Rows");
            tableDescriptions.Add("SITM", @"Items");
            tableDescriptions.Add("SITW", @"Items - Warehouse");
            tableDescriptions.Add("SIVE", @"FIFO Based Sales Return");
            tableDescriptions.Add("SIVK", @"IVL Vs OINM Keys");
            tableDescriptions.Add("SIVL", @"Whse Journal");
            tableDescriptions.Add("SIVL1", @"IVL Layer Level");
            tableDescriptions.Add("SIVQ", @"FIFO Queue Working Table");
            tableDescriptions.Add("SLM1", @"Special Ledger - Analytical Accounting Report Lines: Material");
            tableDescriptions.Add("SLR1", @"Special Ledger - Analytical Accounting Report Lines: Revenues & Expenses");
            // SpecialPrices.DateArea is 'SPP1', and QuantityAre is 'SPP2'.
            tableDescriptions.Add("SPP1", @"Special Prices - Data Areas");
            tableDescriptions.Add("SPP2", @"Special Prices - Quantity Areas");
            tableDescriptions.Add("SQR1", @"System Queries");
            tableDescriptions.Add("SRA1", @"Scheduled Report Parameters");
            tableDescriptions.Add("SRA2", @"Scheduled Report Run Output");
            tableDescriptions.Add("SRA3", @"Scheduled Report Recipients");
            tableDescriptions.Add("SRI1", @"Serial No. Trans. for Item");
            tableDescriptions.Add("SRT1", @"Korean Summary Report - Rows1");
            tableDescriptions.Add("SRT2", @"Korean Summary Report - Rows2");
            tableDescriptions.Add("STA1", @"Valid Period");
            tableDescriptions.Add("STC1", @"Sales Tax Codes - Rows");
            tableDescriptions.Add("SVR1", @"Saved Reconciliations - Transaction List");
            tableDescriptions.Add("TAX1", @"VAT Transactions - Rows");
            tableDescriptions.Add("TCD1", @"Key Fields for Determination");
            tableDescriptions.Add("TCD2", @"Key Field Values");
            tableDescriptions.Add("TCD3", @"Tax Code Determination");
            tableDescriptions.Add("TCD4", @"Withholding Tax Code Determination");
            tableDescriptions.Add("TCD5", @"Tax Code by Usage");
            tableDescriptions.Add("TCN1", @"Tracking Note - Line Data");
            tableDescriptions.Add("TCN2", @"Tracking Note - Brokers");
            tableDescriptions.Add("TDR1", @"Can Be Archive");
            tableDescriptions.Add("TFC1", @"Tax Type Combination - Rows");
            tableDescriptions.Add("TGG1", @"Target Group Details");
            tableDescriptions.Add("TGPA", @"Gross Profit Adjustment - Log");
            tableDescriptions.Add("TMP8", @"Incoming Payment - TDS Entries");
            tableDescriptions.Add("TNN1", @"1099 Boxes");
            tableDescriptions.Add("TPI1", @"Purchase Tax Invoice - Rows");
            tableDescriptions.Add("TPI2", @"Tax Invoice Operation Codes");
            tableDescriptions.Add("TPL1", @"Template - Records");
            tableDescriptions.Add("TPS1", @"Tax Parameter Attributes");
            tableDescriptions.Add("TPS2", @"Tax Parameter - Return Values");
            tableDescriptions.Add("TRB1", @"Tax Report Wizard Selected States");
            tableDescriptions.Add("TRB2", @"Tax Report Wizard Selected Tax Types");
            tableDescriptions.Add("TRB3", @"Tax Report Wizard - Selected Tax Categories");
            tableDescriptions.Add("TRB4", @"Tax Report Wizard - Selected Tax Entries");
            tableDescriptions.Add("TRB5", @"Tax Report Wizard Reported Tax Sums");
            tableDescriptions.Add("TRN1", @"Subtable of OTRN");
            tableDescriptions.Add("TRN2", @"Subtable of OTRN");
            tableDescriptions.Add("TRS1", @"Tax Report Saving Object - Approved Documents");
            tableDescriptions.Add("TRS2", @"Tax Rpt Sav Obj Man Chgd Vals");
            // PostingTemplates.Lines ('TRT1') resolves here.
            tableDescriptions.Add("TRT1", @"Posting Templates - Rows");
            tableDescriptions.Add("TSH1", @"Project Management Time Sheet - Rows");
            tableDescriptions.Add("TSI1", @"Sales Tax Invoice - Rows1");
            tableDescriptions.Add("TSI2", @"Tax Invoice Operation Codes");
            tableDescriptions.Add("TXD1", @"Tax Invoice Drafts - Rows");
            tableDescriptions.Add("UBTN", @"Batch Numbers Master Data");
            tableDescriptions.Add("UBVL", @"Serial Numbers and Batch Valuation Log");
            tableDescriptions.Add("UDG1", @"User Defaults - Documents");
            tableDescriptions.Add("UDG2", @"User Defaults - Credit Cards");
            tableDescriptions.Add("UDO1", @"User-Defined Objects - Child");
            tableDescriptions.Add("UDO2", @"User-Defined Objects - Find Columns");
            tableDescriptions.Add("UDO3", @"User-Defined Objects - Found Columns");
            tableDescriptions.Add("UDO4", @"User-Defined Objects - Child Table Columns");
            tableDescriptions.Add("UGP1", @"UoM Group Detail");
            tableDescriptions.Add("UIC1", @"Customized Forms in Templates");
            tableDescriptions.Add("UIC2", @"Customized Forms in Template");
            tableDescriptions.Add("UIC3", @"Template User Customization");
            tableDescriptions.Add("UIC4", @"Forms in Assigned Templates");
            tableDescriptions.Add("UICU", @"Customized Template");
            tableDescriptions.Add("UILM", @"IVI Inventory Log Message");
            tableDescriptions.Add("UILM1", @"Srl & Batch Det of Inv Log Msg");
            tableDescriptions.Add("UILM2", @"Inventory Account Substitute");
            tableDescriptions.Add("UILM3", @"Non-Inventory and Resource Components Log Msg");
            tableDescriptions.Add("UITM", @"Items");
            tableDescriptions.Add("UITW", @"Items - Warehouse");
            tableDescriptions.Add("UIVE", @"FIFO Based Sales Return");
            tableDescriptions.Add("UIVK", @"IVL Vs OINM Keys");
            tableDescriptions.Add("UIVL", @"Whse Journal");
            tableDescriptions.Add("UIVL1", @"IVL Layer Level");
            tableDescriptions.Add("UIVQ", @"FIFO Queue Working Table");
            tableDescriptions.Add("UPT1", @"User Authorization Tree - Extended Permission");
            tableDescriptions.Add("UQR1", @"Queries");
            tableDescriptions.Add("USR5", @"User Access Log");
            tableDescriptions.Add("USR6", @"User Branch Assignment");
            tableDescriptions.Add("USR7", @"Group User Association");
            tableDescriptions.Add("USR8", @"Point of Issue User Association");
            tableDescriptions.Add("USRN", @"Serial Numbers Master Data");
            tableDescriptions.Add("UTX1", @"Unreported VAT Transactions - Rows");
            tableDescriptions.Add("UWKO", @"Production Instructions");
            tableDescriptions.Add("UWKO1", @"Production Instructions - Rows");
            tableDescriptions.Add("UWO2", @"Production Order - Base");
            tableDescriptions.Add("UWOR", @"Production Order");
            tableDescriptions.Add("UWOR1", @"Production Order - Rows");
            tableDescriptions.Add("UWOR3", @"Production Order - Closure");
            tableDescriptions.Add("UWTX1", @"WTax Transactions - Rows");
            tableDescriptions.Add("VLG1", @"Validation of Recalc. From To");
            // OutgoingPayments.Checks is 'VPM1'. The other OutgoingPayments constants follow the
            // same numbering as IncommingPayments.
            tableDescriptions.Add("VPM1", @"Outgoing Payments - Check Rows");
            tableDescriptions.Add("VPM2", @"Outgoing Payments - Invoices");
            tableDescriptions.Add("VPM3", @"Outgoing Payments - Credit Vouchers");
            tableDescriptions.Add("VPM4", @"Outgoing Payments - Accounts");
            tableDescriptions.Add("VPM6", @"Outgoing Payments - WTax  Rows");
            tableDescriptions.Add("VPM7", @"Outgoing Payments - Tax Amount per Document");
            tableDescriptions.Add("VPM8", @"Outgoing Payment - TDS Entries");
            tableDescriptions.Add("VRT1", @"Tax Invoice Report - Rows");
            tableDescriptions.Add("VRT2", @"Tax Invoice Report Grid Info");
            // TaxGroups.Definitions is 'VTG1', described identically to its header.
            tableDescriptions.Add("VTG1", @"Tax Definition");
            tableDescriptions.Add("VTR1", @"Tax Groups");
            tableDescriptions.Add("VTR2", @"Doc. Type Filter");
            tableDescriptions.Add("VTR3", @"Series Filter");
            tableDescriptions.Add("WDD1", @"Documents for Approval - Authorizers");
            tableDescriptions.Add("WDD2", @"Documents for Approval - Terms");
            tableDescriptions.Add("WHT1", @"Withholding Tax Definition");
            tableDescriptions.Add("WHT2", @"Withholding Tax Definition - Rows2");
            tableDescriptions.Add("WHT3", @"Value Range");
            tableDescriptions.Add("WKO1", @"Production Instructions - Rows");
            tableDescriptions.Add("WLS1", @"Potential Processor of Tasks");
            tableDescriptions.Add("WLS2", @"Input data for tasks");
            tableDescriptions.Add("WLS3", @"Notes of Tasks");
            tableDescriptions.Add("WLS4", @"Task Output Data");
            tableDescriptions.Add("WLS5", @"Task Field Mapping Information");
            // ProductionOrder.Lines ('WOR1') resolves here.
            tableDescriptions.Add("WOR1", @"Production Order - Rows");
            tableDescriptions.Add("WOR2", @"Production Order - Base");
            tableDescriptions.Add("WOR3", @"Production Order - Closure");
            tableDescriptions.Add("WPK1", @"Dashboard Packages' Parameter or Filter");
            tableDescriptions.Add("WPK2", @"Dashboard Packages' Discrete Value");
            tableDescriptions.Add("WPK3", @"Dashboard Legend Color");
            tableDescriptions.Add("WPK4", @"Dashboard Legend Color Value");
            tableDescriptions.Add("WST1", @"Confirmation Level - Rows");
            tableDescriptions.Add("WTC1", @"WTax Certificates - WT Groups in Certificates");
            tableDescriptions.Add("WTC2", @"WTax Certificates - Docs in WT Groups");
            tableDescriptions.Add("WTD1", @"Withholding Tax Dates");
            tableDescriptions.Add("WTD2", @"Value Ranges");
            tableDescriptions.Add("WTD3", @"WTax Codes Details for BP");
            tableDescriptions.Add("WTD4", @"WTax Codes Details for Item");
            tableDescriptions.Add("WTD5", @"WTax Codes Details for Freight");
            tableDescriptions.Add("WTM1", @"Approval Templates - Producers");
            tableDescriptions.Add("WTM2", @"Confirmation Templates - Stages");
            tableDescriptions.Add("WTM3", @"Approval Templates - Documents");
            tableDescriptions.Add("WTM4", @"Approval Templates - Terms");
            tableDescriptions.Add("WTM5", @"Approval Templates - Queries");
            // InventoryTransferRequest.Lines is 'WTQ1'.
            tableDescriptions.Add("WTQ1", @"Inventory Transfer Request - Rows");
            tableDescriptions.Add("WTQ10", @"Inventory Transfer Request - Row Structure");
            tableDescriptions.Add("WTQ12", @"Inventory Transfer Request - Tax Extension");
            tableDescriptions.Add("WTQ13", @"Inventory Transfer Request Rows - Distributed Freights");
            tableDescriptions.Add("WTQ14", @"Inventory Transfer Request - Assembly - Rows");
            tableDescriptions.Add("WTQ15", @"Inv. Transfer Request - Drawn Dpm Appl");
            tableDescriptions.Add("WTQ16", @"Inventory Transfer Request - SnB Properties");
            tableDescriptions.Add("WTQ17", @"Inventory Transfer Request - Import Process");
            tableDescriptions.Add("WTQ18", @"Inventory Transfer Request - Export Process");
            tableDescriptions.Add("WTQ19", @"Inventory Transfer Request - Bin Allocation Data");
            tableDescriptions.Add("WTQ2", @"Inventory Transfer Request - Freight - Rows");
            tableDescriptions.Add("WTQ20", @"Intrastat Expenses");
            tableDescriptions.Add("WTQ21", @"Inventory Transfer Request - Document Reference Information");
            tableDescriptions.Add("WTQ22", @"Inventory Transfer Request - Resource Costs");
            tableDescriptions.Add("WTQ23", @"A/P Invoice - Selected Asset Master Data");
            tableDescriptions.Add("WTQ3", @"Inventory Transfer Request - Freight");
            tableDescriptions.Add("WTQ4", @"Inventory Transfer Request - Tax Amount per Document");
            tableDescriptions.Add("WTQ5", @"Inventory Transfer Request - Withholding Tax");
            tableDescriptions.Add("WTQ6", @"Inventory Transfer Request - Installments");
            tableDescriptions.Add("WTQ7", @"Inventory Transfer Request - Delivery Packages");
            tableDescriptions.Add("WTQ8", @"Inventory Transfer Request - Items in Package");
            tableDescriptions.Add("WTQ9", @"Inventory Transfer Request - Drawn DPM");
            // InventoryTransfer.Lines ('WTR1') resolves here.
            tableDescriptions.Add("WTR1", @"Inventory Transfer - Rows");
            tableDescriptions.Add("WTR10", @"Inventory Transfer - Row Structure");
            tableDescriptions.Add("WTR12", @"Inventory Transfer - Tax Extension");
            tableDescriptions.Add("WTR13", @"Inventory Transfer Rows - Distributed Freights");
            tableDescriptions.Add("WTR14", @"Inventory Transfer - Assembly - Rows");
            tableDescriptions.Add("WTR15", @"Inv. Transfer - Drawn Dpm Appl");
            tableDescriptions.Add("WTR16", @"Inventory Transfer - SnB properties");
            tableDescriptions.Add("WTR17", @"Inventory Transfer - Import Process");
            tableDescriptions.Add("WTR18", @"Inventory Transfer - Export Process");
            tableDescriptions.Add("WTR19", @"Inventory Transfer - Bin Allocation Data");
            tableDescriptions.Add("WTR2", @"Inventory Transfer - Freight - Rows");
            tableDescriptions.Add("WTR20", @"Intrastat Expenses");
            tableDescriptions.Add("WTR21", @"Inventory Transfer - Document Reference Information");
            tableDescriptions.Add("WTR22", @"Inventory Transfer - Resource Costs");
            tableDescriptions.Add("WTR23", @"A/P Invoice - Selected Asset Master Data");
            tableDescriptions.Add("WTR3", @"Inventory Transfer - Freight");
            tableDescriptions.Add("WTR4", @"Inventory Transfer - Tax Amount per Document");
            tableDescriptions.Add("WTR5", @"Inventory Transfer - Withholding Tax");
            tableDescriptions.Add("WTR6", @"Inventory Transfer - Installments");
            tableDescriptions.Add("WTR7", @"Inventory Transfer - Delivery Packages");
            tableDescriptions.Add("WTR8", @"Inventory Transfer - Items in Package");
            tableDescriptions.Add("WTR9", @"Inventory Transfer - Drawn Dpm");
            tableDescriptions.Add("WTX1", @"WTax Transactions - Rows");
            tableDescriptions.Add("XAP1", @"Page of XAPP");
            tableDescriptions.Add("XAP2", @"XAPP Widget");
            tableDescriptions.Add("XAP3", @"XAP Filter");
            tableDescriptions.Add("XAP4", @"Widget Item");
            tableDescriptions.Add("XRDBV", @"XLR company DB version");
            tableDescriptions.Add("XROBJ", @"XLR Company Report Objects");
            tableDescriptions.Add("XRREL", @"XLR Company Report Objects");
            tableDescriptions.Add("XRUDF", @"XLR company UDF");
            tableDescriptions.Add("XRXLS", @"XLR company XLS");
            tableDescriptions.Add("XRXML", @"XLR company XML");
            // Last entry. Every key is upper-case, which the case-insensitive lookup below relies
            // on.
            tableDescriptions.Add("ZRD1", @"POS Daily Summary - Totals");
            // Upper-casing lets "ocrd" find "OCRD" and return "Business Partner". The invariant
            // culture keeps the result the same under any current culture. A null tableName throws
            // NullReferenceException here before any lookup. Spaces are not trimmed, so " OCRD"
            // finds nothing and yields null.
            string key = tableName.ToUpperInvariant();
            // Testing first means a missing key returns null instead of the indexer throwing
            // KeyNotFoundException.
            if (tableDescriptions.ContainsKey(key))
            {
                // The stored text is returned as-is, so keys that share text return equal strings.
                return tableDescriptions[key];
            }
            else
            {
                // Unknown codes, including tables with no entry such as 'OUQR' or 'OALT', end
                // here.
                return null;
            }


        }
        #endregion


		#region Administration
        /// <summary>
        /// Administration.Header 'OADM' resolves to "Administration" in GetTableDescriptionEnglish,
        /// and Addresses 'ADM1' to "Administration Extension". Like the other nested structs, it
        /// holds no instance state, and its constants are read through the type name, as
        /// Table.Administration.Header.
        /// </summary>
        public struct Administration
        {
            #region Constants
            public const string Header = "OADM";
            public const string Addresses = "ADM1";
            #endregion
        }
        #endregion
        #region AlertsTemplate
        /// <summary>
        /// Holds the same two codes as UserAlerts further down, so either name can be used.
        /// GetTableDescriptionEnglish has no entry for 'OALT' or 'ALT1' and returns null for both.
        /// </summary>
        public struct AlertsTemplate
        {
            #region Constants
            public const string Header = "OALT";
            public const string Lines = "ALT1";
            #endregion
        }
        #endregion
        #region Banks
        /// <summary>
        /// Header 'ODSC' is described as "Bank Codes", and Accounts 'DSC1' as "House Bank
        /// Accounts".
        /// </summary>
        public struct Banks
        {
            #region Constants
            public const string Header = "ODSC";
            public const string Accounts = "DSC1";
            #endregion
        }
        #endregion
        #region Batches
        /// <summary>
        /// There is no Header constant. The three codes are separate tables described as "Batches
        /// and Serial Numbers", "Batch No. for Item" and "Batch Number Transactions".
        /// </summary>
        public struct Batches
        {
            #region Constants
            public const string BatchesAndSerialNumbers = "OSRD";
            public const string BatchNumbersForItems = "OIBT";
            public const string BatchNumberTransactions = "IBT1";
            #endregion
        }
        #endregion
        #region BillOfMaterials
        /// <summary>
        /// Header 'OITT' is what form "672" and object "66" return, described as "Product Tree".
        /// Lines 'ITT1' reads "Bill of Materials - Components".
        /// </summary>
        public struct BillOfMaterials
        {
            #region Constants
            public const string Header = "OITT";
            public const string Lines = "ITT1";
            #endregion
        }
        #endregion
        #region BlanketAgreement
        /// <summary>
        /// Header 'OOAT' and Lines 'OAT1' both have description entries, even though the line code
        /// does not reuse the header's last three letters.
        /// </summary>
        public struct BlanketAgreement
        {
            #region Constants
            public const string Header = "OOAT";
            public const string Lines = "OAT1";
            #endregion
        }
        #endregion
        #region Budget
        /// <summary>
        /// Header 'OBGT' gives "Budget" and Lines 'BGT1' gives "Budget - Rows". The BudgetScenario
        /// constant ('OBGS') is a separate table.
        /// </summary>
        public struct Budget
        {
            #region Constants
            public const string Header = "OBGT";
            public const string Lines = "BGT1";
            #endregion
        }
        #endregion
		#region BusinessPartner
        /// <summary>
        /// Children 'CRD1' to 'CRD7' each resolve to a business-partner description. ContactPersons
        /// uses 'OCPR', a table with its own header-style code. Header 'OCRD' is what form "134"
        /// and object "2" return.
        /// </summary>
        public struct BusinessPartner
        {
            #region Constants
            public const string Header = "OCRD";
            public const string Addresses = "CRD1";
            public const string PaymentMethods = "CRD2";
            public const string ControlAccount = "CRD3";
            public const string AllowedWTaxCodes = "CRD4";
            public const string PaymentDates = "CRD5";
            public const string PayerName = "CRD6";
            public const string FiscalIDs = "CRD7";
            public const string ContactPersons = "OCPR";
            #endregion
        }
        #endregion
        #region Campaign
        /// <summary>
        /// Only a Header is defined. 'OCPN' resolves to "Campaign", and its rows ('CPN1' to 'CPN3')
        /// are in the dictionary without constants.
        /// </summary>
        public struct Campaign
        {
            #region Constants
            public const string Header = "OCPN";
            #endregion
        }
        #endregion
		#region ChecksForPayments
        /// <summary>
        /// Header 'OCHO', Lines 'CHO1' and Printstatus 'CHO2' all resolve to "Checks for Payment"
        /// descriptions. The CheckRegister constant ('OCHH') is a different table.
        /// </summary>
        public struct ChecksForPayments
        {
            #region Constants
            public const string Header = "OCHO";
            public const string Lines = "CHO1";
            public const string Printstatus = "CHO2";
            #endregion
        }
        #endregion
		#region ChecksForPaymentsDraft
        /// <summary>
        /// Header 'OCHD' and Lines 'CHD1' mirror ChecksForPayments for drafts.
        /// </summary>
        public struct ChecksForPaymentsDraft
        {
            #region Constants
            public const string Header = "OCHD";
            public const string Lines = "CHD1";
            #endregion
        }
        #endregion
		#region CorrectionInvoice
        /// <summary>
        /// Like each document struct below, it names child tables by adding a number to the
        /// header's last three letters, with the same number for the same member in every struct: 1
        /// Lines, 2 FreightLines, 3 Freight, 4 TaxAmoutPerDocument, 5 Tax, 6 Installments, 7
        /// DeliveryPackages, 8 ItemsInPackage, 9 BaseDocuments, 10 RowStructure, 11
        /// DrawnDownPayments, 12 TaxExtension, 14 AssemblyRows. For example, Tax is 'CIN5'.
        /// </summary>
        public struct CorrectionInvoice
        {
            #region Constants
            public const string Header = "OCIN";
            public const string Lines = "CIN1";
            public const string FreightLines = "CIN2";
            public const string Freight = "CIN3";
            public const string TaxAmoutPerDocument = "CIN4";
            public const string Tax = "CIN5";
            public const string Installments = "CIN6";
            public const string DeliveryPackages = "CIN7";
            public const string ItemsInPackage = "CIN8";
            public const string BaseDocuments = "CIN9";
            public const string RowStructure = "CIN10";
            public const string DrawnDownPayments = "CIN11";
            public const string TaxExtension = "CIN12";
            public const string AssemblyRows = "CIN14";
            #endregion
        }
        #endregion
		#region Deposit
        /// <summary>
        /// Header 'ODPS' reads "Deposit" and Lines 'DPS1' reads "Deposit - Rows". PostdatedDeposit
        /// ('ODPT') is separate.
        /// </summary>
        public struct Deposit
        {
            #region Constants
            public const string Header = "ODPS";
            public const string Lines = "DPS1";
            #endregion
        }
        #endregion
		#region DistributionRules
        /// <summary>
        /// Header 'OOCR' and DistributionRulesLines 'OCR1' resolve to "Distribution Rule" and
        /// "Distribution Rule - Rows".
        /// </summary>
        public struct DistributionRules
        {
            #region Constants
            public const string Header = "OOCR";
            public const string DistributionRulesLines = "OCR1";
            #endregion
        }
        #endregion
        #region DucumentNumbering
        /// <summary>
        /// Series 'NNM1' resolves to "Documents Numbering - Series". Header 'ONNM' has no
        /// description entry and yields null.
        /// </summary>
        public struct DucumentNumbering
        {
            #region Constants
            public const string Header = "ONNM";
            public const string Series = "NNM1";
            #endregion
        }
        #endregion
		#region DunningTerms
        /// <summary>
        /// Header 'ODUT' reads "Dunning Terms" and Lines 'DUT1' reads "Dunning Term Array1".
        /// Table.DunningLevels ('ODUN') is a different table.
        /// </summary>
        public struct DunningTerms
        {
            #region Constants
            public const string Header = "ODUT";
            public const string Lines = "DUT1";
            #endregion
        }
        #endregion
		#region Employee
        /// <summary>
        /// Mixes per-employee child tables ('HEM1' to 'HEM6', 'HTM1') with definition tables that
        /// also appear as top-level constants. RolesDefiniton equals EmployeeRoles, TeamsDefinition
        /// equals EmployeeTeams, and Departments, TerminationReason, Branch, Position and Status
        /// equal their Employee* counterparts. Header 'OHEM' is what form "60100" and object "171"
        /// return.
        /// </summary>
        public struct Employee
        {
            #region Constants
            public const string Header = "OHEM";
            public const string Roles = "HEM6";
            public const string RolesDefiniton = "OHTY";
            public const string Teams = "HTM1";
            public const string TeamsDefinition = "OHTM";
            public const string Absence = "HEM1";
            public const string Education = "HEM2";
            public const string Reviews = "HEM3";
            public const string PreviousEmployment = "HEM4";
            public const string DataOwnerShip = "HEM5";
            public const string Departments = "OUDP";
            public const string TerminationReason = "OHTR";
            public const string Branch = "OUBR";
            public const string Position = "OHPS";
            public const string Status = "OHST";
            #endregion
        }
        #endregion
		#region GoodsIssue
        /// <summary>
        /// Header 'OIGE' is returned for forms "720" and "65213" and for object "60". The children
        /// use the 'IGE' stem with the shared numbering.
        /// </summary>
        public struct GoodsIssue
        {
            #region Constants
            public const string Header = "OIGE";
            public const string Lines = "IGE1";
            public const string FreightLines = "IGE2";
            public const string Freight = "IGE3";
            public const string TaxAmoutPerDocument = "IGE4";
            public const string Tax = "IGE5";
            public const string Installments = "IGE6";
            public const string DeliveryPackages = "IGE7";
            public const string ItemsInPackage = "IGE8";
            public const string BaseDocuments = "IGE9";
            public const string RowStructure = "IGE10";
            public const string TaxExtension = "IGE12";
            public const string AssemblyRows = "IGE14";
            #endregion
        }
        #endregion
		#region GoodsReceipt
        /// <summary>
        /// Header 'OIGN' is returned for forms "721" and "65214" and for object "59". The children
        /// use the 'IGN' stem.
        /// </summary>
        public struct GoodsReceipt
        {
            #region Constants
            public const string Header = "OIGN";
            public const string Lines = "IGN1";
            public const string FreightLines = "IGN2";
            public const string Freight = "IGN3";
            public const string TaxAmoutPerDocument = "IGN4";
            public const string Tax = "IGN5";
            public const string Installments = "IGN6";
            public const string DeliveryPackages = "IGN7";
            public const string ItemsInPackage = "IGN8";
            public const string BaseDocuments = "IGN9";
            public const string RowStructure = "IGN10";
            public const string TaxExtension = "IGN12";
            public const string AssemblyRows = "IGN14";
            #endregion
        }
        #endregion
		#region Holidays
        /// <summary>
        /// Header 'OHLD' reads "Holiday Table" and HolidayLines 'HLD1' reads "Holiday Dates".
        /// </summary>
        public struct Holidays
        {
            #region Constants
            public const string Header = "OHLD";
            public const string HolidayLines = "HLD1";
            #endregion
        }
        #endregion
		#region IncommingPayments
        /// <summary>
        /// Header 'ORCT' is returned for form "170" and object "24". The child codes skip 'RCT5',
        /// so WTaxRows is 'RCT6'.
        /// </summary>
        public struct IncommingPayments
        {
            #region Constants
            public const string Header = "ORCT";
            public const string Checks = "RCT1";
            public const string Invoices = "RCT2";
            public const string CreditVouchers = "RCT3";
            public const string Accounts = "RCT4";
            public const string WTaxRows = "RCT6";
            public const string TaxAmountPerDocument = "RCT7";
            #endregion
        }
        #endregion
		#region InventoryRevaluation
        /// <summary>
        /// Header 'OMRV' with InformationArray 'MRV1' and FifoRows 'MRV2'. Each resolves to an
        /// "Inventory Revaluation" description.
        /// </summary>
        public struct InventoryRevaluation
        {
            #region Constants
            public const string Header = "OMRV";
            public const string InformationArray = "MRV1";
            public const string FifoRows = "MRV2";
            #endregion
        }
        #endregion
		#region InventoryTransfer
        /// <summary>
        /// Header 'OWTR' is returned for form "940" and object "67". The children use the 'WTR'
        /// stem.
        /// </summary>
        public struct InventoryTransfer
        {
            #region Constants
            public const string Header = "OWTR";
            public const string Lines = "WTR1";
            public const string FreightLines = "WTR2";
            public const string Freight = "WTR3";
            public const string TaxAmoutPerDocument = "WTR4";
            public const string Tax = "WTR5";
            public const string Installments = "WTR6";
            public const string DeliveryPackages = "WTR7";
            public const string ItemsInPackage = "WTR8";
            public const string BaseDocuments = "WTR9";
            public const string RowStructure = "WTR10";
            public const string TaxExtension = "WTR12";
            public const string AssemblyRows = "WTR14";
            #endregion
        }
        #endregion
		#region InventoryTransferRequest
        /// <summary>
        /// Same layout as InventoryTransfer with the 'WTQ' stem. Neither switch method returns
        /// 'OWTQ', so callers reach it only through this constant.
        /// </summary>
        public struct InventoryTransferRequest
        {
            #region Constants
            public const string Header = "OWTQ";
            public const string Lines = "WTQ1";
            public const string FreightLines = "WTQ2";
            public const string Freight = "WTQ3";
            public const string TaxAmoutPerDocument = "WTQ4";
            public const string Tax = "WTQ5";
            public const string Installments = "WTQ6";
            public const string DeliveryPackages = "WTQ7";
            public const string ItemsInPackage = "WTQ8";
            public const string BaseDocuments = "WTQ9";
            public const string RowStructure = "WTQ10";
            public const string TaxExtension = "WTQ12";
            public const string AssemblyRows = "WTQ14";
            #endregion
        }
        #endregion
		#region Items
        /// <summary>
        /// Warehouses here is 'OITW', the per-item warehouse table, not Table.Warehouses ('OWHS').
        /// CountAlert 'ITW1' is described as "Item Count Alert". Header 'OITM' is returned for form
        /// "150" and object "4".
        /// </summary>
        public struct Items
        {
            #region Constants
            public const string Header = "OITM";
            public const string Prices = "ITM1";
            public const string Warehouses = "OITW";
            public const string CountAlert = "ITW1";
            #endregion
        }
        #endregion
		#region JournalEntry
        /// <summary>
        /// Header 'OJDT' is returned for forms "392" and "390" and for object "30". Lines 'JDT1'
        /// reads "Journal Entry - Rows".
        /// </summary>
        public struct JournalEntry
        {
            #region Constants
            public const string Header = "OJDT";
            public const string Lines = "JDT1";
            #endregion
        }
        #endregion
		#region MrpScenarios
        /// <summary>
        /// Header 'OMSN' reads "MRP Scenarios". The children 'MSN1' to 'MSN3' are described in the
        /// order declared here.
        /// </summary>
        public struct MrpScenarios
        {
            #region Constants
            public const string Header = "OMSN";
            public const string WarehousesArray = "MSN1";
            public const string RunResults = "MSN2";
            public const string PeggingInformation = "MSN3";
            #endregion
        }
        #endregion
		#region OutgoingPayments
        /// <summary>
        /// Header 'OVPM' is returned for form "426" and object "46". The child numbers match
        /// IncommingPayments, including the jump from 4 to 6.
        /// </summary>
        public struct OutgoingPayments
        {
            #region Constants
            public const string Header = "OVPM";
            public const string Checks = "VPM1";
            public const string Invoices = "VPM2";
            public const string CreditVouchers = "VPM3";
            public const string Accounts = "VPM4";
            public const string WTaxRows = "VPM6";
            public const string TaxAmountPerDocument = "VPM7";
            #endregion
        }
        #endregion
		#region PaymentRunDefaults
        /// <summary>
        /// Header 'OPYD' reads "Payment Run". PaymentTermsAllowedInPaymentRun 'PYD1' has a matching
        /// entry.
        /// </summary>
        public struct PaymentRunDefaults
        {
            #region Constants
            public const string Header = "OPYD";
            public const string PaymentTermsAllowedInPaymentRun = "PYD1";
            #endregion
        }
        #endregion
		#region PaymentTerms
        /// <summary>
        /// Header 'OCTG' reads "Payment Terms", and Installments 'CTG1' reads "Installment Layout".
        /// </summary>
        public struct PaymentTerms
        {
            #region Constants
            public const string Header = "OCTG";
            public const string Installments = "CTG1";
            #endregion
        }
		#endregion
		#region PaymentTermsCashDiscount
        /// <summary>
        /// Header 'OCDC' reads "Cash Discount", and Lines 'CDC1' reads "Cash Discount - Rows".
        /// </summary>
        public struct PaymentTermsCashDiscount
        {
            #region Constants
            public const string Header = "OCDC";
            public const string Lines = "CDC1";
            #endregion
        }
        #endregion
		#region PaymentWizard
        /// <summary>
        /// Lines1 to Lines5 add 1 to 5 to the 'PWZ' stem. Only 'PWZ2' to 'PWZ5' have description
        /// entries, so describing Lines1 returns null.
        /// </summary>
        public struct PaymentWizard
        {
            #region Constants
            public const string Header = "OPWZ";
            public const string Lines1 = "PWZ1";
            public const string Lines2 = "PWZ2";
            public const string Lines3 = "PWZ3";
            public const string Lines4 = "PWZ4";
            public const string Lines5 = "PWZ5";
            #endregion
        }
        #endregion
		#region PickAndPack
        /// <summary>
        /// PickList 'OPKL' is what form "85" and object "156" return. PickListLines 'PKL1' reads
        /// "Pick List - Rows".
        /// </summary>
        public struct PickAndPack
        {
            #region Constants
            public const string PickList = "OPKL";
            public const string PickListLines = "PKL1";
            #endregion
        }
        #endregion
		#region PostingTemplates
        /// <summary>
        /// Header 'OTRT' and Lines 'TRT1' resolve to "Posting Templates" and "Posting Templates -
        /// Rows".
        /// </summary>
        public struct PostingTemplates
        {
            #region Constants
            public const string Header = "OTRT";
            public const string Lines = "TRT1";
            #endregion
        }
        #endregion
        #region PrintPreferences
        /// <summary>
        /// Neither 'OADP' nor 'ADP1' has a description entry, so GetTableDescriptionEnglish returns
        /// null for both constants.
        /// </summary>
        public struct PrintPreferences
        {
            #region Constants
            public const string Header = "OADP";
            public const string Lines = "ADP1";
            #endregion
        }
        #endregion
        #region ProductionOrder
        /// <summary>
        /// Header 'OWOR' is returned for form "65211" and object "202". Lines 'WOR1' reads
        /// "Production Order - Rows".
        /// </summary>
        public struct ProductionOrder
        {
            #region Constants
            public const string Header = "OWOR";
            public const string Lines = "WOR1";
            #endregion
        }
        #endregion
		#region Purchasing
        /// <summary>
        /// Groups the purchasing document structs. Several share names with structs in Sales, such
        /// as Invoice, CreditMemo, Order and Quotation, so the outer name picks the side:
        /// Table.Purchasing.Invoice.Header is 'OPCH', while Table.Sales.Invoice.Header is 'OINV'.
        /// </summary>
        public struct Purchasing
        {
            #region ApCorrectionInvoice
            /// <summary>
            /// Uses the 'CPI' stem with the shared child numbering. Header 'OCPI' reads "A/P
            /// Correction Invoice". It includes DrawnDownPayments 'CPI11', which the description
            /// dictionary has no entry for.
            /// </summary>
            public struct ApCorrectionInvoice
            {
                #region Constants
                public const string Header = "OCPI";
                public const string Lines = "CPI1";
                public const string FreightLines = "CPI2";
                public const string Freight = "CPI3";
                public const string TaxAmoutPerDocument = "CPI4";
                public const string Tax = "CPI5";
                public const string Installments = "CPI6";
                public const string DeliveryPackages = "CPI7";
                public const string ItemsInPackage = "CPI8";
                public const string BaseDocuments = "CPI9";
                public const string RowStructure = "CPI10";
                public const string DrawnDownPayments = "CPI11";
                public const string TaxExtension = "CPI12";
                public const string AssemblyRows = "CPI14";
                #endregion
            }
            #endregion
			#region ApCorrectionInvoiceReversal
            /// <summary>
            /// The 'CPV' counterpart of ApCorrectionInvoice, with Header 'OCPV' described as "A/P
            /// Correction Invoice Reversal".
            /// </summary>
            public struct ApCorrectionInvoiceReversal
            {
                #region Constants
                public const string Header = "OCPV";
                public const string Lines = "CPV1";
                public const string FreightLines = "CPV2";
                public const string Freight = "CPV3";
                public const string TaxAmoutPerDocument = "CPV4";
                public const string Tax = "CPV5";
                public const string Installments = "CPV6";
                public const string DeliveryPackages = "CPV7";
                public const string ItemsInPackage = "CPV8";
                public const string BaseDocuments = "CPV9";
                public const string RowStructure = "CPV10";
                public const string DrawnDownPayments = "CPV11";
                public const string TaxExtension = "CPV12";
                public const string AssemblyRows = "CPV14";
                #endregion
            }
            #endregion
			#region CreditMemo
            /// <summary>
            /// Header 'ORPC' is returned for form "181" and object "19". The children use the 'RPC'
            /// stem.
            /// </summary>
            public struct CreditMemo
            {
                #region Constants
                public const string Header = "ORPC";
                public const string Lines = "RPC1";
                public const string FreightLines = "RPC2";
                public const string Freight = "RPC3";
                public const string TaxAmoutPerDocument = "RPC4";
                public const string Tax = "RPC5";
                public const string Installments = "RPC6";
                public const string DeliveryPackages = "RPC7";
                public const string ItemsInPackage = "RPC8";
                public const string BaseDocuments = "RPC9";
                public const string RowStructure = "RPC10";
                public const string TaxExtension = "RPC12";
                public const string AssemblyRows = "RPC14";
                #endregion
            }
            #endregion
			#region DownPaymentInvoice
            /// <summary>
            /// Header 'ODPO' is returned for forms "65309" and "65301" and for object "204". There
            /// is no TaxExtension member, though the dictionary does hold 'DPO12'.
            /// </summary>
            public struct DownPaymentInvoice
            {
                #region Constants
                public const string Header = "ODPO";
                public const string Lines = "DPO1";
                public const string FreightLines = "DPO2";
                public const string Freight = "DPO3";
                public const string TaxAmoutPerDocument = "DPO4";
                public const string Tax = "DPO5";
                public const string Installments = "DPO6";
                public const string DeliveryPackages = "DPO7";
                public const string ItemsInPackage = "DPO8";
                public const string BaseDocuments = "DPO9";
                public const string RowStructure = "DPO10";
                public const string AssemblyRows = "DPO14";
                #endregion
            }
            #endregion
			#region DownPaymentRequest
            /// <summary>
            /// Every value equals the one in DownPaymentInvoice above, so the two structs point at
            /// the same tables and code cannot tell them apart by these constants.
            /// </summary>
            public struct DownPaymentRequest
            {
                #region Constants
                public const string Header = "ODPO";
                public const string Lines = "DPO1";
                public const string FreightLines = "DPO2";
                public const string Freight = "DPO3";
                public const string TaxAmoutPerDocument = "DPO4";
                public const string Tax = "DPO5";
                public const string Installments = "DPO6";
                public const string DeliveryPackages = "DPO7";
                public const string ItemsInPackage = "DPO8";
                public const string BaseDocuments = "DPO9";
                public const string RowStructure = "DPO10";
                public const string AssemblyRows = "DPO14";
                #endregion
            }
            #endregion
			#region Drafts
            /// <summary>
            /// Header 'ODRF' reads "Drafts". Sales.Drafts holds identical values, so drafts resolve
            /// to the same tables whichever side is used.
            /// </summary>
            public struct Drafts
            {
                #region Constants
                public const string Header = "ODRF";
                public const string Lines = "DRF1";
                public const string FreightLines = "DRF2";
                public const string Freight = "DRF3";
                public const string TaxAmoutPerDocument = "DRF4";
                public const string Tax = "DRF5";
                public const string Installments = "DRF6";
                public const string DeliveryPackages = "DRF7";
                public const string ItemsInPackage = "DRF8";
                public const string BaseDocuments = "DRF9";
                public const string RowStructure = "DRF10";
                public const string TaxExtension = "DRF12";
                public const string AssemblyRows = "DRF14";
                #endregion
            }
            #endregion
			#region ExciseInvoice
            /// <summary>
            /// Header 'OIEI' reads "Incoming Excise Invoice". The sales side, Sales.ExciseInvoice,
            /// uses 'OOEI' and the 'OEI' stem.
            /// </summary>
            public struct ExciseInvoice
            {
                #region Constants
                public const string Header = "OIEI";
                public const string Lines = "IEI1";
                public const string FreightLines = "IEI2";
                public const string Freight = "IEI3";
                public const string TaxAmoutPerDocument = "IEI4";
                public const string Tax = "IEI5";
                public const string Installments = "IEI6";
                public const string DeliveryPackages = "IEI7";
                public const string ItemsInPackage = "IEI8";
                public const string BaseDocuments = "IEI9";
                public const string RowStructure = "IEI10";
                public const string DrawnDownPayments = "IEI11";
                public const string TaxExtension = "IEI12";
                public const string AssemblyRows = "IEI14";
                #endregion
            }
            #endregion
			#region GoodsReceiptPo
            /// <summary>
            /// Header 'OPDN' is returned for form "143" and object "20". The children use the 'PDN'
            /// stem.
            /// </summary>
            public struct GoodsReceiptPo
            {
                #region Constants
                public const string Header = "OPDN";
                public const string Lines = "PDN1";
                public const string FreightLines = "PDN2";
                public const string Freight = "PDN3";
                public const string TaxAmoutPerDocument = "PDN4";
                public const string Tax = "PDN5";
                public const string Installments = "PDN6";
                public const string DeliveryPackages = "PDN7";
                public const string ItemsInPackage = "PDN8";
                public const string BaseDocuments = "PDN9";
                public const string RowStructure = "PDN10";
                public const string TaxExtension = "PDN12";
                public const string AssemblyRows = "PDN14";
                #endregion
            }
            #endregion
			#region GoodsReturn
            /// <summary>
            /// Header 'ORPD' is returned for form "182" and object "21". The children use the 'RPD'
            /// stem.
            /// </summary>
            public struct GoodsReturn
            {
                #region Constants
                public const string Header = "ORPD";
                public const string Lines = "RPD1";
                public const string FreightLines = "RPD2";
                public const string Freight = "RPD3";
                public const string TaxAmoutPerDocument = "RPD4";
                public const string Tax = "RPD5";
                public const string Installments = "RPD6";
                public const string DeliveryPackages = "RPD7";
                public const string ItemsInPackage = "RPD8";
                public const string BaseDocuments = "RPD9";
                public const string RowStructure = "RPD10";
                public const string TaxExtension = "RPD12";
                public const string AssemblyRows = "RPD14";
                #endregion
            }
            #endregion
			#region Invoice
            /// <summary>
            /// Header 'OPCH' is returned for forms "141" and "60092" and for object "18".
            /// ReserveInvoice below repeats every value.
            /// </summary>
            public struct Invoice
            {
                #region Constants
                public const string Header = "OPCH";
                public const string Lines = "PCH1";
                public const string FreightLines = "PCH2";
                public const string Freight = "PCH3";
                public const string TaxAmoutPerDocument = "PCH4";
                public const string Tax = "PCH5";
                public const string Installments = "PCH6";
                public const string DeliveryPackages = "PCH7";
                public const string ItemsInPackage = "PCH8";
                public const string BaseDocuments = "PCH9";
                public const string RowStructure = "PCH10";
                public const string TaxExtension = "PCH12";
                public const string AssemblyRows = "PCH14";
                #endregion
            }
            #endregion
			#region LandedCost
            /// <summary>
            /// Header 'OIPF' reads "Landed Costs", with Lines 'IPF1' and Costs 'IPF2'. This is not
            /// Table.LandedCosts, whose 'OALC' is described as "Loading Expenses".
            /// </summary>
            public struct LandedCost
            {
                #region Constants
                public const string Header = "OIPF";
                public const string Lines = "IPF1";
                public const string Costs = "IPF2";
                #endregion
            }
            #endregion
			#region Order
            /// <summary>
            /// Header 'OPOR' is returned for form "142" and object "22". The children use the 'POR'
            /// stem.
            /// </summary>
            public struct Order
            {
                #region Constants
                public const string Header = "OPOR";
                public const string Lines = "POR1";
                public const string FreightLines = "POR2";
                public const string Freight = "POR3";
                public const string TaxAmoutPerDocument = "POR4";
                public const string Tax = "POR5";
                public const string Installments = "POR6";
                public const string DeliveryPackages = "POR7";
                public const string ItemsInPackage = "POR8";
                public const string BaseDocuments = "POR9";
                public const string RowStructure = "POR10";
                public const string TaxExtension = "POR12";
                public const string AssemblyRows = "POR14";
                #endregion
            }
            #endregion
			#region Quotation
            /// <summary>
            /// Header 'OPQT' is returned for form "540000988" and object "540000006". The children
            /// use the 'PQT' stem.
            /// </summary>
            public struct Quotation
            {
                #region Constants
                public const string Header = "OPQT";
                public const string Lines = "PQT1";
                public const string FreightLines = "PQT2";
                public const string Freight = "PQT3";
                public const string TaxAmoutPerDocument = "PQT4";
                public const string Tax = "PQT5";
                public const string Installments = "PQT6";
                public const string DeliveryPackages = "PQT7";
                public const string ItemsInPackage = "PQT8";
                public const string BaseDocuments = "PQT9";
                public const string RowStructure = "PQT10";
                public const string TaxExtension = "PQT12";
                public const string AssemblyRows = "PQT14";
                #endregion
            }
            #endregion
			#region Request
            /// <summary>
            /// Header 'OPRQ' reads "Purchase Request". Neither switch method returns it, so this
            /// struct is the only route to those codes.
            /// </summary>
            public struct Request
            {
                #region Constants
                public const string Header = "OPRQ";
                public const string Lines = "PRQ1";
                public const string FreightLines = "PRQ2";
                public const string Freight = "PRQ3";
                public const string TaxAmoutPerDocument = "PRQ4";
                public const string Tax = "PRQ5";
                public const string Installments = "PRQ6";
                public const string DeliveryPackages = "PRQ7";
                public const string ItemsInPackage = "PRQ8";
                public const string BaseDocuments = "PRQ9";
                public const string RowStructure = "PRQ10";
                public const string TaxExtension = "PRQ12";
                public const string AssemblyRows = "PRQ14";
                #endregion
            }
            #endregion
			#region ReserveInvoice
            /// <summary>
            /// Holds the same codes as Purchasing.Invoice, so a reserve invoice resolves to the
            /// 'OPCH' tables. Each value is written out again and is not linked to Invoice, so both
            /// structs must be edited together.
            /// </summary>
            public struct ReserveInvoice
            {
                #region Constants
                public const string Header = "OPCH";
                public const string Lines = "PCH1";
                public const string FreightLines = "PCH2";
                public const string Freight = "PCH3";
                public const string TaxAmoutPerDocument = "PCH4";
                public const string Tax = "PCH5";
                public const string Installments = "PCH6";
                public const string DeliveryPackages = "PCH7";
                public const string ItemsInPackage = "PCH8";
                public const string BaseDocuments = "PCH9";
                public const string RowStructure = "PCH10";
                public const string TaxExtension = "PCH12";
                public const string AssemblyRows = "PCH14";
                #endregion
            }
            #endregion
        }
        #endregion
		#region RecurringPostings
        public struct RecurringPostings
        {
            #region Constants
            public const string Header = "ORCR";
            public const string Lines = "RCR1";
            #endregion
        }
        #endregion
		#region Resources
        public struct Resources
        {
            #region Constants
            public const string Header = "ORSC";
            public const string Warehouses = "RSC1";
            public const string Prices = "RSC2";
            public const string FixedAssets = "RSC3";
            public const string Employees = "RSC4";
            public const string PreferredSuppliers = "RSC5";
            public const string DailyCapacities = "RSC6";
            #endregion
        }
        #endregion
		#region Sales
        /// <summary>
        /// Groups the sales document structs and the dunning and document-generation wizards. Names
        /// repeated from Purchasing are told apart by this outer struct.
        /// </summary>
        public struct Sales
        {
            #region ArCorrectionInvoice
            /// <summary>
            /// Header 'OCSI' with the 'CSI' stem. GetTableDescriptionEnglish gives the same "A/R
            /// Correction Invoice" text for 'OCSI' as for CorrectionInvoice.Header 'OCIN'.
            /// </summary>
            public struct ArCorrectionInvoice
            {
                #region Constants
                public const string Header = "OCSI";
                public const string Lines = "CSI1";
                public const string FreightLines = "CSI2";
                public const string Freight = "CSI3";
                public const string TaxAmoutPerDocument = "CSI4";
                public const string Tax = "CSI5";
                public const string Installments = "CSI6";
                public const string DeliveryPackages = "CSI7";
                public const string ItemsInPackage = "CSI8";
                public const string BaseDocuments = "CSI9";
                public const string RowStructure = "CSI10";
                public const string DrawnDownPayments = "CSI11";
                public const string TaxExtension = "CSI12";
                public const string AssemblyRows = "CSI14";
                #endregion
            }
            #endregion
			#region ArCorrectionInvoiceReversal
            /// <summary>
            /// Header 'OCSV' reads "A/R Correction Invoice Reversal". The children use the 'CSV'
            /// stem with the shared numbering.
            /// </summary>
            public struct ArCorrectionInvoiceReversal
            {
                #region Constants
                public const string Header = "OCSV";
                public const string Lines = "CSV1";
                public const string FreightLines = "CSV2";
                public const string Freight = "CSV3";
                public const string TaxAmoutPerDocument = "CSV4";
                public const string Tax = "CSV5";
                public const string Installments = "CSV6";
                public const string DeliveryPackages = "CSV7";
                public const string ItemsInPackage = "CSV8";
                public const string BaseDocuments = "CSV9";
                public const string RowStructure = "CSV10";
                public const string DrawnDownPayments = "CSV11";
                public const string TaxExtension = "CSV12";
                public const string AssemblyRows = "CSV14";
                #endregion
            }
            #endregion
			#region CreditMemo
            /// <summary>
            /// Header 'ORIN' is returned for form "179" and object "14". The children use the 'RIN'
            /// stem.
            /// </summary>
            public struct CreditMemo
            {
                #region Constants
                public const string Header = "ORIN";
                public const string Lines = "RIN1";
                public const string FreightLines = "RIN2";
                public const string Freight = "RIN3";
                public const string TaxAmoutPerDocument = "RIN4";
                public const string Tax = "RIN5";
                public const string Installments = "RIN6";
                public const string DeliveryPackages = "RIN7";
                public const string ItemsInPackage = "RIN8";
                public const string BaseDocuments = "RIN9";
                public const string RowStructure = "RIN10";
                public const string TaxExtension = "RIN12";
                public const string AssemblyRows = "RIN14";
                #endregion
            }
            #endregion
			#region Delivery
            /// <summary>
            /// Header 'ODLN' is returned for form "140" and object "15". Worked trace: Lines 'DLN1'
            /// resolves to "Delivery - Rows".
            /// </summary>
            public struct Delivery
            {
                #region Constants
                public const string Header = "ODLN";
                public const string Lines = "DLN1";
                public const string FreightLines = "DLN2";
                public const string Freight = "DLN3";
                public const string TaxAmoutPerDocument = "DLN4";
                public const string Tax = "DLN5";
                public const string Installments = "DLN6";
                public const string DeliveryPackages = "DLN7";
                public const string ItemsInPackage = "DLN8";
                public const string BaseDocuments = "DLN9";
                public const string RowStructure = "DLN10";
                public const string TaxExtension = "DLN12";
                public const string AssemblyRows = "DLN14";
                #endregion
            }
            #endregion
			#region DocumentGenerationWizard
            /// <summary>
            /// Header 'ODGP' reads "Document Generation Parameter Sets". CustomerList,
            /// ExpandedSelectionCriteria and ExpandedConsolidationOptions are 'DGP1' to 'DGP3'.
            /// </summary>
            public struct DocumentGenerationWizard
            {
                #region Constants
                public const string Header = "ODGP";
                public const string CustomerList = "DGP1";
                public const string ExpandedSelectionCriteria = "DGP2";
                public const string ExpandedConsolidationOptions = "DGP3";
                #endregion
            }
            #endregion
			#region DownPaymentInvoice
            /// <summary>
            /// Header 'ODPI' is returned for forms "65308" and "65300" and for object "203". There
            /// is no DrawnDownPayments member.
            /// </summary>
            public struct DownPaymentInvoice
            {
                #region Constants
                public const string Header = "ODPI";
                public const string Lines = "DPI1";
                public const string FreightLines = "DPI2";
                public const string Freight = "DPI3";
                public const string TaxAmoutPerDocument = "DPI4";
                public const string Tax = "DPI5";
                public const string Installments = "DPI6";
                public const string DeliveryPackages = "DPI7";
                public const string ItemsInPackage = "DPI8";
                public const string BaseDocuments = "DPI9";
                public const string RowStructure = "DPI10";
                public const string TaxExtension = "DPI12";
                public const string AssemblyRows = "DPI14";
                #endregion
            }
            #endregion
			#region DownPaymentRequest
            /// <summary>
            /// Same values as DownPaymentInvoice above, minus TaxExtension, so both structs resolve
            /// to the 'ODPI' tables.
            /// </summary>
            public struct DownPaymentRequest
            {
                #region Constants
                public const string Header = "ODPI";
                public const string Lines = "DPI1";
                public const string FreightLines = "DPI2";
                public const string Freight = "DPI3";
                public const string TaxAmoutPerDocument = "DPI4";
                public const string Tax = "DPI5";
                public const string Installments = "DPI6";
                public const string DeliveryPackages = "DPI7";
                public const string ItemsInPackage = "DPI8";
                public const string BaseDocuments = "DPI9";
                public const string RowStructure = "DPI10";
                public const string AssemblyRows = "DPI14";
                #endregion
            }
            #endregion
			#region Drafts
            /// <summary>
            /// Identical to Purchasing.Drafts, 'ODRF' and the 'DRF' stem.
            /// </summary>
            public struct Drafts
            {
                #region Constants
                public const string Header = "ODRF";
                public const string Lines = "DRF1";
                public const string FreightLines = "DRF2";
                public const string Freight = "DRF3";
                public const string TaxAmoutPerDocument = "DRF4";
                public const string Tax = "DRF5";
                public const string Installments = "DRF6";
                public const string DeliveryPackages = "DRF7";
                public const string ItemsInPackage = "DRF8";
                public const string BaseDocuments = "DRF9";
                public const string RowStructure = "DRF10";
                public const string TaxExtension = "DRF12";
                public const string AssemblyRows = "DRF14";
                #endregion
            }
            #endregion
			#region DunningWizard
            /// <summary>
            /// Header 'ODWZ' reads "Dunning Wizard". BpFilter 'DWZ1' and InvoiceFilter 'DWZ2' have
            /// matching entries.
            /// </summary>
            public struct DunningWizard
            {
                #region Constants
                public const string Header = "ODWZ";
                public const string BpFilter = "DWZ1";
                public const string InvoiceFilter = "DWZ2";
                #endregion
            }
            #endregion
			#region ExciseInvoice
            /// <summary>
            /// Header 'OOEI' reads "Outgoing Excise Invoice". Its children use the 'OEI' stem, not
            /// 'OOE'.
            /// </summary>
            public struct ExciseInvoice
            {
                #region Constants
                public const string Header = "OOEI";
                public const string Lines = "OEI1";
                public const string FreightLines = "OEI2";
                public const string Freight = "OEI3";
                public const string TaxAmoutPerDocument = "OEI4";
                public const string Tax = "OEI5";
                public const string Installments = "OEI6";
                public const string DeliveryPackages = "OEI7";
                public const string ItemsInPackage = "OEI8";
                public const string BaseDocuments = "OEI9";
                public const string RowStructure = "OEI10";
                public const string DrawnDownPayments = "OEI11";
                public const string TaxExtension = "OEI12";
                public const string AssemblyRows = "OEI14";
                #endregion
            }
            #endregion
			#region Invoice
            /// <summary>
            /// Header 'OINV' is returned for forms "133", "60090" and "60091" and for object "13".
            /// ReverseInvoice below reads its values from this struct.
            /// </summary>
            public struct Invoice
            {
                #region Constants
                public const string Header = "OINV";
                public const string Lines = "INV1";
                public const string FreightLines = "INV2";
                public const string Freight = "INV3";
                public const string TaxAmoutPerDocument = "INV4";
                public const string Tax = "INV5";
                public const string Installments = "INV6";
                public const string DeliveryPackages = "INV7";
                public const string ItemsInPackage = "INV8";
                public const string BaseDocuments = "INV9";
                public const string RowStructure = "INV10";
                public const string DrawnDownPayments = "INV11";
                public const string TaxExtension = "INV12";
                public const string AssemblyRows = "INV14";
                #endregion
            }
            #endregion
			#region Order
            /// <summary>
            /// Header 'ORDR' is returned for form "139" and object "17". The children use the 'RDR'
            /// stem.
            /// </summary>
            public struct Order
            {
                #region Constants
                public const string Header = "ORDR";
                public const string Lines = "RDR1";
                public const string FreightLines = "RDR2";
                public const string Freight = "RDR3";
                public const string TaxAmoutPerDocument = "RDR4";
                public const string Tax = "RDR5";
                public const string Installments = "RDR6";
                public const string DeliveryPackages = "RDR7";
                public const string ItemsInPackage = "RDR8";
                public const string BaseDocuments = "RDR9";
                public const string RowStructure = "RDR10";
                public const string TaxExtension = "RDR12";
                public const string AssemblyRows = "RDR14";
                #endregion
            }
            #endregion
			#region Quotation
            /// <summary>
            /// Header 'OQUT' is returned for form "149" and object "23". The children use the 'QUT'
            /// stem.
            /// </summary>
            public struct Quotation
            {
                #region Constants
                public const string Header = "OQUT";
                public const string Lines = "QUT1";
                public const string FreightLines = "QUT2";
                public const string Freight = "QUT3";
                public const string TaxAmoutPerDocument = "QUT4";
                public const string Tax = "QUT5";
                public const string Installments = "QUT6";
                public const string DeliveryPackages = "QUT7";
                public const string ItemsInPackage = "QUT8";
                public const string BaseDocuments = "QUT9";
                public const string RowStructure = "QUT10";
                public const string TaxExtension = "QUT12";
                public const string AssemblyRows = "QUT14";
                #endregion
            }
            #endregion
			#region ReserveInvoice
            /// <summary>
            /// Repeats the Sales.Invoice values literally, so an A/R reserve invoice resolves to
            /// the 'OINV' tables. The two structs do not stay in step on their own.
            /// </summary>
            public struct ReserveInvoice
            {
                #region Constants
                public const string Header = "OINV";
                public const string Lines = "INV1";
                public const string FreightLines = "INV2";
                public const string Freight = "INV3";
                public const string TaxAmoutPerDocument = "INV4";
                public const string Tax = "INV5";
                public const string Installments = "INV6";
                public const string DeliveryPackages = "INV7";
                public const string ItemsInPackage = "INV8";
                public const string BaseDocuments = "INV9";
                public const string RowStructure = "INV10";
                public const string DrawnDownPayments = "INV11";
                public const string TaxExtension = "INV12";
                public const string AssemblyRows = "INV14";
                #endregion
            }
            #endregion
			#region Return
            /// <summary>
            /// Header 'ORDN' is returned for form "180" and object "16". The children use the 'RDN'
            /// stem.
            /// </summary>
            public struct Return
            {
                #region Constants
                public const string Header = "ORDN";
                public const string Lines = "RDN1";
                public const string FreightLines = "RDN2";
                public const string Freight = "RDN3";
                public const string TaxAmoutPerDocument = "RDN4";
                public const string Tax = "RDN5";
                public const string Installments = "RDN6";
                public const string DeliveryPackages = "RDN7";
                public const string ItemsInPackage = "RDN8";
                public const string BaseDocuments = "RDN9";
                public const string RowStructure = "RDN10";
                public const string TaxExtension = "RDN12";
                public const string AssemblyRows = "RDN14";
                #endregion
            }
            #endregion
            #region ReverseInvoice
            /// <summary>
            /// The Obsolete attribute flags any use of this struct and points callers to
            /// ReserveInvoice. The struct remains usable, with the same values.
            /// </summary>
            [System.Obsolete("20131223: Use ReserveInvoice instead (wrong spelling)")]
            public struct ReverseInvoice
            {
                #region Constants
                /// <summary>
                /// The simple name Invoice resolves to the sibling Sales.Invoice, because lookup
                /// searches the enclosing Sales struct before Table. These constants therefore
                /// track 'OINV', not Purchasing.Invoice's 'OPCH'. Referring to a const from a const
                /// initializer is fine, since both are compile-time values.
                /// </summary>
                public const string Header = Invoice.Header;
                public const string Lines = Invoice.Lines;
                public const string FreightLines = Invoice.FreightLines;
                public const string Freight = Invoice.Freight;
                public const string TaxAmoutPerDocument = Invoice.TaxAmoutPerDocument;
                public const string Tax = Invoice.Tax;
                public const string Installments = Invoice.Installments;
                public const string DeliveryPackages = Invoice.DeliveryPackages;
                public const string ItemsInPackage = Invoice.ItemsInPackage;
                public const string BaseDocuments = Invoice.BaseDocuments;
                public const string RowStructure = Invoice.RowStructure;
                /// <summary>
                /// Also copied from Sales.Invoice, which, unlike some sales documents, defines
                /// DrawnDownPayments ('INV11').
                /// </summary>
                public const string DrawnDownPayments = Invoice.DrawnDownPayments;
                public const string TaxExtension = Invoice.TaxExtension;
                public const string AssemblyRows = Invoice.AssemblyRows;
                #endregion
            }
            #endregion
        }
        #endregion
		#region SalesForcast
        /// <summary>
        /// Header 'OFCT' reads "Sales Forecast", and Lines 'FCT1' reads "Sales Forecast - Rows".
        /// </summary>
        public struct SalesForcast
        {
            #region Constants
            public const string Header = "OFCT";
            public const string Lines = "FCT1";
            #endregion
        }
        #endregion
		#region SalesOpportunity
        /// <summary>
        /// Header 'OOPR' is returned for form "320" and object "97". Stages to Reasons are 'OPR1'
        /// to 'OPR5'. These are per-opportunity child tables, unlike the top-level
        /// SalesOpportunity* definition constants.
        /// </summary>
        public struct SalesOpportunity
        {
            #region Constants
            public const string Header = "OOPR";
            public const string Stages = "OPR1";
            public const string Partners = "OPR2";
            public const string Competitors = "OPR3";
            public const string Interests = "OPR4";
            public const string Reasons = "OPR5";
            #endregion
        }
        #endregion
		#region SerialNumbersManagement
        /// <summary>
        /// No Header constant. SerialNumbers 'OSRL' and SerialNumbersForItems 'OSRI' are separate
        /// tables, described as "Serial Numbers" and "Serial Numbers for Items".
        /// </summary>
        public struct SerialNumbersManagement
        {
            #region Constants
            public const string SerialNumbers = "OSRL";
            public const string SerialNumbersForItems = "OSRI";
            #endregion
        }
        #endregion
		#region ServiceCall
        /// <summary>
        /// Header 'OSCL' is returned for form "60110" and object "191". The 'SCL1' to 'SCL5'
        /// children follow the order declared here. Solutions and equipment cards have their own
        /// top-level constants.
        /// </summary>
        public struct ServiceCall
        {
            #region Constants
            public const string Header = "OSCL";
            public const string Lines = "SCL1";
            public const string InventoryExpenses = "SCL2";
            public const string TravelLaborExpenses = "SCL3";
            public const string ExpenseDocuments = "SCL4";
            public const string Activities = "SCL5";
            #endregion
        }
        #endregion
		#region ServiceContracts
        /// <summary>
        /// Header 'OCTR' is returned for form "60126" and object "190". ItemLines 'CTR1' reads
        /// "Service Contract - Items".
        /// </summary>
        public struct ServiceContracts
        {
            #region Constants
            public const string Header = "OCTR";
            public const string ItemLines = "CTR1";
            #endregion
        }
        #endregion
		#region SpecialPrices
        /// <summary>
        /// Header 'OSPP' with DateArea 'SPP1' and QuantityAre 'SPP2'. The last two are described as
        /// the data and quantity areas of special prices.
        /// </summary>
        public struct SpecialPrices
        {
            #region Constants
            public const string Header = "OSPP";
            public const string DateArea = "SPP1";
            public const string QuantityAre = "SPP2";
            #endregion
        }
        #endregion
		#region TaxGroups
        /// <summary>
        /// Header 'OVTG' and Definitions 'VTG1' both resolve to "Tax Definition", so their
        /// descriptions alone cannot tell them apart.
        /// </summary>
        public struct TaxGroups
        {
            #region Constants
            public const string Header = "OVTG";
            public const string Definitions = "VTG1";
            #endregion
        }
        #endregion
		#region TaxGroupsUs
        /// <summary>
        /// Here Definitions is 'OSTA', "Sales Tax Authorities", a header-style table, and not a
        /// numbered child of Header 'OSTC', "Sales Tax Codes".
        /// </summary>
        public struct TaxGroupsUs
        {
            #region Constants
            public const string Header = "OSTC";
            public const string Definitions = "OSTA";
            #endregion
        }
        #endregion
		#region UserAlerts
        /// <summary>
        /// Same codes as AlertsTemplate above. Neither code has a description entry, so describing
        /// these returns null.
        /// </summary>
        public struct UserAlerts
        {
            #region Constants
            public const string Header = "OALT";
            public const string Lines = "ALT1";
            #endregion
        }
        #endregion
		#region UserDefinedFields
        /// <summary>
        /// Header 'CUFD' and ValidValues 'UFD1' have no entries in GetTableDescriptionEnglish and
        /// describe as null.
        /// </summary>
        public struct UserDefinedFields
        {
            #region Constants
            public const string Header = "CUFD";
            public const string ValidValues = "UFD1";
            #endregion
        }
        #endregion
    }
}
