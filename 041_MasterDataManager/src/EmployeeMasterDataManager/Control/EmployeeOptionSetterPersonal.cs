/*
 * Copies optional personal fields from the settings onto an employee, one method per field. Each
 * method skips the write when the setting holds its placeholder value.
 */
using SAPbobsCOM;
using MasterDataManager.EmployeeMasterDataManager.Model;

namespace MasterDataManager.EmployeeMasterDataManager.Control
{
    public class EmployeeOptionSetterPersonal
    {
        private readonly EmployeeManagerSettingsPersonal _personal;

        public EmployeeOptionSetterPersonal(EmployeeManagerSettingsPersonal personal)
        {
            _personal = personal;
        }

        public void SetGender(EmployeesInfo emp)
        {
            // -999 means no change; any other value is cast straight to the SDK enum, so the
            // setting must store that enum's numeric value.
            if (_personal.Gender != -999)
            {
                emp.Gender = (BoGenderTypes)_personal.Gender;
            }
        }

        public void SetMaritalStatus(EmployeesInfo emp)
        {
            if(_personal.MaritalStatus != -999)
            {
                emp.MartialStatus = (BoMeritalStatuses)_personal.MaritalStatus;
            }
        }

        public void SetCountryOfBirth(EmployeesInfo emp)
        {
            // "X" leaves the country unchanged; any other string is written as the country code.
            if(_personal.CountryOfBirth != "X")
            {
                emp.CountryOfBirth = _personal.CountryOfBirth;
            }
        }

        public void SetCitizenship(EmployeesInfo emp)
        {
            if(_personal.Citizenship != "X")
            {
                emp.CitizenshipCountryCode = _personal.Citizenship;
            }
        }
    }
}
