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
        /// Loaded once per process, so a permission change shows only after the add-on restarts.
        /// </summary>
        private static List<string> _cachedList;

        /// <summary>
        /// Gets the user permissions
        /// </summary>
        /// <returns></returns>
        private static List<string> LoadUserPermissions()
        {
            List<string> noAllowed = new List<string>();
            string user = UserInformation.CurrentUser.Username; //get current user login

            B1BOB bOb = new B1BOB();
            // Only read-only counts as not allowed; each permission maps to a number from 1 to 10
            // in order.
            if (bOb.GetSystemPermission(user, "218").Equals(BoPermission.boper_ReadOnly))
            {
                noAllowed.Add("1");
            }
            if (bOb.GetSystemPermission(user, "219").Equals(BoPermission.boper_ReadOnly))
            {
                noAllowed.Add("2");
            }
            if (bOb.GetSystemPermission(user, "220").Equals(BoPermission.boper_ReadOnly))
            {
                noAllowed.Add("3");
            }
            if (bOb.GetSystemPermission(user, "221").Equals(BoPermission.boper_ReadOnly))
            {
                noAllowed.Add("4");
            }
            if (bOb.GetSystemPermission(user, "222").Equals(BoPermission.boper_ReadOnly))
            {
                noAllowed.Add("5");
            }
            if (bOb.GetSystemPermission(user, "223").Equals(BoPermission.boper_ReadOnly))
            {
                noAllowed.Add("6");
            }
            if (bOb.GetSystemPermission(user, "224").Equals(BoPermission.boper_ReadOnly))
            {
                noAllowed.Add("7");
            }
            if (bOb.GetSystemPermission(user, "225").Equals(BoPermission.boper_ReadOnly))
            {
                noAllowed.Add("8");
            }
            if (bOb.GetSystemPermission(user, "226").Equals(BoPermission.boper_ReadOnly))
            {
                noAllowed.Add("9");
            }
            if (bOb.GetSystemPermission(user, "227").Equals(BoPermission.boper_ReadOnly))
            {
                noAllowed.Add("10");
            }

            return noAllowed;
        }

        /// <summary>
        /// Returns the numbers the current user may not use; an empty list means all are allowed.
        /// </summary>
        public static List<string> GetUserPermissionsNoAllowed()
        {
            return _cachedList ?? (_cachedList = LoadUserPermissions());
        }
    }
}
