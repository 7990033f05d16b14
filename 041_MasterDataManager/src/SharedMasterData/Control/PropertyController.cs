/*
 * Reads every row of the named table into Property objects, taking the first column as an integer
 * and the second as a string, and always closes the record set afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using MasterDataManager.SharedMasterData.Model;
using SAPbobsCOM;
using SBO;
using SBO.QuariFen;
using SBO.DataAccess;
using SBO.DI;

namespace MasterDataManager.SharedMasterData.Control
{
    public static class PropertyController
    {
        public static List<Property> GetProperties(string table)
        {
            var properties = new List<Property>();
            string sql = "SELECT * FROM " + table;

            var rs = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sql, QueryParsingOptions.NoParsing);
            try
            {
                // Select is lazy, so AddRange must consume it here, before the record set is
                // closed in the finally block.
                properties.AddRange(rs.Rows.Select(row => new Property(row.GetValueAsInteger(0), row.GetValueAsString(1))));
            }
            finally
            {
                rs.Close();
            }

            return properties;
        }
    }
}
