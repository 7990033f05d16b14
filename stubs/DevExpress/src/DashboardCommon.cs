// Plain stand-in for DevExpress.DashboardCommon (DevExpress dashboards): a dashboard object with a
// title, SQL data sources and parameters that saves itself to, and loads itself from, its own
// plain XML (<Dashboard><Title/><DataSources/><Parameters/>...). Elements it does not model (items,
// layout) are kept as read and written back unchanged. No data is queried or drawn.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DevExpress.DataAccess.ConnectionParameters;

namespace DevExpress.DashboardCommon
{
    public class Dashboard : IDisposable
    {
        private XElement _source = new XElement("Dashboard");

        public Dashboard()
        {
            Title = new DashboardTitle();
            DataSources = new DataSourceCollection();
            Parameters = new DashboardParameterCollection();
        }

        public DashboardTitle Title { get; private set; }
        public DataSourceCollection DataSources { get; private set; }
        public DashboardParameterCollection Parameters { get; private set; }
        public bool EnableAutomaticUpdates { get; set; }

        public void SaveToXml(Stream stream)
        {
            var root = new XElement(_source);
            root.Elements().Where(e => e.Name == "Title" || e.Name == "DataSources" || e.Name == "Parameters").Remove();
            root.AddFirst(
                new XElement("Title", new XAttribute("Text", Title.Text ?? string.Empty), new XAttribute("Visible", Title.Visible)),
                new XElement("DataSources", DataSources.OfType<DashboardSqlDataSource>().Select(d => d.ToXml())),
                new XElement("Parameters", Parameters.Select(p => p.ToXml())));
            root.Save(stream);
        }

        public void LoadFromXml(Stream stream)
        {
            var root = XElement.Load(stream);
            _source = root;
            var title = root.Element("Title");
            Title.Text = title == null ? string.Empty : (string)title.Attribute("Text") ?? string.Empty;
            Title.Visible = title == null || (bool?)title.Attribute("Visible") != false;
            DataSources.Clear();
            foreach (var source in root.Elements("DataSources").Elements("SqlDataSource"))
            {
                DataSources.Add(DashboardSqlDataSource.FromXml(source));
            }
            Parameters.Clear();
            foreach (var parameter in root.Elements("Parameters").Elements("Parameter"))
            {
                Parameters.Add(DashboardParameter.FromXml(parameter));
            }
        }

        /// <summary>
        /// The body is empty in this stub, so disposing releases nothing, whereas the DevExpress
        /// Dashboard frees the resources it holds when it is disposed.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class DashboardTitle
    {
        public DashboardTitle()
        {
            Text = "Dashboard";
            Visible = true;
        }

        public string Text { get; set; }
        public bool Visible { get; set; }
    }

    public enum DataProcessingMode
    {
        Server = 0,
        Client = 1
    }

    public interface IDashboardDataSource
    {
        string Name { get; set; }
        DataProcessingMode DataProcessingMode { get; set; }
    }

    public class DataSourceCollection : Collection<IDashboardDataSource>
    {
    }

    /// <summary>
    /// This stub keeps only a name, a processing mode and connection parameters. The DevExpress
    /// class also holds the SQL queries the source runs, and these are neither stored, saved nor
    /// loaded here.
    /// </summary>
    public class DashboardSqlDataSource : IDashboardDataSource
    {
        public DashboardSqlDataSource()
        {
        }

        public DashboardSqlDataSource(string name, DataConnectionParametersBase connectionParameters)
        {
            Name = name;
            ConnectionParameters = connectionParameters;
        }

        public string Name { get; set; }
        public DataProcessingMode DataProcessingMode { get; set; }
        public DataConnectionParametersBase ConnectionParameters { get; set; }

        /// <summary>Server, database and authorization only: no user name or password is written.</summary>
        internal XElement ToXml()
        {
            var element = new XElement("SqlDataSource", new XAttribute("Name", Name ?? string.Empty), new XAttribute("DataProcessingMode", DataProcessingMode));
            var ms = ConnectionParameters as MsSqlConnectionParameters;
            if (ms != null)
            {
                element.Add(new XElement("Connection", new XAttribute("ProviderKey", "MSSqlServer"),
                    new XAttribute("Server", ms.ServerName ?? string.Empty), new XAttribute("Database", ms.DatabaseName ?? string.Empty),
                    new XAttribute("Authorization", ms.AuthorizationType)));
            }
            return element;
        }

        internal static DashboardSqlDataSource FromXml(XElement element)
        {
            DataProcessingMode mode;
            Enum.TryParse((string)element.Attribute("DataProcessingMode") ?? "Server", out mode);
            var source = new DashboardSqlDataSource { Name = (string)element.Attribute("Name"), DataProcessingMode = mode };
            var connection = element.Element("Connection");
            if (connection != null && connection.Attribute("Server") != null)
            {
                MsSqlAuthorizationType authorization;
                Enum.TryParse((string)connection.Attribute("Authorization") ?? "SqlServer", out authorization);
                source.ConnectionParameters = new MsSqlConnectionParameters((string)connection.Attribute("Server"), (string)connection.Attribute("Database"), string.Empty, string.Empty, authorization);
            }
            return source;
        }
    }

    public class DashboardParameter
    {
        public DashboardParameter()
        {
            Type = typeof(string);
            Visible = true;
        }

        public DashboardParameter(string name, Type type, object value, string description, bool visible, object lookUpSettings)
        {
            Name = name;
            Type = type ?? typeof(string);
            Value = value;
            Description = description;
            Visible = visible;
            LookUpSettings = lookUpSettings;
        }

        public string Name { get; set; }
        public Type Type { get; set; }
        public object Value { get; set; }
        public string Description { get; set; }
        public bool Visible { get; set; }
        public object LookUpSettings { get; set; }

        internal XElement ToXml()
        {
            return new XElement("Parameter", new XAttribute("Name", Name ?? string.Empty), new XAttribute("Type", Type.FullName),
                new XAttribute("Value", Convert.ToString(Value, CultureInfo.InvariantCulture) ?? string.Empty),
                new XAttribute("Description", Description ?? string.Empty), new XAttribute("Visible", Visible));
        }

        internal static DashboardParameter FromXml(XElement element)
        {
            var type = Type.GetType((string)element.Attribute("Type") ?? "System.String") ?? typeof(string);
            var text = (string)element.Attribute("Value");
            object value = text;
            try
            {
                if (text != null && type != typeof(string)) value = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
            }
            // Look-up settings are never written by ToXml, so a loaded parameter always gets null
            // here. DevExpress dashboards save a parameter's look-up list with the parameter.
            return new DashboardParameter((string)element.Attribute("Name"), type, value, (string)element.Attribute("Description"), (bool?)element.Attribute("Visible") != false, null);
        }
    }

    public class DashboardParameterCollection : Collection<DashboardParameter>
    {
    }

    /// <summary>A dashboard parameter as handed to CustomParameters; a value set here is the one used.</summary>
    public class DashboardParameterDescriptor
    {
        public DashboardParameterDescriptor(string name, Type type, object value)
        {
            Name = name;
            Type = type;
            Value = value;
        }

        public string Name { get; private set; }
        public Type Type { get; private set; }
        public object Value { get; set; }
    }

    public class CustomParametersEventArgs : EventArgs
    {
        public CustomParametersEventArgs(IList<DashboardParameterDescriptor> parameters)
        {
            Parameters = parameters;
        }

        public IList<DashboardParameterDescriptor> Parameters { get; private set; }
    }

    public delegate void CustomParametersEventHandler(object sender, CustomParametersEventArgs e);

    public class DashboardConfigureDataConnectionEventArgs : EventArgs
    {
        public DashboardConfigureDataConnectionEventArgs(string dataSourceName, DataConnectionParametersBase connectionParameters)
        {
            DataSourceName = dataSourceName;
            ConnectionParameters = connectionParameters;
        }

        public string DataSourceName { get; private set; }
        public DataConnectionParametersBase ConnectionParameters { get; set; }
    }

    public delegate void DashboardConfigureDataConnectionEventHandler(object sender, DashboardConfigureDataConnectionEventArgs e);

    public class ValidateDashboardCustomSqlQueryEventArgs : EventArgs
    {
        public ValidateDashboardCustomSqlQueryEventArgs(string dataSourceName, string sql)
        {
            DataSourceName = dataSourceName;
            Sql = sql;
        }

        public string DataSourceName { get; private set; }
        public string Sql { get; private set; }
        public bool Valid { get; set; }
    }

    public delegate void ValidateDashboardCustomSqlQueryEventHandler(object sender, ValidateDashboardCustomSqlQueryEventArgs e);

    public class DashboardConnectionErrorEventArgs : EventArgs
    {
        public DashboardConnectionErrorEventArgs(string dataSourceName, Exception exception)
        {
            DataSourceName = dataSourceName;
            Exception = exception;
        }

        public string DataSourceName { get; private set; }
        public Exception Exception { get; private set; }

        public override string ToString()
        {
            return DataSourceName + ": " + (Exception == null ? string.Empty : Exception.Message);
        }
    }

    public delegate void DashboardConnectionErrorEventHandler(object sender, DashboardConnectionErrorEventArgs e);

    /// <summary>The values selected in a master filter: one row of values per selected element.</summary>
    public class DashboardDataSet
    {
        private readonly List<object[]> _rows;

        public DashboardDataSet(IEnumerable<object[]> rows)
        {
            _rows = rows.ToList();
        }

        public int RowCount
        {
            get { return _rows.Count; }
        }

        public object[] this[int index]
        {
            get { return _rows[index]; }
        }
    }

    public class MasterFilterSetEventArgs : EventArgs
    {
        public MasterFilterSetEventArgs(string dashboardItemName, DashboardDataSet selectedValues)
        {
            DashboardItemName = dashboardItemName;
            SelectedValues = selectedValues;
        }

        public string DashboardItemName { get; private set; }
        public DashboardDataSet SelectedValues { get; private set; }
    }

    public delegate void MasterFilterSetEventHandler(object sender, MasterFilterSetEventArgs e);

    public class MasterFilterClearedEventArgs : EventArgs
    {
        public MasterFilterClearedEventArgs(string dashboardItemName)
        {
            DashboardItemName = dashboardItemName;
        }

        public string DashboardItemName { get; private set; }
    }

    public delegate void MasterFilterClearedEventHandler(object sender, MasterFilterClearedEventArgs e);
}
