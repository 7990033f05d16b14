/*
 * Holds a link from a table and alias pair to a related system object and UDO value. All four
 * values are set once in the constructor, and the private setters keep them from changing
 * afterward.
 */
namespace ItemPlacementTool.Model
{
    public class UdfRelation
    {
        /// <summary>
        /// TableId
        /// </summary>
        public string TableId { get; private set; }

        /// <summary>
        /// AliasId
        /// </summary>
        public string AliasId { get; private set; }

        /// <summary>
        /// RelatedSystemObject
        /// </summary>
        public string RelatedSystemObject { get; private set; }

        /// <summary>
        /// RelatedUdo
        /// </summary>
        public string RelatedUdo { get; private set; }

        public UdfRelation(string tableId, string aliasId, string relatedSystemObject, string relatedUdo)
        {
            TableId = tableId;
            AliasId = aliasId;
            RelatedSystemObject = relatedSystemObject;
            RelatedUdo = relatedUdo;
        }
    }
}
