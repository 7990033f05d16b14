/*
 * Changes the state of form items and of matrix or grid columns named by dynamic keywords: enabled
 * or editable, visible, and the valid-values list of combo-type items. The single-item commands
 * parse one keyword with DynamicItemData, while the Mass commands take every item pattern match
 * found by B1DynamicSyntax. Commands that touch visibility or valid values first switch the form
 * to the item's FromPane and restore the original pane in a finally block. SetValidValuesCommand
 * fills its list from a SQL query run through the data layer.
 */
using System;
using System.Collections.Generic;
using SBO.Businesslogic;
using SBO.UI;
using SAPbobsCOM;
using SBO.UI.FormItems;

namespace UniversalFunctions.Functions.Macro.Control
{
    public static class ItemController
    {
        /// <summary>
        /// Column "0" means the keyword addressed the whole item, so the item's Enabled flag is
        /// set. Any other column sets Editable on that matrix or grid column, and for other item
        /// types the item's Visible flag is set instead. An argument the parser does not resolve to
        /// an item uid does nothing.
        /// </summary>
        public static void EnableDisableCommand(UniversalFunctions.Model.IFunctionActivationArguments activationsArguments, string arguments, bool enabled)
        {
            string originalValue;
            string associatedUniqueId;
            string associatedColumnUniqueId;
            string type;

            DynamicItemData.GetItemColumnAndTypeByKeyword(arguments, out originalValue, out associatedUniqueId, out associatedColumnUniqueId, out type);

            if (associatedUniqueId != string.Empty)
            {
                var fromItem = activationsArguments.CurrentForm.Items[associatedUniqueId];
                if (associatedColumnUniqueId == "0")
                    fromItem.Enabled = enabled;
                else
                {
                    // Here the column is reached through the form's Matrixes and Grids
                    // collections, while the other commands wrap the inner item in new B1Matrix or
                    // B1Grid objects.
                    if (fromItem.Type == SAPbouiCOM.BoFormItemTypes.it_MATRIX)
                        activationsArguments.CurrentForm.Matrixes[associatedUniqueId].Columns[associatedColumnUniqueId].Editable = enabled;
                    else if (fromItem.Type == SAPbouiCOM.BoFormItemTypes.it_GRID)
                        activationsArguments.CurrentForm.Grids[associatedUniqueId].Columns[associatedColumnUniqueId].Editable = enabled;
                    else
                        fromItem.Visible = enabled;
                }
            }
        }

        /// <summary>
        /// The change is made with the form switched to the item's FromPane. The pane in use before
        /// the call is put back in the finally block, even when the item lookup or the column
        /// access throws.
        /// </summary>
        public static void ShowHideCommand(B1Form currentForm, string arguments, bool show)
        {
            string originalValue;
            string associatedUniqueId;
            string associatedColumnUniqueId;
            string type;

            DynamicItemData.GetItemColumnAndTypeByKeyword(arguments, out originalValue, out associatedUniqueId, out associatedColumnUniqueId, out type);

            if (associatedUniqueId != string.Empty)
            {
                int origPane = currentForm.PaneLevel;
                try
                {
                    B1Item fromItem = currentForm.Items[associatedUniqueId];
                    if (currentForm.PaneLevel != fromItem.FromPane)
                        currentForm.PaneLevel = fromItem.FromPane;

                    // Column "0" toggles the whole item. A column id toggles that matrix or grid
                    // column through a fresh wrapper, and other item types toggle the item itself.
                    if (associatedColumnUniqueId == "0")
                        fromItem.Visible = show;
                    else
                    {
                        var itemType = fromItem.Type;
                        if (itemType == SAPbouiCOM.BoFormItemTypes.it_MATRIX)
                            new B1Matrix(fromItem.InnerItem, currentForm).Columns[associatedColumnUniqueId].Visible = show;
                        else if (itemType == SAPbouiCOM.BoFormItemTypes.it_GRID)
                            new B1Grid(fromItem.InnerItem, currentForm).Columns[associatedColumnUniqueId].Visible = show;
                        else
                            fromItem.Visible = show;
                    }
                }
                finally
                {
                    currentForm.PaneLevel = origPane;
                }
            }
        }

        /// <summary>
        /// Applies the same rules as EnableDisableCommand to every pattern match in the argument,
        /// in match order. No pane switch or freeze is done, and an exception on one match stops
        /// the loop with the earlier matches already changed.
        /// </summary>
        public static void MassEnableDisableCommand(UniversalFunctions.Model.IFunctionActivationArguments activationsArguments, string arguments, bool enabled)
        {
            var matches = B1DynamicSyntax.GetItemPatternMatches(arguments);
            foreach (var match in matches)
            {
                var fromItem = activationsArguments.CurrentForm.Items[match.ItemUid];
                if (match.ColumnUid == "0")
                    fromItem.Enabled = enabled;
                else
                {
                    if (fromItem.Type == SAPbouiCOM.BoFormItemTypes.it_MATRIX)
                        new B1Matrix(fromItem.InnerItem, activationsArguments.CurrentForm).Columns[match.ColumnUid].Editable = enabled;
                    else if (fromItem.Type == SAPbouiCOM.BoFormItemTypes.it_GRID)
                        new B1Grid(fromItem.InnerItem, activationsArguments.CurrentForm).Columns[match.ColumnUid].Editable = enabled;
                    else
                        fromItem.Visible = enabled;
                }
            }
        }

        /// <summary>
        /// The form is frozen once for the whole loop, and the pane is switched per match as
        /// needed. The finally block restores the starting pane before unfreezing, so a failing
        /// match still leaves the form unfrozen on its original pane.
        /// </summary>
        public static void MassShowHideCommand(B1Form currentForm, string arguments, bool show)
        {
            var matches = B1DynamicSyntax.GetItemPatternMatches(arguments);
            int origPane = currentForm.PaneLevel;
            currentForm.Freeze();
            try
            {
                foreach (var match in matches)
                {
                    var fromItem = currentForm.Items[match.ItemUid];
                    if (currentForm.PaneLevel != fromItem.FromPane)
                        currentForm.PaneLevel = fromItem.FromPane;

                    if (match.ColumnUid == "0")
                        fromItem.Visible = show;
                    else
                    {
                        var itemType = fromItem.Type;
                        if (itemType == SAPbouiCOM.BoFormItemTypes.it_MATRIX)
                            new B1Matrix(fromItem.InnerItem, currentForm).Columns[match.ColumnUid].Visible = show;
                        else if (itemType == SAPbouiCOM.BoFormItemTypes.it_GRID)
                            new B1Grid(fromItem.InnerItem, currentForm).Columns[match.ColumnUid].Visible = show;
                        else
                            fromItem.Visible = show;
                    }
                }
            }
            finally
            {
                currentForm.PaneLevel = origPane;
                currentForm.UnFreeze();
            }
        }

        /// <summary>
        /// Clears the valid values of a combo box, a matrix column, a grid combo box column or a
        /// button combo; any other item type throws.
        /// </summary>
        public static void ClearValidValuesCommand(B1Form currentForm, string arguments)
        {
            string originalValue;
            string associatedUniqueId;
            string associatedColumnUniqueId;
            string type;

            DynamicItemData.GetItemColumnAndTypeByKeyword(arguments, out originalValue, out associatedUniqueId, out associatedColumnUniqueId, out type);

            if (associatedUniqueId != string.Empty)
            {
                int origPane = currentForm.PaneLevel;
                try
                {
                    // The item lookup sits inside the try, so the pane restore in the finally
                    // block covers a missing item as well.
                    B1Item fromItem = currentForm.Items[associatedUniqueId];
                    if (currentForm.PaneLevel != fromItem.FromPane)
                        currentForm.PaneLevel = fromItem.FromPane;
                    try
                    {
                        var itemType = fromItem.Type;
                        switch (itemType)
                        {
                            case SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX:
                                var combo = new B1ComboBox(fromItem.InnerItem, currentForm);
                                // If Clear throws, it is called once more. A second failure falls
                                // through to the outer catch, which wraps it in the explanatory
                                // message.
                                try
                                {
                                    combo.ValidValues.Clear();
                                }
                                catch
                                {
                                    combo.ValidValues.Clear();
                                }
                                break;

                            case SAPbouiCOM.BoFormItemTypes.it_MATRIX:
                                var mcval = new B1Matrix(fromItem.InnerItem, currentForm).Columns[associatedColumnUniqueId];
                                try
                                {
                                    mcval.ValidValues.Clear();
                                }
                                catch
                                {
                                    mcval.ValidValues.Clear();
                                }
                                break;

                            case SAPbouiCOM.BoFormItemTypes.it_GRID:
                                // Grid columns are taken from ComboBoxColumns, so the column id
                                // must name a combo box column of the grid.
                                var gcval = new B1Grid(fromItem.InnerItem, currentForm).ComboBoxColumns[associatedColumnUniqueId];
                                try
                                {
                                    gcval.ValidValues.Clear();
                                }
                                catch
                                {
                                    gcval.ValidValues.Clear();
                                }
                                break;

                            case SAPbouiCOM.BoFormItemTypes.it_BUTTON_COMBO:
                                var bval = new B1ButtonCombobox(fromItem.InnerItem, currentForm);
                                try
                                {
                                    bval.ValidValues.Clear();
                                }
                                catch
                                {
                                    bval.ValidValues.Clear();
                                }
                                break;

                            default:
                                throw new Exception("You can't clear valid values on this type of item: " + itemType);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Every failure inside, including the unsupported-type exception, is
                        // rethrown as a new exception whose message carries the original text in
                        // brackets. The inner exception object is not attached.
                        throw new Exception("There was an issue clearing valid values [" + ex.Message + "]. Please note you can only clear from items where you define the values (Not possible for system valid values, UDF Valid values and Linked Tables)");
                    }
                }
                finally
                {
                    currentForm.PaneLevel = origPane;
                }
            }
        }

        /// <summary>
        /// Arguments must be exactly "item|sql". Any other number of '|' parts, including a '|'
        /// inside the SQL, makes the command do nothing.
        /// </summary>
        public static void SetValidValuesCommand(UniversalFunctions.Model.IFunctionActivationArguments activationArguments, string arguments)
        {
            var split = arguments.Split(new[] { '|' });
            if (split.Length == 2)
            {
                var itemKeyword = split[0].Trim();
                var validValueSql = split[1].Trim();

                string originalValue;
                string associatedItemUid;
                string associatedColumnUid;
                string type;

                SBO.Businesslogic.DynamicItemData.GetItemColumnAndTypeByKeyword(itemKeyword, out originalValue, out associatedItemUid, out associatedColumnUid, out type);

                if (associatedItemUid != string.Empty)
                {
                    int origPane = activationArguments.CurrentForm.PaneLevel;
                    try
                    {
                        B1Item fromItem = activationArguments.CurrentForm.Items[associatedItemUid];
                        if (activationArguments.CurrentForm.PaneLevel != fromItem.FromPane)
                            activationArguments.CurrentForm.PaneLevel = fromItem.FromPane;
                        try
                        {
                            // Freeze sits inside the try, so the finally below unfreezes even when
                            // the query or the list update fails. The outer finally then restores
                            // the pane.
                            activationArguments.CurrentForm.Freeze();
                            var itemType = fromItem.Type;
                            var validvalues = new Dictionary<string, string>();


                            // Keywords in the SQL are replaced with underlying values rather than
                            // display values, taken from the event's SourceRow.
                            string sqlToRun = DynamicItemData.ReplaceDynamicKeywordsWithData(activationArguments.CommonEvent.SourceRow, activationArguments.CurrentForm, validValueSql, DynamicItemDataOutputStyle.UnderlyingValue);
                            // String.Replace is case-sensitive, so only an uppercase "SQL:" is
                            // removed before the query runs.
                            var dt = SBO.DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sqlToRun.Replace("SQL:", string.Empty), SBO.QueryParsingOptions.ChecksForQueryRebuilding);
                            try
                            {
                                // Column 0 of each row is the value and column 1 the description.
                                // For example, rows (A, Alpha) and (B, Beta) give two entries, A
                                // to Alpha and B to Beta. Dictionary.Add throws on a repeated
                                // value, and that error ends up wrapped in the setting error.
                                foreach (var row in dt.Rows)
                                {
                                    validvalues.Add(row.GetValueAsString(0), row.GetValueAsString(1));
                                }
                            }
                            finally
                            {
                                // The record set is closed in finally, so it is released even if
                                // reading a row throws.
                                dt.Close();
                            }


                            // Each supported type has its old values cleared, with one retry,
                            // before the query results are set. Unsupported types throw after the
                            // query has already run.
                            switch (itemType)
                            {
                                case SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX:
                                    var combo = new B1ComboBox(fromItem.InnerItem, activationArguments.CurrentForm);
                                    try
                                    {
                                        combo.ValidValues.Clear();
                                    }
                                    catch
                                    {
                                        combo.ValidValues.Clear();
                                    }

                                    combo.SetValidValues(validvalues);
                                    break;

                                case SAPbouiCOM.BoFormItemTypes.it_MATRIX:
                                    var mcval = new B1Matrix(fromItem.InnerItem, activationArguments.CurrentForm).Columns[associatedColumnUid];
                                    try
                                    {
                                        mcval.ValidValues.Clear();
                                    }
                                    catch
                                    {
                                        mcval.ValidValues.Clear();
                                    }

                                    // SetValidValues receives the dictionary built above, so an
                                    // empty query result leaves the column's list cleared and
                                    // empty.
                                    mcval.SetValidValues(validvalues);
                                    break;

                                case SAPbouiCOM.BoFormItemTypes.it_GRID:
                                    var gcval = new B1Grid(fromItem.InnerItem, activationArguments.CurrentForm).ComboBoxColumns[associatedColumnUid];
                                    try
                                    {
                                        gcval.ValidValues.Clear();
                                    }
                                    catch
                                    {
                                        gcval.ValidValues.Clear();
                                    }

                                    gcval.SetValidValues(validvalues);
                                    break;

                                case SAPbouiCOM.BoFormItemTypes.it_BUTTON_COMBO:
                                    var bval = new B1ButtonCombobox(fromItem.InnerItem, activationArguments.CurrentForm);
                                    try
                                    {
                                        bval.ValidValues.Clear();
                                    }
                                    catch
                                    {
                                        bval.ValidValues.Clear();
                                    }

                                    bval.SetValidValues(validvalues);
                                    break;

                                default:
                                    throw new Exception("You can't set valid values on this type of item: " + itemType);
                            }
                        }
                        catch (Exception ex)
                        {
                            // As in ClearValidValuesCommand, every failure is rethrown with the
                            // original message in brackets and a note on which items accept custom
                            // values.
                            throw new Exception("There was an issue setting valid values [" + ex.Message + "]. Please note you can only set values for items where you define the values (Not possible for system valid values, UDF Valid values and Linked Tables)");
                        }
                        finally
                        {
                            activationArguments.CurrentForm.UnFreeze();
                        }
                    }
                    finally
                    {
                        activationArguments.CurrentForm.PaneLevel = origPane;
                    }
                }
            }
        }
    }
}
