namespace Elderix.Utilities.FileHandler.Model
{
    public enum ActionOnSuccess
    {
        None = 0,
        Delete = 1,
        Move = 2
    }

    public enum ActionOnError
    {
        None = 0,
        Delete = 1,
        Move = 2
    }

    /// <summary>
    /// Where the files to handle are and what becomes of each afterwards.
    /// </summary>
    public class FileHandlerConfiguration
    {
        public FileHandlerConfiguration(string workFolder, string successFolder, string errorFolder, string fileFilter,
            ActionOnSuccess actionOnSuccess, ActionOnError actionOnError)
        {
            WorkFolder = workFolder;
            SuccessFolder = successFolder;
            ErrorFolder = errorFolder;
            FileFilter = fileFilter;
            ActionOnSuccess = actionOnSuccess;
            ActionOnError = actionOnError;
        }

        public string WorkFolder { get; private set; }

        /// <summary>Target of ActionOnSuccess.Move.</summary>
        public string SuccessFolder { get; private set; }

        /// <summary>Target of ActionOnError.Move.</summary>
        public string ErrorFolder { get; private set; }

        /// <summary>A search pattern such as "*.csv"; empty means all files.</summary>
        public string FileFilter { get; private set; }

        public ActionOnSuccess ActionOnSuccess { get; private set; }

        public ActionOnError ActionOnError { get; private set; }

        /// <summary>Handed to the handler with every file.</summary>
        public object Arguments { get; set; }
    }
}
