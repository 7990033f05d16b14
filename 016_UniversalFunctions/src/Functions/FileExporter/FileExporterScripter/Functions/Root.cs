/*
 * Abstract base of the script function objects. Constructing one links it to its node and
 * recursively builds function objects for the node's child nodes through LoadClasses, so building
 * the top object builds the whole tree. DoWork then walks that tree, running each child whose
 * WantToDoSomething is true. Variable lookups by default read the node's ValuesToInsert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Helpers;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Functions
{
    public abstract class Root
    {
        public StringBuilder Writer { get; private set; }
        protected readonly List<Root> Childs;
        private readonly Root _parent;
        public readonly NodeRoot Node;
        public Debugging Debugging;

        public abstract bool WantToDoSomething();

        protected Root(Root parent, NodeRoot node, StringBuilder writer)
        {
            Writer = writer;
            _parent = parent;
            Node = node;
            Debugging = node.Debugging;
            // Set before the children are built, so the link exists while they are constructed.
            Node.FunctionConnectedTo = this;
            Childs = new List<Root>();
            // Nodes with unregistered names become null and are skipped.
            foreach (Root child in 
                    (from child in node.ChildFunctions
                    select LoadClasses.CreateClassFromNode(this, child, writer))
                    .Where(classNode => classNode != null))
            {
                Childs.Add(child);
            }
        }

        public virtual void DoWork()
        {
            // Where is lazy, so each child is checked just before it runs; this keeps an If's
            // cached condition current when a following Else or ElseIf is checked.
            foreach (var child in Childs.Where(child => child.WantToDoSomething()))
            {
                child.DoWork();
            }
        }

        public Root GetParent()
        {
            return _parent;
        }

        public virtual object GetValueFromVariableName(string variableName, string nameOfKeyToGet)
        {
            if (Node.ValuesToInsert.ContainsKey(nameOfKeyToGet.ToUpperInvariant()))
            {
                return Node.ValuesToInsert[nameOfKeyToGet.ToUpperInvariant()];
            }

            // variableName is ignored here; a missing key gives an empty string, not null.
            return string.Empty;
        }

        protected bool CheckFirstExpressions(out int line)
        {
            if (Childs.Count == 0)
            {
                line = 0;
                return false;
            }
            var node = Childs.FirstOrDefault().Node;
            line = node.Line;
            return true;
        }

        public bool IsIfFunction()
        {
            return TokenizerHelper.IsIfFunction(Node.Name);
        }
    }
}
