/*
 * Answers whether multi-dimension cost accounting is enabled and exposes the five cost accounting
 * dimensions, each cached statically after its first read. IsMultiDimensionCostAccountingEnabled
 * first asks SboVersion whether the running version supports it, and only then reads and caches
 * the OADM flag. The five Dimension methods share one loader that reads every ODIM row in a single
 * pass and fills all five fields at once, so whichever method is called first loads them all.
 */
using SBO.DataAccess;
using SBO.Enviroment;

namespace SBO.Businesslogic
{
    public static class CostAccountingHelper
    {
        /// <summary>
        /// Null means not yet read; once set, it is never cleared.
        /// </summary>
        private static bool? _cachedIsMultiCostingCodeEnabled;

        /// <summary>
        /// Set only after the full ODIM read completes, so an exception during the read leaves it
        /// false and the next call retries.
        /// </summary>
        private static bool _dimensionsIsCached;
        private static CostAccountingDimension _dimension1;
        private static CostAccountingDimension _dimension2;
        private static CostAccountingDimension _dimension3;
        private static CostAccountingDimension _dimension4;
        private static CostAccountingDimension _dimension5;

        public static bool IsMultiDimensionCostAccountingEnabled()
        {
            // Unsupported versions return false without querying or caching anything.
            if (!SboVersion.IsMultipleCostingCodesSupported())
            {
                return false;
            }
            
            if (!_cachedIsMultiCostingCodeEnabled.HasValue)
            {
                _cachedIsMultiCostingCodeEnabled = GetFromDatabaseIsMulitCostingCodesEnabled();
            }

            return _cachedIsMultiCostingCodeEnabled.Value;
        }

        public static CostAccountingDimension Dimension1()
        {
            CacheDimensions();
            // May be null if ODIM has no row with DimCode 1; the same holds for the other four
            // dimensions.
            return _dimension1;
        }

        public static CostAccountingDimension Dimension2()
        {
            CacheDimensions();
            return _dimension2;
        }

        public static CostAccountingDimension Dimension3()
        {
            CacheDimensions();
            return _dimension3;
        }
        
        public static CostAccountingDimension Dimension4()
        {
            CacheDimensions();
            return _dimension4;
        }
        
        public static CostAccountingDimension Dimension5()
        {
            CacheDimensions();
            return _dimension5;
        }

        private static void CacheDimensions()
        {
            if (_dimensionsIsCached)
            {
                return;
            }

            const string query = "ODIM";

            using (var dataReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(string.Format("SELECT DimCode, DimActive, DimDesc FROM {0}", query)))
            {
                foreach (var row in dataReader.Rows)
                {
                    var active = row.GetValueAsBoolean("DimActive");
                    var description = row.GetValueAsString("DimDesc");

                    // Codes outside 1 to 5 are ignored, and a repeated code overwrites the earlier
                    // row.
                    switch (row.GetValueAsInteger("DimCode"))
                    {
                        case 1:
                            _dimension1 = new CostAccountingDimension(active, description);
                            break;
                        case 2:
                            _dimension2 =  new CostAccountingDimension(active, description);
                            break;
                        case 3:
                            _dimension3 =  new CostAccountingDimension(active, description);
                            break;
                        case 4:
                            _dimension4 =  new CostAccountingDimension(active, description);
                            break;
                        case 5:
                            _dimension5 =  new CostAccountingDimension(active, description);
                            break;
                    }
                }
            }

            _dimensionsIsCached = true;
        }

        private static bool GetFromDatabaseIsMulitCostingCodesEnabled()
        {
            const string query = "OADM";
            // Only the exact value "Y" counts as enabled; any other value, including an empty
            // result, gives false.
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(string.Format("SELECT {0} FROM {1}", "UseMltDims", query)) == "Y";
        }
    }

    /// <summary>
    /// An immutable pair holding one dimension's active flag and description as read from ODIM.
    /// </summary>
    public class CostAccountingDimension
    {
        public bool Active { get; private set; }

        public string Description { get; private set; }

        public CostAccountingDimension(bool active, string description)
        {
            Active = active;
            Description = description;
        }
    }
}
