/*
 * Declares integration storage: fetching unprocessed OneTimeCreditCardIntegration lines and
 * updating one. It also checks a document's currency and existence and marks a document as using a
 * one-time card.
 */
using System.Collections.Generic;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IOneTimeCreditCardIntegrationRepositoryController
    {
        List<OneTimeCreditCardIntegration> GetUnprocessedLines();
        void UpdateOneTimeCreditCardLine(OneTimeCreditCardIntegration updateLine);
        string GetDocumentCurrency(int docEntry, string objectType);
        bool DoesDocumentExist(int docEntry, string objectType);
        void SetDocumentAsUsingOneTimeCreditCard(int docEntry, string objectType);
    }
}
