/*
 * Describes one entry of a right-click menu together with its submenu entries, so a menu is built
 * as a tree of these objects. Uid, Caption and IconPath are fixed at construction, while the
 * children, function settings, condition string and SQL can be changed afterwards.
 */
using System.Collections.Generic;

namespace RightClickMenuCreator.Model
{
    public class RightClickMenuItem
    {
        public string Uid { get; private set; }

        public string Caption { get; private set; }

        public List<RightClickMenuItem> Children { get; set; }

        public string UniversalFunction { get; set; }

        public string FunctionToExecute { get; set; }

        public string IconPath { get; private set; }

        public string ConditionalresultsString { get; set; }

        public string FunctionType { get; set; }

        public string SqlStatement { get; set; }

        public RightClickMenuItem(string uid, string caption, List<RightClickMenuItem> children, string universalFunction, string functionToExecute, string iconPath, string conditionalresultsString, string functionType, string sqlStatement)
        {
            Uid = uid;
            Caption = caption;
            // Stored as given, so a null list stays null rather than becoming empty.
            Children = children;
            UniversalFunction = universalFunction;
            FunctionToExecute = functionToExecute;
            IconPath = iconPath;
            ConditionalresultsString = conditionalresultsString;
            FunctionType = functionType;
            SqlStatement = sqlStatement;
        }
    }
}
