/*
 * Logical AND node. The base class evaluates both operands and converts them to bools before this
 * runs, so a false left side does not skip the right one.
 */
using UniversalFunctions.Functions.Macro.Scripter.Control;

namespace UniversalFunctions.Functions.Macro.Scripter.Model
{
    public class ExpressionAnd : BoolRootExpression
    {
        #region Constructors

        public ExpressionAnd(NodeRoot nodeRoot, RootExpression a0, RootExpression a1)
            : base(nodeRoot, a0, a1)
        {
        }

        #endregion

        #region Overrides

        protected override bool BoolOperation(bool a, bool b)
        {
            return a && b;
        }

        #endregion
    }
}
