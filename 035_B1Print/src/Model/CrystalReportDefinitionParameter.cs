/*
 * Stores one named parameter value for a report definition, keyed by Code, with an optional
 * remark; all properties are fixed after construction.
 */
namespace B1Print.Model
{
    public class CrystalReportDefinitionParameter
    {
        public CrystalReportDefinitionParameter(string code, string parameterName, string parameterValue, string remark)
        {
            Code = code;
            ParameterName = parameterName;
            ParameterValue = parameterValue;
            ParameterRemarks = remark;
        }

        /// <summary>
        /// Leaves ParameterRemarks null, so readers of a parameter built here must allow for a
        /// missing remark.
        /// </summary>
        public CrystalReportDefinitionParameter(string code, string parameterName, string parameterValue)
        {
            Code = code;
            ParameterName = parameterName;
            ParameterValue = parameterValue;
        }

        public string Code { get; private set; }
        public string ParameterName { get; private set; }
        public string ParameterValue { get; private set; }
        public string ParameterRemarks { get; private set; }
    }
}
