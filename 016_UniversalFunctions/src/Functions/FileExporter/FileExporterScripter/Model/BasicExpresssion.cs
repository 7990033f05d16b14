/*
 * Base for binary expressions: keeps the left and right operand expressions, set once in the
 * constructor, which subclasses evaluate in GetValue.
 */
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Model
{
    public abstract class BasicExpresssion : RootExpression
    {
        protected RootExpression Left
        {
            get;
            private set;
        }
        protected RootExpression Right
        {
            get;
            private set;
        }

        protected BasicExpresssion(NodeRoot nodeRoot, RootExpression left, RootExpression right) : base(nodeRoot)
        {
            Left = left;
            Right = right;
        }
    }
}
