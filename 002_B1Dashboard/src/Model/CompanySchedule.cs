/*
 * Maps one row of @GARRINEX_SCHEDULES to a typed object, each property bound to a column through
 * its B1Field attribute. DocEntry is the row's key and the U_ columns hold the schedule's
 * settings. Action and Format use the enums declared beside WidgetType.
 */
using SBO;

namespace B1Dashboard.Model
{
    /// <summary>One dashboard schedule (UDO GARRINEX_SCHEDULE) as the server component runs it.</summary>
    [B1Table("@GARRINEX_SCHEDULES")]
    public class CompanySchedule : IB1Object
    {
        [B1Field("DocEntry")]
        public int DocEntry { get; set; }

        [B1Field("U_BOY_NAME")]
        public string Name { get; set; }

        /// <summary>
        /// All the schedule's dashboards are held together in this one text column.
        /// </summary>
        [B1Field("U_BOY_DASHBOARDS")]
        public string DashboardCodes { get; set; }

        [B1Field("U_BOY_CONFID")]
        public string ConfigurationId { get; set; }

        [B1Field("U_BOY_RECIPIENTS")]
        public string Recipients { get; set; }

        [B1Field("U_BOY_ACTIVE")]
        public bool Active { get; set; }

        [B1Field("U_BOY_ACTION")]
        public ScheduleAction Action { get; set; }

        [B1Field("U_BOY_TYPE")]
        public ScheduleFormat Format { get; set; }

        [B1Field("U_BOY_FOLDER")]
        public string Folder { get; set; }

        [B1Field("U_BOY_BODY")]
        public string Body { get; set; }

        [B1Field("U_BOY_SUBJECT")]
        public string Subject { get; set; }
    }
}
