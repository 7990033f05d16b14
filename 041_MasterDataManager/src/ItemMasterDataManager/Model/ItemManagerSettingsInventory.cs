/*
 * Holds the inventory values for a batch, passed to ItemOptionSetterInventory. Unit of measure,
 * required, minimum, maximum and default warehouse each have a separate *Change flag, so a value
 * such as 0 or an empty string can still be a real change. The three integer settings have no
 * flag.
 */
namespace MasterDataManager.ItemMasterDataManager.Model
{
    public class ItemManagerSettingsInventory
    {
        #region Public Properties

        /// <summary>
        /// The constructor interleaves each value with its flag, for example minimum then
        /// minimumChange, while the properties list flags and values separately.
        /// </summary>
        public ItemManagerSettingsInventory(int setGlAccountBy, string uoM, bool uoMChange, int valuationMethod, int manageInventoryByWh, double required, bool requiredChange, double minimum, bool minimumChange, double maximum, bool maximumChange, string defaultWh, bool defaultWhChange)
        {
            SetGlAccountBy = setGlAccountBy;
            UoMChange = uoMChange;
            RequiredChange = requiredChange;
            MinimumChange = minimumChange;
            MaximumChange = maximumChange;
            DefaultWhChange = defaultWhChange;
            UoM = uoM;
            ValuationMethod = valuationMethod;
            ManageInventoryByWh = manageInventoryByWh;
            Required = required;
            Minimum = minimum;
            Maximum = maximum;
            DefaultWh = defaultWh;
        }

        /// <summary>
        /// Pairs with UoM; the flags below pair with Required, Minimum, Maximum and DefaultWh in
        /// the same way.
        /// </summary>
        public bool UoMChange { get; private set; }

        public bool RequiredChange { get; private set; }

        public bool MinimumChange { get; private set; }

        public bool MaximumChange { get; private set; }

        public bool DefaultWhChange { get; private set; }

        public int SetGlAccountBy { get; private set; }
        public string UoM { get; private set; }
        public int ValuationMethod { get; private set; }
        public int ManageInventoryByWh { get; private set; }
        public double Required { get; private set; }
        public double Minimum { get; private set; }
        public double Maximum { get; private set; }
        public string DefaultWh { get; private set; }

        #endregion
    }
}
