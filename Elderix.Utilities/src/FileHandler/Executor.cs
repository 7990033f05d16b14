/*
 * Runs a caller-supplied handler over each file in the configured work folder that matches the
 * filter, in case-insensitive name order, and gathers the outcomes into one FileHandlerResult.
 * Files another process still holds open are listed and left alone, while handler exceptions and
 * null results become Error or Failed entries. After each file, the action configured for Success
 * or for any other status deletes the file, moves it to the matching folder or leaves it in place.
 * A move onto an existing name picks a numbered name through
 * FileAndFolderController.GetNextFilename.
 */
using System;
using System.IO;
using System.Linq;
using Elderix.Utilities.FileHandler.Control;
using Elderix.Utilities.FileHandler.Model;

namespace Elderix.Utilities.FileHandler
{
    /// <summary>
    /// Runs a handler over every file in the work folder, then deletes or moves each file by its
    /// outcome.
    /// </summary>
    public class Executor
    {
        private readonly FileHandlerConfiguration _configuration;

        public Executor(FileHandlerConfiguration configuration)
        {
            _configuration = configuration;
        }

        /// <summary>
        /// One entry per file, in name order. A handler that throws gives an Error entry; a file
        /// that cannot be moved or deleted gives an extra ErrorFileHandler entry. A file another process
        /// still holds open is skipped and listed in InProgressFileNames.
        /// </summary>
        public FileHandlerResult DoWork(Func<FileHandlerParameters, FileHandlerResultEntry> handler)
        {
            var result = new FileHandlerResult();

            // A null, empty or missing folder ends the run with just this entry; its TargetKey is
            // the configured text, which may be null.
            if (string.IsNullOrEmpty(_configuration.WorkFolder) || !Directory.Exists(_configuration.WorkFolder))
            {
                result.FileHandlerResultCollection.Add(
                    new FileHandlerResultEntry(FileHandlerResultStatus.ErrorFileHandler,
                                               "Work folder does not exist: " + _configuration.WorkFolder)
                    {
                        TargetKey = _configuration.WorkFolder
                    });
                return result;
            }

            // An empty filter falls back to "*". GetFiles searches only the folder itself, not its
            // subfolders.
            var filter = string.IsNullOrEmpty(_configuration.FileFilter) ? "*" : _configuration.FileFilter;
            // GetFiles returns an array, so moving or deleting files inside the loop does not
            // disturb the iteration.
            foreach (var path in Directory.GetFiles(_configuration.WorkFolder, filter).OrderBy(x => x, StringComparer.OrdinalIgnoreCase))
            {
                var file = new FileInfo(path);
                if (IsInProgress(file))
                {
                    // Still being written by someone else: left for a later run.
                    result.InProgressFileNames.Add(file.Name);
                    continue;
                }

                FileHandlerResultEntry entry;
                try
                {
                    // A null result is turned into a Failed entry, so the code below never sees
                    // null.
                    entry = handler(new FileHandlerParameters(file, _configuration.Arguments))
                            ?? new FileHandlerResultEntry(FileHandlerResultStatus.Failed, "The handler gave no result");
                }
                catch (Exception exception)
                {
                    // A throwing handler still leads to the error action below, because its status
                    // is not Success.
                    entry = new FileHandlerResultEntry(FileHandlerResultStatus.Error, exception.Message, exception);
                }

                // Defaults TargetKey to the file name, so the entry names its file.
                if (string.IsNullOrEmpty(entry.TargetKey))
                {
                    entry.TargetKey = file.Name;
                }
                result.FileHandlerResultCollection.Add(entry);

                // A failure here adds a second entry for the same file, keeps the handler's entry
                // and goes on with the next file.
                try
                {
                    // Only Success uses ActionOnSuccess; Error, Failed and any other status use
                    // ActionOnError. With None both flags are false and the file stays in place.
                    if (entry.FileHandlerResultStatus == FileHandlerResultStatus.Success)
                    {
                        Finish(file, _configuration.ActionOnSuccess == ActionOnSuccess.Delete,
                               _configuration.ActionOnSuccess == ActionOnSuccess.Move, _configuration.SuccessFolder);
                    }
                    else
                    {
                        Finish(file, _configuration.ActionOnError == ActionOnError.Delete,
                               _configuration.ActionOnError == ActionOnError.Move, _configuration.ErrorFolder);
                    }
                }
                catch (Exception exception)
                {
                    result.FileHandlerResultCollection.Add(
                        new FileHandlerResultEntry(FileHandlerResultStatus.ErrorFileHandler,
                                                   "Could not move or delete the file", exception)
                        {
                            TargetKey = file.Name
                        });
                }
            }

            return result;
        }

        /// <summary>
        /// Opening with FileShare.None throws an IOException while any other handle is open. A file
        /// removed since the listing raises FileNotFoundException, which is also an IOException, so
        /// it counts as in progress. Other exceptions leave DoWork.
        /// </summary>
        private static bool IsInProgress(FileInfo file)
        {
            try
            {
                using (file.Open(FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    return false;
                }
            }
            catch (IOException)
            {
                return true;
            }
        }

        private static void Finish(FileInfo file, bool delete, bool move, string targetFolder)
        {
            if (delete)
            {
                file.Delete();
            }
            else if (move)
            {
                Directory.CreateDirectory(targetFolder);
                var target = Path.Combine(targetFolder, file.Name);
                // For example, with report.xml already present the pattern report_{0}.xml yields
                // report_1.xml, or report_2.xml if that exists too.
                if (File.Exists(target))
                {
                    // Keeps the earlier file: the new one becomes name_1.ext, name_2.ext, ...
                    target = FileAndFolderController.GetNextFilename(
                        Path.Combine(targetFolder, Path.GetFileNameWithoutExtension(file.Name) + "_{0}" + file.Extension));
                }
                file.MoveTo(target);
            }
        }
    }
}
