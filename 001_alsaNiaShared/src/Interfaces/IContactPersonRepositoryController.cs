/*
 * Declares one lookup returning the ContactPerson list for a string card code.
 */
using System.Collections.Generic;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IContactPersonRepositoryController
    {
        List<ContactPerson> GetContactPersons(string cardCode);
    }
}
