/*
 * Copies the finance section onto an employee. Amounts are written only when their changed flag is
 * set, and currencies are skipped when the setting is the string "X". Salary and cost units are
 * skipped at -999; otherwise the integer is cast straight to BoSalaryCostUnits.
 */
using SAPbobsCOM;
using MasterDataManager.EmployeeMasterDataManager.Model;

namespace MasterDataManager.EmployeeMasterDataManager.Control
{
    public class EmployeeOptionSetterFinance
    {
        private readonly EmployeeManagerSettingsFinance _finance;

        public EmployeeOptionSetterFinance(EmployeeManagerSettingsFinance finance)
        {
            _finance = finance;
        }

        public void SetSalary(EmployeesInfo emp)
        {
            if (_finance.SalaryChanged)
            {
                emp.Salary = _finance.Salary;
            }
        }

        public void SetSalaryCurrency(EmployeesInfo emp)
        {
            if (_finance.SalaryCurrency != "X")
            {
                emp.SalaryCurrency = _finance.SalaryCurrency;
            }
        }

        public void SetSalaryType(EmployeesInfo emp)
        {
            if (_finance.SalaryType != -999)
            {
                // The cast does not check the range, so the integer must be one of the keys from
                // the salary type list. Every other key in that list is a BoSalaryCostUnits value
                // turned into an integer.
                emp.SalaryUnit = (BoSalaryCostUnits)_finance.SalaryType;
            }
        }

        public void SetEmployeeCost(EmployeesInfo emp)
        {
            if (_finance.EmployeeCostChanged)
            {
                emp.EmployeeCosts = _finance.EmployeeCost;
            }
        }

        public void SetEmployeeCostCurrency(EmployeesInfo emp)
        {
            if (_finance.EmployeeCostCurrency != "X")
            {
                emp.EmployeeCostsCurrency = _finance.EmployeeCostCurrency;
            }
        }

        public void SetEmployeeCostType(EmployeesInfo emp)
        {
            if (_finance.EmployeeCostType != -999)
            {
                emp.EmployeeCostUnit = (BoSalaryCostUnits)_finance.EmployeeCostType;
            }
        }
    }
}
