/*
 * Derives the gateway's customer identifier from the business partner code instead of storing one.
 * It joins the configured database identifier, an underscore and the card code, so DB1 and C100
 * give DB1_C100. The unique SAP identifier is the same string. Updating the identifier has no
 * effect because it is recomputed on every request.
 */
using alsaNia.Shared.Interfaces;

namespace alsaNia.Shared.Control.Helpers
{
    public class SecureTradingBusinessPartnerController : BusinessPartnerController
    {
        private readonly IConfigurationController _configurationController;

        public SecureTradingBusinessPartnerController(IDataAccessController dataAccessController, IConfigurationController configurationController, AlsaNiaTermsConfigurationController paymentTermsConfigurationController)
            : base(dataAccessController, configurationController, paymentTermsConfigurationController)
        {
            _configurationController = configurationController;
        }

        public override void UpdateGatewayBusinessPartnerIdentifier(string cardCode, string identifier)
        {
            //NOP
        }

        public override string GetGatewayBusinessPartnerIdentifier(string cardCode)
        {
            // The identifier depends on the configured database identifier, so changing that
            // setting changes the identifier produced for every existing card code.
            var databaseName = _configurationController.GetConfiguration().DatabaseIdentifier;
            return databaseName + "_" + cardCode;
        }

        /// <summary>
        /// Gets the identifier used to reference the customer/business partner including the database prefix.
        /// </summary>
        /// <param name="cardCode"></param>
        /// <returns></returns>
        public override string GetUniqueSapBusinessPartnerIdentifier(string cardCode)
        {
            return GetGatewayBusinessPartnerIdentifier(cardCode);
        }
    }
}
