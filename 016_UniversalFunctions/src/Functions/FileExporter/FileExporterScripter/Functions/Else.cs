/*
 * Else block that runs only when no earlier If or ElseIf in its chain recorded a true condition.
 */
using System.Linq;
using System.Text;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Functions
{
    public class Else : Conditional
    {
        internal const string ScriptName = "Else";

        public Else(Root parent, NodeRoot node, StringBuilder writer) : base(parent, node, writer)
        {
        }

        public override bool WantToDoSomething()
        {
            // Relies on the earlier siblings' WantToDoSomething having already run in this pass,
            // because LastConditionResult holds only their last evaluated condition.
            var thereIsNoPreviousIfOrElseIfTrue = Node.Parent.GetAllIfAndElseRightSiblings(Node).All(nodeRoot => !nodeRoot.LastConditionResult());

            if (!thereIsNoPreviousIfOrElseIfTrue)
                return false;

            var hasChildThatWantsToDoSomething = Childs.Any(root => root.WantToDoSomething());

            // A block with expressions but no active child still counts as wanting work.
            if (!hasChildThatWantsToDoSomething && Node.HasExpressions)
                return true;

            return hasChildThatWantsToDoSomething;
        }

        public override string ToString()
        {
            return "Else Line: " + Node.Line;
        }
    }
}
