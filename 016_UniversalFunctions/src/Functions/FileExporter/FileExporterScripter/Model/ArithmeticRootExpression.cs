/*
 * Base for binary arithmetic: it evaluates both operands and lets their text choose the operation.
 * Two ints use IntegerOperation, any other pair of numbers uses DecimalOperation, and anything
 * else goes to StringOperation. Numeric results are written back as invariant-culture text.
 * Example: "7" and "2" take the integer path, "7" and "2.5" the decimal path, and "a" and "2" the
 * string path.
 */
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;
using System.Globalization;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Model
{
    public abstract class ArithmeticRootExpression : BasicExpresssion
    {

        /// <summary>
        /// Each operator subclass supplies these; OperationName labels the operator in error
        /// messages.
        /// </summary>
        protected abstract decimal DecimalOperation(decimal a, decimal b);
        protected abstract int IntegerOperation(int a, int b);
        protected abstract string StringOperation(string a, string b);

        protected abstract string OperationName();

        protected ArithmeticRootExpression(NodeRoot nodeRoot, RootExpression a0, RootExpression a1) : base(nodeRoot, a0, a1)
        {
        }

        /// <summary>
        /// The int test must come first, since every int string also passes IsDecimal.
        /// </summary>
        public override Value GetValue()
        {
            var left = Left.GetValue();
            var right = Right.GetValue();

            if (left.IsInt() && right.IsInt())
            {
                var a = left.GetIntValue();
                var b = right.GetIntValue();
                return new Value(IntegerOperation(a, b).ToString(CultureInfo.InvariantCulture));
            }
            if (
                    (left.IsDecimal() && right.IsDecimal())
                    || (left.IsInt() && right.IsDecimal())
                    || (left.IsDecimal() && right.IsInt())
                )
            {
                var a = left.GetDecimalValue();
                var b = right.GetDecimalValue();
                return new Value(DecimalOperation(a, b).ToString(CultureInfo.InvariantCulture));
            }
            return new Value(StringOperation(left.ToString(), right.ToString()));
        }

        private Value GenericOpration(Value a, Value b)
        {
            return null;
        }
    }
}
