/*
 * Opens a saved user query by converting the configured text to a numeric id and activating the
 * menu item that B1MenuItem.GetMenuItemForUserQuery returns for it. Each failure shows the same
 * status bar error.
 */
using System;
using FunctionButtons.LRF;
using SBO.UI;

namespace FunctionButtons.View.FunctionExecution
{
    public static class UserQuery
    {
        #region Methods

        public static void Execute(string targetMenuUidOrParam)
        {
            //Activate the menu item of the user query with the given id
            if (targetMenuUidOrParam != string.Empty)
            {
                try
                {
                    // Convert.ToInt32 throws for text that is not a number or that exceeds Int32,
                    // e.g. "12a"; the catch shows the same error with the exception message
                    // appended in parentheses.
                    B1MenuItem menuItem = B1MenuItem.GetMenuItemForUserQuery(Convert.ToInt32(targetMenuUidOrParam));

                    // A null menu item is reported with the same message as the other failures.
                    if (menuItem != null)
                    {
                        menuItem.Activate();
                    }
                    else
                    {
                        Notification.StatusbarError(Translation.UserDefinedMenuNeedAMenuUid);
                    }
                }
                catch (Exception ex)
                {
                    Notification.StatusbarError(string.Format("{0} ({1})", Translation.UserDefinedMenuNeedAMenuUid, ex.Message));
                }
            }
            else
            {
                Notification.StatusbarError(Translation.UserDefinedMenuNeedAMenuUid);
            }
        }

        #endregion Methods
    }
}
