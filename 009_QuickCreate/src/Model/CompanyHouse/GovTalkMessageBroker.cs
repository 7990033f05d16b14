/*
 * Posts a request body to a URL and returns the response text, then advances the stored
 * transaction ID so the next request carries a new one.
 */
using System;
using System.Net;
using QuickCreate.Control.CompanyHouseUk;
using RestSharp;

namespace QuickCreate.Model.CompanyHouse
{
    public class GovTalkMessageBroker
    {
        public string GetResponse(string url, string xml)
        {
            var request = new RestRequest(Method.POST);
            request.AddParameter("text/xml", xml, ParameterType.RequestBody);
            var restClient = new RestClient(url);
            var responce = restClient.Post(request);
            
            // Any status other than 200 throws before the transaction ID is touched, so a failed
            // call leaves the ID unchanged.
            if (responce.StatusCode != HttpStatusCode.OK)
            {
                throw new Exception("Request failed! With status code : " + responce.StatusCode);
            }
            
            var performanceClassConfigurationController = new CompanyHouseConfigurationController();
            var configuration = performanceClassConfigurationController.GetConfiguration() as CompanyHouseConfiguration;

            if (configuration != null)
            {
                // For example, "41" becomes "42" and is saved, and a result equal to
                // Int32.MaxValue restarts at 1. A non-numeric ID makes Convert.ToInt32 throw, and
                // the response already received is lost.
                var intVal = Convert.ToInt32(configuration.TransactionId) + 1;
                if (intVal == Int32.MaxValue) intVal = 1;
                configuration.TransactionId = intVal.ToString();
                performanceClassConfigurationController.UpdateConfiguration(configuration);
            }

            return responce.Content;
        }
    }
}
