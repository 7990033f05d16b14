/*
 * Base for comparison nodes. GetValue tries integer, then yyyy-MM-dd date, then decimal, then
 * plain string comparison, passes the test to the matching subclass hook, and returns the shared
 * TrueValue or FalseValue.
 */
using System;
using UniversalFunctions.Functions.Macro.Scripter.Control;

namespace UniversalFunctions.Functions.Macro.Scripter.Model
{
    public abstract class CompareRootExpression : BasicExpresssion
    {
        protected abstract bool DecimalOperation(decimal a, decimal b);
        protected abstract bool IntegerOperation(int a, int b);
        protected abstract bool DateOperation(DateTime a, DateTime b);
        protected abstract bool StringOp(string a, string b);

        protected CompareRootExpression(NodeRoot nodeRoot, RootExpression a0, RootExpression a1)
            : base(nodeRoot, a0, a1)
        {
        }

        public override Value GetValue()
        {
            Value lr = Left.GetValue();
            Value rr = Right.GetValue();
            // Unlike BoolRootExpression, a null operand makes the comparison false instead of
            // null.
            if (lr==null||rr==null)
            {
                return Value.FalseValue;
            }
            // Order matters here: "10" and "9" compare as integers, so 10 > 9, whereas as strings
            // "10" would sort first.
            if (lr.IsInt() && rr.IsInt())
            {
                int l = lr.GetIntValue();
                int r = rr.GetIntValue();
                if (!IntegerOperation(l, r))
                {
                    return Value.FalseValue;
                }
                return Value.TrueValue;
                
            }
            // Both sides must be exact yyyy-MM-dd text; a date paired with a number falls through
            // to the string test.
            if (lr.IsDateTime() && rr.IsDateTime())
            {
                DateTime l = lr.GetDateTimeValue();
                DateTime r = rr.GetDateTimeValue();
                if (!DateOperation(l, r))
                {
                    return Value.FalseValue;
                }
                return Value.TrueValue;
        }
            // Mixed int and decimal compare as decimals, so "2" and "2.0" are equal.
            if ((lr.IsDecimal() && rr.IsDecimal()) || (lr.IsInt() && rr.IsDecimal()) || (lr.IsDecimal() && rr.IsInt()))
            {
                decimal l = lr.GetDecimalValue();
                decimal r = rr.GetDecimalValue();
                if (!DecimalOperation(l, r))
                {
                    return Value.FalseValue;
                }
                return Value.TrueValue;
            }
            // Fallback for plain text, or for pairs of different kinds such as "abc" and "5".
            if (!StringOp(lr.GetStringValue(), rr.GetStringValue()))
            {
                return Value.FalseValue;
            }
            return Value.TrueValue;
        }
    }
}
