namespace SBO.Logging
{
    /// <summary>
    /// The category of an extended (debug) log entry; each is switched on by its own option file
    /// (Log.WriteExtendedEntry). The number is stored as the entry's category, so it starts at 1
    /// (0 is an ordinary entry). The module trace categories the parts use belong to business logic.
    /// </summary>
    public enum ExtendedLogCategory
    {
        Startup = 1,
        BusinessLogic = 2,

        SAP_Client = BusinessLogic, DebugTest = BusinessLogic, Debug = BusinessLogic, DataAccess = BusinessLogic,
    }
}
