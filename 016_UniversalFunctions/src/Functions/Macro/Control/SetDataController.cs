/*
 * Writes values into form items and into matrix or grid cells for the SET and BLANK macro
 * commands. SetCommand splits off item, value and optional type and resolves the value. It then
 * hands whole items to SetCommandOldStyle, which acts by item type: clicking buttons, folders and
 * links, checking boxes, selecting combo values or writing converted text. Cells are written
 * through SetCellValue, which takes the row from the keyword or falls back to the event's
 * TargetRow.
 */
using System;
using System.Globalization;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.FormItems;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Control
{
    public static class SetDataController
    {
        /// <summary>
        /// SET: arguments is "item|value[|type]". The item is a keyword ($[$item.col.type] or
        /// $[$item.col.type.row]) or, in the old style, a plain item uid. A value holding keywords
        /// or starting with "SQL:" is resolved first. In a matrix or grid the row is the keyword's
        /// row, else the row of the event.
        /// </summary>
        public static void SetCommand(IFunctionActivationArguments activationArguments, B1Form form, string arguments)
        {
            // Without any '|' the command does nothing. The first '|' ends the item and the last
            // '|' in the rest starts the type. So "7|x|NUMBER" gives item "7", value "x" and type
            // "NUMBER", while "7|a|b" reads "b" as the type.
            var separator = arguments.IndexOf('|');
            if (separator < 0) return;

            var keyword = arguments.Substring(0, separator).Trim();
            var value = arguments.Substring(separator + 1);
            var valueType = string.Empty;
            var typeSeparator = value.LastIndexOf('|');
            if (typeSeparator >= 0)
            {
                valueType = value.Substring(typeSeparator + 1).Trim();
                value = value.Substring(0, typeSeparator);
            }
            value = value.Trim();

            if (value.Contains("$") || value.ToUpperInvariant().StartsWith("SQL:"))
            {
                value = UniversalFunctions.Control.UniversalFunctionController.GetSqlValuesToSet(activationArguments.CurrentForm, activationArguments.CommonEvent.TargetRow, value, activationArguments);
                value = DynamicItemData.ReplaceDynamicKeywordsWithData(activationArguments.CommonEvent.TargetRow, activationArguments.CurrentForm, value, DynamicItemDataOutputStyle.DisplayValue, activationArguments.CommonEvent.FormDataObjectKey);
            }

            string original, itemUid, column, type, row;
            DynamicItemData.GetItemColumnAndTypeByKeyword(keyword, out original, out itemUid, out column, out type, out row);

            // No item uid from the parser means the old-style plain-uid syntax. The argument is
            // rebuilt with the resolved value, and the type is appended only when one was given.
            if (itemUid == string.Empty)
            {
                SetCommandOldStyle(form, keyword + "|" + value + (valueType == string.Empty ? string.Empty : "|" + valueType));
                return;
            }

            // Column "0" addresses the whole item. An explicit type is used when present;
            // otherwise the keyword's own type is passed as the value type.
            if (column == "0")
            {
                SetCommandOldStyle(form, itemUid + "|" + value + "|" + (valueType == string.Empty ? type : valueType));
                return;
            }

            SetCellValue(activationArguments, form, itemUid, column, row, value);
        }

        /// <summary>
        /// BLANK: arguments is an item keyword or uid; the edit text or cell gets an empty value.
        /// </summary>
        public static void BlankCommand(IFunctionActivationArguments activationArguments, string arguments)
        {
            var form = activationArguments.CurrentForm;
            string original, itemUid, column, type, row;
            DynamicItemData.GetItemColumnAndTypeByKeyword(arguments.Trim(), out original, out itemUid, out column, out type, out row);

            // When the argument is not a keyword, the trimmed argument itself is used as the item
            // uid; an empty argument does nothing.
            if (itemUid == string.Empty)
                itemUid = arguments.Trim();

            if (itemUid == string.Empty) return;

            // An empty or "0" column targets the item's edit text; any other column is treated as
            // a cell.
            if (column == string.Empty || column == "0")
                form.EditTexts[itemUid].Value = string.Empty;
            else
                SetCellValue(activationArguments, form, itemUid, column, row, string.Empty);
        }

        private static void SetCellValue(IFunctionActivationArguments activationArguments, B1Form form, string itemUid, string column, string row, string value)
        {
            int rowIndex;
            // The row is parsed with invariant culture. An empty or non-numeric row, e.g. "" or
            // "x", falls back to TargetRow, while "3" gives row 3.
            if (!int.TryParse(row, NumberStyles.Integer, CultureInfo.InvariantCulture, out rowIndex))
                rowIndex = activationArguments.CommonEvent.TargetRow;

            // Matrix cells are written through the column, and grid cells through the grid's
            // DataTable (column first, then row). Every other item type is written as an edit
            // text, and column and row are ignored.
            switch (form.Items[itemUid].Type)
            {
                case SAPbouiCOM.BoFormItemTypes.it_MATRIX:
                    form.Matrixes[itemUid].Columns[column].SetValue(rowIndex, value);
                    break;
                case SAPbouiCOM.BoFormItemTypes.it_GRID:
                    form.Grids[itemUid].DataTable.SetValue(column, rowIndex, value);
                    break;
                default:
                    form.EditTexts[itemUid].Value = value;
                    break;
            }
        }

        private static void SetCommandOldStyle(B1Form currentForm, string arguments)
        {
            try
            {
                // Freeze comes first, so each exit unfreezes. The path that acts on the item and
                // the wrong-part-count path unfreeze directly, and the catch unfreezes before
                // rethrowing. The path that acts on the item also restores the original pane.
                currentForm.Freeze();
                var origPane = currentForm.PaneLevel;
                var argument = arguments.Split(new[] { '|' });
                if (argument.Length == 2 || argument.Length == 3)  //member and value
                {
                    var argMember = argument[0].Trim();
                    var argValue = argument[1].Trim();
                    // Without a third part the type is "0", which matches no conversion case, so
                    // the text is written as it is.
                    var argValueType = "0";

                    if (argument.Length == 3)
                        argValueType = argument[2].Trim();

                    var item = currentForm.Items[argMember];

                    // The switch to the item's pane happens before the type switch, and the
                    // starting pane is set back after it.
                    currentForm.PaneLevel = item.FromPane;

                    switch (item.Type)
                    {
                        case SAPbouiCOM.BoFormItemTypes.it_BUTTON:
                            item.Click();
                            break;

                        case SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX:
                            var cb = currentForm.CheckBoxes[item.UniqueID];
                            // A value equal to neither ValOn nor ValOff leaves the box unchanged.
                            // The state is written only when it differs from the requested one.
                            if (argValue == cb.ValOn)
                            {
                                if (!cb.Checked)
                                    cb.Checked = true;
                            }
                            else if (argValue == cb.ValOff)
                            {
                                if (cb.Checked)
                                    cb.Checked = false;
                            }
                            break;

                        case SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX:
                            if (argValue != string.Empty)
                                currentForm.ComboBoxes[item.UniqueID].SelectByValue(argValue);
                            break;

                        case SAPbouiCOM.BoFormItemTypes.it_EDIT:
                        case SAPbouiCOM.BoFormItemTypes.it_EXTEDIT:
                            // An empty value clicks the edit field instead of writing to it.
                            if (argValue != string.Empty)
                            {
                                var str = argValueType.ToUpperInvariant();
                                switch (str)
                                {
                                    case "DATE":
                                        DateTime date;
                                        // DATE accepts yyyy-MM-dd first and then yyyyMMdd. Text
                                        // matching neither format makes ParseExact throw, and the
                                        // catch unfreezes and rethrows. CURRENCY and NUMBER parse
                                        // with invariant culture, so the decimal separator is '.'.
                                        if (!DateTime.TryParseExact(argValue, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                                        {
                                            date = DateTime.ParseExact(argValue, "yyyyMMdd", CultureInfo.InvariantCulture);
                                        }
                                        currentForm.EditTexts[item.UniqueID].ValueAsDateTime = date;
                                        break;

                                    case "CURRENCY":
                                        var dbl = Convert.ToDouble(argValue, CultureInfo.InvariantCulture);
                                        currentForm.EditTexts[item.UniqueID].ValueAsDouble = dbl;
                                        break;

                                    case "NUMBER":
                                        currentForm.EditTexts[item.UniqueID].ValueAsInteger = Convert.ToInt32(argValue, CultureInfo.InvariantCulture);
                                        break;

                                    default:
                                        currentForm.EditTexts[item.UniqueID].Value = argValue;
                                        break;
                                }
                            }
                            else
                                item.Click();
                            break;

                        case SAPbouiCOM.BoFormItemTypes.it_FOLDER:
                            item.Click();
                            break;

                        case SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON:
                            item.Click();
                            break;

                        case SAPbouiCOM.BoFormItemTypes.it_PANE_COMBO_BOX:
                            currentForm.PaneComboBoxes[item.UniqueID].SelectByValue(argValue);
                            break;

                        case SAPbouiCOM.BoFormItemTypes.it_PICTURE:
                            currentForm.PictureBoxes[item.UniqueID].Picture = argValue;
                            break;
                    }
                    currentForm.PaneLevel = origPane;
                    currentForm.UnFreeze();
                }
                else
                    currentForm.UnFreeze();
            }
            catch
            {
                currentForm.UnFreeze();
                throw;
            }
        }
    }
}
