/*
 * Lists the document currency codes and symbols that the configured gateway accepts, based on that
 * gateway's currency setting.
 */
using System;
using System.Collections.Generic;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Control
{
	public class CurrencyLimiterController : ICurrencyLimiterController
	{
		private readonly IConfigurationController _configurationController;

		public CurrencyLimiterController(IConfigurationController configurationController)
		{
			_configurationController = configurationController;
		}

		public List<string> GetCurrencyLimitationForGateway()
		{
			List<string> compatibleCurrencyList = new List<string>();
			Config config = _configurationController.GetConfiguration();

			// Only AuthorizeNet and Eway add entries, so every other gateway gets an empty list.
			if (@config.Gateway == Gateways.AuthorizeNet)
			{
				switch (config.AuthorizeNetCurrency)
				{
					// USD adds both the symbol and the code, so a currency written either way
					// appears in the list.
					case AuthorizeNetCurrencies.USD:
						compatibleCurrencyList.Add("$");
						compatibleCurrencyList.Add("USD");
						break;
					case AuthorizeNetCurrencies.EURO:
						compatibleCurrencyList.Add("EUR");
						break;
					case AuthorizeNetCurrencies.GBP:
						compatibleCurrencyList.Add("GBP");
						break;
					case AuthorizeNetCurrencies.AUD:
						compatibleCurrencyList.Add("AUD");
						break;
					// An enum value without a case throws instead of returning an empty list.
					default:
						throw new ArgumentOutOfRangeException();
				}
			}
			else if (@config.Gateway == Gateways.Eway)
			{
				switch (config.EwayCurrency)
				{
					// Eway USD, like AuthorizeNet USD, adds both the symbol and the code.
					case EwayCurrencies.USD:
						compatibleCurrencyList.Add("$");
						compatibleCurrencyList.Add("USD");
						break;
					case EwayCurrencies.EUR:
						compatibleCurrencyList.Add("EUR");
						break;
					case EwayCurrencies.CAD:
						compatibleCurrencyList.Add("CAD");
						break;
					case EwayCurrencies.AUD:
						compatibleCurrencyList.Add("AUD");
						break;
					case EwayCurrencies.NZD:
						compatibleCurrencyList.Add("NZD");
						break;
					default:
						// An unlisted Eway currency throws in the same way.
						throw new ArgumentOutOfRangeException();
				}
			}
			return compatibleCurrencyList;
		}
	}
}
