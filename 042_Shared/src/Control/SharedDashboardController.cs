/*
 * Builds Dashboard objects from the DatabaseDashboard records of the best available data layer,
 * then fills each one's XML from ExtendedDataStore using the dashboard code as the key.
 */
using System.Collections.Generic;
using SBO.DataAccess;
using SBO.DataAccess.QueryProvider;
using Shared.Model;
using System.Linq;

namespace Shared.Control
{
    public class SharedDashboardController
    {
        /// <summary>
        /// Maps every record first, then fetches the XML with one GetData call per dashboard.
        /// </summary>
        public List<Dashboard> GetAll()
        {
            List<Dashboard> dashboards = DataLayerHelper.GetBestPossibleDataLayerInstance().
                ObjectGenerator<DatabaseDashboard>().GetRecords().Select(x => new Dashboard(x.Code, 
                           x.Active, 
                           x.Title,
                           x.Users, 
                           x.UserSetting, 
                           x.ImagePath, 
                           string.Empty, 
                           x.DatabaseInformation)).ToList();

            var controller = new ExtendedDataStore();

            foreach (var dashboard in dashboards)
            {
                dashboard.DashboardXml = controller.GetData(dashboard.Code);
            }

            return dashboards;
        }

        /// <summary>
        /// Returns null when no record has the code. The repository is cast to SqlRepository to
        /// reach its FirstOrDefault, so any other repository type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public Dashboard GetByCode(string code, bool includeXmlData = true)
        {
            var result = ((SqlRepository<DatabaseDashboard>)DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<DatabaseDashboard>()).FirstOrDefault(x => x.Code == code);
            if (result != null)
            {
                Dashboard dashboard = new Dashboard(result.Code, 
                    result.Active, 
                    result.Title, 
                    result.Users,
                    result.UserSetting,
                    result.ImagePath, 
                    string.Empty, 
                    result.DatabaseInformation);
                // Passing false skips the ExtendedDataStore lookup, and DashboardXml keeps the
                // value set by the constructor.
                if (includeXmlData)
                {
                    var dashboardInformation = new ExtendedDataStore();
                    dashboard.DashboardXml = dashboardInformation.GetData(dashboard.Code);
                }

                return dashboard;
            }
            else
            {
                return null;
            }
        }
    }
}
