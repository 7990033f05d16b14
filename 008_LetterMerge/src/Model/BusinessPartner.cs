namespace LetterMerge.Model
{
    /// <summary>
    /// A business partner listed for a merge (code, name and one-letter type C, S or L).
    /// </summary>
    public class BusinessPartner
    {
        public BusinessPartner(string cardCode, string cardName, string cardType)
        {
            CardCode = cardCode;
            CardName = cardName;
            CardType = cardType;
        }

        public string CardCode { get; private set; }
        public string CardName { get; private set; }
        public string CardType { get; private set; }
    }
}
