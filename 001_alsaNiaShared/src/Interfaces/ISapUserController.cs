/*
 * Exposes the current SAP user's key as a read-only string.
 */
namespace alsaNia.Shared.Interfaces
{
    public interface ISapUserController
    {
        string CurrentUserKey { get; }
    }
}
