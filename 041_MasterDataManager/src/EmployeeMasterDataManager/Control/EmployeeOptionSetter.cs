/*
 * Applies one EmployeeManagerSettings object to an EmployeesInfo through part setters for header,
 * administration, personal, finance, membership, advanced and user-defined fields. The constructor
 * builds each part setter once from its matching settings section. SetData then calls them on one
 * employee in a fixed order. SetData itself does not call Update; Execute does that afterwards.
 * The team step is the only one handed the result collection.
 */
using MasterDataManager.EmployeeMasterDataManager.Model;
using SAPbobsCOM;
using MasterDataManager.SharedMasterData.Control;
using MasterDataManager.SharedMasterData.Model;

namespace MasterDataManager.EmployeeMasterDataManager.Control
{
    using System.Globalization;
    using Settings = EmployeeManagerSettings;

    public class EmployeeOptionSetter
    {
        private readonly EmployeeOptionSetterHeader _header;
        private readonly EmployeeOptionSetterAdministration _administration;
        private readonly EmployeeOptionSetterPersonal _personal;
        private readonly EmployeeOptionSetterFinance _finance;
        private readonly EmployeeOptionSetterUdf _udf;
        private readonly EmployeeOptionSetterMembership _membership;
        private readonly SetterAdvanced _advanced;

        public EmployeeOptionSetter(Settings settings)
        {
            _header = new EmployeeOptionSetterHeader(settings.Header);
            _administration = new EmployeeOptionSetterAdministration(settings.Administration);
            _personal = new EmployeeOptionSetterPersonal(settings.Personal);
            _finance = new EmployeeOptionSetterFinance(settings.Finance);
            _udf = new EmployeeOptionSetterUdf(settings.Udf);
            _membership = new EmployeeOptionSetterMembership(settings.Membership);
            _advanced = new SetterAdvanced(settings.Advanced);
        }

        /// <summary>
        /// Runs header, administration, personal and finance, then membership, then the advanced
        /// setter, with user-defined fields last. The advanced setter gets the DI interface type
        /// and the employee id. The id is formatted with the invariant culture, so its text does
        /// not depend on the user's locale.
        /// </summary>
        public void SetData(EmployeesInfo emp, ResultEntryCollection resultEntryCollection)
        {
            _header.SetActive(emp);
            _header.SetJobTitle(emp);
            _header.SetPosition(emp);
            _header.SetDepartment(emp);
            _header.SetBranch(emp);
            _header.SetManager(emp);

            _administration.SetStartDate(emp);
            _administration.SetStatus(emp);
            _administration.SetTerminationDate(emp);
            _administration.SetTerminationReason(emp);

            _personal.SetGender(emp);
            _personal.SetMaritalStatus(emp);
            _personal.SetCountryOfBirth(emp);
            _personal.SetCitizenship(emp);

            _finance.SetSalary(emp);
            _finance.SetSalaryCurrency(emp);
            _finance.SetSalaryType(emp);
            _finance.SetEmployeeCost(emp);
            _finance.SetEmployeeCostCurrency(emp);
            _finance.SetEmployeeCostType(emp);

            _membership.SetRole(emp);
            _membership.SetTeam(emp, resultEntryCollection);

            _advanced.SetAdvanced(emp, typeof(IEmployeesInfo), emp.EmployeeID.ToString(CultureInfo.InvariantCulture));

            _udf.SetUdfs(emp);
        }
    }
}
