/*
 * Provides the Advanced options tab: a grid in which each settable property of a type is a row
 * that the user can tick and give a value. Design creates two hint texts, a five-column data table
 * and a grid bound to that table. Fill<T> then writes one row per public setter of T and calls
 * Format. Editing a value ticks the row after checking it against the enum names kept in a hidden
 * column, and double-clicking a value opens ChooseValidValueForm, which writes the choice back
 * into the same table. GetOptions returns the ticked rows as AdvancedProperty objects, and Reset
 * clears them.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData.Model;
using SAPbouiCOM;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace MasterDataManager.SharedMasterData.View
    {
    public class AdvancedTabUserControl : B1UserControl, IOptionsTab<List<AdvancedProperty>>
        {
        public AdvancedTabUserControl(B1Form form) : base(form)
            {
            }

        public override void Design(B1UserControlPlacement placement)  
            {
            // Both Width and Height are needed because the hint texts and the grid are sized from
            // them; without them Design fails before any item is added.
            if (!placement.Width.HasValue || !placement.Height.HasValue) throw new System.ArgumentException("Width and height not provided", "placement");
            
            // STATICTEXT
            B1StaticText staticTextUseProperty = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.TipAdvancedUseProperty, Translation.TipUseProperty, placement.Width.Value);
            // The two hint texts are created before the grid but are moved below it at the end of
            // Design, once the grid has been placed.
            staticTextUseProperty.ForeColorEx = Color.Maroon;
            B1StaticText staticTextUseSql = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.TipAdvancedUseSql, Translation.TipUseSql, placement.Width.Value);
            staticTextUseSql.ForeColorEx = Color.Maroon;

            //DATATABLE
            B1DataTable dt = Form.DataTables.Add(DataTable.Advanced.Uid);
            // Change holds one character, Y or N, and backs the grid's checkbox column; Property
            // and Description are 254-character alphanumeric columns, and Value and
            // ValidValuesString are text columns.
            dt.Columns.Add(DataTable.Advanced.Columns.Change, BoFieldsType.ft_AlphaNumeric, 1);
            dt.Columns.Add(DataTable.Advanced.Columns.Property, BoFieldsType.ft_AlphaNumeric, 254);
            dt.Columns.Add(DataTable.Advanced.Columns.Description, BoFieldsType.ft_AlphaNumeric, 254);
            dt.Columns.Add(DataTable.Advanced.Columns.Value, BoFieldsType.ft_Text, 254);
            // ValidValuesString keeps a row's enum names joined by |; Format hides it, while
            // validation and ChooseValue read it.
            dt.Columns.Add(DataTable.Advanced.Columns.ValidValuesString, BoFieldsType.ft_Text, 254);
            
            //GRID
            B1Grid grid = Form.Grids.AddToPane(placement.Panelevel, Grid.Advanced, dt, placement.Width.Value, placement.Height.Value);
            PlaceFirstItem(grid, placement);

            //PLACE UNDER
            staticTextUseProperty.PlaceBelow(grid);
            // The texts stack below the grid in this order: the property hint first, then the SQL
            // hint.
            staticTextUseSql.PlaceBelow(staticTextUseProperty);
            }

        /// <summary>
        /// Base handling runs first. A validate event on the Value column that reports a change
        /// goes to the checker; otherwise only a double-click on that column opens the chooser, and
        /// all other events are left to the base class.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal)
            {
            base.EventItem(pVal);

            if (pVal.IsValidate(Grid.Advanced,
                                DataTable.Advanced.Columns.Value) &&
                pVal.ItemChanged)
                {
                ValidateInputAndSetChanged(pVal);
                }
            else
                {
                if (pVal.IsDoubleClick(Grid.Advanced,
                                       DataTable.Advanced.Columns.Value))
                    {
                    ChooseValue(pVal);
                    }
                }
            }

        private void ValidateInputAndSetChanged(B1ItemEvent pVal)
            {
            // The grid row from the event is mapped to a data-table row, because the columns are
            // sortable and the grid order can differ from the table order.
            int row = GridAdvanced.GetDataTableRowIndex(pVal.Row);

            string inputValue = DataTableAdvanced.GetValueAsString(DataTable.Advanced.Columns.Value,
                                                                   row);
            // Clearing the value unticks Change, so an emptied row drops out of GetOptions.
            if (string.IsNullOrEmpty(inputValue)) // empty string
                {
                DataTableAdvanced.SetValue(DataTable.Advanced.Columns.Change,
                                           row,
                                           "N");
                }
            else
                {
                string validValuesString = DataTableAdvanced.GetValueAsString(DataTable.Advanced.Columns.ValidValuesString,
                                                                              row);
                // A value is rejected only when the row has valid values, doesn't start with the
                // case-sensitive "SQL:" prefix, and isn't found in the joined list. The search
                // ignores case and matches substrings, so against "tNO|tYES" both "tyes" and "YES"
                // pass.
                if (!string.IsNullOrEmpty(validValuesString) &&
                    !inputValue.StartsWith("SQL:") &&
                    !validValuesString.ToUpperInvariant()
                                      .Contains(inputValue.ToUpperInvariant()))
                    {
                    Notification.StatusbarError(Translation.ValueEnteredIsNotAValidValueForThisFieldErrorMessage,
                                                validValuesString);
                    // Setting BubbleEvent to false rejects the validation, and Change keeps its
                    // previous state.
                    pVal.BubbleEvent = false;
                    }
                else
                    {
                    // Any accepted non-empty input ticks Change, including SQL: queries and values
                    // in rows that have no valid values.
                    DataTableAdvanced.SetValue(DataTable.Advanced.Columns.Change,
                                               row,
                                               "Y");
                    }
                }
            }

        private void ChooseValue(B1ItemEvent pVal)
            {
            int row = GridAdvanced.GetDataTableRowIndex(pVal.Row);

            string validValuesString = DataTableAdvanced.GetValueAsString(DataTable.Advanced.Columns.ValidValuesString,
                                                                          row);
            // Rows without valid values, which Fill gives to every parameter type that isn't an
            // enum, open nothing on double-click.
            if (!string.IsNullOrEmpty(validValuesString))
                {
                // Each name becomes both key and description of a combo entry; enum names are
                // unique within a type, so ToDictionary meets no duplicate keys, and
                // RemoveEmptyEntries drops empty pieces.
                Dictionary<string, string> validValues = validValuesString
                    .Split(new[] {'|'}, System.StringSplitOptions.RemoveEmptyEntries).ToDictionary(x => x, y => y);

                // The chooser receives the form UID, the table, the value column, the Change
                // column and the data-table row, so it can write the choice and tick Change
                // without holding a reference to this control.
                ChooseValidValueForm.OpenForm(Form.UniqueID,
                                              DataTable.Advanced.Uid,
                                              DataTable.Advanced.Columns.Value,
                                              DataTable.Advanced.Columns.Change,
                                              row,
                                              validValues);
                }
            }

        /// <summary>
        /// Both properties look up their item by UID on each access, so they work only after Design
        /// has added the table and the grid.
        /// </summary>
        private B1DataTable DataTableAdvanced
            {
            get { return Form.DataTables[DataTable.Advanced.Uid]; }
            }

        private B1Grid GridAdvanced
            {
            get { return Form.Grids[Grid.Advanced]; }
            }

        /// <summary>
        /// Picks every public method of T whose name starts with set_, which covers property
        /// setters and any other method named that way, and sorts them by name so the rows appear
        /// in alphabetical order.
        /// </summary>
        internal void Fill<T>()
            {
            MethodInfo[] methodInfos =
                typeof (T).GetMethods().Where(x => x.Name.StartsWith("set_"))
                          .OrderBy(x => x.Name)
                          .ToArray();

            // All rows are appended in one call and then written from index 0, so this expects the
            // empty table that Design created; a type with 40 setters fills rows 0 to 39.
            DataTableAdvanced.Rows.Add(methodInfos.Length);
            int index = 0;
            foreach (MethodInfo methodInfo in methodInfos)
                {
                DataTableAdvanced.SetValue(DataTable.Advanced.Columns.Change,
                                           index,
                                           "N");
                // For example, set_DocDueDate becomes the property name DocDueDate.
                DataTableAdvanced.SetValue(DataTable.Advanced.Columns.Property,
                                           index,
                                           methodInfo.Name.Remove(0,
                                                                  "set_".Length));
                ParameterInfo[] parameters = methodInfo.GetParameters();
                // Only setters with one parameter get a type description; an indexed property's
                // setter has more parameters and keeps its row with no description and no valid
                // values.
                if (parameters.Length == 1)
                    {
                    System.Type t = parameters[0]
                        .ParameterType;
                    // An enum parameter stores its member names joined by |, the format that
                    // validation and ChooseValue read back; for BoYesNoEnum this gives "tNO|tYES".
                    if (t.IsEnum)
                        {
                        DataTableAdvanced.SetValue(DataTable.Advanced.Columns.ValidValuesString,
                                                   index,
                                                   string.Join("|",
                                                               System.Enum.GetNames(t)));
                        DataTableAdvanced.SetValue(DataTable.Advanced.Columns.Description,
                                                   index,
                                                   "Dbl. click to choose");
                        }
                    else if (t == typeof (int))
                        {
                        DataTableAdvanced.SetValue(DataTable.Advanced.Columns.Description,
                                                   index,
                                                   "Integer");
                        }
                    else if (t == typeof (double))
                        {
                        DataTableAdvanced.SetValue(DataTable.Advanced.Columns.Description,
                                                   index,
                                                   "Double (x.xx)");
                        }
                    else if (t == typeof (System.DateTime))
                        {
                        DataTableAdvanced.SetValue(DataTable.Advanced.Columns.Description,
                                                   index,
                                                   "Date (yyyy-MM-dd)");
                        }
                    else
                        {
                        // Every other parameter type, string included, is described as String.
                        DataTableAdvanced.SetValue(DataTable.Advanced.Columns.Description,
                                                   index,
                                                   "String");
                        }
                    }

                ++index;
                }

            // Columns are formatted once all the rows have been written.
            Format();
            }

        /// <summary>
        /// Sets captions and sorting on the visible columns; Property and Description become
        /// read-only, while Value and the Change checkbox keep their default editability.
        /// </summary>
        internal void Format()
            {
            // Change
            B1GridColumnCheckBox columnCheckBox = GridAdvanced.CheckBoxColumns[DataTable.Advanced.Columns.Change];
            columnCheckBox.TitleObject.Sortable = true;
            columnCheckBox.TitleObject.Caption = Translation.Change;

            //Property
            B1GridColumn columnProperty = GridAdvanced.Columns[DataTable.Advanced.Columns.Property];
            columnProperty.TitleObject.Sortable = true;
            columnProperty.TitleObject.Caption = Translation.Property;
            columnProperty.Editable = false;
            
            //Value
            B1GridColumn columnValue = GridAdvanced.Columns[DataTable.Advanced.Columns.Value];
            columnValue.TitleObject.Sortable = true;
            columnValue.TitleObject.Caption = SboTranslation.Value;

            //Description
            B1GridColumn columnDescription = GridAdvanced.Columns[DataTable.Advanced.Columns.Description];
            columnDescription.TitleObject.Sortable = true;
            columnDescription.Editable = false;
            columnDescription.TitleObject.Caption = SboTranslation.Type;

            //Hide the ValidValues column
            GridAdvanced.Columns[DataTable.Advanced.Columns.ValidValuesString].Visible = false;

            // Column widths are fitted after the captions are set and the ValidValues column is
            // hidden.
            GridAdvanced.AutoResizeColumns();
            }

        /// <summary>
        /// Unticks Change and empties Value on every row but keeps the property names, descriptions
        /// and valid values, so the grid is ready for new input without another Fill.
        /// </summary>
        public void Reset()
            {
            int count = DataTableAdvanced.Rows.Count;
            for (int i = 0; i < count; i++)
                {
                DataTableAdvanced.SetValue(DataTable.Advanced.Columns.Change,
                                           i,
                                           "N");
                DataTableAdvanced.SetValue(DataTable.Advanced.Columns.Value,
                                           i,
                                           string.Empty);
                }
            }

        public List<AdvancedProperty> GetOptions()
            {
            List<AdvancedProperty> properties = new List<AdvancedProperty>();
            // Only rows whose Change reads as true are returned, in table order; a ticked row with
            // an empty Value still yields a property whose value is empty.
            foreach (
                B1DataRow row in
                    DataTableAdvanced.Rows.Where(
                        x => x.GetValueAsBoolean(DataTable.Advanced.Columns.Change)))
                {
                string property = row.GetValueAsString(DataTable.Advanced.Columns.Property);
                string value = row.GetValueAsString(DataTable.Advanced.Columns.Value);
                properties.Add(new AdvancedProperty(property, value));
                }
            return properties;
            }

        /// <summary>
        /// UIDs of the data table and its columns, kept in one place so Design, the event handlers
        /// and the chooser call all use the same strings.
        /// </summary>
        private struct DataTable
            {
            public struct Advanced
                {
                public const string Uid = "BOY_U5_DT1";

                public struct Columns
                    {
                    public const string Change = "BOY_U5_DT1A";
                    public const string Property = "BOY_U5_DT1B";
                    public const string Value = "BOY_U5_DT1C";
                    public const string ValidValuesString = "BOY_U5_DT1D";
                    public const string Description = "BOY_U5_DT1E";
                    }
                }
            }

        /// <summary>
        /// UID of the grid that Design adds and the event checks test against.
        /// </summary>
        private struct Grid
            {
            public const string Advanced = "BOY_U5_G1";
            }

        /// <summary>
        /// UIDs of the two hint texts shown below the grid.
        /// </summary>
        private struct StaticText
            {
            public const string TipAdvancedUseProperty = "BOY_U5_S1";
            public const string TipAdvancedUseSql = "BOY_U5_S2";
            }
        }
    }
