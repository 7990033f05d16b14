/*
 * Declares three WriteToLog overloads; each adds context to the last, first a document entry and
 * object type, then a card code.
 */
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IEventLogController
    {
        void WriteToLog(string message);
        void WriteToLog(string message, int docEntry, string objectType);
        void WriteToLog(string message, int docEntry, string objectType, string cardCode);
    }
}
