/*
 * Lists the user-defined fields of an object type's table in a form data table so a user can enter
 * new values for them. Create adds ten columns, and Populate resolves the table from the object
 * type and writes one row per field with its metadata, a change flag of N and an empty value.
 * FormatGrid hides the six metadata columns and shows alias, description, change flag and value.
 * Create must come first, since the other methods look the table up by Uid.
 */
namespace MasterDataManager.SharedMasterData.View.DataTables
{
    using System.Collections.Generic;
    using System.Linq;

    using MasterDataManager.LRF;

    using SBO.QuariFen.LRF;
    using SBO.Businesslogic;
    using SBO.ID;
    using SBO.UI;
    using SBO.UI.FormItemCollections;
    using SBO.UI.FormItems;

    using SAPbouiCOM;

    internal class UdfDataTable
    {
        public readonly string Uid;
        public readonly string TableColumn;
        public readonly string AliasColumn;
        public readonly string EditTypeColumn;
        public readonly string IdColumn;
        public readonly string LinkedTableColumn;
        public readonly string DescriptionColumn;
        public readonly string SizeIdColumn;
        public readonly string TypeColumn;
        public readonly string ChangeColumn;
        public readonly string ValueColumn;

        /// <summary>
        /// Each column id is Uid plus a letter A to J, so Uid U1 yields U1A for the table name and
        /// U1J for the value.
        /// </summary>
        public UdfDataTable(string uid)
        {
            Uid = uid;

            TableColumn = Uid + "A";
            AliasColumn = Uid + "B";
            EditTypeColumn = Uid + "C";
            IdColumn = Uid + "D";
            LinkedTableColumn = Uid + "E";
            DescriptionColumn = Uid + "F";
            SizeIdColumn = Uid + "G";
            TypeColumn = Uid + "H";
            ChangeColumn = Uid + "I";
            ValueColumn = Uid + "J";
        }

        /// <summary>
        /// Ten columns: the four shown in the grid come first, then six holding field metadata that
        /// FormatGrid hides.
        /// </summary>
        public B1DataTable Create(B1Form form)
        {
            B1DataTable dataTable = form.DataTables.Add(Uid);

            dataTable.Columns.Add(AliasColumn, BoFieldsType.ft_AlphaNumeric, 20);
            dataTable.Columns.Add(DescriptionColumn, BoFieldsType.ft_AlphaNumeric, 100);
            dataTable.Columns.Add(ChangeColumn, BoFieldsType.ft_AlphaNumeric, 1);
            dataTable.Columns.Add(ValueColumn, BoFieldsType.ft_Text, 254);

            dataTable.Columns.Add(TableColumn, BoFieldsType.ft_AlphaNumeric, 20);
            dataTable.Columns.Add(EditTypeColumn, BoFieldsType.ft_AlphaNumeric, 20);
            dataTable.Columns.Add(IdColumn, BoFieldsType.ft_Integer, 11);
            dataTable.Columns.Add(LinkedTableColumn, BoFieldsType.ft_AlphaNumeric, 20);
            dataTable.Columns.Add(SizeIdColumn, BoFieldsType.ft_Integer, 11);
            dataTable.Columns.Add(TypeColumn, BoFieldsType.ft_AlphaNumeric, 20);

            return dataTable;
        }

        public B1DataTable Get(B1Form eventForm)
        {
            return eventForm.DataTables[Uid];
        }

        /// <summary>
        /// Throws InvalidOperationException naming the object type when no table name comes back,
        /// so Populate fails before touching the data table.
        /// </summary>
        private static IEnumerable<UdfHelper.Udf> GetUdfs(string objectType)
        {
            string table = Table.GetFromObjectType(objectType);
            if (string.IsNullOrWhiteSpace(table))
            {
                throw new System.InvalidOperationException(string.Format("Unable to determine table from object type '{0}'", objectType));
            }

            return UdfHelper.GetUdfsFromTable(table);
        }

        public B1DataTable Populate(B1Form eventForm, string objectType)
        {
            // Fields are looked up before the table is cleared, so a failed lookup leaves the
            // previous rows in place.
            var udfs = GetUdfs(objectType).ToArray();

            B1DataTable dataTable = eventForm.DataTables[Uid];
            // Clearing first makes repeated calls, for example after switching object type,
            // replace the rows instead of adding to them.
            dataTable.Rows.Clear();
            dataTable.Rows.Add(udfs.Length);

            // Rows are filled by index in the order the lookup returned the fields, and each
            // starts unchanged with an empty value.
            foreach (var i in Enumerable.Range(0, udfs.Length))
            {
                var udf = udfs[i];

                dataTable.SetValue(TableColumn, i, udf.Table);
                dataTable.SetValue(AliasColumn, i, udf.Alias);
                dataTable.SetValue(EditTypeColumn, i, udf.EditType);
                dataTable.SetValue(IdColumn, i, udf.FieldId);
                dataTable.SetValue(LinkedTableColumn, i, udf.LinkedTable);
                dataTable.SetValue(DescriptionColumn, i, udf.Description);
                dataTable.SetValue(SizeIdColumn, i, udf.SizeId);
                dataTable.SetValue(TypeColumn, i, udf.Type);
                dataTable.SetValue(ChangeColumn, i, "N");
                dataTable.SetValue(ValueColumn, i, string.Empty);
            }

            return dataTable;
        }

        /// <summary>
        /// Keeps the field rows and their metadata, and resets only the change flag and the entered
        /// value.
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
            GridColumnCollection columns = grid.Columns;

            // Hidden columns stay in the data table, so their values remain readable per row after
            // editing.
            columns[TableColumn].Visible = false;
            columns[EditTypeColumn].Visible = false;
            columns[IdColumn].Visible = false;
            columns[LinkedTableColumn].Visible = false;
            columns[SizeIdColumn].Visible = false;
            columns[TypeColumn].Visible = false;

            grid.CheckBoxColumns[ChangeColumn].TitleObject.Caption = Translation.Change;

            B1GridColumnEditText udfColumn = grid.EditTextColumns[AliasColumn];
            udfColumn.TitleObject.Caption = SboTranslation.Udf;
            udfColumn.TitleObject.Sortable = true;
            // Alias and description are locked, while the value and change flag columns are left
            // editable.
            udfColumn.Editable = false;

            B1GridColumnEditText valueColumn = grid.EditTextColumns[ValueColumn];
            valueColumn.TitleObject.Caption = SboTranslation.Value;
            valueColumn.TitleObject.Sortable = true;

            B1GridColumnEditText descriptionColumn = grid.EditTextColumns[DescriptionColumn];
            descriptionColumn.TitleObject.Caption = SboTranslation.Description;
            descriptionColumn.TitleObject.Sortable = true;
            descriptionColumn.Editable = false;

            // Sizing runs last so widths fit the captions and contents set above.
            grid.AutoResizeColumns();
        }
    }
}
