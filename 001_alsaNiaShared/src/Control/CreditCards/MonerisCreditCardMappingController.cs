using System;
using System.Collections.Generic;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using System.Linq;

namespace alsaNia.Shared.Control.CreditCards
{
    public class MonerisCreditCardMappingController : CreditCardMappingController
    {
        public MonerisCreditCardMappingController(IConfigurationController configurationController, IDataAccessController dataAccessController) : base(configurationController, dataAccessController)
        {
            //NOP
        }

        public override Dictionary<string, string> GetGatewayCreditCardTypes()
        {
            return new Dictionary<string, string>()
            {
                {"V", "Visa"},
                {"M", "Mastercard"},
                {"AX", "AMEX"},
                {"NO", "Diners"}
            };
        }

        /// <summary>
        /// Falls back to the mapping whose InternalKey is "-1" when the gateway card type has no
        /// mapping. It throws only when neither mapping exists.
        /// </summary>
        public override CreditCardMappingLine GetSapCreditCardFromGatewayCard(string gatewayCard, string transactionReference)
        {
            //No network call can be made, so we cannot ensure what type of card the customer has actually added
            //We need to filter from the card number - or assume they only use the type that is defined by default
            var creditCardMapping = GetCreditCardMapping();

            var card = creditCardMapping.FirstOrDefault(x => x.InternalKey == gatewayCard);

            if (card == null)
            {
                //Should only happen with add new 
                card = creditCardMapping.FirstOrDefault(x => x.InternalKey == "-1");
            }

            if (card == null)
            {
                // An empty card type gets its own message, which asks for a default mapping.
                if (string.IsNullOrEmpty(gatewayCard))
                {
                    throw new Exception(string.Format("You have added the current Credit Card while using Moneris in browser mode. {0}" +
                        "Due to API limitations alsaNia is unable to get the Credit Card types from Moneris. {1}" +
                        "Please define a default Credit Card using the Credit Card mapping configuration to add payments automatically.", Environment.NewLine, Environment.NewLine));
                }

                throw new Exception(string.Format("Credit card of type: {0} has not been mapped to a SAP Credit Card and no default value is setup. Please define the mapping using the configuration.", gatewayCard));
            }

            return card;
        }
    }
}
