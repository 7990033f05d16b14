namespace LetterMerge.Model
{
    /// <summary>
    /// A placeholder of the Word template (Key, e.g. "&lt;&lt;CARDNAME&gt;&gt;") and the text that replaces it.
    /// </summary>
    public class WordToReplace
    {
        public WordToReplace(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; private set; }
        public string Value { get; private set; }
    }
}
