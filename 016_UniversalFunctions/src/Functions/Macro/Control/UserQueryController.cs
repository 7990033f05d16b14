/*
 * Opens a user query from a macro by its numeric id.
 */
namespace UniversalFunctions.Functions.Macro.Control
{
    using System;

    using SBO.UI;

    using UniversalFunctions.LRF;

    public static class UserQueryController
    {
        public static void UserQueryCommand(string arguments)
        {
            try
            {
                // A non-numeric or out-of-range id makes Convert.ToInt32 throw, and the catch
                // turns that into the same status bar error as an id with no matching menu item,
                // so no exception leaves this method.
                B1MenuItem queryMenuItem = B1MenuItem.GetMenuItemForUserQuery(Convert.ToInt32(arguments));
                if (queryMenuItem == null)
                {
                    Notification.StatusbarError(Translation.UnableToLaunchUserqueryWithProvidedUserqueryId);
                }
                else
                {
                    queryMenuItem.Activate();
                }
            }
            catch
            {
                Notification.StatusbarError(Translation.UnableToLaunchUserqueryWithProvidedUserqueryId);
            }
        }
    }
}
