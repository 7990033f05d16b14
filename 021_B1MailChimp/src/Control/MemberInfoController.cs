/*
 * Finds members by email through the manager's member search, either across all lists or within
 * one. It also answers whether an email is hard-bounced on a list, using MemberController's cached
 * hard-bounce members.
 */
using System;
using System.Collections.Generic;
using Elderix.MailChimpAPI;
using Elderix.MailChimpAPI.Model;
using System.Linq;

namespace B1MailChimp.Control
{
    public sealed class MemberInfoController
    {
        private static readonly Lazy<MemberInfoController>
        Lazy = new Lazy<MemberInfoController>(() => new MemberInfoController());

        public static MemberInfoController Instance { get { return Lazy.Value; } }

        private MemberInfoController() { }

        /// <summary>
        /// Return all mathcing member on all lists
        /// </summary>
        public List<MailChimpMember> FindMemberByEmail(string email)
        {
            var returnList = new List<MailChimpMember>();
            var queryParams = new Dictionary<string, string>();
            queryParams.Add("query", email);
            var result = ConfigurationController.Instance.GetManager().GetMemberSearchResult(queryParams);
            // When the search returns nothing or no exact matches, an empty list is returned
            // instead of null.
            if (result?.ExactMatches != null)
            {
                returnList = result.ExactMatches.Members;
            }
            return returnList;
        }

        /// <summary>
        /// Returns a single matching member on a specific list
        /// </summary>
        public MailChimpMember FindMemberByEmail(string email, string list)
        {
            var queryParams = new Dictionary<string, string>();
            queryParams.Add("query", email);
            queryParams.Add("list_id", list);
            var result = ConfigurationController.Instance.GetManager().GetMemberSearchResult(queryParams);

            try
            {
                // Only an exact, case-sensitive email match is returned, and null when there is
                // none; a missing result or match set throws inside the try and is rethrown as an
                // ArgumentException carrying the original message.
                return result.ExactMatches.Members.FirstOrDefault(x => x.EmailAddress == email);
            }
            catch (Exception ex)
            {
                throw new ArgumentException(string.Format("Unable to Locate mailchimp member with email {0} on List {1}: ", email, list) + ex.Message);
            }
        }

        public bool IsBounce(string list, string email)
        {
            // Uses the hard-bounce cache, so bounces recorded after that list was cached are not
            // seen until MemberController's cache is refreshed.
            return MemberController.Instance.MembersHardBounce(list).Any(member => member.EmailAddress == email);
        }
    }
}
