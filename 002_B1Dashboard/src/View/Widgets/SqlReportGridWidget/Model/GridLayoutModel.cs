/*
 * GridLayoutModel is a data contract pairing SQL text with grid layout XML.
 * ValidDashBoardSqlReportsModel labels a report through ToString.
 */
using System.Runtime.Serialization;

namespace B1Dashboard.View.Widgets.SqlReportGridWidget.Model
{
    [DataContract]
    public class GridLayoutModel
    {
        [DataMember]
        public string Sql { get; set; }
        [DataMember]
        public string LayoutXml { get; set; }

        public GridLayoutModel(string sql, string layoutXml)
        {
            Sql = sql;
            LayoutXml = layoutXml;
        }

        public GridLayoutModel()
        {

        }
    }

    public class ValidDashBoardSqlReportsModel
    {
        public string UfCode { get; private set; }
        private string Name { get; }

        public ValidDashBoardSqlReportsModel(string ufCode, string name)
        {
            UfCode = ufCode;
            Name = name;
        }

        /// <summary>
        /// Name is private, so it is only visible here; code "A1" and name "Sales" read "A1:
        /// Sales".
        /// </summary>
        public override string ToString()
        {
            return UfCode + @": " + Name;
        }
    }
}
