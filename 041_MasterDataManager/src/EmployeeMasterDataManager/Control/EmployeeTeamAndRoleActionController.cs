/*
 * Builds choice lists of team and role actions, keyed by the EmployeeTeamAndRoleAction integer as
 * a string.
 */
using System.Collections.Generic;
using MasterDataManager.EmployeeMasterDataManager.Model;

namespace MasterDataManager.EmployeeMasterDataManager.Control
{
    public class EmployeeTeamAndRoleActionController
    {
        /// <summary>
        /// Offers all three actions: do not change, add if not already a member, and remove if
        /// member.
        /// </summary>
        public static Dictionary<string, string> GetEmployeeRoleActionAsValidValues()
        {
            return new Dictionary<string, string>
                {
                    {((int) EmployeeTeamAndRoleAction.DoNotChange).ToString(), LRF.Translation.DoNotChangeThisField},
                    {((int) EmployeeTeamAndRoleAction.UpdateOrAddIfNotAlreadyMember).ToString(), LRF.Translation.AddIfNotAlreadyAMember},
                    {((int) EmployeeTeamAndRoleAction.RemoveIfMember).ToString(), LRF.Translation.RemoveIfMember},
                };
        }

        /// <summary>
        /// Offers only do not change and update-or-add. It uses the same
        /// UpdateOrAddIfNotAlreadyMember key as the full list, but with a label that also mentions
        /// updating.
        /// </summary>
        public static Dictionary<string, string> GetEmployeeRoleActionAsValidValuesWUpdate()
        {
            return new Dictionary<string, string>
                {
                    {((int) EmployeeTeamAndRoleAction.DoNotChange).ToString(), LRF.Translation.DoNotChangeThisField},
                    {((int) EmployeeTeamAndRoleAction.UpdateOrAddIfNotAlreadyMember).ToString(), LRF.Translation.UpdateOrAddIfNotAlreadyAMember}
                };
        }
    }
}
