/*
 * Records one pattern match against a form item. It stores the pattern text, the item, column and
 * row UIDs and a ReplaceType, all fixed at construction. Unlike DatasourceMatch, it points at a UI
 * item, not a table field.
 */
namespace SBO.Businesslogic
{
    public class ItemMatch
    {
        public ItemMatch(string originalPattern,  string itemUid, string columnUid, ReplaceType replaceType, string rowUid)
        {
            OriginalPattern = originalPattern;
            ItemUid = itemUid;
            ColumnUid = columnUid;
            ReplaceType = replaceType;
            RowUid = rowUid;
        }

        public string OriginalPattern { get; private set; }
        public string ItemUid { get; private set; }
        public string ColumnUid { get; private set; }
        public ReplaceType ReplaceType { get; private set; }
        public string RowUid { get; private set; }
    }
}
