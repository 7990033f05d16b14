/*
 * Script node for a dynamic keyword. Each evaluation first lets StoreHelper substitute store
 * references in the keyword text. DynamicItemData then fills the remaining keywords from the
 * current form, its target row and its form data object key, and the resulting text is returned as
 * a Value.
 */
using UniversalFunctions.Functions.Macro.Scripter.Control;

namespace UniversalFunctions.Functions.Macro.Scripter.Model
{
    public class DynamicKeywordExpression : RootExpression
    {
        #region Constructors

        public DynamicKeywordExpression(NodeRoot nodeRoot, string dynamicKeyword)
            : base(nodeRoot)
        {
            _dynamicKeyword = dynamicKeyword;
        }

        #endregion

        #region Private members

        private readonly string _dynamicKeyword;

        #endregion

        #region Overrides

        public override Value GetValue()
        {
            // Activation arguments are read from the shared NodeRoot at evaluation time, so the
            // result reflects the form's state at that moment, not at parse time.
            var iActivationArguments = NodeRoot.ActivationsArguments;
            var replacedWithStoreKeyword = UniversalFunctions.Functions.Macro.Scripter.Helpers.StoreHelper.ReplaceStoreWithValue(_dynamicKeyword);
            return new Value(
                SBO.Businesslogic.DynamicItemData.ReplaceDynamicKeywordsWithData(iActivationArguments.CommonEvent.TargetRow, iActivationArguments.CurrentForm, replacedWithStoreKeyword, SBO.Businesslogic.DynamicItemDataOutputStyle.FormatedValueOrEmpty, iActivationArguments.CommonEvent.FormDataObjectKey));
        }
        #endregion
    }
}
