/*
 * For one top-level drawer account, returns the non-postable accounts under it as a code to
 * display-name map, ordered by GrpLine. The accounts are those with the same GroupMask and a
 * parent account. Each name is prefixed with one '>' per level, so a list can show the hierarchy
 * as indentation.
 */
using System.Collections.Generic;
using Elderix.Utilities;
using SBO.DataAccess;

namespace MasterDataManager.GlAccountDataManager.Control
{
    public static class GlAccountLevelController
    {
        public static Dictionary<string, string> GetLevels(string drawer)
        {
            var sq = new SqlBuilder();
            sq.AppendFormat("SELECT ");
            sq.AppendFormat("T0.AcctCode, ");
            sq.AppendFormat("T0.AcctName, ");
            // The stored level is shifted down by two, so the shallowest non-postable accounts
            // under a drawer get little or no prefix.
            sq.AppendFormat("T0.Levels-2 AS 'Level'");
            sq.AppendFormat("FROM OACT T0");
            // If the drawer code does not exist, the subquery yields NULL, the comparison matches
            // nothing, and an empty map is returned.
            sq.AppendFormat("WHERE GroupMask = (SELECT TS0.GroupMask FROM OACT TS0 WHERE TS0.AcctCode = @Drawer)");
            sq.AppendFormat("AND T0.Postable = 'N'");
            sq.AppendFormat("AND T0.FatherNum IS NOT NULL ");
            sq.AppendFormat("ORDER BY T0.GrpLine");

            IDataLayerCommand cmd = new DataLayerCommand(sq.ToString());
            cmd.AddParameter("@Drawer", drawer);

            var levels = new Dictionary<string, string>();

            using (var r = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(cmd))
            {
                foreach (var row in r.Rows)
                {
                    var level = row.GetValueAsInteger("Level");
                    var accountName = row.GetValueAsString("AcctName");
                    // PadLeft to length plus level adds exactly level '>' characters; for example
                    // Level 2 and "Cash" give PadLeft(6, '>') = ">>Cash", and Level 0 leaves the
                    // name unchanged.
                    accountName = accountName.PadLeft(accountName.Length + level, '>');
                    levels.Add(row.GetValueAsString("AcctCode"), accountName);
                }
            }

            return levels;
        }
    }
}
