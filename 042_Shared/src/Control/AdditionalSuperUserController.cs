/*
 * Decides whether the current user gets super-user rights in this add-on. Browser access never
 * does and a platform super user always does; any other user qualifies only when their lowercased
 * username is in the list stored in the Setup row of @BOY_B1UP_CONFIG. That list is read once and
 * cached until ResetCache.
 */
namespace Shared.Control
{
    using Elderix.Utilities;
    using SBO;
    using SBO.DataAccess;
    using SBO.Enviroment;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    public class AdditionalSuperUserController
    {
        /// <summary>
        /// Null until the first check; holds lowercased usernames with no duplicates.
        /// </summary>
        private static List<string> _cachedSuperUsers;

        public static bool IsCurrentUserB1UPSuperUserAndIsNotBrowserMode()
        {
            if (SBO.QuariFen.Addon.IsBrowserAccess())
            {
                return false;
            }

            if (UserInformation.CurrentUser.IsSuperUser)
            {
                return true;
            }

            if (GetAdditionalSuperUsers().Contains(SBO.Enviroment.UserInformation.CurrentUser.Username.ToLowerInvariant()))
            {
                return true;
            }

            return false;
        }

        public static void ResetCache()
        {
            _cachedSuperUsers = null;
        }

        private static List<string> GetAdditionalSuperUsers()
        {
            // The first call reads the database and later calls reuse the list until ResetCache
            // sets it back to null.
            return _cachedSuperUsers ?? (_cachedSuperUsers = GetFromDatabase());
        }

        private static List<string> GetFromDatabase()
        {
            var query = new StringBuilder();
            query.AppendFormat("SELECT ");
            query.AppendFormat("U_{0} ", "BOY_SUPERUSER");
            // Reads the U_BOY_SUPERUSER column of the single row whose Code is 'Setup'.
            query.AppendFormat("FROM [@BOY_B1UP_CONFIG] WHERE Code = 'Setup'");
            var queryCommand = new DataLayerCommand(query.ToString());

            return GetUsersFromStringWithUsers(DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(queryCommand));
        }

        private static List<string> GetUsersFromStringWithUsers(string stringWithUsers)
        {
            var users = new List<string>();

            // The value is split on ';' with empty parts dropped, group keys are expanded to
            // users, and each name is lowercased and skipped if already present; for example
            // "Manager;;MANAGER" yields the single entry "manager" when neither part is a group
            // key.
            foreach (var userSplit in UserGroupController.TransformUserGroupsKeysIntoUsers(stringWithUsers.Split(new [] { ';' }, System.StringSplitOptions.RemoveEmptyEntries)).Where(userSplit => !users.Contains(userSplit.ToLowerInvariant())))
            {
                users.Add(userSplit.ToLowerInvariant());
            }

            return users;
        }
    }
}
