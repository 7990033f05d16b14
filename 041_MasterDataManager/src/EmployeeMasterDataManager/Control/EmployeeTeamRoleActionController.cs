/*
 * Builds the team role choice list with Member and Leader keys formatted with the invariant
 * culture. Unlike the other lists, it has no do-not-change entry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MasterDataManager.EmployeeMasterDataManager.Model;

namespace MasterDataManager.EmployeeMasterDataManager.Control
{
    public class EmployeeTeamRoleActionController
    {
        public static Dictionary<string, string> GetEmployeeTeamRoleAsValidValues()
        {
            return new Dictionary<string, string>
                {
                    {Convert.ToInt32(EmployeeTeamRole.Member).ToString(CultureInfo.InvariantCulture), LRF.Translation.Member},
                    {Convert.ToInt32(EmployeeTeamRole.Leader).ToString(CultureInfo.InvariantCulture), LRF.Translation.Leader}
                };
        }
    }
}
