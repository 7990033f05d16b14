/*
 * Evaluates a template fragment: each call runs the stored text through a new
 * StringFunctionReplacer against this node and the function it is connected to. When that function
 * reports IsIfFunction, the parent node's function is used instead, so lookups resolve against the
 * enclosing context. The substituted text comes back as a new Value, which later checks read as
 * whatever type it parses as.
 */
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Helpers;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Functions;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Model
{
    public class VariableExpression : RootExpression
    {
        private readonly Value _val;
        public VariableExpression(NodeRoot nodeRoot, string val) : base(nodeRoot)
        {
            _val = new Value(val);
        }

        public override Value GetValue()
        {
            var StringFunctionReplacer = new StringFunctionReplacer();
            var foo = NodeRoot.FunctionConnectedTo;

            if(foo.IsIfFunction()) {
                foo = NodeRoot.Parent.FunctionConnectedTo;
            }
            var res = StringFunctionReplacer.DoWork(NodeRoot, foo, _val.ToString());

            return new Value(res);
        }
    }
}
