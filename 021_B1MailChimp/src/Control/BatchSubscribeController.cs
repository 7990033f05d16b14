/*
 * Builds one batch of add-or-update operations for a list and sends it through the configured API
 * manager. Each operation's path ends in the lowercase hex MD5 of the member's email. Its body is
 * the member's email, interests and merge fields serialized to JSON, with status set to
 * subscribed.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Elderix.MailChimpAPI;
using Elderix.MailChimpAPI.Controller;
using Elderix.MailChimpAPI.Model;
using B1MailChimp.Model;
using Newtonsoft.Json;

namespace B1MailChimp.Control
{
    public class BatchSubscribeController
    {
        public void AddSubscribers(List<MemberSubscribeAndUpdate> members, string listId)
        {
            Elderix.MailChimpAPI.MailChimpApiManager manager = ConfigurationController.Instance.GetManager();
            MailChimpBatch batch = new MailChimpBatch { Operations = new List<BatchOperation>() };
            // One MD5 instance is reused for every member and disposed after the loop, before the
            // batch is sent.
            using (MD5 md5Hash = MD5.Create())
            {
                foreach (var member in members)
                {
                    // The email is hashed exactly as given, without trimming or lowercasing, so
                    // differently cased addresses give different paths.
                    var emailHashed = GetMd5Hash(md5Hash, member.Email);
                    var batchOperation = new BatchOperation();
                    
                    // Set the operation to Add or Update
                    batchOperation.Method = EnumHelper.GetDescription(MailChimpBatchOperationsMethod.ADD_UPDATE);

                    // set the url to address this path
                    batchOperation.Path = "lists/" + listId + "/members/" + emailHashed;

                    // set the parameters
                    MailChimpMember memberPostModel = new MailChimpMember();
                    memberPostModel.EmailAddress = member.Email;
                    memberPostModel.InterestGroups = member.Interests;
                    memberPostModel.MergeFields = member.MergeVars;
                    memberPostModel.Status = EnumHelper.GetDescription(MailChimpMemberStatus.SUBSCRIBED);

                    batchOperation.Body = JsonConvert.SerializeObject(memberPostModel);

                    // Add the operation to the batch
                    batch.Operations.Add(batchOperation);
                }
            }

            // An empty members list yields no operations, so no request is made.
            if (batch.Operations.Count > 0)
            {
                manager.CallBatchUrl(batch);
            }
        }

        private static string GetMd5Hash(MD5 md5Hash, string input)
        {
            byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));
            StringBuilder sBuilder = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                // "x2" writes each byte as two lowercase hex digits, so the 16-byte MD5 result
                // becomes a 32-character string.
                sBuilder.Append(data[i].ToString("x2"));
            }

            return sBuilder.ToString();
        }
    }
}
