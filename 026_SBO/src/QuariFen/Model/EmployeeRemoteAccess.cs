/*
 * Holds a user name, a password and a role of type EmployeeRemoterAccessRole; all three are set
 * only through the constructor, since every setter is private.
 */
#region

#endregion

namespace SBO.QuariFen.Model
{
    public class EmployeeRemoteAccess
    {
        public EmployeeRemoteAccess(string user, string pass, EmployeeRemoterAccessRole role)
        {
            User = user;
            Pass = pass;
            Role = role;
        }

        public string User { get; private set; }
        public string Pass { get; private set; }
        public EmployeeRemoterAccessRole Role { get; private set; }
    }
}
