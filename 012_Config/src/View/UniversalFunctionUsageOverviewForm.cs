/*
 * Shows a fixed-size grid of the places where one universal function is used, and opens the
 * matching window when a code link is pressed. The constructor designs the form or reuses its
 * saved XML. Inside one freeze it then sets the title from the function code, fills the data table
 * from the usage models and formats the grid. Each row keeps its usage location in a hidden
 * integer column. EventItem reads that column back with the row's code and asks
 * UniversalFunctionUsageController to open the right window.
 */
namespace Config.View
{
    using System;
    using System.Collections.Generic;
    using Config.Controller;
    using Config.LRF;
    using Config.Model;
    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;

    /// <summary>
    /// Overview of the places where a universal function is used
    /// </summary>
    [B1Form(FormType, B1EventTypes.etItemEvent, B1EventTypes.etFormActivateEvent)]
    public class UniversalFunctionUsageOverviewForm : ModuleFormAdapterEx
    {
        #region Public Constants
        /// <summary>
        /// Designed form string
        /// </summary>
        public const string FormType = "BOY_B1UP_UFUOF";
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="UniversalFunctionUsageOverviewForm" /> class.
        /// </summary>
        /// <param name="universalFunctionUsageModels">The universal function usage models.</param>
        /// <param name="ufCode">The Universal Function code</param>
        public UniversalFunctionUsageOverviewForm(List<UniversalFunctionUsageModel> universalFunctionUsageModels, string ufCode)
            : base(string.Empty, SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 500, 400, null)
        {
            // The design must come first, because LoadData and FormatGrid look up the data table
            // and grid by id.
            DesignForm();
            using (Freeze())
            {
                // The base constructor was given an empty title, so the real title is set here
                // with the function code filled into the translated text.
                Title = string.Format(Translation.UniversalFunctionUsageOverview, ufCode);
                LoadData(universalFunctionUsageModels);
                FormatGrid();
            }
        }
        #endregion

        #region Local Properties/Methods
        /// <summary>
        /// Format the grid.
        /// </summary>
        private void FormatGrid()
        {
            // The location column stays in the data table for EventItem but is hidden from the
            // user.
            GridOverView.Columns[DataTable.Columns.UniversalFunctionUsageLocation].Visible = false;

            var typeField = GridOverView.Columns[DataTable.Columns.Type];
            typeField.TitleObject.Caption = SboTranslation.Type;
            typeField.Editable = false;
            var codeField = GridOverView.EditTextColumns[DataTable.Columns.Code];
            codeField.TitleObject.Caption = SboTranslation.Code;
            codeField.Editable = false;
            // Turns the code cells into links whose presses EventItem handles. The object type
            // value is passed as given.
            codeField.LinkedObjectType = "143";
            GridOverView.AutoResizeColumns();
        }

        /// <summary>
        /// Loads the data.
        /// </summary>
        /// <param name="universalFunctionUsageModels">The universal function usage models.</param>
        private void LoadData(List<UniversalFunctionUsageModel> universalFunctionUsageModels)
        {
            // Adds one empty row per model, and the loop fills each row by its index. An empty
            // list leaves the grid with no rows.
            DataTableOverview.Rows.Add(universalFunctionUsageModels.Count);
            for (int i = 0; i < universalFunctionUsageModels.Count; i++)
            {
                var locationField = universalFunctionUsageModels[i].UniversalFunctionUsageLocations;
                // The enum is stored as its integer value, which EventItem casts back.
                DataTableOverview.SetValue(DataTable.Columns.UniversalFunctionUsageLocation, i, (int)locationField);
                DataTableOverview.SetValue(DataTable.Columns.Type, i, universalFunctionUsageModels[i].Type);

                // Dashboard usages get an empty code, so their rows show none. Every other
                // location keeps the model's code.
                string code = locationField == UniversalFunctionUsageLocations.DashBoard ? string.Empty : universalFunctionUsageModels[i].Code;

                DataTableOverview.SetValue(DataTable.Columns.Code, i, code);
            }
        }

        /// <summary>
        /// Designs the form if it does not exists.
        /// </summary>
        private void DesignForm()
        {
            // A saved design already holds the table, grid and button, so building them again is
            // skipped.
            if (LoadedFromXml())
            {
                return;
            }

            var dataTableResult = DataTables.Add(DataTable.Overview);
            dataTableResult.Columns.Add(DataTable.Columns.UniversalFunctionUsageLocation, SAPbouiCOM.BoFieldsType.ft_Integer, 254);
            dataTableResult.Columns.Add(DataTable.Columns.Code, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
            dataTableResult.Columns.Add(DataTable.Columns.Type, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);

            var gridOverview = Grids.Add(Grid.OverView, dataTableResult, 470, 330, SAPbouiCOM.BoMatrixSelect.ms_None);

            Buttons.AddOk(Button.Ok, SboTranslation.Ok);

            gridOverview.Move(5, 5);

            AddSupportForHebrewLanguage();
            // Saving lets later instances take the early return through LoadedFromXml.
            SaveToXML();
        }
        #endregion

        #region Event Handling
        /// <summary>
        /// When a item event occures check if this is a event we have to handle and handle it.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            if (pVal.IsColumnLinkedButtonPressed(Grid.OverView, DataTable.Columns.Code))
            {
                // pVal.Row is used directly as the data table row, to read the hidden location and
                // the code of the pressed link.
                int primaryKey = DataTableOverview.GetValueAsInteger(DataTable.Columns.UniversalFunctionUsageLocation, pVal.Row);
                string code = DataTableOverview.GetValueAsString(DataTable.Columns.Code, pVal.Row);
                UniversalFunctionUsageController controller = new UniversalFunctionUsageController();
                controller.OpenWindowWhereUniversalFunctionisUsed(code, (UniversalFunctionUsageLocations)primaryKey);
            }
            else if (pVal.IsItemPressed(Button.Ok))
            {
                // The OK button only closes the form.
                Close();
            }
        }
        #endregion

        #region Form/Datasource Refs
        /// <summary>
        /// Looked up by id on each access, so it also works when the design came from XML.
        /// </summary>
        private B1DataTable DataTableOverview
        {
            get
            {
                return DataTables[DataTable.Overview];
            }
        }

        private B1Grid GridOverView
        {
            get
            {
                return Grids[Grid.OverView];
            }
        }
        #region Form Locals

        private struct Button
        {
            public const string Ok = "BOY_B1";
        }

        private struct DataTable
        {
            public const string Overview = "BOY_D1";

            public struct Columns
            {
                public const string UniversalFunctionUsageLocation = "BOY_D1A";
                public const string Code = "BOY_D1B";
                public const string Type = "BOY_D1C";
            }
        }

        private struct Grid
        {
            public const string OverView = "BOY_G1";
        }
        #endregion
        #endregion
    }
}
