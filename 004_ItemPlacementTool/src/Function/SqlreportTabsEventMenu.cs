/*
 * Responds to the right-click menu entries of SQL report tabs, whose menu IDs start with "IPT".
 * After the menu action, an edit entry opens the configuration form for the tab's UfCode. A
 * refresh entry re-runs and formats the tab's SQL report on the current form.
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
using UniversalFunctions.View;

namespace ItemPlacementTool.Function
{
    public class SqlreportTabsEventMenu : IFunctionEventMenu
    {
        private static readonly Lazy<SqlreportTabsEventMenu> Lazy =
            new Lazy<SqlreportTabsEventMenu>(() => new SqlreportTabsEventMenu());

        public static SqlreportTabsEventMenu Instance
        {
            get { return Lazy.Value; }
        }

        private SqlreportTabsEventMenu()
        {
        }

        public void HandleMenuEvent(B1MenuEvent pVal, B1Form eventForm, AddonData addonData)
        {
            // The prefix test filters out unrelated menus before any configuration lookup takes
            // place.
            if (pVal.MenuUID.StartsWith("IPT"))
            {
                if (!pVal.BeforeAction)
                {
                    this.CheckForSqlReportRightClickActivation(pVal, eventForm);
                }
            }

        }

        private void CheckForSqlReportRightClickActivation(B1MenuEvent pVal, B1Form eventForm)
        {
            // Opzoeken of het formtype gebruikt wordt in een IPT configuratie
            var formType = eventForm.TypeEx;
            var configurations = ConfigurationController.Instance.GetConfigurations();
            var iptConfiguration = configurations.GetConfigByFromType(formType,
                                                                      UserInformation.CurrentUser.Username);
            // Als de configuratie gevonden werd, actief is en deze heeft een SQL-Rapport Tab
            if (iptConfiguration != null)
            {
                // Only one tab needs to be active here; the searches below include inactive tabs
                // as well.
                if (iptConfiguration.SqlReportTabs.Any(x => x.Active))
                {
                    // Edit and refresh IDs are both derived per tab from the configuration code.
                    // The two lookups are independent, so a menu ID that matched both an edit ID
                    // and a refresh ID would trigger both actions in this order.
                    var sqlReport = iptConfiguration.SqlReportTabs.FirstOrDefault(x => x.GetRightClickEditUfUid(iptConfiguration.Code) == pVal.MenuUID);
                    if (sqlReport != null)
                    {
                        ConfigurationForm.OpenForm(sqlReport.UfCode);
                    }

                    sqlReport = iptConfiguration.SqlReportTabs.FirstOrDefault(x => x.GetRightClickRefreshUid(iptConfiguration.Code) == pVal.MenuUID);
                    if (sqlReport != null)
                    {
                        ItemPlacementToolController.ExecuteSqlForSqlReportAndFormat(iptConfiguration,
                                                                                    sqlReport,
                                                                                    eventForm);
                    }
                }


            }

        }
    }
}
