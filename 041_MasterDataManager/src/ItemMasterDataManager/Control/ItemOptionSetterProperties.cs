/*
 * Sets the item's yes/no property flags from the settings, writing every entry whose value is not
 * -999. Each key selects the slot in item.Properties, and its value is cast to BoYesNoEnum.
 */
using System.Linq;
using SAPbobsCOM;
using MasterDataManager.SharedMasterData.Model;

namespace MasterDataManager.ItemMasterDataManager.Control
{
    public class ItemOptionSetterProperties
    {
        private readonly ManagerSettingsProperties _properties;
        
        public ItemOptionSetterProperties(ManagerSettingsProperties properties)
        {
            _properties = properties;
        }

        public void SetProperties(Items item)
        {
            var propertiesToUpdate = _properties.Properties.Where(property => property.Value != -999);

            foreach (var property in propertiesToUpdate)
            {
                item.Properties[property.Key] = (BoYesNoEnum)property.Value;
            }
        }
    }
}
