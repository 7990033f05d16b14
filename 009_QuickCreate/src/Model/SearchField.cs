/*
 * Pairs an edit text UID with a value; both stay settable after construction.
 */
namespace QuickCreate.Model
{
    public class SearchField
    {
        public string EditTextUid { get; set; }
        public string Value { get; set; }

        public SearchField(string editTextUid, string value)
        {
            EditTextUid = editTextUid;
            Value = value;
        }
    }
    
}
