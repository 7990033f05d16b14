/*
 * One processed transaction line: batch number, amount, currency and transfer reference.
 * RamtoolTransferLine.SumOfAllLines adds up the Amount of these lines.
 */
namespace alsaNia.Shared.Model.Ramtool
{
    public class RamtoolProcessedTransactionsLine
    {
        public string BatchNo { get; set; }
        public decimal Amount { get; set; }
        public string Currency { get; set; }
        public string TransferRef { get; set; }

        public RamtoolProcessedTransactionsLine(string batchNo, decimal amount, string currency, string transferRef)
        {
            BatchNo = batchNo;
            Amount = amount;
            Currency = currency;
            TransferRef = transferRef;
        }
    }
}
