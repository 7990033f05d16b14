/*
 * Holds the planning values for a batch, passed to ItemOptionSetterPlanning. Order multiple,
 * minimum order quantity and lead time each have their own *Change flag, while planning method,
 * procurement method and the order interval string have none.
 */
namespace MasterDataManager.ItemMasterDataManager.Model
{
    public class ItemManagerSettingsPlanning
    {
        #region Public Properties

        public ItemManagerSettingsPlanning(int planningMethod, int procurementMethod, string orderInterval, double orderMultiple, bool orderMultipleChange, double minimumOrderQty, bool minimumOrderQtyChange, int leadTime, bool leadTimeChange)
        {
            PlanningMethod = planningMethod;
            OrderMultipleChange = orderMultipleChange;
            MinimumOrderQtyChange = minimumOrderQtyChange;
            LeadTimeChange = leadTimeChange;
            ProcurementMethod = procurementMethod;
            OrderInterval = orderInterval;
            OrderMultiple = orderMultiple;
            MinimumOrderQty = minimumOrderQty;
            LeadTime = leadTime;
        }

        /// <summary>
        /// Pairs with OrderMultiple; MinimumOrderQtyChange and LeadTimeChange pair with their
        /// values below in the same way.
        /// </summary>
        public bool OrderMultipleChange { get; private set; }

        public bool MinimumOrderQtyChange { get; private set; }

        public bool LeadTimeChange { get; private set; }

        public int PlanningMethod { get; private set; }
        public int ProcurementMethod { get; private set; }
        public string OrderInterval { get; private set; }
        public double OrderMultiple { get; private set; }
        public double MinimumOrderQty { get; private set; }
        public int LeadTime { get; private set; }

        #endregion
    }
}
