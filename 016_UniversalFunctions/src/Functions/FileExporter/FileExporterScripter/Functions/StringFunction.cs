/*
 * Leaf function that always runs, fills placeholders in its text using a value scope, logs the
 * result and appends it as a line to the shared writer.
 */
using System.Text;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Helpers;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Functions
{
    public class StringFunction : Root
    {
        internal const string ScriptName = "StringFunction";
        public StringFunction(Root parent, NodeRoot node, StringBuilder writer) : base(parent, node, writer)
        {
            Node.FunctionConnectedTo = this;
        }

        public override bool WantToDoSomething()
        {
            return true;
        }
        public override void DoWork()
        {
            var stringFunctionReplacer = new StringFunctionReplacer();
            var parent = GetParent();
            // Inside an If, ElseIf or Else the scope moves to the function of that block's parent
            // node, so an enclosing foreach's variables resolve; only one conditional level is
            // skipped.
            if (parent.IsIfFunction())
            {
                parent = GetParent().Node.Parent.FunctionConnectedTo;
            }
            var line = stringFunctionReplacer.DoWork(Node, parent, Node.StringFunctionText);
            Debugging.Log("Inserting text: " + line);
            Writer.AppendLine(line);
        }
    }
}
