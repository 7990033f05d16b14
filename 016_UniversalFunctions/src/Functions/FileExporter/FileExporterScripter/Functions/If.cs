/*
 * If block: it wants work only when its condition is true (or absent) and it has an active child
 * or expressions of its own.
 */
using System.Linq;
using System.Text;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Functions
{
    internal class If : Conditional
    {
        internal const string ScriptName = "If";

        public If(Root parent, NodeRoot node, StringBuilder writer) : base(parent, node, writer)
        {
        }

        public override bool WantToDoSomething()
        {
            // Also caches the result on the node, which later ElseIf and Else siblings read.
            var valueOfCondition = Node.GetValueOfCondition();
            if (!valueOfCondition)
                return false;

            var hasChildThatWantsToDoSomething = Childs.Any(root => root.WantToDoSomething());

            if (!hasChildThatWantsToDoSomething && Node.HasExpressions)
                return true;

            return hasChildThatWantsToDoSomething;
        }

        public override string ToString()
        {
            return "If Line: " + Node.Line;
        }
    }
}
