/*
 * Where form settings are read from: a folder or a user.
 */
namespace MasterDataManager.FormSettingManager.Model
{
    public enum FormSettingSource
    {
        Folder = 1,
        User = 2
    }
}
