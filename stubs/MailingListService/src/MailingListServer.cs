// Stand-in (not the real service): a small HTTP server on 127.0.0.1 that answers the REST calls
// Elderix.MailChimpAPI (033) makes, from the data in MailingListStore. Point the client at it
// with the environment variable MAILCHIMP_API_URL set to UrlFormat ({0} = the key's data centre).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using HttpStandIn;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MailingListService
{
    public class ApiError : Exception
    {
        public readonly int Status;

        public ApiError(int status, string title) : base(title)
        {
            Status = status;
        }
    }

    public class MailingListServer : HttpServer
    {
        private readonly string _apiKey;
        private readonly Dictionary<string, JObject> _batches = new Dictionary<string, JObject>();

        public MailingListStore Store { get; } = new MailingListStore();
        public string UrlFormat { get { return BaseUrl + "{0}/3.0/"; } }

        /// <param name="apiKey">The one key the server accepts (sent as the Basic credential).</param>
        /// <param name="port">0 picks a free port.</param>
        public MailingListServer(string apiKey, int port = 0) : base(port)
        {
            _apiKey = apiKey;
        }

        protected override void Serve(HttpListenerContext context)
        {
            var request = context.Request;
            JToken result;
            var status = 200;
            try
            {
                if (!Authorized(request.Headers["Authorization"]))
                    throw new ApiError(401, "API Key Invalid");

                var segments = request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                var version = segments.IndexOf("3.0");
                if (version < 0) throw new ApiError(404, "Resource Not Found");
                string body;
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                var query = HttpUtility.ParseQueryString(request.Url.Query);

                lock (Store.Sync)
                {
                    result = Dispatch(request.HttpMethod, segments.Skip(version + 1).ToArray(), query, body);
                }
                if (result == null) status = 204;
            }
            catch (ApiError e)
            {
                status = e.Status;
                // Error bodies carry only title, status and detail, while the real API's error
                // responses also include type and instance fields.
                result = new JObject { ["title"] = e.Message, ["status"] = e.Status, ["detail"] = e.Message };
            }
            catch (Exception e)
            {
                status = 400;
                result = new JObject { ["title"] = "Invalid Resource", ["status"] = 400, ["detail"] = e.Message };
            }

            Reply(context.Response, status, "application/json", result?.ToString(Formatting.None));
        }

        /// <summary>Accepts "Basic KEY" as well as "Basic base64(any:KEY)".</summary>
        private bool Authorized(string header)
        {
            // Only Basic credentials pass here. The real API also accepts OAuth access tokens sent
            // with the Bearer scheme.
            if (header == null || !header.StartsWith("Basic ")) return false;
            var credential = header.Substring(6).Trim();
            if (credential == _apiKey) return true;
            try
            {
                var decoded = Encoding.UTF8.GetString(Convert.FromBase64String(credential));
                return decoded.Substring(decoded.IndexOf(':') + 1) == _apiKey;
            }
            catch (FormatException) { return false; }
        }

        /// <summary>Runs one call; null means "no content". Also used for each batch operation.</summary>
        private JToken Dispatch(string method, string[] seg, NameValueCollection q, string body)
        {
            var route = string.Join("/", seg.Select((s, i) => i % 2 == 1 && seg[0] != "search-members" ? "*" : s));
            switch (method + " " + route)
            {
                case "GET lists":
                    // The fields filter is applied only here and to the member listing; every
                    // other route ignores it, while the real API honours fields on its other GET
                    // calls as well.
                    return Fields(Page("lists", Store.Lists.Select(ListJson), q), q);
                case "GET lists/*/members":
                    return Fields(GetMembers(List(seg[1]), q), q);
                case "POST lists/*/members":
                    return MemberJson(AddMember(List(seg[1]), Body(body), q));
                case "PUT lists/*/members/*":
                    return MemberJson(PutMember(List(seg[1]), seg[3], Body(body), q));
                case "PATCH lists/*/members/*":
                    return MemberJson(PatchMember(List(seg[1]), seg[3], Body(body), q));
                case "DELETE lists/*/members/*":
                    // The member is removed from the list outright, whereas the real API's DELETE
                    // archives the member instead of erasing it.
                    List(seg[1]).Members.Remove(Member(List(seg[1]), seg[3]));
                    return null;
                case "GET lists/*/merge-fields":
                    return WithList(Page("merge_fields", List(seg[1]).MergeFields.Select(f => new JObject
                    {
                        ["merge_id"] = f.MergeId, ["tag"] = f.Tag, ["name"] = f.Name, ["type"] = f.Type,
                        ["required"] = f.Required, ["list_id"] = seg[1]
                    }), q), seg[1]);
                case "GET lists/*/interest-categories":
                    return WithList(Page("categories", List(seg[1]).Categories.Select(c => new JObject
                    {
                        ["list_id"] = seg[1], ["id"] = c.Id, ["title"] = c.Title, ["display_order"] = c.DisplayOrder, ["type"] = c.Type
                    }), q), seg[1]);
                case "GET lists/*/interest-categories/*/interests":
                    return GetInterests(List(seg[1]), seg[3], q);
                case "GET search-members":
                    return SearchMembers(q);
                case "GET campaigns":
                    return Page("campaigns", Store.Campaigns
                        .Where(c => q["status"] == null || c.Status == q["status"])
                        .Where(c => q["list_id"] == null || c.ListId == q["list_id"])
                        .Select(CampaignJson), q);
                case "GET search-campaigns":
                    return SearchCampaigns(q);
                case "GET reports/*/sent-to":
                    {
                        var campaign = Campaign(seg[1]);
                        return WithCampaign(Page("sent_to", campaign.SentTo.Select(s => new JObject
                        {
                            ["email_id"] = MailingListStore.MemberId(s.Email), ["email_address"] = s.Email,
                            ["status"] = s.Status, ["open_count"] = s.OpenCount, ["list_id"] = campaign.ListId
                        }), q), campaign);
                    }
                case "GET reports/*/email-activity":
                    {
                        var campaign = Campaign(seg[1]);
                        return WithCampaign(Page("emails", campaign.SentTo.Select(s => new JObject
                        {
                            ["campaign_id"] = campaign.Id, ["list_id"] = campaign.ListId,
                            ["email_id"] = MailingListStore.MemberId(s.Email), ["email_address"] = s.Email,
                            ["activity"] = new JArray(campaign.Activity.Where(a => a.Email == s.Email).Select(a => new JObject
                            {
                                ["action"] = a.Action, ["timestamp"] = a.Timestamp, ["url"] = a.Url
                            }))
                        }), q), campaign);
                    }
                case "GET reports/*/unsubscribed":
                    {
                        var campaign = Campaign(seg[1]);
                        return WithCampaign(Page("unsubscribes", campaign.Unsubscribes.Select(u => new JObject
                        {
                            ["email_address"] = u.Email, ["reason"] = u.Reason, ["timestamp"] = u.Timestamp,
                            ["campaign_id"] = campaign.Id, ["list_id"] = campaign.ListId
                        }), q), campaign);
                    }
                case "POST batches":
                    return RunBatch(Body(body));
                case "GET batches":
                    return Page("batches", _batches.Values, q);
                case "GET batches/*":
                    if (!_batches.ContainsKey(seg[1])) throw new ApiError(404, "Resource Not Found");
                    return _batches[seg[1]];
                default:
                    throw new ApiError(404, "Resource Not Found");
            }
        }

        #region Lists and members

        private MailingList List(string id)
        {
            var list = Store.FindList(id);
            if (list == null) throw new ApiError(404, "Resource Not Found");
            return list;
        }

        private static Member Member(MailingList list, string memberId)
        {
            var member = list.Members.FirstOrDefault(m => m.Id == memberId);
            if (member == null) throw new ApiError(404, "Resource Not Found");
            return member;
        }

        private static JObject ListJson(MailingList list)
        {
            return new JObject
            {
                ["id"] = list.Id, ["name"] = list.Name,
                ["stats"] = new JObject
                {
                    ["member_count"] = list.Members.Count(m => m.Status == "subscribed"),
                    ["unsubscribe_count"] = list.Members.Count(m => m.Status == "unsubscribed")
                }
            };
        }

        /// <summary>
        /// Only these six properties are returned, far fewer than a member object from the real
        /// API, which also has timestamps, stats and other fields.
        /// </summary>
        private static JObject MemberJson(Member member)
        {
            return new JObject
            {
                ["id"] = member.Id, ["email_address"] = member.Email, ["status"] = member.Status, ["list_id"] = member.ListId,
                ["merge_fields"] = JObject.FromObject(member.MergeFields), ["interests"] = JObject.FromObject(member.Interests)
            };
        }

        private JObject GetMembers(MailingList list, NameValueCollection q)
        {
            var status = q["status"];
            if (status != null && !MailingListStore.Statuses.Contains(status)) throw new ApiError(400, "Invalid Resource");
            return Page("members", list.Members.Where(m => status == null || m.Status == status).Select(MemberJson), q);
        }

        private Member AddMember(MailingList list, JObject body, NameValueCollection q)
        {
            var email = (string)body["email_address"];
            if (email == null || !email.Contains("@")) throw new ApiError(400, "Invalid Resource");
            if (list.Members.Any(m => m.Id == MailingListStore.MemberId(email))) throw new ApiError(400, "Member Exists");
            var member = new Member { Id = MailingListStore.MemberId(email), ListId = list.Id, Email = email };
            Apply(list, member, body, q, true);
            list.Members.Add(member);
            return member;
        }

        /// <summary>Adds or updates the member whose id is the MD5 of its lower-case address.</summary>
        private Member PutMember(MailingList list, string memberId, JObject body, NameValueCollection q)
        {
            var email = (string)body["email_address"];
            if (email == null || MailingListStore.MemberId(email) != memberId) throw new ApiError(400, "Invalid Resource");
            var member = list.Members.FirstOrDefault(m => m.Id == memberId);
            // A new member created through PUT needs status in the body, because status_if_new is
            // never read, unlike the real API, where PUT uses status_if_new for members it
            // creates.
            if (member == null) return AddMember(list, body, q);
            Apply(list, member, body, q, false);
            return member;
        }

        private Member PatchMember(MailingList list, string memberId, JObject body, NameValueCollection q)
        {
            var member = Member(list, memberId);
            var email = (string)body["email_address"];
            if (email != null && email != member.Email)
            {
                if (!email.Contains("@") || list.Members.Any(m => m.Id == MailingListStore.MemberId(email))) throw new ApiError(400, "Invalid Resource");
                member.Email = email;
                member.Id = MailingListStore.MemberId(email);
            }
            Apply(list, member, body, q, false);
            return member;
        }

        /// <summary>Takes status, merge fields and interests from the body; checks status and required merge fields.</summary>
        private static void Apply(MailingList list, Member member, JObject body, NameValueCollection q, bool statusRequired)
        {
            var status = (string)body["status"];
            if (status == null && statusRequired || status != null && !MailingListStore.Statuses.Contains(status))
                throw new ApiError(400, "Invalid Resource");
            var mergeFields = new Dictionary<string, object>(member.MergeFields);
            foreach (var field in (body["merge_fields"] as JObject ?? new JObject()).Properties())
                mergeFields[field.Name] = ((JValue)field.Value).Value;
            var missing = list.MergeFields.FirstOrDefault(f => f.Required &&
                (!mergeFields.ContainsKey(f.Tag) || string.IsNullOrEmpty(Convert.ToString(mergeFields[f.Tag]))));
            if (missing != null) throw new ApiError(400, "Invalid Resource: " + missing.Tag + " must be provided");
            if (status != null) member.Status = status;
            member.MergeFields = mergeFields;
            foreach (var interest in (body["interests"] as JObject ?? new JObject()).Properties())
                member.Interests[interest.Name] = (bool)interest.Value;
        }

        private JObject GetInterests(MailingList list, string categoryId, NameValueCollection q)
        {
            var category = list.Categories.FirstOrDefault(c => c.Id == categoryId);
            if (category == null) throw new ApiError(404, "Resource Not Found");
            var result = WithList(Page("interests", category.Interests.Select(i => new JObject
            {
                ["category_id"] = categoryId, ["list_id"] = list.Id, ["id"] = i.Id, ["name"] = i.Name, ["display_order"] = i.DisplayOrder,
                ["subscriber_count"] = list.Members.Count(m => m.Status == "subscribed" && m.Interests.TryGetValue(i.Id, out var on) && on).ToString()
            }), q), list.Id);
            result["category_id"] = categoryId;
            return result;
        }

        /// <summary>Exact matches on the e-mail address, in one list or in all.</summary>
        private JObject SearchMembers(NameValueCollection q)
        {
            var query = q["query"];
            if (string.IsNullOrEmpty(query)) throw new ApiError(400, "Invalid Resource");
            var members = Store.Lists.Where(l => q["list_id"] == null || l.Id == q["list_id"]).SelectMany(l => l.Members)
                .Where(m => string.Equals(m.Email, query, StringComparison.OrdinalIgnoreCase)).Select(MemberJson).ToList();
            // Only exact_matches is returned, whereas the real search also fills a full_search
            // section.
            return new JObject { ["exact_matches"] = new JObject { ["members"] = new JArray(members), ["total_items"] = members.Count } };
        }

        #endregion

        #region Campaigns

        private Campaign Campaign(string id)
        {
            var campaign = Store.FindCampaign(id);
            if (campaign == null) throw new ApiError(404, "Resource Not Found");
            return campaign;
        }

        private static JObject CampaignJson(Campaign c)
        {
            return new JObject
            {
                ["id"] = c.Id, ["type"] = c.Type, ["status"] = c.Status, ["send_time"] = c.SendTime,
                ["recipients"] = new JObject { ["list_id"] = c.ListId },
                ["settings"] = new JObject { ["subject_line"] = c.Subject, ["title"] = c.Title }
            };
        }

        /// <summary>Campaigns whose title or subject contains the query (ignoring case); "status:sent" finds the campaigns with that status.</summary>
        private JObject SearchCampaigns(NameValueCollection q)
        {
            var query = q["query"];
            if (string.IsNullOrEmpty(query)) throw new ApiError(400, "Invalid Resource");
            var status = query.StartsWith("status:", StringComparison.OrdinalIgnoreCase) ? query.Substring(7) : null;
            var found = Store.Campaigns.Where(c => q["list_id"] == null || c.ListId == q["list_id"])
                .Where(c => status != null ? string.Equals(c.Status, status, StringComparison.OrdinalIgnoreCase)
                    : (c.Title + "\n" + c.Subject).IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0)
                .Select(c => new JObject { ["campaign"] = CampaignJson(c) }).ToList();
            return new JObject { ["results"] = new JArray(found), ["total_items"] = found.Count };
        }

        #endregion

        /// <summary>Runs every operation at once against the same data and keeps the outcome under a new batch id.</summary>
        private JObject RunBatch(JObject body)
        {
            var submitted = DateTime.UtcNow.ToString("s") + "+00:00";
            int finished = 0, errored = 0;
            foreach (JObject operation in (body["operations"] as JArray ?? new JArray()))
            {
                var path = ((string)operation["path"] ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    // Each operation runs with an empty query, so its params object is ignored,
                    // unlike the real batch endpoint, which applies an operation's params as query
                    // parameters.
                    Dispatch(((string)operation["method"] ?? "GET").ToUpperInvariant(), path, new NameValueCollection(), (string)operation["body"]);
                }
                catch (Exception)
                {
                    errored++;
                }
                finished++;
            }
            // The batch has already run by the time it is returned, so its status is finished at
            // once and response_body_url is empty. The real API processes batches in the
            // background, moves them through states such as pending and started, and offers the
            // responses as a downloadable archive.
            var batch = new JObject
            {
                ["id"] = Store.NewId(), ["status"] = "finished", ["total_operations"] = finished, ["finished_operations"] = finished,
                ["errored_operations"] = errored, ["submitted_at"] = submitted, ["completed_at"] = DateTime.UtcNow.ToString("s") + "+00:00",
                ["response_body_url"] = ""
            };
            _batches[(string)batch["id"]] = batch;
            return batch;
        }

        #region Helpers

        private static JObject Body(string body)
        {
            return string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body);
        }

        /// <summary>count (default 10) and offset; a value is read up to its first non-digit.</summary>
        private static JObject Page(string name, IEnumerable<JObject> items, NameValueCollection q)
        {
            var all = items.ToList();
            // count has no upper limit here, while the real API caps it at 1000.
            var page = all.Skip(Number(q["offset"], 0)).Take(Number(q["count"], 10));
            return new JObject { [name] = new JArray(page), ["total_items"] = all.Count };
        }

        private static int Number(string text, int fallback)
        {
            var digits = new string((text ?? string.Empty).TakeWhile(char.IsDigit).ToArray());
            return digits.Length == 0 ? fallback : (int)Math.Min(int.MaxValue, long.Parse(digits.Substring(0, Math.Min(digits.Length, 10))));
        }

        /// <summary>"fields" keeps only the named top-level properties ("lists.id" keeps "lists").</summary>
        private static JObject Fields(JObject result, NameValueCollection q)
        {
            if (string.IsNullOrEmpty(q["fields"])) return result;
            // Only top-level names are kept and exclude_fields is never read. The real API follows
            // dotted paths into nested objects and also honours exclude_fields.
            var keep = q["fields"].Split(',').Select(f => f.Trim().Split('.')[0]).ToList();
            foreach (var property in result.Properties().ToList())
                if (!keep.Contains(property.Name)) property.Remove();
            return result;
        }

        private static JObject WithList(JObject result, string listId)
        {
            result["list_id"] = listId;
            return result;
        }

        private static JObject WithCampaign(JObject result, Campaign campaign)
        {
            result["campaign_id"] = campaign.Id;
            return result;
        }

        #endregion
    }
}
