/*
 * Keeps one BaseConfiguration in a static cache, read from the user table record whose code is
 * SETUP. GetBaseConfiguration loads it on first use and reuses it afterwards.
 * UpdateBaseConfiguration writes a record and then reloads, and Refresh reloads whenever it is
 * called.
 */
namespace B1Print.Control {
    using System;
    using System.Text;

    using B1Print.Model;

    using SBO.DataAccess;
    using SBO.DI;

    public static class BaseConfigurationController {
        private const string DefaultCode = "SETUP";

        private static BaseConfiguration _cachedConfiguration;

        public static BaseConfiguration GetBaseConfiguration() {
            return _cachedConfiguration ?? (_cachedConfiguration = GetFromDatabase());
        }

        public static void Refresh() {
            _cachedConfiguration = GetFromDatabase();
        }

        private static BaseConfiguration GetFromDatabase() {
            // Handed to GetRecord. Whenever it runs, it adds the SETUP record with default values
            // unless one already exists, for example ByBalanceDesc sorting and Due aging.
            Action<B1UserTable> initFunc = ut => {
                                               var lastAddinNumberUsed = string.Empty;
                                               B1UserTable.AddRecordIfItDoesNotExist(new BaseConfiguration(DefaultCode, DefaultCode, lastAddinNumberUsed, ReportEvent.EmailButton, ReportEvent.EmailButton, ReportEvent.EmailButton, true, false, true, false, AccountBalanceSortingMethod.ByBalanceDesc, false, AccountBalanceAgeMethod.Due, true, true, true, true, true, true, true));
            };
            return B1UserTable.ObjectGenerator<BaseConfiguration>.GetRecord(DefaultCode, initFunc);
        }

        public static void UpdateBaseConfiguration(BaseConfiguration configuration) {
            B1UserTable.UpdateRecord(configuration);
            Refresh();
        }

        public static void FixIssueWithMissingDefaultValues() {
            // A stored 0 is rewritten to EmailButton directly in the table. The cached object is
            // then patched in place instead of reloaded; the cache is set, because the condition
            // has just called GetBaseConfiguration.
            if (Convert.ToInt32(GetBaseConfiguration().DefaultAccountBalanceAction) == 0) {
                var sql = new StringBuilder();
                sql.AppendFormat(" UPDATE ");
                sql.AppendFormat(" [@{0}] ", "BOY_85_BASECONFIG");

                sql.AppendFormat(" SET U_{0} = {1} ", "BOY_DEFABA", Convert.ToInt32(ReportEvent.EmailButton));
                sql.AppendFormat(" WHERE Code = '{0}' ", DefaultCode);

                DataLayer.ExecuteCommand(sql.ToString());
                _cachedConfiguration.DefaultAccountBalanceAction = ReportEvent.EmailButton;
            }
        }
    }
}
