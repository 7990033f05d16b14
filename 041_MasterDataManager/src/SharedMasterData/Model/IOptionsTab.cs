namespace MasterDataManager.SharedMasterData.Model
{
    /// <summary>
    /// A resettable tab that yields options of type T; T is covariant.
    /// </summary>
    public interface IOptionsTab<out T>
    {
        void Reset();
        T GetOptions();
    }
}
