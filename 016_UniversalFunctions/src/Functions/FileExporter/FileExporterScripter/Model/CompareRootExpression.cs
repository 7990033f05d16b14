/*
 * Base for comparison operators: evaluates both operands, picks how to compare them from their
 * text, and returns the shared TrueValue or FalseValue. A null operand yields false rather than
 * null.
 */
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;
using System;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Model
{
    public abstract class CompareRootExpression : BasicExpresssion
    {
        protected abstract bool DecimalOperation(decimal a, decimal b);
        protected abstract bool IntegerOperation(int a, int b);
        protected abstract bool DateOperation(DateTime a, DateTime b);
        protected abstract bool StringOp(string a, string b);
        
        protected CompareRootExpression(NodeRoot nodeRoot, RootExpression a0, RootExpression a1)
            : base(nodeRoot, a0, a1) { }

        /// <summary>
        /// The checks run in order: both int, then both yyyy-MM-dd dates, then both numeric, and
        /// otherwise strings. Example: "10" against "9" compares as numbers, so 10 &gt; 9 holds,
        /// whereas as strings "10" would sort first.
        /// </summary>
        public override Value GetValue() {
            var left = Left.GetValue();
            var right = Right.GetValue();

            if (left == null || right == null)
                return Value.FalseValue;

            if (left.IsInt() && right.IsInt())
            {
                var a = left.GetIntValue(); 
                var b = right.GetIntValue();
                
                return IntegerOperation(a, b) ? Value.TrueValue : Value.FalseValue;
            }
            if(left.IsDateTime() && right.IsDateTime())
            {
                var a = left.GetDateTimeValue();
                var b = right.GetDateTimeValue();
                
                return DateOperation(a, b) ? Value.TrueValue : Value.FalseValue;
            }
            if (
                     (left.IsDecimal() && right.IsDecimal())
                     || (left.IsInt() && right.IsDecimal())
                     || (left.IsDecimal() && right.IsInt())
                )
            {
                var a = left.GetDecimalValue();
                var b = right.GetDecimalValue();

                return DecimalOperation(a, b) ? Value.TrueValue : Value.FalseValue;
            }
            return StringOp(left.GetStringValue(), right.GetStringValue()) ? Value.TrueValue : Value.FalseValue;
        }
    }
}
