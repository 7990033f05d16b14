using alsaNia.Shared.Interfaces;

namespace alsaNia.Shared.Control.Helpers
{
	/// <summary>
	/// Moneris keeps no stored reference; the customer is always identified as "&lt;database
	/// identifier&gt;_&lt;card code&gt;", as BusinessPartnerController reads it for Moneris.
	/// </summary>
	public class MonerisBusinessPartnerController : BusinessPartnerController
	{
        private readonly IConfigurationController _configurationController;

        public MonerisBusinessPartnerController(IDataAccessController dataAccessController, IConfigurationController configurationController, AlsaNiaTermsConfigurationController paymentTermsConfigurationController)
            : base(dataAccessController, configurationController, paymentTermsConfigurationController)
	    {
            _configurationController = configurationController;
	    }

        public override void UpdateGatewayBusinessPartnerIdentifier(string cardCode, string identifier)
        {
            // Nothing is stored: the identifier is bound together through the database identifier and card code.
        }

        public override string GetGatewayBusinessPartnerIdentifier(string cardCode)
        {
            return _configurationController.GetConfiguration().DatabaseIdentifier + "_" + cardCode;
        }

        public override string GetUniqueSapBusinessPartnerIdentifier(string cardCode)
        {
            return GetGatewayBusinessPartnerIdentifier(cardCode);
        }
	}
}
