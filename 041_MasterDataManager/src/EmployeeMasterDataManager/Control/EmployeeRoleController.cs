/*
 * Reads every role type id with one query and wraps each one in an EmployeeRole set to
 * DoNotChange. The result is one starting entry per role, with no action chosen. An empty query
 * result gives an empty list.
 */
using System.Collections.Generic;
using MasterDataManager.EmployeeMasterDataManager.Model;
using SBO;

namespace MasterDataManager.EmployeeMasterDataManager.Control
{
    public static class EmployeeRoleController
    {
        public static List<EmployeeRole> GetEmployeeRoles()
        {
            List<int> roles = SBO.DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance().GetListOfIntegers("SELECT typeID FROM OHTY", QueryParsingOptions.PrameterizeQuery);

            List<EmployeeRole> employeeRoles = new List<EmployeeRole>();

            foreach (int role in roles)
            {
                EmployeeRole r = new EmployeeRole(EmployeeTeamAndRoleAction.DoNotChange, role);
                employeeRoles.Add(r);
            }

            return employeeRoles;
        }
    }
}
