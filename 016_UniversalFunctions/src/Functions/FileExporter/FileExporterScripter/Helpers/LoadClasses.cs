using System;
using System.Collections.Generic;
using System.Text;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Functions;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Helpers
{
    /// <summary>
    /// Maps node names to the types built for them; lookups ignore case, so the upper-casing done
    /// on registration and lookup is only for consistency.
    /// </summary>
    public static class LoadClasses
    {
        private static Dictionary<string, Type> _registeredClasses;

        private static void AddClasses()
        {
            _registeredClasses = new Dictionary<string, Type>(StringComparer.InvariantCultureIgnoreCase);

            RegisterClass("Script".ToUpperInvariant(), typeof(Script));
            RegisterClass("StringFunction".ToUpperInvariant(), typeof(StringFunction));
            RegisterClass("foreach".ToUpperInvariant(), typeof(ForeachFunc));
            RegisterClass("If".ToUpperInvariant(), typeof(If));
            RegisterClass("Else".ToUpperInvariant(), typeof(Else));
            RegisterClass("ElseIf".ToUpperInvariant(), typeof(ElseIf));
        }

        private static void RegisterClass(string taskName, Type classType)
        {
            _registeredClasses[taskName] = classType;
        }

        /// <summary>
        /// Builds the function object for a node, or returns null when the node is null or its name
        /// is not registered. A failed construction throws, naming the node.
        /// </summary>
        private static Root GetTask(Root parent, NodeRoot node, StringBuilder writer)
        {
            if (_registeredClasses == null)
            {
                AddClasses();
            }
            if (node == null)
                return null;
            if (!_registeredClasses.ContainsKey(node.Name.ToUpperInvariant()))
                return null;
            object obj = null;
            try
            {
                // The registered type needs a public constructor taking (Root, the node's runtime
                // type, StringBuilder); if none matches, the null constructor call throws and is
                // rethrown below.
                obj = _registeredClasses[node.Name.ToUpperInvariant()].GetConstructor(new[] { typeof(Root), node.GetType(), writer.GetType() }).Invoke(new object[]{ parent, node, writer });
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Could not create node {0}: {1}", node.Name, (ex.InnerException ?? ex).Message), ex);
            }
            return (Root)obj;
        }

        /// <summary>
        /// Returns null for unknown nodes; Root's constructor drops those from its children. A node
        /// whose construction fails throws.
        /// </summary>
        public static Root CreateClassFromNode(Root parent, NodeRoot node, StringBuilder writer)
        {
            var root = GetTask(parent, node, writer);
            if (root == null)
            {
                return null;
            }
            return root;
        }
    }
}
