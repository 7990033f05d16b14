namespace UniversalFunctions.Functions.Macro.Scripter.Functions
{
    using System.Linq;

    using UniversalFunctions.Functions.Macro.Scripter.Control;

    /// <summary>
    /// Conditional parsable node.
    /// Base class of
    /// the <see cref="If"/>,
    /// the <see cref="ElseIf"/>,
    /// the <see cref="Else"/> and
    /// the <see cref="While"/> classes.
    /// </summary>
    public abstract class Conditional : Root
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Conditional"/> class.
        /// </summary>
        /// <param name="node">
        /// The node we are going to generate code for.
        /// </param>
        public Conditional(NodeRoot node) : base(node)
        {
        }

        /// <inheritdoc />
        public override void DoWork()
        {
            // This DoWork does not pause itself. For If, ElseIf and Else the pause happens in
            // WantToDoSomething, which the parent calls before DoWork.
            int line;
            if (!this.CheckFirstExpressions(out line))
            {
                return;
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

        /// <inheritdoc />
        public override bool WantToDoSomething()
        {
            // Only true when some child wants to run; If, ElseIf, Else and While override this.
            return this.Childs.Any(x => x.WantToDoSomething());
        }
    }
}
