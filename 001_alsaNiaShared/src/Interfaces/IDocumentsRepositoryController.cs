/*
 * Declares document reads by entry and object type: a DbDocument, its SAP status, and its
 * currency. It also has two currency checks, one per document and one per currency string.
 */
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IDocumentsRepositoryController
    {
        DbDocument GetDbDocumentFromDocEntryAndType(int docEntry, string objectType);
        string GetDocumentSapStatus(int docEntry, string objType);
        string GetDocumentCurrency(int docEntry, string objectType);
        bool IsCreditCardEnabledForDocumentIsCurrencyOk(int docEntry, string objectType);
        bool IsCurrencyOkToWorkWith(string currency);
    }
}
