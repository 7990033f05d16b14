/*
 * Keeps all flows of one user in a single XML text under a per-user key. Reading one flow
 * therefore parses the whole set, and saving one rewrites the whole set. GetCommonFunctions turns
 * the stored text into objects. Save reads the current set, puts the given flow in place of any
 * flow with its code, serialises everything and writes it back. ReadCell and Read<T> parse single
 * elements; enums are written as their names by XAttribute and read back with Enum.Parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Shared.Control;

namespace B1Dashboard.View.Widgets.FlowWidget.Model
{
    /// <summary>
    /// Reads and stores the flows of a user. A user's flows are kept together as XML in the extended
    /// data store under "GARRINEX_FLOWS_" + username; a flow is found by its code.
    /// </summary>
    public class CommonFunctionController
    {
        private const string StoreKeyPrefix = "GARRINEX_FLOWS_";

        /// <summary>The stored flow of the current user with this code, or null.</summary>
        public CommonFunction GetCommonFunction(string code)
        {
            // The user comes from UsernameController, so only the current user's flows are
            // searched here.
            return GetCommonFunctions(UsernameController.GetUsername()).FirstOrDefault(x => x.Code == code);
        }

        public List<CommonFunction> GetCommonFunctions(string username)
        {
            var xml = new ExtendedDataStore().GetData(StoreKeyPrefix + username);
            // Missing or empty text means the user has no flows yet, so an empty list is returned
            // instead of parsing.
            if (string.IsNullOrEmpty(xml))
            {
                return new List<CommonFunction>();
            }
            // Expects a root whose Flow children carry a Code attribute and hold Cell and Border
            // elements. The (int) casts on XAttribute throw when an attribute is missing, while
            // the (string) casts give null.
            return XElement.Parse(xml).Elements("Flow").Select(flow => new CommonFunction(username, (string)flow.Attribute("Code"),
                flow.Elements("Cell").Select(ReadCell).ToList(),
                flow.Elements("Border").Select(b => new CommonFunctionBorder((int)b.Attribute("Column"), (int)b.Attribute("Row"), (int)b.Attribute("ColumnSpan"),
                    Read<CommonFunctionRelationSpaceType>(b, "SpaceType"))).ToList())).ToList();
        }

        /// <summary>Stores the flow for its user, replacing a stored flow with the same code.</summary>
        public void Save(CommonFunction function)
        {
            // Removing every flow with the same code before adding keeps codes unique in the
            // store. The saved flow moves to the end: with stored flows A, B, C, saving B gives A,
            // C, B.
            var flows = GetCommonFunctions(function.Username).Where(x => x.Code != function.Code).ToList();
            flows.Add(function);
            // Icon is written as empty text when null, because the XAttribute constructor throws
            // on a null value.
            var xml = new XElement("Flows", flows.Select(flow => new XElement("Flow", new XAttribute("Code", flow.Code),
                flow.Cells.Select(cell => new XElement("Cell", new XAttribute("Column", cell.Column), new XAttribute("Row", cell.Row),
                    new XAttribute("Title", cell.Title), new XAttribute("Icon", cell.Icon ?? string.Empty), new XAttribute("Type", cell.Type),
                    new XAttribute("Target", cell.Target), new XAttribute("RelationBelow", cell.RelationBelow), new XAttribute("RelationRight", cell.RelationRight),
                    cell.SubFunctions.Select(sub => new XElement("Sub", new XAttribute("Title", sub.Title), new XAttribute("Type", sub.Type), new XAttribute("Target", sub.Target))))),
                flow.Borders.Select(border => new XElement("Border", new XAttribute("Column", border.Column), new XAttribute("Row", border.Row),
                    new XAttribute("ColumnSpan", border.ColumnSpan), new XAttribute("SpaceType", border.SpaceType))))));
            // Writes the text without indentation or line breaks, replacing the whole set stored
            // under the key.
            new ExtendedDataStore().AddOrUpdateData(StoreKeyPrefix + function.Username, xml.ToString(SaveOptions.DisableFormatting));
        }

        private static CommonFunctionCell ReadCell(XElement cell)
        {
            // The enum attributes must hold names or numbers that Enum.Parse accepts.
            var result = new CommonFunctionCell((int)cell.Attribute("Column"), (int)cell.Attribute("Row"), (string)cell.Attribute("Title"), (string)cell.Attribute("Icon"),
                Read<CommonFunctionType>(cell, "Type"), (string)cell.Attribute("Target"), Read<CommonFunctionCellRelationIcon>(cell, "RelationBelow"), Read<CommonFunctionCellRelationIcon>(cell, "RelationRight"));
            // Sub elements become sub-functions in document order.
            result.SubFunctions.AddRange(cell.Elements("Sub").Select(sub => new CommonFunctionSubFunction((string)sub.Attribute("Title"), Read<CommonFunctionType>(sub, "Type"), (string)sub.Attribute("Target"))));
            return result;
        }

        private static T Read<T>(XElement element, string attribute)
        {
            // A missing attribute gives a null string, on which Enum.Parse throws
            // ArgumentNullException. The parse is case-sensitive: "ArrowRight" reads, but
            // "arrowright" throws.
            return (T)Enum.Parse(typeof(T), (string)element.Attribute(attribute));
        }
    }
}
