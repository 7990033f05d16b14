/*
 * Per employee team or role: keep, add or update, or remove.
 */
namespace MasterDataManager.EmployeeMasterDataManager.Model
{
    public enum EmployeeTeamAndRoleAction
    {
        DoNotChange = 1,
        UpdateOrAddIfNotAlreadyMember = 2,
        RemoveIfMember = 3
    }
}
