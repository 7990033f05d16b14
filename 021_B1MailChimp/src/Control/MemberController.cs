/*
 * Reads and changes list members through the manager from ConfigurationController, and keeps
 * per-list caches of members by status. MembersSubscribed, MembersUnSubscribed and
 * MembersHardBounce each fill their cache for a list on first use, asking for up to 100000 members
 * from offset 0. That list is then served from memory until RefreshCache drops it, either for all
 * lists or, inside MemberUpdate, for the one list being changed. Updates find the member through
 * MemberInfoController's email search, and unsubscribing reads the subscribed cache. GetListEmails
 * and GetNumberOfMembersOnList query directly and do not touch the caches.
 */
using System.Collections.Generic;
using System.Linq;
using Elderix.MailChimpAPI;
using B1MailChimp.Model;
using System;
using Elderix.MailChimpAPI.Model;

namespace B1MailChimp.Control
{
    public class MemberController
    {
        /// <summary>
        /// Each cache maps a list id to the members fetched for it with one status; an entry is
        /// only fetched again after RefreshCache removes it.
        /// </summary>
        private readonly Dictionary<string, List<MailChimpMember>> _cachedSubscribed;
        private readonly Dictionary<string, List<MailChimpMember>> _cachedUnsubscribed;
        private readonly Dictionary<string, List<MailChimpMember>> _cachedPending;
        private readonly Dictionary<string, List<MailChimpMember>> _cachedHardBounce;

        private static readonly Lazy<MemberController>
        Lazy = new Lazy<MemberController>(() => new MemberController());

        public static MemberController Instance { get { return Lazy.Value; } }

        private MemberController()
        {
            _cachedHardBounce = new Dictionary<string, List<MailChimpMember>>();
            _cachedPending = new Dictionary<string, List<MailChimpMember>>();
            _cachedSubscribed = new Dictionary<string, List<MailChimpMember>>();
            _cachedUnsubscribed = new Dictionary<string, List<MailChimpMember>>();
        }

        public List<MailChimpMember> MembersSubscribed(string listId)
        {
            if (!_cachedSubscribed.ContainsKey(listId))
            {
                // Only the Members collection of the response is kept, so a response whose Members
                // is null is cached as null for this list.
                var results = ConfigurationController.Instance.GetManager().GetListMembersOfType(listId, MailChimpMemberStatus.Subscribed, 100000, 0);
                _cachedSubscribed.Add(listId, results.Members);
            }
            return _cachedSubscribed[listId];
        }

        public List<MailChimpMember> MembersUnSubscribed(string listId)
        {
            if (!_cachedUnsubscribed.ContainsKey(listId))
            {
                var results = ConfigurationController.Instance.GetManager().GetListMembersOfType(listId, MailChimpMemberStatus.Unsubscribed, 100000, 0);
                _cachedUnsubscribed.Add(listId, results.Members);
            }
            return _cachedUnsubscribed[listId];
        }

        public int GetNumberOfMembersOnList(string listId)
        {
            var totalCount = 0;
            var result = ConfigurationController.Instance.GetManager().GetListMemberCount(listId);

            // A null response is reported as 0 members rather than as an error.
            if (result != null)
            {
                totalCount = result.TotalItems;
            }

            return totalCount;
        }
        public List<string> GetListEmails(string listId)
        {
            var results = new List<string>();
            // The fields parameter asks for only each member's email address, and the request
            // covers the first 1000 members from offset 0, so members past those are not returned.
            var parameters = new Dictionary<string, string>
            {
                {"fields", "members.email_address"}
            };
            var processView = ConfigurationController.Instance.GetManager().GetListMembers(listId, 1000, 0, parameters);
            if (processView?.Members != null)
            {
                // Members without an address are dropped; an absent response or member collection
                // gives an empty list.
                results = processView.Members.Where(x => x.EmailAddress != null).Select(x => x.EmailAddress).ToList();
            }
            return results;
        }

        public List<MailChimpMember> MembersHardBounce(string listId)
        {
            if (!_cachedHardBounce.ContainsKey(listId))
            {
                var results = ConfigurationController.Instance.GetManager().GetListMembersOfType(listId, MailChimpMemberStatus.HardBounced, 100000, 0);
                _cachedHardBounce.Add(listId, results.Members);
            }
            return _cachedHardBounce[listId];
        }

        /// <summary>
        /// Updates an existing member of member.ListId as subscribed, first dropping every cache
        /// entry for that list so later reads fetch fresh data. The member is found by searching
        /// all lists for the email and taking the match on the same list; if there is none, an
        /// ArgumentException is thrown and nothing is sent.
        /// </summary>
        public void MemberUpdate(MemberSubscribeAndUpdate member, bool updateInterets)
        {
            RefreshCache(member.ListId);
            var memberId = MemberInfoController.Instance.FindMemberByEmail(member.Email)
                                  .FirstOrDefault(x => x.ListId == member.ListId);
            if (memberId != null)
            {
                // With updateInterets true, each interest the member already has but the request
                // omits is added as false. Example: the member has groups a and b and the request
                // sets a=true, so the update sends a=true, b=false.
                if (memberId.InterestGroups != null && updateInterets)
                {
                    foreach (var key in memberId.InterestGroups.Keys)
                    {
                        if (!member.Interests.ContainsKey(key))
                        {
                            member.Interests.Add(key, false);
                        }
                    }
                }

                ConfigurationController.Instance.GetManager().UpdateMember(member.ListId,
                                                                           memberId.Id,
                                                                           member.Email,
                                                                           MailChimpMemberStatus.Subscribed,
                                                                           member.MergeVars,
                                                                           member.Interests);

            }
            else
            {
                throw new ArgumentException(string.Format("Unable to Update MailchimpMember {0} as id was null",
                                                    member.Email));
            }
        }

        /// <summary>
        /// Unlike MemberUpdate, this leaves the caches as they are and needs no existing member:
        /// when the search finds none on the list, the request's interests are sent unchanged and
        /// the manager is asked to add or update the member as subscribed.
        /// </summary>
        public void AddOrUpdateMember(MemberSubscribeAndUpdate member)
        {
            var memberId = MemberInfoController.Instance.FindMemberByEmail(member.Email)
                                  .FirstOrDefault(x => x.ListId == member.ListId);
            if (memberId?.InterestGroups != null)
            {
                foreach (var key in memberId.InterestGroups.Keys)
                {
                    if (!member.Interests.ContainsKey(key))
                    {
                        member.Interests.Add(key, false);
                    }
                }
            }

            ConfigurationController.Instance.GetManager().AddOrUpdateMember(member.ListId,
                                                                           member.Email,
                                                                           MailChimpMemberStatus.Subscribed,
                                                                           member.MergeVars,
                                                                           member.Interests);
        }

        /// <summary>
        /// Looks the email up in the cached subscribed members of the list, so someone who
        /// subscribed after that cache was filled counts as not subscribed. A found member is
        /// updated to Unsubscribed with its stored merge fields and interests.
        /// </summary>
        public void MemberUnsubscribe(string email, string listId)
        {
            try
            {
                var memberId = MembersSubscribed(listId).FirstOrDefault(x => x.EmailAddress == email);
                if (memberId != null)
                {
                    ConfigurationController.Instance.GetManager().UpdateMember(listId,
                                                                    memberId.Id,
                                                                    memberId.EmailAddress,
                                                                    MailChimpMemberStatus.Unsubscribed,
                                                                    memberId.MergeFields,
                                                                    memberId.InterestGroups);
                }
                else
                {
                    // The catch below matches on this message text, so it must keep the phrase 'is
                    // not subscribed to list'.
                    throw new Exception(string.Format("{0} is not subscribed to list{1}",
                                                       email, listId));
                }
            }
            catch (Exception ex)
            {
                // Only the not-subscribed case is swallowed, which makes the call do nothing for
                // such emails; other exceptions, including those from the update, are rethrown.
                if (!ex.Message.Contains("is not subscribed to list"))
                {
                    throw;
                }
            }
        }

        public void RefreshCache()
        {
            _cachedSubscribed.Clear();
            _cachedUnsubscribed.Clear();
            _cachedPending.Clear();
            _cachedHardBounce.Clear();
        }

        /// <summary>
        /// Removes one list's entries from all four caches; a cache without an entry for the list
        /// is skipped.
        /// </summary>
        private void RefreshCache(string listId)
        {
            if (_cachedSubscribed.ContainsKey(listId))
            {
                _cachedSubscribed.Remove(listId);
            }

            if (_cachedUnsubscribed.ContainsKey(listId))
            {
                _cachedUnsubscribed.Remove(listId);
            }

            if (_cachedPending.ContainsKey(listId))
            {
                _cachedPending.Remove(listId);
            }

            if (_cachedHardBounce.ContainsKey(listId))
            {
                _cachedHardBounce.Remove(listId);
            }
        }
    }
}
