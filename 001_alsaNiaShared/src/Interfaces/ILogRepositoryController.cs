/*
 * Declares the storage half of the action log; its three members repeat ILogController's save,
 * read and archive signatures.
 */
using System.Collections.Generic;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface ILogRepositoryController
    {
        void SaveToLog(LogActionLine logLine);
        List<LogActionLine> GetLogLines(LogFilterOptions logFilterOptions);
        void ArchiveTransactionsOlderThan90Days();
    }
}
