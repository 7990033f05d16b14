/*
 * Card mapping for the Eway gateway. It supplies the fixed set of type names Eway reports and
 * resolves a type to a mapping row by exact key, then by the "-1" default. When both lookups fail
 * it throws a plain Exception rather than the base class's ArgumentOutOfRangeException, with a
 * message chosen by whether the type was empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using alsaNia.Shared.Model.Gateway;

namespace alsaNia.Shared.Control.CreditCards
{
    public class EwayCreditCardMappingController : CreditCardMappingController {
 
        public EwayCreditCardMappingController(IConfigurationController configurationController, IDataAccessController dataAccessController) 
            : base(configurationController, dataAccessController)
        {
        }

        /// <summary>
        /// Spellings differ from the Authorize list, for example "Mastercard" and "AMEX". Keys
        /// compare case-sensitively, so incoming text must match exactly.
        /// </summary>
        public override Dictionary<string, string> GetGatewayCreditCardTypes()
        {
            return new Dictionary<string, string>
            {
                {"Visa", "Visa"},
                {"Mastercard", "Mastercard"},
                {"AMEX", "AMEX"},
                {"Diners Club", "Diners Club"},
                {"JCB", "JCB"},
                {"Maestro UK", "Maestro UK"},
                {"Maestro International", "Maestro International"},
                {"Solo", "Solo"},
                {"Laser", "Laser"},
                {"Discover", "Discover"}     
            };
        }

        /// <summary>
        /// The same two-step lookup as the base method, without any gateway query for a missing
        /// type.
        /// </summary>
        public override CreditCardMappingLine GetSapCreditCardFromGatewayCard(string gatewayCard, string transactionReference) {
            var mapping = GetCreditCardMapping();
            var casted = mapping.FirstOrDefault(x => x.InternalKey == gatewayCard);
            if (casted == null) {
                casted = mapping.FirstOrDefault(x => x.InternalKey == "-1");      
            }

            if (casted == null) {
                // An empty type with no default row gets the browser-mode message. Any other
                // unmapped type gets the generic not-mapped message.
                if (string.IsNullOrEmpty(gatewayCard)){
                    throw new Exception(string.Format("You have added the current Credit Card while using Eway in browser mode. {0}Due to API limitations alsaNia is unable to get the Credit Card types from Eway. {1}Please define a default Credit Card using the Credit Card mapping configuration to add payments automatically.", Environment.NewLine , Environment.NewLine));
               }
               else{ throw new Exception(string.Format("Credit card of type: {0} has not been mapped to a SAP Credit Card and no default value is setup. Please define the mapping using the configuration.", gatewayCard));}
            }

            return casted;
        }

    }
}
