/*
 * Builds the add-on's permission tree in the client and grants full access to selected entries for
 * ordinary users. SetupPermissions asks each module for its tree in type-name order, then
 * registers each entry and its children recursively through AddPermissionsForPermissionEntry. That
 * method returns the ids that were added successfully and are marked for default full access. The
 * collected ids are then granted in one call to every user except 'manager' and those in group
 * '99'.
 */
namespace SBO.QuariFen.Control {
    using System.Collections.Generic;
    using System.Linq;
    using Businesslogic;
    using DataAccess;
    using Logging;

    internal static class PermissionTreeController {
        /// <summary>
        /// Setups the permissions for all users
        /// </summary>
        internal static void SetupPermissions(AddonModules addonModules) {
            Log.WriteExtendedDefaultLogEntry("SetupUserPermissionTree - Begin",
                                             ExtendedLogCategory.Startup);
            // The modules are copied into a list so they can be sorted by full type name, which
            // keeps the registration order the same whatever order the modules were loaded in.
            List<IModule> sorted = new List<IModule>();

            for (int i = 0; i < addonModules.Count; i++)
                sorted.Add(addonModules[i]);

            var permissions = new List<PermissionTree>();

            foreach (var module in sorted.OrderBy(x => x.GetType()
                                                        .FullName))
            {
                var modulePermission = module.SetupUserPermissionTree();

                // A module that returns null has no permissions of its own and adds nothing.
                if (modulePermission != null)
                    permissions.Add(modulePermission);
            }

            Log.WriteExtendedDefaultLogEntry("SetupUserPermissionTree collected - setting permissions",
                                             ExtendedLogCategory.Startup);
            List<string> fullAccessPermissions = new List<string>();

            foreach (PermissionTree permissionTree in permissions)
            {
                // The top-level children of each tree are registered under the tree's Parent id;
                // deeper levels use their own parent entry's id.
                foreach (PermissionEntry permissionEntry in permissionTree.Children)
                    fullAccessPermissions.AddRange(AddPermissionsForPermissionEntry(permissionEntry, permissionTree.Parent));
            }

            // When no entry qualifies, the user query and the permission update are skipped
            // entirely.
            if (fullAccessPermissions.Count > 0)
            {
                // Targets the internal keys of all users except the 'manager' user code and users
                // whose GROUPS value is '99'.
                B1PermissionTree
                    .SetPermissionsForUsers(DataLayerHelper.GetBestPossibleDataLayerInstance().GetListOfIntegers("SELECT INTERNAL_K FROM OUSR " +
                                                                                                                 "WHERE USER_CODE != 'manager' AND GROUPS != '99'"),
                                            fullAccessPermissions,
                                            SAPbobsCOM.BoPermission.boper_Full);
            }

            Log.WriteExtendedDefaultLogEntry("SetupUserPermissionTree - End",
                                             ExtendedLogCategory.Startup);
        }

        /// <summary>
        /// <para>Adds a permission entry (and sub entries) to B1</para>
        /// <para>Returns a list of permissions that should be given full access for all users</para>
        /// </summary>
        /// <param name="permissionEntry">The permissions entry - Recursive function</param>
        /// <param name="parent">Parents ID</param>
        /// <returns>List of permissions with full accesss for all users</returns>
        private static List<string> AddPermissionsForPermissionEntry(PermissionEntry permissionEntry,
            string parent)
        {
            List<string> fullAccess = new List<string>();

            // An id is collected only when the add call returns 0 and the entry asks for full
            // access by default; a failed add never grants access.
            if (B1PermissionTree.AddUserPermission(permissionEntry.Id,
                                                   permissionEntry.Name,
                                                   parent,
                                                   permissionEntry.FormTypes.ToArray()) == 0
                && permissionEntry.DefaultFullAccess)
                fullAccess.Add(permissionEntry.Id);

            // Children are visited whether or not their parent was added, depth first with the
            // parent before its children; entry A with child B, both full access, yields [A, B].
            foreach (PermissionEntry childPermissionEntry in permissionEntry.Children)
                fullAccess.AddRange(AddPermissionsForPermissionEntry(childPermissionEntry,
                                                                     permissionEntry.Id));

            return fullAccess;
        }
    }
}
