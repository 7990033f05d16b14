/*
 * Wraps an integer-to-integer dictionary; the instance passed in is kept by reference, so later
 * changes to it show here.
 */
namespace MasterDataManager.SharedMasterData.Model
{
    using System.Collections.Generic;

    public class ManagerSettingsProperties
    {
        public Dictionary<int, int> Properties { get; private set; }

        public ManagerSettingsProperties(Dictionary<int, int> properties)
        {
            Properties = properties;
        }
    }
}
