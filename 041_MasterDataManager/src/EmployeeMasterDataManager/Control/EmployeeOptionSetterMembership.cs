/*
 * Applies the role and team membership rules from the membership settings to one employee. Each
 * rule in Roles is matched by role ID against the employee's role lines and then cleared or added
 * according to its action. These role edits stay on the passed employee object, and nothing here
 * saves it. Each rule in Teams instead loads that team, adds, updates or deletes the employee's
 * member line, and saves the team at once. Team changes therefore commit one team at a time, while
 * role changes wait for whoever saves the employee.
 */
using MasterDataManager.EmployeeMasterDataManager.Model;
using SAPbobsCOM;
using MasterDataManager.SharedMasterData.Model;
using SBO.DI;

namespace MasterDataManager.EmployeeMasterDataManager.Control
{
    public class EmployeeOptionSetterMembership
    {
        private readonly EmployeeManagerSettingsMembership _membership;

        public EmployeeOptionSetterMembership(EmployeeManagerSettingsMembership membership)
        {
            _membership = membership;
        }

        public void SetRole(EmployeesInfo emp)
        {
            var rolesInfo = emp.EmployeeRolesInfo;
            foreach (var employeeRole in _membership.Roles)
            {
                var roleId = employeeRole.RoleId;
                var alreadyPresent = false;
                // Linear scan of the role lines; on a match the break leaves the cursor on the
                // matching line, and the removal below relies on that.
                for (int i = 0; i < rolesInfo.Count; i++)
                {
                    rolesInfo.SetCurrentLine(i);
                    if (rolesInfo.RoleID == roleId)
                    {
                        alreadyPresent = true;
                        break;
                    }
                }

                if (alreadyPresent && employeeRole.Action == EmployeeTeamAndRoleAction.RemoveIfMember)
                {
                    // The found line is marked with -1 rather than deleted; the add branch treats
                    // a line holding -1 or 0 as free.
                    rolesInfo.RoleID = -1;
                }
                else if (!alreadyPresent && employeeRole.Action == EmployeeTeamAndRoleAction.UpdateOrAddIfNotAlreadyMember)
                {
                    if (rolesInfo.RoleID != 0 && rolesInfo.RoleID != -1)
                    {
                        rolesInfo.Add();
                    }
                    rolesInfo.RoleID = employeeRole.RoleId;
                    rolesInfo.EmployeeID = emp.EmployeeID;
                }
            }
        }

        public void SetTeam(EmployeesInfo emp, ResultEntryCollection resultEntryCollection)
        {
            foreach (var employeeTeam in _membership.Teams)
            {
                var teams = SBO.DI.B1BusinessObjects.Teams.GetByKey(employeeTeam.TeamId);
                var employeeFound = false;
                // The match index is kept so that the role or delete step can move back to that
                // member line.
                var employeeFoundLine = -1;
                for (int i = 0; i < teams.TeamMembers.Count; i++)
                {
                    teams.TeamMembers.SetCurrentLine(i);
                    if (teams.TeamMembers.EmployeeID == emp.EmployeeID)
                    {
                        employeeFound = true;
                        employeeFoundLine = i;
                        break;
                    }
                }

                if (EmployeeTeamAndRoleAction.UpdateOrAddIfNotAlreadyMember == employeeTeam.Action)
                {
                    if (!employeeFound && teams.TeamMembers.EmployeeID != emp.EmployeeID)
                    {
                        teams.TeamMembers.Add();
                        teams.TeamMembers.EmployeeID = emp.EmployeeID;
                        // Add appends, so the new line's index is Count - 1.
                        employeeFoundLine = teams.TeamMembers.Count - 1;
                    }
                    teams.TeamMembers.SetCurrentLine(employeeFoundLine);
                    // A TeamRole that is neither Leader nor Member leaves RoleInTeam as it was.
                    if (employeeTeam.TeamRole == EmployeeTeamRole.Leader)
                    {
                        teams.TeamMembers.RoleInTeam = BoRoleInTeam.rit_Leader;
                    }
                    else if(employeeTeam.TeamRole == EmployeeTeamRole.Member)
                    {
                        teams.TeamMembers.RoleInTeam = BoRoleInTeam.rit_Member;
                    }
                }
                else if (employeeFound && EmployeeTeamAndRoleAction.RemoveIfMember == employeeTeam.Action)
                {
                    teams.TeamMembers.SetCurrentLine(employeeFoundLine);
                    teams.TeamMembers.Delete();
                }
                // Update runs even when no change was made, for example when nothing was removed. A
                // failure is logged with the error text, and the loop goes on to the next team.
                if(teams.Update() != 0)
                {
                    resultEntryCollection.Add(new ResultEntry(false,
                        GetLastError.ErrorNumberAndDescription,
                        emp.EmployeeID.ToString(),
                        EmployeeManagerController.GetEmployeeName(emp)));
                }
            }
        }
    }
}
