/*
 * Shows a floating, read-only list of primary keys in a grid, with an OK button that closes it.
 * The constructor builds the layout unless the form came from saved XML. Then, with the form
 * frozen, it fills the data table row by row and sets the column caption. Item and data table Uids
 * sit in the nested structs, which the layout code and the lookups share.
 */
using System.Collections.Generic;

using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

using MasterDataManager.LRF;

using SAPbouiCOM;
using BoFormMode = SAPbouiCOM.BoFormMode;

namespace MasterDataManager.DataManagerSchedules.View
{
    [B1Form(FormType, new[] { B1EventTypes.ItemEvent })]
    public class DataManagerSchedulePreviewForm : ModuleFormAdapterEx
    {
        public const string FormType = "BOY_81_DMSPR";

        #region Constructor

        public DataManagerSchedulePreviewForm(List<string> primaryKeys)
            : base("Preview SQL CondionResult", BoFormBorderStyle.fbs_Floating, 250, 500)
        {
            // Must run before the fill, because the data table and grid looked up by Uid below are
            // created here or come from the loaded XML.
            this.DesignForm();

            // Freeze returns a disposable, so the using block ends the freeze once the rows and
            // formatting are done.
            using(Freeze())
            {
                this.LoadprimaryKeysToPreview(primaryKeys);
                
                this.Format();
            }
        }

        private void Format()
        {
            var pkColumn = GridPrimaryKey.Columns[DataTable.Preview.Columns.PrimaryKeys];
            pkColumn.TitleObject.Caption = Translation.PrimaryKey;
            pkColumn.Editable = false;
            GridPrimaryKey.AutoResizeColumns();
        }

        #endregion

        #region Properties

        private void LoadprimaryKeysToPreview(List<string> primaryKeys)
        {
            // All rows are added in one call, then row i receives key i. Three keys fill rows 0 to
            // 2; an empty list adds none.
            DataTablePreview.Rows.Add(primaryKeys.Count);
            for(int i = 0; i < primaryKeys.Count; i++)
            {
                DataTablePreview.SetValue(DataTable.Preview.Columns.PrimaryKeys, i, primaryKeys[i]);    
            }
        }

        // Looks the table up by Uid on every access instead of caching it.
        private B1DataTable DataTablePreview { get { return DataTables[DataTable.Preview.Uid]; } }

        #endregion

        #region Form layout

        private void DesignForm()
        {
            //if the form was loaded by xml do not add any items
            if (this.LoadedFromXml() == true)
            {
                return;
            }

            //Main
            var dataTablePreview = this.DataTables.Add(DataTable.Preview.Uid);
            dataTablePreview.Columns.Add(DataTable.Preview.Columns.PrimaryKeys, BoFieldsType.ft_AlphaNumeric, 254);
            
            //Grid
            var gridPrimaryKey = this.Grids.Add(
                Grid.PrimaryKey,
                dataTablePreview,
                200,
                400,
                BoMatrixSelect.ms_None);
            
            this.Buttons.AddOk(itemUid: Button.Ok, caption: SboTranslation.Ok);

            gridPrimaryKey.Move(5, 5);
            AddSupportForHebrewLanguage();
            this.SaveToXML();
        }

        #endregion

        private struct Button
        {
            public const string Ok = "BOY_B1";
        }

        private struct DataTable
        {
            public struct Preview
            {
                public const string Uid = "BOY_D1";
                public struct Columns
                {
                    public const string PrimaryKeys = "BOY_D1A";
                }
            }
        }

        private struct Grid
        {
            public const string PrimaryKey = "BOY_G1";
        }

        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            // Runs on every item event, before the OK check, so column selection stays disabled
            // whatever the event.
            pVal.DisableGridColumnSelect(FormType, Grid.PrimaryKey);

            if (pVal.IsItemPressed(Button.Ok))
            {
                this.Close();
            }
        }

        #region Controls
        private B1Grid GridPrimaryKey { get { return Grids[Grid.PrimaryKey]; } }
        #endregion               

        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);
            // Set after the base call so that this topic id is the one that remains.
            e.TopicId = "MasterDataManagerSchedule";
        }
    }
}
