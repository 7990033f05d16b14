/*
 * Describes one flow step: its grid position, caption and icon, what it runs (Type and Target),
 * and the arrows drawn below it and to its right. The constructor fixes every value except
 * SubFunctions, which is filled afterwards; CommonFunctionController.ReadCell does this when
 * reading stored XML.
 */
using System.Collections.Generic;

namespace B1Dashboard.View.Widgets.FlowWidget.Model
{
    /// <summary>One step of a flow, placed at a column and row of the flow grid.</summary>
    public class CommonFunctionCell
    {
        public int Column { get; }
        public int Row { get; }
        public string Title { get; }
        public string Icon { get; }
        public CommonFunctionType Type { get; }
        public string Target { get; }
        public CommonFunctionCellRelationIcon RelationBelow { get; }
        public CommonFunctionCellRelationIcon RelationRight { get; }
        /// <summary>
        /// Created empty, so it is never null; callers add to it after construction.
        /// </summary>
        public List<CommonFunctionSubFunction> SubFunctions { get; } = new List<CommonFunctionSubFunction>();

        public CommonFunctionCell(int column, int row, string title, string icon, CommonFunctionType type, string target,
            CommonFunctionCellRelationIcon relationBelow, CommonFunctionCellRelationIcon relationRight)
        {
            Column = column;
            Row = row;
            Title = title;
            Icon = icon;
            Type = type;
            Target = target;
            RelationBelow = relationBelow;
            RelationRight = relationRight;
        }
    }
}
