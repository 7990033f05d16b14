using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Web;
using Elderix.Utilities;
using Newtonsoft.Json;
using Elderix.MailChimpAPI.Controller;
using Elderix.MailChimpAPI.Model;

namespace Elderix.MailChimpAPI
{
    /// <summary>
    /// Wraps the MailChimp 3.0 REST API with synchronous methods. Every call opens its own
    /// HttpClient and blocks until the response arrives.
    /// </summary>
    public class MailChimpApiManager
    {
        #region Private fields

        /// <summary>
        /// Holds the full key string passed in, including the server suffix. It is sent as the
        /// Basic credential on every request.
        /// </summary>
        private readonly string _apiKey;
        /// <summary>
        /// The base address derived from the key's suffix. It always ends in "/", so endpoints are
        /// appended without a leading slash.
        /// </summary>
        private readonly string _apiUrl;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="apiKey">Fetch MailChimp API Key from your MailChimp Account > Extras > API Keys</param>
        public MailChimpApiManager(string apiKey)
        {
            _apiKey = apiKey;
            // Throws ArgumentException if the key has no "-server" part, so a malformed key fails
            // here rather than on the first call.
            _apiUrl = BuildUrl(apiKey);
        }

        /// <summary>
        /// Retrieves all users in all lists, subscribed, unsubscribed and pending.
        /// </summary>
        /// <param name="count">The maximum number of items to return. Default value is 10. Maximum value is 1000.</param>
        /// <param name="offset">Used for pagination, this it the number of records from a collection to skip.</param>
        /// <returns></returns>
        public MailChimpMembersResult GetAllMailChimpMembers(int count = 100000, int offset = 0)
        {
            // With no extra params, only id, name and a few stats come back per list. That is
            // enough to loop over the ids.
            var listResult = GetLists();

            var returnResult = new MailChimpMembersResult();

            // Makes one members request per list, each with the same count and offset. Members are
            // concatenated, so a person on two lists appears twice.
            foreach (var list in listResult.Lists)
            {
                var membersResult = CallApiWithOffset(list.Id, count, offset);
                returnResult.Members.AddRange(membersResult.Members);
                // Sums the totals reported by each list. This is not the number of members
                // actually fetched when count is smaller than a list's size.
                returnResult.TotalItems += membersResult.TotalItems;
            }

            return returnResult;
        }

        /// <summary>
        /// Extra params are applied after count and offset, so an extra "count" or "offset" key
        /// overrides the arguments.
        /// </summary>
        private MailChimpMembersResult CallApiWithOffset(string listId, int count, int offset, Dictionary<string, string> extraParams = null)
        {
            var parameters = HttpUtility.ParseQueryString(string.Empty);
            parameters["count"] = count.ToString();
            parameters["offset"] = offset.ToString();
            if (extraParams != null)
            {
                foreach (var extraParam in extraParams)
                {
                    parameters[extraParam.Key] = extraParam.Value;
                }
            }
            return MakeApiCall<MailChimpMembersResult>("lists/" + listId + "/members", MailChimpAction.Get, parameters);
        }

        /// <summary>
        /// Get Search Results for members
        /// </summary>
        /// <param name="extraParams">Can contain the following extra params:query (string) - Required - The search query used to filter results.            $list_id (string) - Optional - A specific list to filter results by. If this argument is omitted, all lists are checked.
        /// </param>
        /// <returns>MailChimpMembersSearchResult</returns>
        public MailChimpMembersSearchResult GetMemberSearchResult(Dictionary<string, string> extraParams = null)
        {
            // Without extraParams the query is empty, and the request goes out with no "query"
            // value at all.
            var parameters = HttpUtility.ParseQueryString(string.Empty);
            if (extraParams != null)
            {
                foreach (var extraParam in extraParams)
                {
                    parameters[extraParam.Key] = extraParam.Value;
                }
            }

            return MakeApiCall<MailChimpMembersSearchResult>("search-members", MailChimpAction.Get, parameters);

        }

        /// <summary>
        /// Gets a list of all lists on your account, with basic details about each list.
        /// </summary>
        /// <returns>MailChimpListResult</returns>
        /// <param name="extraParams">contains extra params for filtration.
        /// Can contain the following extra params: 
        /// fields (array) - {"subscribe_url_long":"Subscribe url", "total_items":"total_items", "lists":[{"visibility":"Visibility", "email_type_option":"Email Type Option", "stats":{},"_links":{}}]} - A comma-separated list of fields to return. Reference parameters of sub-objects with dot notation.
        /// </param>
        public MailChimpListResult GetLists(Dictionary<string, string> extraParams = null)
        {
            var parameters = HttpUtility.ParseQueryString(string.Empty);
            // The default fields filter applies only when extraParams is null. Passing any
            // dictionary, even an empty one, returns the full list objects.
            if (extraParams == null)
            {
                parameters["fields"] = "total_items,lists.id,lists.name,lists.stats.member_count,lists.stats.unsubscribe_count";
            }
            else
            {
                foreach (var extraParam in extraParams)
                {
                    parameters[extraParam.Key] = extraParam.Value;
                }
            }
            return MakeApiCall<MailChimpListResult>("lists", MailChimpAction.Get, parameters);
        }

        /// <summary>
        /// Retrieve information about members who unsubscribed from a specific campaign. Note that this is different than Unsubscribed members, which is an email address status. These are specifically tied to campaigns.
        /// </summary>
        /// <param name="campaignId">The unique id for the campaign.</param>
        /// <param name="count">The maximum number of items to return. Default value is 10. Maximum value is 1000.</param>
        /// <param name="offset">Used for pagination, this it the number of records from a collection to skip.</param>
        /// <returns></returns>
        public MailChimpUnsubscriberResult GetUnsubScribers(string campaignId, int count = 100000, int offset = 0)
        {
            // The count default of 100000 is passed to the API unchanged, whatever limit the API
            // applies.
            var parameters = HttpUtility.ParseQueryString(string.Empty);
            parameters["count"] = count.ToString();
            parameters["offset"] = offset.ToString();
            return
                MakeApiCall<MailChimpUnsubscriberResult>(
                    string.Format("reports/{0}/unsubscribed", campaignId),
                    MailChimpAction.Get,
                    parameters);
        }

        /// <summary>
        /// Get all campaigns for a client.
        /// </summary>
        /// <param name="count">The maximum number of items to return. Default value is 10. Maximum value is 1000.</param>
        /// <param name="offset">Used for pagination, this it the number of records from a collection to skip.</param>
        /// <param name="extraParams">Can contain the following extra params: "status"- The status of campaigns to return.
        /// "since_send_time" - Restrict the response to campaigns sent after the specified time.
        /// "since_create_time" - Restrict the response to campaigns created after the specified time.
        /// "fields" - "id", "type", "status", "emails_sent", "send_time", "content_type", "needs_block_refresh", "has_logo_merge_tag", "thumbnail", "editor", "create_time", "archive_url", "archive_url_long", "long_archive_url", "inline_css", "from_name", "reply_to", "use_conversation", "to_name", "folder_id", "authenticate", "auto_footer", "inline_css", "auto_tweet", "auto_fb_post", "timewarp", "timewarp_schedule", "auto_footer", "authenticate", "google_analytics", "title", "subject_line", "report_summary" - A comma-delimited list of fields to return. Reference parameters of sub-objects with dot notation.
        /// "exclude_fields" - A comma-delimited list of fields to exclude. Reference parameters of sub-objects with dot notation
        /// "list_id" - The unique id for the list.
        /// "folder_id" - The unique folder id.
        /// "sort_field" - Returns files sorted by the specified field.
        /// "sort_dir" - Determines the order direction for sorted results.
        /// </param>
        /// <returns></returns>
        public MailChimpCampaignResult GetCampaigns(int count = 100000, int offset = 0,
            Dictionary<string, string> extraParams = null)
        {
            var parameters = HttpUtility.ParseQueryString(string.Empty);
            parameters["count"] = count.ToString();
            parameters["offset"] = offset.ToString();
            // Keys in extraParams override count and offset when they share a name, because they
            // are written afterwards.
            if (extraParams != null)
            {
                foreach (var extraParam in extraParams)
                {
                    parameters[extraParam.Key] = extraParam.Value;
                }
            }
            return MakeApiCall<MailChimpCampaignResult>("campaigns", MailChimpAction.Get, parameters);
        }

        /// <summary>
        /// Get a result after doing a campaing search
        /// </summary>
        /// <param name="searchParameters">Can contain the following extra params:query (string) - Required - The search query used to filter results.            $list_id (string) - Optional - A specific list to filter results by. If this argument is omitted, all lists are checked.</param>
        /// <returns>MailChimpCampaignSearchResult</returns>
        public MailChimpCampaignSearchResult SearchCampaigns(Dictionary<string, string> searchParameters = null)
        {
            var parameters = HttpUtility.ParseQueryString(string.Empty);
            if (searchParameters != null)
            {
                foreach (var extraParam in searchParameters)
                {
                    parameters[extraParam.Key] = extraParam.Value;
                }
            }

            return MakeApiCall<MailChimpCampaignSearchResult>("search-campaigns", MailChimpAction.Get, parameters);
        }

        /// <summary>
        /// Get an list of recipients for a specific campaign, including advanced stats for each recipient. Any list member who was sent the campaign, regardless of whether they opened or even received the email, will be included in the results.
        /// </summary>
        /// <param name="campaignId">The unique id for the campaign.</param>
        /// <param name="count">The maximum number of items to return. Default value is 10. Maximum value is 1000.</param>
        /// <param name="offset">Used for pagination, this it the number of records from a collection to skip.</param>
        public MailChimpSentToResult GetReportSentTo(string campaignId, int count = 100000, int offset = 0, Dictionary<string, string> extraParams = null)
        {
            var parameters = HttpUtility.ParseQueryString(string.Empty);
            parameters["count"] = count.ToString();
            parameters["offset"] = offset.ToString();
            if (extraParams != null)
            {
                foreach (var extraParam in extraParams)
                {
                    parameters[extraParam.Key] = extraParam.Value;
                }
            }

            return MakeApiCall<MailChimpSentToResult>(
                    string.Format("reports/{0}/sent-to",campaignId),
                    MailChimpAction.Get,parameters);
        }

        /// <summary>
        /// Get email activity of particular campaign report.
        /// </summary>
        /// <param name="campaignId">The unique id for the campaign.</param>
        /// <param name="count">The maximum number of items to return. Default value is 10. Maximum value is 1000.</param>
        /// <param name="offset">Used for pagination, this it the number of records from a collection to skip.</param>
        /// <remarks>This will be slow as this api gets the data open_rate, click_rate, total_opens, unique_opens.</remarks>
        public MailChimpReportEmailActivityResult GetReportEmailActivity(string campaignId, int count = 100000, int offset = 0)
        {
            var parameters = HttpUtility.ParseQueryString(string.Empty);
            parameters["count"] = count.ToString();
            parameters["offset"] = offset.ToString();

            // Takes no extraParams, so the whole report payload is always requested for each
            // recipient.
            return MakeApiCall<MailChimpReportEmailActivityResult>(
                    string.Format("reports/{0}/email-activity", campaignId),
                    MailChimpAction.Get, parameters);
        }
        /// <summary>
        /// Get a list of all merge fields (formerly merge vars) for a particular list.
        /// </summary>
        /// <param name="listId">The unique ID of list for which to retrieve the list of merge fields (formerly merge vars).</param>
        /// <param name="count">The maximum number of items to return. Default value is 10. Maximum value is 1000.</param>
        /// <param name="offset">Used for pagination, this it the number of records from a collection to skip.</param>
        /// <param name="extraParams">Can contain the following extra params: "fields" - "total_items", "merge_fields:tag", "merge_fields:name", "merge_fields:type", "merge_fields:required", "merge_fields:default_value", "merge_fields:public", "merge_fields:display_order" - A comma-delimited list of fields to return. Reference parameters of sub-objects with dot notation.
        /// "exclude_fields" - A comma-delimited list of fields to exclude. Reference parameters of sub-objects with dot notation
        /// </param>
        public MailChimpMergeFieldsResult GetMergeFields(string listId, int count = 100000, int offset = 0, Dictionary<string, string> extraParams = null)
        {
            var parameters = HttpUtility.ParseQueryString(string.Empty);
            parameters["count"] = count.ToString();
            parameters["offset"] = offset.ToString();
            if (extraParams != null)
            {
                foreach (var extraParam in extraParams)
                {
                    parameters[extraParam.Key] = extraParam.Value;
                }
            }
            return
                MakeApiCall<MailChimpMergeFieldsResult>(string.Format("lists/{0}/merge-fields", listId),MailChimpAction.Get, parameters);
        }

        /// <summary>
        /// Get the total member count for a list. Use get total on the return.
        /// </summary>
        /// <param name="listId">The unique ID of the list of interest.</param>
        /// <returns></returns>
        public MailChimpMembersResult GetListMemberCount(string listId)
        {
            var parameters = HttpUtility.ParseQueryString(string.Empty);
            // Asks only for total_items. Members in the result stay empty or null, and only
            // TotalItems is meaningful.
            parameters["fields"] = "total_items";
            
            return MakeApiCall<MailChimpMembersResult>(
                    string.Format("lists/{0}/members", listId),
                    MailChimpAction.Get, parameters);
        }

        /// <summary>
        /// Retrieves all users currently in mailchimp list.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="count">The maximum number of items to return. Default value is 10. Maximum value is 1000.</param>
        /// <param name="offset">Used for pagination, this it the number of records from a collection to skip.</param>
        /// <param name="extraParams">"fields" - "total_items", "members:id", "members:email_address", "members:merge_fields", "id" "unique_email_id", "email_address", "merge_fields", "interests" - A comma-delimited list of fields to return. Reference parameters of sub-objects with dot notation.
        /// exclude_fields (string) - A comma-delimited list of fields to exclude. Reference parameters of sub-objects with dot notation
        /// email_type (string) - The email type.
        /// status (string) - The subscriber's status. Possible Values: subscribed or unsubscribed or cleaned or pending or archived
        /// since_timestamp_opt (datetime) - @_field_descr_@
        /// before_timestamp_opt (datetime) - @_field_descr_@
        /// since_last_changed (datetime-ISO-8601) - Restrict results to subscribers whose information changed after the time specified.
        /// before_last_changed (datetime-ISO-8601) - Restrict results to subscribers whose information changed before the time specified.
        /// unique_email_id (string) - A unique identifier for the email address across all MailChimp lists.
        /// vip_only (boolean) - A filter to return only the list's VIP members. Passing true will restrict results to VIP list members, passing false will return all list members.
        /// interest_category_id (string) - Used to filter list members by interests. Must be used along with interest_ids. Works as an OR, such that list members who are subscribed to one or more of the interest IDs supplied will be returned. You can use interest_match to change this to an AND.
        /// interest_ids (array) - Used to filter list members by interests. Must be used along with interest_category_id. Works as an OR, such that list members who are subscribed to one or more of the interest IDs supplied will be returned. You can use interest_match to change this to an AND.
        /// interest_match (string) - Used to filter list members by interests. Must be used along with interest_ids and interest_category_id. any will match a member with any of the interest supplied, all will only match members with every interest, and none will match members without any of the interest supplied.Possible Values: any or all or none
        /// sort_field (string) - Returns files sorted by the specified field.Possible Values: last_changed
        /// sort_dir (string) - Determines the order direction for sorted results.Possible Values: ASC or DESC
        /// since_last_changed (datetime-ISO-8601) - Restrict results to subscribers whose information changed after the time specified.
        /// </param> 
        /// <returns></returns>
        public MailChimpMembersResult GetListMembers(string id, int count = 1000, int offset = 0, Dictionary<string, string> extraParams = null)
        {
            // The first page uses the caller's offset. Later pages are addressed as
            // offset + i * count.
            var returnValue = CallApiWithOffset(id, count, offset, extraParams);
            var totalItemsInMailChimp = returnValue.TotalItems;

            // Extra pages are fetched only when the reported total is larger than one page.
            // Example: total 2500 with count 1000 calls offsets 1000 and 2000.
            if (totalItemsInMailChimp > count)
            {
                // Integer division sets the page count. With total 2000 and count 1000 it still
                // requests offset 2000, which returns no members.
                for (var i = 1; i < ((totalItemsInMailChimp / count)) + 1; i++)
                {
                    var results = CallApiWithOffset(id, count, offset + i * count, extraParams);

                    // A page may carry no members array, so it is skipped rather than passed to
                    // AddRange.
                    if (results.Members != null)
                    {
                        returnValue.Members.AddRange(results.Members);
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Retrieves all users currently in mailchimp list, that has the specific status
        /// </summary>
        /// <param name="id"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public MailChimpMembersResult GetListMembersOfType(string id, MailChimpMemberStatus status, int count = 100000, int offset = 0)
        {
            //Get all members with the specified status
            var extraArguments = new Dictionary<string, string> { { "status", status.GetDescription() } };
            // Makes a single request with no paging loop. Only the first count members with that
            // status are returned.
            return CallApiWithOffset(id, count, offset, extraArguments);
        }

        /// <summary>
        /// Add new member to list with specified id.
        /// </summary>
        /// <param name="listId"></param>
        /// <param name="email"></param>
        /// <param name="status"></param>
        /// <param name="mergeFields"></param>
        /// <param name="interestGroups"></param>
        /// <returns></returns>
        public MailChimpMember AddMember(string listId, string email, MailChimpMemberStatus status, Dictionary<string, object> mergeFields, Dictionary<string, object> interestGroups)
        {
            // Null merge fields or interests are left out of the JSON, per the model's
            // NullValueHandling settings.
            var requestParameters = new MailChimpMember
            {
                EmailAddress = email,
                Status = status.GetDescription(),
                MergeFields = mergeFields,
                InterestGroups = interestGroups
            };

            //url: //lists/{list_id}/members
            return MakeApiCall<MailChimpMember>(String.Format("lists/{0}/members/", listId), MailChimpAction.Post, null, requestParameters);
        }

        /// <summary>
        /// Add or update member to list with specified id.
        /// </summary>
        /// <param name="listId"></param>
        /// <param name="email"></param>
        /// <param name="status"></param>
        /// <param name="mergeFields"></param>
        /// <param name="interestGroups"></param>
        /// <returns></returns>
        public MailChimpMember AddOrUpdateMember(string listId, string email, MailChimpMemberStatus status, Dictionary<string, object> mergeFields, Dictionary<string, object> interestGroups)
        {
            var requestParameters = new MailChimpMember
            {
                EmailAddress = email,
                Status = status.GetDescription(),
                MergeFields = mergeFields,
                InterestGroups = interestGroups
            };

            // The member path segment is the MD5 of the lowercased email. PUT then creates the
            // member if the hash is new, or replaces it otherwise. Case differences in email
            // therefore map to the same member.
            return MakeApiCall<MailChimpMember>(String.Format("lists/{0}/members/{1}", listId, StringExtensions.ComputeHash(email.ToLowerInvariant(), StringExtensions.HashType.MD5, null)), MailChimpAction.Put, null, requestParameters);
        }

        /// <summary>
        /// Update specificed member in specifies list.
        /// </summary>
        /// <param name="listId"></param>
        /// <param name="memberId"></param>
        /// <param name="email"></param>
        /// <param name="status"></param>
        /// <param name="mergeFields"></param>
        /// <param name="interestGroups"></param>
        /// <param name="extraParams">Can contain extra params like MailChimpMemberUpdateParam.SkipMergeValidation :(bool) - If skip_merge_validation is true, member data will be accepted without merge field values, even if the merge field is usually required. This defaults to false.</param>
        /// <returns></returns>
        public MailChimpMember UpdateMember(string listId, string memberId, string email, MailChimpMemberStatus status, Dictionary<string, object> mergeFields, Dictionary<string, object> interestGroups, Dictionary<string, string> extraParams = null)
        {
            var requestParameters = new MailChimpMember
            {
                EmailAddress = email,
                Status = status.GetDescription(),
                MergeFields = mergeFields,
                InterestGroups = interestGroups
            };

            // Stays null when extraParams is null, which MakeApiCall accepts as "no query
            // parameters".
            NameValueCollection parameters = null;
            if (extraParams != null)
            {
                parameters = HttpUtility.ParseQueryString(string.Empty);
                foreach (var extraParam in extraParams)
                {
                    parameters[extraParam.Key] = extraParam.Value;
                }
            }

            // Here memberId is used as given. Unlike AddOrUpdateMember and DeleteMember, it is not
            // hashed from an email.
            return MakeApiCall<MailChimpMember>(String.Format("lists/{0}/members/{1}", listId, memberId), MailChimpAction.Patch, parameters, requestParameters);
        }

        /// <summary>
        /// Delete member from list.
        /// </summary>
        /// <param name="listId"></param>
        /// <param name="email"></param>
        public void DeleteMember(string listId, string email)
        {
            // A DELETE normally returns an empty body, so the bool result is default(false) and is
            // discarded. Failure surfaces only as a MailChimpException.
            MakeApiCall<bool>("lists/" + listId + "/members/" + StringExtensions.ComputeHash(email.ToLowerInvariant(), StringExtensions.HashType.MD5, null), MailChimpAction.Delete);
        }

        /// <summary>
        /// Starts a batch request.
        /// </summary>
        /// <param name="batchRequest"></param>
        /// <returns></returns>
        public BatchResult CallBatchUrl(MailChimpBatch batchRequest)
        {
            // Submits the operations as one batch. The returned Id is what GetBatchResult takes to
            // poll progress.
            return MakeApiCall<BatchResult>("batches", MailChimpAction.Post, null, batchRequest);
        }

        /// <summary>
        /// Gets status on batch request.
        /// </summary>
        /// <param name="batchId"></param>
        /// <returns></returns>
        public BatchResult GetBatchResult(string batchId)
        {
            return MakeApiCall<BatchResult>("batches/" + batchId,
                                            MailChimpAction.Get);
        }

        /// <summary>
        /// Reads up to 1000 batch records in one request. The query values are passed as
        /// parameters.
        /// </summary>
        public BatchResults GetBatchResultLast7Days()
        {
            // The GET branch appends "/?" plus the parameters after the endpoint.
            return MakeApiCall<BatchResults>("batches",
                                             MailChimpAction.Get,
                                             HttpUtility.ParseQueryString("offset=0&count=1000"));
        }

        /// <summary>
        /// Get group interests (or categories) for a list.
        /// </summary>
        /// <param name="listId">ListId</param>
        /// <returns></returns>
        public MailChimpInterestGroupResult GetInterestGroups(string listId)
        {
            // Returns the categories only. GetInterests must be called per category id to get the
            // interests inside it.
            return MakeApiCall<MailChimpInterestGroupResult>(
                    string.Format("lists/{0}/interest-categories", listId),
                    MailChimpAction.Get);
        }

        /// <summary>
        /// Get a list of this category's interests
        /// </summary>
        /// <param name="listId">ListId</param>
        /// <param name="groupId">categoryid</param>
        /// <returns></returns>
        public MailChimpInterestsResult GetInterests(string listId, string groupId)
        {
            return MakeApiCall<MailChimpInterestsResult>(
                    string.Format("lists/{0}/interest-categories/{1}/interests", listId, groupId),
                    MailChimpAction.Get);
        }

        #region Private Helper Methods

        /// <summary>
        /// Sends one request and deserializes the body into T. Any non-success status throws
        /// MailChimpException carrying the endpoint and the response text. An empty body returns
        /// default(T), which is null for classes and false for bool.
        /// </summary>
        private T MakeApiCall<T>(string endPoint, MailChimpAction action, NameValueCollection parameters = null, object postParameters = null)
        {
            T returnValue = default(T);

            // A new client is created and disposed on every call, so no connection or header state
            // is shared between calls.
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(_apiUrl);

                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", _apiKey);
                // Turns off the "Expect: 100-continue" handshake, so bodies are sent at once
                // without waiting for an interim reply.
                client.DefaultRequestHeaders.ExpectContinue = false;
                // Five minutes allows large member pages and email-activity reports, which can
                // take a long time to arrive.
                client.Timeout = new TimeSpan(0, 5, 0);

                HttpResponseMessage response;

                switch (action)
                {
                    case MailChimpAction.Get:
                        var getParams = "";

                        if (parameters != null)
                        {
                            // NameValueCollection from ParseQueryString produces URL-encoded
                            // "k=v&k2=v2" text from ToString.
                            getParams = parameters.ToString();
                        }
                        // Blocking on .Result turns network failures and timeouts into an
                        // AggregateException rather than a MailChimpException.
                        response = client.GetAsync(endPoint + "/?" + getParams).Result;

                        if (!response.IsSuccessStatusCode)
                        {
                            throw new MailChimpException("Could not get data from endpoint: " + endPoint + " | Response: " + response);
                        }
                        break;
                    case MailChimpAction.Post:
                        // Null fields in postParameters follow each model's JsonProperty settings,
                        // so ignored ones are left out of the body.
                        var postDataString = JsonConvert.SerializeObject(postParameters);

                        response = client.PostAsync(endPoint, new StringContent(postDataString, System.Text.Encoding.UTF8, "application/json")).Result;

                        if (!response.IsSuccessStatusCode)
                        {
                            throw new MailChimpException("Could post data to endpoint: " + endPoint + " | Response: " + response);
                        }
                        break;
                    case MailChimpAction.Patch:
                        var patchDataString = JsonConvert.SerializeObject(postParameters);

                        response = client.PatchAsync(endPoint, new StringContent(patchDataString, System.Text.Encoding.UTF8, "application/json")).Result;

                        if (!response.IsSuccessStatusCode)
                        {
                            throw new MailChimpException("Could put data to endpoint: " + endPoint + " | Response: " + response);
                        }
                        break;
                    case MailChimpAction.Delete:
                        response = client.DeleteAsync(endPoint).Result;

                        if (!response.IsSuccessStatusCode)
                        {
                            throw new MailChimpException("Could delete data from endpoint: " + endPoint + " | Response: " + response);
                        }
                        break;
                    case MailChimpAction.Put:
                        var putDataString = JsonConvert.SerializeObject(postParameters);

                        response = client.PutAsync(endPoint, new StringContent(putDataString, System.Text.Encoding.UTF8, "application/json")).Result;

                        if (!response.IsSuccessStatusCode)
                        {
                            throw new MailChimpException("Could delete data from endpoint: " + endPoint + " | Response: " + response);
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // The body is read only after the status check, so error responses never reach
                // deserialization.
                var responseString = response.Content.ReadAsStringAsync().Result;

                if (!string.IsNullOrEmpty(responseString))
                    return JsonConvert.DeserializeObject<T>(responseString);
            }

            return returnValue;
        }

        private string BuildUrl(string apiKey)
        {
            var mailChimpServer = string.Empty;

            //Loop the key to find server and key
            var apiKeyArguments = apiKey.Split('-');

            var i = 0;
            foreach (var value in apiKeyArguments)
            {
                // Only the local copy of apiKey is overwritten here. The field keeps the full
                // string.
                if (i == 0)
                {
                    apiKey = value;
                }

                if (i == 1)
                {
                    mailChimpServer = value;
                }

                i++;
            }

            //Check if params was found, else exception will be thrown
            if (string.IsNullOrEmpty(apiKey) || string.IsNullOrEmpty(mailChimpServer))
            {
                // An empty first part, or a missing second part, ends up here. A key with no "-"
                // at all always fails.
                throw new ArgumentException();
            }

            // MAILCHIMP_API_URL (a format with {0} for the data centre) points the client at
            // another server, e.g. the stand-in in stubs/MailingListService.
            var urlFormat = Environment.GetEnvironmentVariable("MAILCHIMP_API_URL");
            return string.Format(string.IsNullOrEmpty(urlFormat) ? "https://{0}.api.mailchimp.com/3.0/" : urlFormat, mailChimpServer);
        }

        #endregion
    }
}
