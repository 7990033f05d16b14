// Stand-in for the ERP client's DI API: report layouts, kept as rows of client table RDOC (code,
// name, type, author, the layout XML) and default layouts in RDFL, in the stand-in's SQLite database.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;

namespace SAPbobsCOM
{
    public enum ReportLayoutsServiceDataInterfaces
    {
        rlsdiReportLayout = 0,
        rlsdiReportLayoutParams = 1,
        rlsdiReportParams = 2,
        rlsdiDefaultReportParams = 3,
    }

    public class ReportLayoutParams
    {
        public string LayoutCode { get; set; }
    }

    public class ReportParams
    {
        public string CardCode { get; set; }
        public string LayoutCode { get; set; }
        public string ReportCode { get; set; }
        public int UserID { get; set; }
    }

    public class DefaultReportParams
    {
        public string CardCode { get; set; }
        public string ReportCode { get; set; }
        public string LayoutCode { get; set; }
        public int UserID { get; set; }
    }

    public class ReportLayoutItem
    {
        public string Name { get; set; }
        public string String { get; set; }
    }

    public class ReportLayoutItems : List<ReportLayoutItem>
    {
        public ReportLayoutItem Item(object index)
        {
            return this[Convert.ToInt32(index, CultureInfo.InvariantCulture)];
        }
    }

    public class ReportLayout
    {
        public ReportLayout()
        {
            ReportLayoutItems = new ReportLayoutItems();
        }

        public string LayoutCode { get; set; }
        public string Name { get; set; }
        public string TypeCode { get; set; }
        public string Author { get; set; }
        public ReportLayoutItems ReportLayoutItems { get; private set; }

        public string ToXMLString()
        {
            var items = new XElement("ReportLayoutItems");
            foreach (var item in ReportLayoutItems)
            {
                items.Add(new XElement("ReportLayoutItem", new XElement("Name", item.Name), new XElement("String", item.String)));
            }
            return new XElement("ReportLayout", new XElement("LayoutCode", LayoutCode), new XElement("Name", Name), new XElement("TypeCode", TypeCode),
                new XElement("Author", Author), items).ToString();
        }

        public void ToXMLFile(string fileName)
        {
            System.IO.File.WriteAllText(fileName, ToXMLString());
        }

        internal static ReportLayout FromXml(string xml)
        {
            var root = XElement.Parse(xml);
            var layout = new ReportLayout
            {
                LayoutCode = (string)root.Element("LayoutCode") ?? string.Empty,
                Name = (string)root.Element("Name") ?? string.Empty,
                TypeCode = (string)root.Element("TypeCode") ?? string.Empty,
                Author = (string)root.Element("Author") ?? string.Empty,
            };
            var items = root.Element("ReportLayoutItems");
            if (items != null)
            {
                foreach (var item in items.Elements("ReportLayoutItem"))
                {
                    layout.ReportLayoutItems.Add(new ReportLayoutItem { Name = (string)item.Element("Name"), String = (string)item.Element("String") });
                }
            }
            return layout;
        }
    }

    public class ReportLayoutsService
    {
        public object GetDataInterface(ReportLayoutsServiceDataInterfaces type)
        {
            switch (type)
            {
                case ReportLayoutsServiceDataInterfaces.rlsdiReportLayoutParams: return new ReportLayoutParams();
                case ReportLayoutsServiceDataInterfaces.rlsdiReportParams: return new ReportParams();
                case ReportLayoutsServiceDataInterfaces.rlsdiDefaultReportParams: return new DefaultReportParams();
                default: return new ReportLayout();
            }
        }

        public object GetDataInterfaceFromXMLString(string xml)
        {
            // Every XML string is parsed as a ReportLayout in this stub, whatever its root
            // element; the DI API returns the data interface that the XML describes.
            return ReportLayout.FromXml(xml);
        }

        public object GetDataInterfaceFromXMLFile(string fileName)
        {
            return ReportLayout.FromXml(System.IO.File.ReadAllText(fileName));
        }

        public ReportLayout GetReportLayout(ReportLayoutParams parameters)
        {
            var r = StandInDatabase.Query("SELECT DocCode, Layout FROM RDOC WHERE DocCode = @c", Meta.P("@c", parameters.LayoutCode));
            if (r.Rows.Count == 0 || r.Rows[0][1] is DBNull)
            {
                throw new System.Runtime.InteropServices.COMException("No matching records found (ODBC -2028)");
            }
            var layout = ReportLayout.FromXml(Convert.ToString(r.Rows[0][1], CultureInfo.InvariantCulture));
            layout.LayoutCode = parameters.LayoutCode;
            return layout;
        }

        public ReportLayoutParams AddReportLayout(ReportLayout layout)
        {
            var next = StandInDatabase.Query("SELECT COUNT(*) + 1 FROM RDOC WHERE DocCode LIKE @p", Meta.P("@p", layout.TypeCode + "%"));
            var code = (layout.TypeCode ?? "RDOC") + Convert.ToInt32(next.Rows[0][0], CultureInfo.InvariantCulture).ToString("000", CultureInfo.InvariantCulture);
            layout.LayoutCode = code;
            StandInDatabase.Query("INSERT INTO RDOC (DocCode, DocName, TypeCode, Author, Layout) VALUES (@c, @n, @t, @a, @l)",
                Meta.P("@c", code, "@n", layout.Name, "@t", layout.TypeCode, "@a", layout.Author, "@l", layout.ToXMLString()));
            return new ReportLayoutParams { LayoutCode = code };
        }

        public void DeleteReportLayout(ReportLayoutParams parameters)
        {
            StandInDatabase.Query("DELETE FROM RDOC WHERE DocCode = @c", Meta.P("@c", parameters.LayoutCode));
        }

        public ReportLayout GetDefaultReportLayout(ReportParams parameters)
        {
            var r = StandInDatabase.Query("SELECT LayoutCode FROM RDFL WHERE ReportCode = @r AND (CardCode = @c OR CardCode = '') AND (UserId = @u OR UserId = 0) ORDER BY CardCode DESC, UserId DESC",
                Meta.P("@r", parameters.ReportCode, "@c", parameters.CardCode ?? string.Empty, "@u", parameters.UserID));
            if (r.Rows.Count == 0)
            {
                throw new System.Runtime.InteropServices.COMException("No matching records found (ODBC -2028)");
            }
            return GetReportLayout(new ReportLayoutParams { LayoutCode = Convert.ToString(r.Rows[0][0], CultureInfo.InvariantCulture) });
        }

        public void SetDefaultReport(DefaultReportParams parameters)
        {
            StandInDatabase.Query("DELETE FROM RDFL WHERE ReportCode = @r AND CardCode = @c AND UserId = @u",
                Meta.P("@r", parameters.ReportCode, "@c", parameters.CardCode ?? string.Empty, "@u", parameters.UserID));
            StandInDatabase.Query("INSERT INTO RDFL (ReportCode, CardCode, UserId, LayoutCode) VALUES (@r, @c, @u, @l)",
                Meta.P("@r", parameters.ReportCode, "@c", parameters.CardCode ?? string.Empty, "@u", parameters.UserID, "@l", parameters.LayoutCode));
        }
    }
}
