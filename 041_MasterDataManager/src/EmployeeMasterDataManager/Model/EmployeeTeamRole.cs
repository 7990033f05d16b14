/*
 * An employee's role in a team: member or leader.
 */
namespace MasterDataManager.EmployeeMasterDataManager.Model
{
    public enum EmployeeTeamRole
    {
        Member = 1,
        Leader = 2
    }
}
