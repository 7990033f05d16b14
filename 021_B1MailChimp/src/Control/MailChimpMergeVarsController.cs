/*
 * Caches the merge field definitions of each list, keyed by list id, in one lazily created shared
 * instance. GetMergeFields fetches a list's fields once, asking for up to 100000 from offset 0,
 * and returns the stored result afterwards until RefreshCache empties the cache for all lists.
 */
using System;
using System.Collections.Generic;
using Elderix.MailChimpAPI;
using Elderix.MailChimpAPI.Model;
namespace B1MailChimp.Control
{
    public class MailChimpMergeVarsController
    {
        private readonly Dictionary<string, MailChimpMergeFieldsResult> _cachedMergeVars;

        private static readonly Lazy<MailChimpMergeVarsController>
            Lazy = new Lazy<MailChimpMergeVarsController>(() => new MailChimpMergeVarsController());

        public static MailChimpMergeVarsController Instance { get { return Lazy.Value; } }

        private MailChimpMergeVarsController()
        {
            _cachedMergeVars = new Dictionary<string, MailChimpMergeFieldsResult>();
        }

        public MailChimpMergeFieldsResult GetMergeFields(string listId)
        {
            // A missing key triggers the fetch; an entry that exists is returned as stored, even
            // if the stored result was null.
            if (!_cachedMergeVars.ContainsKey(listId))
            {
                var results = ConfigurationController.Instance.GetManager().GetMergeFields(listId, 100000, 0, null);
                _cachedMergeVars.Add(listId, results);
            }
            return _cachedMergeVars[listId];
        }

        public void RefreshCache()
        {
            _cachedMergeVars.Clear();
        }
    }
}
