/*
 * Re-runs and formats the SQL report of each active SQL report tab after a form that has a
 * matching configuration for the current user has loaded its data successfully. The reports are
 * rebuilt through ItemPlacementToolController for every record that is loaded.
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
    public class SqlReportTabsEventFormData : IFunctionFormDataEvent
    {
        private static readonly Lazy<SqlReportTabsEventFormData> Lazy =
            new Lazy<SqlReportTabsEventFormData>(() => new SqlReportTabsEventFormData());

        public static SqlReportTabsEventFormData Instance
        {
            get { return Lazy.Value; }
        }

        private SqlReportTabsEventFormData()
        {
        }

        /// <summary>
        /// Only successful data loads are handled; every other form data event passes through
        /// untouched.
        /// </summary>
        public void HandleFormDataEvent(B1FormDataEvent pVal, B1Form eventForm, AddonData addonData)
        {
            // Controleren of het formulier laden ok gelukt is
            if (pVal.IsDataLoad() && pVal.ActionSuccess)
            {
                this.CheckForSqlReportTabsBeingDataLoaded(pVal, eventForm);
            }
        }

        private void CheckForSqlReportTabsBeingDataLoaded(B1FormDataEvent pVal, B1Form eventForm)
        {
            // Opzoeken of het formtype gebruikt wordt in een IPT configuratie
            var formType = pVal.FormTypeEx;
            var configurations = ConfigurationController.Instance.GetConfigurations();
            var iptConfiguration = configurations.GetConfigByFromType(formType,
                                                                      UserInformation.CurrentUser.Username);
            // Als de configuratie gevonden werd, actief is en deze heeft een SQL-Rapport Tab
            if (iptConfiguration != null)
            {
                // Inactive tabs are skipped both here and in the dictionary below, so a
                // configuration that has only inactive tabs does nothing.
                if (iptConfiguration.SqlReportTabs.Any(x => x.Active))
                {
                    // Dictionary maken van de actieve tabs
                    var tabDictionary = iptConfiguration.SqlReportTabs
                                                        .Where(x => x.Active)
                                                        .ToDictionary(x => x.GetTabUid(iptConfiguration.Code),
                                                                      y => y);

                    //Dictionary doorlopen
                    foreach (var tab in tabDictionary)
                    {
                        //SQL rapport herstellen
                        ItemPlacementToolController.ExecuteSqlForSqlReportAndFormat(iptConfiguration, tab.Value,
                                                                                    eventForm);
                    }
                }
            }
        }
    }
}
