/*
 * Holds one parsed script node: its name, source line, text, child nodes and named expressions,
 * plus the value dictionary, debug log and value format given at construction. The Root built for
 * the node links back through FunctionConnectedTo. The If, ElseIf and Else classes use the node to
 * evaluate its Condition, cache the result and find the earlier siblings of the same chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Functions;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Helpers;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Model;
using UniversalFunctions.Functions.FileExporter.Model;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control
{
    public class NodeRoot
    {


        public NodeRoot Parent;
        /// <summary>
        /// Set by the Root constructor to the function object built for this node.
        /// </summary>
        public Root FunctionConnectedTo;
        private readonly List<RootDefinition> _expressions = new List<RootDefinition>();
        public readonly List<NodeRoot> ChildFunctions = new List<NodeRoot>();
        public string Name;
        public string StringFunctionText;
        public int Line;
        public string ForeachDefinition;
        public Dictionary<string, object> ValuesToInsert { get; private set; }
        public Debugging Debugging { get; private set; }
        private readonly FileExporterValueFormat _fileExporterValueFormat;
        /// <summary>
        /// Result of the last evaluated Condition; stays false until GetValueOfCondition finds a
        /// Condition definition.
        /// </summary>
        private bool _lastConditionResult;

        public NodeRoot(NodeRoot parent, Dictionary<string, object> valuesToInsert, Debugging debugging, FileExporterValueFormat fileExporterValueFormat)
        {
            ValuesToInsert = valuesToInsert;
            Debugging = debugging;
            _fileExporterValueFormat = fileExporterValueFormat;
            Parent = parent;
        }

        public bool HasExpressions
        {
            get { return _expressions.Count != 0; }
        }

        public void AddFunction(NodeRoot root)
        {
            // Null children are ignored; an added node is re-parented to this one.
            if (root != null)
            {
                ChildFunctions.Add(root);
                root.Parent = this;
            }
        }

        public void AddDefinition(RootDefinition def)
        {
            _expressions.Add(def);
        }

        public string GetValueOfFileExporterValue(FileExporterValue getValue)
        {
            return UniversalFunctions.Functions.FileExporter.Control.ValueFormatController.GetStringFormValue(getValue,
                                                                                                        _fileExporterValueFormat);
        }

        public FileExporterValue GetValueOfFcall(string def, List<FileExporterValue> parms)
        {
            var getValueOfFcall = FunctionCaller.GetValueOfFcall(def, parms);
            if (getValueOfFcall == null)
            {
                throw new Exception(string.Format("Could not call function: {0} make sure you spelled the function name correctly", def));
            }
            return getValueOfFcall;
        }

        public bool LastConditionResult()
        {
            return _lastConditionResult;
        }

        public bool GetValueOfCondition()
        {
            // Only the first definition named exactly "Condition" (case-sensitive) is evaluated,
            // because the loop returns on its first item and the LINQ chain is lazy.
            foreach (
                var value in
                    _expressions.Where(d => d.Name.Equals("Condition"))
                                .Select(d => d.Expression)
                                .Select(e => e.GetValue()))
            {
                _lastConditionResult = value.GetBoolValue();
                return value.GetBoolValue();
            }
            // Without a Condition the node counts as true, but _lastConditionResult is left as it
            // was.
            return true;
        }

        /// <summary>
        /// Walks backward from node through earlier siblings, collecting ElseIf nodes and stopping
        /// at the nearest If, which is included; other names are passed over. For children [If,
        /// StringFunction, ElseIf, Else] and node Else, it returns [ElseIf, If]. Returns null if
        /// node is not a child or no If precedes it.
        /// </summary>
        public List<NodeRoot> GetAllIfAndElseRightSiblings(NodeRoot node)
        {
            var result = new List<NodeRoot>();

            for (int index = 0; index < ChildFunctions.Count; index++)
            {
                if (ChildFunctions[index] == node)
                {
                    for (var j = index - 1; j >= 0; j--)
                    {
                        var nodeRoot = ChildFunctions[j];
                        if (nodeRoot.Name.ToUpperInvariant() == "ElseIf".ToUpperInvariant())
                        {
                            result.Add(nodeRoot);
                        }
                        else if (nodeRoot.Name.ToUpperInvariant() == "If".ToUpperInvariant())
                        {
                            result.Add(nodeRoot);
                            return result;
                        }
                    }
                }
            }

            return null;
        }
    }
}
