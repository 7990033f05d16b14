/*
 * Describes one open document offered for batch authorization: its object type, entry and number,
 * the business partner, the open total and its currency. Every property is set only by the
 * constructor, and BatchAuthorizationLine refers to it through BatchLine.
 */
namespace alsaNia.Shared.Model
{
    public class BatchAuthorizationsResponse
    {

        public string ObjType { get; private set; }
        public int DocEntry { get; private set; }
        public int DocNum { get; private set; }
        public string CardCode { get; private set; }
        public string CardName { get; private set; }
        public decimal OpenDocTotal { get; private set; }
        public string DocumentCurrency { get; private set; }
        
        public BatchAuthorizationsResponse(string objType, int docEntry, int docNum, string cardCode, string cardName, decimal openDocTotal, string documentCurrency)
        {
            ObjType = objType;
            DocEntry = docEntry;
            DocNum = docNum;
            CardCode = cardCode;
            CardName = cardName;
            OpenDocTotal = openDocTotal;
            DocumentCurrency = documentCurrency;
        }

    }
}
