namespace LetterMerge.Model
{
    /// <summary>
    /// A user-defined field offered to merges: the column name it is selected under (BpValue),
    /// its placeholder (DocValue), its type as "TypeID|EditType" (e.g. "A|", "N|T") and whether it
    /// has valid values.
    /// </summary>
    public class BpUdf
    {
        public BpUdf(string bpValue, string docValue, string type, bool validValue)
        {
            BpValue = bpValue;
            DocValue = docValue;
            Type = type;
            ValidValue = validValue;
        }

        public string BpValue { get; private set; }
        public string DocValue { get; private set; }
        public string Type { get; private set; }
        public bool ValidValue { get; private set; }
    }
}
