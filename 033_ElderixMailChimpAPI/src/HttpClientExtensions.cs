/*
 * Adds a PATCH helper to HttpClient that builds the request by hand and sends it through
 * SendAsync; MailChimpApiManager's Patch action uses it.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Elderix.MailChimpAPI
{
    public static class HttpClientExtensions
    {
        /// <summary>
        /// Sends a PATCH request relative to the client's base address.
        /// </summary>
        public static Task<HttpResponseMessage> PatchAsync(this HttpClient client, string requestUri, HttpContent content)
        {
            // The URI is plain string concatenation, so BaseAddress needs its trailing slash and
            // requestUri no leading one.
            var request = new HttpRequestMessage
            {
                Method = new HttpMethod("PATCH"),
                RequestUri = new Uri(client.BaseAddress + requestUri),
                Content = content
            };

            return client.SendAsync(request);
        }
    }
}
