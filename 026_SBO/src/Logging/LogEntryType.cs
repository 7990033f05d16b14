namespace SBO.Logging
{
    /// <summary>
    /// The kind of a log entry. It is written to the event log by name and read back by name; the
    /// log viewer's filter knows Error, Warning, Information and Unknown and keeps every other kind.
    /// Other spellings used by the parts share the value of the kind they mean.
    /// </summary>
    public enum LogEntryType
    {
        Unknown = 0,
        Error = 1,
        Warning = 2,
        Information = 3,
        Debug = 4,

        ErrorMessage = Error, ErrorLog = Error, EXCEPTION = Error,
        WarningMessage = Warning, DebugWarning = Warning,
        InformationalMessage = Information, information = Information, Info = Information,
    }
}
