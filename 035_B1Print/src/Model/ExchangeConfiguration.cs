/*
 * Holds one Exchange server connection setup: code, name, service URL, username and password. All
 * of these are fixed at construction.
 */
using Microsoft.Exchange.WebServices.Data;

namespace B1Print.Model
{
    public class ExchangeConfiguration
    {
        public string Code { get; private set; }
        public string Name { get; private set; }
        public string Url { get; private set; }
        /// <summary>
        /// Uses the EWS Managed API ExchangeVersion enum to record which Exchange server version
        /// the connection targets.
        /// </summary>
        public ExchangeVersion ExchangeVersion { get; private set; }
        public string Username { get; private set; }
        public string Password { get; private set; }

        public ExchangeConfiguration(string code, string name, string url, ExchangeVersion exchangeVersion, string username, string password)
        {
            Code = code;
            Name = name;
            Url = url;
            ExchangeVersion = exchangeVersion;
            Username = username;
            Password = password;
        }
    }
}
