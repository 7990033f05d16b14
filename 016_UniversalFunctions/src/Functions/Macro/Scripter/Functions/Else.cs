namespace UniversalFunctions.Functions.Macro.Scripter.Functions
{
    using System.Linq;

    using UniversalFunctions.Functions.Macro.Scripter.Control;

    /// <summary>
    /// The else.
    /// </summary>
    /// <remarks>
    /// Important: <see cref="Conditional"/>
    /// </remarks>
    public class Else : Conditional
    {
        /// <summary>
        /// The script name.
        /// </summary>
        internal const string ScriptName = nameof(Else);

        /// <summary>
        /// Initializes a new instance of the <see cref="Else"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        public Else(NodeRoot node) : base(node)
        {
        }

        /// <inheritdoc />
        public override bool WantToDoSomething()
        {
            // Pauses on every evaluation, also when an earlier branch already ran.
            Debugging.Pause(this.Node.Line);

            // If no previous if/else if -condition has succeeded
            if (!this.Node.Parent.GetAllIfAndElseRightSiblings(this.Node).All(nodeRoot => !nodeRoot.LastConditionResult()))
                return false;

            // Else has no condition: it runs whenever every earlier sibling failed.
            var wantToDo = this.Childs.Any(root => root.WantToDoSomething());

            // With no child to run, own expressions alone still make the branch run.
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
            return "Else Line: " + this.Node.Line;
        }
    }
}
