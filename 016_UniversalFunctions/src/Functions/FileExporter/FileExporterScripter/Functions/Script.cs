/*
 * Container block that wants work when any child does and runs its active children through Root's
 * DoWork.
 */
using System.Linq;
using System.Text;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Functions
{
    public class Script : Root
    {
        internal const string ScriptName = "Script";
        public Script(Root parent, NodeRoot node, StringBuilder writer)
            : base(parent, node, writer)
        {
        }

        public override bool WantToDoSomething()
        {
            // An empty script never wants work.
            return Childs.Any(x => x.WantToDoSomething());
        }

        public override string ToString()
        {
            return "Script Line: " + Node.Line;
        }
    }
}
