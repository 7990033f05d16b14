/*
 * Turns search result lines into an XML document string shaped as a data table. The document holds
 * a DataTable with the given Uid and a Rows list, with one Row per line holding four Cells that
 * each pair a ColumnUid with a Value.
 */
using System.Collections.Generic;
using System.Text;
using SBO.Businesslogic;
using Elderix.Utilities;
using B1Search.Model;

namespace B1Search.Control
{
    public static class XmlResultGenerator
    {
        /// <summary>
        /// Cells are always emitted in the order type, result, object type, key, using the four
        /// column uids passed in, and an empty sequence yields an empty Rows element. Each line
        /// value goes through XmlHelper.TransformIllegalXmlChars before it is written.
        /// </summary>
        public static string ConvertResultToXml(IEnumerable<SearchResultLine> result, string dataTableUid, string colTypeUid, string colResultUid, string colObjectTypeUid, string colKeyUid)
        {
            var sb = new StringBuilder();
            // The header declares utf-16, the encoding of a .NET string, which is what this method
            // returns.
            sb.AppendFormat(@"<?xml version=""1.0"" encoding=""utf-16"" ?>");
            sb.AppendFormat(@"<DataTable Uid=""{0}"">", dataTableUid);
            sb.AppendFormat("<Rows>");

            foreach (var line in result)
            {
                sb.AppendFormat("<Row>");
                sb.AppendFormat("<Cells>");

                sb.AppendFormat("<Cell>");
                sb.AppendFormat("<ColumnUid>{0}</ColumnUid>", colTypeUid);
                sb.AppendFormat("<Value>{0}</Value>", XmlHelper.TransformIllegalXmlChars(line.TypeString));
                sb.AppendFormat("</Cell>");

                sb.AppendFormat("<Cell>");
                sb.AppendFormat("<ColumnUid>{0}</ColumnUid>", colResultUid);
                sb.AppendFormat("<Value>{0}</Value>", XmlHelper.TransformIllegalXmlChars(line.ResultString));
                sb.AppendFormat("</Cell>");

                sb.AppendFormat("<Cell>");
                sb.AppendFormat("<ColumnUid>{0}</ColumnUid>", colObjectTypeUid);
                sb.AppendFormat("<Value>{0}</Value>", XmlHelper.TransformIllegalXmlChars(line.ObjectType));
                sb.AppendFormat("</Cell>");

                sb.AppendFormat("<Cell>");
                sb.AppendFormat("<ColumnUid>{0}</ColumnUid>", colKeyUid);
                sb.AppendFormat("<Value>{0}</Value>", XmlHelper.TransformIllegalXmlChars(line.ObjectKey));
                sb.AppendFormat("</Cell>");

                sb.AppendFormat("</Cells>");
                sb.AppendFormat("</Row>");
            }

            sb.AppendFormat("</Rows>");
            sb.AppendFormat("</DataTable>");

            return sb.ToString();
        }
    }
}
