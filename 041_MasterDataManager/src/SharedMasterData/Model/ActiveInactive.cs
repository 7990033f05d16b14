namespace MasterDataManager.SharedMasterData.Model
{
    /// <summary>
    /// Undefined, set to -999, means no choice was made; it is kept separate from active and
    /// inactive.
    /// </summary>
    public enum ActiveInactive
    {
        Undefined = -999,
        Active = 1,
        Inactive = 2
    }
}
