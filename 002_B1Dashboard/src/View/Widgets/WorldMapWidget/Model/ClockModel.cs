/*
 * Holds one world-map clock: a caption, a time zone id, a map location, and a random GUID string
 * Id assigned at construction. DisplayClock converts the current UTC time into that zone and
 * returns the short time above the caption.
 */
using System;
using DevExpress.XtraMap;

namespace B1Dashboard.View.Widgets.WorldMapWidget.Model
{
    public class ClockModel
    {
        public string Id { get; set; }
        public string Caption { get; set; }
        public string TimeZoneId { get; set; }
        public GeoPoint LocationGeoPoint { get; set; }

        public ClockModel(string caption, string timeZoneId, GeoPoint locationGeoPoint)
        {
            Caption = caption;
            TimeZoneId = timeZoneId;
            LocationGeoPoint = locationGeoPoint;
            Id = Guid.NewGuid().ToString();
        }

        public string DisplayClock {get { return TimeZoneInfo.ConvertTime(DateTime.UtcNow, TimeZoneConverter.TZConvert.GetTimeZoneInfo(TimeZoneId)).ToShortTimeString() + "\n" + Caption; }}
    }
}
