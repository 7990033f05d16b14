/*
 * Holds one dashboard parameter as three strings: name, value and remark. CreateEmptyInstance sets
 * all three to empty strings, and Clone copies them into a new instance so the copy can be edited
 * without touching the original.
 */
using System.Xml.Serialization;

namespace UniversalFunctions.Model
{
    public class ConfigurationDashboardParameter 
    {

        public ConfigurationDashboardParameter(string parameter, string value, string remark)
        {
            Parameter = parameter;
            Value = value;
            Remark = remark;
        }

        public string Parameter { get; set; }
        public string Value { get; set; }
        public string Remark { get; set; }

        public static ConfigurationDashboardParameter CreateEmptyInstance()
        {
            return new ConfigurationDashboardParameter(string.Empty, string.Empty, string.Empty);
        }

        
        public ConfigurationDashboardParameter Clone()
        {
            return new ConfigurationDashboardParameter(Parameter, Value, Remark);
        }
    }
}
