/*
 * Holds one complete batch of employee changes: a transaction flag plus one section per part
 * setter. EmployeeOptionSetter reads each section once in its constructor, and
 * EmployeeManagerController.Execute reads UseTransactions. Values are set only in the constructor.
 */
using MasterDataManager.SharedMasterData.Model;

namespace MasterDataManager.EmployeeMasterDataManager.Model
{
    public class EmployeeManagerSettings
    {
        public bool UseTransactions { get; private set; }
        public EmployeeManagerSettingsHeader Header { get; private set; }
        public EmployeeManagerSettingsAdministration Administration { get; private set; }
        public EmployeeManagerSettingsPersonal Personal { get; private set; }
        public EmployeeManagerSettingsFinance Finance { get; private set; }
        public EmployeeManagerSettingsUdf Udf { get; private set; }
        public EmployeeManagerSettingsMembership Membership { get; private set; }
        public SettingsAdvanced Advanced { get; private set; }

        /// <summary>
        /// The parameter order differs from the property order: advanced comes before membership,
        /// and callers must pass them in that order.
        /// </summary>
        public EmployeeManagerSettings(bool useTransactions, EmployeeManagerSettingsHeader header, EmployeeManagerSettingsAdministration administration, EmployeeManagerSettingsPersonal personal, EmployeeManagerSettingsFinance finance, EmployeeManagerSettingsUdf udf, SettingsAdvanced advanced, EmployeeManagerSettingsMembership membership)
        {
            UseTransactions = useTransactions;
            Header = header;
            Administration = administration;
            Personal = personal;
            Finance = finance;
            Udf = udf;
            Advanced = advanced;
            Membership = membership;
        }
    }
}
