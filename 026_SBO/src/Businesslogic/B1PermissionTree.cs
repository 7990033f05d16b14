/*
 * Registers entries in the user permission tree and grants permissions to users through DI API
 * template objects. AddUserPermission checks a lazily loaded, upper-cased list of existing AbsId
 * values from OUPT so that an id is not added twice, and appends the new id to that list after a
 * successful Add. SetPermissionsForUsers reads each user's current permission lines, adds only the
 * missing ids with the given level, and updates the user. It throws once at the end if any update
 * failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAPbobsCOM;
using SBO.DataAccess;
using SBO.DI;
using SBO.Logging;

namespace SBO.Businesslogic
{
    public static class B1PermissionTree
    {
        /// <summary>
        /// Holds upper-cased ids, so membership checks are case-insensitive as long as the value
        /// being checked is upper-cased too.
        /// </summary>
        private static List<string> _cachedUserPermissionIds;

        private static List<string> GetAllUserPermissionId()
        {
            return _cachedUserPermissionIds ?? (_cachedUserPermissionIds = GetAllUserPermissionIdFromDatabase());
        }

        private static List<string> GetAllUserPermissionIdFromDatabase()
        {
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetListOfStrings("SELECT AbsId FROM OUPT").Select(x => x.ToUpperInvariant()).ToList();
        }

        public static int AddUserPermission(string permissionId, string name, string parent, params string[] formTypes)
        {
            // Returns -1 without touching the database when the id already exists in any casing;
            // otherwise the result is the return code of Add, where 0 means success.
            if (GetAllUserPermissionId().Contains(permissionId.ToUpperInvariant()))
            {
                return -1;
            }

            var oUserPermissionTree = B1BusinessObjects.UserPermissionTree.TemplateObject;

            // Names longer than 40 characters are cut to their first 40.
            if (name.Length > 40)
            {
                name = name.Substring(0, 40);
            }

            oUserPermissionTree.Name = name;
            oUserPermissionTree.Options = BoUPTOptions.bou_FullNone;

            oUserPermissionTree.PermissionID = permissionId;

            if (!string.IsNullOrEmpty(parent))
            {
                oUserPermissionTree.ParentID = parent;
            }

            var isFirst = true;

            // The template already has one form line, so the first form type fills it and each
            // later one calls Add to open a new line first; with no form types, no form line is
            // set.
            foreach (var formType in formTypes)
            {
                if (!isFirst)
                {
                    oUserPermissionTree.UserPermissionForms.Add();
                }
                else
                {
                    isFirst = false;
                }

                oUserPermissionTree.UserPermissionForms.FormType = formType;
            }

            var addResult = oUserPermissionTree.Add();

            // A failed Add is logged, not thrown, and its nonzero code is returned. Only a success
            // puts the id into the cache, which is non-null here because the check above loaded
            // it.
            if (addResult != 0)
            {
                Log.WriteDefaultLogEntry("Error creating permission: " + GetLastError.ErrorNumberAndDescription, LogEntryType.Error);
            }
            else if (!_cachedUserPermissionIds.Contains(permissionId.ToUpperInvariant()))
            {
                _cachedUserPermissionIds.Add(permissionId.ToUpperInvariant());
            }

            System.GC.Collect();
            return addResult;
        }

        public static void SetPermissionsForUsers(List<int> userInternalKeys, List<string> permissionIdList, SAPbobsCOM.BoPermission permission)
        {
            var error = false;

            var oUsers = B1BusinessObjects.Users.TemplateObject;

            foreach (var key in userInternalKeys)
            {
                oUsers.GetByKey(key);
                // Get all permissions already set for the user
                var oUserPermission = oUsers.UserPermission;

                var userPermissionIds = new List<string>();

                // Collects the distinct ids already assigned so that existing lines are not
                // duplicated below.
                for (var i = 0; i < oUserPermission.Count; i++)
                {
                    oUserPermission.SetCurrentLine(i);

                    var permissionId = oUserPermission.PermissionID;

                    if (!userPermissionIds.Contains(permissionId))
                    {
                        userPermissionIds.Add(permissionId);
                    }
                }

                // Add all the permission ids the user does not already have
                foreach (var permissionId in permissionIdList.Where(permissionId => !userPermissionIds.Contains(permissionId)))
                {
                    // A user with no permissions has a single blank line, and that line is filled
                    // in place; in every other case a new line is added before the id and level
                    // are set.
                    if (oUserPermission.Count != 1 || (oUserPermission.Count == 1 && oUserPermission.PermissionID != string.Empty))
                    {
                        oUserPermission.Add();
                    }

                    oUserPermission.PermissionID = permissionId;
                    oUserPermission.Permission = permission;
                }

                // Update user and check for errors
                if (oUsers.Update() != 0)
                {
                    Log.WriteDefaultLogEntry(string.Format("Unable to set permissions for user: {0} ({1})", key, GetLastError.ErrorNumberAndDescription), LogEntryType.Warning);
                    // The remaining users are still processed after a failure; the exception below
                    // is raised only after the loop and reports the last DI error.
                    error = true;
                }
            }

            System.GC.Collect();
            if (error)
            {
                throw new ApplicationException("Unable to set permission (" + GetLastError.ErrorNumberAndDescription + ")");
            }
        }
    }
}
