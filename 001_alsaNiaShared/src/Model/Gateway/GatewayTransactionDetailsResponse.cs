/*
 * Reports whether a looked-up transaction has been settled and its card type. Both values are
 * fixed once the constructor sets them.
 */
namespace alsaNia.Shared.Model.Gateway
{
    public class GatewayTransactionDetailsResponse
    {
        public bool IsTransactionSettled { get; }
        public string CardType { get; }

        public GatewayTransactionDetailsResponse(bool isTransactionSettled,
                                                 string cardType)
        {
            IsTransactionSettled = isTransactionSettled;
            CardType = cardType;
        }
    }
}
