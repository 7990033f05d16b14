/*
 * Declares a boolean check of one user string against a string listing users.
 */
namespace alsaNia.Shared.Interfaces
{
    public interface IUserController
    {
        bool IsRelevantForUser(string userToCheck, string stringWithUsers);
    }
}
