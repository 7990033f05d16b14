// Stand-in (not the real service): the in-memory state of the card-payment gateway that
// alsaNia.Gateway.SecureTrading (007) talks to. It keeps transactions (card stores, authorisations,
// account checks, refunds) and the card holders' records it checks addresses against. It moves no
// money: every transaction is answered as a test one (live 0). GatewayServer answers the client's
// XML requests from it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SecureTradingGateway
{
    /// <summary>A refusal of one request: code and message go into the reply's error element.</summary>
    public class GatewayError : Exception
    {
        public const string InvalidField = "30000";
        public const string Declined = "70000";
        public const string NotFound = "20004";

        public readonly string Code;
        public readonly string Data;
        /// <summary>A fault of the whole request (alias, site): answered as type ERROR.</summary>
        public readonly bool WholeRequest;

        public GatewayError(string code, string message, string data, bool wholeRequest = false) : base(message)
        {
            Code = code;
            Data = data;
            WholeRequest = wholeRequest;
        }
    }

    public class Billing
    {
        public string Premise, Street, Town, County, Country, Postcode, Email, PhoneType, Phone;
        public string Prefix, First, Middle, Last, Suffix;
    }

    public class Card
    {
        public string Type, Pan, ExpiryDate, SecurityCode;

        /// <summary>First six and last four digits, the rest as '#'.</summary>
        public string MaskedPan
        {
            get { return Pan.Length <= 10 ? Pan : Pan.Substring(0, 6) + new string('#', Pan.Length - 10) + Pan.Substring(Pan.Length - 4); }
        }
    }

    public class Transaction
    {
        public string Reference, RequestType, ParentReference, SiteReference, AccountType, OrderReference, AuthCode;
        public DateTime Timestamp;
        public Billing Billing;
        public Card Card;
        public int Amount;
        public string Currency;
        public DateTime SettleDueDate;
        public int SettleStatus;
        public int AddressCheck, PostcodeCheck, SecurityCodeCheck;
    }

    /// <summary>What the card's issuer holds for a card: the address checks compare against it.</summary>
    public class CardholderRecord
    {
        public string Premise, Postcode, SecurityCode;
    }

    public class GatewayStore
    {
        // Settle status values as the client sends them: 0 pending, 1 pending (manual), 2 suspended,
        // 3 cancelled, 100 settled.
        public const int Cancelled = 3;
        public const int Settled = 100;

        // Results of the address and security-code checks, as the client reads them.
        public const int NotGiven = 0, NotChecked = 1, Matched = 2, NotMatched = 4;

        public readonly object Sync = new object();
        public readonly List<Transaction> Transactions = new List<Transaction>();
        public readonly Dictionary<string, CardholderRecord> Cardholders = new Dictionary<string, CardholderRecord>();
        private int _counter;

        public Transaction Find(string siteReference, string reference)
        {
            var transaction = Transactions.FirstOrDefault(t => t.Reference == reference && t.SiteReference == siteReference);
            if (transaction == null)
                throw new GatewayError(GatewayError.NotFound, "Transaction not found", "transactionreference");
            return transaction;
        }

        /// <summary>
        /// An AUTH. With a parent it uses the parent's card (and billing where none is sent);
        /// without one it needs a valid card number and an expiry date that has not passed.
        /// </summary>
        public Transaction Authorise(string siteReference, string accountType, string orderReference, string parentReference,
            Billing billing, Card card, int amount, string currency, DateTime settleDueDate, int settleStatus)
        {
            if (!string.IsNullOrEmpty(parentReference))
            {
                var parent = Find(siteReference, parentReference);
                card = new Card { Type = parent.Card.Type, Pan = parent.Card.Pan, ExpiryDate = parent.Card.ExpiryDate };
                billing = billing ?? parent.Billing;
                if (string.IsNullOrEmpty(currency))
                    currency = parent.Currency;
            }
            else
            {
                if (card == null || !PassesLuhn(card.Pan))
                    throw new GatewayError(GatewayError.InvalidField, "Invalid field", "pan");
                if (!HasNotExpired(card.ExpiryDate))
                    throw new GatewayError(GatewayError.InvalidField, "Invalid field", "expirydate");
            }
            if (amount <= 0)
                throw new GatewayError(GatewayError.InvalidField, "Invalid field", "baseamount");
            if (string.IsNullOrEmpty(currency))
                throw new GatewayError(GatewayError.InvalidField, "Invalid field", "currencyiso3a");

            var transaction = New("AUTH", siteReference, accountType, orderReference, parentReference);
            transaction.Billing = billing ?? new Billing();
            transaction.Card = card;
            transaction.Amount = amount;
            transaction.Currency = currency;
            transaction.SettleDueDate = settleDueDate == DateTime.MinValue ? DateTime.Today : settleDueDate;
            transaction.SettleStatus = settleStatus;
            transaction.AuthCode = "TEST" + _counter.ToString("00");
            Check(transaction);
            Transactions.Add(transaction);
            return transaction;
        }

        /// <summary>A refund of an authorisation that is not cancelled, up to what is left of its amount.</summary>
        public Transaction Refund(string siteReference, string accountType, string orderReference, string parentReference,
            int amount, string currency)
        {
            var parent = Find(siteReference, parentReference);
            if (parent.RequestType != "AUTH" || parent.SettleStatus == Cancelled)
                throw new GatewayError(GatewayError.Declined, "Transaction can not be refunded", "parenttransactionreference");
            if (currency != parent.Currency)
                throw new GatewayError(GatewayError.InvalidField, "Invalid field", "currencyiso3a");
            int refunded = Transactions.Where(t => t.RequestType == "REFUND" && t.ParentReference == parent.Reference).Sum(t => t.Amount);
            if (amount <= 0 || amount > parent.Amount - refunded)
                throw new GatewayError(GatewayError.InvalidField, "Invalid field", "baseamount");

            var transaction = New("REFUND", siteReference, accountType, orderReference, parentReference);
            transaction.Billing = parent.Billing;
            transaction.Card = parent.Card;
            transaction.Amount = amount;
            transaction.Currency = currency;
            transaction.SettleDueDate = DateTime.Today;
            transaction.AuthCode = "TEST" + _counter.ToString("00");
            Transactions.Add(transaction);
            return transaction;
        }

        /// <summary>
        /// A TRANSACTIONUPDATE. The order reference and billing can always change; the settle status
        /// and due date only while the transaction is neither settled nor cancelled.
        /// </summary>
        public void Update(Transaction transaction, string orderReference, Billing billing, int? settleStatus, DateTime? settleDueDate)
        {
            if ((settleStatus.HasValue || settleDueDate.HasValue)
                && (transaction.SettleStatus == Settled || transaction.SettleStatus == Cancelled))
                throw new GatewayError(GatewayError.Declined, "Transaction can not be updated", "settlestatus");

            if (orderReference != null)
                transaction.OrderReference = orderReference;
            if (billing != null)
                transaction.Billing = billing;
            if (settleStatus.HasValue)
                transaction.SettleStatus = settleStatus.Value;
            if (settleDueDate.HasValue)
                transaction.SettleDueDate = settleDueDate.Value;
        }

        private Transaction New(string requestType, string siteReference, string accountType, string orderReference, string parentReference)
        {
            _counter++;
            return new Transaction
            {
                Reference = "9-9-" + _counter,
                RequestType = requestType,
                SiteReference = siteReference,
                AccountType = accountType,
                OrderReference = orderReference,
                ParentReference = parentReference,
                Timestamp = DateTime.Now
            };
        }

        /// <summary>
        /// Compares premise, postcode and security code with the card holder's record: not given when
        /// empty, not checked when the card has no record, else matched or not matched.
        /// </summary>
        private void Check(Transaction transaction)
        {
            CardholderRecord record;
            Cardholders.TryGetValue(transaction.Card.Pan, out record);
            transaction.AddressCheck = Compare(transaction.Billing.Premise, record == null ? null : record.Premise);
            transaction.PostcodeCheck = Compare(transaction.Billing.Postcode, record == null ? null : record.Postcode);
            transaction.SecurityCodeCheck = Compare(transaction.Card.SecurityCode, record == null ? null : record.SecurityCode);
        }

        private static int Compare(string given, string held)
        {
            if (string.IsNullOrEmpty(given))
                return NotGiven;
            if (held == null)
                return NotChecked;
            return Normalise(given) == Normalise(held) ? Matched : NotMatched;
        }

        private static string Normalise(string value)
        {
            return value.Replace(" ", string.Empty).ToUpperInvariant();
        }

        private static bool PassesLuhn(string pan)
        {
            if (string.IsNullOrEmpty(pan) || pan.Length < 12 || !pan.All(char.IsDigit))
                return false;
            int sum = 0;
            for (int i = 0; i < pan.Length; i++)
            {
                int digit = pan[pan.Length - 1 - i] - '0';
                if (i % 2 == 1)
                {
                    digit *= 2;
                    if (digit > 9)
                        digit -= 9;
                }
                sum += digit;
            }
            return sum % 10 == 0;
        }

        /// <summary>Expiry dates come as MM/yyyy; a card is valid to the end of that month.</summary>
        private static bool HasNotExpired(string expiryDate)
        {
            DateTime month;
            if (!DateTime.TryParseExact(expiryDate, "MM/yyyy", System.Globalization.CultureInfo.InvariantCulture,
                    System.Globalization.DateTimeStyles.None, out month))
                return false;
            return month.AddMonths(1) > DateTime.Today;
        }
    }
}
