/*
 * Holds the header changes read by EmployeeOptionSetterHeader. Active, Position, Department and
 * Branch use -999 for no change. JobTitle and Manager are written only when JobTitleChange or
 * ManagerChanged is true and are ignored otherwise.
 */
namespace MasterDataManager.EmployeeMasterDataManager.Model
{
    public class EmployeeManagerSettingsHeader
    {
        public int Active { get; private set; }

        public string JobTitle { get; private set; }
        public bool JobTitleChange { get; private set; }

        public int Position { get; private set; }
        public int Department { get; private set; }
        public int Branch { get; private set; }
        public int Manager { get; private set; }
        public bool ManagerChanged { get; private set; }

        public EmployeeManagerSettingsHeader(int active, string jobTitle, bool jobTitleChange, int position, int department, int branch, int manager, bool managerChanged)
        {
            Active = active;
            JobTitle = jobTitle;
            JobTitleChange = jobTitleChange;
            Position = position;
            Department = department;
            Branch = branch;
            Manager = manager;
            ManagerChanged = managerChanged;
        }
    }
}
