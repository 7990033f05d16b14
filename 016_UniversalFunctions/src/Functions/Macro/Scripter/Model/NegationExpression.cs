/*
 * Unary minus node: numbers are negated into a new Value, and anything else is logged and passed
 * through unchanged.
 */
using UniversalFunctions.Functions.Macro.Scripter.Control;

namespace UniversalFunctions.Functions.Macro.Scripter.Model
{
    public class NegationExpression : RootExpression
    {
        #region Constructors

        public NegationExpression(NodeRoot nodeRoot, RootExpression e)
            : base(nodeRoot)
        {
            _e = e;
        }

        #endregion

        #region Private members

        private readonly RootExpression _e;

        #endregion

        #region Overrides

        public override Value GetValue()
        {
            Value v = _e.GetValue();
            // Int is tested before decimal, so "5" becomes "-5" and "1.5" becomes a negated
            // decimal.
            if (v.IsInt())
            {
                v = new Value((-v.GetIntValue()).ToString());
            }
            else if (v.IsDecimal())
            {
                v = new Value((-v.GetDecimalValue()).ToString());
            }
            else
            {
                // Non-numeric input does not fail: "abc" is logged through NodeRoot and returned
                // as "abc".
                Log("Negating non numerical value " + v);
            }
            return v;
        }

        #endregion
    }
}
