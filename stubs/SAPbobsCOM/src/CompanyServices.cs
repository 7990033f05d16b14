// Stand-in for the ERP client's DI API: the business services of the company service that the
// add-on uses besides report layouts: activities (rows of OCLG), document series (NNM1) and form
// column preferences (CPRF), all in the stand-in's SQLite company database.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace SAPbobsCOM
{
    /// <summary>
    /// Emulates three company services on the SQLite database. ActivitiesService wraps an OCLG
    /// business object and turns a nonzero Add, Update or Remove result into a COMException
    /// carrying the last recorded error message. SeriesService reads numbering series from NNM1 by
    /// object code. FormPreferencesService reads a user's column preferences from CPRF and replaces
    /// them, with an XML round trip through ColumnsPreferences.
    /// </summary>
    public enum ActivitiesServiceDataInterfaces
    {
        asActivity = 0,
        asdiActivityParams = 1,
        asActivitiesParams = 2,
    }

    public enum SeriesServiceDataInterfaces
    {
        ssdiDocumentTypeParams = 0,
    }

    public enum FormPreferencesServiceDataInterfaces
    {
        fpsColumnsPreferencesParams = 0,
    }

    /// <summary>An activity: a row of OCLG (the same table as the Contacts object).</summary>
    public partial class IActivity : StandInBusinessObject
    {
        internal IActivity() : base(BoObjectTypes.oContacts, "OCLG", true, "ClgCode")
        {
        }

        /// <summary>A service data object's user fields are the fields themselves.</summary>
        public new Fields UserFields
        {
            get { return base.UserFields.Fields; }
        }
    }

    public class Activity : IActivity
    {
    }

    public class ActivityParams
    {
        public int ActivityCode { get; set; }
    }

    public class ActivitiesService
    {
        public object GetDataInterface(ActivitiesServiceDataInterfaces type)
        {
            return type == ActivitiesServiceDataInterfaces.asActivity ? (object)new Activity() : new ActivityParams();
        }

        private static void Check(int result)
        {
            if (result != 0) throw new System.Runtime.InteropServices.COMException(StandInState.LastErrorMessage);
        }

        public ActivityParams AddActivity(Activity activity)
        {
            Check(activity.Add());
            return new ActivityParams { ActivityCode = activity.I("ClgCode") };
        }

        public Activity GetActivity(ActivityParams parameters)
        {
            var activity = new Activity();
            if (!activity.GetByKey(parameters.ActivityCode))
            {
                throw new System.Runtime.InteropServices.COMException(StandInState.LastErrorMessage);
            }
            return activity;
        }

        public void UpdateActivity(Activity activity)
        {
            Check(activity.Update());
        }

        public void DeleteActivity(ActivityParams parameters)
        {
            Check(GetActivity(parameters).Remove());
        }
    }

    public class DocumentTypeParams
    {
        public string Document { get; set; }
        public string DocumentSubType { get; set; }
    }

    public class ISeries
    {
        public int Series { get; set; }
        public string Name { get; set; }
        public string Prefix { get; set; }
        public string Document { get; set; }
    }

    public class Series : ISeries
    {
    }

    public class ISeriesCollection : IEnumerable
    {
        internal readonly List<Series> Items = new List<Series>();

        public int Count
        {
            get { return Items.Count; }
        }

        public Series Item(object index)
        {
            return Items[Convert.ToInt32(index, CultureInfo.InvariantCulture)];
        }

        public IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }
    }

    public class SeriesCollection : ISeriesCollection
    {
    }

    /// <summary>Numbering series of a document type: rows of NNM1 (ObjectCode, Series, SeriesName, BeginStr).</summary>
    public class SeriesService
    {
        public object GetDataInterface(SeriesServiceDataInterfaces type)
        {
            return new DocumentTypeParams();
        }

        public SeriesCollection GetDocumentSeries(DocumentTypeParams parameters)
        {
            var result = new SeriesCollection();
            // DocumentSubType is ignored here, so every series of the object code comes back,
            // unlike the DI API, which also narrows the series by sub-type.
            var rows = StandInDatabase.Query("SELECT Series, SeriesName, BeginStr FROM NNM1 WHERE ObjectCode = @o ORDER BY Series", Meta.P("@o", parameters.Document));
            foreach (var row in rows.Rows)
            {
                result.Items.Add(new Series
                {
                    Series = row[0] is DBNull ? 0 : Convert.ToInt32(row[0], CultureInfo.InvariantCulture),
                    Name = Convert.ToString(row[1], CultureInfo.InvariantCulture),
                    Prefix = Convert.ToString(row[2], CultureInfo.InvariantCulture),
                    Document = parameters.Document,
                });
            }
            return result;
        }
    }

    public class ColumnsPreferencesParams
    {
        public string FormID { get; set; }
        public int User { get; set; }
    }

    public class ColumnPreference
    {
        public string FormID { get; set; }
        public int User { get; set; }
        public string ItemNumber { get; set; }
        public string Column { get; set; }
        public BoYesNoEnum VisibleInForm { get; set; }
        public BoYesNoEnum EditableInForm { get; set; }
        public int Width { get; set; }
    }

    public class ColumnsPreferences : IEnumerable
    {
        internal readonly List<ColumnPreference> Items = new List<ColumnPreference>();

        public int Count
        {
            get { return Items.Count; }
        }

        public ColumnPreference Item(object index)
        {
            return Items[Convert.ToInt32(index, CultureInfo.InvariantCulture)];
        }

        public IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        public string ToXMLString()
        {
            return new XElement("ColumnsPreferences", Items.Select(i => new XElement("ColumnPreference",
                new XElement("FormID", i.FormID), new XElement("User", i.User), new XElement("ItemNumber", i.ItemNumber), new XElement("Column", i.Column),
                new XElement("VisibleInForm", i.VisibleInForm == BoYesNoEnum.tYES ? "Y" : "N"), new XElement("EditableInForm", i.EditableInForm == BoYesNoEnum.tYES ? "Y" : "N"),
                new XElement("Width", i.Width)))).ToString();
        }

        public void ToXMLFile(string fileName)
        {
            System.IO.File.WriteAllText(fileName, ToXMLString());
        }

        internal static ColumnsPreferences FromXml(string xml)
        {
            var result = new ColumnsPreferences();
            foreach (var e in XElement.Parse(xml).Elements("ColumnPreference"))
            {
                result.Items.Add(new ColumnPreference
                {
                    FormID = (string)e.Element("FormID"),
                    User = (int?)e.Element("User") ?? 0,
                    ItemNumber = (string)e.Element("ItemNumber"),
                    Column = (string)e.Element("Column"),
                    VisibleInForm = (string)e.Element("VisibleInForm") == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO,
                    EditableInForm = (string)e.Element("EditableInForm") == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO,
                    Width = (int?)e.Element("Width") ?? 0,
                });
            }
            return result;
        }
    }

    /// <summary>Column preferences of a form per user: rows of CPRF (FormID, UserSign, ItemID, ColID, VisInForm, EditInForm, Width).</summary>
    public class FormPreferencesService
    {
        public object GetDataInterface(FormPreferencesServiceDataInterfaces type)
        {
            return new ColumnsPreferencesParams();
        }

        public object GetDataInterfaceFromXMLFile(string fileName)
        {
            return ColumnsPreferences.FromXml(System.IO.File.ReadAllText(fileName));
        }

        public ColumnsPreferences GetColumnsPreferences(ColumnsPreferencesParams parameters)
        {
            var result = new ColumnsPreferences();
            var rows = StandInDatabase.Query("SELECT ItemID, ColID, VisInForm, EditInForm, Width FROM CPRF WHERE FormID = @f AND UserSign = @u",
                Meta.P("@f", parameters.FormID, "@u", parameters.User));
            foreach (var row in rows.Rows)
            {
                result.Items.Add(new ColumnPreference
                {
                    FormID = parameters.FormID,
                    User = parameters.User,
                    ItemNumber = Convert.ToString(row[0], CultureInfo.InvariantCulture),
                    Column = Convert.ToString(row[1], CultureInfo.InvariantCulture),
                    VisibleInForm = Convert.ToString(row[2], CultureInfo.InvariantCulture) == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO,
                    EditableInForm = Convert.ToString(row[3], CultureInfo.InvariantCulture) == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO,
                    Width = row[4] is DBNull ? 0 : Convert.ToInt32(row[4], CultureInfo.InvariantCulture),
                });
            }
            return result;
        }

        public void UpdateColumnsPreferences(ColumnsPreferencesParams parameters, ColumnsPreferences preferences)
        {
            StandInDatabase.Query("DELETE FROM CPRF WHERE FormID = @f AND UserSign = @u", Meta.P("@f", parameters.FormID, "@u", parameters.User));
            foreach (var p in preferences.Items)
            {
                StandInDatabase.Query("INSERT INTO CPRF (FormID, UserSign, ItemID, ColID, VisInForm, EditInForm, Width) VALUES (@f, @u, @i, @c, @v, @e, @w)",
                    Meta.P("@f", parameters.FormID, "@u", parameters.User, "@i", p.ItemNumber, "@c", p.Column,
                        "@v", p.VisibleInForm == BoYesNoEnum.tYES ? "Y" : "N", "@e", p.EditableInForm == BoYesNoEnum.tYES ? "Y" : "N", "@w", p.Width));
            }
        }
    }
}
