/*
 * Builds, saves and reads audit log lines. GetPreFilledLine stamps each line with the action, the
 * configured gateway, the live-mode flag, the current user and a gateway-specific site reference
 * text. The other builders start from that line and fill in more fields. Configuration changes are
 * logged as a dump of every property of clones of the old and new configuration. Saving, querying
 * and archiving are passed straight to the log repository.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Elderix.Utilities.Exceptions;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Control.Helpers
{
    public class LogController : ILogController
    {
        private readonly IConfigurationController _configurationController;
        private readonly ISapUserController _sapUserController;
        private readonly ILogRepositoryController _logRepository;

        public LogController(IConfigurationController configurationController, ISapUserController sapUserController, ILogRepositoryController logRepository)
        {
            _configurationController = configurationController;
            _sapUserController = sapUserController;
            _logRepository = logRepository;
        }

        public void SaveToLog(LogActionLine logLine)
        {
            _logRepository.SaveToLog(logLine);
        }

        public LogActionLine GetPreFilledLine(LogActionType actionType)
        {
            var config = _configurationController.GetConfiguration();

            var siteReference = "";

            // Each gateway adds its account identifier and mode flags, so site reference ABC with
            // demo off gives "ABC | STDemo: False". The last two cases log the negated demo flag
            // as a live flag. An unlisted gateway value throws, so a new gateway needs its own
            // case here.
            switch (config.Gateway)
            {
                case Gateways.None:
                    break;
                case Gateways.SecureTrading:
                    siteReference = config.StSiteReference + " | STDemo: " + config.StDemoMode;
                    break;
                case Gateways.AuthorizeNet:
                    siteReference = config.AuApiLogin + " | AuLive:: " + config.AuLiveTransactions + " | AUDemo: " + config.AuthorizeNetDemoMode;
                    break;
                case Gateways.CyberSource:
                    siteReference = config.CyberSourceMerchantId + " | CBLive: " + config.CyberSourceLiveTransactions + " | CBDemo: " + config.CyberSourceDemoMode;
                    break;
                case Gateways.Eway:
                    siteReference = config.EwayApiLogin + " | EWLive: " + !config.EwayDemoMode;
                    break;
                case Gateways.Moneris:
                    // This is the one case that masks its identifier before it reaches the log
                    // text.
                    siteReference = MaskKey(config.MonerisApiKey) + " | MONLive: " + !config.MonerisDemoMode;
                    break;
                default:
                    throw new MissingCaseInSwitchStatementException(config.Gateway);
            }

            return new LogActionLine(
                actionType,
                config.Gateway,
                _configurationController.IsRunningGatewayInLiveMode(),
                _sapUserController.CurrentUserKey,
                siteReference);
        }

        /// <summary>
        /// Keeps only the last four characters, so a key ending 9F2A gives ****9F2A. Null, empty,
        /// or keys of four or fewer characters give plain ****, so a short key never appears whole.
        /// </summary>
        private static string MaskKey(string key)
        {
            if (string.IsNullOrEmpty(key) || key.Length <= 4)
            {
                return "****";
            }

            return "****" + key.Substring(key.Length - 4);
        }

        public void LogConfigurationChanges(Config existing, Config newConfig, string fromWhere)
        {
            var oldConfig = existing.CloneConfig();
            var newConfigurationClone = newConfig.CloneConfig();

            // The line is built before the cache refresh below, so its gateway and site reference
            // reflect the configuration as it was cached at that moment.
            var logLine = GetPreFilledLine(LogActionType.UpdateConfiguration);

            // Both calls act on the clones, so the objects the caller passed in are not handed to
            // this step.
            BaseConfigurationController.SetEncryptedInformation(oldConfig);
            BaseConfigurationController.SetEncryptedInformation(newConfigurationClone);

            _configurationController.ForceRefreshCache();

            var message = new StringBuilder();

            message.AppendLine("Configuration updated from: " + fromWhere);
            message.AppendLine("Old configuration");

            WriteConfigToStringBuilder(message, oldConfig);

            message.AppendLine("-------------------------");

            message.AppendLine("New configuration");

            WriteConfigToStringBuilder(message, newConfigurationClone);

            logLine.SystemMessage = message.ToString();

            SaveToLog(logLine);
        }

        private void WriteConfigToStringBuilder(StringBuilder builder, Config config)
        {
            // Reflection lists every public property, so new Config properties show up in the log
            // without changes here. Each value is written through string concatenation, which
            // renders null as empty.
            var properties = config.GetType().GetProperties();

            foreach (var propertyInfo in properties)
            {
                builder.AppendLine("Property: " + propertyInfo.Name + ", Value: " + propertyInfo.GetValue(config, null));
            }
        }

        /// <summary>
        /// Starts from the pre-filled line and copies the interaction's references, amounts,
        /// response details, settle date, status and card data onto it, together with the given
        /// card code.
        /// </summary>
        public LogActionLine GetPreFilledFromGatewayLine(LogActionType actionType, string cardCode, GatewayInteractionLine gatewayInteractionLine)
        {
            var logLine = GetPreFilledLine(actionType);

            logLine.Cardcode = cardCode;
            logLine.CreditCardTransactionReference = gatewayInteractionLine.CreditCardTransactionReference;
            logLine.DocEntry = gatewayInteractionLine.DocEntry;
            logLine.ObjectType = gatewayInteractionLine.ObjectType;
            logLine.AuthCode = gatewayInteractionLine.AuthCode;
            logLine.TransactionReference = gatewayInteractionLine.CurrentTransactionReference;
            logLine.Currency = gatewayInteractionLine.Currency;
            logLine.Amount = gatewayInteractionLine.AuthorizedAmount;
            logLine.AuthorizedMarkupAmount = gatewayInteractionLine.AuthorizedMarkupAmount;
            logLine.ReponseCode = gatewayInteractionLine.ResponseCode;
            logLine.ResponseMessage = gatewayInteractionLine.ResponseMessage;
            logLine.ResponseReasonCode = gatewayInteractionLine.ResponseReasonCode;
            logLine.ParentTransactionReference = gatewayInteractionLine.ParentTransactionReference;
            logLine.SettleDueDate = gatewayInteractionLine.SettleDueDate;
            logLine.GatewayStatus = gatewayInteractionLine.GatewayStatus;
            logLine.CardType = gatewayInteractionLine.CardType;
            logLine.CardNumber = gatewayInteractionLine.CardNumber;
            logLine.SettledAmount = gatewayInteractionLine.SettledAmount;
            logLine.OwnTransactionReferenceForAuth = gatewayInteractionLine.OwnTransactionReferenceForAuth;
            logLine.OnTimeCreditCard = gatewayInteractionLine.OnTimeCreditCard;

            return logLine;
        }

        public List<LogActionLine> GetLogLines(LogFilterOptions logFilterOptions)
        {
            return _logRepository.GetLogLines(logFilterOptions);
        }

        public void ArchiveTransactionsOlderThan90Days()
        {
            _logRepository.ArchiveTransactionsOlderThan90Days();
        }
    }
}
