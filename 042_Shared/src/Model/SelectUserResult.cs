/*
 * Returns a user selection as a read-only pair: the users string and its UserSetting.
 */
using SBO.QuariFen.Model;

namespace Shared.Model
{
    public class SelectUserResult
    {
        public string Users { get; }

        public UserSetting UserSetting { get; }

        public SelectUserResult(string users, UserSetting userSetting)
        {
            Users = users;
            UserSetting = userSetting;
        }
    }
}
