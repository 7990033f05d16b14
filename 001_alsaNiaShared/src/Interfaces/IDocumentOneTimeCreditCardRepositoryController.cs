/*
 * Declares a boolean check on a document, identified by entry and object type, for one-time card
 * use.
 */
namespace alsaNia.Shared.Interfaces
{
    public interface IDocumentOneTimeCreditCardRepositoryController
    {
        bool IsOneTimeCreditCardDocument(int docEntry, string objectType);
    }
}
