/*
 * Pairs a number with a name; both are fixed by the constructor and read-only outside the class.
 */
namespace MasterDataManager.SharedMasterData.Model
{
    public class Property
    {
        public Property(int number, string name)
        {
            Number = number;
            Name = name;
        }

        public int Number { get; private set; }
        public string Name { get; private set; }
    }
}
