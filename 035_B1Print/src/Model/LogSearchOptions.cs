/*
 * Holds search criteria for log entries: object type, user, primary key, business partner code,
 * report action type and a date range. All of them are fixed at construction.
 */
using System;

namespace B1Print.Model
{
    public class LogSearchOptions
    {
        public string ObjectType { get; private set; }
        /// <summary>
        /// User is an int, matching the int UserSign stored in the delivery and error log entries.
        /// </summary>
        public int User { get; private set; }
        public string PrimaryKey { get; private set; }
        public string BpCardCode { get; private set; }
        public ReportActionType ReportActionType { get; private set; }
        public DateTime FromDate { get; private set; }
        public DateTime ToDate { get; private set; }

        public LogSearchOptions(string objectType, int user, string primaryKey, string bpCardCode, ReportActionType reportActionType, DateTime fromDate, DateTime toDate)
        {
            ObjectType = objectType;
            User = user;
            PrimaryKey = primaryKey;
            BpCardCode = bpCardCode;
            ReportActionType = reportActionType;
            FromDate = fromDate;
            ToDate = toDate;
        }
    }
}
