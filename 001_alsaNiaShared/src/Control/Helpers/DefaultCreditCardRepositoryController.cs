/*
 * Resolves which stored card is the default for a document. It reads the document's contact and
 * card code, following a consolidation parent, and then checks the partner's stored cards in a
 * fixed order of precedence.
 */
using System.Linq;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using SBO;
using SBO.DataAccess;
using SBO.ID;

namespace alsaNia.Shared.Control.Helpers {
    public class DefaultCreditCardRepositoryController : IDefaultCreditCardRepositoryController {
        private readonly IDataAccessController _dataAccessController;
        private readonly IBusinessPartnerController _businessPartnerController;
        private readonly IBusinessPartnerCreditCardRepositoryController _businessPartnerCreditCardRepository;

        public DefaultCreditCardRepositoryController(IDataAccessController dataAccessController, IBusinessPartnerController businessPartnerController, IBusinessPartnerCreditCardRepositoryController businessPartnerCreditCardRepository) {
            _dataAccessController = dataAccessController;
            _businessPartnerController = businessPartnerController;
            _businessPartnerCreditCardRepository = businessPartnerCreditCardRepository;
        }

        /// <summary>
        /// Mapped to ORDR by default, but the table is overridden for each object type when the
        /// document is read.
        /// </summary>
        [B1Table("ORDR")]
        private class DbDocument : IB1Object {
            [B1Field("DocEntry")]
            public int DocEntry { get; set; }

            [B1Field("CntctCode")]
            public int ContactCode { get; set; }

            [B1Field("CardCode")]
            public string CardCode { get; set; }

            [B1Field("FatherCard")]
            public string FatherCard { get; set; }

            [B1Field("FatherType")]
            public string FatherType { get; set; }

            /// <summary>
            /// Uses FatherCard only when it is non-empty and FatherType is "P", and uses CardCode
            /// otherwise.
            /// </summary>
            public string GetCardCodeWithConsolidation {
                get {
                    return !string.IsNullOrEmpty(FatherCard) && FatherType == "P" ?
                        FatherCard :
                        CardCode;
                }
            }
        }

        public DefaultCreditCard GetDefaultCreditCard(int docEntry, string objectType) {
            var tableName = Table.GetFromObjectType(objectType);
            // First throws when no document with this DocEntry exists in the resolved table.
            var doc = _dataAccessController.Instance.ObjectGenerator<DbDocument>().OverrideObjectTable(tableName).First(x => x.DocEntry == docEntry);
            var cardCode = doc.GetCardCodeWithConsolidation;
            var businessPartnerCreditCards = _businessPartnerCreditCardRepository.GetCreditCardsFromDatabase(cardCode);

            // 1. Check if the contact person has a default (based on documented document)
            var existOnContactPerson = businessPartnerCreditCards.FirstOrDefault(x => x.ContactPerson == doc.ContactCode);
            // The first stored card tied to the document's contact person wins over the
            // partner-level default.
            if (existOnContactPerson != null) {
                return new DefaultCreditCard(existOnContactPerson.CreditCardName, existOnContactPerson.TransactionReference);
            }

            // 2. Check if the business partner
            var businessPartnerDefaultCC = _businessPartnerController.GetBusinessPartnerInformation(cardCode, false).DefaultCreditCardTransactionReference;
            var existOnBusinessPartner = businessPartnerCreditCards.FirstOrDefault(x => x.TransactionReference == businessPartnerDefaultCC);
            if (existOnBusinessPartner != null) {
                return new DefaultCreditCard(existOnBusinessPartner.CreditCardName, existOnBusinessPartner.TransactionReference);
            }

            // 3. Show that our default card has been deleted
            return new DefaultCreditCard("Deleted", businessPartnerDefaultCC);
        }
    }
}
