using System;

namespace alsaNia.Shared.Interfaces
{
    /// <summary>
    /// A One time credit card Add Controller that uses the browser
    /// </summary>
    public interface IAddBpCreditCardUsingBrowserController
    {
        /// <summary>
        /// The callback runs once the browser flow has added the card for the business partner.
        /// </summary>
        void AddCreditCard(string cardCode, Action onCreditCardAdded);
    }
}
