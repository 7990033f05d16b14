/*
 * Settings for payment imports: the incoming payments account, the fee account and the import
 * folder, set once through the constructor and read-only from outside.
 */
namespace alsaNia.Shared.Model
{
    public class PaymentsImportObject
    {
        public string IncommingPaymentsAccount { get; private set; }

        public string FeeAccount { get; private set; }

        public string ImportFolder { get; private set; }

        public PaymentsImportObject(string incommingPaymentsAccount, string feeAccount, string importFolder)
        {
            this.IncommingPaymentsAccount = incommingPaymentsAccount;
            this.FeeAccount = feeAccount;
            this.ImportFolder = importFolder;
        }
    }
}
