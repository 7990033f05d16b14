/*
 * Decides under which menu the add-on's right-click entries are placed, and builds that menu.
 * GetRightClickMenuItemParent adds a submenu header with an overview entry and, depending on the
 * current user's right-click style, a switch entry. It then returns either the Edit top menu or
 * the new submenu, and caches that result until ResetCache. The two Add methods create the switch
 * entries and only log failures.
 */
using System;
using Shared.LRF;
using Shared.Model;
using SBO.Logging;
using SBO.UI;

namespace Shared.Control
{
    public static class RightClickController
    {
        private static B1MenuItem _cachedParent;

        public static B1MenuItem GetRightClickMenuItemParent()
        {
            if (_cachedParent != null)
            {
                return _cachedParent;
            }
            // In browser access, or after any error, the Edit section is returned without caching,
            // so the next call tries again.
            var defaultParent = B1MenuItem.TopmenuSections.Edit;
            try
            {
                if (!SBO.QuariFen.Addon.IsBrowserAccess())
                {
                    var style = UserRightClickStyleController.GetRightClickStyleForCurrentUser();
                    var resourceFolder = SBO.QuariFen.Addon.AddonData.GetAddonResourceFolder();
                    var submenuImagePath = string.Format("{0}\\b1up_design.bmp", resourceFolder);
                    var menuItem = defaultParent.AddMenuHeader("BOY_B1UP_RCSUB", Translation.B1UsabilityPackage, submenuImagePath);
                    var overviewImagePath = string.Format("{0}\\info.bmp", resourceFolder);
                    menuItem.AddMenuItem("BOY_B1UP_RCCOV", Translation.ConfigurationOverview, overviewImagePath);

                    // In configuration mode the entries stay under Edit, and the submenu offers to
                    // move them in. In submenu mode the submenu itself becomes the parent and
                    // offers to move them out.
                    switch (style)
                    {
                        case UserRightClickStyle.ConfigurationMode:
                            AddSwitchToSubmenuOption(menuItem);
                            _cachedParent = defaultParent;
                            return defaultParent;

                        case UserRightClickStyle.SubmenuMode:
                            AddSwitchToConfigurationMode(menuItem);
                            _cachedParent = menuItem;
                            return menuItem;

                        default:
                            // An unknown style is caught below and falls back to Edit, which is
                            // not cached.
                            throw new ArgumentOutOfRangeException();
                    }
                }
                return defaultParent;
            }
            catch (Exception)
            {
                return defaultParent;
            }
        }

        public static void AddSwitchToSubmenuOption(B1MenuItem menuItem)
        {
            try
            {
                var resourceFolder = SBO.QuariFen.Addon.AddonData.GetAddonResourceFolder();
                var imagePath = string.Format("{0}\\move_in.bmp", resourceFolder);
                menuItem.AddMenuItem("BOY_B1UP_RCSTSM", Translation.MoveConfigurationRightClicksIntoThisSubMenu, imagePath);
            }
            catch (Exception e)
            {
                Log.WriteDefaultLogEntry("Error adding Switch to submenu menuitem: " + e.Message);
            }
        }

        public static void AddSwitchToConfigurationMode(B1MenuItem menuItem)
        {
            try
            {
                var resourceFolder = SBO.QuariFen.Addon.AddonData.GetAddonResourceFolder();
                var imagePath = string.Format("{0}\\move_out.bmp", resourceFolder);
                menuItem.AddMenuItem("BOY_B1UP_RCSTCM", Translation.MoveConfigurationRightClicksOutOfThisSubMenu, imagePath);
            }
            catch (Exception e)
            {
                Log.WriteDefaultLogEntry("Error adding Switch to normal menuitem: " + e.Message);
            }
        }

        /// <summary>
        /// Clearing the cache makes the next GetRightClickMenuItemParent call build the submenu
        /// again from the user's current style.
        /// </summary>
        public static void ResetCache()
        {
            _cachedParent = null;
        }
    }
}
