/*
 * Holds the role and team memberships to apply, one entry per role or team with the action chosen
 * for it. The role and team controllers build the starting lists with DoNotChange on every entry.
 * Unlike the other sections, both the lists and their entries have public setters, so entries can
 * be edited in place.
 */
using System.Collections.Generic;

namespace MasterDataManager.EmployeeMasterDataManager.Model
{
    public class EmployeeManagerSettingsMembership
    {
        public List<EmployeeRole> Roles { get; set; }
        public List<EmployeeTeam> Teams { get; set; }

        public EmployeeManagerSettingsMembership(List<EmployeeRole> roles, List<EmployeeTeam> teams)
        {
            Roles = roles;
            Teams = teams;
        }
    }

    public class EmployeeRole
    {
        public int RoleId { get; set; }
        public EmployeeTeamAndRoleAction Action { get; set; }

        public EmployeeRole(EmployeeTeamAndRoleAction action, int roleId)
        {
            Action = action;
            RoleId = roleId;
        }
    }

    public class EmployeeTeam
    {
        public int TeamId { get; set; }
        public EmployeeTeamRole TeamRole { get; set; }
        public EmployeeTeamAndRoleAction Action { get; set; }

        public EmployeeTeam(EmployeeTeamAndRoleAction action, int teamId, EmployeeTeamRole teamRole)
        {
            Action = action;
            TeamId = teamId;
            TeamRole = teamRole;
        }
    }
}
