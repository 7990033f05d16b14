/*
 * Stores one-time card lines for documents in a user table. Lines carry a Deleted flag that most
 * reads filter out. Document lookups fall back to base documents, and unique identifiers for
 * documents are built here.
 */
using System.Collections.Generic;
using System.Linq;
 
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using SBO.DataAccess;
using SBO.DataAccess.QueryProvider;

namespace alsaNia.Shared.Control.CreditCards
{
    public class OneTimeCreditCardRepositoryController : IOneTimeCreditCardRepositoryController
    {
        private readonly IConfigurationController _configurationController;
        private readonly IDocumentRelationController _documentRelationController;
        private readonly DataLayerInstance _dataLayerInstance;

        public OneTimeCreditCardRepositoryController(IDataAccessController dataAccessController, IConfigurationController configurationController, IDocumentRelationController documentRelationController)
        {
            _configurationController = configurationController;
            _documentRelationController = documentRelationController;
            _dataLayerInstance = dataAccessController.Instance;
        }

        /// <summary>
        /// First the document itself is searched, then base documents in the order the relation
        /// controller returns them. The first match wins, and null is returned if none has a card.
        /// </summary>
        public OneTimeCreditCardsLine GetOneTimeCreditCardForDocumentAndBase(int docEntry, string objectType, bool includeDeleted = false)
        {
            var result = GetCreditCardRecordForDocument(docEntry, objectType, includeDeleted);

            if (result == null)
            {
                //Not found. Lets search the base documents

                var baseDocuments = _documentRelationController.GetAllBaseDocumentsToFindAdditionalDataFor(docEntry, objectType);
                foreach (var baseDocuemnt in baseDocuments)
                {
                    var baseDocumentCreditRecord = GetCreditCardRecordForDocument(baseDocuemnt.DocEntry, baseDocuemnt.ObjectType, includeDeleted);
                    if (baseDocumentCreditRecord != null)
                    {
                        return baseDocumentCreditRecord;
                    }
                }
            }

            return result;
        }

        public OneTimeCreditCardsLine GetExistingFromCreditCardTransactionReference(string transactionReference)
        {
            // Only the first line with this reference is checked. If it is soft-deleted, null is
            // returned.
            var existingCreditCard = _dataLayerInstance.ObjectGenerator<OneTimeCreditCardsLine>().FirstOrDefault(x => x.CreditCardTransactionReference == transactionReference);
            if (existingCreditCard != null)
            {
                if (existingCreditCard.Deleted)
                {
                    existingCreditCard = null;
                }
            }
            return existingCreditCard;
        }

        public void UpdateDatabaseCreditCardLine(OneTimeCreditCardsLine line)
        {
            _dataLayerInstance.UserTable.UpdateRecord(line);
        }

        public void AddOneTimeCard(OneTimeCreditCardsLine line)
        {
            // Gateway always comes from configuration, overriding any value on the incoming line.
            line.Gateway = _configurationController.GetConfiguration().Gateway;
            _dataLayerInstance.UserTable.AddRecord(line);
        }

        public List<OneTimeCreditCardsLine> GetExistingOneTimeCreditCards()
        {
            var generator = _dataLayerInstance.ObjectGenerator<OneTimeCreditCardsLine>();
            var configuration = _configurationController.GetConfiguration();
            // Only lines for the currently configured gateway are returned, ordered by DocEntry
            // and excluding soft-deleted ones.
            return
                generator.GetRecords().Where(x => x.Gateway == configuration.Gateway).OrderBy(x => x.DocEntry).ToList()
                    .Where(x => x.Deleted == false).ToList();
        }

        private OneTimeCreditCardsLine GetCreditCardRecordForDocument(int docEntry, string objectType, bool includeDeleted = false)
        {
            var result = _dataLayerInstance.ObjectGenerator<OneTimeCreditCardsLine>();

            OneTimeCreditCardsLine creditCard;
            // With includeDeleted the first matching line is returned whether deleted or not.
            // Otherwise the matches are loaded and the first non-deleted one is taken.
            if (includeDeleted)
            {
                creditCard = result.FirstOrDefault(x => x.DocEntry == docEntry && x.ObjectType == objectType);
            }
            else
            {
                creditCard = result.Where(x => x.DocEntry == docEntry && x.ObjectType == objectType).ToList().FirstOrDefault(x => x.Deleted == false);

            }

            return creditCard;
        }
        public void DeleteRecord(OneTimeCreditCardsLine existingRecord)
        {
            _dataLayerInstance.UserTable.RemoveRecord(existingRecord);
        }

        //When changes are made to this function, we must also change the middle bit apps version and the payment adapter version. 
        //This because we use this identifier to new the server know which SAP docuemnt to use for the values we send
        public string GenerateUniqueIdentifierForDocument(int docEntry, string objectType)
        {
            // DocEntry is padded to six digits, followed by the object type and the time as
            // HHmmss. For example, 42, "13" and 14:05:09 give "00004213140509", which is 14
            // characters. Since 6 + 6 leaves 3, an object type longer than three characters throws
            // InvalidOperationException.
            var docEntryString = docEntry.ToString();
            if (docEntryString.Length > 6)
                throw new System.ArgumentException("Sorry but you have a docEntry that is longer than 6. This is not supported by alsaNia.");

            docEntryString = docEntryString.PadLeft(6, '0');
            docEntryString += objectType;

            var timeString = System.DateTime.Now.ToString("HHmmss", System.Globalization.CultureInfo.InvariantCulture);
            docEntryString += timeString;

            if (docEntryString.Length > 15)
                throw new System.InvalidOperationException("Identifier was longer than 15 chars. This is not supported by Authorize.NET");

            return docEntryString;
        }
    }
}
