/*
 * Decides whether an item is shown to a user, based on a semicolon-separated user list and a
 * UserSetting, and reads user codes from OUSR; all comparisons are made in lower case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBO;
using SBO.DataAccess;
using Shared.Model;

namespace Shared.Control
{
    public static class UserController
    {
        /// <summary>
        /// An empty list makes the item relevant for everyone. With OnlyShowForTheseUsers the list
        /// works as an allow list, and any other setting, the default included, treats it as a
        /// block list. For example, with the list "u1;u2" and user "U2", the default setting
        /// returns false.
        /// </summary>
        public static bool IsRelevantForUser(string userToCheck, string stringWithUsers, UserSetting userSetting = UserSetting.Include)
        {
            if (stringWithUsers == string.Empty)
            {
                return true;
            }

            List<string> users = GetUsersFromStringWithUsers(stringWithUsers);
            if (userSetting == UserSetting.OnlyShowForTheseUsers)
            {
                if (users.Contains(userToCheck.ToLowerInvariant()))
                {
                    return true;
                }
            }
            else
            {
                if(!users.Contains(userToCheck.ToLowerInvariant()))
                {
                    return true;
                }
            }

            return false;
        }

        public static List<string> GetAllUsersLowerCase()
        {
            List<string> users = new List<string>();

            IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords("SELECT USER_CODE FROM OUSR", QueryParsingOptions.DefaultOptions);

            try
            {
                // Codes are lower-cased to match the lists built by GetUsersFromStringWithUsers,
                // and the reader is closed in finally even if reading fails.
                users.AddRange(reader.Rows.Select(row => row.GetValueAsString("USER_CODE").ToLowerInvariant()));
            }
            finally
            {
                reader.Close();
            }

            return users;
        }

        public static List<string> GetUsersFromStringWithUsers(string stringWithUsers)
        {
            List<string> users = new List<string>();
            string[] stringWithUsersSplit = UserGroupController.TransformUserGroupsKeysIntoUsers(stringWithUsers.Split(new []{';'}, StringSplitOptions.RemoveEmptyEntries));

            // The Where is evaluated lazily against the growing list, so any entry whose
            // lower-case form has already been added is skipped.
            foreach (string userSplit in stringWithUsersSplit.Where(userSplit => !users.Contains(userSplit.ToLowerInvariant())))
            {
                users.Add(userSplit.ToLowerInvariant());
            }

            return users;
        }
    }
}
