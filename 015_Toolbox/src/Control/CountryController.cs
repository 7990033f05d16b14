/*
 * Returns the Country of the business partner with the given CardCode, passing the code through
 * StringHelper.PrepareAsSqlValue before it is placed into the N'' literal.
 */
using Elderix.Utilities;

using SBO.DataAccess;

namespace Toolbox.Control
{
    static class CountryController
    {
        public static string GetCountryFromBusinessPartner(string cardcode)
        {
            string query = string.Format(@"SELECT Country FROM {0} WHERE CardCode = N'{1}'", 
                                         ModelManager.B1Tables.BusinessPartner.TableName, 
                                         StringHelper.PrepareAsSqlValue(cardcode));
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(query);
        }
    }
}
