namespace B1Print
{
    /// <summary>
    /// Contains UDOs used
    /// </summary>
    public struct Udo
    {
        /// <summary>
        /// Report configuration
        /// </summary>
        public const string ReportConfiguration = "BOY_85_REPORTCONFIG";

        /// <summary>
        /// Crystal report definition
        /// </summary>
        public const string CrystalReportDefinition = "BOY_85_REPORTDEF";

        /// <summary>
        /// Report action
        /// </summary>
        public const string ReportAction = "BOY_85_REPORTACTION";

        /// <summary>
        /// Mass Delivery configuration
        /// </summary>
        public const string MassDelivery = "BOY_85_CUSTOMPRINT";

        /// <summary>
        /// Mass Delivery configuration - schedules
        /// </summary>
        public const string Schedule = "BOY_85_SCHEDULE";
    }
}
