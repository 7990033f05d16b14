namespace B1Print
{
    /// <summary>
    /// This represents the complete permission tree structure for B1Print
    /// </summary>
    public struct PermissionTreeStructure
    {
        /// <summary>
        /// The B1Print top structure
        /// </summary>
        public struct B1Print
        {
            /// <summary>
            /// Main uid for the B1Print top structure
            /// </summary>
            public const string Uid = "BOY_B1PRINT";

            /// <summary>
            /// All sub levels of the B1Print top structure
            /// </summary>
            public struct Sub
            {
                /// <summary>
                /// CrystalReportDefinition uid
                /// </summary>
                public const string CrystalReportDefinition = "BOY_B1PRINT_CRD";

                /// <summary>
                /// ReportAction uid
                /// </summary>
                public const string ReportAction = "BOY_B1PRINT_RA";

                /// <summary>
                /// ReportConfiguration uid
                /// </summary>
                public const string ReportConfiguration = "BOY_B1PRINT_RC";

                /// <summary>
                /// ReportSelection uid
                /// </summary>
                public const string ReportSelection = "BOY_B1PRINT_RS";

                /// <summary>
                /// ReportSelectionOrder uid
                /// </summary>
                public const string ReportSelectionOrder = "BOY_B1PRINT_RSO";

                /// <summary>
                /// AccountBalance uid
                /// </summary>
                public const string AccountBalance = "BOY_B1PRINT_AB";

                /// <summary>
                /// DeliveryLog uid
                /// </summary>
                public const string DeliveryLog = "BOY_B1PRINT_DL";

                /// <summary>
                /// MassDeliveryConfiguration uid
                /// </summary>
                public const string MassDeliveryConfiguration = "BOY_B1PRINT_MDC";

                /// <summary>
                /// MassDeliver uid
                /// </summary>
                public const string MassDeliver = "BOY_B1PRINT_MD";

                /// <summary>
                /// Scheduler uid
                /// </summary>
                public const string Scheduler = "BOY_B1PRINT_SC";
            }
        }
    }
}
