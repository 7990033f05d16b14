using Elderix.Utilities;
using SBO;
using SBO.Businesslogic;

namespace B1Print.Model
{
    [B1Table("@BOY_85_ERR_LOG")]
    public class ErrorLogEntry : IB1Object
    {
        public ErrorLogEntry() {}
        public ErrorLogEntry(string code, string name, System.DateTime date, B1Time time, int userSign, ReportActionType reportActionType, string objectId, string entry, string id, string notes, string businessPartnerCode, string configurationDescription, string configurationDocEntry, string actionCode)
        {
            Code = code;
            Name = name;
            Date = date;
            Time = time;
            UserSign = userSign;
            ReportActionType = reportActionType;
            ObjectId = objectId;
            Entry = entry;
            Id = id;
            // Cut to 15 characters so the value fits the U_BOY_BP column; a longer code is stored
            // truncated.
            BusinessPartner = StringHelper.ShortenString(businessPartnerCode, 15);
            // Notes are cut to 254 characters to fit U_BOY_NOTES; the remaining text is lost.
            Remarks = StringHelper.ShortenString(notes, 254);
            ConfigurationDescription = configurationDescription;
            ConfigurationDocEntry = configurationDocEntry;
            ActionCode = actionCode;
        }
        
        [B1Field("Code")]
        public string Code { get; private set; }

        [B1Field("Name")]
        public string Name { get; private set; }

        [B1Field("U_BOY_DATE")]
        public System.DateTime Date { get; private set; }

        [B1Field("U_BOY_TIME")]
        public B1Time Time { get; private set; }

        [B1Field("U_BOY_USER")]
        public int UserSign { get; private set; }

        [B1Field("U_BOY_ACTION")]
        public ReportActionType ReportActionType { get; private set; }
         
        [B1Field("U_BOY_OBJECTID")]
        public string ObjectId { get; private set; }
         
        [B1Field("U_BOY_ENTRY")]
        public string Entry { get; private set; }

        [B1Field("U_BOY_NOTES")]
        public string Remarks { get; private set; }

        [B1Field("U_BOY_ID")]
        public string Id { get; private set; }
        
        [B1Field("U_BOY_BP")]
        public string BusinessPartner { get; private set; }
         
        [B1Field("U_BOY_CONFIGDC")]
        public string ConfigurationDescription { get; private set; }
         
        [B1Field("U_BOY_CONFIGDE")]
        public string ConfigurationDocEntry { get; private set; }
         
        [B1Field("U_BOY_ACTIONCODE")]
        public string ActionCode { get; private set; }
    }
}
