/*
 * Declares opening a form for a currency; the form calls onClose with a
 * OneTimeCreditCardIncomingPaymentLine.
 */
using System;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IOneTimeCreditCardIncomingPaymentForm
    {
        void OpenForm(string currency, Action<OneTimeCreditCardIncomingPaymentLine> onClose);
    }
}
