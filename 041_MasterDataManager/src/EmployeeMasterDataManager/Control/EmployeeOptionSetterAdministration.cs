/*
 * Copies the administration section of the settings onto an employee, one field per method. Dates
 * are written only when their changed flag is set. Status and termination reason use -999 as the
 * value that leaves the field as it is.
 */
using SAPbobsCOM;
using MasterDataManager.EmployeeMasterDataManager.Model;

namespace MasterDataManager.EmployeeMasterDataManager.Control
{
    public class EmployeeOptionSetterAdministration
    {
        private readonly EmployeeManagerSettingsAdministration _administration;

        public EmployeeOptionSetterAdministration(EmployeeManagerSettingsAdministration administration)
        {
            _administration = administration;
        }

        public void SetStartDate(EmployeesInfo emp)
        {
            if (_administration.StartDateChanged)
            {
                emp.StartDate = _administration.StartDate;
            }
        }

        public void SetStatus(EmployeesInfo emp)
        {
            // Example: Status -999 leaves StatusCode untouched, while Status 2 writes 2. Any other
            // value, including zero or a negative other than -999, is written as given.
            if (_administration.Status != -999)
            {
                emp.StatusCode = _administration.Status;
            }
        }

        public void SetTerminationDate(EmployeesInfo emp)
        {
            if (_administration.TerminationDateChanged)
            {
                emp.TerminationDate = _administration.TerminationDate;
            }
        }

        public void SetTerminationReason(EmployeesInfo emp)
        {
            if (_administration.TerminationReason != -999)
            {
                emp.TreminationReason = _administration.TerminationReason;
            }
        }
    }
}
