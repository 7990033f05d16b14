/*
 * Caches MailChimp interest groups per list, and interests per list and group pair, in
 * dictionaries that are filled on the first request for each key. Later requests for a key return
 * the stored result without calling the API. GetInterestGroup searches the cached groups of a
 * list. RefreshCache empties both dictionaries so the next requests fetch again.
 */
using Elderix.MailChimpAPI.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace B1MailChimp.Control
{
    public sealed class GroupController
    {
        private static readonly Lazy<GroupController> Lazy =
           new Lazy<GroupController>(() => new GroupController());

        public static GroupController Instance
        {
            get { return Lazy.Value; }
        }

        private GroupController()
        {
            _cachedMailChimpInterestGroupResult =
                new Dictionary<string, MailChimpInterestGroupResult>();
            _cachedMailChimpInterestsResults = new Dictionary<string, MailChimpInterestsResult>();
        }

        /// <summary>
        /// The dictionaries are static but are created in the private constructor, which the Lazy
        /// singleton runs once.
        /// </summary>
        private static Dictionary<string, MailChimpInterestGroupResult> _cachedMailChimpInterestGroupResult;
        public MailChimpInterestGroupResult GetMailChimpInterestGroups(string listId)
        {
            // The API is called only on a cache miss, and whatever the call returns is stored for
            // that list id until RefreshCache.
            if (!_cachedMailChimpInterestGroupResult.ContainsKey(listId))
            {
                var groups = ConfigurationController.Instance.GetManager().GetInterestGroups(listId);
                _cachedMailChimpInterestGroupResult.Add(listId, groups);
            }
            // Don't cache error message
            return _cachedMailChimpInterestGroupResult[listId];
        }

        private static Dictionary<string, MailChimpInterestsResult> _cachedMailChimpInterestsResults;
        public MailChimpInterestsResult GetMailChimpInterests(string listId, string groupId)
        {
            // The two ids are joined into one key, for example list "abc" and group "g1" give
            // "abc##g1".
            var key = string.Format("{0}##{1}", listId, groupId);
            if (!_cachedMailChimpInterestsResults.ContainsKey(key))
            {
                var interests = ConfigurationController.Instance.GetManager().GetInterests(listId, groupId);
                _cachedMailChimpInterestsResults.Add(key, interests);
            }

            // Don't cache error message
            return _cachedMailChimpInterestsResults[key];
        }

        public MailChimpInterestGroup GetInterestGroup(string listId, string groupId)
        {
            // FirstOrDefault returns null when no category of the list has the given group id.
            return GetMailChimpInterestGroups(listId).Categories.FirstOrDefault(x => x.Id == groupId);
        }

        public void RefreshCache()
        {
            _cachedMailChimpInterestGroupResult.Clear();
            _cachedMailChimpInterestsResults.Clear();
        }

    }
}
