/*
 * Declares add-or-update, lookup by identifier plus object type, and removal of
 * InternalMessageRecipiantsEntry records.
 */
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IInternalMessageRecipiantRepositoryController
    {
        void AddOrUpdateRecipiant(InternalMessageRecipiantsEntry entry);
        InternalMessageRecipiantsEntry GetRecipiant(string identifier, string objectType);
        void RemoveRecipiant(InternalMessageRecipiantsEntry entry);
    }
}
