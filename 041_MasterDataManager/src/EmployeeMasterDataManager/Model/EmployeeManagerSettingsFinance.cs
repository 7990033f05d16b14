/*
 * Holds the finance changes read by EmployeeOptionSetterFinance. Amounts come with changed flags,
 * currency codes use "X" to mean skip, and salary and cost units use -999 to mean skip.
 */
namespace MasterDataManager.EmployeeMasterDataManager.Model
{
    public class EmployeeManagerSettingsFinance
    {
        public double Salary { get; private set; }
        public bool SalaryChanged { get; private set; }
        public string SalaryCurrency { get; private set; }
        public int SalaryType { get; private set; }

        public bool EmployeeCostChanged { get; private set; }
        public double EmployeeCost { get; private set; }
        public string EmployeeCostCurrency { get; private set; }
        public int EmployeeCostType { get; private set; }

        /// <summary>
        /// Takes the employee cost group first and the salary group second, each as amount, flag,
        /// currency and unit. This is the reverse of the property order.
        /// </summary>
        public EmployeeManagerSettingsFinance(double employeeCost, bool employeeCostChanged, string employeeCostCurrency, int employeeCostType, double salary, bool salaryChanged, string salaryCurrency, int salaryType)
        {
            EmployeeCost = employeeCost;
            EmployeeCostChanged = employeeCostChanged;
            EmployeeCostCurrency = employeeCostCurrency;
            EmployeeCostType = employeeCostType;

            Salary = salary;
            SalaryChanged = salaryChanged;
            SalaryCurrency = salaryCurrency;
            SalaryType = salaryType;
        }
    }
}
