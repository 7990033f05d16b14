/*
 * Holds the outcome of one Executor.DoWork run: the result entries plus the names of files skipped
 * as still open, both starting as empty lists.
 */
using System.Collections.Generic;

namespace Elderix.Utilities.FileHandler.Model
{
    public class FileHandlerResult
    {
        public FileHandlerResult()
        {
            FileHandlerResultCollection = new List<FileHandlerResultEntry>();
            InProgressFileNames = new List<string>();
        }

        public List<FileHandlerResultEntry> FileHandlerResultCollection { get; private set; }

        /// <summary>Files left untouched because another process still had them open.</summary>
        public List<string> InProgressFileNames { get; private set; }

        /// <summary>
        /// True once any file name has been added as in progress.
        /// </summary>
        public bool InProgressFileExist
        {
            get { return InProgressFileNames.Count > 0; }
        }
    }
}
