/*
 * Opens a wizard where the user gives captions to up to 50 additional columns of a mass delivery
 * configuration, then passes the resulting format back to the parent form. The constructor parses
 * the existing format with MassDeliveryConfigurationAdditionalColumnsFormatController and turns
 * the comma-separated column list into bare names. ShowRows fills a fixed 50-row table from both.
 * When item 1 is pressed in update mode, UpdateFormat reads the rows back as format entries, keeps
 * the used ones and joins their string forms. It hands that text to the updateFormat callback
 * together with the parent form, then closes the wizard. If the parent form is no longer open,
 * nothing is sent back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using B1Print.Control;
using B1Print.IXVONIX;
using B1Print.Model;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SAPbouiCOM;
using SBO.UI.FormItems;
using Translation = B1Print.IXVONIX.Translation;

namespace B1Print.View
{
    [B1Form(FormType, B1EventTypes.Click, B1EventTypes.FormActivateBefore)]
    public class MassDeliveryConfigurationAdditionalColumnsFormatWizard : ModuleFormAdapterEx
    {
        private readonly string _parentformUid;
        /// <summary>
        /// Receives the parent form and the rebuilt format string; the wizard does not store the
        /// result itself.
        /// </summary>
        private readonly Action<B1Form, string> _updateFormat;

        public const string FormType = "BOY_85_MDCFW";

        public MassDeliveryConfigurationAdditionalColumnsFormatWizard(string rawFormat, string addtionalColumnRawFormat, string parentformUid, Action<B1Form, string> updateFormat)
            : base(" Additional Columns Format ", BoFormBorderStyle.fbs_Sizable, 450, 300)
        {
            _parentformUid = parentformUid;
            _updateFormat = updateFormat;
            DesignForm();

            using (Freeze())
            {
                AddEnviromentInformationToTitle();

                var existingFormatEntry = new MassDeliveryConfigurationAdditionalColumnsFormatController().GetEntriesFromFormat(rawFormat);
                // Each comma-separated entry loses everything up to its last dot, then leading and
                // trailing quotes and spaces. For example, ` T0."CardName"` becomes `CardName`,
                // and a blank entry such as `  ` is dropped.
                var additionalColumns = addtionalColumnRawFormat.Split(new [] { ','}, StringSplitOptions.RemoveEmptyEntries).Where(x => !string.IsNullOrWhiteSpace(x)).Select(p => p.Substring(p.LastIndexOf('.') > -1 ? p.LastIndexOf('.') + 1 : 0).Trim(new[] { '"', ' ' })).ToList();

                ShowRows(existingFormatEntry, additionalColumns);
                FormatGrid();
            }
        }

        private void ShowRows(List<MassDeliveryConfigurationAdditionalFormatEntry> existingFormatEntry, List<string> additionalColumns)
        {
            // The table always gets 50 rows, however many columns exist, and row i shows column
            // number i+1.
            const int maxColumnNumber = 50;
            DataTableFormat.Rows.Add(maxColumnNumber);

            for (var rowIndex = 0; rowIndex < maxColumnNumber; rowIndex++)
            {
                var columnNumber = rowIndex + 1;
                DataTableFormat.SetValue(DataTable.Formats.Columns.ColumnNo, rowIndex, columnNumber);

                // Captions come from the first parsed entry with the same column number. Entries
                // numbered above 50 never appear, and a row with no match gets an empty caption.
                var formatEntry = existingFormatEntry.FirstOrDefault(x => x.ColumnNumber == columnNumber);
                DataTableFormat.SetValue(DataTable.Formats.Columns.Caption, rowIndex, formatEntry == null ? string.Empty : formatEntry.Caption);

                // Names are matched by position, so a list longer than 50 is cut at 50 and rows
                // past the list's end get no name.
                if (rowIndex < additionalColumns.Count)
                {
                    DataTableFormat.SetValue(DataTable.Formats.Columns.ColumnName, rowIndex, additionalColumns[rowIndex]);
                }
            }
        }

        private void FormatGrid()
        {
            // The number and default-name columns are set read only here; the Caption column's
            // settings are left as they are.
            var columnNo = GridFormats.EditTextColumns[DataTable.Formats.Columns.ColumnNo];
            columnNo.Visible = true;
            columnNo.Editable = false;
            columnNo.TitleObject.Caption = string.Format("{0} #", SboTranslation.Column);
            columnNo.Width = 64;

            var caption = GridFormats.EditTextColumns[DataTable.Formats.Columns.Caption];
            caption.TitleObject.Caption = Translation.Caption;
            caption.Width = 137;

            var columnName = GridFormats.EditTextColumns[DataTable.Formats.Columns.ColumnName];
            columnName.Editable = false;
            columnName.TitleObject.Caption = Translation.DefaultNameForColumn;
            columnName.Width = 139;
        }

        private void DesignForm()
        {
            if (LoadedFromXml())
            {
                return;
            }

            var dataTableFormats = DataTables.Add(DataTable.Formats.Uid);
            dataTableFormats.Columns.Add(DataTable.Formats.Columns.ColumnNo, BoFieldsType.ft_Integer, 11);
            dataTableFormats.Columns.Add(DataTable.Formats.Columns.ColumnName, BoFieldsType.ft_AlphaNumeric, 100);
            dataTableFormats.Columns.Add(DataTable.Formats.Columns.Caption, BoFieldsType.ft_AlphaNumeric, 100);

            var grid = Grids.Add(Grid.Formats, dataTableFormats, 380, 220, BoMatrixSelect.ms_None);
            grid.Move(5, 5);

            Buttons.AddOk();
            Buttons.AddCancel();

            AddSupportForHebrewLanguage();
            SaveToXML();
        }

        private void UpdateFormat()
        {
            // If the parent form is gone, nothing is sent and the wizard stays open.
            if (B1Form.IsFormOpen(_parentformUid, true))
            {
                // Rows are mapped back onto format entries from this form's data table, and only
                // those whose IsUsed returns true are kept. Each kept entry is appended through
                // its ToString with no separator, so the entry type defines the format syntax.
                var formatEntries = B1DataTable.ObjectGenerator<MassDeliveryConfigurationAdditionalFormatEntry>.GetRecords(this).Where(x => x.IsUsed()).ToList();
                var rawFormat = new StringBuilder();
                foreach (var formatEntry in formatEntries)
                {
                    rawFormat.Append(formatEntry);
                }

                var form = B1Form.GetForm(_parentformUid);
                _updateFormat(form, rawFormat.ToString());

                Close();
            }
        }

        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);
            // Column selection on the grid is disabled on every item event, before the Ok check.
            pVal.DisableGridColumnSelect(FormType, Grid.Formats);

            // Saving happens only when item 1 is pressed while the form is in update mode.
            if (pVal.FormTypeEx == FormType && pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE))
            {
                UpdateFormat();
            }
        }

        private B1Grid GridFormats { get { return Grids[Grid.Formats]; } }
        private B1DataTable DataTableFormat { get { return DataTables[DataTable.Formats.Uid]; } }

        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);
            e.TopicId = "B1PrintMassDeliveryConfiguration";
        }

        internal struct DataTable
        {
            public struct Formats
            {
                public const string Uid = "BOY_DT1";

                public struct Columns
                {
                    public const string ColumnNo = "BOY_DT1a";
                    public const string Caption = "BOY_DT1b";
                    public const string ColumnName = "BOY_DT1c";
                }
            }
        }

        private struct Grid
        {
            public const string Formats = "BOY_G1";
        }
    }
}
