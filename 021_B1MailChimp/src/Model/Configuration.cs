/*
 * Carries connection settings: an API key, a secure-connection flag, a configuration id and a
 * batch-mode flag, all assigned once in the constructor and only readable outside the class.
 */
namespace B1MailChimp.Model
{
    public class Configuration
    {
        #region Constructors and Destructors

        public Configuration(string apiKey, bool secureConnection, string configurationId, bool batchMode)
        {
            ApiKey = apiKey;
            SecureConnection = secureConnection;
            ConfigurationId = configurationId;
            BatchMode = batchMode;
        }

        #endregion

        #region Properties

        public string ApiKey { get; private set; }
        public bool SecureConnection { get; private set; }
        public string ConfigurationId { get; private set; }
        public bool BatchMode { get; private set; }
        #endregion
    }
}
