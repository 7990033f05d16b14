/*
 * Provides an options tab that lists every user-defined field of the table behind an object type
 * in a grid. The user ticks Change on a row and types a Value for it. Design builds a data table
 * whose hidden columns carry each field's metadata, and Fill loads one row per field. GetOptions
 * rebuilds only the ticked rows into UdfHelper.Udf objects without querying again. Validate checks
 * those values against each field's valid values, and Reset clears the user's input while keeping
 * the rows. Design must precede the other members, because they find the grid and data table by
 * ID.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MasterDataManager.SharedMasterData.Control;
using MasterDataManager.SharedMasterData.Model;
using MasterDataManager.LRF;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.FormItemCollections;
using SBO.UI.FormItems;
using LRFTranslation = MasterDataManager.LRF.Translation;

namespace MasterDataManager.SharedMasterData.View
{
    public class UdfTabUserControl : B1UserControl , IOptionsTab<List<UdfHelper.Udf>>
    {
        private readonly string _objectType;

        public UdfTabUserControl(B1Form form, string objectType) : base(form)
        {
            _objectType = objectType;
        }

        /// <summary>
        /// Both dimensions are checked before anything is added, so a rejected placement leaves the
        /// form unchanged.
        /// </summary>
        public override void Design(B1UserControlPlacement placement)
        {
            if (!placement.Width.HasValue || !placement.Height.HasValue)
            {
                throw new ArgumentException("Width and height not provided", nameof(placement));
            }

            // Table, edit type, id, linked table, size id and type are stored only so that
            // GetOptions can rebuild complete Udf objects from the grid rows.
            var dtUdf = Form.DataTables.Add(DataTable.Udf.Uid);
            dtUdf.Columns.Add(DataTable.Udf.Columns.Alias, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 52);
            dtUdf.Columns.Add(DataTable.Udf.Columns.Description, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 100);
            // Change holds a one-character flag; Fill and Reset write "N", and GetOptions reads it
            // as a boolean.
            dtUdf.Columns.Add(DataTable.Udf.Columns.Change, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 1);
            dtUdf.Columns.Add(DataTable.Udf.Columns.Value, SAPbouiCOM.BoFieldsType.ft_Text, 254);
            dtUdf.Columns.Add(DataTable.Udf.Columns.Table, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 20);
            dtUdf.Columns.Add(DataTable.Udf.Columns.EditType, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 20);
            dtUdf.Columns.Add(DataTable.Udf.Columns.Id, SAPbouiCOM.BoFieldsType.ft_Integer, 11);
            dtUdf.Columns.Add(DataTable.Udf.Columns.LinkedTable, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 20);
            dtUdf.Columns.Add(DataTable.Udf.Columns.SizeId, SAPbouiCOM.BoFieldsType.ft_Integer, 11);
            dtUdf.Columns.Add(DataTable.Udf.Columns.Type, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 20);

            var tipUseProperty = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.TipUdfUseProperty, LRFTranslation.TipUseProperty, placement.Width.Value);
            tipUseProperty.ForeColorEx = Color.Maroon;
            var tipUseSql = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.TipUdfUseSql, LRFTranslation.TipUseSql, placement.Width.Value);
            tipUseSql.ForeColorEx = Color.Maroon;
            // The grid takes the full placement size, and the two tips are stacked beneath it in
            // the order below.
            var grid = Form.Grids.AddToPane(placement.Panelevel, Grid.Udf, dtUdf, placement.Width.Value, placement.Height.Value);

            PlaceFirstItem(grid, placement);
            tipUseProperty.PlaceBelow(grid);
            tipUseSql.PlaceBelow(tipUseProperty);
        }

        private IEnumerable<UdfHelper.Udf> GetUdfs(string objectType)
        {
            var table = SBO.ID.Table.GetFromObjectType(objectType);
            // Throws an exception naming the object type when no table can be resolved for it,
            // instead of querying fields for a blank table.
            return string.IsNullOrWhiteSpace(table) ? throw new InvalidOperationException($"Unable to determine table from object type '{objectType}'") : UdfHelper.GetUdfsFromTable(table);
        }

        public void Fill()
        {
            var udfs = GetUdfs(_objectType).ToArray();

            // Rows are cleared first, so calling Fill again replaces the list instead of
            // appending. Then all rows are added in one call and filled by index. For example,
            // three fields give rows 0, 1 and 2, each starting with Change "N" and an empty Value.
            var dt = DataTableUdf; dt.Rows.Clear();
            dt.Rows.Add(udfs.Length);
            foreach (var i in Enumerable.Range(0, udfs.Length))
            {
                var udf = udfs[i];
                dt.SetValue(DataTable.Udf.Columns.Table, i, udf.Table);
                dt.SetValue(DataTable.Udf.Columns.Alias, i, udf.Alias);
                dt.SetValue(DataTable.Udf.Columns.EditType, i, udf.EditType);
                dt.SetValue(DataTable.Udf.Columns.Id, i, udf.FieldId);
                dt.SetValue(DataTable.Udf.Columns.LinkedTable, i, udf.LinkedTable);
                dt.SetValue(DataTable.Udf.Columns.Description, i, udf.Description);
                dt.SetValue(DataTable.Udf.Columns.SizeId, i, udf.SizeId);
                dt.SetValue(DataTable.Udf.Columns.Type, i, udf.Type);
                dt.SetValue(DataTable.Udf.Columns.Change, i, "N");
                dt.SetValue(DataTable.Udf.Columns.Value, i, string.Empty);
            }
        }

        /// <summary>
        /// Unlike Fill, Reset keeps the rows and their metadata and does not query the fields
        /// again; it only clears each row's tick and value.
        /// </summary>
        public void Reset()
        {
            foreach (var row in DataTableUdf.Rows)
            {
                row.SetValue(DataTable.Udf.Columns.Change, "N");
                row.SetValue(DataTable.Udf.Columns.Value, string.Empty);
            }
        }

        /// <summary>
        /// Only ticked rows are checked. A field with no valid values always passes. Otherwise, a
        /// value that is not a key of the field's valid values triggers a prompt, and declining it
        /// returns false at once, skipping the remaining fields. For example, with valid values A
        /// and B, a value of C prompts and a value of A passes.
        /// </summary>
        public bool Validate()
        {
            var udfs = GetOptions();
            foreach (var udf in udfs)
            {
                var c = UdfHelper.GetValidValuesFromUdf(udf.Table, udf.Alias);
                if (c.Count != 0 && !c.ContainsKey(udf.Value) && !Notification.Prompt(string.Format(LRFTranslation.SettingTheValueOfUdfToMayGiveIssuesAsItIsNotAValidValueContinueAnyway, udf.Alias, udf.Value)))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns an empty list when no row is ticked. Each entry is rebuilt from the hidden
        /// metadata columns plus the typed value, with the two trailing constructor arguments fixed
        /// to true and an empty string.
        /// </summary>
        public List<UdfHelper.Udf> GetOptions()
        {
            var options = new List<UdfHelper.Udf>();
            foreach (var row in DataTableUdf.Rows.Where(x => x.GetValueAsBoolean(DataTable.Udf.Columns.Change)))
            {
                var table = row.GetValueAsString(DataTable.Udf.Columns.Table);
                var id = row.GetValueAsInteger(DataTable.Udf.Columns.Id);
                var alias = row.GetValueAsString(DataTable.Udf.Columns.Alias);
                var description = row.GetValueAsString(DataTable.Udf.Columns.Description);
                var type = row.GetValueAsString(DataTable.Udf.Columns.Type);
                var edittype = row.GetValueAsString(DataTable.Udf.Columns.EditType);
                var sizeId = row.GetValueAsInteger(DataTable.Udf.Columns.SizeId);
                var linkedTable = row.GetValueAsString(DataTable.Udf.Columns.LinkedTable);
                var value = row.GetValueAsString(DataTable.Udf.Columns.Value);
                options.Add(new UdfHelper.Udf(table, id, alias, description, type, edittype, sizeId, linkedTable, true, value, string.Empty));
            }

            return options;
        }
        /// <summary>
        /// Hides the six metadata columns and makes the alias and description read-only. The Value
        /// column's editability is left unchanged, so values can still be typed there.
        /// </summary>
        public void Format()
        {
            var grid = GridUdf;

            var cols = grid.Columns;
            cols[DataTable.Udf.Columns.Table].Visible = false;
            cols[DataTable.Udf.Columns.EditType].Visible = false;
            cols[DataTable.Udf.Columns.Id].Visible = false;
            cols[DataTable.Udf.Columns.LinkedTable].Visible = false;
            cols[DataTable.Udf.Columns.SizeId].Visible = false;
            cols[DataTable.Udf.Columns.Type].Visible = false;


            // Change is formatted as a checkbox column, which matches the single-character flag
            // stored in it.
            grid.CheckBoxColumns[DataTable.Udf.Columns.Change].TitleObject.Caption = LRFTranslation.Change;

            var colUdf = grid.EditTextColumns[DataTable.Udf.Columns.Alias];
            colUdf.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Udf;
            colUdf.TitleObject.Sortable = true;
            colUdf.Editable = false;

            var colValue = grid.EditTextColumns[DataTable.Udf.Columns.Value];
            colValue.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Value;
            colValue.TitleObject.Sortable = true;

            var colDescription = grid.EditTextColumns[DataTable.Udf.Columns.Description];
            colDescription.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Description;
            colDescription.TitleObject.Sortable = true;
            colDescription.Editable = false;

            // Column widths are fitted after the captions are set, so the new titles are taken
            // into account.
            grid.AutoResizeColumns();
        }

        private B1Grid GridUdf => Form.Grids[Grid.Udf];

        private B1DataTable DataTableUdf => Form.DataTables[DataTable.Udf.Uid];

        private struct DataTable
        {
            public struct Udf
            {
                public const string Uid = "BOY_UDFDT1";
                public struct Columns
                {
                    public const string Table = "BOY_UDFDT1A";
                    public const string Alias = "BOY_UDFDT1B";
                    public const string EditType = "BOY_UDFDT1C";
                    public const string Id = "BOY_UDFDT1D";
                    public const string LinkedTable = "BOY_UDFDT1E";
                    public const string Description = "BOY_UDFDT1F";
                    public const string SizeId = "BOY_UDFDT1G";
                    public const string Type = "BOY_UDFDT1H";
                    public const string Change = "BOY_UDFDT1I";
                    public const string Value = "BOY_UDFDT1J";
                }
            }
        }

        private struct Grid
        {
            public const string Udf = "BOY_UDFG1";
        }

        private struct StaticText
        {
            public const string TipUdfUseProperty = "BOY_UDFS1";
            public const string TipUdfUseSql = "BOY_UDFS2";
        }
    }
}
