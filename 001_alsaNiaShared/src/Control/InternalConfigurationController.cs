using Elderix.Utilities;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Control
{
	/// <summary>
	/// Encrypts the gateway passwords and keys of a configuration before it is stored or compared,
	/// and decrypts them after it is read. EncryptionVersion tells which state a configuration is
	/// in: Version0 holds plain text, Version1 encrypted text.
	/// </summary>
	internal class InternalConfigurationController
	{
		// The add-on's own seed is not in the repository; this one keeps stored values readable by
		// this program (as the framework's DatabaseInformationController does for its password).
		private const string Seed = "SEED_PLACEHOLDER";

		public void HandleDecrypt(Config config)
		{
			if (config == null || config.EncryptionVersion != EncryptionVersion.Version1)
			{
				return;
			}

			config.StPassword = Decrypt(config.StPassword);
			config.AuTransactionKey = Decrypt(config.AuTransactionKey);
			config.CyberSourceReportPassword = Decrypt(config.CyberSourceReportPassword);
			config.CyberSourceSecretKey = Decrypt(config.CyberSourceSecretKey);
			config.EwayApiPassword = Decrypt(config.EwayApiPassword);
			config.MonerisApiKey = Decrypt(config.MonerisApiKey);
			config.EncryptionVersion = EncryptionVersion.Version0;
		}

		public void HandleEncrypt(Config config)
		{
			if (config == null || config.EncryptionVersion == EncryptionVersion.Version1)
			{
				return;
			}

			config.StPassword = Encrypt(config.StPassword);
			config.AuTransactionKey = Encrypt(config.AuTransactionKey);
			config.CyberSourceReportPassword = Encrypt(config.CyberSourceReportPassword);
			config.CyberSourceSecretKey = Encrypt(config.CyberSourceSecretKey);
			config.EwayApiPassword = Encrypt(config.EwayApiPassword);
			config.MonerisApiKey = Encrypt(config.MonerisApiKey);
			config.EncryptionVersion = EncryptionVersion.Version1;
		}

		private static string Encrypt(string value)
		{
			return string.IsNullOrEmpty(value) ? value : Encryption.Encrypt(value, Seed);
		}

		private static string Decrypt(string value)
		{
			return string.IsNullOrEmpty(value) ? value : Encryption.Decrypt(value, Seed);
		}
	}
}
