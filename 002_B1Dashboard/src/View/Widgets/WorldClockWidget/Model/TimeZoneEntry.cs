/*
 * Pairs a time zone id with a display name, which ToString returns for list display.
 */
namespace B1Dashboard.View.Widgets.WorldClockWidget.Model
{
    public class TimeZoneEntry
    {
        public string Id { get; set; }
        public string DisplayName { get; set; }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
