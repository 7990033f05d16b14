/*
 * Bundles a document's object type, entry and card code with a gateway authorize-and-or-settle
 * request, its response and an authorization transaction reference.
 */
using alsaNia.Gateway.SecureTrading.Model;

namespace alsaNia.Shared.Model
{
    public class SettleObjectData
    {
        public string ObjType { get; set; }
        public int DocEntry { get; set; }
        public string CardCode { get; set; }
        public SecureTradingAuthorizeAndOrSettleRequest Request { get; set; }
        public SecureTradingAuthorizeAndOrSettleResponse Response { get; set; }
        public string AuthTransRef { get; set; }

        /// <summary>
        /// Response is not a constructor argument, so it stays null until assigned.
        /// </summary>
        public SettleObjectData(string objType, int docEntry, string cardCode, SecureTradingAuthorizeAndOrSettleRequest request, string authTransRef)
        {
            ObjType = objType;
            DocEntry = docEntry;
            CardCode = cardCode;
            Request = request;
            AuthTransRef = authTransRef;
        }
    }
}
