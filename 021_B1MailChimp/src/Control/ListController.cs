/*
 * Returns every MailChimp list as a map from list id to name, asking the API for only those two
 * fields. The result is an empty dictionary when the manager returns null or no lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elderix.MailChimpAPI.Controller;
using Elderix.MailChimpAPI.Model;

namespace B1MailChimp.Control
{
    public sealed class ListController
    {
        private static readonly Lazy<ListController> Lazy =
           new Lazy<ListController>(() => new ListController());

        public static ListController Instance
        {
            get { return Lazy.Value; }
        }

        private ListController()
        {
        }

        public Dictionary<string, string> GetListIdsAndNames()
        {
            var parameters = new Dictionary<string, string> { { "fields", "lists.id,lists.name" } };
            
            var items = new Dictionary<string, string>();
            var lists = ConfigurationController.Instance.GetManager().GetLists(parameters);
            if (lists?.Lists != null)
            {
                // ToDictionary throws ArgumentException if two lists share the same id.
                items = lists.Lists.ToDictionary(x => x.Id, y => y.Name);
            }
            return items;
        }
    }
}
