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
        /// First day of expiration month
        /// </summary>
        public DateTime Expiration { get; }


        /// <summary>
        /// Expiration is expected to be the first day of the month, matching how stored lines build
        /// it.
        /// </summary>
        public GatewayCreditCardInformationResponse(string cardNumber, DateTime expiration)
        {
            CardNumber = cardNumber;
            Expiration = expiration;
        }
    }
}
