/*
 * Clicks or double-clicks form items named by a macro argument of the form "item" or
 * "item|modifier". ClickCommand parses the item keyword and clicks the whole item when the column
 * is "0". Matrix or grid cells go to the row-aware handlers, together with the
 * ROWHEADER/ROWSHEADER keywords and the optional keyboard modifier. A plain item uid is clicked
 * directly. SetCorrectRowsHeaderColumn maps the row-header keywords to the column id each item
 * type expects.
 */
using SBO.Businesslogic;
using SBO.UI.FormItems;
using SAPbouiCOM;
using UniversalFunctions.Control;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Control
{
    public static partial class ClickController
    {
        public static void ClickCommand(IFunctionActivationArguments activationArguments, string arguments, bool doubleClick)
        {
            // -1 means no modifier was given. It stays -1 unless there are exactly two parts and
            // the second names a known modifier.
            int modifier = -1;

            var argumentParts = arguments.Trim().Split(new[] { '|' });

            int numberOfArguments = argumentParts.Length;

            if (numberOfArguments == 2)
                modifier = GetModifier(argumentParts, modifier);

            string itemKeyword = argumentParts[0].Trim();

            string type;
            string uniqueId;
            string column;
            string originalValue;
            string rowuid;

            DynamicItemData.GetItemColumnAndTypeByKeyword(itemKeyword, out originalValue, out uniqueId, out column, out type, out rowuid);

            if (uniqueId != string.Empty)
            {
                B1Item item = activationArguments.CurrentForm.Items[uniqueId];

                if (column == "0")
                {
                    item.Click(doubleClick);
                    return;
                }

                var itemType = item.Type;
                if (rowuid != string.Empty)
                {
                    HandleWhereRowWasSpecifiedInTheDyanmicSyntax(activationArguments, doubleClick, column, "ROWHEADER", "ROWSHEADER", itemType, rowuid, item, modifier);
                    return;
                }
                HandleWithoutRowSpecified(activationArguments, doubleClick, column, "ROWHEADER", "ROWSHEADER", itemType, item, modifier);
            }
            else
            {
                // When the keyword parser yields no item uid, the whole trimmed argument,
                // including any '|' part, is taken as the item uid.
                var itemNameRaw = arguments.Trim();
                activationArguments.CurrentForm.Items[itemNameRaw].Click(doubleClick);
            }
        }

        private static int GetModifier(string[] argumentParts, int modifier)
        {
            // Matching ignores case. An unknown name returns the incoming value unchanged, e.g.
            // "CTRLX" leaves -1.
            switch (argumentParts[1].ToUpperInvariant())
            {
                case "NONE":
                    modifier = (int)BoModifiers.mt_None;
                    break;

                case "CTRL":
                    modifier = (int)BoModifiers.mt_CTRL;
                    break;

                case "ALT":
                    modifier = (int)BoModifiers.mt_ALT;
                    break;

                case "SHIFT":
                    modifier = (int)BoModifiers.mt_SHIFT;
                    break;
            }
            return modifier;
        }

        private static string SetCorrectRowsHeaderColumn(IFunctionActivationArguments activationArguments, string column, string rowheaderKeyword, string rowheaderKeywordAlternative, BoFormItemTypes itemType)
        {
            // Either keyword matches regardless of case. For example, "rowsheader" on a matrix
            // gives "39" on form type 60213 and "0" on other forms, and on a grid it gives
            // "RowsHeader". On any other item type the column is returned unchanged.
            if (column.ToUpperInvariant() == rowheaderKeyword.ToUpperInvariant() || column.ToUpperInvariant() == rowheaderKeywordAlternative.ToUpperInvariant())
            {
                if (itemType == BoFormItemTypes.it_MATRIX)
                {
                    string formType = activationArguments.CurrentForm.TypeEx;
                    if (formType == "60213")
                        column = "39";
                    else
                        column = "0";
                }
                else
                {
                    if (itemType == BoFormItemTypes.it_GRID)
                        column = "RowsHeader";
                }
            }
            return column;
        }
    }
}
