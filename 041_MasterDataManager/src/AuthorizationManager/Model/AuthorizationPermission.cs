/*
 * Holds one permission entry as its type, its id as a string, and its BoPermission level, and it
 * cannot be changed after construction.
 */
using SAPbobsCOM;

namespace MasterDataManager.AuthorizationManager.Model
{
    /// <summary>
    /// Type decides the XML element name, while Id and Permission are passed to
    /// SetSystemPermission.
    /// </summary>
    public class AuthorizationPermission
    {
        public AuthorizationPermission(PermissionType type, string id, BoPermission permission)
        {
            Type = type;
            Id = id;
            Permission = permission;
        }

        public PermissionType Type
        {
            get; 
            private set;
        }

        public string Id
        {
            get; private set;
        }

        public BoPermission Permission
        {
            get; private set;
        }
    }
}
