/*
 * Replaces the placeholders $[CURRENT_ITEM], $[CURRENT_COLUMN] and $[CURRENT_ROW], in any letter
 * case, with the right-clicked item's UID, column UID and row number from the event. For example,
 * "WHERE LineNum = $[current_row]" with Row 3 becomes "WHERE LineNum = 3". Input without a
 * placeholder is returned unchanged.
 */
using System.Text.RegularExpressions;
using SBO.UI.Events;

namespace RightClickMenuCreator.Control
{
    public static class KeyWordController
    {
        public static string ReplaceItem(string input, B1RightClickEvent pVal)
        {
            if (Regex.IsMatch(input, @"\$\[CURRENT_ITEM\]", RegexOptions.IgnoreCase))
            {
                input = Regex.Replace(input, @"\$\[CURRENT_ITEM\]", pVal.ItemUid, RegexOptions.IgnoreCase);
            }
            return input;
        }

        public static string ReplaceColumn(string input, B1RightClickEvent pVal)
        {
            if (Regex.IsMatch(input, @"\$\[CURRENT_COLUMN\]", RegexOptions.IgnoreCase))
            {
                input = Regex.Replace(input, @"\$\[CURRENT_COLUMN\]", pVal.ColUid, RegexOptions.IgnoreCase);
            }
            return input;
        }

        public static string ReplaceRow(string input, B1RightClickEvent pVal)
        {
            if (Regex.IsMatch(input, @"\$\[CURRENT_ROW\]", RegexOptions.IgnoreCase))
            {
                input = Regex.Replace(input, @"\$\[CURRENT_ROW\]", pVal.Row.ToString(), RegexOptions.IgnoreCase);
            }
            return input;
        }
    }
}
