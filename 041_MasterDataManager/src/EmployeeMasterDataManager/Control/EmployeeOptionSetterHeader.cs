/*
 * Copies the header section onto an employee. Job title and manager are guarded by a changed flag,
 * so an empty title or any manager number can be written on purpose. Active, position, department
 * and branch use -999 as the skip value.
 */
using SAPbobsCOM;
using MasterDataManager.EmployeeMasterDataManager.Model;

namespace MasterDataManager.EmployeeMasterDataManager.Control
{
    public class EmployeeOptionSetterHeader
    {
        private readonly EmployeeManagerSettingsHeader _header;

        public EmployeeOptionSetterHeader(EmployeeManagerSettingsHeader header)
        {
            _header = header;
        }

        public void SetActive(EmployeesInfo emp)
        {
            if (_header.Active != -999)
            {
                // The cast to BoYesNoEnum is unchecked, so any integer other than -999 is passed
                // through as that enum.
                emp.Active = (BoYesNoEnum)_header.Active;
            }
        }

        public void SetJobTitle(EmployeesInfo emp)
        {
            if (_header.JobTitleChange)
            {
                emp.JobTitle = _header.JobTitle;
            }
        }

        public void SetPosition(EmployeesInfo emp)
        {
            if (_header.Position != -999)
            {
                emp.Position = _header.Position;
            }
        }

        public void SetDepartment(EmployeesInfo emp)
        {
            if (_header.Department != -999)
            {
                emp.Department = _header.Department;
            }
        }

        public void SetBranch(EmployeesInfo emp)
        {
            if (_header.Branch != -999)
            {
                emp.Branch = _header.Branch;
            }
        }

        public void SetManager(EmployeesInfo emp)
        {
            if (_header.ManagerChanged)
            {
                emp.Manager = _header.Manager;
            }
        }
    }
}
