namespace B1Print
{
    /// <summary>
    /// Menu unique ids registered by the add-on; the report prefixes are followed by a suffix to
    /// form per report ids, so changing a value changes the ids used on screen.
    /// </summary>
    public struct MenuItems
    {
        /// <summary>
        ///     The B1Print header item
        /// </summary>
        public const string B1PrintHeader = "BOY_85_RC_HEADER";

        /// <summary>
        ///     The Wizard menu item
        /// </summary>
        public const string Wizard = "BOY_85_Wizard";

        /// <summary>
        ///     The configuration menu item
        /// </summary>
        public const string Configuration = "BOY_85_CONFIG";

        /// <summary>
        ///     The refresh cache menu item
        /// </summary>
        public const string RefreshCache = "BOY_85_REFRESH";

        /// <summary>
        ///     The crystal report definition menu item
        /// </summary>
        public const string CrystalReportDefinition = "BOY_85_REPORT_DEF";

        /// <summary>
        ///     The reportaction menu item
        /// </summary>
        public const string ReportAction = "BOY_85_REPORT_ACTION";

        /// <summary>
        ///     The reportconfiguration menu item
        /// </summary>
        public const string ReportConfiguration = "BOY_85_REPORT_CONFIG";

        /// <summary>
        ///     The set database information menu item
        /// </summary>
        public const string SetDatabaseInformation = "BOY_85_SET_DB_INFO";

        /// <summary>
        ///     Bp selection
        /// </summary>
        public const string BpSelection = "BOY_85_BP";

        /// <summary>
        ///     BP selection right click
        /// </summary>
        public const string BpSelectionRightClick = "BOY_85_RC_BP";

        /// <summary>
        ///     BP account balance right click
        /// </summary>
        public const string BpAccountBalanceRightClick = "BOY_85_ABR";

        /// <summary>
        ///     BP delivery log right click
        /// </summary>
        public const string DeliveryLogRightClick = "BOY_85_RC_DEL_LOG";

        /// <summary>
        ///     Account balance
        /// </summary>
        public const string AccountBalance = "BOY_85_ACCTBAL";

        /// <summary>
        ///     Report prefix
        /// </summary>
        public const string ReportPrefix = "BOY_85_REP_";

        /// <summary>
        ///     Report prefix print
        /// </summary>
        public const string ReportPrefixPrint = "BOY_85_REPPRINT_";

        /// <summary>
        ///     Report prefix preview
        /// </summary>
        public const string ReportPrefixPreview = "BOY_85_REPPREVIEW_";

        /// <summary>
        ///     Report prefix email
        /// </summary>
        public const string ReportPrefixEmail = "BOY_85_REPEMAIL_";

        /// <summary>
        ///     Report prefix pdf
        /// </summary>
        public const string ReportPrefixPdf = "BOY_85_REPPDF_";

        /// <summary>
        ///     Report prefix word
        /// </summary>
        public const string ReportPrefixWord = "BOY_85_REPWORD_";

        /// <summary>
        ///     Report refix excel
        /// </summary>
        public const string ReportPrefixExcel = "BOY_85_REPEXCEL_";

        /// <summary>
        ///     Report prefix sms
        /// </summary>
        public const string ReportPrefixSms = "BOY_85_REPSMS_";

        /// <summary>
        ///     Report prefix fax
        /// </summary>
        public const string ReportPrefixFax = "BOY_85_REPFAX_";

        /// <summary>
        ///     Report prefix edit
        /// </summary>
        public const string ReportPrefixEdit = "BOY_85_REPEDIT_";

        /// <summary>
        ///     B1Print Config Header
        /// </summary>
        public const string B1PrintConfigHeader = "BOY_85_RC_CHEADER";

        /// <summary>
        /// No reports found
        /// </summary>
        public const string NoReportsFound = "BOY_85_NO_REPORT";

        /// <summary>
        ///     Mass delivery of sales opportunities
        /// </summary>
        public const string MassDeliverySalesOpportunities = "BOY_85_NO_CDP";

        /// <summary>
        ///     Mass delivery of sales
        /// </summary>
        public const string MassDeliverySales = "BOY_85_NO_CDP1";

        /// <summary>
        ///     Mass delivery of purchasing
        /// </summary>
        public const string MassDeliveryPurchasing = "BOY_85_NO_CDP2";

        /// <summary>
        ///     Mass delivery of banking
        /// </summary>
        public const string MassDeliveryBanking = "BOY_85_NO_CDP3";

        /// <summary>
        ///     Mass delivery of service
        /// </summary>
        public const string MassDeliveryService = "BOY_85_NO_CDP4";

        /// <summary>
        ///     Custom document printing settings
        /// </summary>
        public const string CustomDocumentPrintingConfiguration = "BOY_85_NO_CDPCONFIG";

        /// <summary>
        ///     Delivery Log entries menu item
        /// </summary>
        public const string DeliveryLog = "BOY_85_DEL_LOG";

        /// <summary>
        ///     Error Log entries menu item
        /// </summary>
        public const string ErrorLog = "BOY_85_ERR_LOG";

        /// <summary>
        ///     Mass delivery of report action items
        /// </summary>
        public const string MassDeliveryRightClick = "BOY_85_MASS_DEL_R";

        /// <summary>
        ///     Schedules UI core menu item
        /// </summary>
        public const string Schedules = "BOY_85_SCHEDULES";

        /// <summary>
        ///     Schedules UI right click menu item
        /// </summary>
        public const string SchedulesRightClick = "BOY_85_SCHEDULES_R";

        /// <summary>
        ///     Map formtype and menu action to dynamic syntax
        /// </summary>
        public const string MapFormForDynamicSyntax = "BOY_85_DYN_SYN_MAP";

        /// <summary>
        ///     Clear personal exchange credentials
        /// </summary>
        public const string ClearPersonalExchangeCredentials = "BOY_85_CL_PEXC_CRE";
    }
}
