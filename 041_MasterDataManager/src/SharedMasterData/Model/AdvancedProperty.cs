/*
 * Pairs a property name with a value; both are set once in the constructor and are read-only
 * outside the class.
 */
namespace MasterDataManager.SharedMasterData.Model
{
    public class AdvancedProperty
    {
        public string Property { get; private set; }
        public string Value { get; private set; }

        public AdvancedProperty(string property, string value)
        {
            Property = property;
            Value = value;
        }
    }
}
