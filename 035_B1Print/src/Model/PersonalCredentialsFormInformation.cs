/*
 * Holds a ReportAction and a string-keyed dictionary of ReportAction values. Both are settable,
 * and the dictionary is shared by reference with the caller.
 */
using System.Collections.Generic;

namespace B1Print.Model
{
    public class PersonalCredentialsFormInformation
    {
        public ReportAction ReportAction { get; set; }
        public Dictionary<string, ReportAction> ActionsThereNeedToCheckCredentials { get; set; }

        public PersonalCredentialsFormInformation(ReportAction reportAction, Dictionary<string, ReportAction> actionsThereNeedToCheckCredentials)
        {
            ReportAction = reportAction;
            ActionsThereNeedToCheckCredentials = actionsThereNeedToCheckCredentials;
        }
    }
}
