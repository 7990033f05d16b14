/*
 * The result of making a temporary token permanent: the new token, the card number, its expiration
 * date and a success flag, all fixed once constructed.
 */
using System;

namespace alsaNia.Shared.Model.Gateway
{
    public class GatewayMakeTemporaryTokenPermanentResponse
    {
        public string Token { get; private set; }
        public string CreditCardNumber { get; private set; }
        public DateTime ExpirationDate { get; private set; }
        public bool Success { get; private set; }

        public GatewayMakeTemporaryTokenPermanentResponse(string token, string creditCardNumber, DateTime expirationDate, bool success)
        {
            Token = token;
            CreditCardNumber = creditCardNumber;
            ExpirationDate = expirationDate;
            Success = success;
        }
    }
}
