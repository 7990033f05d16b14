/*
 * Holds one parsed block of a macro script: its definitions, its child blocks and a link to its
 * parent, together forming a tree. A condition comes from the definition named "Condition". An
 * assignment evaluates a non-declare, non-condition definition and stores the result as a literal
 * on the matching declare, which is looked up in DataStore. Function calls go to FunctionCaller
 * with this node's activation arguments. Debugging receives log messages and a pause for each
 * assignment line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniversalFunctions.Functions.Macro.Scripter.Helpers;
using UniversalFunctions.Functions.Macro.Scripter.Model;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Scripter.Control
{
    public class NodeRoot
    {
        /// <summary>
        /// Kept in the order they were added; the Update methods below filter them by Line.
        /// </summary>
        private readonly List<RootDefinition> _expressions = new List<RootDefinition>();
        public readonly List<NodeRoot> ChildFunctions = new List<NodeRoot>();
        public NodeRoot Parent;
        public string Name;
        private bool _lastConditionResult;

        public IFunctionActivationArguments ActivationsArguments { get; set; }

        public Debugging Debugging { get; private set; }
        public Action<IFunctionActivationArguments, string> UniversalFunctionExecutor { get; set; }

        public string UniversalFunction;
        public string UniversalFunctionModified;

        public int Line;

        public NodeRoot(NodeRoot parent,IFunctionActivationArguments activationsArguments, Debugging debugging, Action<IFunctionActivationArguments, string> universalFunctionExecutor)
        {
            ActivationsArguments = activationsArguments;
            Debugging = debugging;
            UniversalFunctionExecutor = universalFunctionExecutor;
            Parent = parent;
        }

        public void Log(string err)
        {
            Debugging.Log(err);
        }

        public bool HasExpressions
        {
            get { return _expressions.Count != 0; }
        }

        public void AddDefinition(RootDefinition def)
        {
            _expressions.Add(def);
        }

        /// <summary>
        /// Null children are ignored, and the child's Parent is overwritten so it points at the
        /// node it was last added to.
        /// </summary>
        public void AddFunction(NodeRoot root)
        {
            if (root != null)
            {
                ChildFunctions.Add(root);
                root.Parent = this;
            }
        }

        /// <summary>
        /// Matches names case-insensitively among declares in DataStore. When none matches, the
        /// search repeats through each ancestor, and the root logs and returns null.
        /// </summary>
        public Value GetValueOfId(string def)
        {
            foreach (var element in DataStore.GetDefinitions)
            {
                if(element.Name.ToUpperInvariant().Equals(def.ToUpperInvariant()) && element.IsDeclare)
                    return element.Expression.GetValue();
            }

            if (Parent != null)
                return Parent.GetValueOfId(def);
            Log("No definition of variable "+def);

            return null;
        }

        public bool GetValueOfCondition()
        {
            // Uses only the first definition named exactly "Condition" and records its result for
            // LastConditionResult. With no such definition it returns true and leaves the recorded
            // result unchanged.
            foreach (var element in from element in _expressions where element.Name.Equals("Condition") select element.Expression into e select e.GetValue())
            {
                _lastConditionResult = element.GetBoolValue();
                return element.GetBoolValue();
            }
            return true;
        }

        public bool LastConditionResult()
        {
            return _lastConditionResult;
        }

        public void UpdateExpressions(Debugging debugging)
        {
            foreach (var variable in from RootDefinition e in _expressions where !e.IsDeclare && !e.IsCondition select e)
            {
                var rootStatementById = GetDeclareById(variable.Name);
                if (rootStatementById != null)
                    rootStatementById.UpdateExpression(UpdateNodeExpression(this,rootStatementById.Name, variable,debugging));
                else
                    Log("Could not find a declare for: " + variable.Name);
            }
        }

        public void UpdateExpressions(int start, int end, Debugging debugging)
        {
            foreach (var variable in from RootDefinition e in _expressions where !e.IsDeclare && !e.IsCondition && e.Line >= start && e.Line < end select e)
            {
                var rootStatementById = GetDeclareById(variable.Name);
                if (rootStatementById != null)
                    rootStatementById.UpdateExpression(UpdateNodeExpression(this, rootStatementById.Name, variable,debugging));
                else
                    Log("Could not find a declare for: " + variable.Name);
            }
        }

        public void UpdateLastExpressions(int end, Debugging debugging)
        {
            // Only lines strictly after end are applied, so with end 7 the first line handled is
            // 8.
            foreach (var variable in from RootDefinition e in _expressions where !e.IsDeclare && !e.IsCondition && e.Line > end select e)
            {
                var rootStatementById = GetDeclareById(variable.Name);
                if (rootStatementById != null)
                    rootStatementById.UpdateExpression(UpdateNodeExpression(this, rootStatementById.Name, variable,debugging));
                else
                    Log("Could not find a declare for: " + variable.Name);
            }
        }

        private RootExpression UpdateNodeExpression(NodeRoot nodeRoot, string name, RootDefinition merge, Debugging debugging)
        {
            // The pause is requested before the right-hand side is evaluated and before the
            // declare is changed.
            debugging.Pause(merge.Line);
            var retval = merge.Expression.GetValue();
            
            // Storing a literal fixes the evaluated value, so later changes to variables the
            // expression used do not alter it.
            return new LiteralExpression(nodeRoot,retval);
        }

        /// <summary>
        /// Uses the same case-insensitive, ancestor-walking search as GetValueOfId, but returns the
        /// declaration itself so its expression can be replaced.
        /// </summary>
        private RootDefinition GetDeclareById(string def)
        {
            foreach (var element in from element in DataStore.GetDefinitions where element.Name.ToUpperInvariant().Equals(def.ToUpperInvariant()) && element.IsDeclare select element)
            {
                return element;
            }

            if (Parent != null)
                return Parent.GetDeclareById(def);
            Log("No definition of declare "+def);
            return null;
        }

        public Value GetValueOfFcall(string def, List<Value> parms)
        {
            return FunctionCaller.GetValueOfFcall(ActivationsArguments,def, parms);
        }

        /// <summary>
        /// Finds node among the children, then walks to lower indices collecting ElseIf blocks and
        /// skipping other names until it reaches an If, which is included and ends the search. For
        /// children If, ElseIf, While, Else, passing Else returns ElseIf then If. It returns null
        /// when node is not a child or no If precedes it.
        /// </summary>
        public List<NodeRoot> GetAllIfAndElseRightSiblings(NodeRoot node)
        {
            var retVal = new List<NodeRoot>();

            for (var index = 0; index < ChildFunctions.Count; index++)
            {
                if (ChildFunctions[index] == node)
                {

                    for (int i = index - 1; i >= 0; i--)
                    {
                        var root = ChildFunctions[i];
                        if (root.Name.ToUpperInvariant() == "ElseIf".ToUpperInvariant())
                        {
                            retVal.Add(root);
                            continue;
                        }
                        if (root.Name.ToUpperInvariant() == "If".ToUpperInvariant())
                        {
                            retVal.Add(root);
                            return retVal;
                        }
                    }
                }

            }

            return null;
        }

    }
}
