/*
 * Distinguishes system permissions from user permissions, numbered from 1.
 */
namespace MasterDataManager.AuthorizationManager.Model
{
    public enum PermissionType
    {
        SystemPermission = 1,
        UserPermission = 2
    }
}
