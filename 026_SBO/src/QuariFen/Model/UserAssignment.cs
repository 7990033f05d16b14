/*
 * Keeps each user's licence-assignment flag in a list, and answers how many are assigned and
 * whether a given user holds a licence.
 */
using System.Collections.Generic;
using System.Linq;

namespace SBO.QuariFen.Model
{
    public class UserAssignment
    {
        #region Constructors and Destructor

        public UserAssignment(string username, bool assigned)
        {
            Username = username;
            Assigned = assigned;
        }

        #endregion

        #region Public Properties

        public string Username { get; private set; }

        public bool Assigned { get; private set; }

        #endregion
    }

    public class UserAssignmentCollection : List<UserAssignment>
    {
        public int GetAssigmentCount()
        {
            return this.Count(userAssignment => userAssignment.Assigned);
        }

        public bool HasUserALicense(string username)
        {
            // The exact, case-sensitive name Support counts as licensed without checking the list.
            if (username == "Support")
            {
                return true;
            }
            // Other names match case-insensitively by comparing their invariant upper-case forms,
            // and a match counts only when Assigned is true.
            return this.Any(
                userAssignment =>
                userAssignment.Username.ToUpperInvariant() == username.ToUpperInvariant() &&
                userAssignment.Assigned);
        }
    }
}
