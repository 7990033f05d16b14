/*
 * Works out which of ten system permissions the current user may not fully use.
 * LoadUserPermissions asks B1BOB for system permission IDs 218 to 227 in turn and records each
 * refusal as a number from "1" to "10". GetUserPermissionsNoAllowed loads that list once and keeps
 * it in a static field.
 */
using System;
using System.Collections.Generic;
using SAPbobsCOM;
using SBO.DI;
using SBO.Enviroment;

namespace QuickCreate.Control
{
    public class UserPermissionController
    {
        /// <summary>
        /// Stays null until the first GetUserPermissionsNoAllowed call and is never cleared, so
        /// later calls return the first list even if the user's permissions change.
        /// </summary>
        private static List<string> _cachedList;

        /// <summary>
        /// Gets the user permissions
        /// </summary>
        /// <returns></returns>
        private static List<string> LoadUserPermissions()
        {
            // Holds the numbers of refused permissions in check order; for example, read-only on
            // 220 and full access on the rest yields just "3".
            List<string> noAllowed = new List<string>();
            string user = UserInformation.CurrentUser.Username; //get current user login

            B1BOB bOb = new B1BOB();
            // Read-only and no authorization count as not allowed; each permission maps to a number from 1 to 10
            // in order.
            if (IsNotAllowed(bOb.GetSystemPermission(user, "218")))
            {
                noAllowed.Add("1");
            }
            if (IsNotAllowed(bOb.GetSystemPermission(user, "219")))
            {
                noAllowed.Add("2");
            }
            if (IsNotAllowed(bOb.GetSystemPermission(user, "220")))
            {
                noAllowed.Add("3");
            }
            if (IsNotAllowed(bOb.GetSystemPermission(user, "221")))
            {
                noAllowed.Add("4");
            }
            if (IsNotAllowed(bOb.GetSystemPermission(user, "222")))
            {
                noAllowed.Add("5");
            }
            if (IsNotAllowed(bOb.GetSystemPermission(user, "223")))
            {
                noAllowed.Add("6");
            }
            if (IsNotAllowed(bOb.GetSystemPermission(user, "224")))
            {
                noAllowed.Add("7");
            }
            if (IsNotAllowed(bOb.GetSystemPermission(user, "225")))
            {
                noAllowed.Add("8");
            }
            if (IsNotAllowed(bOb.GetSystemPermission(user, "226")))
            {
                noAllowed.Add("9");
            }
            if (IsNotAllowed(bOb.GetSystemPermission(user, "227")))
            {
                noAllowed.Add("10");
            }

            return noAllowed;
        }

        private static bool IsNotAllowed(object permission)
        {
            // Only read-only and no permission count as refused; any other value is treated as
            // allowed.
            return permission.Equals(BoPermission.boper_ReadOnly) || permission.Equals(BoPermission.boper_NoPermission);
        }

        public static List<string> GetUserPermissionsNoAllowed()
        {
            // Loads on the first call; every later call returns the same list instance.
            return _cachedList ?? (_cachedList = LoadUserPermissions());
        }
    }
}
