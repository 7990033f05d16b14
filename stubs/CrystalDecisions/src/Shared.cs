// Plain stand-in for CrystalDecisions.Shared (Crystal Reports runtime): export formats, parameter
// fields and their values, database logon information. Parameters are kept as real state.
using System;
using System.Collections;
using System.Collections.Generic;

namespace CrystalDecisions.Shared
{
    public enum ExportFormatType
    {
        NoFormat = 0,
        CrystalReport = 1,
        RichText = 2,
        WordForWindows = 3,
        Excel = 4,
        PortableDocFormat = 5,
        HTML32 = 6,
        HTML40 = 7,
        ExcelRecord = 8,
        Text = 9,
        CharacterSeparatedValues = 10,
        TabSeperatedText = 11,
        EditableRTF = 12,
        Xml = 13
    }

    public enum ParameterValueKind
    {
        NumberParameter = 0,
        CurrencyParameter = 1,
        BooleanParameter = 2,
        DateParameter = 3,
        StringParameter = 4,
        DateTimeParameter = 5,
        TimeParameter = 6
    }

    public abstract class ParameterValue
    {
        public abstract string Description { get; }
    }

    public class ParameterDiscreteValue : ParameterValue
    {
        public object Value { get; set; }

        /// <summary>
        /// Description here is read-only and is the Value converted to text, so a null Value gives
        /// an empty string. In Crystal Reports, ParameterValue.Description is a separate text that
        /// can be set on its own, apart from the value.
        /// </summary>
        public override string Description
        {
            get { return Convert.ToString(Value); }
        }
    }

    public class ParameterValues : List<ParameterValue>
    {
        public void AddValue(object value)
        {
            Add(new ParameterDiscreteValue { Value = value });
        }
    }

    public class ParameterField
    {
        public ParameterField()
        {
            CurrentValues = new ParameterValues();
            ReportName = string.Empty;
        }

        public string Name { get; set; }
        public ParameterValueKind ParameterValueType { get; set; }

        /// <summary>Empty for a parameter of the main report, else the name of its subreport.</summary>
        public string ReportName { get; set; }

        public ParameterValues CurrentValues { get; set; }

        public bool HasCurrentValue
        {
            get { return CurrentValues.Count > 0; }
        }
    }

    public class ParameterFields : IEnumerable<ParameterField>
    {
        private readonly List<ParameterField> _fields;

        public ParameterFields(List<ParameterField> fields)
        {
            _fields = fields;
        }

        public int Count
        {
            get { return _fields.Count; }
        }

        public ParameterField this[int index]
        {
            get { return _fields[index]; }
        }

        public ParameterField this[string name]
        {
            get { return this[name, string.Empty]; }
        }

        public ParameterField this[string name, string reportName]
        {
            get
            {
                var field = _fields.Find(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase)
                                              && string.Equals(f.ReportName, reportName ?? string.Empty, StringComparison.OrdinalIgnoreCase));
                if (field == null) throw new ArgumentException("Invalid field name: " + name);
                return field;
            }
        }

        public IEnumerator<ParameterField> GetEnumerator()
        {
            return _fields.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ConnectionInfo
    {
        public string ServerName { get; set; }
        public string DatabaseName { get; set; }
        public string UserID { get; set; }
        public string Password { get; set; }
        public bool IntegratedSecurity { get; set; }
    }

    public class TableLogOnInfo
    {
        public TableLogOnInfo()
        {
            ConnectionInfo = new ConnectionInfo();
        }

        public string TableName { get; set; }
        public ConnectionInfo ConnectionInfo { get; set; }
    }
}
