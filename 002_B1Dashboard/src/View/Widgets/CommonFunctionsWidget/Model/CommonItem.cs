/*
 * Holds a dashboard shortcut (caption, position, target kind, target string and icon resource
 * name) that the common-functions widget lists and launches. Order is the item's position in the
 * widget. Icon carries no DataMember attribute and is computed from IconId each time it is read.
 */
using System.Drawing;
using System.Runtime.Serialization;
using B1Dashboard.Properties;

namespace B1Dashboard.View.Widgets.CommonFunctionsWidget.Model
{
    [DataContract]
    public class CommonItem
    {
        [DataMember]
        public string IconId { get; set; }

        [DataMember]
        public string Caption { get; set; }

        [DataMember]
        public int Order { get; set; }

        [DataMember]
        public CommonItemTargetType TargetType { get; set; }

        [DataMember]
        public string Target { get; set; }

        public CommonItem(string caption, int order, CommonItemTargetType targetType, string target, string iconId)
        {
            Caption = caption;
            Order = order;
            TargetType = targetType;
            Target = target;
            IconId = iconId;
        }

        public CommonItem()
        {
        }

        public Image Icon
        {
            get
            {
                // All '*' characters are stripped before the resource lookup, so the IconId
                // "*icon*" given to new items looks up "icon"; a blank IconId yields no image, and
                // a lookup that finds nothing casts to null.
                return string.IsNullOrWhiteSpace(IconId)
                    ? null
                    : (Bitmap) Resources.ResourceManager.GetObject(IconId.Replace("*", ""), Resources.Culture);
            }
        }

        public override string ToString()
        {
            return Caption + " Order: " + Order;
        }
    }
}
