/*
 * CyberSource variant that keeps nothing in the extended table. Its identifier is always computed
 * as the database identifier, an underscore and the card code.
 */
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Control.Helpers
{
	public class CyberSourceBusinessPartnerController : BusinessPartnerController
	{
        /// <summary>
        /// A separate reference is kept because the base class field is private.
        /// </summary>
        private readonly IConfigurationController _configurationController;

        public CyberSourceBusinessPartnerController(IDataAccessController dataAccessController, IConfigurationController configurationController, AlsaNiaTermsConfigurationController paymentTermsConfigurationController)
            : base(dataAccessController, configurationController, paymentTermsConfigurationController)
	    {
            _configurationController = configurationController;
	    }

        public override void UpdateGatewayBusinessPartnerIdentifier(string cardCode, string identifier)
        {
            // CyberSource does not store the identifier anywhere, it is bound together through the database name and CardCode
            return;
        }

        public override string GetGatewayBusinessPartnerIdentifier(string cardCode)
        {
            var config = _configurationController.GetConfiguration();
            // For example, database identifier "DB1" and card "C1" give "DB1_C1", the same form
            // the base class derives for this gateway.
            return config.DatabaseIdentifier + "_" + cardCode;
        }

        public override string GetUniqueSapBusinessPartnerIdentifier(string cardCode)
        {
            // Returns the same value as the gateway identifier, so both sides use one key.
            return GetGatewayBusinessPartnerIdentifier(cardCode);
        }
	}
}
