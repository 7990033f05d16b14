/*
 * Applies planning-tab settings to an Items object, each method writing one field or leaving it
 * alone. Order multiple, minimum order quantity and lead time depend on their Change flags. The
 * order interval is skipped when it is the string "X". The planning and procurement methods are
 * skipped at -999 and otherwise cast to their SDK enums.
 */
using SAPbobsCOM;
using MasterDataManager.ItemMasterDataManager.Model;

namespace MasterDataManager.ItemMasterDataManager.Control
{
    public class ItemOptionSetterPlanning
    {
        private readonly ItemManagerSettingsPlanning _planning;

        public ItemOptionSetterPlanning(ItemManagerSettingsPlanning planning)
        {
            _planning = planning;
        }

        internal void SetOrderMultiple(Items item)
        {
            if (_planning.OrderMultipleChange)
            {
                item.OrderMultiple = _planning.OrderMultiple;
            }
        }
        
        internal void SetMinimumOrderQty(Items item)
        {
            if (_planning.MinimumOrderQtyChange)
            {
                item.MinOrderQuantity = _planning.MinimumOrderQty;
            }
        }

        internal void SetLeadTime(Items item)
        {
            if (_planning.LeadTimeChange)
            {
                item.LeadTime = _planning.LeadTime;
            }
        }

        internal void SetOrderInterval(Items item)
        {
            // This is an ordinal, case-sensitive comparison, so only an exact "X" is skipped; a
            // lowercase "x" is written to OrderIntervals.
            if (_planning.OrderInterval != "X")
            {
                item.OrderIntervals = _planning.OrderInterval;
            }
        }

        internal void SetPlanningMethod(Items item)
        {
            if (_planning.PlanningMethod != -999)
            {
                item.PlanningSystem = (BoPlanningSystem)_planning.PlanningMethod;    
            }
        }

        internal void SetProcurementMethod(Items item)
        {
            if (_planning.ProcurementMethod != -999)
            {
                item.ProcurementMethod = (BoProcurementMethod)_planning.ProcurementMethod;    
            }
        }
    }
}
