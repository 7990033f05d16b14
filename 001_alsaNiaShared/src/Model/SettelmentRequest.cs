/*
 * A request to settle a document against a customer's card. It holds the document identifiers,
 * customer code and name, profile reference, due date, amount, currency, the default card
 * reference and a one-time-card flag.
 */
using System;

namespace alsaNia.Shared.Model
{
    public class SettelmentRequest
    {
        public int DocEntry { get; }
        public int DocNum { get; }
        public string ObjectType { get; }
        public string CardCode { get; }
        public string CardName { get; }
        public string CustomerProfileTransactionReference { get; }
        public DateTime DocDueDate { get; }
        /// <summary>
        /// TotalAmountToSettle is the only property with a setter, so the amount can be adjusted
        /// after construction while everything else stays fixed.
        /// </summary>
        public decimal TotalAmountToSettle { get; set; }
        public string Currency { get; }
        public string DefaultCreditCardTransactionReference { get; }
        public bool OneTimeCreditCardCustomer { get; }


        /// <summary>
        /// Eleven positional arguments, several of them consecutive strings, are copied unchanged.
        /// </summary>
        public SettelmentRequest(int docEntry, int docNum, string objectType, string cardCode, string cardName, string customerProfileTransactionReference, DateTime docDueDate, decimal totalAmountToSettle, string currency, string defaultCreditCardTransactionReference, bool oneTimeCreditCardCustomer)
        {
            DocEntry = docEntry;
            DocNum = docNum;
            ObjectType = objectType;
            CardCode = cardCode;
            CardName = cardName;
            CustomerProfileTransactionReference = customerProfileTransactionReference;
            DocDueDate = docDueDate;
            TotalAmountToSettle = totalAmountToSettle;
            Currency = currency;
            DefaultCreditCardTransactionReference = defaultCreditCardTransactionReference;
            OneTimeCreditCardCustomer = oneTimeCreditCardCustomer;
        }
    }
}
