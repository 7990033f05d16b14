/*
 * Variable reference node: each evaluation asks NodeRoot.GetValueOfId for the stored id, so it
 * yields the variable's value at that moment rather than at parse time.
 */
using UniversalFunctions.Functions.Macro.Scripter.Control;

namespace UniversalFunctions.Functions.Macro.Scripter.Model
{
    public class VariableExpression : RootExpression
    {
        #region Constructors

        public VariableExpression(NodeRoot nodeRoot, string id)
            : base(nodeRoot)
        {
            Id = id;
        }

        #endregion

        #region Public Properties

        private string Id { get; set; }

        #endregion

        #region Overrides

        public override Value GetValue()
        {
            return NodeRoot.GetValueOfId(Id);
        }

        #endregion
    }
}
