/*
 * Holds the personal changes. Gender and MaritalStatus carry the integer keys of their choice
 * lists, where the -999 key is labeled as not changing the field. The constructor takes the two
 * strings first.
 */
namespace MasterDataManager.EmployeeMasterDataManager.Model
{
    public class EmployeeManagerSettingsPersonal
    {
        public int Gender { get; private set; }
        public int MaritalStatus { get; private set; }

        public string CountryOfBirth { get; private set; }
        public string Citizenship { get; private set; }

        public EmployeeManagerSettingsPersonal(string citizenship, string countryOfBirth, int gender, int maritalStatus)
        {
            Citizenship = citizenship;
            CountryOfBirth = countryOfBirth;
            Gender = gender;
            MaritalStatus = maritalStatus;
        }
    }
}
