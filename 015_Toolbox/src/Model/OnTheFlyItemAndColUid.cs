/*
 * Holds an item UID and a column UID as one mutable pair of strings.
 */
namespace Toolbox.Model
{
    public class OnTheFlyItemAndColUid
    {
        public string ItemUid { get; set; }

        public string ColUid { get; set; }

        public OnTheFlyItemAndColUid(string itemUid, string colUid)
        {
            ItemUid = itemUid;
            ColUid = colUid;
        }
    }
}
