/*
 * Where authorization settings come from: a file or a user.
 */
namespace MasterDataManager.AuthorizationManager.Model
{
    public enum AuthorizationSource
    {
        File = 1,
        User = 2
    }
}
