/*
 * Controls which user-defined window menu entries the current user may use. Permissions are stored
 * as rows of the BOY_TOOLBOX_UDW user table, which is replaced as a whole in one transaction and
 * read back through the data layer. A background task matches those rows by title against the
 * submenus of menu "51200". It disables the entries the user may not use and records their UIDs in
 * a static list that IsMenuIdExcluded checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SBO;
using SBO.QuariFen;
using SBO.DataAccess;
using SBO.DI;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;
using Shared.Control;
using Shared.Model;
using Toolbox.LRF;
using Toolbox.Model;

namespace Toolbox.Control
{
    internal static class UserDefinedWindowController
    {
        /// <summary>
        /// The background task replaces this list at the end of each run and IsMenuIdExcluded reads
        /// it. It stays empty until a run finishes.
        /// </summary>
        private static readonly List<String> ExcludedMenuIds = new List<String>();

        /// <summary>
        /// Compares menuId exactly and case-sensitively with each stored UID. Returns false until a
        /// run has completed.
        /// </summary>
        public static bool IsMenuIdExcluded(String menuId)
        {
            return ExcludedMenuIds.Any(excludedMenuId => excludedMenuId == menuId);
        }

        /// <summary>
        /// Replaces every stored permission with the given list by deleting all rows and then
        /// adding each entry, all in one transaction. On failure it logs, rolls back so the old
        /// rows remain, and rethrows. An empty list leaves the table empty.
        /// </summary>
        public static void UpdateUserDefinedWindowsPermissions(List<ConfigUserDefinedWindows> permissions)
        {
            try
            {
                Transactions.Start();

                // clear all stored permissions
                DataLayer.ExecuteCommand(String.Format("DELETE FROM [@{0}]", "BOY_TOOLBOX_UDW"));

                // prepare batch controller batch list
                var batchList = new Dictionary<IB1Object, B1UserTableBatchController.ExecutionDatabaseOperation>();

                // now add the permissions
                foreach (ConfigUserDefinedWindows permission in permissions)
                {
                    // Dictionary.Add throws if an equal permission is already a key, which rolls
                    // back the whole update, the delete included.
                    batchList.Add(permission, B1UserTableBatchController.ExecutionDatabaseOperation.Add);
                }

                // execute batch list
                var batchController = new B1UserTableBatchController();
                batchController.ExecuteDatabaseOperation(batchList, true, true, false, false);

                Transactions.EndAndCommit();
            }
            catch (Exception exc)
            {
                Log.WriteDefaultLogEntry(Translation.ErrorUpdatingPermissions + exc);

                // rollback all changes
                Transactions.EndAndRollback();

                throw;
            }
        }

        public static List<ConfigUserDefinedWindows> GetPermissions()
        {
            return DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<ConfigUserDefinedWindows>()
				                                                                                        .GetRecords();
        }

        /// <summary>
        /// Starts the permission scan on a thread-pool task and returns at once. Callers cannot
        /// wait for it, and errors are reported only through the log and the status bar.
        /// </summary>
        public static void UserDefinedWindowsPermissionControllerEx()
        {
            Task.Factory.StartNew(() =>
                {
                    try
                    {
                        Log.WriteExtendedDefaultLogEntry("Starting UserDefinedWindowsPermissionControl");

                        String username = UserInformation.CurrentUser.Username.ToUpperInvariant();

                        List<ConfigUserDefinedWindows> permissions = GetPermissions();

                        var listOfDisabledIds = new List<String>();

                        SAPbouiCOM.Menus i = B1MenuItem.GetMenuItem("51200").SubMenus;

                        for (int s = 0; s < i.Count; s++)
                        {
                            SAPbouiCOM.MenuItem mi = i.Item(s);

                            // Example: menu text "Orders - Open" becomes "ORDERS - OPEN", so
                            // split[0] is "ORDERS ". Removing its last character gives "ORDERS",
                            // the value compared with Title. Text without '-' is skipped.
                            String[] split = mi.String.ToUpperInvariant().Split('-');

                            if (split.Length > 1)
                            {
                                String title = split[0];

                                // Titles of two characters or fewer are skipped. Otherwise the
                                // last character is dropped whatever it is.
                                if (title.Length > 2)
                                {
                                    title = title.Remove(title.Length - 1, 1);

                                    // Title is compared case-sensitively with uppercased menu
                                    // text, so only stored titles in uppercase can match.
                                    var ls = permissions.Where(x => x.Title == title);

                                    foreach (var config in ls)
                                    {
                                        // If the current user is in the permission's user list,
                                        // the entry is disabled only for Inactive. If the user is
                                        // not listed, it is disabled only for Always.
                                        if (UserController.GetUsersFromStringWithUsers(config.Users).Select(x => x.ToUpperInvariant()).ToList().Contains(username))
                                        {
                                            if (config.UserSetting.Equals(UserSetting.Inactive))
                                            {
                                                try
                                                {
                                                    // The UID is recorded before Enabled is set, so it
                                                    // counts as excluded even if disabling throws. An
                                                    // entry matched by several permissions is recorded
                                                    // once per match.
                                                    listOfDisabledIds.Add(mi.UID);
                                                    mi.Enabled = false;
                                                }
                                                catch (Exception exc)
                                                {
                                                    Log.WriteDefaultLogEntry("Could not set UDW permission: " + exc);
                                                }
                                            }
                                        }
                                        else if (config.UserSetting == UserSetting.Always)
                                        {
                                            try
                                            {
                                                listOfDisabledIds.Add(mi.UID);
                                                mi.Enabled = false;
                                            }
                                            catch (Exception exc)
                                            {
                                                Log.WriteDefaultLogEntry("Could not set UDW permission: " + exc);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // The list is replaced only after the whole loop succeeds. If the scan
                        // throws earlier, the previous list stays, while entries disabled in this
                        // run remain disabled.
                        ExcludedMenuIds.Clear();
                        ExcludedMenuIds.AddRange(listOfDisabledIds);

                        Log.WriteExtendedDefaultLogEntry("End UserDefinedWindowsPermissionControl");
                    }
                    catch (Exception exc)
                    {
                        String errorMessage = "Could not apply UserDefinedWindowsPermission: ";

                        Log.WriteDefaultLogEntry(errorMessage + exc);
                        Notification.StatusbarError(errorMessage + exc.Message);
                    }
                }
            );
        }
    }
}
