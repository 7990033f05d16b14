/*
 * Declares recording one transfer reference and reading back all recorded references as strings.
 */
using System.Collections.Generic;

namespace alsaNia.Shared.Interfaces
{
    public interface ICreditCardDatabaseDeletedController
    {
        void AddDeletedCreditCard(string transferRef);

        List<string> GetDeletedCreditCards();
    }
}
