/*
 * Handles clicks on the items that SQL report tabs add to a configured form. After an item press,
 * a tab button switches the pane level, and a collapse or expand button folds or unfolds every row
 * of that tab's grid. After a link-arrow press in a grid, the tab that owns the grid is handed to
 * ItemPlacementToolController.ActivateSqlReportLinkedButton. All item UIDs are derived per tab
 * from the configuration code.
 */
using System;
using System.Linq;
using ItemPlacementTool.Control;
using ItemPlacementTool.Function.Interface;
using ItemPlacementTool.Model;
using SBO.QuariFen;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;

namespace ItemPlacementTool.Function
{
    public class SqlReportTabsEventItem : IFunctionEventItem
    {

        private static readonly Lazy<SqlReportTabsEventItem> Lazy =
            new Lazy<SqlReportTabsEventItem>(() => new SqlReportTabsEventItem());

        public static SqlReportTabsEventItem Instance
        {
            get { return Lazy.Value; }
        }

        private SqlReportTabsEventItem()
        {

        }
        /// <summary>
        /// Both branches react only after the action, and each event reaches at most one of them.
        /// </summary>
        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData)
        {
            // Controleren of het is een klik op een item is
            if (pVal.EventTypeEx == B1EventTypes.et_ITEM_PRESSED && !pVal.BeforeAction)
            {
                this.CheckForSqlReportItemsBeingPressed(pVal, eventForm);

            }
            else if (pVal.EventTypeEx == B1EventTypes.et_MATRIX_LINK_PRESSED && !pVal.BeforeAction)
            {
                this.CheckForSqlReportTabsColumnLinkedPressed(pVal, eventForm);

            }

        }

        /// <summary>
        /// The pressed item's UID is tried in order: tab button first, then collapse button, then
        /// expand button. The first match wins, and any other press changes nothing.
        /// </summary>
        private void CheckForSqlReportItemsBeingPressed(B1ItemEvent pVal, B1Form eventForm)
        {
            // Opzoeken of het formtype gebruikt wordt in een IPT configuratie
            var formType = pVal.FormTypeEx;
            var configurations = ConfigurationController.Instance.GetConfigurations();
            var iptConfiguration = configurations.GetConfigByFromType(formType,
                                                                      UserInformation.CurrentUser.Username);
            // Als de configuratie gevonden werd, actief is en deze heeft een SQL-Rapport Tab
            if (iptConfiguration != null)
            {
                // The Any(Active) test only decides whether to look further; the dictionary and
                // the collapse and expand searches below include inactive tabs as well.
                if (iptConfiguration.SqlReportTabs.Any(x => x.Active))
                {
                    // Dictionary maken van de tabs
                    var tabDictionary = iptConfiguration.SqlReportTabs
                                                        .ToDictionary(x => x.GetTabUid(iptConfiguration.Code),
                                                                      y => y);

                    if (tabDictionary.ContainsKey(pVal.ItemUID))
                    {
                        eventForm.PaneLevel = tabDictionary[pVal.ItemUID].Panelevel;
                    }
                    else
                    {
                        // Als het niet een tab knop is, controleren of het inklappen op dit knop gedrukt wordt
                        var sqlReportAssociatedWith = iptConfiguration.SqlReportTabs
                                                                      .FirstOrDefault(x => x.GetCollapseButtonUid(iptConfiguration.Code) == pVal.ItemUID);
                        // CollapseAll and ExpandAll act on every row of the grid whose UID is
                        // derived from the same tab and configuration code.
                        if (sqlReportAssociatedWith != null)
                        {
                            eventForm.Grids[
                                sqlReportAssociatedWith.GetGridUid(iptConfiguration.Code)].Rows.CollapseAll();
                        }
                        else
                        {
                            var sqlReportExpandAssociatedWith =
                                iptConfiguration.SqlReportTabs
                                                .FirstOrDefault(
                                                    x => x.GetExpandButtonUid(iptConfiguration.Code) == pVal.ItemUID);
                            if (sqlReportExpandAssociatedWith != null)
                            {
                                eventForm.Grids[
                                    sqlReportExpandAssociatedWith.GetGridUid(iptConfiguration.Code)].Rows.ExpandAll();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the first SQL report tab whose derived grid UID equals the item whose link arrow
        /// was pressed; a press in any other grid or matrix is ignored.
        /// </summary>
        private void CheckForSqlReportTabsColumnLinkedPressed(B1ItemEvent pVal, B1Form eventForm)
        {
            // Opzoeken of het formtype gebruikt wordt in een IPT configuratie
            var formType = pVal.FormTypeEx;
            var configurations = ConfigurationController.Instance.GetConfigurations();
            var iptConfiguration = configurations.GetConfigByFromType(formType,
                                                                      UserInformation.CurrentUser.Username);
            // Als de configuratie gevonden werd, actief is en deze heeft een SQL-Rapport Tab
            if (iptConfiguration != null)
            {
                if (iptConfiguration.SqlReportTabs.Any(x => x.Active))
                {
                    var sqlReportAssociatedWith = iptConfiguration.SqlReportTabs
                                                                  .FirstOrDefault(x => x.GetGridUid(iptConfiguration.Code) == pVal.ItemUID);

                    if (sqlReportAssociatedWith != null)
                    {
                        ItemPlacementToolController.ActivateSqlReportLinkedButton(pVal,
                                                                                  eventForm,
                                                                                  iptConfiguration,
                                                                                  sqlReportAssociatedWith);

                    }
                }

            }
        }


    }
}
