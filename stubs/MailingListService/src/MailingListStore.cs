// Stand-in (not the real service): the in-memory data of the mailing-list service that
// Elderix.MailChimpAPI (033) talks to. Lists, merge fields, interest groups, members, campaigns
// and their reports live here; MailingListServer answers the client's HTTP calls from it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace MailingListService
{
    public class MergeField
    {
        public int MergeId;
        public string Tag, Name, Type;
        public bool Required;
    }

    public class Interest
    {
        public string Id, CategoryId, Name;
        public int DisplayOrder;
    }

    public class InterestCategory
    {
        public string Id, Title, Type;
        public int DisplayOrder;
        public List<Interest> Interests = new List<Interest>();
    }

    public class Member
    {
        public string Id, ListId, Email, Status;
        public Dictionary<string, object> MergeFields = new Dictionary<string, object>();
        public Dictionary<string, bool> Interests = new Dictionary<string, bool>();
    }

    public class MailingList
    {
        public string Id, Name;
        public List<MergeField> MergeFields = new List<MergeField>();
        public List<InterestCategory> Categories = new List<InterestCategory>();
        /// <summary>Keyed by the member id (MD5 of the lower-case address), in insertion order.</summary>
        public List<Member> Members = new List<Member>();
    }

    public class SentTo
    {
        public string Email, Status;
        public int OpenCount;
    }

    public class Activity
    {
        public string Email, Action, Url, Timestamp;
    }

    public class Unsubscribe
    {
        public string Email, Reason, Timestamp;
    }

    public class Campaign
    {
        public string Id, ListId, Type = "regular", Status = "save", SendTime = "", Title, Subject;
        public List<SentTo> SentTo = new List<SentTo>();
        public List<Activity> Activity = new List<Activity>();
        public List<Unsubscribe> Unsubscribes = new List<Unsubscribe>();
    }

    public class MailingListStore
    {
        /// <summary>
        /// transactional and archived are missing here even though the real API uses them as member
        /// statuses, so requests that set them are rejected.
        /// </summary>
        public static readonly string[] Statuses = { "subscribed", "unsubscribed", "cleaned", "pending" };

        public readonly object Sync = new object();
        public readonly List<MailingList> Lists = new List<MailingList>();
        public readonly List<Campaign> Campaigns = new List<Campaign>();
        private int _next;

        public string NewId()
        {
            // Ids are sequential, so the first is 0000000001 and the second 0000000002, where the
            // real service does not hand out ids in sequence.
            return (++_next).ToString("x10");
        }

        public static string MemberId(string email)
        {
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(email.ToLowerInvariant()));
                return string.Concat(hash.Select(b => b.ToString("x2")));
            }
        }

        public MailingList FindList(string id)
        {
            return Lists.FirstOrDefault(l => l.Id == id);
        }

        public Campaign FindCampaign(string id)
        {
            return Campaigns.FirstOrDefault(c => c.Id == id);
        }

        public string AddList(string name)
        {
            lock (Sync)
            {
                var list = new MailingList { Id = NewId(), Name = name };
                Lists.Add(list);
                return list.Id;
            }
        }

        public void AddMergeField(string listId, string tag, string name, string type, bool required)
        {
            lock (Sync)
            {
                var list = FindList(listId);
                list.MergeFields.Add(new MergeField { MergeId = list.MergeFields.Count + 1, Tag = tag, Name = name, Type = type, Required = required });
            }
        }

        public string AddInterestCategory(string listId, string title, string type)
        {
            lock (Sync)
            {
                var list = FindList(listId);
                var category = new InterestCategory { Id = NewId(), Title = title, Type = type, DisplayOrder = list.Categories.Count };
                list.Categories.Add(category);
                return category.Id;
            }
        }

        public string AddInterest(string listId, string categoryId, string name)
        {
            lock (Sync)
            {
                var category = FindList(listId).Categories.First(c => c.Id == categoryId);
                var interest = new Interest { Id = NewId(), CategoryId = categoryId, Name = name, DisplayOrder = category.Interests.Count };
                category.Interests.Add(interest);
                return interest.Id;
            }
        }

        public string AddCampaign(string listId, string title, string subject)
        {
            lock (Sync)
            {
                var campaign = new Campaign { Id = NewId(), ListId = listId, Title = title, Subject = subject };
                Campaigns.Add(campaign);
                return campaign.Id;
            }
        }

        /// <summary>Sends the campaign to every subscribed member of its list.</summary>
        public void SendCampaign(string campaignId)
        {
            lock (Sync)
            {
                var campaign = FindCampaign(campaignId);
                // The campaign is marked sent at once, with its recipients filled in within the
                // same call, whereas the real service passes through a sending state first.
                campaign.Status = "sent";
                campaign.SendTime = DateTime.UtcNow.ToString("s") + "+00:00";
                foreach (var member in FindList(campaign.ListId).Members.Where(m => m.Status == "subscribed"))
                {
                    campaign.SentTo.Add(new SentTo { Email = member.Email, Status = "sent" });
                }
            }
        }

        /// <summary>A recipient opens, clicks or bounces: "open" counts as an open, "bounce" marks the send as a hard bounce.</summary>
        public void RecordActivity(string campaignId, string email, string action, string url = null)
        {
            lock (Sync)
            {
                var campaign = FindCampaign(campaignId);
                var sent = campaign.SentTo.First(s => string.Equals(s.Email, email, StringComparison.OrdinalIgnoreCase));
                if (action == "open") sent.OpenCount++;
                if (action == "bounce") sent.Status = "hard";
                campaign.Activity.Add(new Activity { Email = sent.Email, Action = action, Url = url, Timestamp = DateTime.UtcNow.ToString("s") + "+00:00" });
            }
        }

        /// <summary>A recipient unsubscribes from the campaign's list through the campaign.</summary>
        public void Unsubscribe(string campaignId, string email, string reason)
        {
            lock (Sync)
            {
                var campaign = FindCampaign(campaignId);
                var member = FindList(campaign.ListId).Members.First(m => m.Id == MemberId(email));
                member.Status = "unsubscribed";
                campaign.Unsubscribes.Add(new Unsubscribe { Email = member.Email, Reason = reason, Timestamp = DateTime.UtcNow.ToString("s") + "+00:00" });
            }
        }
    }
}
