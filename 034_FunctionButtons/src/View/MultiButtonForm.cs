/*
 * Provides the form for editing multi button configurations: a header with code and name bound to
 * @BOY_99_MBC, and a matrix of lines bound to @BOY_99_MBCL. Each line holds a caption, a function
 * type from a fixed list and, for type 036, a universal function code. OpenForm either loads an
 * existing code through Find mode or starts Add mode with a fresh code, storing in user
 * datasources the parent form, item, column and row that should receive that code. The event
 * overrides validate lines before saving, hand a newly added code back to its parent, refresh
 * MultiButtonController after successful saves, and route add, remove, import, export, duplicate
 * and remove-record actions.
 */
using System;
using System.Collections.Generic;
using SAPbouiCOM;
using FunctionButtons.Control;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;
using FunctionButtons.LRF;
using UniversalFunctions.View;
using SBO.QuariFen.LRF;
using System.IO;
using SBO.UI.Dialogs;

namespace FunctionButtons.View
{
    public class MultiButtonForm : ModuleFormAdapter
    {
        #region Constants

        /// <summary>
        /// Used both as the key of the cached XML layout and as the filter in each event override,
        /// so the overrides act only on this form's events.
        /// </summary>
        public const string FormType = "BOY_99_MBC";

        /// <summary>
        /// Uids of form-level user datasources that carry state from OpenForm to the later press of
        /// item 1: the parent form, item, column and row that should receive a new code, plus that
        /// new code itself in AddTargetMb.
        /// </summary>
        private struct UserdataSource
        {
            public const string ParentFormUid = "BOY_U1";
            public const string ParentItem = "BOY_U2";
            public const string ParentColum = "BOY_U3";
            public const string ParentRow = "BOY_U4";
            public const string AddTargetMb = "BOY_U5";
        }

        private struct Button
        {
            public const string Add = "BOY_B1";
            public const string Remove = "BOY_B2";
            public const string Import = "BOY_B3";
            public const string Export = "BOY_B4";
        }

        private struct StaticText
        {
            public const string Code = "BOY_S1";
            public const string Name = "BOY_S2";
        }

        private struct EditText
        {
            public const string Code = "BOY_E1";
            public const string Name = "BOY_E2";
        }

        private struct Matrix
        {
            public struct Lines
            {
                public const string Uid = "BOY_M1";

                public struct Columns
                {
                    public const string Hash = "BOY_M1a";
                    public const string Function = "BOY_M1b";
                    public const string UniversalFunction = "BOY_M1c";
                    public const string Caption = "BOY_M1d";
                }
            }
        }

        /// <summary>
        /// The choose-from-list is created in DesignForm over object BOY_41_FUNCTIONS; its first
        /// selected row's Code fills the line.
        /// </summary>
        private struct ChooseFromList
        {
            public const string UniversalFunction = "BOY_C1";
        }

        #endregion Constants

        #region Constructors

        public MultiButtonForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// After a successful load, enables menu 1287, which EventMenu handles as duplicate, and
        /// renumbers the matrix row headers. The find, add and duplicate handlers disable 1287
        /// again, so it is available only while a loaded record is shown.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);

            switch (pVal.FormTypeEx)
            {
                case FormType:
                    if (pVal.IsDataLoad() && pVal.ActionSuccess)
                    {
                        eventForm.EnableMenu("1287", true);
                        eventForm.Matrixes[Matrix.Lines.Uid].UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate._BOYRN_ClosePaste);
                    }
                    else if ((pVal.IsDataAdd() || pVal.IsDataUpdate() || pVal.IsDataDelete()) && pVal.ActionSuccess)
                    {
                        //User pressed OK (also after edit, delete or create) - Recreate the menu items with the updated user configuration.
                        MultiButtonController.Refresh();
                    }
                    break;
            }
        }

        /// <summary>
        /// Opens the form in Find mode with the given multi button code.
        /// </summary>
        /// <param name="multiButtionCode">
        /// The multi button code.
        /// </param>
        public static void OpenForm(string multiButtionCode)
        {
            // A non-empty code makes the private overload take the Find path; the parent arguments
            // are unused there.
            OpenForm(null, null, null, -1, multiButtionCode);
        }

        /// <summary>
        /// Creates the form if it does not exist yet and opens it in Add mode
        /// for a new configuration that is handed back to the parent item.
        /// </summary>
        /// <param name="parentFormUid">
        /// The parent Form Uid.
        /// </param>
        /// <param name="parentItem">
        /// The related Item.
        /// </param>
        /// <param name="parentColum">
        /// The parent Column.
        /// </param>
        /// <param name="parentRow">
        /// The parent Row.
        /// </param>
        public static void OpenForm(string parentFormUid, string parentItem, string parentColum, int parentRow)
        {
            // Passing a null code always selects the Add path, so the parent context is stored for
            // the later press of item 1.
            OpenForm(parentFormUid, parentItem, parentColum, parentRow, null);
        }

        /// <summary>
        /// Shared by both public overloads: a non-empty code selects Find mode, and anything else
        /// selects Add mode. Freeze and UnFreeze wrap every change, and the finally block unfreezes
        /// the form even if a step throws.
        /// </summary>
        private static void OpenForm(string parentFormUid, string parentItem, string parentColum, int parentRow, string code)
        {
            B1Form eventForm = DesignForm();
            try
            {
                eventForm.Freeze();
                // Runs on every open, whether DesignForm built the form or loaded it from XML, so
                // the function combo always gets its valid values.
                SetupDefaultValues(eventForm);

                eventForm.Matrixes[Matrix.Lines.Uid].EnableArrowKey = true; //This fixes a bug in the SDK - Without this the user can not navigate with the arrow keys while the matrix is active

                if (!string.IsNullOrEmpty(code))
                {
                    //Open configuration specified by code
                    eventForm.SwitchToFind();
                    // The code is entered only after the form is in Find mode, and the click on
                    // item 1 then runs the search with that code.
                    eventForm.EditTexts[EditText.Code].Value = code;
                    eventForm.Buttons["1"].Click();
                }
                else
                {
                    //Add target
                    eventForm.UserDatasources[UserdataSource.ParentFormUid].ValueAsString = parentFormUid;
                    eventForm.UserDatasources[UserdataSource.ParentItem].ValueAsString = parentItem;
                    eventForm.UserDatasources[UserdataSource.ParentColum].ValueAsString = parentColum;
                    eventForm.UserDatasources[UserdataSource.ParentRow].ValueAsInteger = parentRow;

                    //Add new configuration
                    eventForm.SwitchToAdd();
                    // Assigns a fresh code only when the header Code is still empty.
                    SetNewCode(eventForm);
                }
                // Disables the code field for OK mode so the key of a saved configuration cannot
                // be edited, while leaving it enabled in the other modes.
                eventForm.EditTexts[EditText.Code].SetEnabledStatus(BoAutoFormMode.afm_Ok, false);
                eventForm.EditTexts[EditText.Name].Focus();
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Also passed to SetupLogInstanceOpen in EventItem, so the same initialisation runs for
        /// that path.
        /// </summary>
        private static void SetupDefaultValues(B1Form f)
        {
            AddFunctions(f);
        }

        /// <summary>
        /// Fills the function combo with a fixed map of three-digit type codes to translated
        /// captions. With et_ValueDescription the cell shows the caption while U_BOY_TYPE stores
        /// the code. Code 036 is the type that Validate and ChooseUniversalFunction treat as a
        /// universal function.
        /// </summary>
        private static void AddFunctions(B1Form f)
        {
            var column = f.Matrixes[Matrix.Lines.Uid].Columns[Matrix.Lines.Columns.Function];
            column.ExpandType = BoExpandType.et_ValueDescription;
            var functions = new Dictionary<string, string>
                    {
                        { "033", SboTranslation.Opportunity },
                        { "001", SboTranslation.Quotation },
                        { "002", SboTranslation.Order },
                        { "003", Shared.LRF.Translation.DeliveryOrGoodsReceiptPo },
                        { "012", SboTranslation.Return },
                        { "004", SboTranslation.Invoice },
                        { "005", SboTranslation.CreditNote },
                        { "041", SboTranslation.Activity },
                        { "006", SboTranslation.IncomingPayment },
                        { "007", SboTranslation.OutgoingPayment },
                        { "039", SboTranslation.ServiceCall },
                        { "009", Shared.LRF.Translation.PostingPeriods },
                        { "011", SboTranslation.Reconciliation },
                        { "018", SboTranslation.GoodsReceipt },
                        { "019", SboTranslation.GoodsIssue },
                        { "040", SboTranslation.InventoryTransfer },
                        { "024", Shared.LRF.Translation.LastPricesReport },
                        { "026", SboTranslation.SpecialPrices },
                        { "027", SboTranslation.DiscountGroups },
                        { "028", SboTranslation.Aging },
                        { "036", Shared.LRF.Translation.UniversalFunction },
                        { "037", Shared.LRF.Translation.DoNothingB1ValidationSystem },
                    };

            column.SetValidValues(functions);
        }

        /// <summary>
        /// Creates the form and displays it.
        /// </summary>
        /// <returns>Designed form</returns>
        private static B1Form DesignForm()
        {
            // Loads the cached layout stored under FormType. Only when none exists is the form
            // built in code and then stored with SaveToXML, so the layout code below runs once
            // until that cache is missing.
            B1Form form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(Translation.MultiButtonConfiguration, FormType, BoFormBorderStyle.fbs_Fixed, 600, 400, FormType, true);

                // Sizes: 254 characters for the parent form uid, 20 for item and column uids, 50
                // for the new code; ParentRow holds a long number.
                form.UserDatasources.Add(UserdataSource.AddTargetMb, BoDataType.dt_SHORT_TEXT, 50);
                form.UserDatasources.Add(UserdataSource.ParentColum, BoDataType.dt_SHORT_TEXT, 20);
                form.UserDatasources.Add(UserdataSource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(UserdataSource.ParentItem, BoDataType.dt_SHORT_TEXT, 20);
                form.UserDatasources.Add(UserdataSource.ParentRow, BoDataType.dt_LONG_NUMBER);

                form.ChooseFromLists.Add(ChooseFromList.UniversalFunction, "BOY_41_FUNCTIONS", false);

                #region Top

                B1StaticText mainCodeStaticText = form.StaticTexts.Add(StaticText.Code, SboTranslation.Code);

                B1StaticText mainNameStaticText = form.StaticTexts.Add(StaticText.Name, SboTranslation.Name);

                #region Column 1

                B1EditText mainCodeEditText = form.EditTexts.Add(EditText.Code, SboTranslation.Code, "@BOY_99_MBC", "Code");

                B1EditText mainNameEditText = form.EditTexts.Add(EditText.Name, SboTranslation.Description, "@BOY_99_MBC", "Name", 200);

                #endregion Column 1

                #endregion Top

                #region Middle

                // Single-select matrix; every column binds to @BOY_99_MBCL, with # showing LineId
                // and the universal function column combining a linked button with the
                // choose-from-list.
                B1Matrix lines = form.Matrixes.Add(Matrix.Lines.Uid, 488, 300, BoMatrixSelect.ms_Single);
                lines.Columns.AddEditText(Matrix.Lines.Columns.Hash, "#", 25, false, true, "@BOY_99_MBCL", "LineId");
                lines.Columns.AddEditText(Matrix.Lines.Columns.Caption, Translation.Caption, 150, true, true, "@BOY_99_MBCL", "U_BOY_CAP");
                lines.Columns.AddComboBox(Matrix.Lines.Columns.Function, Translation.Function, 150, true, true, "@BOY_99_MBCL", "U_BOY_TYPE");
                lines.Columns.AddLinkedButton(Matrix.Lines.Columns.UniversalFunction, Shared.LRF.Translation.UniversalFunction, 145, true, true, "@BOY_99_MBCL", "U_BOY_UF")
                        .SetChooseFromList(ChooseFromList.UniversalFunction, "Code");

                #endregion Middle

                #region Bottom

                B1Button addButton = form.Buttons.Add(Button.Add, SboTranslation.Add);
                B1Button removeButton = form.Buttons.Add(Button.Remove, SboTranslation.Remove);
                B1Button importButton = form.Buttons.Add(Button.Import, SboTranslation.Import);
                B1Button exportButton = form.Buttons.AddBottomRight(Button.Export, SboTranslation.Export);

                #endregion Bottom

                #region Positioning

                mainCodeStaticText.Move(5, 5);

                form.PlaceItems(4, true, mainCodeStaticText, mainCodeEditText, mainNameStaticText, mainNameEditText);

                #region Middle

                lines.PlaceBelow(mainCodeStaticText, 10);
                lines.PlaceRelatedButtons(3, addButton, removeButton);

                #endregion Middle

                #region Bottom

                importButton.PlaceLeftTo(exportButton);

                #endregion Bottom

                #endregion Positioning

                form.AddSupportForHebrewLanguage();

                // Binds record browsing to the code field, the same field OpenForm fills before
                // the Find click.
                form.BrowseBy = EditText.Code;
                form.SaveToXML();
            }

            return form;
        }

        private static void ChooseUniversalFunction(B1ItemEvent pVal, B1Form eventForm)
        {
            string selectedUniversalFunctionCode = pVal.SelectedObjects.GetValueAsString("Code", 0);

            B1Matrix matrix = eventForm.Matrixes[pVal.ItemUID];
            matrix.GetLineData(pVal.Row);
            B1DBDatasource ds = eventForm.DBDatasources["@BOY_99_MBCL"];

            ds.SetValue("U_BOY_UF", selectedUniversalFunctionCode);
            ds.SetValue("U_BOY_TYPE", "036");

            matrix.SetLineData(pVal.Row);

            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
            {
                eventForm.SwitchToUpdate();
            }
        }

        /// <summary>
        /// Assigns a code only when the header Code is empty, so repeated calls from open, find, OK
        /// and duplicate keep the first code. The same value is copied to AddTargetMb, which
        /// SendNewlyCreatedToWindowThatOpenedConfiguration later writes into the parent.
        /// </summary>
        private static void SetNewCode(B1Form eventForm)
        {
            B1DBDatasource ds = eventForm.DBDatasources["@BOY_99_MBC"];
            if (ds.GetValueAsString("Code") == string.Empty)
            {
                string newCode = MultiButtonController.GetNextCode(null);
                ds.SetValue("Code", newCode);
                eventForm.UserDatasources[UserdataSource.AddTargetMb].ValueAsString = newCode;
            }
        }

        /// <summary>
        /// Handles item events for this form. The Pressing state of item 1 runs before its action
        /// and can cancel it through BubbleEvent, while the Pressed state runs afterwards; the
        /// remaining branches dispatch choose-from-list, linked button, button and focus events.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.Lines.Uid, Matrix.Lines.Columns.Hash);

            pVal.SetupLogInstanceOpen(FormType, FormType, eventForm, f => SetupDefaultValues(f));

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed("1", EventState.Pressing))
                {
                    // Validation runs only in Add or Update mode, so presses in OK or Find mode
                    // are never blocked here.
                    if (pVal.IsFormModeAdd || pVal.IsFormModeUpdate)
                    {
                        Validate(pVal, eventForm);
                    }
                }
                else if (pVal.IsItemPressed("1", EventState.Pressed))
                {
                    // After item 1 completes in Add mode, the new code goes to the parent when
                    // both parent uids were stored by OpenForm; otherwise a fresh code is prepared
                    // for the next record.
                    string addTargetItemUid = eventForm.UserDatasources[UserdataSource.ParentItem].ValueAsString;
                    string addTargetFormUid = eventForm.UserDatasources[UserdataSource.ParentFormUid].ValueAsString;
                    if (!string.IsNullOrEmpty(addTargetItemUid)
                        && !string.IsNullOrEmpty(addTargetFormUid)
                        && pVal.IsFormModeAdd)
                    {
                        //Enter new code when pressed from Multi button
                        SendNewlyCreatedToWindowThatOpenedConfiguration(pVal, eventForm, addTargetItemUid, addTargetFormUid);
                    }
                    else if (pVal.IsFormModeAdd)
                    {
                        SetNewCode(eventForm); //Enter new code
                    }
                }
                else if (pVal.IsChooseFromList(Matrix.Lines.Uid, Matrix.Lines.Columns.UniversalFunction, ChooseFromList.UniversalFunction))
                {
                    ChooseUniversalFunction(pVal, eventForm);
                }
                else if (pVal.IsColumnLinkedButtonPressed(Matrix.Lines.Uid, Matrix.Lines.Columns.UniversalFunction))
                {
                    // Opens the universal function configuration for the code in the clicked cell.
                    string ufCode = eventForm.Matrixes[pVal.ItemUID].Columns[pVal.ColUID].GetValueAsString(pVal.Row);
                    UniversalFunctions.View.ConfigurationForm.OpenForm(ufCode);
                }
                else if (pVal.IsChooseFromList(Matrix.Lines.Uid, Matrix.Lines.Columns.UniversalFunction, ChooseFromList.UniversalFunction,
                        EventState.Pressing))
                {
                    // In the Pressing state of the same choose-from-list, the form uid, matrix,
                    // column and row are stored in the static
                    // HandleNewButtonOnChooseFromListFormController.TargetData, which that class
                    // reads later.
                    HandleNewButtonOnChooseFromListFormController.TargetData = new TargetData(eventForm.UniqueID, pVal.ItemUID, pVal.ColUID, pVal.Row);
                }
                else if (pVal.IsItemPressed(Button.Add))
                {
                    AddLine(pVal.IsFormModeOK, eventForm);
                }
                else if (pVal.IsItemPressed(Button.Remove))
                {
                    RemoveLine(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Button.Export))
                {
                    Export(eventForm);
                }
                else if (pVal.IsItemPressed(Button.Import))
                {
                    Import(eventForm);
                }
                else if (pVal.LostFocus(Matrix.Lines.Uid, Matrix.Lines.Columns.Caption))
                {
                    // Leaving a caption cell may append a new empty line without moving focus.
                    AutoAddLineIfNeeded(pVal, eventForm);
                }
            }
        }

        /// <summary>
        /// Appends a line when the caption just left is non-blank and the caption in row
        /// VisualRowCount, the last row, is non-blank too. For example, with three rows, leaving
        /// row 2 with "Print" while row 3 holds "Mail" adds row 4; if row 3 is blank, nothing is
        /// added.
        /// </summary>
        private void AutoAddLineIfNeeded(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Matrix functionMatrix = eventForm.Matrixes[Matrix.Lines.Uid];
            B1Column idColumn = functionMatrix.Columns[Matrix.Lines.Columns.Caption];
            string newValue = idColumn.GetValueAsString(pVal.Row);
            string firstRowValue = idColumn.GetValueAsString(functionMatrix.VisualRowCount);

            if (!string.IsNullOrWhiteSpace(newValue) && !string.IsNullOrWhiteSpace(firstRowValue))
            {
                AddLine(pVal.IsFormModeOK, eventForm, false);
                return;
            }
        }

        /// <summary>
        /// Offers import of one file or of several. For one file, an XML file is chosen and checked
        /// with IsMultiButtonConfiguration before its lines are imported into the matrix. Outside
        /// Add mode, menu 1282 is activated first, so EventMenu's 1282 handling (new code, pane 0,
        /// 1287 disabled) prepares the form. Cancel does nothing; Multiple opens the import pane of
        /// MultiButtonImportExportForm.
        /// </summary>
        private static void Import(B1Form eventForm)
        {
            MessageBoxButton result = Notification.Prompt(SboTranslation.ImportOneOrMultipleConfigurations, SboTranslation.One,
                SboTranslation.Multiple, SboTranslation.Cancel);

            switch (result)
            {
                case MessageBoxButton.Button_1: //One
                    string selectedFile = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.XmlFiles);
                    if (!string.IsNullOrEmpty(selectedFile))
                    {
                        if (eventForm.Mode != BoFormMode.fm_ADD_MODE)
                        {
                            B1MenuItem.ActivateMenuItem("1282");
                        }

                        if (MultiButtonImportExportController.IsMultiButtonConfiguration(selectedFile))
                        {
                            MultiButtonImportExportController.Import(selectedFile, eventForm, Matrix.Lines.Uid);
                        }
                        else
                        {
                            Notification.MessageBox(string.Format(SboTranslation.TheFileYouHaveSelectedIsNotValid, Translation.FunctionbuttonsConfiguration));
                        }
                    }
                    break;

                case MessageBoxButton.Button_2: //Multiple
                    MultiButtonImportExportForm.OpenForm(MultiButtonImportExportForm.Panelevel.Import);
                    break;
            }
        }

        /// <summary>
        /// Single export is offered only in OK or Update mode, where a record is loaded; other
        /// modes go straight to ExportMultiple. The suggested file name is code plus " - " plus
        /// name, with invalid file name characters replaced by "_", e.g. code 5 and name "A/B"
        /// gives "5 - A_B".
        /// </summary>
        private static void Export(B1Form eventForm)
        {
            if (eventForm.Mode == BoFormMode.fm_OK_MODE || eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
            {
                MessageBoxButton result = Notification.Prompt(SboTranslation.ExportThisOrMultipleConfigurations, SboTranslation.This,
                                    SboTranslation.Multiple, SboTranslation.Cancel);

                switch (result)
                {
                    case MessageBoxButton.Button_1: //This 
                        {
                            string suggestedFileName = eventForm.EditTexts[EditText.Code].ValueAsString + " - " + eventForm.EditTexts[EditText.Name].ValueAsString;

                            foreach (char c in Path.GetInvalidFileNameChars())
                            {
                                suggestedFileName = suggestedFileName.Replace(c, '_');
                            }

                            var saveFileDialog = new System.Windows.Forms.SaveFileDialog
                            {
                                RestoreDirectory = true,
                                Filter = CommonDialogFunctions.GetFilter(CommonDialogFilterTypes.XmlFiles),
                                FileName = suggestedFileName
                            };

                            string selectedFile = SaveFileDialog.ChooseFile(saveFileDialog);
                            if (!string.IsNullOrEmpty(selectedFile))
                            {
                                MultiButtonImportExportController.Export(eventForm, selectedFile);
                                Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                            }
                            break;
                        }
                    case MessageBoxButton.Button_2: //Multiple
                        ExportMultiple();
                        break;
                }
            }
            else
            {
                ExportMultiple();
            }
        }

        /// <summary>
        /// Calls the same MultiButtonController.Refresh that EventFormData runs after saves, then
        /// opens the export pane.
        /// </summary>
        private static void ExportMultiple()
        {
            MultiButtonController.Refresh();
            MultiButtonImportExportForm.OpenForm(MultiButtonImportExportForm.Panelevel.Export);
        }

        private static void Validate(B1ItemEvent pVal, B1Form eventForm)
        {
            if (pVal.IsFormModeAdd)
            {
                SetNewCode(eventForm);
            }

            B1DBDatasource ds = eventForm.DBDatasources["@BOY_99_MBC"];
            if (string.IsNullOrEmpty(ds.GetValueAsString("Code"))
                || string.IsNullOrEmpty(ds.GetValueAsString("Name")))
            {
                Notification.StatusbarError(Translation.CodeAndNameNeedToBeEntered);
                pVal.BubbleEvent = false;
            }

            eventForm.Matrixes[Matrix.Lines.Uid].FlushToDataSource();

            foreach (B1DBDatasourceRow item in eventForm.DBDatasources["@BOY_99_MBCL"].Rows)
            {
                string caption = item.GetValueAsString("U_BOY_CAP");
                string type = item.GetValueAsString("U_BOY_TYPE");
                string uniCode = item.GetValueAsString("U_BOY_UF");

                if (string.IsNullOrWhiteSpace(caption) && type == "036" && !string.IsNullOrWhiteSpace(uniCode))
                {
                    //Caption is required when we hit Ok
                    Notification.StatusbarError(Translation.AllLinesNeedACaption);
                    pVal.BubbleEvent = false;
                    return;
                }
                else if (type == "036" && string.IsNullOrWhiteSpace(uniCode) && !string.IsNullOrWhiteSpace(caption))
                {
                    //Universal function code is required when we hit Ok
                    Notification.StatusbarError(Translation.AllLinesWithUniversalFunctionFuntionTypeNeedAUniversalFunctionCode);
                    pVal.BubbleEvent = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Adds a row to the matrix and its datasource under a freeze released by the using block.
        /// Focus then moves to the caption cell of row RowCount, the new last row, unless
        /// focusOnNewLine is false, as when AutoAddLineIfNeeded adds a line while the user is still
        /// typing.
        /// </summary>
        private static void AddLine(bool isFormModeOk, B1Form eventForm, bool focusOnNewLine = true)
        {
            using (eventForm.Freeze())
            {
                B1DBDatasource itemsDataSource = eventForm.DBDatasources["@BOY_99_MBCL"];
                B1Matrix matrix = eventForm.Matrixes[Matrix.Lines.Uid];
                matrix.Data.Add(isFormModeOk, itemsDataSource, true, null, true);

                if (focusOnNewLine)
                {
                    //Focus on the last line - Set focus on caption since the multi button configuration window do display an error for that case.
                    matrix.Columns[Matrix.Lines.Columns.Caption].Focus(matrix.RowCount);
                }
            }
        }

        /// <summary>
        /// Asks for confirmation, then removes the selected row; when no row is selected,
        /// RemoveSelected receives the NoLineSelected message to show.
        /// </summary>
        private static void RemoveLine(B1ItemEvent pVal, B1Form eventForm)
        {
            if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
            {
                B1DBDatasource linesDatasource = eventForm.DBDatasources["@BOY_99_MBCL"];
                B1Matrix matrix = eventForm.Matrixes[Matrix.Lines.Uid];
                matrix.Data.RemoveSelected(pVal, linesDatasource, true, SboTranslation.NoLineSelected, true);
            }
        }

        /// <summary>
        /// Acts on four menu uids, and only for this form type: 1282 and 1281 after the default
        /// action, 1283 and 1287 before it, where BubbleEvent can still cancel.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case "1282":
                    if (!pVal.BeforeAction && eventForm.TypeEx == FormType)
                    {
                        //This code needs to execute after the actual event because the DefaultEventHandler needs to execute as well
                        //We could have used SwitchOffBubbleEvent on the pVal but that means that we would have to
                        //manually replicate some of the code in DefaultEventHandler which we have to avoid if possible.
                        SetNewCode(eventForm);
                        // Besides assigning a fresh code, shows pane 0, focuses the code field and
                        // disables 1287, which stays disabled until EventFormData enables it after
                        // the next load.
                        eventForm.PaneLevel = 0;
                        eventForm.EditTexts[EditText.Code].Focus(); //For some reason we have to set the focus on these two lines, otherwise the focus will be where we pressed find.
                        eventForm.EnableMenu("1287", false);
                    }

                    break;
                case "1281":
                    if (!pVal.BeforeAction && eventForm.TypeEx == FormType)
                    {
                        //This code needs to execute after the actual event because the DefaultEventHandler needs to execute as well
                        //We could have used SwitchOffBubbleEvent on the pVal but that means that we would have to
                        //manually replicate some of the code in DefaultEventHandler which we have to avoid if possible.
                        eventForm.PaneLevel = 0;
                        eventForm.EditTexts[EditText.Code].Focus(); //For some reason we have to set the focus on these two lines, otherwise the focus will be where we pressed find.
                        eventForm.EnableMenu("1287", false);
                    }

                    break;
                case "1283":
                    // Asks for confirmation before menu 1283 goes ahead; declining sets
                    // BubbleEvent to false and cancels it.
                    if (pVal.BeforeAction
                        && eventForm.TypeEx == FormType
                        && !Notification.Prompt(Translation.AreYouSureYouWantToRemoveThisMultiButtonConfiguration))
                    {
                        //The user declined the removal
                        pVal.BubbleEvent = false;
                    }
                    break;
                case "1287":
                    if (pVal.BeforeAction && eventForm.TypeEx == FormType)
                    {
                        try
                        {
                            eventForm.Freeze();
                            // MultiButtonImportExportController.Duplicate copies the current
                            // configuration's lines into the form. If it or any later step throws,
                            // the message box is shown and BubbleEvent stays true, so the default
                            // handling of 1287 still runs.
                            MultiButtonImportExportController.Duplicate(eventForm, Matrix.Lines.Uid);
                            // Code is cleared first because SetNewCode only assigns a code when
                            // Code is empty.
                            eventForm.DBDatasources["@BOY_99_MBC"].SetValue("Code", string.Empty);
                            SetNewCode(eventForm);
                            eventForm.EnableMenu("1287", false);
                            pVal.BubbleEvent = false; //Do not duplicate datasource
                        }
                        catch (Exception ex)
                        {
                            Notification.MessageBox(string.Format("{0} ({1})", Translation.ErrorDuplicatingData, ex.Message));
                        }
                        finally
                        {
                            eventForm.UnFreeze();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Writes the new code into the item that opened this form, then closes this form. An empty
        /// parent column means the item is an edit text; otherwise the item type selects a matrix
        /// cell or a grid DataTable cell at the stored row. For other item types nothing is
        /// written, but the form still closes. Any exception, for example when GetForm fails, keeps
        /// this form open, and in Add mode a fresh code is prepared.
        /// </summary>
        private static void SendNewlyCreatedToWindowThatOpenedConfiguration(B1ItemEvent pVal, B1Form eventForm, string addTargetItemUid, string addTargetFormUid)
        {
            //Get context from user and the targeted form
            string targetColumn = eventForm.UserDatasources[UserdataSource.ParentColum].ValueAsString;
            int targetRow = eventForm.UserDatasources[UserdataSource.ParentRow].ValueAsInteger;

            string code = eventForm.UserDatasources[UserdataSource.AddTargetMb].ValueAsString;

            try
            {
                var eventFormAddTarget = B1Form.GetForm(addTargetFormUid);

                //Set multi button in UserDataSource
                if (targetColumn == string.Empty)
                {
                    //Add location Item (Does not have column)
                    eventFormAddTarget.EditTexts[addTargetItemUid].ValueAsString = code;
                }
                else
                {
                    switch (eventFormAddTarget.Items[addTargetItemUid].Type)
                    {
                        case BoFormItemTypes.it_MATRIX:
                            //Add location Matrix
                            eventFormAddTarget.Matrixes[addTargetItemUid].Columns[targetColumn].SetValue(targetRow, code);
                            break;

                        case BoFormItemTypes.it_GRID:
                            //Add location Grid
                            eventFormAddTarget.Grids[addTargetItemUid].DataTable.SetValue(targetColumn, targetRow, code);
                            break;
                    }
                }

                // Reached only when the parent was updated without an exception.
                eventForm.Close();
            }
            catch
            {
                //This means that it does not exist and we have to do the second phase of the configuration
                if (pVal.IsFormModeAdd)
                {
                    SetNewCode(eventForm); //Enter new code
                }
            }
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // The help topic is set after the base call, so this value is the one used.
            e.TopicId = "MultiButtonConfiguration";
        }

        #endregion Methods
    }
}
