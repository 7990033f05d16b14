/*
 * Sends HTTP requests with an optional bearer token and hands back the status code and the
 * response body as text. The two SendPostRequest overloads let the caller choose the verb and
 * content type and send the body as UTF-8 bytes with an explicit length; the short overload only
 * discards the body. SendRequest instead chooses GET or POST by whether a body is given and
 * returns the body text, with the status as an out value. Error statuses come out of GetResponse
 * as a WebException rather than as a returned code.
 */
namespace SBO.QuariFen.Control {
    using System.IO;
    using System.Net;
    using System.Text;

    internal static class HttpElderixPortalServiceHelper {
        internal static HttpStatusCode SendPostRequest(string url,
                                                       string method,
                                                       string data,
                                                       string contentType,
                                                       string accessToken)
        {
            // The body text is received here and dropped, so callers of this overload see only the
            // status code.
            string jsonString;
            return SendPostRequest(url,
                                   method,
                                   data,
                                   contentType,
                                   accessToken,
                                   out jsonString);
        }

        internal static HttpStatusCode SendPostRequest(string url,
                                                       string method,
                                                       string data,
                                                       string contentType,
                                                       string accessToken,
                                                       out string responseString)
        {
            // Set up front so that the early return for a missing response stream leaves the
            // caller with null rather than stale text.
            responseString = null;
            // Create a request using a URL that can receive a post.
            var request = (HttpWebRequest)WebRequest.Create(url);

            if (accessToken != null)
                request.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + accessToken);

            // Set the Method property of the request.
            request.Method = method;

            string postData = data;

            // Create POST data and convert it to a byte array.
            byte[] byteArray = Encoding.UTF8.GetBytes(postData);

            // Set the ContentType property of the WebRequest.
            request.ContentType = contentType;

            // Set the ContentLength property of the WebRequest.
            request.ContentLength = byteArray.Length;

            // Sends the body at once instead of waiting for a 100 Continue reply; the setting sits
            // on the ServicePoint, which requests to the same endpoint share.
            request.ServicePoint.Expect100Continue = false;

            // Get the request stream.
            using (Stream dataStream = request.GetRequestStream())
                // Write the data to the request stream.
                dataStream.Write(byteArray, 0, byteArray.Length);

            // Get the response.
            using (WebResponse response = request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            {
                // no data returned
                if (stream == null)
                    return HttpStatusCode.SeeOther;

                using (StreamReader reader = new StreamReader(stream))
                    responseString = reader.ReadToEnd();

                return ((HttpWebResponse)response).StatusCode;
            }
        }

        internal static string SendRequest(string url, string postData, out HttpStatusCode statusCode,
            string contentType = "text/json", string accessToken = null)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);

            if (accessToken != null)
                request.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + accessToken);

            // A null postData selects GET and writes no body; any other value, even an empty
            // string, selects POST.
            if (postData == null)
            {
                request.Method = "GET";
            }
            else
            {
                request.Method = "POST";

                // StreamWriter writes UTF-8 by default, and no ContentLength is set here, unlike
                // in SendPostRequest.
                using (StreamWriter streamWriter = new StreamWriter(request.GetRequestStream()))
                    streamWriter.Write(postData);
            }

            request.ContentType = contentType;
            request.ServicePoint.Expect100Continue = false;

            using (WebResponse webResponse = request.GetResponse())
            {
                // The status is captured before the body is read, so it is already set when the
                // "NO RESPONSE" text is returned.
                statusCode = ((HttpWebResponse)webResponse).StatusCode;

                using (Stream responseStream = webResponse.GetResponseStream())
                {
                    if (responseStream == null)
                        return "NO RESPONSE";
                    using (StreamReader reader = new StreamReader(responseStream))
                        return reader.ReadToEnd();
                }
            }
        }
    }
}
