namespace UniversalFunctions.Functions.Macro.Scripter.Functions
{
    using System.Linq;

    using UniversalFunctions.Functions.Macro.Scripter.Control;

    /// <summary>
    /// The script.
    /// </summary>
    public class Script : Root
    {
        /// <summary>
        /// The script name.
        /// </summary>
        internal const string ScriptName = nameof(Script);

        /// <summary>
        /// Initializes a new instance of the <see cref="Script"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        public Script(NodeRoot node) : base(node)
        {
        }

        /// <inheritdoc />
        public override bool WantToDoSomething()
        {
            // The script itself has no condition; it runs when any top-level child wants to.
            return this.Childs.Any(x => x.WantToDoSomething());
        }

        /// <inheritdoc />
        public override string GetFullText()
        {
            // Returns the node text as parsed, not the store-substituted text.
            return this.Node.UniversalFunction;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return "Script Line: " + this.Node.Line;
        }
    }
}
