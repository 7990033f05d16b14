namespace MasterDataManager.MetaDataManager.Model
{
    /// <summary>
    /// Outcome of importing one item; AlreadyExist is 0, the enum's default.
    /// </summary>
    public enum ImportResult
    {
        AlreadyExist = 0,
        Error = 1,
        Ok = 2,
        Failed = Error // name used by the Config part
    }
}
