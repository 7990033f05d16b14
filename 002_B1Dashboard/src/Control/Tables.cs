namespace B1Dashboard.Control
{
    /// <summary>
    /// User tables read by the feedback queries, under the names FeedbackController uses; the values
    /// are the tables Company.SetupTables creates.
    /// </summary>
    internal static class Tables
    {
        public const string BOY_E7_DASHBOARD = "GARRINEX_DASHBOARD";
        public const string BOY_E7_WIDGET = "GARRINEX_WIDGET";
        public const string BOY_E7_SCHEDULES = "GARRINEX_SCHEDULES";
    }

    /// <summary>User fields (without the U_ prefix) read by the feedback queries.</summary>
    internal static class Fields
    {
        public const string BOY_PARENT = "BOY_PARENT";
        public const string BOY_USERNAME = "BOY_USERNAME";
        public const string BOY_WIDGETTYPE = "BOY_WIDGETTYPE";
    }
}
