/*
 * Identifies a document by entry and object type, together with a LookupTable name; the
 * constructor parameter for it is called table.
 */
namespace alsaNia.Shared.Model
{
    public class RelatedDocumentData
    {
        public int DocEntry { get; set; }
        public string ObjType { get; set; }
        public string LookupTable { get; set; }

        public RelatedDocumentData(int docEntry, string objType, string table)
        {
            DocEntry = docEntry;
            ObjType = objType;
            LookupTable = table;
        }
    }
}
