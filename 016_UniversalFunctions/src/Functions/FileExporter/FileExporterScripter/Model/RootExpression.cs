/*
 * Base of every expression node: keeps the NodeRoot context it was built with, and GetValue
 * evaluates the node to a Value.
 */
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Model
{
    public abstract class RootExpression
    {
        protected readonly NodeRoot NodeRoot;
        protected RootExpression(NodeRoot nodeRoot)
        {
            NodeRoot = nodeRoot;
        }

        public abstract Value GetValue();
    }
}
