/*
 * Holds one clock: its caption, display position, flag resource key and time zone id. Only these
 * four DataMember properties are persisted. Clock and FlagIcon are computed each time they are
 * read, so a tile rebind shows the current time. FlagIcon strips asterisks to find the resource,
 * so "*flags_germany*" becomes "flags_germany". It returns null when IconId is blank.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using B1Dashboard.Properties;

namespace B1Dashboard.View.Widgets.WorldClockWidget.Model
{

    [DataContract]
    public class ClockItem
    {
        [DataMember]
        public string IconId { get; set; }

        [DataMember]
        public string Caption { get; set; }

        [DataMember]
        public int Order { get; set; }

        [DataMember]
        public string TimeZoneId { get; set; }

        public ClockItem(string caption, int order, string iconId, string timezoneId)
        {
            Caption = caption;
            Order = order;
            IconId = iconId;
            TimeZoneId = timezoneId;
        }

        public ClockItem()
        {
        }

        public string Clock
        {
            get
            {
                DateTime cest = TimeZoneInfo.ConvertTime(DateTime.UtcNow, TimeZoneConverter.TZConvert.GetTimeZoneInfo(TimeZoneId));
                return cest.ToShortTimeString();
            }
        }

        public Image FlagIcon
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(IconId))
                {
                    return (Bitmap)Resources.ResourceManager.GetObject(IconId.Replace("*", ""), Resources.Culture);
                }
                return null;
            }
        }
    }
}
