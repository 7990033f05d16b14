/*
 * Common base for two-operand nodes: keeps the left and right subtrees beside the shared NodeRoot
 * and leaves evaluation to the arithmetic, boolean and comparison subclasses.
 */
using UniversalFunctions.Functions.Macro.Scripter.Control;

namespace UniversalFunctions.Functions.Macro.Scripter.Model
{
    public abstract class BasicExpresssion : RootExpression
    {
        #region Constructors

        protected BasicExpresssion(NodeRoot nodeRoot, RootExpression left, RootExpression right)
            : base(nodeRoot)
        {
            Left = left;
            Right = right;
        }


        #endregion

        #region Public Properties

        protected RootExpression Left { get; private set; }

        protected RootExpression Right { get; private set; }

        #endregion
    }
}
