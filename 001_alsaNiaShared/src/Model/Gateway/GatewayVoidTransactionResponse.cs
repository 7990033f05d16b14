/*
 * Carries the result of a void: the response code, message, reason code and a separately supplied
 * error flag, all fixed once the constructor sets them. Unlike the other responses, it holds no
 * amount, reference, timestamp or card data.
 */
namespace alsaNia.Shared.Model.Gateway
{
    public class GatewayVoidTransactionResponse
    {
        public string ResponseCode { get; }
        public string ResponseMessage { get; }
        public string ResponseReasonCode { get; }
        public bool WasResponseAnErrorCode { get; }

        public GatewayVoidTransactionResponse(string responseCode,
                                              string responseMessage,
                                              string responseReasonCode,
                                              bool wasResponseAnErrorCode)
        {
            ResponseCode = responseCode;
            ResponseMessage = responseMessage;
            ResponseReasonCode = responseReasonCode;
            WasResponseAnErrorCode = wasResponseAnErrorCode;
        }
    }
}
