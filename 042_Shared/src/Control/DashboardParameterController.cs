/*
 * Supplies the four BOY_ parameters the dashboard editor gets by default, with values taken from
 * the current SAP session. GetDefaultParametersForEditor builds the list and asks GetValueFromKey
 * for the username, user key and period. The document key gets a fixed number instead. If any
 * lookup throws, the error is logged and the parameters added before it are still returned.
 */
using System;
using System.Collections.Generic;
using DevExpress.DashboardCommon;
using static SBO.QuariFen.Addon;
using SBO.Enviroment;
using SBO.Logging;

using SBO.UI;

namespace Shared.Control
{
    public class DashboardParameterController
    {
        private const string UsernameKey = "BOY_USERNAME";
        private const string UserKey = "BOY_USER";
        private const string PeriodKey = "BOY_PERIOD";
        private const string DocKey = "BOY_DOCKEY";

        public List<DashboardParameter> GetDefaultParametersForEditor()
        {
            var parameters = new List<DashboardParameter>();
            try
            {
                parameters.Add(new DashboardParameter(UsernameKey, typeof(string), GetValueFromKey(UsernameKey), "This variable will get replaced with the username of the user in SAP", false, null));
                // GetValueFromKey has no case for BOY_DOCKEY, so this parameter gets the constant
                // shown rather than a session value.
                parameters.Add(new DashboardParameter(DocKey, typeof(string), -99999, "This variable will get replaced with the priamry key of the object in SAP. This will only be replaced when run from a Function Button, B1 Validation etc.", false, null));
                parameters.Add(new DashboardParameter(UserKey, typeof(int), GetValueFromKey(UserKey), "This variable will get replaced with the internal key of user in SAP", false, null));            
                parameters.Add(new DashboardParameter(PeriodKey, typeof(int), GetValueFromKey(PeriodKey), "This variable will get replaced with the current period from SAP", false, null));
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry("Error in: GetDefaultParametersForEditor: " + ex);
            }
            return parameters;
        }

        public object GetValueFromKey(string key)
        {
            switch (key)
            {
                case UsernameKey:
                    return UsernameController.GetUsername();
                case UserKey:
                    return UserInformation.GetUserInformation(UsernameController.GetUsername()).InternalKey;
                case PeriodKey:
                    return Connection.SboApplication.Company.CurrentPeriod;
                default:
                    // Any other key, including BOY_DOCKEY, returns null.
                    return null;
            }
        }
    }
}
