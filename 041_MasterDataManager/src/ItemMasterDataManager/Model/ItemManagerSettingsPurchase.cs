/*
 * Holds the purchase values for a batch, passed to ItemOptionSetterPurchase. Preferred vendor,
 * purchase and packing units and the four factors each have a *Change flag beside the value, while
 * customs group and tax group have none. The four factor flags have public setters, unlike every
 * other property, so only they can be switched after construction.
 */
namespace MasterDataManager.ItemMasterDataManager.Model
{
    public class ItemManagerSettingsPurchase
    {
        public ItemManagerSettingsPurchase(string preferredVendor, bool preferredVendorChange, string uoM, bool uoMChange, string packingUoM, bool packingUoMChange, int customsGroup, string taxGroup, double factor1, bool factor1Change, double factor2, bool factor2Change, double factor3, bool factor3Change, double factor4, bool factor4Change)
        {
            PreferredVendor = preferredVendor;
            PackingUoMChange = packingUoMChange;
            UoMChange = uoMChange;
            PreferredVendorChange = preferredVendorChange;
            UoM = uoM;
            PackingUoM = packingUoM;
            CustomsGroup = customsGroup;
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
        /// Pairs with PackingUoM; UoMChange and PreferredVendorChange pair with UoM and
        /// PreferredVendor.
        /// </summary>
        public bool PackingUoMChange { get; private set; }

        public bool UoMChange { get; private set; }

        public bool PreferredVendorChange { get; private set; }

        public string PreferredVendor { get; private set; }
        public string UoM { get; private set; }
        public string PackingUoM { get; private set; }
        public int CustomsGroup { get; private set; }
        public string TaxGroup { get; private set; }
        public double Factor1 { get; private set; }

        /// <summary>
        /// Can be changed after construction, which turns writing of Factor1 on or off without
        /// touching the value.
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
