/*
 * Pairs a SAPbobsCOM permission level with the name of the permission group it belongs to. Both
 * values stay settable.
 */
using SAPbobsCOM;

namespace QuickCreate.Model
{
    public class Permission
    {
        public BoPermission BoPermission { get; set; }
        public string PermissionGroup { get; set; }

        public Permission(BoPermission boPermission, string permissionGroup)
        {
            BoPermission = boPermission;
            PermissionGroup = permissionGroup;
        }
    }
}
