/*
 * Holds the payment terms settings of a business partner as an immutable value filled by one
 * constructor call.
 */
namespace MasterDataManager.BusinessPartnerMasterDataManager.Model
{
    public class BusinessPartnerPaymentTerms
    {
        /// <summary>
        /// Copies fourteen arguments into properties without checks. CommitmentLimit, CreditLimit,
        /// InterestOnArrears and TotalDiscount are doubles, each followed by a Change bool, so keep
        /// each amount and its flag together when editing the list. A negative or NaN amount is
        /// stored as given.
        /// </summary>
        public BusinessPartnerPaymentTerms(int allowPartialDeliveryOnSalesOrder, int allowPartialDeliveryPerRow, double commitmentLimit, bool commitmentLimitChange, double creditLimit, bool creditLimitChange, string dunningTerm, double interestOnArrears, bool interestOnArrearsChange, int paymentTerms, int pricelist, int priority, double totalDiscount, bool totalDiscountChange)
        {
            this.AllowPartialDeliveryOnSalesOrder = allowPartialDeliveryOnSalesOrder;
            this.AllowPartialDeliveryPerRow = allowPartialDeliveryPerRow;
            this.CommitmentLimit = commitmentLimit;
            this.CommitmentLimitChange = commitmentLimitChange;
            this.CreditLimit = creditLimit;
            this.CreditLimitChange = creditLimitChange;
            this.DunningTerm = dunningTerm;
            this.InterestOnArrears = interestOnArrears;
            this.InterestOnArrearsChange = interestOnArrearsChange;
            this.PaymentTerms = paymentTerms;
            this.Pricelist = pricelist;
            this.Priority = priority;
            this.TotalDiscount = totalDiscount;
            this.TotalDiscountChange = totalDiscountChange;
        }

        /// <summary>
        /// The partial delivery settings are ints, not bools, so any integer passed in is kept.
        /// </summary>
        public int AllowPartialDeliveryOnSalesOrder { get; private set; }
        public int AllowPartialDeliveryPerRow { get; private set; }
        public double CommitmentLimit { get; private set; }
        public bool CommitmentLimitChange { get; private set; }
        public double CreditLimit { get; private set; }
        public bool CreditLimitChange { get; private set; }
        /// <summary>
        /// DunningTerm is the only string here and may be null.
        /// </summary>
        public string DunningTerm { get; private set; }
        public double InterestOnArrears { get; private set; }
        public bool InterestOnArrearsChange { get; private set; }
        /// <summary>
        /// PaymentTerms, Pricelist and Priority are int codes with no accompanying Change flag.
        /// </summary>
        public int PaymentTerms { get; private set; }
        public int Pricelist { get; private set; }
        public int Priority { get; private set; }
        public double TotalDiscount { get; private set; }
        public bool TotalDiscountChange { get; private set; }
    }
}
