namespace UniversalFunctions.Functions.Macro.Scripter.Functions
{
    using System.Linq;

    using UniversalFunctions.Functions.Macro.Scripter.Control;

    /// <summary>
    /// The else if.
    /// </summary>
    /// <remarks>
    /// Important: <see cref="Conditional"/>
    /// </remarks>
    public class ElseIf : Conditional
    {
        /// <summary>
        /// The script name.
        /// </summary>
        internal const string ScriptName = nameof(ElseIf);

        /// <summary>
        /// Initializes a new instance of the <see cref="ElseIf"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        public ElseIf(NodeRoot node) : base(node)
        {
        }

        /// <inheritdoc />
        public override bool WantToDoSomething()
        {
            // Pauses before the sibling check, so the debugger stops on this line even when an
            // earlier branch already ran.
            Debugging.Pause(this.Node.Line);

            // If no previous if-condition has succeded, and exists only when a Else follows an If
            if (!this.Node.Parent.GetAllIfAndElseRightSiblings(this.Node).All(nodeRoot => !nodeRoot.LastConditionResult()))
                return false;

            // Reached only when no earlier If/ElseIf sibling succeeded, so the condition is not
            // evaluated otherwise.
            if (this.Node.GetValueOfCondition() == false)
            {
                return false;
            }

            var wantToDo = this.Childs.Any(root => root.WantToDoSomething());

            // A branch with no child to run but with its own expressions still runs, so those
            // expressions are updated.
            if (!wantToDo && this.Node.HasExpressions)
            {
                return true;
            }
            return wantToDo;
        }

        /// <inheritdoc />
        public override string GetFullText()
        {
            return this.Node.UniversalFunctionModified;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return "ElseIf Line: " + this.Node.Line;
        }
    }
}
