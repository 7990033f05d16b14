namespace UniversalFunctions.Functions.Macro.Scripter.Functions
{
    using System.Linq;

    using UniversalFunctions.Functions.Macro.Scripter.Control;

    /// <summary>
    /// The if.
    /// </summary>
    /// <remarks>
    /// Important: <see cref="Conditional"/>
    /// </remarks>
    internal class If : Conditional
    {
        /// <summary>
        /// The script name.
        /// </summary>
        internal const string ScriptName = nameof(If);

        /// <summary>
        /// Initializes a new instance of the <see cref="If"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        public If(NodeRoot node) : base(node)
        {
        }

        /// <inheritdoc />
        public override bool WantToDoSomething()
        {
            // Pauses before the condition is evaluated, so stores can be inspected first.
            Debugging.Pause(this.Node.Line);

            if (this.Node.GetValueOfCondition() == false)
            {
                return false;
            }

            var wantToDo = this.Childs.Any(root => root.WantToDoSomething());

            // A true If with no child to run still runs when it has its own expressions.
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
            return "If Line: " + this.Node.Line;
        }
    }
}
