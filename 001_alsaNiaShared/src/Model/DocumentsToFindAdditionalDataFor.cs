/*
 * Pairs a document entry number with its object type, identifying one document for a further
 * lookup.
 */
namespace alsaNia.Shared.Model
{
    public class DocumentsToFindAdditionalDataFor
    {
        public int DocEntry { get; set; }

        public string ObjectType { get; set; }

        public DocumentsToFindAdditionalDataFor(int docEntry, string objectType)
        {
            DocEntry = docEntry;
            ObjectType = objectType;
        }
    }
}
