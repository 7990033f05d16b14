/*
 * Singleton giving read access to dashboards. GetAll loads every dashboard record through the data
 * layer once, attaches each dashboard's XML from ExtendedDataStore and keeps the list in a static
 * cache until RefreshCache. GetByCode hands back a fresh copy of a cached dashboard, so callers
 * can change it without affecting the cache.
 */
namespace Shared.Control
{
    using Elderix.Utilities;
    using SBO;
    using SBO.DataAccess;
    using Shared.Model;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Deze klasse zorgt ervoor dat de dashboard informatie beheert en kan worden opgevraagd.
    /// </summary>
    public class DashboardController
    {
        private static DashboardController _instance;
        private static List<Dashboard> _cache;

        public static DashboardController Instance
        {
            // Created on first access and reused afterwards.
            get { return _instance ?? (_instance = new DashboardController()); }
        }

        private DashboardController()
        {
        }

        public bool IsRelevantForCurrentUser(Dashboard dashboard)
        {
            // Passes the current username, the dashboard's user list and its user setting to
            // UserController, which decides whether the dashboard applies.
            if (!UserController.IsRelevantForUser(UsernameController.GetUsername(), dashboard.Users, dashboard.UserSetting))
            {
                return false;
            }

            return true;
        }

        #region Methods
        /// <summary>
        /// Haalt alle dashboard informatie van de database af en geeft deze terug.
        /// </summary>
        /// <returns>Lijst met alle dashboard informatie.</returns>
        public List<Dashboard> GetAll()
        {
            if (_cache == null)
            {
                var databaseDashboards = DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<DatabaseDashboard>()
                .GetRecords();

                // The XML starts empty and is filled from ExtendedDataStore in the loop below, one
                // lookup per dashboard code.
                var dashboards = databaseDashboards.Select(x => new Dashboard(x.Code, x.Active, x.Title, x.Users, x.UserSetting, x.ImagePath, string.Empty, x.DatabaseInformation)).ToList();

                var extendedDataStore = new ExtendedDataStore();
                foreach (var dashboard in dashboards)
                {
                    var xml = extendedDataStore.GetData(dashboard.Code);
                    dashboard.DashboardXml = xml;

                }

                _cache = dashboards;
            }

            return _cache;
        }

        public void RefreshCache()
        {
            _cache = null;
        }

        public Dashboard GetByCode(string code, bool includeXmlData = true)
        {
            var dashboard = GetAll().FirstOrDefault(x => x.Code == code);

            if (dashboard != null)
            {
                // The copy starts with empty XML, so with includeXmlData false the result has no
                // XML even though the cached dashboard does.
                var result = new Dashboard(dashboard.Code, dashboard.Active, dashboard.Title, dashboard.Users, dashboard.UserSetting, dashboard.ImagePath, string.Empty, dashboard.DatabaseInformation);

                if (includeXmlData)
                {
                    var extendedDataStore = new ExtendedDataStore();
                    // Re-reads the XML from the store instead of copying the cached value, so the
                    // result reflects the store at the time of the call.
                    result.DashboardXml = extendedDataStore.GetData(result.Code);
                }

                return result;
            }

            return null;
        }
        #endregion
    }
}
