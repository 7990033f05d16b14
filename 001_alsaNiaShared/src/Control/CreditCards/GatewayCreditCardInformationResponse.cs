using System;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Control.CreditCards
{
    /// <summary>
    /// Card details as read back from a gateway, reduced to the number and expiry.
    /// </summary>
    public class GatewayCreditCardInformationResponse
    {
        public string CardNumber { get; }
        /// <summary>
        /// A day of the expiration month (SecureTrading: the last)
        /// </summary>
        public DateTime Expiration { get; }


        /// <summary>
        /// Expiration is expected to be the day of the month that the gateway's stored lines hold.
        /// </summary>
        public GatewayCreditCardInformationResponse(string cardNumber, DateTime expiration)
        {
            CardNumber = cardNumber;
            Expiration = expiration;
        }
    }
}
