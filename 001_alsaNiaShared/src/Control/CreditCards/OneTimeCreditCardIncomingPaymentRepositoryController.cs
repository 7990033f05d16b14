using System;
using System.Linq;
 
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using SBO.DataAccess;
using SBO.DataAccess.QueryProvider;

namespace alsaNia.Shared.Control.CreditCards
{
    /// <summary>
    /// Stores incoming payment one-time cards in a user table through the data layer.
    /// </summary>
    public class OneTimeCreditCardIncomingPaymentRepositoryController : IOneTimeCreditCardIncomingPaymentRepositoryController
    {
        private readonly IConfigurationController _configurationController;
        private readonly DataLayerInstance _dataLayerInstance;

        private const string SharedKey = "<SHARED_KEY>";

        public OneTimeCreditCardIncomingPaymentRepositoryController(IDataAccessController dataAccessController, IConfigurationController configurationController)
        {
            _configurationController = configurationController;
            _dataLayerInstance = dataAccessController.Instance;
        }

        public void AddOneTimeCard(OneTimeCreditCardIncomingPaymentLine line)
        {
            // The gateway is always taken from the current configuration, replacing whatever the
            // caller set.
            line.Gateway = _configurationController.GetConfiguration().Gateway;
            _dataLayerInstance.UserTable.AddRecord(line);
        }

        public OneTimeCreditCardIncomingPaymentLine GetOneTimeCreditCardsLine(string transactionRef)
        {
            // Returns null when no line has this card transaction reference; deleted lines are not
            // filtered out here.
            return _dataLayerInstance.ObjectGenerator<OneTimeCreditCardIncomingPaymentLine>().FirstOrDefault(x => x.CreditCardTransactionReference == transactionRef);
        }

        //When changes are made to this function, we must also change the middle bit apps version and the payment adapter version. 
        //This because we use this identifier to new the server know which SAP docuemnt to use for the values we send
        public string GenerateUniqueIdentifierForPayment()
        {
            var maxIdentifierLength = 15;
            // Hex of the current tick count, for example 0x8D9... gives about 15 hex digits for
            // current dates; two calls within the same tick give the same value.
            var uniqueIdentifier = DateTime.Now.Ticks.ToString("x");
            if (uniqueIdentifier.Length > maxIdentifierLength)
            {
                // Cutting to 15 characters keeps the leading digits, so only the time resolution
                // of the identifier drops.
                uniqueIdentifier = uniqueIdentifier.Substring(0, maxIdentifierLength);
            }

            return uniqueIdentifier;
        }
    }
}
