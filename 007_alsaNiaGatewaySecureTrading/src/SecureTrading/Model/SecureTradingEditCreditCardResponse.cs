/*
 * Holds a code and a message describing an edit result, both settable after construction.
 */
namespace SecureTrading.Model
{
	public class SecureTradingEditCreditCardResponse
	{
		public SecureTradingEditCreditCardResponse(string code, string message)
		{
			Code = code;
			Message = message;
		}

		public string Code { get; set; }
		public string Message { get; set; }
	}
}
