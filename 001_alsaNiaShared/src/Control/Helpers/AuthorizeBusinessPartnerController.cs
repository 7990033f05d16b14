/*
 * Stores and reads the gateway customer profile identifier in the partner's
 * BusinessPartnerExtended record, using the base class helpers to find, add or update that record.
 * It also builds an identifier on the SAP side from a shortened card code and the current time.
 */
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Control.Helpers
{
	public class AuthorizeBusinessPartnerController : BusinessPartnerController
	{
		public AuthorizeBusinessPartnerController(IDataAccessController dataAccessController, IConfigurationController configurationController, AlsaNiaTermsConfigurationController paymentTermsConfigurationController)
            : base(dataAccessController, configurationController, paymentTermsConfigurationController)
        {
		}

		/// <summary>
		/// Updates the record in place when one exists for the card code, and otherwise inserts a
		/// new record that holds only the card code and the identifier.
		/// </summary>
		public override void UpdateGatewayBusinessPartnerIdentifier(string cardCode, string identifier)
		{
            var extended = GetExtendedRecordByCardCode(cardCode);
            if (extended != null)
            {
                extended.AuthorizeNetCustomerProfileIdentifier = identifier;
                UpdateExistingRecordInExtended(extended);
            }
            else
            {
                AddNewRecordToExtended(new BusinessPartnerExtended
                    {
                        CardCode = cardCode,
                        AuthorizeNetCustomerProfileIdentifier = identifier
                    });
            }
        }

		public override string GetGatewayBusinessPartnerIdentifier(string cardCode)
		{
            var extended = GetExtendedRecordByCardCode(cardCode);
            // Returns null both when no extended record exists and when the record has no
            // identifier stored.
            return extended != null ? 
                extended.AuthorizeNetCustomerProfileIdentifier : 
                null;
        }

        public override string GetUniqueSapBusinessPartnerIdentifier(string cardCode)
        {
            // The suffix is only the millisecond part of the current time (0 to 999). For example,
            // a shortened code X read at millisecond 42 gives "X_42".
            return string.Concat(Elderix.Utilities.StringHelper.ShortenString(cardCode, 10), "_", System.DateTime.Now.Millisecond);
        }
	}
}
