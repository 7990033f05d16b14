/*
 * Reads a payment term's volume discount percentage from OCTG, matching the code against GroupNum
 * as a quoted string.
 */
using RecurringInvoices.Model;
using SBO.DataAccess;

namespace RecurringInvoices.Controller
{
    public static class PaymentTermController
    {
        public static double GetDiscountPercentage(int paymentTermCode)
        {
            return DataLayerHelper.GetBestPossibleDataLayerInstance()
                .GetValueAsDouble("SELECT VolumDscnt FROM OCTG WHERE GroupNum = '" + paymentTermCode + "'");
        }
    }
}
