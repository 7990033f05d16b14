/*
 * Serves the configuration through a 30-second in-memory cache over a database read that
 * subclasses supply. Each freshly loaded configuration is decrypted, and encryption is applied on
 * request. From the configuration it also derives the gateway live-mode flag and the form lists
 * offered for authorization and settlement.
 */
using System;
using System.Collections.Generic;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.LRF;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Control
{
	public abstract class BaseConfigurationController : IConfigurationController
	{
		protected const string DefaultCodeAndName = "Setup";
		/// <summary>
		/// Set at construction. The cache starts empty, so the first GetConfiguration call still
		/// reads the database.
		/// </summary>
		private DateTime _lastCacheRefresh = DateTime.Now;
		private Config _shortTermCachedConfig;

		public abstract void UpdateConfiguration(Config configuration);
		protected abstract Config GetConfigurationFromDatabase();

		public Config GetConfiguration()
		{
			// After 30 seconds the cache is dropped. Example: after a load at t=0, a call at t=20s
			// returns the cached instance, while a call at t=31s reloads.
			if (_lastCacheRefresh.AddSeconds(30) < DateTime.Now)
			{
				_shortTermCachedConfig = null;
			}

			if (_shortTermCachedConfig != null)
			{
				return _shortTermCachedConfig;
			}

			Config result = GetConfigurationFromDatabase();
			_lastCacheRefresh = DateTime.Now;
			// The cached instance is the same object that HandleDecrypt then receives, so calls
			// within the window get that object back without HandleDecrypt running again.
			_shortTermCachedConfig = result;
			HandleDecrypt(result);
			return result;
		}

		protected static internal void SetEncryptedInformation(Config configuration)
		{
			HandleEncrypt(configuration);
		}

		public bool IsRunningGatewayInLiveMode()
		{
			Config config = GetConfiguration();
			// A gateway value with no case here throws. A listed gateway whose live or demo flag
			// does not show live mode falls through to false.
			switch (config.Gateway)
			{
				case Gateways.None:
					return false;
				case Gateways.SecureTrading:
					if (config.StDemoMode == false)
					{
						return true;
					}
					break;
				case Gateways.AuthorizeNet:
					if (config.AuLiveTransactions == true)
					{
						return true;
					}
					break;
				case Gateways.CyberSource:
					if (config.CyberSourceLiveTransactions == true)
					{
						return true;
					}
					break;
				// Eway and Moneris report live mode when their demo mode is off, matching the
				// SecureTrading check above.
				case Gateways.Eway:
					if (config.EwayDemoMode == false)
					{
						return true;
					}
					break;
				case Gateways.Moneris:
					if (config.MonerisDemoMode == false)
					{
						return true;
					}
					break;

				default:
					throw new ArgumentOutOfRangeException();
			}
			return false;
		}

		/// <summary>
		/// Clears only the cached config, not the timestamp. The next GetConfiguration reloads and
		/// restarts the 30-second window.
		/// </summary>
		public void ForceRefreshCache()
		{
			_shortTermCachedConfig = null;
		}

		/// <summary>
		/// Keys are form codes paired with translated labels, one entry per enabled flag, so with
		/// every flag off the dictionary is empty.
		/// </summary>
		public Dictionary<string, string> GetDictionaryOfAvailableFormsToAuthorizeOn()
		{
			Dictionary<string, string> result = new Dictionary<string, string>();
			Config config = GetConfiguration();
			if (config.AuthorizeSalesOrder)
			{
				result.Add("139", Translation.SalesOrder);
			}

			if (config.AuthorizeSalesDelivery)
			{
				result.Add("140", Translation.Delivery);
			}

			if (config.AuthorizeSalesDownPaymentInvoice)
			{
				result.Add("65300", Translation.ARDownPaymentInvoice);
			}

			if (config.AuthorizeSalesInvoice)
			{
				result.Add("133", Translation.ARInvoice);
			}

			if (config.AuthorizeSalesReserveInvoice)
			{
				result.Add("60091", Translation.ARReserveInvoice);
			}
			return result;
		}

		/// <summary>
		/// Returns the same three entries regardless of configuration, and each of their keys also
		/// appears in the authorization list when its flag is on.
		/// </summary>
		public Dictionary<string, string> GetDictionaryOfAvailableFormsToSettelOn()
		{
			Dictionary<string, string> result = new Dictionary<string, string>();
			result.Add("65300", Translation.ARDownPaymentInvoice);
			result.Add("133", Translation.ARInvoice);
			result.Add("60091", Translation.ARReserveInvoice);
			return result;
		}

		private static void HandleDecrypt(Config config)
		{
			// A new InternalConfigurationController is created for every call.
			new InternalConfigurationController().HandleDecrypt(config);
		}

		private static void HandleEncrypt(Config configuration)
		{
			new InternalConfigurationController().HandleEncrypt(configuration);
		}
	}
}
