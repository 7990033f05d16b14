/*
 * Shows, in a fixed-size form, the code mappings produced by an XML import; each row pairs a code
 * from the file with the code assigned during import. OpenForm fills the grid from
 * ImportResult.NewCodeMappings. Pressing the link in the new-code column opens
 * AdditionalDatabaseInformationForm on that record instead of following the default link.
 */
using Shared.Control;
using Shared.LRF;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace Shared.View
{
    [B1Form(
        FormType,
        B1EventTypes.ET_ITEM_PRESSED,
        B1EventTypes.ET_MATRIX_LINK_PRESSED)]
    internal class AdditionalDatabaseInformationImportResultForm : ModuleFormAdapterEx
    {
        /// <summary>
        /// Form type used in the B1Form registration.
        /// </summary>
        public const string FormType = "BOY_B1UP_DBINFO_RE";

        #region Constructors

        public AdditionalDatabaseInformationImportResultForm()
            : base(Translation.ImportContainedNewCodeMappings, BoFormBorderStyle.fbs_Fixed, 600, 420)
        {
            DesignForm();
        }

        #endregion

        #region EventHandler

        #region EventItem

        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            if (pVal.IsColumnLinkedButtonPressed(Grid.Mapping, DataTable.Columns.NewCode))
            {
                OpenDatabaseInformation(pVal);
            }
        }

        /// <summary>
        /// Stops the default link handling, maps the grid row to its data table row and opens a new
        /// AdditionalDatabaseInformationForm on that code. No save callback is passed, so saving
        /// there only resets the cache.
        /// </summary>
        private void OpenDatabaseInformation(B1ItemEvent pVal)
        {
            pVal.BubbleEvent = false;
            var grid = Grids[Grid.Mapping];
            var rowIdx = grid.GetDataTableRowIndex(pVal.Row);
            var code = grid.DataTable.GetValueAsString(DataTable.Columns.NewCode, rowIdx);

            new AdditionalDatabaseInformationForm(null).NavigateTo(code);
        }

        #endregion

        #endregion

        #region OpenForm

        /// <summary>
        /// Adds one row per mapping first, then writes each key and value into rows 0, 1, 2 and
        /// onward, in the order NewCodeMappings enumerates; with no mappings, the grid stays empty.
        /// The new-code column gets linked object type 143, which EventItem relies on for the link
        /// press.
        /// </summary>
        public void OpenForm(AdditionalDatabaseImportExportController.ImportResult importResult)
        {
            using (Freeze())
            {
                var dt = DataTables[DataTable.Uid];
                dt.Rows.Add(importResult.NewCodeMappings.Count);

                int i = 0;
                foreach (var entry in importResult.NewCodeMappings)
                {
                    dt.SetValue(DataTable.Columns.OldCode, i, entry.Key);
                    dt.SetValue(DataTable.Columns.NewCode, i, entry.Value);
                    i++;
                }

                var grid = Grids[Grid.Mapping];
                grid.Columns[DataTable.Columns.OldCode].SetInfo(false, 100, Translation.CodeFromImportFile);
                var mapping = grid.EditTextColumns[DataTable.Columns.NewCode];
                mapping.LinkedObjectType = "143";
                mapping.SetInfo(false, 100, Translation.CodeAssignedDuringImport);
                grid.AutoResizeColumns();
            }
        }

        #endregion

        #region DesignForm

        /// <summary>
        /// Skipped when a saved layout was loaded; otherwise creates two 50-character alphanumeric
        /// columns for the grid and a single button with UID "2" and a Cancel caption.
        /// </summary>
        private void DesignForm()
        {
            if (LoadedFromXml())
            {
                return;
            }

            var dt = DataTables.Add(DataTable.Uid);
            dt.Columns.Add(DataTable.Columns.OldCode, BoFieldsType.ft_AlphaNumeric, 50);
            dt.Columns.Add(DataTable.Columns.NewCode, BoFieldsType.ft_AlphaNumeric, 50);

            var gridMapping = Grids.Add(Grid.Mapping, dt, width: 570, height: 340, selectionMode: BoMatrixSelect.ms_Auto);
            gridMapping.Move(5, 5);

            Buttons.AddOk("2", SboTranslation.Cancel);
            AddSupportForHebrewLanguage();

            SaveToXML();
        }

        #endregion

        #region Properties

        private struct DataTable
        {
            public const string Uid = "BOY_3";

            public struct Columns
            {
                public const string OldCode = "BOY_3a";
                public const string NewCode = "BOY_3b";
            }
        }

        private struct Grid
        {
            public const string Mapping = "BOY_2";
        }

        #endregion

        #region Help

        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);
            // Help opens the "Import" topic.
            e.TopicId = "Import";
        }

        #endregion
    }
}
