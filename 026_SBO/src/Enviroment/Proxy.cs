/*
 * Builds a WebProxy from the current client configuration, or returns null when the proxy is
 * disabled or has no address. It first tries the logged-on user's default credentials and checks
 * them with a test request. If that check fails, it returns a proxy with no credentials set,
 * without testing it.
 */
using System.Net;
using SBO.Logging;

namespace SBO.Enviroment
    {
    public static class Proxy
    {
        public static WebProxy GetWebProxy()
        {
            // Each CurrentConfiguration access rereads the application and profile, so these
            // settings are loaded several times in one call.
            if(ClientConfiguration.CurrentConfiguration.UseProxy && ClientConfiguration.CurrentConfiguration.ProxyAddress != string.Empty)
            {
                var webProxy = new WebProxy(ClientConfiguration.CurrentConfiguration.ProxyAddress,ClientConfiguration.CurrentConfiguration.ProxyPort)
                {
                    UseDefaultCredentials = true,
                    Credentials = CredentialCache.DefaultCredentials
                };

                if (!TestProxy(webProxy))
                {
                    //Use alternative instead
                    webProxy = new WebProxy(ClientConfiguration.CurrentConfiguration.ProxyAddress, ClientConfiguration.CurrentConfiguration.ProxyPort);
                }

                return webProxy;

            }
            return null;
        }

        /// <summary>
        /// Returns true only when a request through the proxy gets a response without throwing. Any
        /// exception, including error HTTP statuses that HttpWebRequest raises as WebException,
        /// gives false.
        /// </summary>
        private static bool TestProxy(IWebProxy webProxy)
        {
            try
            {
                var httpWebRequest = (HttpWebRequest) WebRequest.Create("http://www.google.com");
                httpWebRequest.Proxy = webProxy;
                httpWebRequest.GetResponse();
                // Aborting the request releases it once the test has shown the proxy works.
                httpWebRequest.Abort();
                  
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
