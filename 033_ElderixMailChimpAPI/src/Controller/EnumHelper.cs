/*
 * Converts enum values to and from the text of their Description attributes by reflection over the
 * enum's members. GetDescription falls back to the member name, and GetValueFromDescription
 * compares names only on members that have no Description.
 */
using System;
using System.Reflection;

namespace Elderix.MailChimpAPI.Controller {
    public static class EnumHelper
    {

        /// <summary>
        /// A value with no named member, such as 0 in these enums, makes GetMember find nothing, so
        /// its number text "0" is returned.
        /// </summary>
        public static string GetDescription(this Enum en) {
            var type = en.GetType();
            var memInfo = type.GetMember(en.ToString());
            if (memInfo != null && memInfo.Length > 0) {
                var attrs = memInfo[0].GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
                if (attrs != null && attrs.Length > 0) {
                    return ((System.ComponentModel.DescriptionAttribute)attrs[0]).Description;
                }
            }

            return en.ToString();
        }

        public static T GetValueFromDescription<T>(this string description) {
            var type = typeof(T);
            if (!type.IsEnum) {
                throw new InvalidOperationException();
            }

            // The first matching field wins; aliases that share both value and text give the same
            // result whichever of them comes first.
            foreach (var field in type.GetFields()) {
                System.ComponentModel.DescriptionAttribute attribute = Attribute.GetCustomAttribute(field, 
                     typeof(System.ComponentModel.DescriptionAttribute)) as System.ComponentModel.DescriptionAttribute;
                if (attribute != null) {
                    if (attribute.Description == description) {
                        return (T)field.GetValue(null);
                    }
                }
                else {
                    if (field.Name == description) {
                        return (T)field.GetValue(null);
                    }
                }
            }

            // Matching is exact and case-sensitive, so "Subscribed" finds no MailChimpMemberStatus
            // member. The searched text is passed as the parameter name.
            throw new ArgumentException("Not found.", description);
        }
    }
}
