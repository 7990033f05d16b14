/*
 * Reads document header data from the table that matches an object type and decides whether a
 * document may be paid by credit card. IsCreditCardEnabledForDocumentIsCurrencyOk checks, in
 * order, for a supported object type, a found row with status O, and the document and business
 * partner credit-card flags. Its final step is IsCurrencyOkToWorkWith, which compares the currency
 * with the gateway limitation list.
 */
using System.Globalization;
using System.Linq;
using Elderix.Utilities;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using SBO.DataAccess;
using SBO.ID;

namespace alsaNia.Shared.Control
{
    public class DocumentsRepositoryController : IDocumentsRepositoryController
    {
        /// <summary>
        /// Supplies the gateway's currency list, where an empty list means no limitation.
        /// </summary>
        private readonly ICurrencyLimiterController _currencyLimiterController;
        private readonly IDataAccessController _dataAccessController;

        public DocumentsRepositoryController(IDataAccessController dataAccessController,
            ICurrencyLimiterController currencyLimiterController)
        {
            _dataAccessController = dataAccessController;
            _currencyLimiterController = currencyLimiterController;
        }

        public DbDocument GetDbDocumentFromDocEntryAndType(int docEntry, string objectType)
        {
            // The table is chosen from the object type, so the one DbDocument model can read any
            // document header table.
            var table = Table.GetFromObjectType(objectType);
            return
                _dataAccessController.Instance.ObjectGenerator<DbDocument>()
                    .OverrideObjectTable(table)
                    .First(x => x.DocEntry == docEntry);
        }

        public string GetDocumentSapStatus(int docEntry, string objType)
        {
            var table = Table.GetFromObjectType(objType.ToString(CultureInfo.InvariantCulture));
            var command = new DataLayerCommand($"SELECT DocStatus FROM {table} WHERE DocEntry = @DocEntry");
            command.AddParameter("@DocEntry", docEntry);
            // Returns the DocStatus of the header row whose DocEntry matches the bound parameter.
            return _dataAccessController.Instance.GetValueAsString(command);
        }

        public string GetDocumentCurrency(int docEntry, string objectType)
        {
            var table = Table.GetFromObjectType(objectType);
            var builder = new SqlBuilder();
            builder.AppendFormat($"SELECT DocCur FROM {table} WHERE DocEntry = @DocEntry");
            var command = new DataLayerCommand(builder.ToString());
            command.AddParameter("@DocEntry", docEntry);
            return _dataAccessController.Instance.GetValueAsString(command);
        }

        public bool IsCreditCardEnabledForDocumentIsCurrencyOk(int docEntry, string objectType)
        {
            // Unsupported types are rejected before any query runs.
            if (IsDocumentTypeSupportedByAlsaNia(objectType) == false)
            {
                return false;
            }
            var table = Table.GetFromObjectType(objectType.ToString(CultureInfo.InvariantCulture));
            var builder = new SqlBuilder();
            builder.AppendFormat("SELECT ");
            builder.AppendFormat("T0.DocCur AS 'DocCur',");
            builder.AppendFormat("T0.DocStatus,");
            builder.AppendFormat("T0.U_BOY_E0_CCPAYEX AS 'DocumentUseCreditCardAsPayment',");
            builder.AppendFormat("CASE WHEN ISNULL(T1.U_BOY_E0_CCPAY,'') = '' THEN 'N' ELSE T1.U_BOY_E0_CCPAY END AS 'BusinessPartnerUseCreditCardAsPayment'");

            builder.AppendFormat($"FROM [{table}] T0");
            builder.AppendFormat("LEFT JOIN [OCRD] T1 ON T1.CardCode = T0.CardCode");
            builder.AppendFormat("WHERE T0.DocEntry = @docEntry");

            var command = new DataLayerCommand(builder.ToString());
            command.AddParameter("@docEntry", docEntry);

            using (var record = _dataAccessController.Instance.GetRecord(command))
            {
                // When no row exists for this DocEntry, the document cannot take a card payment.
                if (record.HasRow == false)
                {
                    return false;
                }

                var currency = record.GetValueAsString("DocCur");
                var status = record.GetValueAsString("DocStatus");
                var documentUseCreditCardAsPayment = record.GetValueAsString("DocumentUseCreditCardAsPayment");
                var businessPartnerUseCreditCardAsPayment = record.GetValueAsString("BusinessPartnerUseCreditCardAsPayment");

                // Only documents whose status is O continue.
                if (status != "O")
                {
                    return false;
                }

                // A document flag of B defers to the business partner flag, which the query turns
                // into N when empty. A flag of N on the document rejects outright, and any other
                // value goes on to the currency check.
                switch (documentUseCreditCardAsPayment)
                {
                    case "B":
                        if (businessPartnerUseCreditCardAsPayment == "N")
                        {
                            return false;
                        }
                        break;
                    case "N":
                        return false;
                }
                return IsCurrencyOkToWorkWith(currency);
            }
        }

        public bool IsCurrencyOkToWorkWith(string currency)
        {
            var currencies = _currencyLimiterController.GetCurrencyLimitationForGateway();
            // An empty limitation list allows every currency.
            if (currencies.Count == 0)
            {
                return true;
            }
            return currencies.Contains(currency);

        }

        private bool IsDocumentTypeSupportedByAlsaNia(string objectType)
        {
            // Only these four types are supported. OQUT, ORDN and ORIN, although mapped in
            // GetAuthorizationDataFromDocument, return false here.
            switch (objectType)
            {
                case ObjectsTypes.ORDR:
                case ObjectsTypes.ODLN:
                case ObjectsTypes.OINV:
                case ObjectsTypes.ODPI:
                    return true;
                default:
                    return false;
            }
        }
    }
}
