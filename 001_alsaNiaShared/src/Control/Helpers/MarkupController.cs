/*
 * Computes the markup amount to add to a document. None gives zero, a percent is taken of the
 * document total, and a fixed amount is converted into the document currency when the two
 * currencies differ. Conversion uses today's exchange rates, treats the local currency as rate 1
 * and follows the company's direct or indirect rate setting.
 */
using System;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.LRF;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Control.Helpers
{
    public class MarkupController : IMarkupController
    {
        private readonly ICompanyInformationController _companyInformationController;
        private readonly IExchangeRateController _exchangeRateController;

        public MarkupController(IExchangeRateController exchangeRateController, ICompanyInformationController companyInformationController)
        {
            _companyInformationController = companyInformationController;
            _exchangeRateController = exchangeRateController;
        }

        /// <summary>
        /// Returns the exact markup on the passed in doc
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public decimal GetMarkupTotal(MarkupTotalRequest request)
        {
            switch (request.MarkupType)
            {
                case MarkupType.None:
                    return 0.0M;
                case MarkupType.Amount:
                    {
                        // Example with direct rates: a markup of 10 in a currency rated 1.5 on a
                        // local-currency document gives a rate of 1.5 / 1 = 1.5, which returns 15.
                        if (request.DocumentCurrency != request.MarkupCurrency)
                        {
                            //Need to convert markup

                            var convertSource = request.MarkupCurrency == _companyInformationController.GetLocalCurrency ? ConvertSource.From : ConvertSource.To;

                            if (request.MarkupCurrency != _companyInformationController.GetLocalCurrency)
                            {
                                convertSource = ConvertSource.From;
                            }

                            var systemSetting = _companyInformationController.DirectRate;

                            decimal exchangeRate;

                            var markupCurrencyRate = GetRate(request.MarkupCurrency);
                            var documentCurrencyRate = GetRate(request.DocumentCurrency);

                            if (systemSetting)
                            {
                                exchangeRate = markupCurrencyRate / documentCurrencyRate;
                            }
                            else
                            {
                                // In indirect mode the ratio is inverted, so the same example
                                // gives 1 / 1.5 and returns about 6.67.
                                exchangeRate = documentCurrencyRate / markupCurrencyRate;
                            }

                            var markupTotal = request.MarkupValue;

                            switch (convertSource)
                            {
                                case ConvertSource.From:
                                    return markupTotal * exchangeRate;
                                case ConvertSource.To:
                                    return markupTotal / exchangeRate;
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                        }

                        // When the currencies match, the amount is returned unchanged with no rate
                        // lookup.
                        return request.MarkupValue;
                    }
                case MarkupType.Percent:
                    // A value of 5 on a total of 200 gives (5 / 100) * 200 = 10, and the decimal
                    // type keeps fractions exact.
                    return (request.MarkupValue / 100) * request.DocumentTotal;
                default:
                    throw new ArgumentOutOfRangeException(Translation.MarkupType + " [" + request.MarkupType + "] " + Translation.IsNotSupported);
            }
        }

        /// <summary>
        /// Rates are fetched for today on every call. A currency missing from that day's table
        /// raises ExchangeRatesMissingException instead of falling back to a default.
        /// </summary>
        private decimal GetRate(string currency)
        {
            if (currency == _companyInformationController.GetLocalCurrency)
            {
                return 1.0M;
            }

            var exchangeRates = _exchangeRateController.GetRatesFromDate(DateTime.Today);

            if (!exchangeRates.ContainsKey(currency))
            {
                throw new ExchangeRatesMissingException(DateTime.Today, currency);
            }

            return exchangeRates[currency];
        }

        /// <summary>
        /// Whether the exchange rate should be used to convert the passed in currency from or to
        /// </summary>
        private enum ConvertSource
        {
            From,
            To
        }
    }
}
