/*
 * Holds one line with a date, name, currency, amount, reference number, card type, batch number
 * and line type. All properties are publicly settable, and the constructor only copies its eight
 * arguments.
 */
using System;

namespace alsaNia.Shared.Model.Ramtool
{
    public class FoundingAccountLine
    {
        public DateTime Date { get; set; }
        public string Name { get; set; }
        public string Currency { get; set; }
        public decimal Amount { get; set; }
        public string ReferenceNo { get; set; }
        public string CardType { get; set; }
        public string BatchNo { get; set; }
        /// <summary>
        /// The RamtoolFoundingAccountLineType enum tells the kinds of line apart.
        /// </summary>
        public RamtoolFoundingAccountLineType LineType { get; set; }

        public FoundingAccountLine(DateTime date, string name, string currency, decimal amount, string referenceNo, string cardType, string batchNo, RamtoolFoundingAccountLineType lineType)
        {
            Date = date;
            Name = name;
            Currency = currency;
            Amount = amount;
            ReferenceNo = referenceNo;
            CardType = cardType;
            BatchNo = batchNo;
            LineType = lineType;
        }
    }
}
