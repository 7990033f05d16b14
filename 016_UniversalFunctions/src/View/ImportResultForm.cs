/*
 * Shows the codes from an import file that were replaced by new codes during the import, and opens
 * the item behind a new code when the user follows its link. OpenForm builds or reloads the
 * layout, stores the calling form's type in a user datasource and fills one row per mapping.
 * EventItem catches the link arrow on the new-code column, and GoToNewUfOrBa reads the stored type
 * back to choose between ConfigurationForm and BatchConfigurationForm.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Shared.Control;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.FormItems;
using SBO.UI.Events;
using SBO.UI.Dialogs;
using UniversalFunctions.Control;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;
using Elderix.Utilities;

namespace UniversalFunctions.View
{
    class ImportResultForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_41_IRF";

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

        private struct Userdatasource
        {
            /// <summary>
            /// Keeps the sender's form type on the form itself, because the static handlers have no
            /// other place to remember which form opened it.
            /// </summary>
            public const string SenderFormType = "BOY_UDS1";
        }

        #region Constructor

        public ImportResultForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        #endregion Constructor

        #region Event Handling

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsColumnLinkedButtonPressed(Grid.Mapping, DataTable.Columns.NewCode))
                {
                    GoToNewUfOrBa(pVal, eventForm);
                }
            }
        }

        #endregion Event Handling

        /// <summary>
        /// Cancels the default link handling so that only the form chosen here opens for the
        /// clicked code.
        /// </summary>
        private static void GoToNewUfOrBa(B1ItemEvent pVal, B1Form eventForm)
        {
            pVal.BubbleEvent = false;

            B1Grid mappingGrid = eventForm.Grids[Grid.Mapping];

            // Converts the grid row to its data table row, because the two can differ once the
            // grid is reordered.
            int rowIndex = mappingGrid.GetDataTableRowIndex(pVal.Row);

            string code = mappingGrid.DataTable.GetValueAsString(DataTable.Columns.NewCode, rowIndex);

            string senderFormType = eventForm.UserDatasources[Userdatasource.SenderFormType].ValueAsString;

            // Any sender type other than the two listed opens nothing.
            switch (senderFormType)
            {
                case ImportExportForm.FormType:
                    ConfigurationForm.OpenForm(code);
                    break;
                case "BOY_41_BCIE":
                    BatchConfigurationForm.OpenForm(code);
                    break;
            }
        }

        #region Open

        public static void OpenForm(ImportResult importResult, string senderFormType)
        {
            B1Form form = DesignForm(senderFormType);

            try
            {
                form.Freeze();

                form.UserDatasources[Userdatasource.SenderFormType].ValueAsString = senderFormType;

                B1DataTable mappingTable = form.DataTables[DataTable.Uid];

                // Adds one row per mapping in one call and fills them in the dictionary's
                // enumeration order, with the old code and the new code side by side.
                mappingTable.Rows.Add(importResult.NewCodeMappings.Count);

                int rowIndex = 0;

                foreach (KeyValuePair<string, string> mapping in importResult.NewCodeMappings)
                {
                    mappingTable.SetValue(DataTable.Columns.OldCode, rowIndex, mapping.Key);
                    mappingTable.SetValue(DataTable.Columns.NewCode, rowIndex, mapping.Value);

                    rowIndex++;
                }

                B1Grid mappingGrid = form.Grids[Grid.Mapping];

                mappingGrid.Columns[DataTable.Columns.OldCode].SetInfo(false, 100, Translation.CodeFromImportFile);
                B1GridColumnEditText newCodeColumn = mappingGrid.EditTextColumns[DataTable.Columns.NewCode];
                // Giving the column a linked object type shows the link arrow whose press
                // EventItem handles.
                newCodeColumn.LinkedObjectType = "143";
                newCodeColumn.SetInfo(false, 100, Translation.CodeAssignedDuringImport);


                mappingGrid.AutoResizeColumns();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        #endregion Open

        /// <summary>
        /// Builds the layout only when no saved XML exists; otherwise it reuses the saved form as
        /// it is.
        /// </summary>
        private static B1Form DesignForm(string senderFormType)
        {
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(Translation.ImportContainedNewUfCodeMappings, FormType, BoFormBorderStyle.fbs_Fixed, 600, 400, false);

                // The batch configuration sender gets a title reminding the user to update the
                // codes in other imports.
                if (senderFormType.Equals("BOY_41_BCIE"))
                {
                    form.Title = Translation.ImportContainedNewBACodeMappingsRememberToUpdateThisInOtherImports;
                }

                // Twenty characters hold form types such as this form's and ImportExportForm's.
                form.UserDatasources.Add(Userdatasource.SenderFormType, BoDataType.dt_SHORT_TEXT, 20);

                B1DataTable mappingTable = form.DataTables.Add(DataTable.Uid);
                mappingTable.Columns.Add(DataTable.Columns.OldCode, BoFieldsType.ft_AlphaNumeric, 50);
                mappingTable.Columns.Add(DataTable.Columns.NewCode, BoFieldsType.ft_AlphaNumeric, 50);

                B1Grid mappingGrid = form.Grids.Add(Grid.Mapping, mappingTable, 570, 340, BoMatrixSelect.ms_Auto);

				#region Placing

                mappingGrid.Move(5, 5);

				#endregion Placing
                
                form.Buttons.AddOk("2", SboTranslation.Cancel);

                form.AddSupportForHebrewLanguage();

                form.SaveToXML();
            }

            return form;
        }
    }
}
