/*
 * Shows a fixed-size, read-only grid of the batch operations returned by the MailChimp API
 * manager, newest submission first. The constructor calls DesignForm, which builds the data table
 * and grid only when no saved XML layout was loaded and then saves one. It then formats the grid
 * and loads data inside a single Freeze scope. LoadData fills one row per batch and calls
 * FormatGrid again at the end. The column ids in DataTable.Columns tie together the table
 * DesignForm creates, the captions FormatGrid sets and the values LoadData writes.
 */
using System;
using System.Linq;
using SBO.QuariFen;
using SBO.UI;
using B1MailChimp.Control;
using Elderix.MailChimpAPI;
using SAPbouiCOM;
using SBO.UI.FormItems;
using SBO.UI.Events;
using SBO.QuariFen.Model;

namespace B1MailChimp.View
{
    [B1Form(FormType, new B1EventTypes[] { })]
    public class BatchReportForm : ModuleFormAdapterEx
    {
        public const string FormType = "BOY_18_BATCHRE";

        struct Grid
        {
            public const string Data = "BOY_E0_G01";
        }

        struct DataTable
        {
            /// <summary>
            /// DesignForm creates the columns under these ids only when no layout is loaded from
            /// XML, so FormatGrid and LoadData rely on a saved layout carrying the same ids.
            /// </summary>
            public const string BatchData = "BOY_E0_D01";

            public struct Columns
            {
                public const string Status = "A";
                public const string TotalOperations = "B";
                public const string FinishedOperations = "C";
                public const string ErroredOperations = "D";
                public const string SubmittedAt = "E";
                public const string CompletedAt = "F";
                public const string ResponseBodyUrl = "G";
            }
        }

        // Looks the grid up by id on each access instead of caching it.
        B1Grid GridData { get { return Grids[Grid.Data]; } }

        // The grid at (5, 5) is 680 by 310, which fits inside this fixed 700 by 400 border.
        public BatchReportForm() : base(LRF.Translation.BatchReportForTheLast7Days, BoFormBorderStyle.fbs_Fixed, 700, 400)
        {
            DesignForm();
            // The form stays frozen while columns are formatted and rows filled. The using block
            // ends the freeze even if LoadData throws.
            using (Freeze())
            {
                // Formatting runs here and again at the end of LoadData, so AutoResizeColumns can
                // fit the widths to the loaded values.
                FormatGrid();
                LoadData();
            }
        }

        //Displays the batch report for MailChimp.

        void LoadData()
        {
            // This warning stays on the status bar during the API call and is cleared at the end.
            // If the fetch throws, the clear is not reached.
            Notification.StatusbarWarning(LRF.Translation.CollectingDataFromMailChimp);
            var mcApiMngr = new MailChimpApiManager(ConfigurationController.Instance.GetConfiguration().ApiKey);
            var batchResult = mcApiMngr.GetBatchResultLast7Days();
            var data = GridData.DataTable;
            // All rows are added in one call, sized to the batch count. With 3 batches, rows 0, 1
            // and 2 are then filled in the sorted order.
            data.Rows.Add(batchResult.Batches.Count);
            int i = 0;
            // i is the row index, because foreach over the sorted sequence gives no index of its
            // own.
            foreach (var batch in batchResult.Batches.OrderByDescending(x => x.SubmittedAt))
            {
                data.SetValue(DataTable.Columns.Status, i, batch.Status);
                data.SetValue(DataTable.Columns.TotalOperations, i, batch.TotalOperations);
                data.SetValue(DataTable.Columns.FinishedOperations, i, batch.FinishedOperations);
                data.SetValue(DataTable.Columns.ErroredOperations, i, batch.ErroredOperations);
                data.SetValue(DataTable.Columns.SubmittedAt, i, batch.SubmittedAt);
                data.SetValue(DataTable.Columns.CompletedAt, i, batch.CompletedAt);
                data.SetValue(DataTable.Columns.ResponseBodyUrl, i, batch.ResponseBodyUrl);
                i++;
            }
            FormatGrid();
            Notification.StatusbarClear();
        }

        void DesignForm()
        {
            // A loaded layout already contains the data table, grid and OK button. Otherwise they
            // are built here and saved, so later opens take this early return.
            if (LoadedFromXml()) return;

            var data = DataTables.Add(DataTable.BatchData);
            data.Columns.Add(DataTable.Columns.Status, BoFieldsType.ft_AlphaNumeric);
            data.Columns.Add(DataTable.Columns.TotalOperations, BoFieldsType.ft_AlphaNumeric);
            data.Columns.Add(DataTable.Columns.FinishedOperations, BoFieldsType.ft_AlphaNumeric);
            data.Columns.Add(DataTable.Columns.ErroredOperations, BoFieldsType.ft_AlphaNumeric);
            data.Columns.Add(DataTable.Columns.SubmittedAt, BoFieldsType.ft_AlphaNumeric);
            data.Columns.Add(DataTable.Columns.CompletedAt, BoFieldsType.ft_AlphaNumeric);
            // ft_Text is used for the URL column, since URLs can be longer than an alphanumeric
            // field allows. All other values go into alphanumeric columns.
            data.Columns.Add(DataTable.Columns.ResponseBodyUrl, BoFieldsType.ft_Text);
            // ms_None turns off row selection, which suits a display-only report.
            var grid = Grids.Add(Grid.Data, data, 680, 310, BoMatrixSelect.ms_None);
            grid.Move(5, 5);

            Buttons.AddOk();

            SaveToXML();
        }

        // Sets a translated caption on each column and makes each one read-only, then fits the
        // column widths to their content.
        void FormatGrid()
        {
            var grid = GridData;
            var status = grid.EditTextColumns[DataTable.Columns.Status];
            status.TitleObject.Caption = LRF.Translation.Status;
            status.Editable = false;

            var total = grid.EditTextColumns[DataTable.Columns.TotalOperations];
            total.TitleObject.Caption = LRF.Translation.TotalOperations;
            total.Editable = false;

            var finished = grid.EditTextColumns[DataTable.Columns.FinishedOperations];
            finished.TitleObject.Caption = LRF.Translation.FinishedOperations;
            finished.Editable = false;

            var errored = grid.EditTextColumns[DataTable.Columns.ErroredOperations];
            errored.TitleObject.Caption = LRF.Translation.ErroredOperations;
            errored.Editable = false;

            var submitted = grid.EditTextColumns[DataTable.Columns.SubmittedAt];
            submitted.TitleObject.Caption = LRF.Translation.SubmittedAt;
            submitted.Editable = false;

            var completed = grid.EditTextColumns[DataTable.Columns.CompletedAt];
            completed.TitleObject.Caption = LRF.Translation.CompletedAt;
            completed.Editable = false;

            var url = grid.EditTextColumns[DataTable.Columns.ResponseBodyUrl];
            url.TitleObject.Caption = LRF.Translation.ResponseBody;
            url.Editable = false;

            GridData.AutoResizeColumns();
        }

        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);
            e.TopicId = "MailChimpBatchReport";
        }
    }
}
