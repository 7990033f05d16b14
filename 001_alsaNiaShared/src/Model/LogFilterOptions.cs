/*
 * Carries the criteria for filtering log entries as one bundle. The constructor copies its ten
 * arguments into properties that are get-only, except DocEntry. Nothing here checks that FromDate
 * comes before ToDate or gives empty values special meaning; that is left to whoever reads the
 * options.
 */
namespace alsaNia.Shared.Model
{
    using System;

    public class LogFilterOptions
    {
        public LogFilterOptions(string textSearch, 
            DateTime fromDate, 
            DateTime toDate, 
            int action, 
            string user, 
            string cardCode, 
            string objectType, 
            int docEntry, 
            decimal amount, 
            decimal settledAmount)
        {
            this.TextSearch = textSearch;
            this.FromDate = fromDate;
            this.ToDate = toDate;
            this.Action = action;
            this.User = user;
            this.CardCode = cardCode;
            this.ObjectType = objectType;
            this.DocEntry = docEntry;
            this.Amount = amount;
            this.SettledAmount = settledAmount;
        }

        public string TextSearch { get; }

        public DateTime FromDate { get; }

        public DateTime ToDate { get; }

        public int Action { get; }

        public string User { get; }

        public string CardCode { get; }

        public string ObjectType { get; }

        /// <summary>
        /// DocEntry is the only property with a public setter, so one options object can be reused
        /// with a different document number after it is built.
        /// </summary>
        public int DocEntry { get; set; }

        public decimal Amount { get; }

        public decimal SettledAmount { get; }
    }
}
