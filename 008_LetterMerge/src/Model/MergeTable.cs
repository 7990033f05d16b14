namespace LetterMerge.Model
{
    /// <summary>
    /// A row of the merge table (@BOY_20_BFMT): the template placeholder (DocVal), the business
    /// partner value it takes (BpVal), text put before and after it, and the replace method ("AL"
    /// always, "NE" only when the value is not empty).
    /// </summary>
    public class MergeTable
    {
        public MergeTable(string replaceMetod, string preValue, string postValue, string docVal, string bpVal)
        {
            ReplaceMetod = replaceMetod;
            PreValue = preValue;
            PostValue = postValue;
            DocVal = docVal;
            BpVal = bpVal;
        }

        public string ReplaceMetod { get; private set; }
        public string PreValue { get; private set; }
        public string PostValue { get; private set; }
        public string DocVal { get; private set; }
        public string BpVal { get; private set; }
    }
}
