namespace UniversalFunctions.Functions.Macro.Scripter.Functions
{
    using UniversalFunctions.Functions.Macro.Scripter.Control;
    using UniversalFunctions.Functions.Macro.Scripter.Helpers;

    /// <summary>
    /// The universal function.
    /// </summary>
    public class UniversalFunction : Root
    {
        /// <summary>
        /// The script name.
        /// </summary>
        internal const string ScriptName = nameof(UniversalFunction);

        /// <summary>
        /// Initializes a new instance of the <see cref="UniversalFunction"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        public UniversalFunction(NodeRoot node) : base(node)
        {
        }

        /// <inheritdoc />
        public override bool WantToDoSomething()
        {
            // A call always runs once its parent decides to run it.
            return true;
        }

        /// <inheritdoc />
        public override void DoWork()
        {
            this.Debugging.Pause(this.Node.Line);

            // The prefix test is case-insensitive. A Transfer call gets store names without "@";
            // any other call gets the store values, with semicolons replaced by
            // SemicolonIdentifier.
            var newFunc = this.Node.UniversalFunction;

            // New functions can be added here as well
            if (newFunc.ToUpperInvariant().StartsWith("Transfer".ToUpperInvariant()))
            {
                newFunc = StoreHelper.ReplaceStoreTransfer(newFunc);
            }
            else
            {
                newFunc = StoreHelper.ReplaceStoreWithValuePreCallingActivateMacro(newFunc);
            }

            // The log shows real semicolons; the executor gets the text with SemicolonIdentifier.
            this.Debugging.Log("Executing: " + newFunc.Replace(StoreHelper.SemicolonIdentifier, ";"));
            // Kept so GetFullText returns the text that was actually run.
            this.Node.UniversalFunctionModified = newFunc;
            this.UniversalFunctionExecutor(this.Node.ActivationsArguments, newFunc);
        }

        /// <inheritdoc />
        public override string GetFullText()
        {
            return this.Node.UniversalFunctionModified;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return "UniversalFunction Line: " + this.Node.Line;
        }
    }
}
