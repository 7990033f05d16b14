/*
 * Holds one transfer with its date, bank reference, currency, amount and total fee, together with
 * the processed lines matched to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace alsaNia.Shared.Model.Ramtool
{
    public class RamtoolTransferLine
    {
        public DateTime TransferData { get; set; }
        public string BankReferenceNo { get; set; }
        public string Currency { get; set; }
        public decimal TransferAmount { get; set; }
        public decimal TotalFee { get; set; }
        public List<RamtoolProcessedTransactionsLine> MatchingLines { get; set; }

        /// <summary>
        /// Recomputed on each read by summing the MatchingLines amounts. Lines of 40 and 60 give
        /// 100, an empty list gives 0, and a null list makes the read throw.
        /// </summary>
        public decimal SumOfAllLines => MatchingLines.Sum(x => x.Amount);

        public RamtoolTransferLine()
        {
            MatchingLines = new List<RamtoolProcessedTransactionsLine>();
        }
    }
}
