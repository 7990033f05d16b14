/*
 * Keeps one recipient record per Identifier and ObjectType pair in a user table. It can look such
 * a record up, insert or update it, and remove it.
 */
using System.Linq;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Control.Helpers
{
    public class InternalMessageRecipiantRepositoryController : IInternalMessageRecipiantRepositoryController
    {
        private readonly IDataAccessController _dataAccessController;

        public InternalMessageRecipiantRepositoryController(IDataAccessController dataAccessController)
        {
            _dataAccessController = dataAccessController;
        }

        /// <summary>
        /// Performs an upsert keyed on Identifier and ObjectType. When a record exists, only its
        /// Recipiants value is replaced and written back. Otherwise the given entry is added as a
        /// new record.
        /// </summary>
        public void AddOrUpdateRecipiant(InternalMessageRecipiantsEntry entry)
        {
            InternalMessageRecipiantsEntry currentEntry = GetRecipiant(entry.Identifier, entry.ObjectType);
            if (currentEntry != null)
            {
                currentEntry.Recipiants = entry.Recipiants;
                _dataAccessController.Instance.UserTable.UpdateRecord(currentEntry);
            }
            else
            {
                _dataAccessController.Instance.UserTable.AddRecord(entry);
            }
        }

        public InternalMessageRecipiantsEntry GetRecipiant(string identifier, string objectType)
        {
            // Returns the first record matching both keys, or null when none does.
            return _dataAccessController.Instance.ObjectGenerator<InternalMessageRecipiantsEntry>().FirstOrDefault(x => x.Identifier == identifier && x.ObjectType == objectType);
        }

        public void RemoveRecipiant(InternalMessageRecipiantsEntry entry)
        {
            // Removes the entry as passed, without looking it up first.
            _dataAccessController.Instance.UserTable.RemoveRecord(entry);
        }
    }
}
