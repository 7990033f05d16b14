/*
 * Holds the general-tab values for a batch as ItemOptionSetterGeneral reads them. Each integer is
 * either a value to write or -999 for no change, and ActiveInactive acts only when it is Active or
 * Inactive.
 */
using MasterDataManager.SharedMasterData.Model;

namespace MasterDataManager.ItemMasterDataManager.Model
{
    public class ItemManagerSettingsGeneral
    {
        #region Public Properties

        public ItemManagerSettingsGeneral(int manufacturer, int shippingType, int phantomItem, int issueMethod, ActiveInactive activeInactive)
        {
            Manufacturer = manufacturer;
            ShippingType = shippingType;
            PhantomItem = phantomItem;
            IssueMethod = issueMethod;
            ActiveInactive = activeInactive;
        }

        public int Manufacturer { get; private set; }
        public int ShippingType { get; private set; }
        public int PhantomItem { get; private set; }
        public int IssueMethod { get; private set; }
        public ActiveInactive ActiveInactive { get; private set; }

        #endregion
    }
}
