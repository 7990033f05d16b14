/*
 * Applies a foreground or background colour to a form item, or to one column of a matrix or grid,
 * from a macro argument shaped as "keyword|colour". ColorCommand splits the argument and asks
 * GetColorToSet for the Color. It then resolves the keyword through DynamicItemData into an item
 * id and a column id on the current form. A column id of "0" targets the item itself, and any
 * other column id targets a matrix or grid column. The colour is written directly to the SAP UI
 * object's ForeColorEx or BackColorEx.
 */
using System;
using System.Drawing;
using SBO.QuariFen;
using SBO.Businesslogic;
using SBO.UI;
using UniversalFunctions.Functions.Macro.Model;
using UniversalFunctions.Model;

// ReSharper disable once CheckNamespace
namespace UniversalFunctions.Functions.Macro.Control
{
    public static class ColorController
    {
        /// <summary>
        /// Grey used for DISABLED when the add-on runs on a HANA connection.
        /// </summary>
        private static readonly Color ColorHana = Color.FromArgb(231, 231, 231);
        /// <summary>
        /// Grey used for DISABLED on non-HANA systems whose raw SBO version number is above 900046.
        /// </summary>
        private static readonly Color Color90 = Color.FromArgb(231, 231, 231);
        /// <summary>
        /// Pale blue used for DISABLED on non-HANA systems whose raw version number is 900046 or
        /// lower.
        /// </summary>
        private static readonly Color Color882 = Color.FromArgb(217, 229, 242);

        /// <summary>
        /// Does nothing unless the argument splits into exactly two parts and the keyword resolves
        /// to a non-empty item id; for example "keyword|Red|x" has three parts and is ignored
        /// without an error.
        /// </summary>
        public static void ColorCommand(IFunctionActivationArguments activationsArguments, string arguments, ColorType colorType)
        {
            string[] argumentParts = arguments.Split('|');
            if (argumentParts.Length == 2)
            {
                Color toSet = GetColorToSet(argumentParts);

                string originalValue;
                string itemUid;
                string columnUid;
                string type;
                string row;
                // Only itemUid and columnUid are used below; the other out values are discarded.
                DynamicItemData.GetItemColumnAndTypeByKeyword(argumentParts[0].Trim(), out originalValue, out itemUid, out columnUid, out type, out row);

                if (!string.IsNullOrEmpty(itemUid))
                {
                    // A column id other than "0" names a column inside a matrix or grid.
                    // Other item types are ignored in this branch.
                    if (columnUid != "0")
                    {
                        switch (activationsArguments.CurrentForm.Items[itemUid].Type)
                        {
                            case SAPbouiCOM.BoFormItemTypes.it_MATRIX:
                                switch (colorType)
                                {
                                    case ColorType.ForeColor:
                                        activationsArguments.CurrentForm.Matrixes[itemUid].Columns[columnUid].ForeColorEx = toSet;
                                        break;
                                    case ColorType.BackColor:
                                        activationsArguments.CurrentForm.Matrixes[itemUid].Columns[columnUid].BackColorEx = toSet;
                                        break;
                                }
                                break;
                            case SAPbouiCOM.BoFormItemTypes.it_GRID:
                                switch (colorType)
                                {
                                    case ColorType.ForeColor:
                                        activationsArguments.CurrentForm.Grids[itemUid].Columns[columnUid].ForeColorEx = toSet;
                                        break;
                                    case ColorType.BackColor:
                                        activationsArguments.CurrentForm.Grids[itemUid].Columns[columnUid].BackColorEx = toSet;
                                        break;
                                }
                                break;
                        }
                    }
                    else
                    {
                        // Column "0" stands for the item as a whole, so the colour goes on the
                        // item itself.
                        switch (colorType)
                        {
                            case ColorType.ForeColor:
                                activationsArguments.CurrentForm.Items[itemUid].ForeColorEx = toSet;
                                break;
                            case ColorType.BackColor:
                                activationsArguments.CurrentForm.Items[itemUid].BackColorEx = toSet;
                                break;
                            default:
                                // Only reached for a ColorType other than ForeColor and BackColor;
                                // the matrix and grid branches above ignore such values instead of
                                // throwing.
                                throw new ArgumentOutOfRangeException("colorType");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps the second argument part to a Color. The word DISABLED, matched case-insensitively,
        /// picks a grey or a blue depending on the database type and version. Any other name is
        /// trimmed and passed to Color.FromName with its original casing, so " disabled " counts as
        /// DISABLED while " Red " becomes "Red".
        /// </summary>
        private static Color GetColorToSet(string[] argumentParts)
        {
            Color toSet;
            var colorName = argumentParts[1].Trim();
            var color = colorName.ToUpperInvariant();
            if (color == "DISABLED")
            {
                if (Addon.IsHanaConnection)
                {
                    toSet = ColorHana;
                }
                else if (SBO.Enviroment.SboVersion.Raw > 900046)
                {
                    toSet = Color90;
                }
                else
                {
                    toSet = Color882;
                }
            }
            else
            {
                // Color.FromName does not throw on an unrecognised name; it returns a color whose
                // ARGB components are all zero.
                toSet = Color.FromName(colorName);
            }
            return toSet;
        }
    }
}
