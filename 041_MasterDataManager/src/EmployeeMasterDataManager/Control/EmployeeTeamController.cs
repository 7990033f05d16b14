/*
 * Reads every team id with one query and wraps each one in an EmployeeTeam set to DoNotChange with
 * the Member role. Each team therefore starts with no action and the member role. An empty result
 * gives an empty list.
 */
using System.Collections.Generic;
using MasterDataManager.EmployeeMasterDataManager.Model;
using SBO;

namespace MasterDataManager.EmployeeMasterDataManager.Control
{
    public class EmployeeTeamController
    {
        public static List<EmployeeTeam> GetEmployeeTeams()
        {
            List<int> teams = SBO.DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance().GetListOfIntegers("SELECT teamID FROM OHTM", QueryParsingOptions.PrameterizeQuery);

            List<EmployeeTeam> employeeTeams = new List<EmployeeTeam>();

            foreach (int team in teams)
            {
                EmployeeTeam t = new EmployeeTeam(EmployeeTeamAndRoleAction.DoNotChange, team, EmployeeTeamRole.Member);
                employeeTeams.Add(t);
            }

            return employeeTeams;
        }
    }
}
