// Plain stand-in for CrystalDecisions.CrystalReports.Engine (Crystal Reports runtime): a report
// document that loads, keeps parameters and logon information as real state, and "renders" by
// writing a small file that names the report, the format and the parameter values. It reads no
// real .rpt layout: a report file written as stand-in XML,
//   <Report Title="..."><Parameter Name="DocKey@" Type="NumberParameter" ReportName="" />
//   <Table Name="OINV" /><Subreport Name="Lines" /></Report>,
// declares its parameters, tables and subreports; any other existing file loads as a report
// with none of them. A missing file fails to load as with the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class CrystalReportsException : Exception
    {
        public CrystalReportsException(string message) : base(message)
        {
        }
    }

    public class LoadSaveReportException : CrystalReportsException
    {
        public LoadSaveReportException(string message) : base(message)
        {
        }
    }

    public class ParameterFieldCurrentValueException : CrystalReportsException
    {
        public ParameterFieldCurrentValueException(string message) : base(message)
        {
        }
    }

    public class ReportDocument : IDisposable
    {
        /// <summary>What each print sent to a printer: the report text, then the printer and the copies.</summary>
        public static readonly List<string> Printed = new List<string>();

        private readonly List<ParameterField> _parameters = new List<ParameterField>();
        private readonly List<Table> _tables = new List<Table>();
        private readonly List<ReportDocument> _subreports = new List<ReportDocument>();
        private ReportDocument _owner;

        public ReportDocument()
        {
            Database = new Database(_tables);
            Subreports = new Subreports(_subreports);
            ParameterFields = new ParameterFields(_parameters);
            DataDefinition = new DataDefinition(this);
        }

        public string FileName { get; private set; }
        public string Name { get; private set; }
        public bool IsLoaded { get; private set; }
        public Database Database { get; private set; }
        public Subreports Subreports { get; private set; }
        public DataDefinition DataDefinition { get; private set; }

        /// <summary>Every parameter of the report and of its subreports (ReportName tells which).</summary>
        public ParameterFields ParameterFields { get; private set; }

        public void Load(string filename)
        {
            if (string.IsNullOrEmpty(filename) || !File.Exists(filename))
            {
                throw new LoadSaveReportException("Load report failed. The system cannot find the file specified: " + filename);
            }
            Close();
            FileName = filename;
            Name = Path.GetFileNameWithoutExtension(filename);
            var text = File.ReadAllText(filename).TrimStart('\uFEFF', ' ', '\t', '\r', '\n');
            if (text.StartsWith("<"))
            {
                try
                {
                    ReadDefinition(XElement.Parse(text));
                }
                catch (System.Xml.XmlException ex)
                {
                    throw new LoadSaveReportException("Load report failed. Invalid report file: " + ex.Message);
                }
            }
            IsLoaded = true;
        }

        private void ReadDefinition(XElement root)
        {
            Name = (string)root.Attribute("Title") ?? Name;
            foreach (var p in root.Elements("Parameter"))
            {
                ParameterValueKind kind;
                if (!Enum.TryParse((string)p.Attribute("Type") ?? "StringParameter", out kind)) kind = ParameterValueKind.StringParameter;
                _parameters.Add(new ParameterField { Name = (string)p.Attribute("Name"), ParameterValueType = kind, ReportName = (string)p.Attribute("ReportName") ?? string.Empty });
            }
            foreach (var t in root.Elements("Table"))
            {
                _tables.Add(new Table((string)t.Attribute("Name")));
            }
            foreach (var s in root.Elements("Subreport"))
            {
                var name = (string)s.Attribute("Name");
                var sub = new ReportDocument { Name = name, FileName = FileName, IsLoaded = true, _owner = this };
                foreach (var t in s.Elements("Table")) sub._tables.Add(new Table((string)t.Attribute("Name")));
                _subreports.Add(sub);
            }
        }

        public void SetParameterValue(string name, object value)
        {
            SetParameterValue(name, value, _owner == null ? string.Empty : Name);
        }

        public void SetParameterValue(string name, object value, string subreport)
        {
            if (_owner != null)
            {
                _owner.SetParameterValue(name, value, Name);
                return;
            }
            CheckLoaded();
            var field = ParameterFields[name, subreport];
            field.CurrentValues.Clear();
            var many = value as IEnumerable;
            if (many != null && !(value is string))
            {
                foreach (var v in many) field.CurrentValues.Add(v as ParameterValue ?? new ParameterDiscreteValue { Value = v });
            }
            else
            {
                field.CurrentValues.Add(value as ParameterValue ?? new ParameterDiscreteValue { Value = value });
            }
        }

        /// <summary>Sets the logon of every table of the report and its subreports.</summary>
        public void SetDatabaseLogon(string user, string password, string server, string database)
        {
            CheckLoaded();
            foreach (var table in _tables.Concat(_subreports.SelectMany(s => s._tables)))
            {
                var info = new TableLogOnInfo { TableName = table.Name };
                info.ConnectionInfo = new ConnectionInfo { UserID = user, Password = password, ServerName = server, DatabaseName = database };
                table.ApplyLogOnInfo(info);
            }
        }

        public void SetDatabaseLogon(string user, string password)
        {
            SetDatabaseLogon(user, password, null, null);
        }

        /// <summary>
        /// Refresh only checks that a report is loaded in this stub; the real engine refreshes the
        /// report's data from its data source.
        /// </summary>
        public void Refresh()
        {
            CheckLoaded();
        }

        /// <summary>
        /// VerifyDatabase here only checks that a report is loaded; the real engine checks the
        /// report's tables and fields against the current database.
        /// </summary>
        public void VerifyDatabase()
        {
            CheckLoaded();
        }

        /// <summary>
        /// For every format except PortableDocFormat this stub writes plain UTF-8 text listing the
        /// report, format and parameters, whereas the real engine writes a file in the requested
        /// format, such as a Word or Excel document.
        /// </summary>
        public void ExportToDisk(ExportFormatType formatType, string fileName)
        {
            var content = Render(formatType);
            File.WriteAllBytes(fileName, content);
        }

        public Stream ExportToStream(ExportFormatType formatType)
        {
            return new MemoryStream(Render(formatType));
        }

        /// <summary>No printer is driven: the stand-in renders the report, records it in Printed and writes
        /// one line naming the report, printer and copies to standard output.</summary>
        public void PrintToPrinter(PrinterSettings printerSettings, PageSettings pageSettings, bool reformatReport)
        {
            // pageSettings and reformatReport are ignored in this stub; the real engine uses them
            // for the page layout and for reformatting the report to the printer.
            Printed.Add(Encoding.UTF8.GetString(Render(ExportFormatType.Text)) + "Printer: " + printerSettings.PrinterName + ", copies: " + printerSettings.Copies);
            Console.WriteLine("Crystal stand-in: printed report '{0}' on printer '{1}', {2} copies", Name, printerSettings.PrinterName, printerSettings.Copies);
        }

        /// <summary>
        /// collated, startPageN and endPageN are ignored in this stub, which records the whole
        /// report once with the copy count; the real engine prints the given page range to the
        /// default printer, collated as asked.
        /// </summary>
        public void PrintToPrinter(int nCopies, bool collated, int startPageN, int endPageN)
        {
            Printed.Add(Encoding.UTF8.GetString(Render(ExportFormatType.Text)) + "Printer: (default), copies: " + nCopies);
            Console.WriteLine("Crystal stand-in: printed report '{0}' on the default printer, {1} copies", Name, nCopies);
        }

        public void Close()
        {
            IsLoaded = false;
            _parameters.Clear();
            _tables.Clear();
            _subreports.Clear();
        }

        public void Dispose()
        {
            Close();
        }

        private void CheckLoaded()
        {
            if (!IsLoaded) throw new LoadSaveReportException("Invalid report file path / the report has not been loaded.");
        }

        /// <summary>The report text: its name, the format and every parameter with its values.
        /// A parameter without a value fails as with the real engine.</summary>
        private byte[] Render(ExportFormatType formatType)
        {
            CheckLoaded();
            var missing = _parameters.FirstOrDefault(p => !p.HasCurrentValue);
            if (missing != null)
            {
                throw new ParameterFieldCurrentValueException("Missing parameter values: " + missing.Name);
            }
            var lines = new List<string> { "Report: " + Name, "Format: " + formatType };
            lines.AddRange(_parameters.Select(p => (p.ReportName == string.Empty ? string.Empty : p.ReportName + ".") + p.Name + " = " + string.Join(", ", p.CurrentValues.Select(v => v.Description))));
            return formatType == ExportFormatType.PortableDocFormat ? MinimalPdf(lines) : Encoding.UTF8.GetBytes(string.Join(Environment.NewLine, lines) + Environment.NewLine);
        }

        /// <summary>A one-page PDF that shows the given lines.</summary>
        private static byte[] MinimalPdf(IEnumerable<string> lines)
        {
            var text = new StringBuilder("BT /F1 11 Tf 50 800 Td 14 TL");
            foreach (var line in lines)
            {
                var safe = new string(line.Select(c => c < 32 || c > 126 ? '?' : c).ToArray());
                text.Append(" (").Append(safe.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") '");
            }
            text.Append(" ET");
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                "<< /Length " + text.Length + " >>\nstream\n" + text + "\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            var xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (var offset in offsets) pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }
    }

    public class Database
    {
        internal Database(List<Table> tables)
        {
            Tables = new Tables(tables);
        }

        public Tables Tables { get; private set; }
    }

    public class Tables : IEnumerable<Table>
    {
        private readonly List<Table> _tables;

        internal Tables(List<Table> tables)
        {
            _tables = tables;
        }

        public int Count
        {
            get { return _tables.Count; }
        }

        public Table this[int index]
        {
            get { return _tables[index]; }
        }

        public IEnumerator<Table> GetEnumerator()
        {
            return _tables.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Table
    {
        internal Table(string name)
        {
            Name = name;
            Location = name;
            LogOnInfo = new TableLogOnInfo { TableName = name };
        }

        public string Name { get; private set; }
        public string Location { get; set; }
        public TableLogOnInfo LogOnInfo { get; private set; }

        public void ApplyLogOnInfo(TableLogOnInfo logOnInfo)
        {
            LogOnInfo = logOnInfo;
        }
    }

    public class Subreports : IEnumerable<ReportDocument>
    {
        private readonly List<ReportDocument> _reports;

        internal Subreports(List<ReportDocument> reports)
        {
            _reports = reports;
        }

        public int Count
        {
            get { return _reports.Count; }
        }

        public ReportDocument this[int index]
        {
            get { return _reports[index]; }
        }

        public ReportDocument this[string name]
        {
            get { return _reports.First(r => string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }

        public IEnumerator<ReportDocument> GetEnumerator()
        {
            return _reports.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class DataDefinition
    {
        private readonly ReportDocument _report;

        internal DataDefinition(ReportDocument report)
        {
            _report = report;
        }

        /// <summary>The parameter definitions of the main report (subreport parameters excluded).</summary>
        public ParameterFieldDefinitions ParameterFields
        {
            get { return new ParameterFieldDefinitions(_report.ParameterFields.Where(p => p.ReportName == string.Empty).Select(p => new ParameterFieldDefinition(p)).ToList()); }
        }
    }

    public class ParameterFieldDefinitions : IEnumerable<ParameterFieldDefinition>
    {
        private readonly List<ParameterFieldDefinition> _definitions;

        internal ParameterFieldDefinitions(List<ParameterFieldDefinition> definitions)
        {
            _definitions = definitions;
        }

        public int Count
        {
            get { return _definitions.Count; }
        }

        public ParameterFieldDefinition this[int index]
        {
            get { return _definitions[index]; }
        }

        public ParameterFieldDefinition this[string name]
        {
            get { return _definitions.First(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }

        public IEnumerator<ParameterFieldDefinition> GetEnumerator()
        {
            return _definitions.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ParameterFieldDefinition
    {
        private readonly ParameterField _field;

        internal ParameterFieldDefinition(ParameterField field)
        {
            _field = field;
        }

        public string Name
        {
            get { return _field.Name; }
        }

        public string ParameterFieldName
        {
            get { return _field.Name; }
        }

        public ParameterValueKind ParameterValueKind
        {
            get { return _field.ParameterValueType; }
        }

        public ParameterValues CurrentValues
        {
            get { return _field.CurrentValues; }
        }

        public void ApplyCurrentValues(ParameterValues values)
        {
            _field.CurrentValues = values ?? new ParameterValues();
        }
    }
}
