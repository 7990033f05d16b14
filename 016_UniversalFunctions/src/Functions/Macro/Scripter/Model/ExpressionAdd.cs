/*
 * Addition node: numeric operands are added through the base class and any other pair is
 * concatenated, so "2" + "3" gives "5" but "a" + "1" gives "a1". Among the arithmetic nodes here
 * it is the only one that accepts text.
 */
using UniversalFunctions.Functions.Macro.Scripter.Control;

namespace UniversalFunctions.Functions.Macro.Scripter.Model
{
    public class ExpressionAdd : ArithmeticRootExpression
    {
        #region Constructors

        public ExpressionAdd(NodeRoot nodeRoot, RootExpression a0, RootExpression a1)
            : base(nodeRoot, a0, a1)
        {
        }

        #endregion

        #region Overrides

        protected override decimal DecimalOperation(decimal a, decimal b)
        {
            return a + b;
        }

        protected override int IntegerOperation(int a, int b)
        {
            return a + b;
        }

        protected override string StringOperation(string a, string b)
        {
            return a + b;
        }

        protected override string OperationName()
        {
            return "+";
        }

        #endregion
    }
}
