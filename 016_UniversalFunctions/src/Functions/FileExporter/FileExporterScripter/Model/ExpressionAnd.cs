/*
 * Logical AND over operands the base class has already evaluated, so both sides always run.
 */
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Model
{
    public class ExpressionAnd : BoolRootExpression
    {
        public ExpressionAnd(NodeRoot nodeRoot, RootExpression a0, RootExpression a1) : base(nodeRoot, a0, a1) { }

        protected override bool BoolOperation(bool a, bool b)
        {
            return a & b;
        }
    }
}
