/*
 * Records one pattern match against a data source field. It stores the field and table UIDs, the
 * matched pattern text and a ReplaceType, all fixed at construction.
 */
namespace SBO.Businesslogic
{
    public class DatasourceMatch
    {
        public DatasourceMatch(string fieldUid, string tableUid, string originalPattern, ReplaceType replaceType)
        {
            FieldUid = fieldUid;
            TableUid = tableUid;
            OriginalPattern = originalPattern;
            ReplaceType = replaceType;
        }

        public string FieldUid { get; private set; }
        public string TableUid { get; private set; }
        public string OriginalPattern { get; private set; }
        public ReplaceType ReplaceType { get; private set; }
    }
}
