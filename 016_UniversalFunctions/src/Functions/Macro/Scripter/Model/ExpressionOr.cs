/*
 * Logical OR node. The base class evaluates both operands first, so the right side runs even when
 * the left is already true.
 */
using UniversalFunctions.Functions.Macro.Scripter.Control;

namespace UniversalFunctions.Functions.Macro.Scripter.Model
{
    public class ExpressionOr : BoolRootExpression
    {
        #region Constructors

        public ExpressionOr(NodeRoot nodeRoot, RootExpression a0, RootExpression a1)
            : base(nodeRoot, a0, a1)
        {
        }

        #endregion

        #region Overrides

        protected override bool BoolOperation(bool a, bool b)
        {
            return a || b;
        }

        #endregion
    }
}
