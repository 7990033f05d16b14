/*
 * Expression node holding a fixed Value, built from raw text or taken as an existing Value;
 * GetValue returns that same instance every time, whatever the node context.
 */
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Model
{
    public class LiteralExpression : RootExpression
    {
        private readonly Value _val;
        public LiteralExpression(NodeRoot nodeRoot, string val) : base(nodeRoot)
        {
            _val = new Value(val);
        }

        public LiteralExpression(NodeRoot nodeRoot, Value val)
            : base(nodeRoot)
        {
            _val = val;
        }

        public override Value GetValue()
        {
            return _val;
        }
    }
}
