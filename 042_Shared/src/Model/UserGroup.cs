/*
 * Maps a user group to a Business One user table, with its lines tied by B1SubTable to a second
 * table; the constructor stores the given list as is.
 */
using System.Collections.Generic;
using SBO;

namespace Shared.Model
{
    [B1Table("@BOY_B1UP_USERGROUP")]
    public class UserGroup: IB1Object
    {
        [B1Field("Code")]
        public string Code { get; internal set; }

        [B1Field("Name")]
        public string Name { get; private set; }

        [B1SubTable("@BOY_B1UP_USERGROUPL","Code")]
        public List<UserGroupLine> Lines { get; private set; }

        public UserGroup()
        {
        }

        public UserGroup(string code, string name, List<UserGroupLine> lines)
        {
            Code = code;
            Name = name;
            Lines = lines;
        }
    }
}
