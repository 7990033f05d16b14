/*
 * Wraps a list of advanced property and value pairs, keeping the caller's list itself rather than
 * a copy.
 */
namespace MasterDataManager.SharedMasterData.Model
{
    using System.Collections.Generic;

    public class SettingsAdvanced
    {
        public List<AdvancedProperty> AdvancedProperties { get; private set; }

        public SettingsAdvanced(List<AdvancedProperty> advancedProperties)
        {
            AdvancedProperties = advancedProperties;
        }
    }
}
