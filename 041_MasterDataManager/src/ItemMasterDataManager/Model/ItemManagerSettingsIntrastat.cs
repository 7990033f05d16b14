/*
 * Holds the Intrastat values for a batch in the form ItemOptionSetterIntrastat expects. Integers
 * use -999 for no change, region countries use an empty string, country of origin uses "X", and
 * the factor has its own FactorChange flag. Unlike the other settings sections, every property has
 * a public setter, so values can be changed after construction.
 */
namespace MasterDataManager.ItemMasterDataManager.Model
{
    public class ItemManagerSettingsIntrastat
    {
        #region Public Properties

        public int IntrastatRelevant { get; set; }
        public int CommodityCode { get; set; }
        public int SupplementaryUnit { get; set; }
        /// <summary>
        /// When false, the factor below is ignored whatever number it holds.
        /// </summary>
        public bool FactorChange { get; set; }
        public double FactorOfSupplementaryUnit { get; set; }
        public int UseWeightInCalculation { get; set; }
        /// <summary>
        /// An empty string means no change; any other text is written as the import region country,
        /// and ExportRegionCountry below works the same way.
        /// </summary>
        public string ImportRegionCountry { get; set; }
        public int ImportRegionState { get; set; }
        public int ImportNatureOfTransactions { get; set; }
        public int ImportStatisticalProcedure { get; set; }
        public string ExportRegionCountry { get; set; }
        public int ExportRegionState { get; set; }
        public int ExportNatureOfTransactions { get; set; }
        public int ExportStatisticalProcedure { get; set; }
        /// <summary>
        /// "X" means no change; every other value, empty included, is written.
        /// </summary>
        public string CountryOfOrigin { get; set; }

        #endregion
        #region Constructors

        /// <summary>
        /// Parameters follow the property order one to one.
        /// </summary>
        public ItemManagerSettingsIntrastat(int intrastatRelevant, int commodityCode, int supplementaryUnit, bool factorChange, double factorOfSupplementaryUnit, int useWeightInCalculation, string importRegionCountry, int importRegionState, int importNatureOfTransactions, int importStatisticalProcedure, string exportRegionCountry, int exportRegionState, int exportNatureOfTransactions, int exportStatisticalProcedure, string countryOfOrigin)
        {
            IntrastatRelevant = intrastatRelevant;
            CommodityCode = commodityCode;
            SupplementaryUnit = supplementaryUnit;
            FactorChange = factorChange;
            FactorOfSupplementaryUnit = factorOfSupplementaryUnit;
            UseWeightInCalculation = useWeightInCalculation;
            ImportRegionCountry = importRegionCountry;
            ImportRegionState = importRegionState;
            ImportNatureOfTransactions = importNatureOfTransactions;
            ImportStatisticalProcedure = importStatisticalProcedure;
            ExportRegionCountry = exportRegionCountry;
            ExportRegionState = exportRegionState;
            ExportNatureOfTransactions = exportNatureOfTransactions;
            ExportStatisticalProcedure = exportStatisticalProcedure;
            CountryOfOrigin = countryOfOrigin;
        }

        #endregion
    }
}
