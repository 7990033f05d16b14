/*
 * Constant node: the Value is built once when the node is created, from raw text or from a ready
 * Value, and every GetValue returns that same instance.
 */
using UniversalFunctions.Functions.Macro.Scripter.Control;

namespace UniversalFunctions.Functions.Macro.Scripter.Model
{
    public class LiteralExpression : RootExpression
    {
        #region Constructors

        public LiteralExpression(NodeRoot nodeRoot, string val)
            : base(nodeRoot)
        {
            _val = new Value(val);
        }

        public LiteralExpression(NodeRoot nodeRoot, Value val)
            : base(nodeRoot)
        {
            _val = val;
        }

        #endregion

        #region Private members

        private readonly Value _val;

        #endregion

        #region Overrides

        public override Value GetValue()
        {
            return _val;
        }

        #endregion
    }
}
