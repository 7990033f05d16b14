/*
 * Holds a business partner's payment system settings: two payment method codes as strings and two
 * int settings. The constructor stores them and they are read-only afterwards.
 */
namespace MasterDataManager.BusinessPartnerMasterDataManager.Model
{
    public class BusinessPartnerPaymentSystem
    {
        public BusinessPartnerPaymentSystem(int collectionAuthorization, string defaultPaymentMethodIn, string defaultPaymentMethodOut, int singlePayment)
        {
            this.CollectionAuthorization = collectionAuthorization;
            this.DefaultPaymentMethodIn = defaultPaymentMethodIn;
            this.DefaultPaymentMethodOut = defaultPaymentMethodOut;
            this.SinglePayment = singlePayment;
        }

        /// <summary>
        /// An int, so values other than 0 and 1 pass through unchecked; the same holds for
        /// SinglePayment.
        /// </summary>
        public int CollectionAuthorization { get; private set; }

        public string DefaultPaymentMethodIn { get; private set; }

        public string DefaultPaymentMethodOut { get; private set; }

        public int SinglePayment { get; private set; }
    }
}
