/*
 * Carries a schedule as plain values with no table mapping: start and end are kept as DateTime,
 * and besides the repeat, weekday, e-mail and kill settings it holds an optional Id, a CompanyId
 * and a ServerPath.
 */
using System;

namespace Shared.Model
{
    public class ScheduleModel
    {
        public int Interval { get; private set; }

        /// <summary>
        /// Id is nullable, so a model can be built without one.
        /// </summary>
        public int? Id { get; private set; }

        public string Name { get; private set; }

        /// <summary>
        /// ComponentName and ServerPath can be changed by any caller; all other properties are set
        /// only by the constructor.
        /// </summary>
        public string ComponentName { get; set; }

        public RecuringTypeEnum RecuringType { get; private set; }

        public EndTypeEnum EndType { get; private set; }

        /// <summary>
        /// StartDate and EndDate are stored as given, with no text round trip, so sub-second parts
        /// are kept.
        /// </summary>
        public DateTime StartDate { get; private set; }

        public DateTime EndDate { get; private set; }

        public bool Monday { get; private set; }

        public bool Tuesday { get; private set; }

        public bool Wednesday { get; private set; }

        public bool Thursday { get; private set; }

        public bool Friday { get; private set; }

        public bool Saturday { get; private set; }

        public bool Sunday { get; private set; }

        public int DayInMonth { get; private set; }

        public int CompanyId { get; private set; }

        public string SuccessEmail { get; private set; }

        public string ErrorEmail { get; private set; }

        public string ConfigurationId { get; private set; }

        public string ServerPath { get; set; }

        public bool KillIfNotFinished { get; private set; }

        public int RetryCountBeforeKill { get; private set; }

        /// <summary>
        /// Many parameters are adjacent values of one type: the seven weekday flags run Monday to
        /// Sunday, interval follows endDate and dayInMonth comes after sunday, unlike the order in
        /// RecurringSchedule's constructor, so a shifted or swapped argument compiles without
        /// error.
        /// </summary>
        public ScheduleModel(int? id, string name, string componentName, RecuringTypeEnum recuringType, EndTypeEnum endType,
            DateTime startDate, DateTime endDate, int interval, 
            bool monday, bool tuesday, bool wednesday, bool thursday, bool friday, bool saturday, bool sunday,
            int dayInMonth,
            int companyId, string successEmail, string errorEmail, string configurationId, string serverPath, bool killIfNotFinished, int retryCountBeforeKill)
        {
            Interval = interval;
            Id = id;
            Name = name;
            ComponentName = componentName;
            RecuringType = recuringType;
            EndType = endType;
            StartDate = startDate;
            EndDate = endDate;
            Monday = monday;
            Tuesday = tuesday;
            Wednesday = wednesday;
            Thursday = thursday;
            Friday = friday;
            Saturday = saturday;
            Sunday = sunday;
            DayInMonth = dayInMonth;
            CompanyId = companyId;
            SuccessEmail = successEmail;
            ErrorEmail = errorEmail;
            ConfigurationId = configurationId;
            ServerPath = serverPath;
            KillIfNotFinished = killIfNotFinished;
            RetryCountBeforeKill = retryCountBeforeKill;
        }
    }
}
