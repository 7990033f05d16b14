/*
 * Abstract base of every script tree node. Each node holds the NodeRoot shared across the tree,
 * which resolves variables, function calls and activation arguments and receives logging, and each
 * must produce a Value from GetValue.
 */
using UniversalFunctions.Functions.Macro.Scripter.Control;

namespace UniversalFunctions.Functions.Macro.Scripter.Model
{
    public abstract class RootExpression
    {
        #region Constructors

        protected RootExpression(NodeRoot nodeRoot)
        {
            NodeRoot = nodeRoot;
        }

        #endregion

        #region Protected Members

        protected readonly NodeRoot NodeRoot;

        #endregion

        #region Abstract & Overrides

        public abstract Value GetValue();

        #endregion

        #region Protected Methods

        protected void Log(string err)
        {
            NodeRoot.Log("Error: " + err);
        }

        #endregion
    }
}
