/*
 * Declares reading SettlementDataForDocument by document entry and object type.
 */
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface ISettlementRepositoryController
    {
        SettlementDataForDocument GetSettlementDataForDocument(int docEntry, string objectType);
    }
}
