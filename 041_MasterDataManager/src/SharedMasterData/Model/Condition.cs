/*
 * Holds a condition's code, name, object type and condition value, all fixed by the constructor;
 * nothing here checks them, so null or empty strings are kept as given.
 */
namespace MasterDataManager.SharedMasterData.Model
{
    public class Condition
    {
        public Condition(string code, string name, string objectType, string conditionValue)
        {
            Code = code;
            Name = name;
            ObjectType = objectType;
            ConditionValue = conditionValue;
        }

        public string ObjectType { get; private set; }
        public string Code { get; private set; }
        public string Name { get; private set; }
        public string ConditionValue { get; private set; }
    }
}
