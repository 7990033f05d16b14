/*
 * Maps an object type code string to a display name taken from the Translation class, using a
 * switch over six fixed codes.
 */
namespace alsaNia.Shared.Model
{
    using LRF;

    public static class ObjectTypeTranslated
    {
        public static string GetTranslated(string objectType)
        {
            // The fallback text is returned for any code the switch does not list, including null,
            // because string cases match exactly; for example, "017" returns "Unknown object type"
            // rather than the "17" entry.
            string getTranslated = "Unknown object type";

            switch (objectType)
            {
                case "17":
                   getTranslated = Translation.SalesOrder;
                    break;
                case "15":
                   getTranslated = Translation.Delivery;
                    break;
                case "13":
                   getTranslated = Translation.ARInvoice;
                    break;
                case "203":
                    getTranslated = Translation.ARDownPaymentInvoice;
                    break;
                case "14":
                   getTranslated = Translation.ArCreditMemo;
                    break;
                case "24":
                   getTranslated = Translation.IncommingPayment;
                    break;
            }

            return getTranslated;
        }
    }
}
