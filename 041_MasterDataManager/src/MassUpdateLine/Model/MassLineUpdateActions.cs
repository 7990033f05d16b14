/*
 * Line actions for mass updates; closing lines is the only one.
 */
namespace MasterDataManager.MassUpdateLine.Model
{
    public enum MassLineUpdateActions
    {
        CloseLines = 1
    }
}
