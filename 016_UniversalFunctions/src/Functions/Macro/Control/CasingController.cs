/*
 * Reads the current text of the target, changes its case, and writes it back through
 * SetDataController only when the text actually changed. The target is either a dynamic keyword,
 * which is read through DynamicItemData at the event's row, or a plain item uid, which is read as
 * an edit text. The write-back target is rebuilt from the parsed parts of the keyword.
 */
using System.Globalization;
using SBO.Businesslogic;
using UniversalFunctions.Functions.Macro.Model;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Control
{
    /// <summary>
    /// UPPERCASE, LOWERCASE and FIRSTCASE: changes the casing of the text in an edit text or a
    /// matrix or grid cell named by a keyword ($[$item.col.0]) or an item uid.
    /// </summary>
    public static class CasingController
    {
        public static void CasingCommand(IFunctionActivationArguments activationArguments, string arguments, Case casing)
        {
            var keyword = arguments.Trim();
            string original, itemUid, column, type, row;
            DynamicItemData.GetItemColumnAndTypeByKeyword(keyword, out original, out itemUid, out column, out type, out row);

            string value;
            // An empty item uid means the argument was not a keyword, so it is taken as an edit
            // text uid with column "0".
            if (itemUid == string.Empty)
            {
                itemUid = keyword;
                column = "0";
                value = activationArguments.CurrentForm.EditTexts[itemUid].Value;
            }
            else
            {
                value = DynamicItemData.ReplaceDynamicKeywordsWithData(activationArguments.CommonEvent.TargetRow, activationArguments.CurrentForm, original, DynamicItemDataOutputStyle.DisplayValue, activationArguments.CommonEvent.FormDataObjectKey);
            }

            var newValue = ChangeCase(value, casing);
            // Skipping an unchanged value avoids a needless write and whatever the set triggers on
            // the form.
            if (newValue == value) return;

            var target = column == string.Empty || column == "0" ? itemUid : "$[$" + itemUid + "." + column + ".0" + (row == string.Empty ? string.Empty : "." + row) + "]";
            SetDataController.SetCommand(activationArguments, activationArguments.CurrentForm, target + "|" + newValue);
        }

        private static string ChangeCase(string value, Case casing)
        {
            switch (casing)
            {
                case Case.Uppercase:
                    return value.ToUpper(CultureInfo.CurrentCulture);
                case Case.Lowercase:
                    return value.ToLower(CultureInfo.CurrentCulture);
                default:
                    // Lowercasing first is needed because ToTitleCase leaves all-uppercase words
                    // alone: "HELLO wORLD" becomes "hello world" and then "Hello World".
                    return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(value.ToLower(CultureInfo.CurrentCulture));
            }
        }
    }
}
