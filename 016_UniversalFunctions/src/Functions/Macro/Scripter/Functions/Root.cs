namespace UniversalFunctions.Functions.Macro.Scripter.Functions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using UniversalFunctions.Functions.Macro.Scripter.Control;
    using UniversalFunctions.Functions.Macro.Scripter.Helpers;
    using UniversalFunctions.Model;

    /// <summary>
    /// A class that will be turned into functional code on run-time.
    /// </summary>
    public abstract class Root
    {
        /// <summary>
        /// A list of this Root's children functions.
        /// </summary>
        protected readonly List<Root> Childs;

        /// <summary>
        /// The current node.
        /// </summary>
        public readonly NodeRoot Node;

        /// <summary>
        /// The Debugging class for performing and debugging.
        /// </summary>
        public Debugging Debugging;

        /// <summary>
        /// A method delegate for running functions.
        /// </summary>
        public Action<IFunctionActivationArguments, string> UniversalFunctionExecutor;

        /// <summary>
        /// Initializes a new instance of the <see cref="Root" /> class.
        /// </summary>
        /// <param name="node"> The current node.</param>
        protected Root(NodeRoot node)
        {
            this.Node = node;
            this.Debugging = node.Debugging;
            this.UniversalFunctionExecutor = node.UniversalFunctionExecutor;

            this.Childs = new List<Root>();

            // Children are built recursively. Nodes for which LoadClasses returns null are
            // dropped, so Childs holds only runnable nodes.
            foreach (var child in
                node.ChildFunctions.Select(LoadClasses.CreateClassFromNode).Where(t => t != null))
            {
                this.Childs.Add(child);
            }
        }

        /// <summary>
        /// Check if this class wants to do something.
        /// </summary>
        /// <returns>Returns true if the class wants to do something, false otherwise.</returns>
        public abstract bool WantToDoSomething();

        /// <summary>
        /// Perform the work of this class.
        /// </summary>
        public virtual void DoWork()
        {
            this.Debugging.Pause(this.Node.Line);

            int line;
            if (!this.CheckFirstExpressions(out line))
            {
                return;
            }

            // Each child is asked WantToDoSomething right before it runs, so conditions see stores
            // changed by earlier siblings.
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

        /// <summary>
        /// Get the full text of this Class.
        /// </summary>
        /// <returns>Returns the full text.</returns>
        public abstract string GetFullText();

        /// <summary>
        /// Get all children of this class.
        /// </summary>
        /// <returns>Return all children.</returns>
        public IEnumerable<Root> GetChildren()
        {
            return this.Childs;
        }

        /// <summary>
        /// Check the first expression.
        /// </summary>
        /// <param name="line">
        /// The line.
        /// </param>
        /// <returns>
        /// Returns false if there are no children.
        /// </returns>
        protected bool CheckFirstExpressions(out int line)
        {
            // With no children, every expression of this node is updated at once. False tells the
            // caller to skip the child loop and UpdateLastExpressions.
            if (this.Childs.Count == 0)
            {
                this.UpdateAllExpressions();
                line = 0;
                return false;
            }

            // Childs is not empty here, so the first child exists.
            var firstNode = this.Childs.FirstOrDefault()?.Node;

            this.UpdateExpressions(this.Node.Line, firstNode.Line);
            line = firstNode.Line;
            return true;
        }

        /// <summary>
        /// Update the middle expressions.
        /// </summary>
        /// <param name="from">
        /// The from.
        /// </param>
        /// <param name="to">
        /// The to.
        /// </param>
        /// <returns>
        /// Returns the value of the middle.
        /// </returns>
        protected int UpdateMiddelExpressions(int from, int to)
        {
            // Returns "to" so the caller can chain it as the next range start.
            this.Node.UpdateExpressions(from, to, this.Debugging);
            return to;
        }

        /// <summary>
        /// Update all of the last expressions.
        /// </summary>
        protected void UpdateLastExpressions()
        {
            // Callers reach this only after CheckFirstExpressions returned true, so the last child
            // exists.
            this.Node.UpdateLastExpressions(this.Childs.LastOrDefault().Node.Line, this.Debugging);
        }

        /// <summary>
        /// Update all the expressions.
        /// </summary>
        /// <param name="from">
        /// The from index.
        /// </param>
        /// <param name="to">
        /// The to index.
        /// </param>
        private void UpdateExpressions(int from, int to)
        {
            this.Node.UpdateExpressions(from, to, this.Debugging);
        }

        /// <summary>
        /// Update all the expressions.
        /// </summary>
        private void UpdateAllExpressions()
        {
            this.Node.UpdateExpressions(this.Debugging);
        }
    }
}
