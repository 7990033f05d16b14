/*
 * Runs a billing wizard window: the user filters time data by date range, customer, employee and
 * task owner, reviews the billing objects found, edits lines, and creates documents from them. A
 * search loads a BillingObjectCollection into the shared field _billingObjects, which the header
 * grid then shows with one row per object; clicking a header row fills the lines grid with that
 * object's lines. Grid edits are copied back into the collection by UpdateHeaderData and
 * UpdateRemarksAndHours, which must run before documents are created. The collection is indexed by
 * header row number, and each line's place in its object matches its row in the lines grid.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using static SBO.DI.B1BusinessObjects;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using B1TimeTask.Control;
using B1TimeTask.LRF;
using B1TimeTask.Model;

namespace B1TimeTask.View
{
    /// <summary>
    /// Form adapter for the wizard. The item and menu event overrides route UI events to private
    /// handlers that read and write the shared _billingObjects collection.
    /// </summary>
    public class BillingForm : ModuleFormAdapter
    {
        /// <summary>
        /// Serves as the menu UID that opens the form, the form type checked in every event, and
        /// the key passed to B1Form.GetFromXml and IsFormOpen.
        /// </summary>
        public const string FormType = "BOY_38_BILL_WIZ";

        #region Constructors (1)

        /// <summary>
        /// Only records the form type; the window itself is built later by OpenForm when the menu
        /// fires.
        /// </summary>
        public BillingForm(AddonData addonData)
            : base( addonData)
        {
            // Sets the form type this adapter answers to, using the same constant the event checks
            // compare against.
            DefinedFormType = FormType;
        }

        #endregion Constructors

        #region EventHandlers

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            // Opens the wizard only on the before-action pass of its own menu entry, and only if
            // no instance with this type is open, so selecting the menu twice does not build a
            // second window.
            if (pVal.MenuUID == FormType && pVal.BeforeAction && !B1Form.IsFormOpen(FormType, true))
            {
                OpenForm();
            }
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // Base handling runs first, then every event is checked against this form's handlers.
            base.EventItem(pVal, eventForm);

            // Called on every item event, before the form type check below, with this form's type
            // and the header grid.
            pVal.DisableGridColumnSelect(FormType, Grid.DcoumentHeader, MatrixSelectDimension.RowsHeader.ToString());
            // Same call for the lines grid, so both grids get identical treatment.
            pVal.DisableGridColumnSelect(FormType, Grid.DocumentLines, MatrixSelectDimension.RowsHeader.ToString());

            // Events from other forms stop here; the branches below form one else-if chain, so at
            // most one handler runs per event.
            if (pVal.FormTypeEx == FormType)
            {
                #region Data Table Events

                // Choose-from-list results fill the matching edit text and its name label.
                if (pVal.IsChooseFromList(EditText.SpecificCustomer, ChooseFromList.SpecificCustomer))
                {
                    ChooseCustomer(pVal, eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.SpecificEmployee, ChooseFromList.SpecificEmployee))
                {
                    ChooseEmployee(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(RadioButton.AllCustomers, EventState.Released))
                {
                    // Choosing "all customers" clears the stored customer code and its shown name,
                    // so GetData does not keep filtering on a stale code.
                    eventForm.EditTexts[EditText.SpecificCustomer].SetDatasourceValue(string.Empty);
                    eventForm.StaticTexts[StaticText.CustomerName].Caption = string.Empty;
                }
                else if (pVal.IsItemPressed(RadioButton.AllEmployees, EventState.Released))
                {
                    // Same clearing for the employee filter when "all employees" is pressed.
                    eventForm.EditTexts[EditText.SpecificEmployee].SetDatasourceValue(string.Empty);
                    eventForm.StaticTexts[StaticText.EmployeeName].Caption = string.Empty;
                }
                else if (pVal.IsItemPressed(Button.Search))
                {
                    Search(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Grid.DcoumentHeader, MatrixSelectDimension.RowsHeader.ToString()))
                {
                    // A click on a header row's row-header loads that object's lines into the
                    // lines grid.
                    DisplayLineDataForSelected(pVal,eventForm);
                }
                else if (pVal.IsItemPressed(Grid.DocumentLines, MatrixSelectDimension.RowsHeader.ToString()))
                {
                    // A row-header click on the lines grid only reapplies the lines grid
                    // formatting, and only while a header row is selected.
                    SelectLine(eventForm);
                }
                else if (pVal.IsItemPressed(Grid.DcoumentHeader, MatrixSelectDimension.RowsHeader.ToString(), EventState.After))
                {
                    // After-event variant of the header row-header click; copies line edits back
                    // into the collection.
                    UpdateRemarksAndHours(eventForm);
                }
                else if (pVal.IsItemPressed("1", SAPbouiCOM.BoFormMode.fm_UPDATE_MODE, EventState.After))
                {
                    // After item "1" is pressed in update mode, the header grid checkboxes and
                    // target types are copied into the collection.
                    UpdateHeaderData(eventForm);
                }
                else if (pVal.IsItemPressed(Button.CreateDocuments, EventState.After))
                {
                    // The header and line grids are copied into the collection first, so edits
                    // still held in the grids, such as a changed quantity not yet committed by a
                    // focus change, are included in the documents created.
                    UpdateHeaderData(eventForm);
                    UpdateRemarksAndHours(eventForm);
                    CreateDocuments(pVal, eventForm);
                }
                else if (pVal.IsFormClosed())
                {
                    // Dropping the collection on close means a reopened form starts with no data
                    // until the next search.
                    _billingObjects = null;
                }
                else if (pVal.IsColumnLinkedButtonPressed(Grid.DocumentLines, DataTable.Lines.Columns.TaskId))
                {
                    // Opens the task form for the task id in the clicked row; BubbleEvent false
                    // stops the default link handling.
                    TaskForm.OpenForm(eventForm.DataTables[DataTable.Lines.Uid].GetValueAsInteger(DataTable.Lines.Columns.TaskId, pVal.Row));
                    pVal.BubbleEvent = false;
                }
                else if (pVal.IsValidate(Grid.DocumentLines, DataTable.Lines.Columns.BillableHours) && pVal.ItemChanged)
                {
                    // Validating an edited billable-hours cell: decides whether the new value may
                    // stay.
                    var dt = eventForm.DataTables[DataTable.Lines.Uid];

                    var taskId = dt.GetValueAsInteger(DataTable.Lines.Columns.TaskId, pVal.Row);

                    // HeaderLineId holds the header row index the lines were loaded from, so it
                    // selects the billing object; pVal.Row selects the line within it.
                    var hcn = dt.GetValueAsInteger(DataTable.Lines.Columns.HeaderLineId, pVal.Row);
                    // The collection still holds the value from before the edit, because
                    // UpdateRemarksAndHours has not yet run; it is kept here to restore the cell.
                    var quantity = _billingObjects[hcn].Lines[pVal.Row].Quantity;

                    // CanHoursChange returns false only for a task whose connected object type is
                    // "2" and whose billing type is fixed price.
                    if (CanHoursChange(taskId))
                    {
                        pVal.BubbleEvent = true;
                    }
                    else
                    {
                        Notification.MessageBox(Translation.HoursCannotBeChangedOnAFixedPriceTask);

                        // Puts the old quantity back in the cell, then clicks the Remarks cell of
                        // the same row to move focus out of the hours cell; BubbleEvent false
                        // cancels the validation.
                        dt.SetValue(DataTable.Lines.Columns.BillableHours, pVal.Row, quantity);
                        eventForm.Grids[Grid.DocumentLines].Columns[DataTable.Lines.Columns.Remarks].Click(pVal.Row, false, 0);
                        pVal.BubbleEvent = false;
                    }
                }
                else if (pVal.EventType == SAPbouiCOM.BoEventTypes.et_LOST_FOCUS && 
                         pVal.ItemUID == Grid.DocumentLines && pVal.ColUID == DataTable.Lines.Columns.BillableHours)
                {
                    // When focus leaves a billable-hours cell, the header and line edits are
                    // copied into the collection so amounts are recalculated.
                    UpdateHeaderData(eventForm);
                    UpdateRemarksAndHours(eventForm);

                    try
                    {
                        eventForm.Freeze();
                        // The header rows are then rebuilt from the collection so their totals
                        // show the updated objects; Freeze/UnFreeze in try/finally keeps the form
                        // from being left frozen if this throws.
                        SetHeaderDataTableValues(eventForm);
                    }
                    finally
                    {
                        eventForm.UnFreeze();
                    }
                }
                else if (pVal.EventType == SAPbouiCOM.BoEventTypes.et_FORM_RESIZE && pVal.ActionSuccess)
                {
                    // Layout is recalculated only when the resize succeeded and the form is
                    // visible and not minimized.
                    if (eventForm.Visible && eventForm.State != SAPbouiCOM.BoFormStateEnum.fs_Minimized)
                    {
                        PlaceItemsAfterResize(eventForm);
                    }
                }
                else if (pVal.IsComboSelect(Grid.DocumentLines, DataTable.Lines.Columns.Action) && pVal.ItemChanged)
                {
                    // A changed Action combo value is stored on the matching line in the
                    // collection right away.
                    HandleActionChanged(eventForm,pVal.Row);
                }

                #endregion 
            }
        }

        #endregion EventHandlers

        #region Methods (16)

        // Private Methods (16) 

        private static void SelectLine(B1Form eventForm)
        {
            // With no header row selected the lines grid may hold no relevant rows, so formatting
            // is skipped.
            if (eventForm.Grids[Grid.DcoumentHeader].Rows.SelectedRows.Count > 0)
            {
                try
                {
                    eventForm.Freeze();
                    FormatLinesGrid(eventForm);
                }
                finally
                {
                    eventForm.UnFreeze();
                }
            }
        }

        /// <summary>
        /// Loads the lines of the clicked header row into the lines table and formats its columns,
        /// with the form frozen during the update.
        /// </summary>
        private void DisplayLineDataForSelected(B1ItemEvent pVal, B1Form eventForm)
        {
            try
            {
                // pVal.Row is the header row index; SetLinesDataTableValues ignores values outside
                // the collection, such as a negative row.
                var row = pVal.Row;
                eventForm.Freeze();
                SetLinesDataTableValues(eventForm, row);
                FormatLinesGrid(eventForm);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Runs a search: refreshes caches, loads billing objects through GetData and, when the
        /// filters were valid, shows them in the header grid.
        /// </summary>
        private void Search(B1ItemEvent pVal, B1Form eventForm)
        {
            try
            {
                Notification.StatusbarWarning(Translation.RetrievingDataPleaseWait);
                // All caches are refreshed before fetching, so the search reads current data
                // rather than cached values.
                CacheController.RefreshAllCache();
                eventForm.Freeze();
                GetData(pVal, eventForm);
                // GetData sets BubbleEvent to false on invalid dates; the grids are then left
                // unchanged.
                if (pVal.BubbleEvent)
                {
                    SetHeaderDataTableValues(eventForm);
                    // The lines table is emptied because its HeaderLineId values refer to row
                    // indexes of the previous result.
                    eventForm.DataTables[DataTable.Lines.Uid].Rows.Clear();
                    FormatHeaderGrid(eventForm);

                    if (_billingObjects.Count > 0)
                    {
                        // When objects were found, Create Documents becomes the default button.
                        eventForm.DefButton = Button.CreateDocuments;
                    }
                }
            }
            finally
            {
                eventForm.UnFreeze();

                // The status bar is cleared only on success, so a date error written by GetData
                // stays visible.
                if (pVal.BubbleEvent)
                {
                    Notification.StatusbarClear();
                }
            }
        }

        /// <summary>
        /// Takes the code and name from the first selected business partner, and switches the
        /// customer choice to "specific" so GetData uses the code.
        /// </summary>
        private static void ChooseCustomer(B1ItemEvent pVal, B1Form eventForm)
        {
            var cardCode = pVal.SelectedObjects.GetValueAsString(@"CardCode", 0);
            var cardName = pVal.SelectedObjects.GetValueAsString(@"CardName", 0);

            eventForm.EditTexts[EditText.SpecificCustomer].SetDatasourceValue(cardCode);
            eventForm.StaticTexts[StaticText.CustomerName].Caption = cardName;
            eventForm.UserDatasources[UserDatasource.CustomerChoice].ValueAsString =
                RadioButton.Values.Specific;
        }

        private static void ChooseEmployee(B1ItemEvent pVal, B1Form eventForm)
        {
            // Employee id comes from the empID field of the first selected row; the label shows
            // first and last name joined by a space, e.g. "Ann" and "Lee" give "Ann Lee".
            var id = pVal.SelectedObjects.GetValueAsInteger(@"empID", 0);
            var text = string.Format("{0} {1}",
                pVal.SelectedObjects.GetValueAsString(@"firstName", 0),
                pVal.SelectedObjects.GetValueAsString(@"lastName", 0));

            eventForm.EditTexts[EditText.SpecificEmployee].SetDatasourceValue(id);
            eventForm.StaticTexts[StaticText.EmployeeName].Caption = text;
            // Marks the employee filter as specific so GetData keeps the chosen id.
            eventForm.UserDatasources[UserDatasource.EmployeeChoice].ValueAsString =
                RadioButton.Values.Specific;
        }

        /// <summary>
        /// Stores the combo's Action value on the line it belongs to; the combo keys are the enum's
        /// integer values, so the integer read back casts directly to BillingObjectLineAction.
        /// </summary>
        private void HandleActionChanged(B1Form eventForm, int row)
        {
            var dt = eventForm.DataTables[DataTable.Lines.Uid];
            // HeaderLineId picks the billing object and row picks the line, relying on lines being
            // loaded in the object's order.
            var hcn = dt.GetValueAsInteger(DataTable.Lines.Columns.HeaderLineId, row);
            var action = (BillingObjectLineAction) dt.GetValueAsInteger(DataTable.Lines.Columns.Action, row);
            _billingObjects[hcn].Lines[row].Action = action;
        }

        /// <summary>
        /// Stretches both grids to the window width and splits the remaining height evenly between
        /// them after a resize.
        /// </summary>
        private static void PlaceItemsAfterResize(B1Form form)
        {
            // A form without items has nothing to place, so the method returns.
            if (form.Items.Count == 0)
            {
                return;
            }

            var gridHeader = form.Grids[Grid.DcoumentHeader];
            var gridLines = form.Grids[Grid.DocumentLines];
            var lblLinesHeader = form.StaticTexts[StaticText.TaskGridHeader];

            try
            {
                form.Freeze();
                const int right = 15;
                const int bottom = 15;
                // Leaves a 15-pixel margin on each side: for the 800-pixel-wide form from
                // DesignForm, width = 800 - 30 = 770, the grids' initial width.
                var width = form.Width - (right * 2);
                gridHeader.Width = width;
                gridLines.Width = width;

                // 170 pixels are reserved for the filter and option area plus two 15-pixel bottom
                // margins; at height 590 this gives 590 - 170 - 30 = 390, and 390 / 2 - 15 = 180
                // per grid, the initial grid height.
                var totalUsableHeightForBothGrids = form.Height - 170 - (bottom * 2);
                var height = totalUsableHeightForBothGrids / 2 - 15;
 
                gridHeader.Height = height;
                gridLines.Height = height;

                // The lines label and grid are moved below the resized header grid in this order,
                // since each placement uses the item above it.
                lblLinesHeader.PlaceBelow(gridHeader);
                gridLines.PlaceBelow(lblLinesHeader);

                if (Addon.CurrentRunningLanguage == SAPbouiCOM.BoLanguages.ln_Hebrew)
                {
                    // For Hebrew the label's left position is mirrored across the client width so
                    // it stays at the right-to-left start.
                    lblLinesHeader.Left = form.ClientWidth - lblLinesHeader.Left - lblLinesHeader.Width;
                }
                gridHeader.AutoResizeColumns();
                gridLines.AutoResizeColumns();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Copies remarks and billable hours from every lines-table row into the collection,
        /// recalculates each line's total and writes it back to the Amount column.
        /// </summary>
        private void UpdateRemarksAndHours(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                var dt = eventForm.DataTables[DataTable.Lines.Uid];
                // Runs over the rows of the lines table, which covers only the object currently
                // shown.
                for (var i = 0; i < dt.Rows.Count; i++)
                {
                    var hcn = dt.GetValueAsInteger(DataTable.Lines.Columns.HeaderLineId, i);
                    var remarks = dt.GetValueAsString(DataTable.Lines.Columns.Remarks, i);
                    var quantity = dt.GetValueAsDouble(DataTable.Lines.Columns.BillableHours, i);
                    _billingObjects[hcn].Lines[i].Remark = remarks;
                    _billingObjects[hcn].Lines[i].Quantity = quantity;
                    // Total is quantity times the line's unit price, e.g. 2.5 hours at a price of
                    // 80 gives 200.
                    _billingObjects[hcn].Lines[i].TotalAmount = quantity * _billingObjects[hcn].Lines[i].Price.Price;
                    dt.SetValue(DataTable.Lines.Columns.Amount,i,_billingObjects[hcn].Lines[i].TotalAmount);
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Copies the Include, draft and target type columns of each header row into the object at
        /// the same index, relying on the header table having been built from the collection in
        /// order.
        /// </summary>
        private void UpdateHeaderData(B1Form eventForm)
        {
            var dt = eventForm.DataTables[DataTable.Header.Uid];

            for (var i = 0; i < dt.Rows.Count; i++)
            {
                var obj = _billingObjects[i];
                obj.Include = dt.GetValueAsBoolean(DataTable.Header.Columns.Include, i);
                obj.CreateAsDraft = dt.GetValueAsBoolean(DataTable.Header.Columns.CreateAsDraft, i);
                obj.TargetObjectType = dt.GetValueAsString(DataTable.Header.Columns.DocumentTargetType, i);
            }
        }

        /// <summary>
        /// Confirms with the user, creates documents for the included objects through
        /// DocumentController, reports the result and optionally opens document printing for the
        /// invoices and deliveries created.
        /// </summary>
        private void CreateDocuments(B1ItemEvent pVal, B1Form eventForm)
        {
            // When nothing is included, the else branch reports an error and cancels the event.
            var documentsCount = GetNumberOfDocumentsToBeCreated();
            if (documentsCount > 0)
            {
                var question = string.Format(Translation.AreYouSureYouWantToCreateDocuments, documentsCount);
                if (Notification.Prompt(question))
                {
                    // The billing run counter is increased once the user confirms, before the
                    // documents are created and whatever their outcome.
                    Module.Feedback.BillingRuns++;

                    Notification.StatusbarWarning(Translation.CreatingInvoicesPleaseWait);
                    // All documents get the date chosen in the target date field; the whole
                    // collection is passed, Include flags included.
                    var targetDocumentDate = eventForm.UserDatasources[UserDatasource.TargetDocumentDate].ValueAsDateTime;
                    var result = DocumentController.CreateDocuments(targetDocumentDate, _billingObjects);

                    if (!result.Success)
                    {
                        Notification.MessageBox(result.ErrorString);
                        // On failure the error string is shown in a message box and BubbleEvent is
                        // set to false.
                        pVal.BubbleEvent = false;
                    }
                    else
                    {
                        Notification.StatusbarSuccess(Translation.CreatingOfInvoicesCompletedOpeningDocumentPrinting);
                        eventForm.Buttons[Button.Search].Focus();
                        // After success, focus and the default button go back to Search so a new
                        // run starts from filtering.
                        eventForm.DefButton = Button.Search;

                        var openDocumentPrinting =
                            eventForm.UserDatasources[UserDatasource.OpenDocumentPrinting].ValueAsBoolean;

                        if (openDocumentPrinting)
                        {
                            // Result entries are looked up by the same keys as the target type
                            // combo, "13" for invoices and "15" for deliveries; a null first entry
                            // means none of that kind was made.
                            var invEntry = result.GetFirstDocEntry(@"13"); 
                            var type = -2;
                            // Printing type is -1 when the database localization is "MX" and -2
                            // otherwise; the value is passed on unchanged to both printing calls.
                            if (Addon.CurrentDatabaseLocalization == @"MX")
                            {
                                type = -1;
                            }

                            if (invEntry != null)
                            {
                                // The first and last doc entries are converted to document numbers
                                // to give the range opened in document printing.
                                var invNumber =
                                    Documents.GetDocNumberFromDocEntry(SAPbobsCOM.BoObjectTypes.oInvoices,
                                        invEntry.Value.ToString(CultureInfo.InvariantCulture));

                                var invReverseNumber =
                                    Documents.GetDocNumberFromDocEntry(SAPbobsCOM.BoObjectTypes.oInvoices,
                                        result.GetLastDocEntry(@"13").Value.ToString(CultureInfo.InvariantCulture));

                                DocumentPrinting.OpenSalesAndPurchasingEx(DocumentTypeSalesAndPurchasing.Invoice,
                                    type, true, true,
                                    DateTime.MinValue, DateTime.MinValue,
                                    invNumber.ToString(CultureInfo.InvariantCulture),
                                    invReverseNumber.ToString(CultureInfo.InvariantCulture), @"1");
                            }

                            // Deliveries get the same handling with their own key and object type,
                            // independent of whether invoices were made.
                            var delEntry = result.GetFirstDocEntry(@"15");
                            if (delEntry != null)
                            {
                                var delNumber =
                                    Documents.GetDocNumberFromDocEntry(SAPbobsCOM.BoObjectTypes.oDeliveryNotes,
                                        delEntry.Value.ToString(CultureInfo.InvariantCulture));

                                var delReverseNumber =
                                    Documents.GetDocNumberFromDocEntry(SAPbobsCOM.BoObjectTypes.oDeliveryNotes,
                                        result.GetLastDocEntry(@"15").Value.ToString(CultureInfo.InvariantCulture));

                                DocumentPrinting.OpenSalesAndPurchasingEx(
                                    DocumentTypeSalesAndPurchasing.PurchasingDeliveryNote, type, true,
                                    true, DateTime.MinValue, DateTime.MinValue,
                                    delNumber.ToString(CultureInfo.InvariantCulture),
                                    delReverseNumber.ToString(CultureInfo.InvariantCulture),@"1");
                            }
                        }
                        
                        Notification.StatusbarSuccess(Translation.BillingComplete);
                    }
                }
            }
            else
            {
                Notification.StatusbarError(Translation.ThereAreNoInvoicesToBeCreated);
                pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// Counts billing objects whose Include flag is set by starting from the total and
        /// subtracting each excluded one: 5 objects with 2 excluded gives 3.
        /// </summary>
        private int GetNumberOfDocumentsToBeCreated()
        {
            var count = 0;
            // With no search done yet the collection is null and the count is 0, which leads
            // CreateDocuments to its "no invoices" message.
            if (_billingObjects != null)
            {
                count = _billingObjects.Count;
                foreach (var billingObject in _billingObjects)
                {
                    if (!billingObject.Include)
                    {
                        count--;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Rebuilds the lines table from the object at header row row, one table row per line in
        /// the object's order, which keeps table row j matched to Lines[j].
        /// </summary>
        private void SetLinesDataTableValues(B1Form eventForm, int row)
        {
            var dt = eventForm.DataTables[DataTable.Lines.Uid];

            // Rows outside the collection, such as -1, leave the lines table untouched.
            if (row >= 0 && row < _billingObjects.Count)
            {
                var obj = _billingObjects[row];
                dt.Rows.Clear();
                // Adds exactly as many rows as the object has lines, so the loop bound equals
                // obj.Lines.Count.
                dt.Rows.Add(obj.Lines.Count);

                for (var j = 0; j < dt.Rows.Count; j++)
                {
                    var line = obj.Lines[j];
                    dt.SetValue(DataTable.Lines.Columns.Amount, j, line.TotalAmount);
                    // Each row stores the header index it came from; the validate, action and
                    // update handlers read it back to find the object.
                    dt.SetValue(DataTable.Lines.Columns.HeaderLineId, j, row);
                    dt.SetValue(DataTable.Lines.Columns.BillableHours, j, line.Quantity);
                    dt.SetValue(DataTable.Lines.Columns.Hours, j, line.Hours);
                    dt.SetValue(DataTable.Lines.Columns.Item, j, line.ItemCode);
                    // Price is stored as the text of the line's price object, so the column is 254
                    // characters of text rather than a number.
                    dt.SetValue(DataTable.Lines.Columns.Price, j, line.Price.ToString());
                    dt.SetValue(DataTable.Lines.Columns.TaskId, j, line.TaskId);
                    dt.SetValue(DataTable.Lines.Columns.TaskName, j, line.TaskName);
                    // An empty remark is not written, leaving the new row's default in place.
                    if (!string.IsNullOrEmpty(line.Remark))
                    {
                        dt.SetValue(DataTable.Lines.Columns.Remarks, j, line.Remark);
                    }
                    dt.SetValue(DataTable.Lines.Columns.Action, j, (int) line.Action);
                    dt.SetValue(DataTable.Lines.Columns.Owner, j, line.TaskOwnerId);
                    dt.SetValue(DataTable.Lines.Columns.InternalRemark, j, line.InternalRemark);
                }
            }
        }

        /// <summary>
        /// Reads the filter fields, turns unused filters into null, checks the dates and, when they
        /// are valid, loads the billing objects into _billingObjects.
        /// </summary>
        private void GetData(B1ItemEvent pVal, B1Form eventForm)
        {
            var employeeId = (int?)eventForm.EditTexts[EditText.SpecificEmployee].GetDataSourceValueAsInteger();
            var cardCode = eventForm.EditTexts[EditText.SpecificCustomer].GetDataSourceValueAsString();
            var ownerId = (int?)eventForm.UserDatasources[UserDatasource.SpecificOwner].ValueAsInteger;

            // An id of 0 means no value was entered, so it becomes null, meaning no filter on that
            // field.
            if (employeeId == 0) employeeId = null;
            if (ownerId == 0) ownerId = null;

            // An "all" choice clears a filter even when a specific value is still stored.
            if (eventForm.UserDatasources[UserDatasource.OwnerChoice].ValueAsString == RadioButton.Values.All)
            {
                ownerId = null;
            }

            if (eventForm.UserDatasources[UserDatasource.EmployeeChoice].ValueAsString == RadioButton.Values.All)
            {
                employeeId = null;
            }

            if (eventForm.UserDatasources[UserDatasource.CustomerChoice].ValueAsString == RadioButton.Values.All)
            {
                cardCode = null;
            }

            var dateFrom = eventForm.EditTexts[EditText.DateFrom].GetDataSourceValueAsDateTime();
            var dateTo = eventForm.EditTexts[EditText.DateTo].GetDataSourceValueAsDateTime();

            var tooEarlyDate = new DateTime(1900, 1, 1);

            // A set start date before 1900-01-01 is raised to that day, e.g. a year of 1850
            // becomes 1900-01-01; an empty date stays DateTime.MinValue for the check below.
            if (dateFrom != DateTime.MinValue && dateFrom < tooEarlyDate)
            {
                dateFrom = tooEarlyDate;
            }

            // Both dates are required; a missing one cancels the search with BubbleEvent false and
            // leaves any earlier result in _billingObjects.
            if (dateFrom == DateTime.MinValue || dateTo == DateTime.MinValue)
            {
                Notification.StatusbarError(Translation.StartAndEndDateMustBeSelected);
                pVal.BubbleEvent = false;
            }
            else if (dateTo < dateFrom)
            {
                Notification.StatusbarError(Translation.TheSelectedStartDateLiesAfterTheSelectedEndDate);
                pVal.BubbleEvent = false;
            }
            else
            {
               // Replaces the collection with the new result, which all later handlers use.
               _billingObjects = BillingController.GetBillingObjectData(dateFrom, dateTo, cardCode, employeeId, ownerId); 

                // An empty result still replaces the previous data; only a warning is shown.
                if (_billingObjects.Count == 0)
                {
                    Notification.StatusbarWarning(Translation.NoDataWasFound);
                }
            }
        }

        /// <summary>
        /// Rebuilds the header table from the collection, one row per object, and keeps the
        /// selected row when it still exists.
        /// </summary>
        private void SetHeaderDataTableValues(B1Form form)
        {
            if (_billingObjects != null)
            {
                var dt = form.DataTables[DataTable.Header.Uid];
                var grid = form.Grids[Grid.DcoumentHeader];
                // Only the first selected row in row order is remembered, since clearing the table
                // drops the selection.
                int? selectedIndex = null;
                if (grid.Rows.SelectedRows.Count > 0)
                {
                    selectedIndex = grid.Rows.SelectedRows.Item(0, SAPbouiCOM.BoOrderType.ot_RowOrder);
                }

                dt.Rows.Clear();
                dt.Rows.Add(_billingObjects.Count);

                for (var i = 0; i < dt.Rows.Count; i++)
                {
                    dt.SetValue(DataTable.Header.Columns.DocumentTargetType, i, _billingObjects[i].TargetObjectType);
                    dt.SetValue(DataTable.Header.Columns.CreateAsDraft, i, _billingObjects[i].CreateAsDraft);
                    dt.SetValue(DataTable.Header.Columns.CardCode, i, _billingObjects[i].CardCode);
                    dt.SetValue(DataTable.Header.Columns.CardName, i, _billingObjects[i].CardName);
                    dt.SetValue(DataTable.Header.Columns.TotalAmount, i, _billingObjects[i].Total);
                    dt.SetValue(DataTable.Header.Columns.Include, i, _billingObjects[i].Include);
                }

                // The old selection comes back only if that index is still within the rows: row 3
                // is dropped when only 2 rows remain.
                if (selectedIndex.HasValue && grid.Rows.Count - 1 >= selectedIndex.Value)
                {
                    grid.Rows.SelectedRows.Add(selectedIndex.Value);
                }
            }
        }

        /// <summary>
        /// Builds or loads the form and sets its defaults: all customers and employees, the owner
        /// set to the current user's employee when that employee owns tasks, the current month as
        /// date range, today as document date, and printing switched on.
        /// </summary>
        private static void OpenForm()
        {
            var form = DesignForm();
            try
            {
                form.Freeze();
                form.UserDatasources[UserDatasource.CustomerChoice].ValueAsString = RadioButton.Values.All;
                form.UserDatasources[UserDatasource.EmployeeChoice].ValueAsString = RadioButton.Values.All;

                // The owner combo lists the distinct task owners, keyed by id as invariant text.
                var owners = TaskController.GetDistinctTaskOwners();
                var combo = form.ComboBoxes[ComboBox.SpecificOwner];
                combo.ExpandType = SAPbouiCOM.BoExpandType.et_DescriptionOnly;
                combo.SetValidValues(owners.ToDictionary(x => x.Id.ToString(CultureInfo.InvariantCulture), y => y.Name));

                if (EmployeeController.IsCurrentUserLinkedToAnEmployee())
                {
                    // The user's own employee becomes the preset owner filter only if that
                    // employee appears among the owners; otherwise, as when the user has no linked
                    // employee, all owners are searched.
                    if (owners.Any(x => x.Id == EmployeeController.CurrentEmployee.Id))
                    {
                        form.UserDatasources[UserDatasource.OwnerChoice].ValueAsString = RadioButton.Values.Specific;
                        form.UserDatasources[UserDatasource.SpecificOwner].ValueAsInteger =
                            EmployeeController.CurrentEmployee.Id;
                    }
                    else
                    {
                        form.UserDatasources[UserDatasource.OwnerChoice].ValueAsString = RadioButton.Values.All;
                    }
                }
                else
                {
                    form.UserDatasources[UserDatasource.OwnerChoice].ValueAsString = RadioButton.Values.All;
                }

                form.UserDatasources[UserDatasource.TargetDocumentDate].ValueAsDateTime = DateTime.Today;
                form.UserDatasources[UserDatasource.OpenDocumentPrinting].ValueAsBoolean = true;

                // The range runs from the first of the current month to the day before the first
                // of next month, i.e. the last day, e.g. 1 to 30 in a 30-day month.
                var startDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                var endDate = startDate.AddMonths(1).AddDays(-1);

                form.EditTexts[EditText.DateFrom].SetDatasourceValue(startDate);
                form.EditTexts[EditText.DateTo].SetDatasourceValue(endDate);
                form.DefButton = Button.Search;
                // Both grids are formatted now so their captions and combo values exist before any
                // search fills them.
                FormatGrids(form);
            }
            finally
            {
                form.UnFreeze();
            }
            // Update is called after the form is unfrozen.
            form.Update();
        }

        /// <summary>
        /// Formats the header grid and then the lines grid; OpenForm uses it.
        /// </summary>
        private static void FormatGrids(B1Form form)
        {
            FormatHeaderGrid(form);
            FormatLinesGrid(form);
        }

        /// <summary>
        /// Sets captions, widths, link types and editability of the lines grid columns; it is
        /// called after every reload, so combo value lists are added only while empty.
        /// </summary>
        private static void FormatLinesGrid(B1Form form)
        {
            var grid = form.Grids[Grid.DocumentLines];

            var column = grid.EditTextColumns[DataTable.Lines.Columns.TaskId];
            column.TitleObject.Caption = Translation.TaskId;
            column.LinkedObjectType = "1";
            column.Width = 70;
            column.Editable = false;

            var column2 = grid.EditTextColumns[DataTable.Lines.Columns.HeaderLineId];
            // HeaderLineId is hidden because it only links a line to its billing object.
            column2.Visible = false;

            var column6 = grid.EditTextColumns[DataTable.Lines.Columns.TaskName];
            column6.TitleObject.Caption = Translation.Task;
            column6.Width = 70;
            column6.Editable = false;

            var column3 = grid.EditTextColumns[DataTable.Lines.Columns.Item];
            column3.TitleObject.Caption = SboTranslation.Item;
            column3.LinkedObjectType = "4";
            column3.Width = 70;
            column3.Editable = false;

            var column4 = grid.EditTextColumns[DataTable.Lines.Columns.BillableHours];
            column4.TitleObject.Caption = SboTranslation.Quantity;
            column4.RightJustified = true;
            column4.Width = 70;
            // Billable hours and remarks are the only edit-text columns left editable; the
            // validate and lost-focus handlers guard and apply changes to hours.
            column4.Editable = true;

            var column4B = grid.EditTextColumns[DataTable.Lines.Columns.Hours];
            column4B.TitleObject.Caption = Translation.Logged;
            column4B.RightJustified = true;
            column4B.Width = 70;
            column4B.Editable = false;

            var column5 = grid.EditTextColumns[DataTable.Lines.Columns.Price];
            column5.TitleObject.Caption = Translation.Price;
            column5.RightJustified = true;
            column5.Width = 70;
            column5.Editable = false;

            var column7 = grid.EditTextColumns[DataTable.Lines.Columns.Amount];
            column7.TitleObject.Caption = Translation.Total;
            column7.RightJustified = true;
            column7.Width = 70;
            column7.Editable = false;

            var column8 = grid.EditTextColumns[DataTable.Lines.Columns.Remarks];
            column8.TitleObject.Caption = SboTranslation.Remarks;
            column8.Width = 70;
            column8.Editable = true;

            var column9 = grid.ComboBoxColumns[DataTable.Lines.Columns.Action];
            column9.ExpandType = SAPbouiCOM.BoExpandType.et_DescriptionOnly;
            column9.TitleObject.Caption = SboTranslation.Include;
            // Valid values are added only when the list is empty, so repeated formatting does not
            // add them twice.
            if (column9.ValidValues.Count == 0)
            {
                var validValues = GetValidValuesForAction();
                column9.SetValidValues(validValues);
                column9.DisplayType = SAPbouiCOM.BoComboDisplayType.cdt_Both;
            }

            var column10 = grid.ComboBoxColumns[DataTable.Lines.Columns.Owner];
            column10.TitleObject.Caption = SboTranslation.Owner;
            column10.DisplayType = SAPbouiCOM.BoComboDisplayType.cdt_Description;
            column10.Editable = false;
            if (column10.ValidValues.Count == 0)
            {
                // Owner combo values map each employee id to the full name, with "-1" added in
                // front for lines without an owner.
                var employeesValidValues = 
                    EmployeeController.GetEmployees().ToDictionary(x => x.Id.ToString(CultureInfo.InvariantCulture),
                                                                   y => y.FullName);

                ValidValuesHelper.AddFixedValidValueInFront(
                    new KeyValuePair<string, string>("-1", Translation.NoOwner), ref employeesValidValues);

                column10.SetValidValues(employeesValidValues);
            }
            // The owner column is visible unless a specific owner filter is chosen.
            column10.Visible = form.UserDatasources[UserDatasource.OwnerChoice].ValueAsString != RadioButton.Values.Specific;

            var column11 = grid.EditTextColumns[DataTable.Lines.Columns.InternalRemark];
            column11.TitleObject.Caption = Translation.InternalRemark;
            column11.Editable = false;
            
            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Values for the Action combo: each key is the enum's integer value as invariant text,
        /// paired with its caption.
        /// </summary>
        private static Dictionary<string, string> GetValidValuesForAction()
        {
            // If you make changes in this method, be sure to update the method HandleActionChanged too.
            return new Dictionary<string, string>
                       {
                           {((int)BillingObjectLineAction.Action).ToString(CultureInfo.InvariantCulture), SboTranslation.Include},
                           {((int)BillingObjectLineAction.Pass).ToString(CultureInfo.InvariantCulture), Translation.DoNotInclude},
                           {
                               ((int)BillingObjectLineAction.Remove).ToString(CultureInfo.InvariantCulture),
                               Translation.RemovePermanently
                           }
                       };
        }

        /// <summary>
        /// Sets captions and editability of the header grid; only Include, Target and Draft are
        /// editable, and those are what UpdateHeaderData reads back.
        /// </summary>
        private static void FormatHeaderGrid(B1Form form)
        {
            var grid = form.Grids[Grid.DcoumentHeader];

            var column = grid.CheckBoxColumns[DataTable.Header.Columns.Include];
            column.TitleObject.Caption = SboTranslation.Include;
            column.Editable = true;

            var column2 = grid.EditTextColumns[DataTable.Header.Columns.CardCode];
            column2.TitleObject.Caption = SboTranslation.BpCode;
            column2.LinkedObjectType = @"2";
            column2.Editable = false;

            var column3 = grid.EditTextColumns[DataTable.Header.Columns.CardName];
            column3.TitleObject.Caption = SboTranslation.Customer;
            column3.Editable = false;

            var column4 = grid.EditTextColumns[DataTable.Header.Columns.TotalAmount];
            column4.TitleObject.Caption = Translation.Total;
            column4.RightJustified = true;
            column4.Editable = false;

            var column5 = grid.ComboBoxColumns[DataTable.Header.Columns.DocumentTargetType];
            column5.ExpandType = SAPbouiCOM.BoExpandType.et_DescriptionOnly;
            column5.TitleObject.Caption = Translation.Target;
            column5.DisplayType = SAPbouiCOM.BoComboDisplayType.cdt_Description;
            column5.Editable = true;
            // The target values are added once; their keys "15" and "13" are the same keys
            // CreateDocuments uses to find created deliveries and invoices in the result.
            if (column5.ValidValues.Count == 0)
            {
                var validValues = new Dictionary<string, string>
                                          {
                                              {@"15", SboTranslation.Delivery},
                                              {@"13", SboTranslation.Invoice}
                                          };
                column5.SetValidValues(validValues);
            }

            var column6 = grid.CheckBoxColumns[DataTable.Header.Columns.CreateAsDraft];
            column6.TitleObject.Caption = SboTranslation.Draft;
            column6.Editable = true;

            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Returns the form loaded from XML with GetFromXml if that succeeds; otherwise builds
        /// every data source, table, item and layout in code, then saves it with SaveToXML.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                // A fixed-border 800x590 window; PlaceItemsAfterResize derives grid sizes from
                // these dimensions.
                form = new B1Form(Translation.BillingWizard, FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 800, 590);

                #region UserDatasources

                form.UserDatasources.Add(UserDatasource.DateFrom, SAPbouiCOM.BoDataType.dt_DATE);
                form.UserDatasources.Add(UserDatasource.DateTo, SAPbouiCOM.BoDataType.dt_DATE);
                // Choice data sources hold one character, matching the "A" and "S" option values.
                form.UserDatasources.Add(UserDatasource.CustomerChoice, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserDatasource.EmployeeChoice, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserDatasource.OwnerChoice, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserDatasource.SpecificCustomer, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 15);
                form.UserDatasources.Add(UserDatasource.SpecificEmployee, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 15);
                form.UserDatasources.Add(UserDatasource.SpecificOwner, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 30);
                form.UserDatasources.Add(UserDatasource.TargetDocumentDate, SAPbouiCOM.BoDataType.dt_DATE);
                form.UserDatasources.Add(UserDatasource.OpenDocumentPrinting, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);

                #endregion

                #region Choose From Lists

                form.ChooseFromLists.Add(ChooseFromList.SpecificEmployee, @"171", false);
                form.ChooseFromLists.Add(ChooseFromList.SpecificCustomer, @"2", false, B1Conditions.CommonConditions.BpOnlyCustomers);

                #endregion

                #region DataTables

                var dtHeader = form.DataTables.Add(DataTable.Header.Uid);
                dtHeader.Columns.Add(DataTable.Header.Columns.Include, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 1); // text field because we use checkboxes
                dtHeader.Columns.Add(DataTable.Header.Columns.DocumentTargetType, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 20);
                dtHeader.Columns.Add(DataTable.Header.Columns.CreateAsDraft, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 1); // text field because we use checkboxes
                dtHeader.Columns.Add(DataTable.Header.Columns.CardCode, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 20);
                dtHeader.Columns.Add(DataTable.Header.Columns.CardName, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 100);
                dtHeader.Columns.Add(DataTable.Header.Columns.TotalAmount, SAPbouiCOM.BoFieldsType.ft_Float);

                var dtLines = form.DataTables.Add(DataTable.Lines.Uid);
                // The Action column holds one character, enough for the enum's single-digit values
                // used as combo keys.
                dtLines.Columns.Add(DataTable.Lines.Columns.Action, SAPbouiCOM.BoFieldsType.ft_Text, 1);
                // Integer column for the header row index that ties each line to its billing
                // object.
                dtLines.Columns.Add(DataTable.Lines.Columns.HeaderLineId, SAPbouiCOM.BoFieldsType.ft_Integer);
                dtLines.Columns.Add(DataTable.Lines.Columns.TaskId, SAPbouiCOM.BoFieldsType.ft_Integer);
                dtLines.Columns.Add(DataTable.Lines.Columns.TaskName, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 100);
                dtLines.Columns.Add(DataTable.Lines.Columns.Owner, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 30);
                dtLines.Columns.Add(DataTable.Lines.Columns.Item, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 100);
                dtLines.Columns.Add(DataTable.Lines.Columns.Price, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                dtLines.Columns.Add(DataTable.Lines.Columns.BillableHours, SAPbouiCOM.BoFieldsType.ft_Float);
                dtLines.Columns.Add(DataTable.Lines.Columns.Hours, SAPbouiCOM.BoFieldsType.ft_Float);
                dtLines.Columns.Add(DataTable.Lines.Columns.Amount, SAPbouiCOM.BoFieldsType.ft_Float);
                dtLines.Columns.Add(DataTable.Lines.Columns.Remarks, SAPbouiCOM.BoFieldsType.ft_Text);
                dtLines.Columns.Add(DataTable.Lines.Columns.InternalRemark, SAPbouiCOM.BoFieldsType.ft_Text);

                #endregion

                #region Items

                // Both grids start at 770x180, the size PlaceItemsAfterResize computes for this
                // window; each grid is bound to its data table.
                var gHeader = form.Grids.Add(Grid.DcoumentHeader, dtHeader, 770, 180, SAPbouiCOM.BoMatrixSelect.ms_Auto);
                var gLines = form.Grids.Add(Grid.DocumentLines, dtLines, 770, 180, SAPbouiCOM.BoMatrixSelect.ms_Auto);

                #region Static Texts
                var lblFrom = form.StaticTexts.Add(StaticText.DateFrom, Translation.FromDate, 100);
                var lblTo = form.StaticTexts.Add(StaticText.DateTo, Translation.ToDate, 100);
                var lblDescriptionEmployee = form.StaticTexts.Add(StaticText.EmployeeName, string.Empty, 200);
                var lblDescriptionCustomer = form.StaticTexts.Add(StaticText.CustomerName, string.Empty, 200);
                var grpLblHead = form.StaticTexts.Add(StaticText.DocumentGridHeader, SboTranslation.Documents, 70);
                var grpLblLines = form.StaticTexts.Add(StaticText.TaskGridHeader, Translation.DocumentLines, 70);
                var txtTargetDocDate = form.StaticTexts.Add(StaticText.TargetDocumentDate, Translation.TargetDocDate, 80);
                var lblFilter = form.StaticTexts.Add(StaticText.Filter, Translation.Filter, 300);
                lblFilter.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;
                var grpBillingOptions = form.StaticTexts.Add(StaticText.BillingOptions, Translation.BillingOptions, 300);
                grpBillingOptions.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;
                #endregion

                #region Edit Texts
                var txtFrom = form.EditTexts.Add(EditText.DateFrom, SboTranslation.From, UserDatasource.DateFrom, 80);
                var txtTo = form.EditTexts.Add(EditText.DateTo, SboTranslation.To, UserDatasource.DateTo, 80);
                var txtSpecificCustomer = form.EditTexts.Add(EditText.SpecificCustomer, Translation.SpecificCustomer, UserDatasource.SpecificCustomer, 80);
                // Customer edit text picks from the customer choose-from-list, whose conditions
                // allow only customers, using CardCode.
                txtSpecificCustomer.SetChooseFromList(ChooseFromList.SpecificCustomer, @"CardCode");
                var txtSpecificEmployee = form.EditTexts.Add(EditText.SpecificEmployee, Translation.SpecificEmployee, UserDatasource.SpecificEmployee, 80);
                txtSpecificEmployee.SetChooseFromList(ChooseFromList.SpecificEmployee,@"empId");
                #endregion

                #region Combo Boxes

                var cmbOwners = form.ComboBoxes.Add(ComboBox.SpecificOwner, true, UserDatasource.SpecificOwner, 80);
                
                #endregion

                var txtDocumentDate = form.EditTexts.Add(EditText.TargetDocumentDate, Translation.TargetDocDate, UserDatasource.TargetDocumentDate, 70);

                #region Check Boxes

                var chkOpenDocPrinting = form.CheckBoxes.Add(Checkbox.OpenDocumentPrinting, Translation.OpenDocumentPrintingAfterBilling, UserDatasource.OpenDocumentPrinting, 200);
                
                #endregion

                #region Option Buttons

                var optAllCustomers = form.OptionBtns.Add(RadioButton.AllCustomers, Translation.AllCustomers, UserDatasource.CustomerChoice, string.Empty);
                var optSpecificCustomer = form.OptionBtns.Add(RadioButton.SpecificCustomer, Translation.SpecificCustomer, UserDatasource.SpecificCustomer, RadioButton.AllCustomers);
                // Each pair of option buttons writes "A" for all and "S" for specific; GetData and
                // FormatLinesGrid compare against these values.
                optAllCustomers.ValOn = RadioButton.Values.All;
                optAllCustomers.ValOff = RadioButton.Values.Specific;
                optAllCustomers.Width = 100;
                optSpecificCustomer.ValOff = RadioButton.Values.All;
                optSpecificCustomer.ValOn = RadioButton.Values.Specific;
                optSpecificCustomer.Width = 100;

                var optAllEmployees = form.OptionBtns.Add(RadioButton.AllEmployees, Translation.AllEmployees, UserDatasource.EmployeeChoice, string.Empty);
                var optSpecificEmployee = form.OptionBtns.Add(RadioButton.SpecificEmployee, Translation.SpecificEmployee, UserDatasource.SpecificEmployee, RadioButton.AllEmployees);
                optAllEmployees.ValOn = RadioButton.Values.All;
                optAllEmployees.ValOff = RadioButton.Values.Specific;
                optAllEmployees.Width = 100;
                optSpecificEmployee.ValOn = RadioButton.Values.Specific;
                optSpecificEmployee.ValOff = RadioButton.Values.All;
                optSpecificEmployee.Width = 100;

                var optAllOwners = form.OptionBtns.Add(RadioButton.AllOwners, Translation.AllOwners, UserDatasource.OwnerChoice, string.Empty);
                var optSpecificOwner = form.OptionBtns.Add(RadioButton.SpecificOwner, Translation.SpecificOwner, UserDatasource.SpecificOwner, RadioButton.AllOwners);
                optAllOwners.ValOn = RadioButton.Values.All;
                optAllOwners.ValOff = RadioButton.Values.Specific;
                optAllOwners.Width = 100;
                optSpecificOwner.ValOff = RadioButton.Values.All;
                optSpecificOwner.ValOn = RadioButton.Values.Specific;
                optSpecificOwner.Width = 100;

                #endregion

                #region Buttons

                var btnSearch = form.Buttons.Add(Button.Search, Translation.Search, 70, 25);
                var btnCreateDocuments = form.Buttons.Add(Button.CreateDocuments, Translation.CreateDocuments, 100, 25);
                form.Buttons.AddOk(@"2", SboTranslation.Cancel);

                #endregion

                #region LinkedButtons
                form.LinkedButtons.Add(LinkedButton.Customer, EditText.SpecificCustomer, SAPbouiCOM.BoLinkedObject.lf_BusinessPartner);
                form.LinkedButtons.Add(LinkedButton.Employee, EditText.SpecificEmployee,SAPbouiCOM.BoLinkedObject.lf_Employee);
                #endregion
                
                #region Rectangles

                // Two rectangles frame the filter and the billing option areas.
                form.Rectangles.Add(Rectangle.Filter,480, 100).Move(5, 20);
                form.Rectangles.Add(Rectangle.BillingOptions, 285, 100).Move(495, 20);

                #endregion

                #endregion

                #region Design

                #region Labels

                // Column 1
                lblFilter.Move(8, 5);
                // Items are placed relative to items placed before them, so reordering these lines
                // moves the dependent items.
                lblFrom.PlaceBelow(lblFilter, 5);
                txtFrom.PlaceRightTo(lblFrom);
                lblTo.PlaceRightTo(txtFrom, 5);
                txtTo.PlaceRightTo(lblTo);

                btnSearch.PlaceRightTo(txtTo, 3);

                optAllCustomers.PlaceBelow(lblFrom, 3);

                optSpecificCustomer.PlaceBelow(optAllCustomers);
                txtSpecificCustomer.PlaceRightTo(optSpecificCustomer);
                lblDescriptionCustomer.PlaceBelow(txtSpecificCustomer);

                optAllEmployees.PlaceRightTo(txtSpecificCustomer, 5);
                // Shifted up 15 pixels after right-placement so the employee options start level
                // with the customer options.
                optAllEmployees.Move(0, -15);
                
                optSpecificEmployee.PlaceBelow(optAllEmployees);
                txtSpecificEmployee.PlaceRightTo(optSpecificEmployee);
                lblDescriptionEmployee.PlaceBelow(txtSpecificEmployee);

                optAllOwners.PlaceBelow(optSpecificCustomer, 10);
                optSpecificOwner.PlaceBelow(optAllOwners);

                // Column 2 (to the right of the other text box)
                cmbOwners.PlaceRightTo(optSpecificOwner);

                // Row 3
                grpLblHead.PlaceBelow(lblFrom, 90);
                // Header grid, lines label and lines grid are stacked in this order;
                // PlaceItemsAfterResize repeats the last two placements after resizing.
                gHeader.PlaceBelow(grpLblHead);
                grpLblLines.PlaceBelow(gHeader);
                gLines.PlaceBelow(grpLblLines);

                #endregion

                #region Linking

                txtSpecificCustomer.LinkToLinkButton(LinkedButton.Customer);
                txtSpecificEmployee.LinkToLinkButton(LinkedButton.Employee);

                grpBillingOptions.PlaceRightTo(btnSearch, 25);
                grpBillingOptions.Move(0, -18);
                txtTargetDocDate.PlaceBelow(grpBillingOptions, 5);
                txtDocumentDate.PlaceRightTo(txtTargetDocDate, 5);
                chkOpenDocPrinting.PlaceBelow(txtTargetDocDate, 15);

                // The group label is nudged 3 pixels left after the items below were placed from
                // its earlier position.
                grpBillingOptions.Move(-3, 0);

                lblDescriptionCustomer.LinkTo(lblFilter);
                lblDescriptionEmployee.LinkTo(lblFilter);
                chkOpenDocPrinting.LinkTo(grpBillingOptions);
                txtTo.LinkTo(txtFrom);

                btnSearch.LinkTo(lblFilter);

                btnCreateDocuments.PlaceRightTo(txtDocumentDate);


                #endregion

                // Tab order runs through the date, customer, employee, owner and document date
                // inputs.
                form.SetTabOrder(new B1Item[] { txtFrom, txtTo, txtSpecificCustomer, txtSpecificEmployee, cmbOwners, txtDocumentDate });
                form.AddSupportForHebrewLanguage();

                #endregion

                // Saves the built form so GetFromXml can load it on the next open instead of
                // rebuilding.
                form.SaveToXML();
            }
            return form;
        }

        #endregion

        #region Misc

        /// <summary>
        /// Loads the task by doc entry and allows a quantity change unless the task's connected
        /// object type is "2" and its billing type is fixed price.
        /// </summary>
        private static bool CanHoursChange(int taskId)
        {
            var task = TaskController.GetTaskByDocEntry(taskId);
            var projectTask = task.ConnectedObject.ConnectedObjectType == @"2";
            var hasFixedPrice = task.BillingType == BillingType.FixedPrice;
            return (projectTask && hasFixedPrice) == false;
        }

        #endregion

        #region Help

        /// <summary>
        /// Help for this form opens the BillingWizard topic, set after the base handler runs.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = @"BillingWizard";
        }

        #endregion

        #region Structs

        /// <summary>
        /// Item UIDs of the two action buttons; Create Documents and Search are swapped in as the
        /// default button during the workflow.
        /// </summary>
        private struct Button
        {
            public const string CreateDocuments = @"BOY_28";
            public const string Search = @"BOY_29";
        }

        private struct Checkbox
        {
            public const string OpenDocumentPrinting = @"BOY_43";
        }

        private struct ChooseFromList
        {
            public const string SpecificCustomer = @"BOY_24";
            public const string SpecificEmployee = @"BOY_25";
        }

        private struct ComboBox
        {
            public const string SpecificOwner = @"BOY_CB1";
        }

        /// <summary>
        /// UIDs of the two data tables and their columns, shared by DesignForm, the formatting
        /// methods and the handlers that read cell values.
        /// </summary>
        private struct DataTable
        {
            public struct Header
            {
                public const string Uid = @"BOY_33";

                public struct Columns
                {
                    public const string CardCode = @"BOY_33a";
                    public const string CardName = @"BOY_33b";
                    public const string TotalAmount = @"BOY_33c";
                    public const string Include = @"BOY_33d";
                    public const string DocumentTargetType = @"BOY_33e";
                    public const string CreateAsDraft = @"BOY_33f";
                }
            }

            public struct Lines
            {
                public const string Uid = @"BOY_34";

                public struct Columns
                {
                    public const string HeaderLineId = @"BOY_34a";
                    public const string TaskId = @"BOY_34b";
                    public const string TaskName = @"BOY_34c";
                    public const string Item = @"BOY_34d";
                    public const string Amount = @"BOY_34e";
                    public const string BillableHours = @"BOY_34f";
                    public const string Hours = @"BOY_34f1";
                    public const string Price = @"BOY_34g";
                    public const string Remarks = @"BOY_34h";
                    public const string Action = @"BOY_34i";
                    public const string Owner = @"BOY_34j";
                    public const string InternalRemark = @"BOY_34k";
                }
            }
        }

        private struct EditText
        {
            public const string DateFrom = @"BOY_1";
            public const string DateTo = @"BOY_2";
            public const string SpecificCustomer = @"BOY_3";
            public const string SpecificEmployee = @"BOY_4";
            public const string TargetDocumentDate = @"BOY_39";
        }

        private struct Grid
        {
            public const string DcoumentHeader = @"BOY_30";
            public const string DocumentLines = @"BOY_31";
        }

        private struct LinkedButton
        {
            public const string Customer = @"BOY_26";
            public const string Employee = @"BOY_27";
        }

        private struct RadioButton
        {
            public const string AllCustomers = @"BOY_14";
            public const string SpecificCustomer = @"BOY_15";
            public const string AllEmployees = @"BOY_16";
            public const string SpecificEmployee = @"BOY_17";
            public const string AllOwners = @"BOY_RB1";
            public const string SpecificOwner = @"BOY_RB2";

            /// <summary>
            /// Values written by the option buttons and compared in GetData.
            /// </summary>
            public struct Values
            {
                public const string All = @"A";
                public const string Specific = @"S";
            }
        }

        private struct Rectangle
        {
            public const string Filter = @"BOY_1R";
            public const string BillingOptions = @"BOY_2R";
        }

        private struct StaticText
        {
            public const string DateFrom = @"BOY_5";
            public const string DateTo = @"BOY_6";
            public const string CustomerName = @"BOY_8";
            public const string EmployeeName = @"BOY_9";
            public const string DocumentGridHeader = @"BOY_11";
            public const string TaskGridHeader = @"BOY_12";
            public const string TargetDocumentDate = @"BOY_37";
            public const string Filter = @"BOY_40";
            public const string BillingOptions = @"BOY_41";
        }

        /// <summary>
        /// UIDs of the form's user data sources holding filter values, choices and billing options.
        /// </summary>
        private struct UserDatasource
        {
            public const string DateFrom = @"BOY_18";
            public const string DateTo = @"BOY_19";
            public const string CustomerChoice = @"BOY_20";
            public const string SpecificCustomer = @"BOY_21";
            public const string EmployeeChoice = @"BOY_22";
            public const string SpecificEmployee = @"BOY_23";
            public const string TargetDocumentDate = @"BOY_38";
            public const string OpenDocumentPrinting = @"BOY_42";
            public const string OwnerChoice = @"BOY_U1";
            public const string SpecificOwner = @"BOY_U2";
        }

        #endregion

        /// <summary>
        /// Billing objects from the last successful search, indexed by header row; null until a
        /// search succeeds and reset to null when the form closes.
        /// </summary>
        private BillingObjectCollection _billingObjects;
    }
}
