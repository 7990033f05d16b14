/*
 * Looks up a business partner's currency in OCRD by card code, escaping the code with
 * PrepareAsSqlValue before embedding it as an N-prefixed literal.
 */
namespace RecurringInvoices.Controller
{
    using Elderix.Utilities;

    using SBO.DataAccess;

    public static class BusinessPartnerController
    {
        public static string GetCurrency(string cardCode)
        {
            string sqlQuery = @"SELECT Currency FROM OCRD WHERE CardCode=N'" + StringHelper.PrepareAsSqlValue(cardCode) + "'";

            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(sqlQuery);
        }
    }
}
