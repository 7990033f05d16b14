// Stand-in support (not any real library): the in-memory merchant data of the card-gateway stand-ins
// (AuthorizeNetGateway, CyberSourceGateway, EwayGateway, MonerisGateway), compiled into each of their
// assemblies: the merchant accounts an id and a secret sign in to, each with its stored cards and its
// transactions, and the rules those gateways refuse a new card by. Each gateway adds its own fields to
// these partial classes and answers in its own codes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace CardGateways
{
    /// <summary>The merchant accounts of the stand-in gateway, by the id they sign in with.</summary>
    internal static class Accounts
    {
        public static readonly object Sync = new object();
        private static readonly Dictionary<string, Merchant> ById = new Dictionary<string, Merchant>();

        /// <summary>Opens an empty account that the id and the secret sign in to.</summary>
        public static void Open(string id, string secret)
        {
            lock (Sync)
                ById[id] = new Merchant { Secret = secret };
        }

        /// <summary>The account that the id and the secret sign in to, else null.</summary>
        public static Merchant Find(string id, string secret)
        {
            Merchant merchant;
            return id != null && ById.TryGetValue(id, out merchant) && merchant.Secret == secret ? merchant : null;
        }
    }

    internal partial class Merchant
    {
        public string Secret;
        public readonly Dictionary<string, Card> Cards = new Dictionary<string, Card>();
        public readonly Dictionary<string, Transaction> Transactions = new Dictionary<string, Transaction>();
        private int _counter;

        public string NextId(long start)
        {
            return (start + ++_counter).ToString();
        }

        /// <summary>The card stored under the key, else null.</summary>
        public Card FindCard(string key)
        {
            Card card;
            return key != null && Cards.TryGetValue(key, out card) ? card : null;
        }

        public Transaction Find(string transactionId)
        {
            Transaction transaction;
            return transactionId != null && Transactions.TryGetValue(transactionId, out transaction) ? transaction : null;
        }

        /// <summary>Keeps a new transaction; with a letter, its authorization code is the letter and the id's last five digits.</summary>
        public Transaction Add(Transaction transaction, string letter)
        {
            if (letter != null)
                transaction.AuthCode = letter + transaction.Id.Substring(transaction.Id.Length - 5);
            Transactions.Add(transaction.Id, transaction);
            return transaction;
        }
    }

    internal partial class Card
    {
        /// <summary>Id is the key the card is stored under.</summary>
        public string Id, Reference, Number, SecurityCode, First, Last, Email, Street, City, State, Zip, Country;
        public int Month, Year;

        /// <summary>A card is valid to the end of its expiry month.</summary>
        public DateTime Expiration { get { return new DateTime(Year, Month, 1).AddMonths(1).AddDays(-1); } }

        /// <summary>Refuses (throws) a new card whose number fails its check digit or that has expired.</summary>
        public void CheckNew(string invalidNumber, string expired)
        {
            if (!PassesCheckDigit(Number))
                throw new InvalidOperationException(invalidNumber);
            if (Month < 1 || Month > 12 || Expiration < DateTime.Today)
                throw new InvalidOperationException(expired);
        }

        /// <summary>At least twelve digits whose check digit (Luhn) is right.</summary>
        private static bool PassesCheckDigit(string number)
        {
            if (string.IsNullOrEmpty(number) || number.Length < 12 || !number.All(char.IsDigit))
                return false;
            int sum = 0;
            for (int i = 0; i < number.Length; i++)
            {
                int digit = number[number.Length - 1 - i] - '0';
                if (i % 2 == 1)
                    digit = digit * 2 > 9 ? digit * 2 - 9 : digit * 2;
                sum += digit;
            }
            return sum % 10 == 0;
        }
    }

    internal partial class Transaction
    {
        public string Id, OrderId, AuthCode, Currency;
        public Card Card;
        public decimal Amount, Captured, Refunded;
        public bool Voided, IsRefund;
        public DateTime Time;

        /// <summary>A capture or a refund, not voided, counts as settled from the day after.</summary>
        public bool IsSettled { get { return !Voided && (Captured != 0 || IsRefund) && Time.Date < DateTime.Today; } }

        /// <summary>An authorization that is neither captured nor voided.</summary>
        public bool IsOpenAuthorization { get { return !IsRefund && !Voided && Captured == 0; } }

        /// <summary>A capture that is not voided.</summary>
        public bool IsRefundable { get { return !IsRefund && !Voided && Captured != 0; } }

        /// <summary>A capture takes a positive amount up to the authorized one.</summary>
        public bool CanCapture(decimal amount)
        {
            return amount > 0 && amount <= Amount;
        }

        /// <summary>A refund takes a positive amount up to what is left of the capture.</summary>
        public bool CanRefund(decimal amount)
        {
            return amount > 0 && amount <= Captured - Refunded;
        }
    }
}
