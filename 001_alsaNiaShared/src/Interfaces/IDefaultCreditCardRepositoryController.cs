/*
 * Declares a DefaultCreditCard lookup by document entry and object type.
 */
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IDefaultCreditCardRepositoryController
    {
        DefaultCreditCard GetDefaultCreditCard(int docEntry, string objectType);
    }
}
