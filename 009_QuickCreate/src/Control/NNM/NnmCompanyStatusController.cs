using System.Collections.Generic;
using System.Linq;
using QuickCreate.dk.nnerhverv.service;

namespace QuickCreate.Control.NNM
{
    public class NnmCompanyStatusController
    {
        /// <summary>
        /// Checks if the current company status is valid. Note that the key tells whether the status is valid, and the value holds the status text
        /// </summary>
        /// <param name="tdcId"></param>
        /// <returns></returns>
        public static KeyValuePair<bool, string> CompanyStatusIsValid(string tdcId)
        {
            // The key is a numeric status where 0 means valid.
            var status = GetCompanyStatus(tdcId);

            int intStatus;
            if (int.TryParse(status.Key, out intStatus))
            {
                return intStatus == 0
                    ? new KeyValuePair<bool, string>(true, status.Value)
                    : new KeyValuePair<bool, string>(false, status.Value);
            }
            // A missing or non-numeric status, including an unknown company or a bad id, is
            // treated as valid with empty text.
            return new KeyValuePair<bool, string>(true, string.Empty);
        }

        /// <summary>
        /// Gets the status of the company from NN (status id in key, status text in Value pair)
        /// </summary>
        /// <param name="tdcId"></param>
        /// <returns></returns>
        public static KeyValuePair<string, string> GetCompanyStatus(string tdcId)
        {
            var nn = new NNE();
            // The default pair has null key and value, returned when the id is not an integer or
            // the company is not found.
            var result = default(KeyValuePair<string, string>);

            //Get the access key for NN
            string nnMarkedsDataAccessKey = NnmConfigurationController.GetConfiguration().AccessKey;

            int tdcIdInt;
            if (int.TryParse(tdcId, out tdcIdInt))
            {
                var company = nn.fetchCompany(tdcIdInt, (int)AddressType.DefaultAddress, string.Empty, nnMarkedsDataAccessKey);

                if (company != null) //returns null if not found
                {
                    result = new KeyValuePair<string, string>(
                        company.statusValue.ToString(System.Globalization.CultureInfo.InvariantCulture), 
                        company.statusText);
                }
            }

            return result;
        }
    }
}
