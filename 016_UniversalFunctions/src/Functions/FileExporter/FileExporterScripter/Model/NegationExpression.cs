/*
 * Unary minus: an int or decimal operand is negated, and anything else passes through unchanged.
 * The result text comes from ToString under the current culture, unlike ArithmeticRootExpression;
 * a decimal comma there is read back as a point by Value's parsing.
 */
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Model
{
    public class NegationExpression : RootExpression
    {
        private readonly RootExpression _e;
        public NegationExpression(NodeRoot nodeRoot, RootExpression e)
            : base(nodeRoot)
        {
            _e = e;
        }

        public override Value GetValue()
        {
            var val = _e.GetValue();

            if (val.IsInt())
            {
                val = new Value((-(val.GetIntValue())).ToString());
            }
            else if (val.IsDecimal())
            {
                val = new Value((-(val.GetDecimalValue())).ToString());
            }

            return val;
        }
    }
}
