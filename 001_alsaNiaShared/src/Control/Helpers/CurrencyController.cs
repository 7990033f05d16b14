/*
 * Maps SAP currency codes to the document currency codes stored in OCRN, with "$" replaced by a
 * gateway-specific or fixed code. Both lookups pass their result through CorrectCurrencySigns.
 */
using Elderix.Utilities;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using SBO.DataAccess;

namespace alsaNia.Shared.Control.Helpers {
    public class CurrencyController : ICurrencyController {
        private readonly IDataAccessController _dataAccessController;
        private readonly IConfigurationController _configurationController;

        public CurrencyController(IDataAccessController dataAccessController, IConfigurationController configurationController) {
            _dataAccessController = dataAccessController;
            _configurationController = configurationController;
        }

        /// <summary>
        /// Looks up DocCurrCod for the given CurrCode. When the result is empty after correction,
        /// the input code is returned unchanged.
        /// </summary>
        public string GetInternationalCurrencyCodeFromCurrencyCode(string currencyCode) {
            var currencyQuery = @"SELECT DocCurrCod FROM OCRN WHERE CurrCode = @Code";
            var currencyCommand = new DataLayerCommand(currencyQuery);
            currencyCommand.AddParameter("@Code", currencyCode);
            var result = _dataAccessController.Instance.GetValueAsString(currencyCommand);
            var corrected = CorrectCurrencySigns(result);

            // Also for cases where it does not exist in SAP
            return string.IsNullOrEmpty(corrected) ?
                currencyCode :
                corrected;
        }

        public string GetCurrencyFromBusinessPartner(string cardCode)
        {
            var sql = new SqlBuilder();
            sql.AppendFormat("SELECT ");
            // A partner currency of '##' resolves through the company's main currency in OADM. Any
            // other value is looked up directly in OCRN.
            sql.AppendFormat("CASE WHEN T0.Currency = '##' THEN (SELECT DocCurrCod FROM OCRN WHERE CurrCode = (SELECT MainCurncy FROM OADM)) ELSE (SELECT DocCurrCod FROM OCRN WHERE CurrCode = T0.Currency) END AS 'CurrencyToUse'");
            sql.AppendFormat("FROM OCRD T0");
            sql.AppendFormat("LEFT JOIN OCRN T1 ON T1.CurrCode = T0.Currency");
            sql.AppendFormat("WHERE T0.CardCode = @CardCode");

            var command = new DataLayerCommand(sql.ToString());
            command.AddParameter("@CardCode", cardCode);

            // An unknown card code or a currency with no OCRN row yields whatever GetValueAsString
            // returns for no value, with no fallback.
            var result = _dataAccessController.Instance.GetValueAsString(command);
            return CorrectCurrencySigns(result);
        }

        /// <summary>
        /// Only "$" is rewritten, and configuration is read only in that case. AuthorizeNet and
        /// Eway use their configured currency, and every other gateway gets "USD". Any other input
        /// passes through unchanged.
        /// </summary>
        public string CorrectCurrencySigns(string currency) {
            switch (currency) {
                case "$":
                    var config = _configurationController.GetConfiguration();
                    switch (config.Gateway) {
                        case Gateways.AuthorizeNet:
                            return config.AuthorizeNetCurrency.ToString();
                        case Gateways.Eway:
                            return config.EwayCurrency.ToString();
                        default:
                            return "USD";
                    }
                default:
                    return currency;
            }
        }
    }
}
