/*
 * Multiplication node: ints multiply as ints and mixed or decimal operands as decimals, so "3" *
 * "1.5" gives "4.5"; text throws with the operator in the message.
 */
using System;
using UniversalFunctions.Functions.Macro.Scripter.Control;

namespace UniversalFunctions.Functions.Macro.Scripter.Model
{
    public class ExpressionMultipli : ArithmeticRootExpression
    {
        #region Constructors

        public ExpressionMultipli(NodeRoot nodeRoot, RootExpression a0, RootExpression a1)
            : base(nodeRoot, a0, a1)
        {
        }

        #endregion

        #region Overrides

        protected override decimal DecimalOperation(decimal a, decimal b)
        {
            // The decimal result keeps the sum of both operands' scales, so "2.50" * "2" prints as
            // "5.00" rather than "5".
            return a * b;
        }

        protected override int IntegerOperation(int a, int b)
        {
            return a * b;
        }

        protected override string StringOperation(string a, string b)
        {
            throw new Exception(string.Format("Operation: {0} can not handle {1} and {2}", OperationName(), a, b));
        }

        protected override string OperationName()
        {
            return "*";
        }

        #endregion
    }
}
