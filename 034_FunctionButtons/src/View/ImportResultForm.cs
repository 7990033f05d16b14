/*
 * Shows, after an import, a two-column grid of each configuration code found in the import file
 * next to the code it was given during the import, and opens the multi-button form for a new code
 * when its link arrow is pressed. OpenForm takes the mappings from an ImportResult, gets the form
 * from DesignForm and copies each key/value pair into the data table that backs the grid.
 * EventItem then listens on that grid for link presses in the new-code column and hands the row's
 * value to MultiButtonForm.OpenForm.
 */
using FunctionButtons.Control;
using FunctionButtons.LRF;
using FunctionButtons.Model;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using System;
using System.Linq;
using UniversalFunctions.Model;

namespace FunctionButtons.View
{
    internal class ImportResultForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_99_IRF";

        public ImportResultForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        /// <summary>
        /// Runs the base handling first, then reacts only to events of this form type, so other
        /// forms passing through the same adapter are ignored.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsColumnLinkedButtonPressed(Grid.Mapping, DataTable.Columns.NewCode))
                {
                    GoToNewMb(pVal, eventForm);
                }
            }
        }

        /// <summary>
        /// Setting BubbleEvent to false stops the default link handling, so only MultiButtonForm
        /// opens. The clicked grid row is mapped to its data table row before reading the code,
        /// because the grid's row order can differ from the table's.
        /// </summary>
        private static void GoToNewMb(B1ItemEvent pVal, B1Form eventForm)
        {
            pVal.BubbleEvent = false;
            B1Grid grid = eventForm.Grids[Grid.Mapping];
            int rowIndexInDataTable = grid.GetDataTableRowIndex(pVal.Row);
            MultiButtonForm.OpenForm(grid.DataTable.GetValueAsString(DataTable.Columns.NewCode, rowIndexInDataTable));
        }

        #region Designform

        /// <summary>
        /// Rows are added in one call for the full mapping count and then filled by a running
        /// index. Example: two mappings {A→A1, B→B1} give rows 0 and 1 with old codes A, B and new
        /// codes A1, B1. Freeze and UnFreeze wrap the fill, and UnFreeze sits in finally so the
        /// form is never left frozen if a step throws.
        /// </summary>
        public static void OpenForm(ImportResult importResult)
        {
            var eventForm = DesignForm();
            try
            {
                eventForm.Freeze();

                B1DataTable dataTable = eventForm.DataTables[DataTable.Uid];
                dataTable.Rows.Add(importResult.NewCodeMappings.Count);
                int index = 0;
                foreach (var mapping in importResult.NewCodeMappings)
                {
                    dataTable.SetValue(DataTable.Columns.OldCode, index, mapping.Key);
                    dataTable.SetValue(DataTable.Columns.NewCode, index, mapping.Value);
                    index++;
                }

                B1Grid grid = eventForm.Grids[Grid.Mapping];

                grid.Columns[DataTable.Columns.OldCode].SetInfo(false, 100, Translation.CodeFromImportFile);
                // Only the new-code column gets a linked object type, which is what makes its link
                // arrow appear and drive EventItem.
                B1GridColumnEditText linkedColumn = grid.EditTextColumns[DataTable.Columns.NewCode];
                linkedColumn.LinkedObjectType = "143";
                linkedColumn.SetInfo(false, 100, Translation.CodeAssignedDuringImport);
                grid.AutoResizeColumns();
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Returns the form from its saved XML if one exists, and otherwise builds the data table,
        /// grid and button once and saves it, so later opens skip the build.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form eventForm = B1Form.GetFromXml(FormType);
            if (eventForm == null)
            {
                eventForm = new B1Form(Translation.ImportContainedMbCodeMappings, FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 600, 400);

                B1DataTable dataTable = eventForm.DataTables.Add(DataTable.Uid);
                // Both columns hold up to 50 characters.
                dataTable.Columns.Add(DataTable.Columns.OldCode, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 50);
                dataTable.Columns.Add(DataTable.Columns.NewCode, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 50);

                B1Grid grid = eventForm.Grids.Add(Grid.Mapping, dataTable, 570, 340, SAPbouiCOM.BoMatrixSelect.ms_NotSupported);
                grid.Move(5, 5);
                eventForm.Buttons.AddOk("2", SboTranslation.Cancel);
                eventForm.AddSupportForHebrewLanguage();
                eventForm.SaveToXML();
            }
            return eventForm;
        }

        #region Grid

        /// <summary>
        /// Item UIDs used both when building the form and when looking items up in events.
        /// </summary>
        private struct Grid
        {
            public const string Mapping = "BOY_2";
        }


        #endregion

        #region DataTable

        /// <summary>
        /// The column UIDs double as grid column keys, since the grid is bound to this table.
        /// </summary>
        private struct DataTable
        {
            public const string Uid = "BOY_3";

            #region Columns
            public struct Columns
            {
                public const string OldCode = "BOY_3a";
                public const string NewCode = "BOY_3b";
            }
            #endregion
        }
        #endregion

        #region EditTexts
        #endregion

        #region Combos
        #endregion

        #region Checkboxes
        #endregion

        #region Radio buttons
        #endregion

        #region Buttons

        #endregion

        #region Staticcomponents
        #endregion

        #region Userdatasources
        #endregion
        #endregion

        #region Handlers

        #endregion

        #region Eventhandlers

        #endregion

        #region Validate
        #endregion

        #region CreateItems
        #endregion

        #region AddChooseFromList
        #endregion

        #region EnableMenus
        #endregion

        #region SetDefault

        #endregion

        #region FormDataEvent
        #endregion

        #region MenuEvent
        #endregion

        #region Helpers
        #endregion

        /// <summary>
        /// Sets the help topic after the base call so it replaces any topic the base assigned.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "Import";
        }
    }
}
