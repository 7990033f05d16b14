namespace B1Dashboard.Model
{
    /// <summary>The kind of control a widget shows; stored as a number in @GARRINEX_WIDGET.</summary>
    public enum WidgetType
    {
        Unknown = 0,
        Dashboard = 1,
        OpenItemList = 2,
        Flow = 3,
        SqlReportGrid = 4,
        CommonFunctions = 5,
        WorldMap = 6,
        WorldClokcs = 7
    }

    /// <summary>What a dashboard schedule does with the exported dashboards.</summary>
    public enum ScheduleAction
    {
        Email = 1,
        Save = 2
    }

    /// <summary>The file format a dashboard schedule exports to.</summary>
    public enum ScheduleFormat
    {
        Png = 1,
        Pdf = 2
    }
}
