/*
 * Writes dashboard records to the user table and seeds six built-in dashboards whose layout XML
 * comes from resources and is kept in ExtendedDataStore under the dashboard code. Deleting a
 * built-in also stores its code in a deleted-defaults table, and AddDefaultDashboardOnStartup
 * checks that table so the dashboard is not recreated at the next start. ImportDefaultDashboards
 * restores the built-ins either over the existing ones or as copies with new codes.
 */
namespace Shared.Control
{
    using Elderix.Utilities;
    using SBO;
    using SBO.DataAccess;
    using Shared.LRF;
    using Shared.Model;
    using Shared.Properties;
    using System.Collections.Generic;
    using System.Linq;

    public class DashboardDatabaseController
    {
        /// <summary>
        /// Fixed codes of the built-in dashboards; startup seeding and the deleted-defaults check
        /// both match on them, so changing one makes that built-in look new and it is added again.
        /// </summary>
        public const string SalesDashboardKey = "d9f1961d97b24beaaa658a03118210";
        public const string PurchaseDashboardKey = "d9f1961d97b24beaaa658a03118211";
        public const string FinacialsDashboardKey = "d9f1961d97b24beaaa658a03118212";
        public const string ServiceDashboardKey = "d9f1961d97b24beaaa658a03118213";
        public const string ProductionDashboardKey = "d9f1961d97b24beaaa658a03118214";
        public const string OpportunityDashboardKey = "d9f1961d97b24beaaa658a03118215";

        /// <summary>
        /// A blank code always inserts. Otherwise, an existing record with the code gets its
        /// Active, Title, ImagePath, Users, UserSetting and DatabaseInformation overwritten, and
        /// its other fields keep their stored values. The return value is the code the record ended
        /// up under.
        /// </summary>
        public string AddOrUpdate(DatabaseDashboard addOrUpdate, UserTableAddOption addOption)
        {
            DatabaseDashboard dashboard = null;

            if (!string.IsNullOrWhiteSpace(addOrUpdate.Code))
            {
                dashboard = this.Get(addOrUpdate.Code);
            }

            var dli = DataLayerHelper.GetBestPossibleDataLayerInstance();
            if (dashboard == null)
            {
                // The code returned by AddRecord is what ImportDefaultDashboards uses as the key
                // for the dashboard's XML.
                return dli.UserTable.AddRecord(addOrUpdate, addOption);
            }

            dashboard.Active = addOrUpdate.Active;
            dashboard.Title = addOrUpdate.Title;
            dashboard.ImagePath = addOrUpdate.ImagePath;
            dashboard.Users = addOrUpdate.Users;
            dashboard.UserSetting = addOrUpdate.UserSetting;
            dashboard.DatabaseInformation = addOrUpdate.DatabaseInformation;

            dli.UserTable.UpdateRecord(dashboard);

            return dashboard.Code;
        }

        /// <summary>
        /// An unknown code is ignored. For a built-in, the deleted marker is written before the
        /// record is removed, and it is only added when no marker for that code exists yet.
        /// </summary>
        public void Remove(string codeToDelete)
        {
            var dashboardToDelete = this.Get(codeToDelete);
            if (dashboardToDelete != null)
            {
                var dli = DataLayerHelper.GetBestPossibleDataLayerInstance();
                var dashboardDefaults = GetDefaultDashboards();

                if (dashboardDefaults.Any(x => x.Key.Code == codeToDelete))
                {
                    //Als de dashboard via de default is aangemaakt, dan moet het in de database worden meegegeven dat deze is verwijderd, anders wordt deze met de volgende opstart weer opnieuw toegevoegd.
                    dli.UserTable.AddRecordIfItDoesNotExist(new DatabaseDefaultDashboardDeleted(codeToDelete));
                }

                dli.UserTable.RemoveRecord(dashboardToDelete);
            }
        }

        /// <summary>
        /// Queries the data layer directly rather than DashboardController's cache, returning null
        /// when no record has the code.
        /// </summary>
        private DatabaseDashboard Get(string code)
        {
            return DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<DatabaseDashboard>().GetRecordByKey("Code", code);
        }

        /// <summary>
        /// The deleted markers are read once before the loop. A built-in is added, with its XML,
        /// only when its code has no marker and no record exists; existing dashboards and their XML
        /// are left as they are.
        /// </summary>
        public void AddDefaultDashboardOnStartup()
        {
            var extendedDataStore = new ExtendedDataStore();

            var deletedDashboards = DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<DatabaseDefaultDashboardDeleted>().GetRecords();
            foreach (var defaultDashboard in GetDefaultDashboards())
            {
                // Al een record verwijderd op deze key? dan niet opnieuw aanmaken
                var isDeleted = deletedDashboards.Any(x => x.Code == defaultDashboard.Key.Code);

                if (!isDeleted)
                {
                    //Controleren of het wel bestaat.
                    if (Get(defaultDashboard.Key.Code) == null)
                    {
                        this.AddOrUpdate(defaultDashboard.Key, UserTableAddOption.Replace);

                        extendedDataStore.AddOrUpdateData(defaultDashboard.Key.Code, defaultDashboard.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Ignores the deleted markers, so built-ins the user removed come back. With
        /// overwriteExisting true, each built-in is written under its fixed code and its XML
        /// replaced. With false, each one gets a new GUID code, so every call adds six more
        /// dashboards.
        /// </summary>
        public void ImportDefaultDashboards(bool overwriteExisting)
        {
            var extendedDataStore = new ExtendedDataStore();

            foreach (var defaultDashboard in GetDefaultDashboards())
            {
                //Als men ervoor kiest om te overschrijven wordt het data object overschreven.
                if (overwriteExisting)
                {
                    //Verander het dashboard naam niet.
                    defaultDashboard.Key.Name = defaultDashboard.Key.Code;
                    this.AddOrUpdate(defaultDashboard.Key, UserTableAddOption.Replace);

                    extendedDataStore.AddOrUpdateData(defaultDashboard.Key.Code, defaultDashboard.Value);
                }
                else
                {
                    //Als men niet wilt overschrijven, wordt er een kopie gemaakt met een nieuwe Code
                    defaultDashboard.Key.Code = System.Guid.NewGuid().ToString();
                    var code = this.AddOrUpdate(defaultDashboard.Key, UserTableAddOption.NewEntry);

                    extendedDataStore.AddOrUpdateData(code, defaultDashboard.Value);
                }
            }
        }

        /// <summary>
        /// Geeft een lijst met de defaults terug
        /// </summary>
        /// <returns>De dashboard defaults</returns>
        private Dictionary<DatabaseDashboard, string> GetDefaultDashboards()
        {
            // key = Dashboard, value = XML

            var result = new Dictionary<DatabaseDashboard, string>();

            // Every built-in starts active with UserSetting.Include and the "-1" connection key,
            // so it reads from the current company database.
            result.Add(new DatabaseDashboard(SalesDashboardKey, true, Translation.SalesOverview, "*dashboardSales*", string.Empty, UserSetting.Include, AdditionalDatabaseInformationController.ThisDatabaseValidValueKey), Resources.DashboardSalesOverview);
            result.Add(new DatabaseDashboard(PurchaseDashboardKey, true, Translation.PurchaseOverview, "*dashboardPurchase*", string.Empty, UserSetting.Include, AdditionalDatabaseInformationController.ThisDatabaseValidValueKey), Resources.DashboardPurchaseOverview);
            result.Add(new DatabaseDashboard(FinacialsDashboardKey, true, Translation.FinancialOverview, "*dashboardFinancials*", string.Empty, UserSetting.Include, AdditionalDatabaseInformationController.ThisDatabaseValidValueKey), Resources.DashboardFinancialOverview);
            result.Add(new DatabaseDashboard(ServiceDashboardKey, true, Translation.ServiceOverview, "*dashboardService*", string.Empty, UserSetting.Include, AdditionalDatabaseInformationController.ThisDatabaseValidValueKey), Resources.DashboardServiceOverview);
            result.Add(new DatabaseDashboard(ProductionDashboardKey, true, Translation.ProductionOverview, "*dashboardProduction*", string.Empty, UserSetting.Include, AdditionalDatabaseInformationController.ThisDatabaseValidValueKey), Resources.DashboardProductionOverview);
            result.Add(new DatabaseDashboard(OpportunityDashboardKey, true, Translation.OpportunityOverview, "*dashboardOpportunity*", string.Empty, UserSetting.Include, AdditionalDatabaseInformationController.ThisDatabaseValidValueKey), Resources.DashboardOpportunityOverview);

            return result;
        }

        /// <summary>
        /// Reads straight from the data layer on every call, with no cache and no XML attached.
        /// </summary>
        public List<DatabaseDashboard> GetAll()
        {
            return DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<DatabaseDashboard>().GetRecords();
        }
    }
}
