namespace SBO.Feedback.Control
{
    /// <summary>
    /// Why an error report is sent (Controller.SendErrorData writes it into the report).
    /// </summary>
    public enum SendErrorCategory
    {
        Unknown = 0,
        Suppressed = 1,
        KnownError = 2,
        Logging = 3,
        IgnoreSuppressed = 4,
        Error = 5,
        Automatic = 6,
        ProposeSendAlways = 7,
        Function = 8,
        Crash = 9,
    }
}
