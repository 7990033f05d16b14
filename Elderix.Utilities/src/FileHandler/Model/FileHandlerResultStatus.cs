namespace Elderix.Utilities.FileHandler.Model
{
    public enum FileHandlerResultStatus
    {
        /// <summary>The handler processed the file.</summary>
        Success = 1,

        /// <summary>The handler reported an error or threw.</summary>
        Error = 2,

        /// <summary>The handler gave no result for the file.</summary>
        Failed = 3,

        /// <summary>The file handling itself failed: folder missing, file could not be moved or deleted.</summary>
        ErrorFileHandler = 4
    }
}
