/*
 * Where form settings are written: a folder or users.
 */
namespace MasterDataManager.FormSettingManager.Model
{
    public enum FormSettingTarget
    {
        Folder = 1,
        Users = 2
    }
}
