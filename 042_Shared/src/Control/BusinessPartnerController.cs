/*
 * Returns the CardType of the OCRD row whose CardCode matches, with the code passed through
 * PrepareAsSqlValue and placed in an N'' literal.
 */
namespace Shared.Control
{
    using Elderix.Utilities;
    using SBO;
    using SBO.DataAccess;

    public static class BusinessPartnerController
    {
        public static string GetBpTypeFromCardCode(string bpCode)
        {
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(string.Format("SELECT CardType FROM {0} WHERE CardCode = N'{1}'", "OCRD", bpCode.PrepareAsSqlValue()));
        }
    }
}
