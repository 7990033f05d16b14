/*
 * ElseIf block: it is skipped once an earlier If or ElseIf in its chain recorded true; otherwise
 * it evaluates its own condition.
 */
using System.Linq;
using System.Text;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Functions
{
    public class ElseIf : Conditional
    {
        internal const string ScriptName = "ElseIf";

        public ElseIf(Root parent, NodeRoot node, StringBuilder writer) : base(parent, node, writer)
        {
        }

        public override bool WantToDoSomething()
        {
            var thereIsNoPreviousIfOrElseIfTrue = Node.Parent.GetAllIfAndElseRightSiblings(Node).All(nodeRoot => !nodeRoot.LastConditionResult());
            if (!thereIsNoPreviousIfOrElseIfTrue)
                return false;
            
            // Evaluated only after the earlier siblings were found false, so a skipped ElseIf
            // keeps its previous cached result.
            var valueOfCondition = Node.GetValueOfCondition();
            if (!valueOfCondition)
                return false;

            var hasChildThatWantsToDoSomething = Childs.Any(root => root.WantToDoSomething());

            // Expressions alone, with no active child, are enough to want work.
            if (!hasChildThatWantsToDoSomething && Node.HasExpressions)
                return true;

            return hasChildThatWantsToDoSomething;
        }

        public override string ToString()
        {
            return "ElseIf Line: " + Node.Line;
        }
    }
}
