/*
 * Looks up business partner data in the company database through parameterized single-value
 * queries. IsCustomer and IsSupplier read the CardType column of OCRD for one card code and map
 * its one-letter value to a BoCardTypes member. The GetCardCodeFrom methods each map the key of an
 * activity, down payment, payment, sales opportunity or service call to the partner code stored on
 * that record. Every call runs one query through the data layer instance returned by
 * DataLayerHelper, and nothing is cached between calls.
 */
using SAPbobsCOM;
using SBO.DataAccess;

namespace B1Search.Control
{
    public static class BusinessPartnerController
    {
        public static bool IsCustomer(string cardCode)
        {
            return (GetBpTypeFromBpCode(cardCode) == BoCardTypes.cCustomer);
        }

        public static bool IsSupplier(string cardCode)
        {
            return (GetBpTypeFromBpCode(cardCode) == BoCardTypes.cSupplier);
        }

        /// <summary>
        /// Maps "C", "S" and "L" to customer, supplier and lead. Any other value throws
        /// ApplicationException, so IsCustomer and IsSupplier throw instead of returning false for
        /// such a card code.
        /// </summary>
        private static BoCardTypes GetBpTypeFromBpCode(string cardCode)
        {
            var dataLayerCommand = new DataLayerCommand("SELECT CardType FROM OCRD WHERE CardCode = @CardCode");
            dataLayerCommand.AddParameter("@CardCode", cardCode);
            string cardTypeString = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(dataLayerCommand);

            switch (cardTypeString)
            {
                case "C":
                    return BoCardTypes.cCustomer;
                case "S":
                    return BoCardTypes.cSupplier;
                case "L":
                    return BoCardTypes.cLid;
                default:
                    throw new System.ApplicationException("Unknown card type for card code: " + cardCode);
            }
        }

        public static string GetCardCodeFromActivity(string objectKey)
        {
            return GetValueForObjectKey("SELECT CardCode FROM OCLG WHERE ClgCode = @ObjectKey", objectKey);
        }

        public static string GetCardCodeFromPurchaseDownPayment(string objectKey)
        {
            return GetValueForObjectKey("SELECT CardCode FROM ODPO WHERE DocEntry = @ObjectKey", objectKey);
        }

        public static string GetCardCodeFromSalesDownPayment(string objectKey)
        {
            return GetValueForObjectKey("SELECT CardCode FROM ODPI WHERE DocEntry = @ObjectKey", objectKey);
        }

        public static string GetCardCodeFromIncomingPayment(string objectKey)
        {
            return GetValueForObjectKey("SELECT CardCode FROM ORCT WHERE DocEntry = @ObjectKey", objectKey);
        }

        public static string GetCardCodeFromOutgoingPayment(string objectKey)
        {
            return GetValueForObjectKey("SELECT CardCode FROM OVPM WHERE DocEntry = @ObjectKey", objectKey);
        }

        public static string GetCardCodeFromSalesOpportunity(string objectKey)
        {
            return GetValueForObjectKey("SELECT CardCode FROM OOPR WHERE OpprId = @ObjectKey", objectKey);
        }

        public static string GetCardCodeFromServiceCall(string objectKey)
        {
            // Service calls keep the partner in the customer column and are keyed by callID,
            // unlike the CardCode columns the other lookups read.
            return GetValueForObjectKey("SELECT customer FROM OSCL WHERE callID = @ObjectKey", objectKey);
        }

        private static string GetValueForObjectKey(string query, string objectKey)
        {
            var dataLayerCommand = new DataLayerCommand(query);
            dataLayerCommand.AddParameter("@ObjectKey", objectKey);
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(dataLayerCommand);
        }
    }
}
