/*
 * Read-only carrier for the general-tab settings that ItemGroupUpdater applies to each selected
 * item group. Int and enum fields mean leave unchanged when they equal the updater's -999
 * sentinel, whereas the order multiple, minimum order quantity, lead time and tolerance days each
 * come with a Changed flag that alone decides whether the value is written.
 */
using SAPbobsCOM;

namespace MasterDataManager.ItemGroupMasterDataManager.Model
{
    public class ItemGroupGeneral
    {

        public int DefaultUomGroup { get; private set; }
        public BoPlanningSystem PlanningMethod { get; private set; }
        public BoProcurementMethod ProcurementMethod { get; private set; }
        public int OrderInterval { get; private set; }
        public double OrderMultiplier { get; private set; }
        /// <summary>
        /// The updater checks this flag instead of the value, so OrderMultiplier is applied only
        /// when the flag is true, even if the value is zero.
        /// </summary>
        public bool OrderMultiplierChanged { get; private set; }
        public double MinOrderQty { get; private set; }
        public bool MinOrderQtyChanged { get; private set; }
        public int LeadTime { get; private set; }
        public bool LeadTimeChanged { get; private set; }
        public int ToloranceDays { get; private set; }
        public bool ToloranceDaysChanged { get; private set; }
        /// <summary>
        /// Written to the item group's InventorySystem property and skipped when equal to the
        /// sentinel.
        /// </summary>
        public BoInventorySystem DefaultValuationMethod { get; private set; }

        public ItemGroupGeneral(int defaultUomGroup, BoPlanningSystem planningMethod, BoProcurementMethod procurementMethod, int orderInterval, double orderMultiplier, bool orderMultiplierChanged, double minOrderQty, bool minOrderQtyChanged, int leadTime, bool leadTimeChanged, int toloranceDays, bool toloranceDaysChanged, BoInventorySystem defaultValuationMethod)
        {
            DefaultUomGroup = defaultUomGroup;
            PlanningMethod = planningMethod;
            ProcurementMethod = procurementMethod;
            OrderInterval = orderInterval;
            OrderMultiplier = orderMultiplier;
            OrderMultiplierChanged = orderMultiplierChanged;
            MinOrderQty = minOrderQty;
            MinOrderQtyChanged = minOrderQtyChanged;
            LeadTime = leadTime;
            LeadTimeChanged = leadTimeChanged;
            ToloranceDays = toloranceDays;
            ToloranceDaysChanged = toloranceDaysChanged;
            DefaultValuationMethod = defaultValuationMethod;
        }
    }
}
