/*
 * Offers and performs removal of a custom or SQL report tab from the current user's configuration
 * for a form. ShouldDisplayRightClick decides whether the remove option applies to a clicked item.
 * RemoveTab asks for confirmation, edits the cached configuration's tab lists in place and writes
 * the configuration back through B1UserObject.UpdateUdoEntry. It then reloads the configuration
 * cache and the event filter.
 */
using System;
using ItemPlacementTool.Model;
using ItemPlacementTool.LRF;
using SBO.DI;
using SBO.DI.Metadata;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.FormItems;
using SBO.QuariFen;
using System.Linq;

namespace ItemPlacementTool.Control
{
    public class RemoveTabController
    {
        public static RemoveTabController Instance { get { return Lazy.Value; } }
        private RemoveTabController() { }
        private static readonly Lazy<RemoveTabController> Lazy = new Lazy<RemoveTabController>(() => new RemoveTabController());

        /// <summary>
        /// A tab counts as removable only when the user has an active configuration for the form.
        /// Its id must also equal a custom tab's ItemUid or a report tab's uid derived from that
        /// configuration's Code.
        /// </summary>
        private bool ValidTab(string tabId, string formType)
        {
            var configuration = ConfigurationController.Instance.GetConfigurationByFormtype(formType, UserInformation.CurrentUser.Username);
            if (configuration != null)
            {
                if (configuration.CustomTabs.Any(x => x.ItemUid == tabId)
                    || configuration.SqlReportTabs.Any(x => x.GetTabUid(configuration.Code) == tabId))
                {
                    return true;
                }
            }

            return false;
        }

        public bool ShouldDisplayRightClick(string formType, B1Item item)
        {
            // Form types starting with "UDO" bypass the WindowDataController list. All other forms
            // must be listed there before the tab check runs.
            if (formType.StartsWith("UDO") || WindowDataController.IsActiveForForm(formType))
            {
                if (ValidTab(item.UniqueID, formType))
                {
                    return true;
                }
            }

            return false;
        }

        public void RemoveTab(string tabUid, string formType)
        {
            if (!Notification.Prompt(Translation.TheTabWillGetDELETEDThisCANNOTBeUNDONEContinueRemovingTheTab))
            {
                return;
            }

            var configuration = ConfigurationController.Instance.GetConfigurationByFormtype(formType, UserInformation.CurrentUser.Username);

            // Both lists are searched with the same uid, so if a report tab and a custom tab
            // shared it, both would be removed in this call.
            var sqlReportTab = configuration.SqlReportTabs
                .FirstOrDefault(x => x.GetTabUid(configuration.Code) == tabUid);
            if (sqlReportTab != null)
            {
                configuration.SqlReportTabs.Remove(sqlReportTab);
            }

            var customTab = configuration.CustomTabs
                .FirstOrDefault(x => x.ItemUid == tabUid);
            if (customTab != null)
            {
                if (Notification.Prompt(Translation.RemoveAllItemsOnThisTab))
                {
                    // Only lines whose FromPane and ToPane both equal the tab's pane level are
                    // removed; lines spanning other panes stay. Declining this second prompt still
                    // removes the tab itself.
                    var panelLevel = customTab.Panelevel;
                    configuration.UdfLines.RemoveAll(x => x.FromPane == panelLevel && x.ToPane == panelLevel);
                }

                configuration.CustomTabs.Remove(customTab);
            }

            // Nothing is written when no tab matched the uid.
            if (customTab != null || sqlReportTab != null)
            {
                try
                {
                    B1UserObject.UpdateUdoEntry(configuration);

                    Notification.StatusbarSuccess(Translation.TabRemovedSuccessfullyPleaseCloseTheWindowTheTabHasBeenRemoved, tabUid);

                    // Reloads from the database so later lookups see the saved state. The event
                    // filter is then rebuilt.
                    ConfigurationController.Instance.Refresh();

                    Addon.SetupEventFilter();
                }
                catch (Exception ex)
                {
                    Notification.StatusbarError(Translation.UnableToRemoveTab + " - " + ex.Message, tabUid);
                }
            }
        }
    }
}
