/*
 * Calls the portal web API to list countries and partner customers, start a demo license, and look
 * up a customer id from an installation id. Each call goes through HttpElderixPortalServiceHelper
 * and exchanges JSON. DeserializeObject and CreateJsonFromObject convert that JSON to and from the
 * portal data-contract types with DataContractJsonSerializer.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Json;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;

namespace SBO.QuariFen.Control
{
    class CreateDemoLicenseController
    {
        /// <summary>
        /// Keys are the country ids as strings and values are the names. ToDictionary throws
        /// ArgumentException if the response repeats an id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, string> GetCountries()
        {
            HttpStatusCode statusCode;
            var countries = DeserializeObject<PortalCountriesCollection>(HttpElderixPortalServiceHelper.SendRequest("https://portal.vendor.example/api/portalapi/GetCountries", null, out statusCode, "text/json", null));
            return countries.Countries.ToDictionary(x => x.Id.ToString(), y => y.Name);
        }

        /// <summary>
        /// Same shape as GetCountries, but the response is a bare list of customers; a repeated id
        /// also throws here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, string> GetPartners()
        {
            HttpStatusCode statusCode;
            var partners = DeserializeObject<List<PortalCustomerResponseDto>>(HttpElderixPortalServiceHelper.SendRequest("https://portal.vendor.example/api/portalapi/GetPartnerCustomers", null, out statusCode, "text/json", null));
            return partners.ToDictionary(x => x.Id.ToString(), y => y.Name);
        }

        /// <summary>
        /// Only the installation id and product identifier are filled in; every other field of the
        /// request is an empty string or zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreateDemoLicense(string productIdentifier, string installationId)
        {
            var createDemoDto = new PortalCreateDemo(installationId, productIdentifier, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 0, 0, string.Empty);
            var json = CreateJsonFromObject(createDemoDto);
            HttpElderixPortalServiceHelper.SendPostRequest("https://portal.vendor.example/api/portalapi/ActivateMainProductDemo", "POST", json, "text/json", null);
        }

        /// <summary>
        /// The installation id is placed directly in the query string, and the Id field of the JSON
        /// reply is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetCustomerIdFromInstallationId(string installationId)
        {
            HttpStatusCode statusCode;
            var result = HttpElderixPortalServiceHelper.SendRequest(string.Format("https://portal.vendor.example/api/portalapi/GetCustomerIdByInstallNo?InstallNo={0}", installationId), null, out statusCode, "text/json", null);
            var response = DeserializeObject<PortalCustomerIdResponse>(result);
            return response.Id;
        }

        /// <summary>
        /// Writes the string into a memory stream and flushes so the bytes are actually in the
        /// stream. It then rewinds to position 0 so the serializer reads from the start rather than
        /// from the end.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static T DeserializeObject<T>(string json)
        {
            using (var stream = new MemoryStream())
            {
                using (var sw = new StreamWriter(stream))
                {
                    sw.Write(json);
                    sw.Flush();
                    stream.Position = 0;
                    var serializer = new DataContractJsonSerializer(typeof(T));
                    return (T)serializer.ReadObject(stream);
                }
            }
        }

        /// <summary>
        /// Serializes with the object's runtime type, then rewinds and reads the stream back as
        /// text to return the JSON.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string CreateJsonFromObject(PortalCreateDemo createDemo)
        {
            string retVal;
            using (var ms = new MemoryStream())
            {
                var ser = new DataContractJsonSerializer(createDemo.GetType());
                ser.WriteObject(ms, createDemo);
                ms.Position = 0;
                using (var sr = new StreamReader(ms))
                {
                    retVal = sr.ReadToEnd();
                }
            }
            return retVal;
        }
    }
}
