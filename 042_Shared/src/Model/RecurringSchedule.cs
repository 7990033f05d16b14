/*
 * Maps one recurring schedule to a row of a Business One user table: when it starts and ends, how
 * it repeats, which weekdays or day of month apply, which addresses to mail on success or error,
 * and the kill and retry settings. Start and end are stored as text in the fixed yyyyMMddHHmmss
 * pattern; StartDate and EndDate convert between that text and DateTime, and the constructor fills
 * the text columns through those setters.
 */
using System;
using System.Globalization;
using SBO;

namespace Shared.Model
{
    [B1Table("@BOY_SBO_SCHEDULE")]
    public class RecurringSchedule : IB1Object
    {
        [B1Field("U_BOY_INTERVAL")]
        public int Interval { get; private set; }

        [B1Field("U_BOY_NAME")]
        public string Name { get; private set; }

        /// <summary>
        /// Component and ComponentRelativePath have public setters, so callers may change them
        /// after loading; every other mapped property is set only inside this class.
        /// </summary>
        [B1Field("U_BOY_COMPONENT")]
        public string Component { get; set; }

        [B1Field("U_BOY_REC_TYPE")]
        public RecuringTypeEnum RecuringType { get; private set; }

        [B1Field("U_BOY_END_TYPE")]
        public EndTypeEnum EndType { get; private set; }

        /// <summary>
        /// Holds the start as 14 characters, four for the year and two each for month, day, hour,
        /// minute and second; StartDate reads and writes it.
        /// </summary>
        [B1Field("U_BOY_START")]
        public string StartDateRaw { get; private set; }

        [B1Field("U_BOY_END")]
        public string EndDateRaw { get; private set; }

        [B1Field("U_BOY_MONDAY")]
        public bool Monday { get; private set; }

        [B1Field("U_BOY_TUESDAY")]
        public bool Tuesday { get; private set; }

        [B1Field("U_BOY_WEDNESDAY")]
        public bool Wednesday { get; private set; }

        [B1Field("U_BOY_THURSDAY")]
        public bool Thursday { get; private set; }

        [B1Field("U_BOY_FRIDAY")]
        public bool Friday { get; private set; }

        [B1Field("U_BOY_SATURDAY")]
        public bool Saturday { get; private set; }

        [B1Field("U_BOY_SUNDAY")]
        public bool Sunday { get; private set; }

        [B1Field("U_BOY_DAYINMONTH")]
        public int DayInMonth { get; private set; }

        [B1Field("U_BOY_S_EMAIL")]
        public string SuccessEmail { get; private set; }

        [B1Field("U_BOY_E_EMAIL")]
        public string ErrorEmail { get; private set; }

        [B1Field("U_BOY_CONF_ID")]
        public string ConfigurationId { get; private set; }

        [B1Field("U_BOY_COMP_PATH")]
        public string ComponentRelativePath { get; set; }

        [B1Field("U_BOY_KILL_HANG")]
        public bool KillIfNotFinished { get; private set; }

        [B1Field("U_BOY_RETRY_KILL")]
        public int RetryCountBeforeKill { get; private set; }

        public DateTime StartDate
        {
            get
            {
                // ParseExact accepts only text matching the pattern exactly, so a shorter value or
                // one with separators throws FormatException and a null raw value throws
                // ArgumentNullException; the result has DateTimeKind Unspecified.
                return DateTime.ParseExact(StartDateRaw, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            }
            set
            {
                // Formatting drops anything below whole seconds, so a value with milliseconds
                // reads back without them.
                StartDateRaw = value.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            }
        }

        public DateTime EndDate
        {
            get
            {
                // Like StartDate, this throws for a null or malformed EndDateRaw.
                return DateTime.ParseExact(EndDateRaw, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            }
            set
            {
                // ToString uses the invariant culture, so it gives the same text as ParseExact
                // expects.
                EndDateRaw = value.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            }
        }

        public RecurringSchedule(string configurationId, string name, string component, string componentRelativePath, int dayInMonth, 
            int interval, RecuringTypeEnum recuringType, EndTypeEnum endType, bool monday, bool tuesday, bool wednesday, bool thursday, 
            bool friday, bool saturday, bool sunday, 
            DateTime startDate, DateTime endDate, string successEmail, string errorEmail, bool killIfNotFinished, int retryCountBeforeKill)
        {
            Component = component;
            ComponentRelativePath = componentRelativePath;
            ConfigurationId = configurationId;
            DayInMonth = dayInMonth;
            EndType = endType;
            ErrorEmail = errorEmail;
            Friday = friday;
            Interval = interval;
            Monday = monday;
            Name = name;
            RecuringType = recuringType;
            Saturday = saturday;
            SuccessEmail = successEmail;
            Sunday = sunday;
            Thursday = thursday;
            Tuesday = tuesday;
            Wednesday = wednesday;
            // These two go through the DateTime setters, which is what fills StartDateRaw and
            // EndDateRaw.
            StartDate = startDate;
            EndDate = endDate;
            KillIfNotFinished = killIfNotFinished;
            RetryCountBeforeKill = retryCountBeforeKill;
        }

        public RecurringSchedule()
        {
        }
        
    }
}
