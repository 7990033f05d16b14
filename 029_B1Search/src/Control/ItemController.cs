/*
 * Reads the item code of a production order by its DocEntry with one SQL query, doubling single
 * quotes in the key before splicing it into the quoted literal.
 */
using SBO.DataAccess;

namespace B1Search.Control
{
    public static class ItemController
    {
        public static string GetItemCodeFromProduction(string objectKey)
        {
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(string.Format("SELECT ItemCode FROM OWOR WHERE DocEntry = '{0}'", EscapeSqlValue(objectKey)));
        }

        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
