namespace B1Budget
{
    /// <summary>
    /// Struktur med menupunkternes Uids
    /// </summary>
    public struct MenuItems
    {
        /// <summary>
        /// Hoved Menu for B1Budget
        /// </summary>
        public const string BudgetMain = "BOY_90_MAIN";

        /// <summary>
        /// Budgetlinjer
        /// </summary>        
        public const string BudgetEntry = "BOY_90_BUDGET";

        /// <summary>
        /// Definér budgetter
        /// </summary>
        public const string BudgetSetup = "BOY_90_BUDGET_SETUP";

        /// <summary>
        /// Budget / Actual
        /// </summary>
        public const string BudgetReport = "BOY_90_BUDGET_REPORT";

        /// <summary>
        /// Fordelingsnøgle
        /// </summary>
        public const string BudgetDistribution = "BOY_90_BUDGET_DIS";

        /// <summary>
        /// Konfiguration
        /// </summary>
        public const string B1BudgetConfigHeader = "BOY_90_BUDGET_CONF";

        /// <summary>
        /// Databaseinformation
        /// </summary>
        public const string SetDatabaseInformation = "BOY_90_SET_DB";
    }

    /// <summary>
    /// Struktur over Uids den menuen over De forskellige bruger-rettigheder
    /// </summary>
    public struct PermissionTreeStructure
    {        
        /// <summary>
        /// Bruger rettigheder til B1Budget
        /// </summary>
        public struct B1Budget
        {
            /// <summary>
            /// Uid i brugeradministrationen
            /// </summary>
            public const string Uid = "BOY_B1BUDGET";

            /// <summary>
            /// Undergrupper til B1Budget
            /// </summary>
            public struct Sub
            {
                /// <summary>
                /// Rettigheder til at definere budgetter
                /// </summary>
                public const string BudgetSetup = "BOY_B1B_SETUP";

                /// <summary>
                /// Rettigheder til at definere budgetfordelingsmetoder
                /// </summary>
                public const string BudgetDistribution = "BOY_B1B_DIST";

                /// <summary>
                /// Rettigheder til at definere budgetlinjer 
                /// </summary>
                public const string BudgetEntry = "BOY_B1B_ENTRY";

                /// <summary>
                /// Rettigheder til at definere at se budget report
                /// </summary>
                public const string BudgetReport = "BOY_B1B_REPORT";
            }
        }
    }

    /// <summary>
    /// Struktur over Uids på tabellerne
    /// </summary>
    public struct Tables
    {
        /// <summary>
        /// Uids på tabellerne relateret til Budget
        /// </summary>
        public struct Budget
        {
            /// <summary>
            /// Uid
            /// </summary>
            public const string Uid = "BOY_90_BUD";

            /// <summary>
            /// Kolonner tilhørende Budget
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// År
                /// </summary>
                public const string Year = "BOY_YEAR";
                /// <summary>
                /// Start måned
                /// </summary>
                public const string StartMonth = "BOY_MONTH";
                /// <summary>
                /// Kommentar
                /// </summary>
                public const string Comments = "BOY_COMMENTS";

                /// <summary>
                /// Budgettype
                /// </summary>
                public const string BudgetType = "BOY_DATA_TYPE";

                /// <summary>
                /// Filtrér på sælger
                /// </summary>
                public const string UseSalesEmployee = "BOY_USE_SEMP";

                /// <summary>
                /// Filtrér på projekt
                /// </summary>
                public const string UseProject = "BOY_USE_PROJ";

                /// <summary>
                /// Filtrér på profitcenter
                /// </summary>
                public const string UseProfitCenter = "BOY_USE_PC";
            }
        }

        /// <summary>
        /// Uids på tabellerne relateret til Budgetfordelingsnøgle
        /// </summary>
        public struct BudgetDistribution
        {
            /// <summary>
            /// Uid
            /// </summary>
            public const string Uid = "BOY_90_BUD_DIS";

            /// <summary>
            /// Kolonner tilhørende Budgetfordimgsnøgle
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Navn
                /// </summary>
                public const string Name = "BOY_NAME";

                /// <summary>
                /// Total
                /// </summary>
                public const string Total = "BOY_TOT";

                /// <summary>
                /// Første måned
                /// </summary>
                public const string Month1 = "BOY_M1";

                /// <summary>
                /// Anden måned
                /// </summary>
                public const string Month2 = "BOY_M2";

                /// <summary>
                /// Tredje måned
                /// </summary>
                public const string Month3 = "BOY_M3";

                /// <summary>
                /// Fjerde måned
                /// </summary>
                public const string Month4 = "BOY_M4";

                /// <summary>
                /// Femte måned
                /// </summary>
                public const string Month5 = "BOY_M5";

                /// <summary>
                /// Sjette måned
                /// </summary>
                public const string Month6 = "BOY_M6";

                /// <summary>
                /// Syvende måned
                /// </summary>
                public const string Month7 = "BOY_M7";

                /// <summary>
                /// Ottende måned
                /// </summary>
                public const string Month8 = "BOY_M8";

                /// <summary>
                /// Niende måned
                /// </summary>
                public const string Month9 = "BOY_M9";

                /// <summary>
                /// Tiende måned
                /// </summary>
                public const string Month10 = "BOY_M10";

                /// <summary>
                /// Elvte måned
                /// </summary>
                public const string Month11 = "BOY_M11";

                /// <summary>
                /// Tolvte måned
                /// </summary>
                public const string Month12 = "BOY_M12";

                /// <summary>
                /// Denne fordelingsnøgle er standard
                /// </summary>
                public const string Default = "BOY_DFLT";
            }
        }

        /// <summary>
        /// Uids på tabellerne relateret til Budgetindtastninger
        /// </summary>
        public struct BudgetEntry
        {
            /// <summary>
            /// Uid
            /// </summary>
            public const string Uid = "BOY_90_BUD_ENTRY";

            /// <summary>
            /// Kolonner tilhørende Budgetindtastninger
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Reference til ID på budgettet
                /// </summary>
                public const string BudgetFk = "BOY_BUDGET_FK";

                /// <summary>
                /// Reference til kunde / leverandør / varegruppe / varenummer etc.
                /// </summary>
                public const string DataKey = "BOY_DATA_KEY";

                /// <summary>
                /// Debit
                /// </summary>
                public const string Debit = "BOY_DEBIT";
                /// <summary>
                /// Credit
                /// </summary>
                public const string Credit = "BOY_CREDIT";

                /// <summary>
                /// Hvilken fordelingsnøgle der anvendes
                /// </summary>
                public const string DistributionMethod = "BOY_DMETHOD";
                /// <summary>
                /// Kommentar
                /// </summary>
                public const string Comments = "BOY_COMMENTS";
                /// <summary>
                /// Salgsmedarbejder
                /// </summary>
                public const string SalesEmployee = "BOY_SEMP";
                /// <summary>
                /// Projekt
                /// </summary>
                public const string Project = "BOY_PROJ";
                /// <summary>
                /// Profitcenter
                /// </summary>
                public const string ProfitCenter = "BOY_PC";
            }
        }

        /// <summary>
        /// Uids på tabellerne relateret til Budgetindtastninger for hver måned
        /// </summary>
        public struct BudgetEntryMonth
        {
            /// <summary>
            /// Uid
            /// </summary>
            public const string Uid = "BOY_90_BUD_ENTRY_M";

            /// <summary>
            /// Kolonner tilhørende Budgetindtastninger for hver måned
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Reference til ID på budgetindtastningen
                /// </summary>
                public const string BudgetEntryFk = "BOY_ENTRY_FK";

                /// <summary>
                /// Hvilken måned
                /// </summary>
                public const string Month = "BOY_MONTH";

                /// <summary>
                /// Debit
                /// </summary>
                public const string Debit = "BOY_DEBIT";
                /// <summary>
                /// Credit
                /// </summary>
                public const string Credit = "BOY_CREDIT";

                /// <summary>
                /// Kommentar
                /// </summary>
                public const string Comments = "BOY_COMMENTS";
            }
        }

        /// <summary>
        /// Uids på tabellerne relateret til kunder / leverandører
        /// </summary>
        public struct BusinessPartner
        {
            /// <summary>
            /// Uid
            /// </summary>
            public const string Uid = "OCRD"; // Business Partner Master Data

            /// <summary>
            /// Kolonner tilhørende kunder / leverandører
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Skal denne kunde / leverandør medtages på B1 Budget
                /// </summary>
                public const string IncludeInBudget = "BOY_90_IIB";
            }
        }

        /// <summary>
        /// Uids på tabellerne relateret til kundegrupper / leverandørgrupper
        /// </summary>
        public struct BusinessPartnerGroup
        {
            /// <summary>
            /// Uid
            /// </summary>
            public const string Uid = "OCRG"; // Cardgroups

            /// <summary>
            /// Kolonner tilhørende kundegrupper / leverandørgrupper
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Skal denne kundegruppe / leverandørgruppe medtages på B1 Budget
                /// </summary>
                public const string IncludeInBudget = "BOY_90_IIB";
            }
        }

        /// <summary>
        /// Uids på tabellerne relateret til konfigurationen for addonet
        /// </summary>
        public struct Config
        {
            /// <summary>
            /// Uid
            /// </summary>
            public const string Uid = "BOY_90_CONFIG";

            /// <summary>
            /// Kolonner tilhørende konfiguration
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Hvis denne er Y, bruges sælgeren fra dokumenthovedet når linjen ikke har en sælger
                /// </summary>
                public const string HeaderSalesEmployeeOnly = "BOY_SEMP_HE_ONLY";
            }
        }

        /// <summary>
        /// Uids på tabellerne relateret til kontoplanen
        /// </summary>
        public struct GlAccount
        {
            /// <summary>
            /// Uid
            /// </summary>
            public const string Uid = "OACT"; // GLAccount Master Data

            /// <summary>
            /// Kolonner tilhørende kontoplanen
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Skal denne konto medtages på B1 Budget
                /// </summary>
                public const string IncludeInBudget = "BOY_90_IIB";
            }
        }

        /// <summary>
        /// Uids på tabellerne relateret til artikler
        /// </summary>
        public struct Item
        {
            /// <summary>
            /// Uid
            /// </summary>
            public const string Uid = "OITM"; // Item Master Data

            /// <summary>
            /// Kolonner tilhørende varer
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Skal denne vare medtages på B1 Budget
                /// </summary>
                public const string IncludeInBudget = "BOY_90_IIB";
            }
        }

        /// <summary>
        /// Uids på tabellerne relateret til artikelgrupper
        /// </summary>
        public struct ItemGroup
        {
            /// <summary>
            /// Uid
            /// </summary>
            public const string Uid = "OITB"; // Itemgroups

            /// <summary>
            /// Kolonner tilhørende artikelgrupper
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Skal denne artikelgruppe medtages på B1 Budget
                /// </summary>
                public const string IncludeInBudget = "BOY_90_IIB";
            }
        }
    }

    /// <summary>
    /// Struktur over Udo'er Uids
    /// </summary>
    public struct Udo
    {
        /// <summary>
        /// Budget Fordelingsnøgle
        /// </summary>
        public const string BudgetDistribution = "BOY_90_BUD_DISP";
    }
}
