/*
 * Base for AND/OR nodes: evaluates both operands, converts each with GetBoolValue, applies the
 * subclass's BoolOperation and returns the shared TrueValue or FalseValue instance.
 */
using UniversalFunctions.Functions.Macro.Scripter.Control;

namespace UniversalFunctions.Functions.Macro.Scripter.Model
{
    public abstract class BoolRootExpression : BasicExpresssion
    {
        #region Constructors

        protected BoolRootExpression(NodeRoot nodeRoot, RootExpression left, RootExpression right)
            : base(nodeRoot, left, right)
        {
        }

        #endregion

        #region Abstract

        protected abstract bool BoolOperation(bool a, bool b);

        #endregion

        #region Overrides

        public override Value GetValue()
        {
            Value lr = Left.GetValue();
            Value rr = Right.GetValue();
            // A null operand makes the whole result null rather than false.
            if (lr==null||rr==null)
            {
                return null;
            }
            // Both sides have already been evaluated, so there is no short-circuit; any text other
            // than true or false converts to false.
            bool l = lr.GetBoolValue();
            bool r = rr.GetBoolValue();
            if (!BoolOperation(l, r))
            {
                return Value.FalseValue;                
            }

            return Value.TrueValue;
        }

        #endregion
    }
}
