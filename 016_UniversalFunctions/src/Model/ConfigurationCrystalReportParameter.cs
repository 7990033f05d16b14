/*
 * Holds one named report parameter with its value and a remark, all strings. The empty instance
 * sets all three to empty, and Clone copies them into a new object.
 */
namespace UniversalFunctions.Model
{
    public class ConfigurationCrystalReportParameter
    {
        public ConfigurationCrystalReportParameter(string parameter, string value, string remark)
        {
            this.Parameter = parameter;
            this.Value = value;
            this.Remark = remark;
        }

        public string Parameter { get; set; }

        public string Value { get; set; }

        public string Remark { get; set; }

        public static ConfigurationCrystalReportParameter CreateEmptyInstance()
        {
            return new ConfigurationCrystalReportParameter(string.Empty, string.Empty, string.Empty);
        }

        public ConfigurationCrystalReportParameter Clone()
        {
            return new ConfigurationCrystalReportParameter(Parameter, Value, Remark);
        }
    }
}
