/*
 * Writes the general-tab choices onto an item. An integer setting equal to -999 leaves its field
 * unchanged; any other value is written, cast to the DI enum where the field needs one.
 */
using MasterDataManager.ItemMasterDataManager.Model;
using MasterDataManager.SharedMasterData.Model;
using SAPbobsCOM;

namespace MasterDataManager.ItemMasterDataManager.Control
{
    public class ItemOptionSetterGeneral
    {
        readonly ItemManagerSettingsGeneral _general;

        public ItemOptionSetterGeneral(ItemManagerSettingsGeneral general)
        {
            _general = general;
        }

        internal void SetPhantomItem(Items item)
        {
            if (_general.PhantomItem != -999)
            {
                // The integer is cast straight to the enum, so the setting must hold the enum's
                // numeric value.
                item.IsPhantom = (BoYesNoEnum)_general.PhantomItem;
            }
        }

        internal void SetIssueMethod(Items item)
        {
            if (_general.IssueMethod != -999)
            {
                item.IssueMethod = (BoIssueMethod)_general.IssueMethod;
            }
        }

        internal void SetManufacturer(Items item)
        {
            if (_general.Manufacturer != -999)
            {
                // Manufacturer and shipping type are numeric codes and are written without a cast.
                item.Manufacturer = _general.Manufacturer;
            }
        }

        internal void SetShippingType(Items item)
        {
            if (_general.ShippingType != -999)
            {
                item.ShipType = _general.ShippingType;
            }
        }

        /// <summary>
        /// Only Active or Inactive change the item; any other ActiveInactive value leaves both
        /// fields as they are. The two flags are always set as opposites: Valid yes with Frozen no,
        /// or the reverse.
        /// </summary>
        internal void SetActiveInactive(Items item)
        {
            switch (_general.ActiveInactive)
            {
                case ActiveInactive.Active:
                    item.Valid = BoYesNoEnum.tYES;
                    item.Frozen = BoYesNoEnum.tNO;
                    break;
                case ActiveInactive.Inactive:
                    item.Frozen = BoYesNoEnum.tYES;
                    item.Valid = BoYesNoEnum.tNO;
                    break;
            }
        }
    }
}
