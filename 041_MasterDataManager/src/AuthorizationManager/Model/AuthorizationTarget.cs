/*
 * Where authorization settings are written: a file or users.
 */
namespace MasterDataManager.AuthorizationManager.Model
{
    public enum AuthorizationTarget
    {
        File = 1,
        Users = 2
    }
}
