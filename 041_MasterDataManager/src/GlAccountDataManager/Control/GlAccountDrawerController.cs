/*
 * Returns the top-level chart-of-accounts entries (OACT rows with no parent account) as an account
 * code to account name map, read in account code order.
 */
using System.Collections.Generic;
using Elderix.Utilities;
using SBO.DataAccess;

namespace MasterDataManager.GlAccountDataManager.Control
{
    public static class GlAccountDrawerController
    {
        public static Dictionary<string, string> GetDrawers()
        {
            var sq = new SqlBuilder();
            sq.AppendFormat("SELECT");
            sq.AppendFormat("AcctCode,");
            sq.AppendFormat("AcctName");
            sq.AppendFormat("FROM");
            sq.AppendFormat("OACT");
            sq.AppendFormat("WHERE");
            // A NULL and an empty FatherNum both count as "no parent", so either kind of top-level
            // row is returned.
            sq.AppendFormat("ISNULL(FatherNum, '') = ''");
            sq.AppendFormat("ORDER BY");
            sq.AppendFormat("AcctCode");

            IDataLayerCommand cmd = new DataLayerCommand(sq.ToString());
            var drawers = new Dictionary<string, string>();

            using (var r = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(cmd))
            {
                foreach (var row in r.Rows)
                {
                    // Dictionary.Add throws ArgumentException if the same AcctCode comes back
                    // twice, instead of silently overwriting it.
                    drawers.Add(row.GetValueAsString("AcctCode"), row.GetValueAsString("AcctName"));
                }
            }

            return drawers;
        }
    }
}
