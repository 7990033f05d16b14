/*
 * Bundles one list member's subscribe-or-update request: the list id, the email, merge variables
 * and interests, plus options. When omitted, the options default to the email type "Html", no
 * confirmation, update existing, replace interests and no welcome mail.
 */
#region Using Directives

using System.Collections.Generic;

#endregion

namespace B1MailChimp.Model
{
    public class MemberSubscribeAndUpdate
    {
        #region Constructors and Destructors

        public MemberSubscribeAndUpdate(string listId, string email, Dictionary<string, object> mergeVars, Dictionary<string, object> interests, string emailType = "Html", bool sendConfirmation = false, bool updateExisting = true, bool replaceInterests = true, bool sendWelcome = false)
        {
            ListId = listId;
            Email = email;
            MergeVars = mergeVars;
            Interests = interests;
            EmailType = emailType;
            SendConfirmation = sendConfirmation;
            UpdateExisting = updateExisting;
            ReplaceInterests = replaceInterests;
            SendWelcome = sendWelcome;
        }

        #endregion

        #region Properties

        public string ListId { get; private set; }
        public string Email { get; private set; }
        public Dictionary<string, object> MergeVars { get; private set; }
        /// <summary>
        /// Interests and EmailType are the only properties with public setters, so a caller can
        /// swap them after construction. Both dictionaries are stored by reference as passed.
        /// </summary>
        public Dictionary<string, object> Interests { get; set; }
        public string EmailType { get; set; }
        public bool SendConfirmation { get; private set; }
        public bool UpdateExisting { get; private set; }
        public bool ReplaceInterests { get; private set; }
        public bool SendWelcome { get; private set; }
        #endregion
    }
}
