/*
 * Holds the accounting settings of a business partner as one immutable value: the constructor
 * takes every setting and stores it, and the read-only properties hand each one back unchanged.
 * Most settings come as a pair, an account string followed by a bool of the same name ending in
 * "Change", while BlockDunningLetters, TaxGroup and TaxStatus stand alone. No method here reads,
 * checks or combines the values, so any rule that ties an account to its flag lives in the code
 * that builds or consumes the object.
 */
using MasterDataManager.SharedMasterData.Model;

namespace MasterDataManager.BusinessPartnerMasterDataManager.Model
{
    /// <summary>
    /// Outside code cannot alter an instance after construction, since every property has a private
    /// setter and no method writes to them.
    /// </summary>
    public class BusinessPartnerAccounting
    {
        /// <summary>
        /// Arguments are copied one to one into the property of the same name, with no validation.
        /// A null or empty account string is stored as given, and each int or bool keeps whatever
        /// value the caller passed. The parameter list is long and positional, so when adding a
        /// setting keep the account and its Change flag adjacent and update every call site in the
        /// same order, because two neighbouring strings or bools can be swapped without a compile
        /// error.
        /// </summary>
        public BusinessPartnerAccounting(int blockDunningLetters, string downPaymentClearingAcct, bool downPaymentClearingAcctChange, string accountReceivablePayableAcct, bool accountReceivablePayableAcctChange, string downPaymentAccount, bool downPaymentAccountChange, string assetsAccount, bool assetsAccountChange, string billOfExchangeAccountReceivable, bool billOfExchangeAccountReceivableChange, string billOfExchangeAccountPayable, bool billOfExchangeAccountPayableChange, string billOfExchangeOnCollection, bool billOfExchangeOnCollectionChange, string billOfExchangePresentation, bool billOfExchangePresentationChange, string assetsBillOfExchangeAccountPayable, bool assetsBillOfExchangeAccountPayableChange, string billOfExchangeDiscountedAccount, bool billOfExchangeDiscountedAccountChange, string unpaidBillOfExchangeAccount, bool unpaidBillOfExchangeAccountChange, string doubtfulDebtsAccount, bool doubtfulDebtsAccountChange, string domesticAccount, bool domesticAccountChange, string foreignAccount, bool foreignAccountChange, string taxGroup, int taxStatus)
        {
            this.BlockDunningLetters = blockDunningLetters;
            this.DownPaymentClearingAcct = downPaymentClearingAcct;
            this.DownPaymentClearingAcctChange = downPaymentClearingAcctChange;
            this.AccountReceivablePayableAcct = accountReceivablePayableAcct;
            this.AccountReceivablePayableAcctChange = accountReceivablePayableAcctChange;
            this.DownPaymentAccount = downPaymentAccount;
            this.DownPaymentAccountChange = downPaymentAccountChange;
            this.AssetsAccount = assetsAccount;
            this.AssetsAccountChange = assetsAccountChange;
            this.BillOfExchangeAccountReceivable = billOfExchangeAccountReceivable;
            this.BillOfExchangeAccountReceivableChange = billOfExchangeAccountReceivableChange;
            this.BillOfExchangeAccountPayable = billOfExchangeAccountPayable;
            this.BillOfExchangeAccountPayableChange = billOfExchangeAccountPayableChange;
            this.BillOfExchangeOnCollection = billOfExchangeOnCollection;
            this.BillOfExchangeOnCollectionChange = billOfExchangeOnCollectionChange;
            this.BillOfExchangePresentation = billOfExchangePresentation;
            this.BillOfExchangePresentationChange = billOfExchangePresentationChange;
            this.AssetsBillOfExchangeAccountPayable = assetsBillOfExchangeAccountPayable;
            this.AssetsBillOfExchangeAccountPayableChange = assetsBillOfExchangeAccountPayableChange;
            this.BillOfExchangeDiscountedAccount = billOfExchangeDiscountedAccount;
            this.BillOfExchangeDiscountedAccountChange = billOfExchangeDiscountedAccountChange;
            this.UnpaidBillOfExchangeAccount = unpaidBillOfExchangeAccount;
            this.UnpaidBillOfExchangeAccountChange = unpaidBillOfExchangeAccountChange;
            this.DoubtfulDebtsAccount = doubtfulDebtsAccount;
            this.DoubtfulDebtsAccountChange = doubtfulDebtsAccountChange;
            this.DomesticAccount = domesticAccount;
            this.DomesticAccountChange = domesticAccountChange;
            this.ForeignAccount = foreignAccount;
            this.ForeignAccountChange = foreignAccountChange;
            this.TaxGroup = taxGroup;
            this.TaxStatus = taxStatus;
        }

        /// <summary>
        /// Kept as an int rather than a bool, so any integer the caller supplies is stored, not
        /// only 0 or 1.
        /// </summary>
        public int BlockDunningLetters { get; private set; }
        public string DownPaymentClearingAcct { get; private set; }
        /// <summary>
        /// Travels with DownPaymentClearingAcct; the same account-then-flag pairing repeats down to
        /// ForeignAccountChange.
        /// </summary>
        public bool DownPaymentClearingAcctChange { get; private set; }
        public string AccountReceivablePayableAcct { get; private set; }
        public bool AccountReceivablePayableAcctChange { get; private set; }
        public string DownPaymentAccount { get; private set; }
        public bool DownPaymentAccountChange { get; private set; }
        public string AssetsAccount { get; private set; }
        public bool AssetsAccountChange { get; private set; }
        public string BillOfExchangeAccountReceivable { get; private set; }
        public bool BillOfExchangeAccountReceivableChange { get; private set; }
        public string BillOfExchangeAccountPayable { get; private set; }
        public bool BillOfExchangeAccountPayableChange { get; private set; }
        public string BillOfExchangeOnCollection { get; private set; }
        public bool BillOfExchangeOnCollectionChange { get; private set; }
        public string BillOfExchangePresentation { get; private set; }
        public bool BillOfExchangePresentationChange { get; private set; }
        public string AssetsBillOfExchangeAccountPayable { get; private set; }
        public bool AssetsBillOfExchangeAccountPayableChange { get; private set; }
        public string BillOfExchangeDiscountedAccount { get; private set; }
        public bool BillOfExchangeDiscountedAccountChange { get; private set; }
        public string UnpaidBillOfExchangeAccount { get; private set; }
        public bool UnpaidBillOfExchangeAccountChange { get; private set; }
        public string DoubtfulDebtsAccount { get; private set; }
        public bool DoubtfulDebtsAccountChange { get; private set; }
        public string DomesticAccount { get; private set; }
        public bool DomesticAccountChange { get; private set; }
        public string ForeignAccount { get; private set; }
        public bool ForeignAccountChange { get; private set; }
        /// <summary>
        /// TaxGroup and TaxStatus close the list and, unlike the accounts above, have no
        /// accompanying Change flag.
        /// </summary>
        public string TaxGroup { get; private set; }
        public int TaxStatus { get; private set; }
    }
}
