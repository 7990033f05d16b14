/*
 * Base for logical operators: evaluates both operands every time and returns null if either yields
 * null. Otherwise it reads each operand as a bool, with text other than "true" or "false" counting
 * as false, and returns the shared TrueValue or FalseValue.
 */
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Model
{
    public abstract class BoolRootExpression : BasicExpresssion
    {

        protected abstract bool BoolOperation(bool a, bool b);

        protected BoolRootExpression(NodeRoot nodeRoot, RootExpression left, RootExpression right) : base(nodeRoot, left, right)
        {
        }

        public override Value GetValue()
        {
            var left = Left.GetValue();
            var right = Right.GetValue();

            if (left == null ||
                right == null)
                return null;

            var a = left.GetBoolValue();
            var b = right.GetBoolValue();

            return BoolOperation(a, b) ? Value.TrueValue : Value.FalseValue;
        }
    }
}
