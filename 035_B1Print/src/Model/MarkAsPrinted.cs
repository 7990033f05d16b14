/*
 * Records a document entry, a table name and a run GUID, all fixed at construction.
 */
namespace B1Print.Model
{
    public class MarkAsPrinted
    {
        public int DocEntry { get; private set; }
        public string Table { get; private set; }
        public string RunGuid { get; private set; }
        
        public MarkAsPrinted(int docEntry, string table, string runGuid)
        {
            DocEntry = docEntry;
            Table = table;
            RunGuid = runGuid;
        }
    }
}
