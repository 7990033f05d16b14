/*
 * Maps Authorize.NET card types to configured SAP card mappings. It supplies the fixed list of
 * type names the gateway can report. It also overrides the base lookup: when the caller has no
 * card type but does have a transaction reference, it first asks the gateway for that
 * transaction's type and records the attempt in the application log. Resolution then tries an
 * exact InternalKey match, then the row keyed "-1". When neither exists it throws, with a message
 * that depends on whether the type is still empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using alsaNia.Shared.Model.Gateway;

namespace alsaNia.Shared.Control.CreditCards
{
    public class AuthorizeCreditCardMappingController : CreditCardMappingController {

        private readonly IGatewayController _gatewayController;
        private readonly ILogController _logController;
        private readonly IEventLogController _eventLogController;

        public AuthorizeCreditCardMappingController(IConfigurationController configurationController, IDataAccessController dataAccessController, IGatewayController gatewayController, ILogController logController, IEventLogController eventLogController)
            : base(configurationController, dataAccessController)
        {
            _gatewayController = gatewayController;
            _logController = logController;
            _eventLogController = eventLogController;
        }

        /// <summary>
        /// Keys and values are identical. Callers test membership with ContainsKey on the default,
        /// case-sensitive comparer, so incoming types must match these spellings exactly, such as
        /// "MasterCard" rather than Eway's "Mastercard".
        /// </summary>
        public override Dictionary<string, string> GetGatewayCreditCardTypes()
        {
            return new Dictionary<string, string>
            {
                {"Visa", "Visa"},
                {"MasterCard", "MasterCard"},
                {"American Express", "American Express"},
                {"Discover", "Discover"},
                {"JCB", "JCB"},
                {"Diners Club", "Diners Club"}             
            };
        }
        public override CreditCardMappingLine GetSapCreditCardFromGatewayCard(string gatewayCard, string transactionReference)
        {
            // The gateway is queried only when the type is missing and a reference exists. A
            // supplied gatewayCard is used as given, and an empty reference goes straight to the
            // mapping lookup.
            if (string.IsNullOrEmpty(gatewayCard) && !string.IsNullOrEmpty(transactionReference))
            {
                // Blocks the calling thread for 1.5 seconds before each such query, so every
                // lookup that needs the gateway takes at least that long.
                Thread.Sleep(1500);
                try
                {
                    // gatewayCard is overwritten with whatever the gateway returns, which may
                    // still be empty. The mapping step below uses that value.
                    var transactionDetails = _gatewayController.GetTransactionDetails(new GatewayTransactionDetailsRequest(transactionReference));
                    gatewayCard = transactionDetails.CardType;

                    // A successful query is logged with the returned type and the settlement flag,
                    // even when the type comes back empty.
                    var logLine = _logController.GetPreFilledLine(LogActionType.AuthorizeNetGetCardType);
                    logLine.TransactionReference = transactionReference;
                    logLine.SystemMessage = "Tried getting Credit Card type for Authorize.NET transaction: " + transactionReference+" | Credit card returned by gateway: "+gatewayCard + " | IsTransactionSettled: "+transactionDetails.IsTransactionSettled;
                    _logController.SaveToLog(logLine);
                }
                catch (Exception e)
                {
                    // The failure is recorded in both the event log and the application log, then
                    // swallowed. gatewayCard stays empty, so resolution continues and ends at the
                    // default row or the empty-type exception.
                    _eventLogController.WriteToLog("Error during GetSapCreditCardFromGatewayCard: " + e);
                    var logLine = _logController.GetPreFilledLine(LogActionType.AuthorizeNetNoCardType);
                    logLine.TransactionReference = transactionReference;
                    logLine.SystemMessage = "Tried getting Credit Card type for Authorize.NET transaction: " + transactionReference+" | But got an exception: "+e;
                    _logController.SaveToLog(logLine);
                }

            }
            // Rows come from the base class, already filtered to the configured gateway. With rows
            // "Visa" and "-1", a "JCB" card resolves to the "-1" row.
            var mapping = GetCreditCardMapping();
            var casted = mapping.FirstOrDefault(x => x.InternalKey == gatewayCard);
            if (casted == null)
            {
                casted = mapping.FirstOrDefault(x => x.InternalKey == "-1");
            }
            if (casted == null)
            {
                // An empty type here means none was supplied and the gateway could not provide
                // one. It is logged with the transaction reference before the throw.
                if (string.IsNullOrEmpty(gatewayCard)){
                    var logLine = _logController.GetPreFilledLine(LogActionType.AuthorizeNetNoCardType);
                    logLine.TransactionReference = transactionReference;
                    logLine.SystemMessage = "Gatewaycard for transaction : "+transactionReference+" is empty. Cannot map the card as we could not get it from Authorize.NET";
                    _logController.SaveToLog(logLine);
                    throw new Exception(string.Format("You have added the current Credit Card while using Authorize.NET in browser mode. {0}Due to API limitations alsaNia are unable to get the Credit Card types from Authorize.NET. {1}Please define a default Credit Card using the Credit Card mapping configuration to add payments automatically.", Environment.NewLine , Environment.NewLine));
                }
                else {
                    // Reached by a known but unmapped type when no default row exists.
                    throw new Exception(string.Format("Credit card of type: {0} has not been mapped to a SAP Credit Card and no default value is setup. Please define the mapping using the configuration.", gatewayCard));
                }
            }

            return casted;
        }
    }
}
