/*
 * The outcome of a refund: an error code and description, whether the error came from the gateway,
 * and the refund transaction reference. All four can be changed after construction.
 */
namespace alsaNia.Shared.Model
{
    public class RefundControllerStatus
    {
        public string ErrorCode { get; set; }
        public string ErrorDescription { get; set; }
        public bool HasGatewayError { get; set; }
        public string RefundTransactionReference { get; set; }

        public RefundControllerStatus(string errorCode, string errorDescription, bool hasGatewayError, string refundTransactionReference)
        {
            ErrorCode = errorCode;
            ErrorDescription = errorDescription;
            HasGatewayError = hasGatewayError;
            RefundTransactionReference = refundTransactionReference;
        }
    }
}
