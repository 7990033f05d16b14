/*
 * Shared base for If, ElseIf and Else: it runs only when it has children, and then executes each
 * child that reports work, in order.
 */
using System.Linq;
using System.Text;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Functions
{
    public class Conditional : Root
    {
        public Conditional(Root parent, NodeRoot node, StringBuilder writer) : base(parent, node, writer)
        {
        }

        public override void DoWork()
        {
            int line;
            // An empty block returns here and writes nothing; the reported line is not used.
            if(!CheckFirstExpressions(out line))
                return;

            foreach (var child in Childs.Where(child => child.WantToDoSomething()))
                child.DoWork();
        }

        public override bool WantToDoSomething()
        {
            return Childs.Any(x => x.WantToDoSomething());
        }
    }
}
