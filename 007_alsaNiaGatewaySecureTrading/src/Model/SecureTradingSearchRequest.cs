/*
 * Collects optional filters for a transaction search: billing name, email and address parts,
 * currency, customer IP, order and transaction references, pan, type descriptions, subscription
 * number and a time window. All properties stay settable, and the parameterless constructor leaves
 * every one of them null.
 */
namespace alsaNia.Gateway.SecureTrading.Model
{
    using System;

    public class SecureTradingSearchRequest
    {
        public SecureTradingSearchRequest()
        {
        }

        public SecureTradingSearchRequest(string accountTypeDescription, string billingLastName,
            string billingEmail, string billingFirstName, string billingZipCode, string billingPremise,
            string billingStreet, string currencyCode, string customerIp, DateTime endTimeStamp,
            string orderReference, string pan, string paymentTypeDescription, string requestTypeDescription,
            string subscriptionNumber, DateTime startTimeStamp, string transactionReference)
        {
            AccountTypeDescription = accountTypeDescription;
            BillingLastName = billingLastName;
            BillingEmail = billingEmail;
            BillingFirstName = billingFirstName;
            BillingZipCode = billingZipCode;
            BillingPremise = billingPremise;
            BillingStreet = billingStreet;
            CurrencyCode = currencyCode;
            CustomerIp = customerIp;
            // DateTime.MinValue means no bound: the timestamp stays an empty string unless a real
            // value is passed.
            EndTimeStamp = string.Empty;

            if (endTimeStamp != DateTime.MinValue)
            {
                // Formats as year-month-day, a space, then a 24-hour time, so 2:05:09 PM becomes
                // 14:05:09. Any time-zone information in the DateTime is dropped from the text.
                EndTimeStamp = endTimeStamp.ToString("yyyy-MM-dd HH:mm:ss");
            }

            OrderReference = orderReference;
            Pan = pan;
            PaymentTypeDescription = paymentTypeDescription;
            RequestTypeDescription = requestTypeDescription;
            SubscriptionNumber = subscriptionNumber;
            // StartTimeStamp follows the same rule as EndTimeStamp, and nothing checks that start
            // comes before end.
            StartTimeStamp = string.Empty;

            if (startTimeStamp != DateTime.MinValue)
            {
                StartTimeStamp = startTimeStamp.ToString("yyyy-MM-dd HH:mm:ss");
            }

            TransactionReference = transactionReference;
        }

        public string AccountTypeDescription { get; set; }
        public string BillingLastName { get; set; }
        public string BillingEmail { get; set; }
        public string BillingFirstName { get; set; }
        public string BillingZipCode { get; set; }
        public string BillingPremise { get; set; }
        public string BillingStreet { get; set; }
        public string CurrencyCode { get; set; }
        public string CustomerIp { get; set; }
        public string EndTimeStamp { get; set; }
        public string OrderReference { get; set; }
        public string Pan { get; set; }
        public string PaymentTypeDescription { get; set; }
        public string RequestTypeDescription { get; set; }
        public string SubscriptionNumber { get; set; }
        public string StartTimeStamp { get; set; }
        public string TransactionReference { get; set; }
        
        

    }
}
