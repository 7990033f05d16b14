/*
 * Presents the public settable properties of T as an editable grid. Create adds a five-column data
 * table to the form, Populate writes one row per setter with its name, a type hint and, for enums,
 * the allowed names, and FormatGrid captions and sizes the bound grid. HandleGridEvents opens a
 * chooser on enum rows and marks rows changed after an edit, and Clear resets the entries. Create
 * must run first, since the other methods look the table up by Uid.
 */
namespace MasterDataManager.SharedMasterData.View.DataTables
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    using MasterDataManager.LRF;
    using MasterDataManager.SharedMasterData.View;

    using SBO.QuariFen.LRF;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;

    using SAPbouiCOM;

    internal class AdvancedDataTable<T>
    {
        /// <summary>
        /// Column ids are Uid plus a letter, so Uid DT1 gives DT1A for the change flag through DT1E
        /// for the description; two tables on one form need different Uids.
        /// </summary>
        public readonly string Uid;
        public readonly string ChangeColumn;
        public readonly string PropertyColumn;
        public readonly string ValueColumn;
        public readonly string ValidValuesColumn;
        public readonly string DescriptionColumn;

        public AdvancedDataTable(string uid)
        {
            Uid = uid;
            ChangeColumn = Uid + "A";
            PropertyColumn = Uid + "B";
            ValueColumn = Uid + "C";
            ValidValuesColumn = Uid + "D";
            DescriptionColumn = Uid + "E";
        }

        public B1DataTable Create(B1Form form)
        {
            B1DataTable dataTable = form.DataTables.Add(Uid);

            dataTable.Columns.Add(ChangeColumn, BoFieldsType.ft_AlphaNumeric, 1);
            dataTable.Columns.Add(PropertyColumn, BoFieldsType.ft_AlphaNumeric, 254);
            dataTable.Columns.Add(DescriptionColumn, BoFieldsType.ft_AlphaNumeric, 254);
            dataTable.Columns.Add(ValueColumn, BoFieldsType.ft_Text, 254);
            dataTable.Columns.Add(ValidValuesColumn, BoFieldsType.ft_Text, 254);

            return dataTable;
        }

        public B1DataTable Get(B1Form eventForm)
        {
            return eventForm.DataTables[Uid];
        }

        public B1DataTable Populate(B1Form eventForm)
        {
            Type type = typeof(T);

            B1DataTable dataTable = eventForm.DataTables[Uid];

            // Reflection picks public methods named set_, which covers public property setters
            // including inherited ones; sorting by name gives alphabetical rows, and all rows are
            // added in one call before they are filled.
            var methods = type.GetMethods().Where(x => x.Name.StartsWith("set_")).OrderBy(x => x.Name).ToArray();
            dataTable.Rows.Add(methods.Length);

            int i = 0;
            foreach (var method in methods)
            {
                dataTable.SetValue(ChangeColumn, i, "N");
                // Removing the first four characters strips set_, so set_Price shows as Price.
                dataTable.SetValue(PropertyColumn, i, method.Name.Remove(0, 4));

                ParameterInfo[] parameters = method.GetParameters();
                // A setter with more than one parameter, such as an indexer's, gets a name but no
                // type hint.
                if (parameters.Length == 1)
                {
                    Type parameterType = parameters[0].ParameterType;

                    if (parameterType.IsEnum)
                    {
                        // Enum names are joined with | and kept in the hidden column; for an enum
                        // with members Open and Closed this stores Open|Closed.
                        dataTable.SetValue(ValidValuesColumn, i, string.Join("|", Enum.GetNames(parameterType)));
                        dataTable.SetValue(DescriptionColumn, i, "Dbl. click to choose");
                    }
                    else if (parameterType == typeof(int))
                    {
                        dataTable.SetValue(DescriptionColumn, i, "Integer");
                    }
                    else if (parameterType == typeof(double))
                    {
                        dataTable.SetValue(DescriptionColumn, i, "Double (x.xx)");
                    }
                    else if (parameterType == typeof(DateTime))
                    {
                        dataTable.SetValue(DescriptionColumn, i, "Date (yyyy-MM-dd)");
                    }
                    else
                    {
                        dataTable.SetValue(DescriptionColumn, i, "String");
                    }
                }

                i++;
            }

            return dataTable;
        }

        /// <summary>
        /// Keeps the rows with their property names, hints and valid values; only the change flag
        /// and the entered value are reset.
        /// </summary>
        public void Clear(B1Form eventForm)
        {
            foreach (var dataTableRow in eventForm.DataTables[Uid].Rows)
            {
                dataTableRow.SetValue(ChangeColumn, "N");
                dataTableRow.SetValue(ValueColumn, string.Empty);
            }
        }

        public void FormatGrid(B1Form eventForm, string gridUid)
        {
            B1Grid grid = eventForm.Grids[gridUid];

            B1GridColumnCheckBox checkbox = grid.CheckBoxColumns[ChangeColumn];
            checkbox.TitleObject.Sortable = true;
            checkbox.TitleObject.Caption = Translation.Change;
            checkbox.Width = 50;

            B1GridColumn property = grid.Columns[PropertyColumn];
            property.TitleObject.Sortable = true;
            property.TitleObject.Caption = Translation.Property;
            property.Editable = false;
            property.Width = 145;

            B1GridColumn value = grid.Columns[ValueColumn];
            value.TitleObject.Sortable = true;
            value.TitleObject.Caption = SboTranslation.Value;
            value.Width = 110;

            B1GridColumn description = grid.Columns[DescriptionColumn];
            description.TitleObject.Sortable = true;
            description.Editable = false;
            description.TitleObject.Caption = SboTranslation.Type;
            description.Width = 95;

            // Hidden from the user but still read by validation and by the double-click handler.
            grid.Columns[ValidValuesColumn].Visible = false;
        }

        public void HandleGridEvents(B1ItemEvent pVal, B1Form eventForm, string gridUid)
        {
            // Only rows with stored valid values open the chooser; other double-clicks on the
            // value column do nothing here.
            if (pVal.IsDoubleClick(gridUid, ValueColumn))
            {
                B1Grid grid = eventForm.Grids[gridUid];
                B1DataTable dataTable = grid.DataTable;
                // Grid rows can differ from data table rows, for example after sorting by a column
                // title, so the index is mapped first.
                int row = grid.GetDataTableRowIndex(pVal.Row);

                string validValues = dataTable.GetValueAsString(ValidValuesColumn, row);
                if (!string.IsNullOrEmpty(validValues))
                {
                    var dictionary = validValues.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).ToDictionary(x => x, y => y);
                    ChooseValidValueForm.OpenForm(eventForm.UniqueID, this.Uid, ValueColumn, ChangeColumn, row, dictionary);
                    return;
                }
            }
            else if (pVal.IsValidate(gridUid, ValueColumn) && pVal.ItemChanged)
            {
                ValidateInputAndSetChanged(eventForm, pVal, gridUid);
            }
        }

        /// <summary>
        /// Decides the change flag from the entered value: blank sets it to N, a value failing the
        /// valid-value check cancels the event and leaves the flag as it was, and anything else
        /// sets it to Y.
        /// </summary>
        private void ValidateInputAndSetChanged(B1Form eventForm, B1ItemEvent pVal, string gridUid)
        {
            B1Grid grid = eventForm.Grids[gridUid];
            B1DataTable dataTable = grid.DataTable;
            int row = grid.GetDataTableRowIndex(pVal.Row);

            string value = dataTable.GetValueAsString(ValueColumn, row);
            if (string.IsNullOrEmpty(value))
            {
                dataTable.SetValue(ChangeColumn, row, "N");
                return;
            }

            string validValues = dataTable.GetValueAsString(ValidValuesColumn, row);
            // Values starting with SQL: skip the list check, as do rows without valid values, such
            // as int or string setters.
            if (!string.IsNullOrEmpty(validValues) && !value.StartsWith("SQL:"))
            {
                // The check is a case-insensitive substring test on the joined list, so with
                // Open|Closed both open and pen pass while Pending fails.
                if (!validValues.ToUpperInvariant().Contains(value.ToUpperInvariant()))
                {
                    Notification.StatusbarError(
                        Translation.ValueEnteredIsNotAValidValueForThisFieldErrorMessage, validValues);
                    // Cancels the validate event, and the change flag is not set.
                    pVal.BubbleEvent = false;
                    return;
                }
            }

            dataTable.SetValue(ChangeColumn, row, "Y");
        }
    }
}
