/*
 * Holds the sales values for a batch, passed to ItemOptionSetterSales. It has the purchase
 * section's fields minus preferred vendor and customs group: units and the four factors have
 * *Change flags and tax group has none. Only the factor flags have public setters.
 */
namespace MasterDataManager.ItemMasterDataManager.Model
{
    public class ItemManagerSettingsSales
    {
        public ItemManagerSettingsSales(string uoM, bool uoMChange, string packingUoM, bool packingUoMChange, string taxGroup, double factor1, bool factor1Change, double factor2, bool factor2Change, double factor3, bool factor3Change, double factor4, bool factor4Change)
        {
            UoM = uoM;
            PackingUoMChange = packingUoMChange;
            UoMChange = uoMChange;
            PackingUoM = packingUoM;
            TaxGroup = taxGroup;
            Factor1 = factor1;
            Factor1Change = factor1Change;
            Factor2 = factor2;
            Factor2Change = factor2Change;
            Factor3 = factor3;
            Factor3Change = factor3Change;
            Factor4 = factor4;
            Factor4Change = factor4Change;
        }

        /// <summary>
        /// Pairs with UoM, as PackingUoMChange pairs with PackingUoM.
        /// </summary>
        public bool UoMChange { get; private set; }

        public bool PackingUoMChange { get; private set; }

        public string UoM { get; private set; }
        public string PackingUoM { get; private set; }
        public string TaxGroup { get; private set; }
        public double Factor1 { get; private set; }

        /// <summary>
        /// Settable after construction, like the other three factor flags, so writing of a factor
        /// can be toggled while its value stays fixed.
        /// </summary>
        public bool Factor1Change { get; set; }

        public double Factor2 { get; private set; }

        public bool Factor2Change { get; set; }

        public double Factor3 { get; private set; }

        public bool Factor3Change { get; set; }

        public double Factor4 { get; private set; }

        public bool Factor4Change { get; set; }
    }
}
