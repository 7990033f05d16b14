using System.Collections.Generic;

namespace Elderix.Utilities.FileHandler.Model
{
    public class FileHandlerResult
    {
        public FileHandlerResult()
        {
            FileHandlerResultCollection = new List<FileHandlerResultEntry>();
        }

        public List<FileHandlerResultEntry> FileHandlerResultCollection { get; private set; }
    }
}
