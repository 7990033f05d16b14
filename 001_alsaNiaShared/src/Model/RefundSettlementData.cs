/*
 * Pairs a document entry with its object type, both fixed at construction.
 */
namespace alsaNia.Shared.Model
{
    public class RefundSettlementData
    {
        public int DocEntry { get; }
        public string ObjectType { get; }

        public RefundSettlementData(int docEntry, string objectType)
        {
            DocEntry = docEntry;
            ObjectType = objectType;
        }
    }
}
