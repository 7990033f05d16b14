/*
 * Base for two-operand arithmetic nodes in the macro script tree. GetValue evaluates both sides,
 * chooses integer, decimal or string arithmetic from what the two Values parse as, and wraps the
 * result in a new Value. Subclasses supply the three operations and the operator symbol used in
 * their error messages.
 */
using System.Globalization;
using UniversalFunctions.Functions.Macro.Scripter.Control;

namespace UniversalFunctions.Functions.Macro.Scripter.Model
{
    public abstract class ArithmeticRootExpression : BasicExpresssion
    {
        #region Constructors

        protected ArithmeticRootExpression(NodeRoot nodeRoot, RootExpression a0, RootExpression a1)
            : base(nodeRoot, a0, a1)
        {
        }

        #endregion

        #region Overrides

        public override Value GetValue()
        {
            Value lr = Left.GetValue();
            Value rr = Right.GetValue();
            // Integer is tried first, so "2" and "3" stay integers even though both also parse as
            // decimal.
            if (lr.IsInt() && rr.IsInt())
            {
                int l = lr.GetIntValue();
                int r = rr.GetIntValue();
                return new Value(IntegerOperation(l, r).ToString(CultureInfo.InvariantCulture));
            }
            // Any mix of int and decimal is promoted to decimal, and invariant formatting keeps a
            // dot separator: "1.5" + "2" gives "3.5".
            if ((lr.IsDecimal() && rr.IsDecimal()) || (lr.IsInt() && rr.IsDecimal()) || (lr.IsDecimal() && rr.IsInt()))
            {
                decimal l = lr.GetDecimalValue();
                decimal r = rr.GetDecimalValue();
                return new Value(DecimalOperation(l, r).ToString(CultureInfo.InvariantCulture));
            }
            // Every other pair, including one number and one word, goes to the string operation,
            // which some subclasses reject by throwing.
            return new Value(StringOperation(lr.ToString(), rr.ToString()));
        }

        #endregion

        #region Abstract

        protected abstract decimal DecimalOperation(decimal a, decimal b);

        protected abstract int IntegerOperation(int a, int b);

        protected abstract string StringOperation(string a, string b);

        protected abstract string OperationName();

        #endregion
    }
}
