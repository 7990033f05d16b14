/*
 * Performs a blocking HTTP GET and returns the response body as text, with the status code passed
 * out separately.
 */
using System.IO;
using System.Net;

namespace alsaNia.Shared.Control.Helpers
{
    internal static class HttpRequestController
    {
        internal static string SendRequest(string url,
                                           out HttpStatusCode statusCode)
        {
            var request = (HttpWebRequest) WebRequest.Create(url);
            request.Method = "GET";
            // Stops the request from sending an "Expect: 100-continue" header and waiting on it.
            request.ServicePoint.Expect100Continue = false;

            // GetResponse throws WebException for error statuses, so the status code is assigned
            // only when a response is received.
            using (WebResponse response = request.GetResponse())
            {
                statusCode = ((HttpWebResponse) response).StatusCode;

                using (Stream stream = response.GetResponseStream())
                {
                    if (stream == null)
                    {
                        // A missing stream is reported with the fixed text "NO RESPONSE" instead
                        // of null.
                        return "NO RESPONSE";
                    }
                    using (var reader = new StreamReader(stream))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }
        }
    }
}
