/*
 * Collects form items, data sources and data tables, then applies them to an existing form as one
 * XML batch. The Add methods only append to the instance lists, and Apply reads all of them at
 * once. Apply builds an XML fragment for each kind of entry and puts each fragment into its
 * placeholder in a fixed template. It sends the result through Connection.SboApplication and
 * throws if the batch result reports any error. Apply never clears the lists, so calling it again
 * resends every entry added so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace SBO.UI.FormItems.Xml
{
    public class XmlGuiGenerator
    {

        // Fields

        private readonly List<XmlItem> _items;
        /// <summary>
        /// Unique ids of folder items and their group partners, kept without duplicates by AddItem
        /// and written out as a single group action.
        /// </summary>
        private readonly List<string> _groupItems;
        private readonly List<XmlUserDatasource> _xmlUserDatasouce;
        private readonly List<XmlDBDataSource> _xmlDbDatasouce;
        private readonly List<XmlDataTable> _xmlDataTables;

        // Constructors

        public XmlGuiGenerator()
        {
            _items = new List<XmlItem>();
            _groupItems = new List<string>();
            _xmlUserDatasouce = new List<XmlUserDatasource>();
            _xmlDbDatasouce = new List<XmlDBDataSource>();
            _xmlDataTables = new List<XmlDataTable>();
        }

        // Methods

        public void Apply(string formUid)
        {
            // The form action is "update", so formUid must name a form that already exists; each
            // $NAME$ placeholder marks where Apply inserts a fragment.
            var xml = @"<?xml version=""1.0"" encoding=""utf-16""?><Application>  <forms>    <action type=""update"">      <form uid=""" + formUid + @""">           <datasources>               <dbdatasources><action type=""add"">                   $DBDATASOURCES$               </action></dbdatasources>               <userdatasources><action type=""add"">               $USERDATASOURCES$               </action></userdatasources>               <DataTables><action type=""add"">               $DATATABLES$               </action></DataTables>           </datasources>           <items><action type=""add"">               $ITEMS$           </action></items>           $GROUPS$      </form>    </action>  </forms></Application>";

            StringBuilder userDatasource = new StringBuilder();
            foreach (var ud in _xmlUserDatasouce)
            {
                // The type is cast to int, so the XML carries the enum's numeric value rather than
                // its name.
                userDatasource.AppendFormat("<datasource uid=\"{0}\" type=\"{1}\" size=\"{2}\"/>", ud.Uid, (int)ud.Type, ud.Length);
            }

            StringBuilder dbdatasource = new StringBuilder();
            foreach (var xmlDbDatasouce in _xmlDbDatasouce)
            {
                dbdatasource.AppendFormat("<datasource tablename=\"{0}\"/>", xmlDbDatasouce.TableName);
            }

            StringBuilder datatables = new StringBuilder();
            foreach (var xmlDataTable in _xmlDataTables)
            {
                datatables.AppendFormat("<DataTable Uid=\"{0}\">", xmlDataTable.UniqueId);

                datatables.AppendFormat("<Columns>");
                foreach (var xmlDataTableColumn in xmlDataTable.Columns.GetColumns())
                {
                    // MaxLength takes the column Size, and Type is written as the numeric value of
                    // the column type.
                    datatables.AppendFormat(@"<Column Uid=""{0}"" MaxLength=""{1}"" Type=""{2}"" />",
                        xmlDataTableColumn.Uid, xmlDataTableColumn.Size, Convert.ToInt32(xmlDataTableColumn.Type));
                }
                datatables.AppendFormat("</Columns>");

                datatables.AppendFormat("</DataTable>");
            }


            StringBuilder items = new StringBuilder();
            foreach (var xmlItem in _items)
            {
                items.Append(xmlItem.GetAsXml());
            }

            StringBuilder groups = new StringBuilder();
            // This block is built even when no folders were added, which gives a group action that
            // contains no items.
            groups.Append("<items>");
            groups.Append(@"<action type=""group"">");
            foreach (var s in _groupItems)
            {
                groups.AppendFormat("<item uid=\"{0}\"/>", s);
            }
            groups.Append("</action>");
            groups.Append("</items>");

            // The placeholders are replaced only after every fragment is complete; an empty list
            // leaves an empty fragment in place of its placeholder.
            xml = xml.Replace("$DBDATASOURCES$", dbdatasource.ToString());
            xml = xml.Replace("$USERDATASOURCES$", userDatasource.ToString());
            xml = xml.Replace("$DATATABLES$", datatables.ToString());
            xml = xml.Replace("$ITEMS$", items.ToString());
            xml = xml.Replace("$GROUPS$", groups.ToString());

            // The XML is passed by reference, as the LoadBatchActions signature requires.
            Connection.SboApplication.LoadBatchActions(ref xml);

            var resultXml = Connection.SboApplication.GetLastBatchResults();

            var xmldoc = new XmlDocument();
            xmldoc.LoadXml(resultXml);
            // Success is judged only by whether the batch result XML contains any "error"
            // elements.
            var errors = xmldoc.GetElementsByTagName("error");

            if (errors.Count > 0)
            {
                // The errors are joined in order, with each one's OuterXml wrapped in brackets, so
                // two errors become "[<error .../>][<error .../>]".
                var errorMessage = errors.Cast<XmlNode>().Aggregate(string.Empty, (current, error) => current + string.Format("[{0}]", error.OuterXml));

                throw new ApplicationException("Error for last batch result: " + errorMessage);
            }
        }

        public void AddUserDatasource(XmlUserDatasource xmlUserDatasource)
        {
            _xmlUserDatasouce.Add(xmlUserDatasource);
        }

        public void AddDBDatasource(XmlDBDataSource xmlDbDataSource)
        {
            _xmlDbDatasouce.Add(xmlDbDataSource);
        }

        public void AddItem(XmlItem item)
        {
            _items.Add(item);

            // This is an exact type comparison, so an instance of a class derived from XmlFolder
            // is not grouped.
            if (item.GetType() == typeof (XmlFolder))
            {
                var xmlFolder = (XmlFolder) item;

                // Adding folder A grouped with B, then folder C grouped with A, gives the group
                // list B, A, C, because A is listed only once.
                if (!_groupItems.Contains(xmlFolder.GroupWithUid))
                {
                    _groupItems.Add(xmlFolder.GroupWithUid);
                }

                if (!_groupItems.Contains(xmlFolder.UniqueId))
                {
                    _groupItems.Add(xmlFolder.UniqueId);
                }
            }
        }

        public void AddDataTable(XmlDataTable dataTable)
        {
            _xmlDataTables.Add(dataTable);
        }
    }
}
