namespace UniversalFunctions.Functions.Macro.Scripter.Functions
{
    using UniversalFunctions.Functions.Macro.Scripter.Control;

    /// <summary>
    /// The while.
    /// </summary>
    /// <remarks>
    /// Important: <see cref="Conditional"/>
    /// </remarks>
    public class While : Conditional
    {
        /// <summary>
        /// The script name.
        /// </summary>
        internal const string ScriptName = nameof(While);

        /// <summary>
        /// Initializes a new instance of the <see cref="While"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        public While(NodeRoot node) : base(node)
        {
        }

        /// <inheritdoc />
        public override bool WantToDoSomething()
        {
            // Pauses and evaluates the condition once. DoWork evaluates it again before the first
            // pass, so the condition runs twice before the body.
            this.Debugging.Pause(this.Node.Line);
            return this.Node.GetValueOfCondition();
        }

        /// <inheritdoc />
        public override void DoWork()
        {
            // The loop itself never pauses; stops inside come from the children and their
            // conditions.
            while (this.Node.GetValueOfCondition())
            {
                int line;
                if (!this.CheckFirstExpressions(out line))
                {
                    // With no children, each pass only updates the node's own expressions and then
                    // re-tests the condition.
                    continue;
                }

                foreach (var child in this.Childs)
                {
                    line = this.UpdateMiddelExpressions(line, child.Node.Line);

                    // If the node wants to do something, it wants to write
                    if (child.WantToDoSomething())
                    {
                        child.DoWork();
                    }
                }

                this.UpdateLastExpressions();
            }
        }

        /// <inheritdoc />
        public override string GetFullText()
        {
            return this.Node.UniversalFunctionModified;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return "While Line: " + this.Node.Line;
        }
    }
}
