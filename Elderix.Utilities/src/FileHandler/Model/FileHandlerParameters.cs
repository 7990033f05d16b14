using System.IO;

namespace Elderix.Utilities.FileHandler.Model
{
    /// <summary>
    /// What a handler gets for one file.
    /// </summary>
    public class FileHandlerParameters
    {
        public FileHandlerParameters(FileInfo file, object arguments)
        {
            File = file;
            Arguments = arguments;
        }

        public FileInfo File { get; private set; }

        /// <summary>
        /// The configuration's Arguments, passed through unchanged.
        /// </summary>
        public object Arguments { get; private set; }
    }
}
