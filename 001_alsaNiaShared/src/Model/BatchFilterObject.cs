/*
 * Holds the card code and the posting and due date ranges used to filter batch lists.
 */
using System;

namespace alsaNia.Shared.Model
{
    public class BatchFilterObject
    {

        public string CardCode { get; set; }
        public DateTime PostingFromDate { get; set; }
        public DateTime PostingToDate { get; set; }
        public DateTime DueFromDate { get; set; }
        public DateTime DueToDate { get; set; }

        public BatchFilterObject(string cardCode, DateTime postingFromDate, DateTime postingToDate, DateTime dueFromDate, DateTime dueToDate)
        {
            CardCode = cardCode;
            PostingFromDate = postingFromDate;
            PostingToDate = postingToDate;
            DueFromDate = dueFromDate;
            DueToDate = dueToDate;
        }

        /// <summary>
        /// Sets all four dates to DateTime.MinValue, the same value a default DateTime holds, and
        /// leaves CardCode null; callers fill in what they need through the public setters.
        /// </summary>
        public BatchFilterObject()
        {
            PostingFromDate = DateTime.MinValue;
            PostingToDate = DateTime.MinValue;
            DueFromDate = DateTime.MinValue;
            DueToDate = DateTime.MinValue;
        }
    }
}
