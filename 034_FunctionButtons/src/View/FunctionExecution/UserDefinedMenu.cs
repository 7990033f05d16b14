/*
 * Activates the menu item whose uid is configured for the button; an empty uid only shows an error
 * on the status bar.
 */
using FunctionButtons.LRF;
using SBO.UI;

namespace FunctionButtons.View.FunctionExecution
{
    public static class UserDefinedMenu
    {
        #region Methods

        public static void Execute(string targetMenuUidOrParam)
        {
            if (targetMenuUidOrParam != string.Empty)
            {
                B1MenuItem.ActivateMenuItem(targetMenuUidOrParam);
            }
            else
            {
                Notification.StatusbarError(Translation.UserDefinedMenuNeedAMenuUid);
            }
        }

        #endregion Methods
    }
}
