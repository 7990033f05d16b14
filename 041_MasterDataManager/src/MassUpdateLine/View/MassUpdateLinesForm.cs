/*
 * Shows a fixed-size window whose grid lists open document lines with a check box on each row, and
 * runs the action chosen in a combo box on the checked rows. The constructor first creates the
 * items and data table columns, unless the form was loaded from XML. It then formats the grid and
 * loads the given rows into the data table. On Execute, the checked rows are grouped by DocEntry
 * and handed to UpdateLinesController.CloseLines. Failures open a result form. A success on a
 * single document can close and reopen the parent document form. The item id constants at the
 * bottom tie the form items and data table columns to the model's column attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MasterDataManager.MassUpdateLine.Control;
using MasterDataManager.MassUpdateLine.Model;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData.Control;
using MasterDataManager.SharedMasterData.View;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace MasterDataManager.MassUpdateLine.View
{
    /// <summary>
    /// The form subscribes to three event types, but EventItem below acts only on presses of its
    /// three buttons.
    /// </summary>
    [B1Form(FormType, B1EventTypes.ItemPressed, B1EventTypes.MatrixLinkPressed, B1EventTypes.FormResize)]
    public class MassUpdateLinesForm : ModuleFormAdapterEx
    {
        public const string FormType = "BOY_81_MUPL";

        /// <summary>
        /// Unique id of the form that opened this one. After a fully successful close it is used to
        /// find that form and reopen its document. If it is null or whitespace, that refresh step
        /// is skipped.
        /// </summary>
        private readonly string _parentFormUniqueId;

        /// <summary>
        /// DesignForm must run first because it creates the data table, grid and combo box that
        /// every later step looks up by id. The remaining steps run inside Freeze.
        /// </summary>
        public MassUpdateLinesForm(List<MassupdateLinesDataTableModel> openLines, string uniqueId) 
            : base(Translation.MassUpdateLines, SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 800, 450)
        {
            _parentFormUniqueId = uniqueId;
            DesignForm();
            using (Freeze())
            {
                FormatGrid();
                SetupAnchors();
                AddEnviromentInformationToTitle();
                SetupValidValues();
                // Loads the given rows with the New load method into BOY_D1. Each model property
                // carries the id of one data table column.
                DataTableDataTableOpenLines.LoadData(openLines, true, B1DataTableLoadMethod.New);
            }
        }

        private void SetupAnchors()
        {
            // The combo box is anchored to the bottom, left and right, so it stretches
            // horizontally when the form resizes.
            B1Anchors.Add(ComboBoxActionForSelected, B1AnchorStyles.Bottom | B1AnchorStyles.Left | B1AnchorStyles.Right);
        }

        private void SetupValidValues()
        {
            // The choices come from ValidValuesController. CloseLines is preselected, so Execute
            // has a non-zero value even if the user never opens the combo box.
            ComboBoxActionForSelected.SetValidValues(new ValidValuesController().GetValidMasslineUpdateActions());
            ComboBoxActionForSelected.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
            ComboBoxActionForSelected.SetDatasourceValue(((int)MassLineUpdateActions.CloseLines).ToString());
        }

        private void FormatGrid()
        {
            //selected col
            var checkBoxColumnSelect = GridLines.CheckBoxColumns[DataTable.Columns.Selected];
            checkBoxColumnSelect.TitleObject.Caption = Translation.Selected;
            // A narrow fixed width of 25 is used, since the column only holds a check box.
            checkBoxColumnSelect.Width = 25;

            //hide cols
            GridLines.Columns[DataTable.Columns.DocEntry].Visible = false;
            GridLines.Columns[DataTable.Columns.LineId].Visible = false;
            GridLines.Columns[DataTable.Columns.ObjectType].Visible = false;
            GridLines.Columns[DataTable.Columns.DocNum].Visible = false;
            
            //item code
            var editTextColumnItemCode = GridLines.EditTextColumns[DataTable.Columns.ItemCode];
            editTextColumnItemCode.Editable = false;
            editTextColumnItemCode.TitleObject.Caption = SboTranslation.ItemCode;
            // Giving the column the item object type lets the item code act as a link to the item
            // master record.
            editTextColumnItemCode.LinkedObjectType = ((int) SAPbobsCOM.BoObjectTypes.oItems).ToString();

            //item description
            var editTextColumItemDescription = GridLines.Columns[DataTable.Columns.ItemDescription];
            editTextColumItemDescription.Editable = false;
            editTextColumItemDescription.TitleObject.Caption = SboTranslation.Description;

            //quantity
            var editTextColumnQuantity = GridLines.EditTextColumns[DataTable.Columns.Quantity];
            editTextColumnQuantity.Editable = false;
            editTextColumnQuantity.TitleObject.Caption = SboTranslation.Quantity;
            editTextColumnQuantity.RightJustified = true;
            GridLines.AutoResizeColumns();
        }

        private void DesignForm()
        {
            //if the form has been loaded from XML than off course we dont need to add the items.
            if (LoadedFromXml())
                return;

            // A 10-character short-text user datasource holds the chosen action as the string form
            // of its enum number. Execute reads it back as an integer.
            UserDatasources.Add(UserDatasource.ActionForSelected, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 10);

            var staticTextActionForSelected = StaticTexts.Add(StaticText.ActionForSelected, Translation.ActionForSelectedLines, 170);
            var comboBoxActionForSelected = ComboBoxes.Add(ComboBox.ActionForSelected, true, UserDatasource.ActionForSelected, 408);
            var buttonExecute = Buttons.Add(Button.Execute, Translation.Execute, 65, 14);
            var buttonSelectAll = Buttons.Add(Button.SelectAll, SboTranslation.SelectAll);
            var buttonSelectNone = Buttons.Add(Button.SelectNone, SboTranslation.SelectNone);

            //table
            var tableOpenLines = DataTables.Add(DataTable.DataTableOpenLines);
            // Key columns are stored as alphanumeric text. Execute converts them back with
            // GetValueAsInteger.
            tableOpenLines.Columns.Add(DataTable.Columns.DocEntry, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
            tableOpenLines.Columns.Add(DataTable.Columns.LineId, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
            tableOpenLines.Columns.Add(DataTable.Columns.ObjectType, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
            tableOpenLines.Columns.Add(DataTable.Columns.DocNum, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
            // A one-character column backs the Selected check box column that FormatGrid sets up.
            tableOpenLines.Columns.Add(DataTable.Columns.Selected, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 1);
            tableOpenLines.Columns.Add(DataTable.Columns.ItemCode, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
            tableOpenLines.Columns.Add(DataTable.Columns.ItemDescription, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
            tableOpenLines.Columns.Add(DataTable.Columns.Quantity, SAPbouiCOM.BoFieldsType.ft_Price, 254);

            // Row selection is turned off (ms_None), so the only way to choose rows is the check
            // box column.
            var gridLines = Grids.Add(Grid.GridLines, tableOpenLines, 690, 380, SAPbouiCOM.BoMatrixSelect.ms_None);
            
            //place buttons
            gridLines.PlaceRelatedButtons(5, buttonSelectAll, buttonSelectNone);
            gridLines.Move(5, 5);

            //set location
            staticTextActionForSelected.PlaceBelow(gridLines);
            comboBoxActionForSelected.PlaceRightTo(staticTextActionForSelected);    
            buttonExecute.PlaceRightTo(comboBoxActionForSelected);        
           
            //support hebrew
            AddSupportForHebrewLanguage();

            // Saves the designed layout, so that a later load from XML returns early from
            // DesignForm.
            SaveToXML();
        }

        /// <summary>
        /// Base handling runs first. Then the pressed button decides the action, and presses on any
        /// other item are ignored.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);
            if (pVal.IsItemPressed(Button.Execute))
            {
                // If the user declines the confirmation, nothing is changed and the usage counter
                // is left alone.
                if (!SBO.UI.Notification.Prompt(Translation.AreYouSureYouWantToUpdateTheSelectedLines))
                    return;
                
                int selectValue = ComboBoxActionForSelected.GetDataSourceValueAsInteger();
                // A zero action value skips both execution and the usage counter.
                if (selectValue != 0)
                {
                    this.Execute((MassLineUpdateActions) selectValue);
                    // The counter is incremented only if Execute returns without throwing.
                    FeedbackController.UsageOfMassUpdateLines++;
                }
            }
            else if (pVal.IsItemPressed(Button.SelectAll))
            {
                SelectAllOrNone(true);
            }
            else if (pVal.IsItemPressed(Button.SelectNone))
            {
                SelectAllOrNone(false);
            }
        }

        /// <summary>
        /// Writes the same flag into the Selected column of every row. Freeze suspends redrawing
        /// while the rows change.
        /// </summary>
        private void SelectAllOrNone(bool select)
        {
            using (Freeze())
            {
                foreach (var dataRow in DataTableDataTableOpenLines.Rows)
                {
                    dataRow.SetValue(DataTable.Columns.Selected, select);
                }
            }
        }

        /// <summary>
        /// Groups the checked rows by DocEntry. For example, checked rows (DocEntry 10, LineId 0),
        /// (10, 2) and (12, 1) become {10: [0, 2], 12: [1]}. Unchecked rows are skipped. If no row
        /// is checked, an empty dictionary is passed on.
        /// </summary>
        private void Execute(MassLineUpdateActions actionToExecute)
        {
            Dictionary<int, List<MassUpdateLinesUpdateModel>> linesToUpdate = new Dictionary<int, List<MassUpdateLinesUpdateModel>>();
            foreach (var dataRow in DataTableDataTableOpenLines.Rows)
            {
                var isSelected = dataRow.GetValueAsBoolean(DataTable.Columns.Selected);
                if(!isSelected)
                    continue;

                var docEntry = dataRow.GetValueAsInteger(DataTable.Columns.DocEntry);
                var docNum = dataRow.GetValueAsInteger(DataTable.Columns.DocNum);
                var lineId = dataRow.GetValueAsInteger(DataTable.Columns.LineId);
                var objectType = dataRow.GetValueAsString(DataTable.Columns.ObjectType);

                // The list for a document is created the first time one of its lines is seen.
                if (!linesToUpdate.ContainsKey(docEntry))
                    linesToUpdate.Add(docEntry,new List<MassUpdateLinesUpdateModel>());
                linesToUpdate[docEntry].Add(new MassUpdateLinesUpdateModel(docEntry, docNum, lineId, objectType));
            }

            // CloseLines is the only handled action. Any other non-zero value throws after the
            // grouping is done.
            if (actionToExecute == MassLineUpdateActions.CloseLines)
            {
                CloseLines(linesToUpdate);
                return;
            }
            
            throw new ArgumentOutOfRangeException("actionToExecute", actionToExecute, null);
        }

        /// <summary>
        /// Passes the grouped lines to UpdateLinesController and shows the "Done" status message
        /// whatever the outcome. It then branches on whether any entry failed.
        /// </summary>
        private void CloseLines(Dictionary<int, List<MassUpdateLinesUpdateModel>> linesToUpdate)
        {
            var updateLinesController = new UpdateLinesController();
            var resultEntries = updateLinesController.CloseLines(linesToUpdate);
            Notification.StatusbarSuccess(SboTranslation.Done);
            // If even one line failed, the result form is shown. If the dictionary is empty, a
            // message box is shown instead.
            if (resultEntries.CountError > 0)
            {
                if (linesToUpdate.Keys.Count > 0)
                {
                    // The result form receives the object type of the first line of the first
                    // grouped document only.
                    int docEntry = linesToUpdate.Keys.First();
                    if (linesToUpdate.Values.Count > 0)
                    {
                        string objectType = linesToUpdate[docEntry][0].ObjectType;
                        UpdateResultForm.OpenForm(resultEntries,objectType);
                    }
                    
                    else
                        Notification.MessageBox(Translation.FailedToCloseLines);
                }
                else
                    Notification.MessageBox(Translation.FailedToCloseLines);
            }
            else
            {
                ///if the closed lines belongs to an open form we want to refresh it.
                if (!string.IsNullOrWhiteSpace(_parentFormUniqueId))
                {
                    if (linesToUpdate.Keys.Count == 1)
                    {
                        var documentEntry = linesToUpdate.Keys.First();
                        if (linesToUpdate.Values.Count > 0)
                        {
                            var objectType = linesToUpdate[documentEntry][0].ObjectType;
                            B1Form openForm;
                            if (B1Form.IsFormOpen(_parentFormUniqueId, false, out openForm))
                            {
                                // The parent is closed and its document reopened only when it is
                                // in OK mode. In any other mode it is left untouched and this form
                                // stays open.
                                if (openForm.Mode == SAPbouiCOM.BoFormMode.fm_OK_MODE)
                                {
                                    openForm.Close();
                                    // Reopens the document by object type and DocEntry, so the
                                    // closed lines appear in the reopened form.
                                    Connection.SboApplication.OpenForm(objectType, documentEntry);
                                    Close();    
                                }
                            }
                            // The result form opens whether or not the parent form was refreshed.
                            UpdateResultForm.OpenForm(resultEntries, objectType);
                        }
                    }
                }     
            }     
        }

        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);

            // Sets the help topic shown for this form.
            e.TopicId = "Mass-update-Lines";
        }

        #region B1 declerations

        /// <summary>
        /// These item ids are used both when building the form in code and when looking items up
        /// afterwards.
        /// </summary>
        private struct Button
        {
            public const string Execute = "BOY_B1";
            public const string SelectAll = "BOY_B2";
            public const string SelectNone = "BOY_B3";
        }

        private struct ComboBox
        {
            public const string ActionForSelected = "BOY_CB1";
        }

        /// <summary>
        /// The column ids must stay equal to the B1DataColumn ids on MassupdateLinesDataTableModel,
        /// so that loaded rows fill the intended columns.
        /// </summary>
        internal struct DataTable
        {
            public const string DataTableOpenLines = "BOY_D1";
            public struct Columns
            {
                public const string DocEntry = "BOY_D1a";
                public const string DocNum = "BOY_D1b";
                public const string LineId = "BOY_D1c";
                public const string ObjectType = "BOY_D1d";
                public const string ItemCode = "BOY_D1e";
                public const string ItemDescription = "BOY_D1f";
                public const string Quantity = "BOY_D1g";
                public const string Selected = "BOY_D1h";
            }
        }

        private struct Grid
        {
            public const string GridLines = "BOY_G1";
        }

        private struct StaticText
        {
            public const string ActionForSelected = "BOY_S1";
        }

        private struct UserDatasource
        {
            public const string ActionForSelected = "BOY_U1";
        }

        #endregion

        /// <summary>
        /// Each access looks the item up again by its id.
        /// </summary>
        private SBO.UI.FormItems.B1DataTable DataTableDataTableOpenLines { get{ return DataTables[DataTable.DataTableOpenLines]; } }

        private SBO.UI.FormItems.B1Grid GridLines { get { return Grids[Grid.GridLines]; } }

        private SBO.UI.FormItems.B1ComboBox ComboBoxActionForSelected { get { return ComboBoxes[ComboBox.ActionForSelected]; } }
    }
}
