/*
 * Runs an SAP Business One form for editing recurring invoice templates. The form has a header
 * bound to @BOY_ABON (customer, invoice day, active months, date range, terms and document
 * discount) and a line matrix bound to @BOY_ABON_LINES. DesignForm builds the layout once and
 * saves it as XML. OpenForm either fills the form from an Invoice or puts it in find mode for a
 * document number. EventItem, EventMenu, EventRightClick and EventFormData send UI events to
 * handlers that edit matrix rows through their data sources, re-price lines through
 * ItemPriceController and recompute the document total. A static field holds one cut or copied
 * line that every open instance can paste.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using RecurringInvoices.Controller;
using RecurringInvoices.LRF;
using RecurringInvoices.Model;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.Businesslogic.ItemPriceHelper.Control;
using SBO.Businesslogic.ItemPriceHelper.Model;
using SBO.DI;
using static SBO.DI.B1BusinessObjects;
using SBO.ID;
using SBO.UI;
using SBO.UI.Collections;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.UI.FormItemCollections;
using BusinessPartners = SBO.DI.B1BusinessObjects.BusinessPartners;
using LineSearchController = Shared.Control.LineSearchController;
using BusinessPartnerController = RecurringInvoices.Controller.BusinessPartnerController;
using Shared.Model;

#endregion

namespace RecurringInvoices.View
{
    /// <summary>
    /// Registers the form under FormType and lists the event kinds this class reacts to. KEY_DOWN
    /// backs the Enter handling in the line-search box, RIGHT_CLICK backs EventRightClick, and
    /// FORM_DATA_LOAD backs EventFormData, so removing an entry here drops that branch's trigger.
    /// </summary>
    [B1Form(FormType,
        B1EventTypes.et_CLICK,
        B1EventTypes.et_ITEM_PRESSED,
        B1EventTypes.et_VALIDATE,
        B1EventTypes.et_COMBO_SELECT,
        B1EventTypes.et_MATRIX_LOAD,
        B1EventTypes.et_CHOOSE_FROM_LIST,
        B1EventTypes.et_FORM_DATA_LOAD,
        B1EventTypes.et_KEY_DOWN,
        B1EventTypes.et_RIGHT_CLICK
        )]
    public class InvoiceTemplateForm : ModuleFormAdapterEx
    {
        #region TypeDefs

        /// <summary>
        /// Item UIDs of the form's buttons, matched in EventItem by IsItemPressed. LineSearch is
        /// also clicked from code when Enter is pressed in the search box.
        /// </summary>
        private struct Button
        {
            public const string AddLinie = "BOY_12";
            public const string RemoveLinie = "BOY_13";
            public const string AllMonths = "BOY_14";
            public const string NoMonths = "BOY_15";
            public const string LineSearch = "BOY_B1";
            public const string MoveUp = "BOY_B2";
            public const string MoveDown = "BOY_B3";
        }

        private struct Checkbox
        {
            public const string Jan = "BOY_16";
            public const string Feb = "BOY_17";
            public const string Mar = "BOY_18";
            public const string Apr = "BOY_19";
            public const string May = "BOY_20";
            public const string Jun = "BOY_21";
            public const string Jul = "BOY_22";
            public const string Aug = "BOY_23";
            public const string Sep = "BOY_24";
            public const string Oct = "BOY_25";
            public const string Nov = "BOY_26";
            public const string Dec = "BOY_27";
            public const string Active = "BOY_28";
        }

        /// <summary>
        /// Choose-from-list UIDs. DesignForm registers each one with an object type and filter and
        /// attaches it to one field or matrix column. EventItem uses the field and list pair to
        /// pick the handler.
        /// </summary>
        private struct ChooseFromList
        {
            public const string CustomerCode = "BOY_42";
            public const string ItemCode = "BOY_43";
            public const string ItemProfitCenter = "BOY_44";
            public const string ItemProject = "BOY_45";
            public const string ItemWarehouse = "BOY_47";
            public const string CostingCode2 = "BOY_64";
            public const string CostingCode3 = "BOY_65";
            public const string CostingCode4 = "BOY_66";
            public const string CostingCode5 = "BOY_67";
            public const string Project = "BOY_23_CL1";
        }

        private struct ComboBox
        {
            public const string SalesEmployee = "BOY_29";
            public const string ContactPerson = "BOY_32";
            public const string PaymentTerms = "BOY_33";
            public const string Currency = "BOY_53";
            public const string DocumentSeries = "BOY_54";
            public const string ShippingType = "BOY_60";
            public const string Indicator = "BOY_62";
        }

        /// <summary>
        /// Edit text UIDs. Unlike the other UID groups this struct is public, so code outside the
        /// form can address these fields.
        /// </summary>
        public struct EditText
        {
            public const string Number = "BOY_35";
            public const string CustomerCode = "BOY_36";
            public const string CustomerName = "BOY_37";
            public const string InvoiceDay = "BOY_38";
            public const string Comments = "BOY_39";
            public const string TotalBeforeDiscount = "BOY_57";
            public const string DocumentDiscount = "BOY_58";
            public const string Total = "BOY_40";
            public const string CustomerReference = "BOY_41";
            public const string FromDate = "BOY_50";
            public const string ToDate = "BOY_51";
            public const string LineSearch = "BOY_E1";
            public const string Project = "BOY_30";
        }

        private struct LinkedButton
        {
            public const string CustomerCode = "BOY_34";
        }

        private struct Matrix
        {
            public struct Items
            {
                public const string Uid = "BOY_46";

                public struct Columns
                {
                    /// <summary>
                    /// The first, unbound column. EventItem disables row selection on it for every
                    /// item event, EventRightClick offers cut and copy only when it is
                    /// right-clicked, and the line search receives it as a parameter.
                    /// </summary>
                    public const string Hash = "BOY_46a";
                    public const string ItemCode = "BOY_46b";
                    public const string Description = "BOY_46c";
                    public const string Quantity = "BOY_46d";
                    public const string UnitPrice = "BOY_46e";
                    public const string Discount = "BOY_46n";
                    public const string Profitcenter = "BOY_46f";
                    public const string Project = "BOY_46g";
                    public const string SalesEmployee = "BOY_46h";
                    public const string VatOrTaxGroup = "BOY_46i";
                    public const string LineTotal = "BOY_46j";
                    public const string Currency = "BOY_46k";
                    public const string Warehouse = "BOY_46l";
                    public const string Update = "BOY_46m";
                    public const string CostingCode2 = "BOY_46u";
                    public const string CostingCode3 = "BOY_46p";
                    public const string CostingCode4 = "BOY_46q";
                    public const string CostingCode5 = "BOY_46r";
                    /// <summary>
                    /// Per-line flag bound to U_BOY_UDIS. ChooseLineItem sets it to "Y" when a
                    /// price-list price was applied. Editing the unit price, discount or line total
                    /// sets it to "N". ValidateQuantity re-prices the line from the price list only
                    /// while it is "Y".
                    /// </summary>
                    public const string UpdateDiscount = "BOY_46s";
                }
            }
        }

        private struct StaticText
        {
            public const string Number = "BOY_1";
            public const string CustomerCode = "BOY_2";
            public const string CustomerName = "BOY_3";
            public const string InvoiceDay = "BOY_4";
            public const string SalesEmployee = "BOY_5";
            public const string Project = "BOY_6";
            public const string Comments = "BOY_7";
            public const string Total = "BOY_8";
            public const string TotalBeforeDiscount = "BOY_55";
            public const string Discount = "BOY_56";
            public const string ContactPerson = "BOY_9";
            public const string PaymentTerms = "BOY_10";
            public const string CustomerReference = "BOY_11";
            public const string FromDate = "BOY_48";
            public const string ToDate = "BOY_49";
            public const string Currency = "BOY_52";
            public const string ShippingType = "BOY_59";
            public const string Indicator = "BOY_61";
            public const string LineSearch = "BOY_S1";
        }

        /// <summary>
        /// UIDs of form user data sources that are not columns of either table. TotalBeforeDiscount
        /// is a sum field that GetSamletTotal rewrites on every total refresh and
        /// ResetTotalBeforeDiscount zeroes.
        /// </summary>
        private struct Userdatasources
        {
            public const string TotalBeforeDiscount = "BOY_TBD";
            public const string LineSearch = "BOY_U1";
        }

        #endregion

        /// <summary>
        /// Form type ID, used by the B1Form attribute and by the auto-number helpers called in
        /// EventItem and EventMenu.
        /// </summary>
        public const string FormType = "BOY_ABON_MAIN";
        /// <summary>
        /// The one line held by cut or copy. Because the field is static, it is shared by all
        /// instances of this form, so a line copied in one template can be pasted into another. It
        /// stays set after pasting.
        /// </summary>
        private static InvoiceLine _currentCutOrCopiedLine;

        /// <summary>
        /// Opens a fixed-border form of 765 by 583. DesignForm then either reuses the saved XML
        /// layout or builds every item.
        /// </summary>
        public InvoiceTemplateForm()
            : base(Translation.InvoiceTemplate, BoFormBorderStyle.fbs_Fixed, 765, 583, "BOY_ABON")
        {
            DesignForm();
        }

        /// <summary>
        /// Central dispatcher for item events. The base handler runs first, then two helpers that
        /// apply to every event, then exactly one handler branch chosen by item, column, event kind
        /// and before or after state.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            // These two calls run for every item event before any branch is tested: the
            // auto-number helper keyed on FormType and the customer code field, and the selection
            // block on the Hash column.
            pVal.SetNextAutoNumberOnActionSucess(FormType, EditText.CustomerCode);
            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.Items.Uid, Matrix.Items.Columns.Hash);

            // The branches form one else-if chain tested in order, so an event matching several
            // conditions reaches only the first one. The currency check runs before the selection
            // is applied, which lets its BubbleEvent = false stop the new currency from being
            // taken.
            if (pVal.IsComboSelect(ComboBox.Currency, EventState.BeforeAction))
            {
                ValidateIfCurrencySwitchIsPossible(pVal);
            }
            else if (pVal.IsComboSelect(ComboBox.PaymentTerms))
            {
                ChangePaymentTerms();
            }
            else if (pVal.IsItemPressed("1", EventState.BeforeAction))
            {
                if (pVal.IsFormModeAdd ||
                    pVal.IsFormModeUpdate)
                {
                    ValidateDataBeforeAdd(pVal);
                }
            }
            else if (pVal.IsValidate(EditText.InvoiceDay))
            {
                ValidateInvoiceDay(pVal);
            }
            else if (pVal.IsValidate(EditText.DocumentDiscount))
            {
                UpdateSamletTotal();
            }
            else if (pVal.IsValidate(Matrix.Items.Uid, Matrix.Items.Columns.Discount) && pVal.ItemChanged)
            {
                ValidateLineDiscount(pVal);
            }
            else if (pVal.IsValidate(Matrix.Items.Uid, Matrix.Items.Columns.LineTotal) && pVal.ItemChanged)
            {
                ValidateLineTotal(pVal);
            }
            else if (pVal.IsValidate(Matrix.Items.Uid, Matrix.Items.Columns.Quantity) && pVal.ItemChanged)
            {
                ValidateQuantity(pVal);
                UpdateLineTotalAndDocumentTotal(pVal.Row);
            }
            else if (pVal.IsValidate(Matrix.Items.Uid, Matrix.Items.Columns.UnitPrice) && pVal.ItemChanged)
            {
                ValidateUnitPrice(pVal);
            }
            else if (pVal.IsMatrixLoad(Matrix.Items.Uid))
            {
                LoadMatrix();
            }
            else if (pVal.IsItemPressed(Button.AddLinie))
            {
                AddLine();
            }
            else if (pVal.IsItemPressed(Button.RemoveLinie))
            {
                RemoveLine(pVal.IsFormModeOK);
            }
            else if (pVal.IsItemPressed(Button.AllMonths))
            {
                CheckMonths(true);
            }
            else if (pVal.IsItemPressed(Button.NoMonths))
            {
                CheckMonths(false);
            }
            else if (pVal.IsChooseFromList(EditText.CustomerCode, ChooseFromList.CustomerCode))
            {
                ChooseCustomer(pVal);
            }
            else if (pVal.IsChooseFromList(Matrix.Items.Uid, Matrix.Items.Columns.ItemCode, ChooseFromList.ItemCode))
            {
                ChooseLineItem(pVal);
            }
            else if (pVal.IsChooseFromList(Matrix.Items.Uid, Matrix.Items.Columns.Warehouse, ChooseFromList.ItemWarehouse))
            {
                ChooseLineWarehouse(pVal);
            }
            else if (pVal.IsChooseFromList(Matrix.Items.Uid, Matrix.Items.Columns.Profitcenter, ChooseFromList.ItemProfitCenter))
            {
                ChooseLineProfitCenter(pVal, Matrix.Items.Columns.Profitcenter);
            }
            else if (pVal.IsChooseFromList(Matrix.Items.Uid, Matrix.Items.Columns.CostingCode2, ChooseFromList.CostingCode2))
            {
                ChooseLineProfitCenter(pVal, Matrix.Items.Columns.CostingCode2);
            }
            else if (pVal.IsChooseFromList(Matrix.Items.Uid, Matrix.Items.Columns.CostingCode3, ChooseFromList.CostingCode3))
            {
                ChooseLineProfitCenter(pVal, Matrix.Items.Columns.CostingCode3);
            }
            else if (pVal.IsChooseFromList(Matrix.Items.Uid, Matrix.Items.Columns.CostingCode4, ChooseFromList.CostingCode4))
            {
                ChooseLineProfitCenter(pVal, Matrix.Items.Columns.CostingCode4);
            }
            else if (pVal.IsChooseFromList(Matrix.Items.Uid, Matrix.Items.Columns.CostingCode5, ChooseFromList.CostingCode5))
            {
                ChooseLineProfitCenter(pVal, Matrix.Items.Columns.CostingCode5);
            }
            else if (pVal.IsChooseFromList(EditText.Project, ChooseFromList.Project))
            {
                string projectCode = pVal.SelectedObjects.GetValueAsString("PrjCode", 0);
                EditTextProject.SetDatasourceValue(projectCode);
                if (Mode == BoFormMode.fm_OK_MODE)
                {
                    SwitchToUpdate();
                }
            }
            else if (pVal.IsChooseFromList(Matrix.Items.Uid, Matrix.Items.Columns.Project, ChooseFromList.ItemProject))
            {
                ChooseLineProject(pVal);
            }
            else if (pVal.IsItemPressed("1", EventState.AfterActionSuccess) && pVal.IsFormModeAdd)
            {
                ResetTotalBeforeDiscount();
            }
            else if (pVal.IsItemPressed(Button.LineSearch))
            {
                var excludeColumns = new List<string>() { Matrix.Items.Columns.ItemCode, Matrix.Items.Columns.Description };

                var searchParameters = new LineSearchParameters(Matrix.Items.Uid, EditText.LineSearch, Matrix.Items.Columns.Hash, excludeColumns);

                var concreteLineSearchController = new LineSearchController();
                concreteLineSearchController.DoLineSearch(this, searchParameters);
            }
            else if (pVal.BeforeAction && pVal.ItemUID == EditText.LineSearch && pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.CharPressed == 13)
            {
                Buttons[Button.LineSearch].Click();
                pVal.BubbleEvent = false;
            }
            else if (pVal.IsItemPressed(Button.MoveUp))
            {
                MoveEntryUp();
            }
            else if (pVal.IsItemPressed(Button.MoveDown))
            {
                MoveEntryDown();
            }
        }

        /// <summary>
        /// Moves the first selected row one place down by swapping its data record with the next
        /// one, then selects the row at its new position. For example, selecting row 2 of 5 swaps
        /// rows 2 and 3 and leaves row 3 selected.
        /// </summary>
        private void MoveEntryDown()
        {
            var selectedRow = MatrixItems.Rows.SelectedRows.FirstOrDefault();

            if (selectedRow == null)
            {
                Notification.StatusbarWarning(SboTranslation.NoLineSelected);
                return;
            }

            // Row indices here are 1-based, so a row whose index equals VisualRowCount is the last
            // one and cannot move down.
            if (selectedRow.RowIndex == MatrixItems.VisualRowCount)
            {
                Notification.StatusbarWarning(Shared.LRF.Translation.RowIsAlreadyLast);
                return ;
            }

            MoveUpOrDown(selectedRow, 1);

            // Uses the row index read before the swap, so RowIndex + 1 is the position the moved
            // data now occupies.
            MatrixItems.Rows.SelectedRows.Add(selectedRow.RowIndex + 1);
        }

        /// <summary>
        /// Mirror of MoveEntryDown: swaps the first selected row with the row above it and selects
        /// the new position. Row 1 is refused with a warning.
        /// </summary>
        private void MoveEntryUp()
        {
            var selectedRow = MatrixItems.Rows.SelectedRows.FirstOrDefault();

            if (selectedRow == null)
            {
                Notification.StatusbarWarning(SboTranslation.NoLineSelected);
                return;
            }

            if (selectedRow.RowIndex == 1)
            {
                Notification.StatusbarWarning(Shared.LRF.Translation.RowIsAlreadyTheFirst);
                return;
            }

            MoveUpOrDown(selectedRow, -1);

            MatrixItems.Rows.SelectedRows.Add(selectedRow.RowIndex - 1);
        }

        /// <summary>
        /// Swaps two adjacent line records in the data source, then reloads the matrix from it.
        /// delta is -1 for up and +1 for down. The form is frozen so the swap does not redraw row
        /// by row.
        /// </summary>
        private void MoveUpOrDown(B1MatrixRow selectedRow, int delta)
        {
            using (Freeze())
            {
                // Pushes pending cell edits into the data source first. Without this, the two
                // records read below could hold values older than what the user typed.
                MatrixItems.FlushToDataSource();

                // Converts 1-based matrix rows to 0-based record offsets. For example, moving row
                // 3 up (delta -1) gives firstItem = 3 - 1 - 1 = 1 and secondItem = 2, so records 1
                // and 2 swap places.
                int firstItem = selectedRow.RowIndex + delta - 1;
                int secondItem = selectedRow.RowIndex - 1;

                InvoiceLine firstLine = B1DBDatasource.ObjectGenerator<InvoiceLine>.GetRecord(DbDatasourceLines, firstItem);
                InvoiceLine secondLine = B1DBDatasource.ObjectGenerator<InvoiceLine>.GetRecord(DbDatasourceLines, secondItem);

                // Both records were read into objects before either is overwritten, so setting the
                // offset and filling each slot with the other's object completes the swap without
                // a temporary record.
                DbDatasourceLines.Offset = secondItem;
                DbDatasourceLines.FillFromObject(firstLine);

                DbDatasourceLines.Offset = firstItem;
                DbDatasourceLines.FillFromObject(secondLine);

                // Reloads the matrix so it shows the swapped records, and switches to update mode
                // because the line order has changed.
                MatrixItems.LoadFromDataSource();

                SwitchToUpdate();
            }
        }

        /// <summary>
        /// Extends the base open-logging hook: fills the combo choices again, applies the
        /// cost-dimension column layout, and recomputes the total.
        /// </summary>
        public override void LogInstanceOpenAdditionalActions(ModuleFormAdapterEx.LogInstanceOpenEventArgs e)
        {
            base.LogInstanceOpenAdditionalActions(e);

            SetupValidValues();
            FormatDimensions(MatrixItems);
            UpdateSamletTotal();
        }

        private B1Matrix MatrixItems
        {
            get { return Matrixes[Matrix.Items.Uid]; }
        }

        /// <summary>
        /// Works back from a typed line total to either the discount or the unit price, then marks
        /// the line as manually priced and refreshes the document total.
        /// </summary>
        private void ValidateLineTotal(B1ItemEvent pVal)
        {
            MatrixItems.GetLineData(pVal.Row);

            var amount = MatrixItems.Columns[Matrix.Items.Columns.Quantity].GetDataSourceValueAsDecimal();
            var price = MatrixItems.Columns[Matrix.Items.Columns.UnitPrice].GetDataSourceValueAsDecimal();
            var lineTotal = MatrixItems.Columns[Matrix.Items.Columns.LineTotal].GetDataSourceValueAsDecimal();

            // With a quantity of zero, nothing can be derived without dividing by zero, so only
            // the document total is refreshed and the row is left unchanged.
            if (amount == 0)
            {
                UpdateSamletTotal();
                return;
            }

            // If a unit price exists, the line total sets the discount. For example, quantity 2,
            // price 50 and line total 80 give 80 / 2 = 40, 40 / 50 * 100 = 80, so the discount is
            // 100 - 80 = 20.
            if (price != 0)
            {
                var discount = 100 - ((lineTotal / amount) / price * 100);

                MatrixItems.Columns[Matrix.Items.Columns.Discount].SetDatasourceValue(discount);
            }
            else
            {
                // With no unit price, the price is taken from the total instead, and the discount
                // is left as it was. For example, total 80 over quantity 2 sets the unit price to
                // 40.
                price = lineTotal / amount;
                MatrixItems.Columns[Matrix.Items.Columns.UnitPrice].SetDatasourceValue(price);
            }

            // Setting "N" stops a later quantity change from replacing these hand-set values with
            // price-list figures in ValidateQuantity.
            MatrixItems.Columns[Matrix.Items.Columns.UpdateDiscount].SetDatasourceValue("N");
            MatrixItems.SetLineData(pVal.Row);

            UpdateSamletTotal();
        }

        /// <summary>
        /// Adds one empty line through the matrix data helper. It is called after menu 1282
        /// completes, and from OpenForm when the form is in add mode and the caller passed a null
        /// invoice.
        /// </summary>
        private void AddLineWhenInAddMode()
        {
            MatrixItems.Data.Add(false, DbDatasourceLines, false);
        }

        /// <summary>
        /// The line table's data source, looked up on each access. Its record offsets are 0-based
        /// while matrix rows are 1-based.
        /// </summary>
        private B1DBDatasource DbDatasourceLines
        {
            get { return DBDatasources["@BOY_ABON_LINES"]; }
        }

        /// <summary>
        /// Menu dispatcher. The auto-number and delete-confirmation helpers run for every menu
        /// event, then the branches below handle specific menu UIDs. Menu 1287 is switched off in
        /// three branches here and switched back on only by EventFormData when a record loads.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal)
        {
            base.EventMenu(pVal);

            pVal.SetupAutoNumberControl(this, FormType, EditText.CustomerCode);
            pVal.SetupDeleteControl(this, FormType, Translation.AreYouSureYouWantToRemoveChosenInvoiceTemplate);

            var menu = pVal.MenuUID;

            // Menu 1282, after the action: clears the total before discount, adds an empty line,
            // and disables menu 1287.
            if (menu == "1282")
            {
                if (pVal.BeforeAction == false)
                {
                    ResetTotalBeforeDiscount();
                    AddLineWhenInAddMode();
                    EnableMenu("1287", false);
                }
            }
            else if (menu == "1281")
            {
                if (pVal.BeforeAction)
                {
                    ResetTotalBeforeDiscount();
                    EnableMenu("1287", false);
                }
            }
            else if (menu == "1287")
            {
                if (pVal.BeforeAction == false)
                {
                    try
                    {
                        EnableMenu("1287", false);
                        SetNextAutoNumber(EditText.CustomerCode);
                    }
                    catch (Exception e)
                    {
                        Notification.MessageBox("Error while duplicating data (" + e.Message + ")");
                    }
                }
            }
            else if (menu == "BOY_ABON_CUTLINE")
            {
                if (pVal.BeforeAction == false)
                {
                    CutCopyLine(true);
                }
            }
            else if (menu == "BOY_ABON_COPYLINE")
            {
                if (pVal.BeforeAction == false)
                {
                    CutCopyLine(false);
                }
            }
            else if (menu == "BOY_ABON_PASTELINE")
            {
                if (pVal.BeforeAction == false)
                {
                    PasteLine();
                }
            }
        }

        /// <summary>
        /// Appends the held line as a new row. It needs a held line and a chosen customer, and it
        /// checks the customer here so that AddLine's own error path never leaves half a paste
        /// behind.
        /// </summary>
        private void PasteLine()
        {
            using (Freeze())
            {
                if (_currentCutOrCopiedLine == null)
                {
                    Notification.StatusbarError(Translation.NothingCutOrCopied);
                    return;
                }

                if (string.IsNullOrWhiteSpace(EditTextCustomerCode.ValueAsString))
                {
                    Notification.StatusbarError(Translation.YouNeedToChooseABusinessPartnerInOrderToAddALine);
                    return;
                }

                // AddLine appends a record with the partner's defaults. FillFromObject then
                // overwrites that last record at Size - 1 with the held line, so the pasted values
                // replace the defaults.
                AddLine();

                DbDatasourceLines.Offset = DbDatasourceLines.Size - 1;
                DbDatasourceLines.FillFromObject(_currentCutOrCopiedLine);

                MatrixItems.LoadFromDataSource();

                UpdateSamletTotal();
            }
        }

        /// <summary>
        /// Copies the first selected row's record into the shared static field. When cut is true,
        /// it then removes the selected row from this template.
        /// </summary>
        private void CutCopyLine(bool cut)
        {
            using (Freeze())
            {
                var selectedRow = MatrixItems.Rows.SelectedRows.FirstOrDefault();

                if (selectedRow == null)
                {
                    Notification.StatusbarError(Translation.NoLineSelected);
                    return;
                }

                // The record offset is the 0-based form of the 1-based row; for example, row 3 is
                // record 2.
                _currentCutOrCopiedLine = B1DBDatasource.ObjectGenerator<InvoiceLine>.GetRecord(DbDatasourceLines, selectedRow.RowIndex - 1);

                // Sets DocEntry on the held copy to -1, so the copy no longer carries the key of
                // the template it came from.
                _currentCutOrCopiedLine.DocEntry = -1;

                if (cut)
                {
                    // Passes true for the form-OK argument whatever the current mode is.
                    RemoveLine(true);
                }
            }
        }

        /// <summary>
        /// Checks the form before item "1" is handled in two stages. The first stage lists missing
        /// required data. Only when nothing is missing, the second stage checks value ranges and
        /// lines. Each stage joins its messages with " | " into one status bar error and cancels
        /// the press.
        /// </summary>
        private void ValidateDataBeforeAdd(B1ItemEvent pVal)
        {
            var errors = string.Empty;

            // Each missing item is appended with a " | " separator unless it is the first. For
            // example, an empty customer and an empty invoice day give the missing-data text
            // followed by "<customer> | <invoice day>".
            if (EditTextCustomerCode.Value == string.Empty)
            {
                var text = SboTranslation.Customer;

                if (errors != string.Empty)
                {
                    errors += " | " + text;
                }
                else
                {
                    errors += text;
                }
            }

            if (EditTextInvoiceDay.Value == string.Empty)
            {
                var text = Translation.InvoiceDay;

                if (errors != string.Empty)
                {
                    errors += " | " + text;
                }
                else
                {
                    errors += text;
                }
            }

            var fromDate = EditTextFromDate.GetDataSourceValueAsDateTime();
            var toDate = EditTextToDate.GetDataSourceValueAsDateTime();

            // The date order is checked only when both dates are set; DateTime.MinValue is what an
            // empty date field reads as here.
            if ((toDate < fromDate) && fromDate != DateTime.MinValue && toDate != DateTime.MinValue)
            {
                var text = Translation.TheToDateIsBeforeTheFromDate;

                if (errors != string.Empty)
                {
                    errors += " | " + text;
                }
                else
                {
                    errors += text;
                }
            }

            if (MatrixItems.RowCount == 0)
            {
                var text = Translation.InvoiceLines;

                if (errors != string.Empty)
                {
                    errors += " | " + text;
                }
                else
                {
                    errors += text;
                }
            }

            var noErrors = true;

            if (errors != string.Empty)
            {
                Notification.StatusbarError(Translation.FollowingDataIsMissing + errors);
                pVal.BubbleEvent = false;
                noErrors = false;
            }

            // The range and line checks run only after all required data is present, so the user
            // sees at most one error list per save attempt.
            if (noErrors)
            {
                var errorsFound = string.Empty;

                var invoiceDay = EditTextInvoiceDay.GetDataSourceValueAsInteger();

                // Same 1 to 31 range that ValidateInvoiceDay applies when the field is edited. It
                // is repeated here because that check accepts an empty value.
                if (invoiceDay < 1 || invoiceDay > 31)
                {
                    var text = Translation.InvalidInvoiceDay;

                    if (errorsFound != string.Empty)
                    {
                        errorsFound += " | " + text;
                    }
                    else
                    {
                        errorsFound += text;
                    }
                }

                // Despite its name, this flag starts true and turns false as soon as any line
                // record has an empty item code (U_BOY_ART). The records are flushed first so
                // values typed into the matrix are counted.
                var lineItemCodeMissing = true;

                MatrixItems.FlushToDataSource();

                for (var i = 0; i < DbDatasourceLines.Size; i++)
                {
                    if (DbDatasourceLines.GetValueAsString("U_BOY_ART", i) == string.Empty)
                    {
                        lineItemCodeMissing = false;
                    }
                }

                // GetSamletTotal also rewrites the total-before-discount field as a side effect. A
                // negative result, possible with discounts over 100 or negative quantities, blocks
                // the save.
                if (GetSamletTotal() < 0)
                {
                    var text = Translation.TotalInvalid;

                    if (errorsFound != string.Empty)
                    {
                        errorsFound += " | " + text;
                    }
                    else
                    {
                        errorsFound += text;
                    }
                }

                if (lineItemCodeMissing == false)
                {
                    var text = Translation.OneOrMoreLinesAreMissingAnItemNumber;

                    if (errorsFound != string.Empty)
                    {
                        errorsFound += " | " + text;
                    }
                    else
                    {
                        errorsFound += text;
                    }
                }

                if (errorsFound != string.Empty)
                {
                    Notification.StatusbarError(Translation.FollowingErrorsWereFound + errorsFound);
                    pVal.BubbleEvent = false;
                }
            }
        }

        private B1EditText EditTextToDate
        {
            get { return EditTexts[EditText.ToDate]; }
        }

        private B1EditText EditTextFromDate
        {
            get { return EditTexts[EditText.FromDate]; }
        }

        private B1EditText EditTextInvoiceDay
        {
            get { return EditTexts[EditText.InvoiceDay]; }
        }

        private B1EditText EditTextCustomerCode
        {
            get { return EditTexts[EditText.CustomerCode]; }
        }

        /// <summary>
        /// Rejects a negative unit price by cancelling the validate event. A zero price resets the
        /// discount to 0. Either way the line becomes manually priced, and the line and document
        /// totals are recomputed.
        /// </summary>
        private void ValidateUnitPrice(B1ItemEvent pVal)
        {
            MatrixItems.GetLineData(pVal.Row);
            
            var unitPrice = MatrixItems.Columns[Matrix.Items.Columns.UnitPrice].GetDataSourceValueAsDecimal();
            
            if (unitPrice < 0)
            {
                Notification.StatusbarError(Translation.TheEnteredPriceIsInvalidMustBeLargerThenOrEqualToZero);
                pVal.BubbleEvent = false;
                return;
            }

            if (unitPrice == 0)
            {
                MatrixItems.Columns[Matrix.Items.Columns.Discount].SetDatasourceValue(0);
            }

            MatrixItems.Columns[Matrix.Items.Columns.UpdateDiscount].SetDatasourceValue("N");
            MatrixItems.SetLineData(pVal.Row);

            UpdateLineTotalAndDocumentTotal(pVal.Row);
        }

        /// <summary>
        /// Re-prices the line from the price list for the new quantity, but only when a customer is
        /// set, a price is found, and the line still carries the "Y" flag from ChooseLineItem.
        /// </summary>
        private void ValidateQuantity(B1ItemEvent pVal)
        {
            // The price cache is cleared so the lookup below reflects current price data and the
            // new quantity, not a result cached for an earlier call.
            ItemPriceController.ClearCache();

            MatrixItems.GetLineData(pVal.Row);

            var quantity = MatrixItems.Columns[Matrix.Items.Columns.Quantity].GetDataSourceValueAsDecimal();
            var itemCode = MatrixItems.Columns[Matrix.Items.Columns.ItemCode].GetDataSourceValueAsString();
            var update = MatrixItems.Columns[Matrix.Items.Columns.UpdateDiscount].GetDataSourceValueAsString();

            ItemPriceObject price = null;
            var bpCode = EditTextCustomerCode.GetDataSourceValueAsString();

            if (string.IsNullOrEmpty(bpCode) == false)
            {
                // Today's date and the row quantity are passed, so a quantity-dependent price or
                // discount is applied. For example, a partner price with a volume discount from
                // quantity 10 takes effect when the quantity changes from 5 to 10.
                price = ItemPriceController.GetItemPrice(bpCode, itemCode, DateTime.Today, Convert.ToDouble(quantity));
            }

            if (price != null && update == "Y")
            {
                MatrixItems.Columns[Matrix.Items.Columns.Discount].SetDatasourceValue(price.Discount);
                // The line total uses the price list's OriginalPrice, but the unit price column is
                // not written. EventItem then recomputes the total from the row's own columns.
                MatrixItems.Columns[Matrix.Items.Columns.LineTotal].SetDatasourceValue(InvoiceTemplateController.GetLineTotal(quantity, Convert.ToDecimal(price.OriginalPrice), Convert.ToDecimal(price.Discount)));
            }

            MatrixItems.SetLineData(pVal.Row);
            UpdateSamletTotal();
        }

        /// <summary>
        /// A hand-edited discount marks the line "N", so later quantity changes keep it, and then
        /// the line and document totals are recomputed.
        /// </summary>
        private void ValidateLineDiscount(B1ItemEvent pVal)
        {
            MatrixItems.GetLineData(pVal.Row);

            MatrixItems.Columns[Matrix.Items.Columns.UpdateDiscount].SetDatasourceValue("N");

            MatrixItems.SetLineData(pVal.Row);

            UpdateLineTotalAndDocumentTotal(pVal.Row);
        }

        /// <summary>
        /// Reloads the matrix from its data source. If a customer is set, it rebuilds the
        /// contact-person choices without selecting the partner's default contact and without
        /// switching form mode.
        /// </summary>
        private void LoadMatrix()
        {
            MatrixItems.LoadFromDataSource();

            var cardCode = EditTextCustomerCode.GetDataSourceValueAsString();

            if (cardCode != string.Empty)
            {
                var businessPartner = BusinessPartners.GetByKey(cardCode);

                if (businessPartner != null)
                {
                    SetContactPerson(businessPartner, false, false);
                }
            }
        }

        /// <summary>
        /// Appends a line with defaults for VAT group, currency and sales employee. A customer must
        /// be chosen first; without one it only shows an error and leaves the data unchanged.
        /// </summary>
        private void AddLine()
        {
            using (Freeze())
            {
                // Starting defaults are the company's local currency, the tax definition from the
                // company's admin info, and -1 for no sales employee.
                var localCurrency = B1CompanyInfo.GetCompanyInfo().LocalCurrency;
                var vatGroup = SBO.DI.Connection.SboCompany.GetCompanyService().GetAdminInfo().TaxDefinitionforVatitem;
                var salesEmployeeCode = -1;

                var bpCode = EditTextCustomerCode.GetDataSourceValueAsString();
                var addLine = true;

                if (bpCode != string.Empty)
                {
                    var businessPartner = BusinessPartners.GetByKey(bpCode);
                    if (businessPartner != null)
                    {
                        // Partner values replace the defaults only when set: a currency other than
                        // "##", a non-empty VAT group, or a sales person code other than -1.
                        if (businessPartner.Currency != "##")
                        {
                            localCurrency = businessPartner.Currency;
                        }

                        if (businessPartner.VatGroup != string.Empty)
                        {
                            vatGroup = businessPartner.VatGroup;
                        }

                        if (businessPartner.SalesPersonCode != -1)
                        {
                            salesEmployeeCode = businessPartner.SalesPersonCode;
                        }
                    }
                }
                else
                {
                    Notification.StatusbarError(Translation.YouNeedToChooseABusinessPartnerInOrderToAddALine);
                    addLine = false;
                }

                if (addLine)
                {
                    MatrixItems.FlushToDataSource();

                    // Reuses the one existing record only when it is the sole record, its first
                    // field is empty and the matrix shows no rows. Otherwise a record is appended.
                    // For example, Size 1 with an empty field 0 and RowCount 0 writes into record
                    // 0; Size 2 appends record 2.
                    if (DbDatasourceLines.Size == 0 ||
                        DbDatasourceLines.GetValueAsString(0, 0) != string.Empty ||
                        MatrixItems.RowCount != 0)
                    {
                        DbDatasourceLines.InsertRecord(DbDatasourceLines.Size);
                    }

                    // Defaults are always written to the last record, at Size - 1, whether it was
                    // just inserted or reused. Field 0 is cleared first.
                    DbDatasourceLines.SetValue(0, DbDatasourceLines.Size - 1, string.Empty);
                    DbDatasourceLines.SetValue("U_BOY_VATG", DbDatasourceLines.Size - 1, vatGroup);
                    DbDatasourceLines.SetValue("U_BOY_CUR", DbDatasourceLines.Size - 1, localCurrency);
                    DbDatasourceLines.SetValue("U_BOY_SAL", DbDatasourceLines.Size - 1, salesEmployeeCode);

                    // Reloads the matrix, moves the form to update mode, and puts focus in the new
                    // last row's item code cell so the user can pick an item.
                    MatrixItems.LoadFromDataSource();
                    MatrixItems.Update();
                    SwitchToUpdate();
                    MatrixItems.Columns[Matrix.Items.Columns.ItemCode].Focus(MatrixItems.RowCount);
                }
            }
        }

        /// <summary>
        /// Removes the selected rows through the matrix data helper, which reports a missing
        /// selection with the no-line-selected text. The document total is recomputed only when
        /// something was actually removed.
        /// </summary>
        private void RemoveLine(bool isFormOk)
        {
            using (Freeze())
            {
                var removed = MatrixItems.Data.RemoveSelected(isFormOk, DbDatasourceLines, true, SboTranslation.NoLineSelected, false);

                if (removed)
                {
                    UpdateSamletTotal();
                }
            }
        }

        /// <summary>
        /// Sets all twelve month fields of the header to the same value in one frozen update, then
        /// switches to update mode so the change can be saved.
        /// </summary>
        private void CheckMonths(bool @checked)
        {
            using (Freeze())
            {
                DbDatasourceHeader.SetValue("U_BOY_JAN", @checked);
                DbDatasourceHeader.SetValue("U_BOY_FEB", @checked);
                DbDatasourceHeader.SetValue("U_BOY_MAR", @checked);
                DbDatasourceHeader.SetValue("U_BOY_APR", @checked);
                DbDatasourceHeader.SetValue("U_BOY_MAJ", @checked);
                DbDatasourceHeader.SetValue("U_BOY_JUN", @checked);
                DbDatasourceHeader.SetValue("U_BOY_JUL", @checked);
                DbDatasourceHeader.SetValue("U_BOY_AUG", @checked);
                DbDatasourceHeader.SetValue("U_BOY_SEP", @checked);
                DbDatasourceHeader.SetValue("U_BOY_OKT", @checked);
                DbDatasourceHeader.SetValue("U_BOY_NOV", @checked);
                DbDatasourceHeader.SetValue("U_BOY_DEC", @checked);

                SwitchToUpdate();
            }
        }

        private B1DBDatasource DbDatasourceHeader
        {
            get { return DBDatasources["@BOY_ABON"]; }
        }

        /// <summary>
        /// Writes the chosen partner's code and name. In add mode only, it also copies the
        /// partner's header defaults, so changing the customer on a saved template keeps its terms.
        /// The contact-person list is rebuilt with the partner's default contact in every mode.
        /// </summary>
        private void ChooseCustomer(B1ItemEvent pVal)
        {
            var cardCode = pVal.SelectedObjects.GetValueAsString("CardCode", 0);
            var cardName = pVal.SelectedObjects.GetValueAsString("CardName", 0);

            EditTextCustomerCode.SetDatasourceValue(cardCode);
            EditTextCustomerName.SetDatasourceValue(cardName);

            var businessPartner = BusinessPartners.GetByKey(cardCode);
            if (businessPartner != null)
            {
                if (pVal.IsFormModeAdd)
                {
                    EditTextProject.SetDatasourceValue(businessPartner.ProjectCode);
                    ComboBoxSalesEmployee.SetDatasourceValue(businessPartner.SalesPersonCode);
                    ComboBoxPaymentTerms.SetDatasourceValue(businessPartner.PayTermsGrpCode);
                    // The currency is cleared to the blank entry;
                    // ValidateIfCurrencySwitchIsPossible controls whether the user may pick one
                    // later.
                    ComboBoxCurrency.SetDatasourceValue(string.Empty);

                    var shippingTypeCode = businessPartner.ShippingType;

                    // A partner shipping type of 0 is stored as -1, which is the key of the blank
                    // entry SetupValidValues adds to the shipping combo.
                    if (shippingTypeCode == 0)
                    {
                        shippingTypeCode = -1;
                    }

                    ComboBoxShippingType.SetDatasourceValue(shippingTypeCode);
                    ComboBoxIndicator.SetDatasourceValue(businessPartner.Indicator);
                    // Copies the partner's discount percent into the document discount. The total
                    // is not recomputed by this handler.
                    EditTextDocumentDiscount.SetDatasourceValue(businessPartner.DiscountPercent);
                }

                SetContactPerson(businessPartner, true);
            }
        }

        private B1EditText EditTextDocumentDiscount
        {
            get { return EditTexts[EditText.DocumentDiscount]; }
        }

        private B1ComboBox ComboBoxIndicator
        {
            get { return ComboBoxes[ComboBox.Indicator]; }
        }

        private B1ComboBox ComboBoxShippingType
        {
            get { return ComboBoxes[ComboBox.ShippingType]; }
        }

        private B1ComboBox ComboBoxCurrency
        {
            get { return ComboBoxes[ComboBox.Currency]; }
        }

        private B1ComboBox ComboBoxPaymentTerms
        {
            get { return ComboBoxes[ComboBox.PaymentTerms]; }
        }

        private B1ComboBox ComboBoxSalesEmployee
        {
            get { return ComboBoxes[ComboBox.SalesEmployee]; }
        }

        private B1EditText EditTextProject
        {
            get { return EditTexts[EditText.Project]; }
        }

        private B1EditText EditTextCustomerName
        {
            get { return EditTexts[EditText.CustomerName]; }
        }

        /// <summary>
        /// Fills the chosen item into the row with quantity 1, default warehouse and sales tax
        /// group. It prices the row from the price list when the customer resolves to a partner,
        /// and marks it "Y" so later quantity changes re-price it.
        /// </summary>
        private void ChooseLineItem(B1ItemEvent pVal)
        {
            // Clears the price cache so the lookup uses current data.
            ItemPriceController.ClearCache();

            var itemCode = pVal.SelectedObjects.GetValueAsString("ItemCode", 0);
            var itemName = pVal.SelectedObjects.GetValueAsString("ItemName", 0);
            var warehouse = pVal.SelectedObjects.GetValueAsString("DfltWH", 0);
            var taxDefinition = pVal.SelectedObjects.GetValueAsString("VatGourpSa", 0);

            // In order to update the price and currency, find the matching price for this business partner and item.
            ItemPriceObject itemPrice = null;

            var businessPartner = BusinessPartners.GetByKey(EditTextCustomerCode.GetDataSourceValueAsString());

            if (businessPartner != null)
            {
                // The lookup uses quantity 1 and today's date, matching the quantity written to
                // the row below.
                itemPrice = ItemPriceController.GetItemPrice(businessPartner.CardCode, itemCode, DateTime.Today, Convert.ToDouble(1.0m));
            }

            MatrixItems.GetLineData(pVal.Row);

            MatrixItems.Columns[Matrix.Items.Columns.ItemCode].SetDatasourceValue(itemCode);
            MatrixItems.Columns[Matrix.Items.Columns.Description].SetDatasourceValue(itemName);
            MatrixItems.Columns[Matrix.Items.Columns.Quantity].SetDatasourceValue(1.0m);
            MatrixItems.Columns[Matrix.Items.Columns.Warehouse].SetDatasourceValue(warehouse);

            // An empty tax definition on the item leaves in place the VAT group that AddLine wrote
            // from the partner or company default.
            if (string.IsNullOrEmpty(taxDefinition) == false)
            {
                MatrixItems.Columns[Matrix.Items.Columns.VatOrTaxGroup].SetDatasourceValue(taxDefinition);
            }

            // With no price found, the unit price, currency, discount and flag keep their previous
            // values, and the flag stays as it was.
            if (itemPrice != null)
            {
                MatrixItems.Columns[Matrix.Items.Columns.UnitPrice].SetDatasourceValue(itemPrice.PriceBeforeDicount);
                MatrixItems.Columns[Matrix.Items.Columns.Currency].SetDatasourceValue(itemPrice.Currency);
                MatrixItems.Columns[Matrix.Items.Columns.Discount].SetDatasourceValue(itemPrice.Discount);
                MatrixItems.Columns[Matrix.Items.Columns.LineTotal].SetDatasourceValue(InvoiceTemplateController.GetLineTotal(1.0m, Convert.ToDecimal(itemPrice.PriceBeforeDicount), Convert.ToDecimal(itemPrice.Discount)));
                MatrixItems.Columns[Matrix.Items.Columns.UpdateDiscount].SetDatasourceValue("Y");
            }

            MatrixItems.SetLineData(pVal.Row);

            UpdateSamletTotal();
        }

        /// <summary>
        /// Writes the chosen WhsCode into the row's warehouse cell and switches to update mode so
        /// the change can be saved.
        /// </summary>
        private void ChooseLineWarehouse(B1ItemEvent pVal)
        {
            var whsCode = pVal.SelectedObjects.GetValueAsString("WhsCode", 0);

            MatrixItems.GetLineData(pVal.Row);
            MatrixItems.Columns[Matrix.Items.Columns.Warehouse].SetDatasourceValue(whsCode);
            MatrixItems.SetLineData(pVal.Row);
            SwitchToUpdate();
        }

        /// <summary>
        /// Shared by the profit-center column and costing codes 2 to 5. columnId selects which cell
        /// receives the chosen OcrCode, then the form moves to update mode.
        /// </summary>
        private void ChooseLineProfitCenter(B1ItemEvent pVal, string columnId)
        {
            var ocrCode = pVal.SelectedObjects.GetValueAsString("OcrCode", 0);

            MatrixItems.GetLineData(pVal.Row);
            MatrixItems.Columns[columnId].SetDatasourceValue(ocrCode);
            MatrixItems.SetLineData(pVal.Row);
            SwitchToUpdate();
        }

        /// <summary>
        /// Writes the chosen PrjCode into the row's project cell and switches to update mode.
        /// </summary>
        private void ChooseLineProject(B1ItemEvent pVal)
        {
            var prjCode = pVal.SelectedObjects.GetValueAsString("PrjCode", 0);

            MatrixItems.GetLineData(pVal.Row);
            MatrixItems.Columns[Matrix.Items.Columns.Project].SetDatasourceValue(prjCode);
            MatrixItems.SetLineData(pVal.Row);
            SwitchToUpdate();
        }

        /// <summary>
        /// An empty value passes here; the required check happens in ValidateDataBeforeAdd. A
        /// non-empty value is parsed with invariant culture, and the edit is rejected unless it is
        /// between 1 and 31.
        /// </summary>
        private void ValidateInvoiceDay(B1ItemEvent pVal)
        {
            var invoiceDay = EditTextInvoiceDay.Value;

            if (invoiceDay != string.Empty)
            {
                var invoiceDayAsInt = Convert.ToInt32(invoiceDay, CultureInfo.InvariantCulture);

                if (invoiceDayAsInt < 1 || invoiceDayAsInt > 31)
                {
                    Notification.StatusbarError(Translation.TheEnteredInvoiceDayIsInvalidValid);
                    pVal.BubbleEvent = false;
                }
            }
        }

        /// <summary>
        /// Replaces the document discount with the percentage tied to the selected payment terms,
        /// overwriting any typed discount, then recomputes the total.
        /// </summary>
        private void ChangePaymentTerms()
        {
            var newDiscountPercentage = PaymentTermController.GetDiscountPercentage(ComboBoxPaymentTerms.GetDataSourceValueAsInteger());
            EditTextDocumentDiscount.SetDatasourceValue(newDiscountPercentage);
            UpdateSamletTotal();
        }

        /// <summary>
        /// Blocks the currency selection when no customer is chosen, or when the customer's
        /// currency is anything other than "##". The block cancels the before-action event with a
        /// status bar error.
        /// </summary>
        private void ValidateIfCurrencySwitchIsPossible(B1ItemEvent pVal)
        {
            var cardCode = EditTextCustomerCode.GetDataSourceValueAsString();

            if (cardCode != string.Empty)
            {
                var currency = BusinessPartnerController.GetCurrency(cardCode);

                if (currency != "##")
                {
                    pVal.BubbleEvent = false;
                    Notification.StatusbarError(Translation.YouCantChooseADocumentCurrencyUnlessBusinessPartnerIsMultiCurrency);
                    return;
                }
            }
            else
            {
                pVal.BubbleEvent = false;
                Notification.StatusbarError(Translation.YouCanTChooseADocumentCurrencyBeforeABusinessPartnerIsSelected);
            }
        }

        /// <summary>
        /// After a record loads, the total is recomputed from the loaded lines and menu 1287 is
        /// enabled again; EventMenu disables it in its other paths.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal)
        {
            base.EventFormData(pVal);

            if (pVal.IsDataLoad())
            {
                UpdateSamletTotal();
                EnableMenu("1287", true);
            }
        }

        /// <summary>
        /// Opens the form for a new template starting from an empty invoice.
        /// </summary>
        public void OpenForm()
        {
            OpenForm(Invoice.NewEmpty());
        }

        /// <summary>
        /// Opens the form for a new template prefilled from the given invoice's header and lines.
        /// </summary>
        public void OpenForm(Invoice invoice)
        {
            OpenForm(invoice, null);
        }

        /// <summary>
        /// Opens the form in find mode with the number field set to docNum. The empty invoice
        /// passed along is ignored on that path.
        /// </summary>
        public void OpenForm(int docNum)
        {
            OpenForm(Invoice.NewEmpty(), docNum);
        }

        /// <summary>
        /// Shared open logic, run frozen. It sets item enabled states per form mode and fills the
        /// combo choices. Then it either prepares a find for docNum or fills a new template from
        /// invoice. Finally it applies the dimension column layout, reloads the matrix and computes
        /// the total.
        /// </summary>
        private void OpenForm(Invoice invoice , int? docNum)
        {
            using (Freeze())
            {
                AddEnviromentInformationToTitle();

                // An empty line is added up front only when the caller passed a null invoice in
                // add mode.
                if (Mode == BoFormMode.fm_ADD_MODE && invoice == null)
                {
                    AddLineWhenInAddMode();
                }

                // The totals and customer name are read-only in every mode, except that the
                // customer name is editable in OK mode. The number is locked in add and find
                // modes, and line add/remove and the contact person are locked in OK mode.
                MassSetEnabledStatus(BoAutoFormMode.afm_All, false, EditText.Total, EditText.TotalBeforeDiscount, EditText.CustomerName);
                MassSetEnabledStatus(BoAutoFormMode.afm_Ok, true, EditText.CustomerName);
                MassSetEnabledStatus(BoAutoFormMode.afm_Add, false, EditText.Number);
                MassSetEnabledStatus(BoAutoFormMode.afm_Find, false, EditText.Number);
                MassSetEnabledStatus(BoAutoFormMode.afm_Ok, false, Button.AddLinie, Button.RemoveLinie, ComboBox.ContactPerson);

                SetupValidValues();

                ComboBoxDocumentSeries.ExpandType = BoExpandType.et_ValueDescription;
                ComboBoxPaymentTerms.ExpandType = BoExpandType.et_ValueDescription;
                ComboBoxSalesEmployee.ExpandType = BoExpandType.et_ValueDescription;
                ComboBoxShippingType.ExpandType = BoExpandType.et_ValueDescription;
                ComboboxContactPerson.ExpandType = BoExpandType.et_ValueDescription;

                MatrixItems.Columns[Matrix.Items.Columns.SalesEmployee].ExpandType = BoExpandType.et_ValueDescription;

                // With a document number, the form goes to find mode, the number is entered and
                // focus moves to the OK button, ready to run the search.
                if (docNum != null)
                {
                    Mode = BoFormMode.fm_FIND_MODE;
                    EditTextNumber.ValueAsInteger = docNum.Value;
                    ButtonOk.Focus();
                }
                else
                {
                    // On the prefill path, the next auto-number goes into the customer code field
                    // before the invoice's own customer number overwrites it.
                    SetNextAutoNumber(EditText.CustomerCode);

                    if (invoice != null)
                    {
                        // The contact-person list is built before the customer fields are written,
                        // and it selects the partner's default contact.
                        if (invoice.CustomerNumber != string.Empty)
                        {
                            EditTextInvoiceDay.Focus();
                            SetContactPerson(BusinessPartners.GetByKey(invoice.CustomerNumber), true, true);
                        }

                        EditTextCustomerCode.SetDatasourceValue(invoice.CustomerNumber);
                        EditTextCustomerName.SetDatasourceValue(invoice.CustomerName);
                        
                        // Values meaning "none" (0, -1 or an empty string, depending on the field)
                        // are skipped, so those fields keep what the form already holds.
                        if (invoice.ContactPerson != 0) { ComboboxContactPerson.SetDatasourceValue(invoice.ContactPerson); }
                        
                        EditTextCustomerReferenceNumber.SetDatasourceValue(invoice.CustomerRefNumber);
                        EditTextComments.SetDatasourceValue(invoice.Comments);
                        EditTextComments.Update();
                        
                        if (invoice.Project != string.Empty) { EditTextProject.SetDatasourceValue(invoice.Project); }
                        if (invoice.SalesEmployee != -1) { ComboBoxSalesEmployee.SetDatasourceValue(invoice.SalesEmployee); }
                        if (invoice.PaymentTerms != -1) { ComboBoxPaymentTerms.SetDatasourceValue(invoice.PaymentTerms); }
                        if (invoice.DocumentSeriesCode != 0) { ComboBoxDocumentSeries.SetDatasourceValue(invoice.DocumentSeriesCode); }

                        EditTextDocumentDiscount.SetDatasourceValue(invoice.DiscountPercentage);
                        
                        if (invoice.ShippingTypeCode != 0) { ComboBoxShippingType.SetDatasourceValue(invoice.ShippingTypeCode); }
                        if (invoice.Indicator != string.Empty) { ComboBoxIndicator.SetDatasourceValue(invoice.Indicator); }

                        // The invoice's lines replace all line records. Each record is inserted at
                        // its index. The line total is computed from quantity, unit price and
                        // discount rather than copied.
                        if (invoice.Lines != null)
                        {
                            DbDatasourceLines.Clear();

                            for (int i = 0; i < invoice.Lines.Count; i++)
                            {
                                InvoiceLine line = invoice.Lines[i];

                                DbDatasourceLines.InsertRecord(i);

                                DbDatasourceLines.SetValue("U_BOY_ART", i, line.ItemCode);
                                DbDatasourceLines.SetValue("U_BOY_DESC", i, line.Description);
                                DbDatasourceLines.SetValue("U_BOY_WH", i, line.Warehouse);
                                DbDatasourceLines.SetValue("U_BOY_VATG", i, line.VatGroup);
                                DbDatasourceLines.SetValue("U_BOY_AMO", i, line.Quantity);
                                DbDatasourceLines.SetValue("U_BOY_PRI", i, line.UnitPrice);
                                DbDatasourceLines.SetValue("U_BOY_COS", i, line.CostingCode);
                                DbDatasourceLines.SetValue("U_BOY_PRO", i, line.Project);
                                DbDatasourceLines.SetValue("U_BOY_SAL", i, line.SalesEmployee);
                                DbDatasourceLines.SetValue("U_BOY_CUR", i, line.Currency);
                                DbDatasourceLines.SetValue("U_BOY_DIS", i, line.Discount);
                                DbDatasourceLines.SetValue("U_BOY_TOT", i, InvoiceTemplateController.GetLineTotal(line.Quantity, line.UnitPrice, line.Discount));
                                DbDatasourceLines.SetValue("U_BOY_DIM2", i, line.CostingCode2);
                                DbDatasourceLines.SetValue("U_BOY_DIM3", i, line.CostingCode3);
                                DbDatasourceLines.SetValue("U_BOY_DIM4", i, line.CostingCode4);
                                DbDatasourceLines.SetValue("U_BOY_DIM5", i, line.CostingCode5);
                            }
                        }
                    }
                }

                // Applied after the records are written, so the reloaded matrix shows the final
                // column layout and the total covers the prefilled lines.
                FormatDimensions(MatrixItems);
                MatrixItems.LoadFromDataSource();
                Update();
                UpdateSamletTotal();
            }
        }

        private B1ComboBox ComboBoxDocumentSeries
        {
            get { return ComboBoxes[ComboBox.DocumentSeries]; }
        }

        private B1EditText EditTextComments
        {
            get { return EditTexts[EditText.Comments]; }
        }

        private B1EditText EditTextCustomerReferenceNumber
        {
            get { return EditTexts[EditText.CustomerReference]; }
        }

        private B1Button ButtonOk
        {
            get { return Buttons["1"]; }
        }

        private B1EditText EditTextNumber
        {
            get { return EditTexts[EditText.Number]; }
        }

        /// <summary>
        /// Titles and shows the costing columns that match active cost-accounting dimensions. With
        /// multi-dimension accounting off, columns 2 to 5 are hidden. The profit-center column is
        /// always kept; with accounting on and dimension 1 active, it only takes dimension 1's
        /// description as its title.
        /// </summary>
        private void FormatDimensions(B1Matrix itemsMatrix)
        {
            if (CostAccountingHelper.IsMultiDimensionCostAccountingEnabled())
            {
                if (CostAccountingHelper.Dimension1().Active)
                {
                    itemsMatrix.Columns[Matrix.Items.Columns.Profitcenter].Title = CostAccountingHelper.Dimension1().Description;
                }

                var cc2 = itemsMatrix.Columns[Matrix.Items.Columns.CostingCode2];

                if (CostAccountingHelper.Dimension2().Active)
                {
                    cc2.Title = CostAccountingHelper.Dimension2().Description;
                    cc2.Visible = true;
                }
                else
                {
                    cc2.Visible = false;
                }

                var cc3 = itemsMatrix.Columns[Matrix.Items.Columns.CostingCode3];

                if (CostAccountingHelper.Dimension3().Active)
                {
                    cc3.Title = CostAccountingHelper.Dimension3().Description;
                    cc3.Visible = true;
                }
                else
                {
                    cc3.Visible = false;
                }

                var cc4 = itemsMatrix.Columns[Matrix.Items.Columns.CostingCode4];

                if (CostAccountingHelper.Dimension4().Active)
                {
                    cc4.Title = CostAccountingHelper.Dimension4().Description;
                    cc4.Visible = true;
                }
                else
                {
                    cc4.Visible = false;
                }

                var cc5 = itemsMatrix.Columns[Matrix.Items.Columns.CostingCode5];

                if (CostAccountingHelper.Dimension5().Active)
                {
                    cc5.Title = CostAccountingHelper.Dimension5().Description;
                    cc5.Visible = true;
                }
                else
                {
                    cc5.Visible = false;
                }
            }
            else
            {
                itemsMatrix.Columns[Matrix.Items.Columns.CostingCode2].Visible = false;
                itemsMatrix.Columns[Matrix.Items.Columns.CostingCode3].Visible = false;
                itemsMatrix.Columns[Matrix.Items.Columns.CostingCode4].Visible = false;
                itemsMatrix.Columns[Matrix.Items.Columns.CostingCode5].Visible = false;
            }
        }

        /// <summary>
        /// Fills combo choices for the header and the matrix. Payment terms, currency and indicator
        /// get a blank first entry keyed "". Shipping type gets a blank first entry keyed "-1",
        /// matching the value ChooseCustomer stores for a partner without a shipping type.
        /// </summary>
        private void SetupValidValues()
        {
            ComboBoxSalesEmployee.SetValidValues(ValidValuesHelper.Common.SalesEmployees);

            var paymentTermsValidValues = ValidValuesHelper.Common.PaymentTerms;
            ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref paymentTermsValidValues);
            ComboBoxPaymentTerms.SetValidValues(paymentTermsValidValues);

            var currencyValidValues = ValidValuesHelper.Common.Currencies;
            ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref currencyValidValues);
            ComboBoxCurrency.SetValidValues(currencyValidValues);

            var shippingTypesValidValue = ValidValuesHelper.Common.ShippingTypes;
            ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", string.Empty), ref shippingTypesValidValue);
            ComboBoxShippingType.SetValidValues(shippingTypesValidValue);

            var indicatorValidValue = ValidValuesHelper.Common.Indicators;

            ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref indicatorValidValue);
            ComboBoxIndicator.SetValidValues(indicatorValidValue);

            // Document series choices depend on the user's permission and are built separately.
            SetDocumentSeriesValidAndDefaultValues();

            // Databases localized as US, CA or IN get the TaxGroupsSalesUs list for the tax
            // column; all others get TaxGroupsSales.
            if (Addon.CurrentDatabaseLocalization == "US" || Addon.CurrentDatabaseLocalization == "CA" || Addon.CurrentDatabaseLocalization == "IN")
            {
                MatrixItems.Columns[Matrix.Items.Columns.VatOrTaxGroup].SetValidValues(ValidValuesHelper.Common.TaxGroupsSalesUs);
            }
            else
            {
                MatrixItems.Columns[Matrix.Items.Columns.VatOrTaxGroup].SetValidValues(ValidValuesHelper.Common.TaxGroupsSales);
            }

            MatrixItems.Columns[Matrix.Items.Columns.SalesEmployee].SetValidValues(ValidValuesHelper.Common.SalesEmployees);
            MatrixItems.Columns[Matrix.Items.Columns.Currency].SetValidValues(ValidValuesHelper.Common.Currencies);
        }

        /// <summary>
        /// Builds every list, field, check box, combo, matrix column and button, lays them out, and
        /// saves the result as XML. When the form was loaded from that XML, the method returns at
        /// once.
        /// </summary>
        private void DesignForm()
        {
            if (LoadedFromXml())
            {
                return;
            }

            // Each costing-code list filters on its own DimCode (1 to 5) and Active = "Y", so each
            // column offers only active rules of its own dimension.
            ChooseFromLists.Add(ChooseFromList.ItemCode, "4", false, B1Conditions.CommonConditions.ItemsSales);
            ChooseFromLists.Add(ChooseFromList.ItemProfitCenter, "62", false, new B1Conditions(new ConditionPairs { { "DimCode", "1" }, { "Active", "Y" } }, true));
            ChooseFromLists.Add(ChooseFromList.CostingCode2, "62", false, new B1Conditions(new ConditionPairs { { "DimCode", "2" }, { "Active", "Y" } }, true));
            ChooseFromLists.Add(ChooseFromList.CostingCode3, "62", false, new B1Conditions(new ConditionPairs { { "DimCode", "3" }, { "Active", "Y" } }, true));
            ChooseFromLists.Add(ChooseFromList.CostingCode4, "62", false, new B1Conditions(new ConditionPairs { { "DimCode", "4" }, { "Active", "Y" } }, true));
            ChooseFromLists.Add(ChooseFromList.CostingCode5, "62", false, new B1Conditions(new ConditionPairs { { "DimCode", "5" }, { "Active", "Y" } }, true));
            ChooseFromLists.Add(ChooseFromList.ItemProject, "63");
            ChooseFromLists.Add(ChooseFromList.CustomerCode, "2", false, B1Conditions.CommonConditions.BpOnlyCustomers);
            ChooseFromLists.Add(ChooseFromList.ItemWarehouse, "64", false);
            ChooseFromLists.Add(ChooseFromList.Project, "63");
            
            // The total before discount has no table field; it is held in a sum-typed user data
            // source.
            UserDatasources.Add(Userdatasources.TotalBeforeDiscount, BoDataType.dt_SUM);

            var staticTextNumber = StaticTexts.Add(StaticText.Number, SboTranslation.Number);
            var staticTextCustomerCode = StaticTexts.Add(StaticText.CustomerCode, Translation.CustomerNumber);
            var staticTextCustomerName = StaticTexts.Add(StaticText.CustomerName, SboTranslation.CustomerName);
            var staticTextInvoiceDay = StaticTexts.Add(StaticText.InvoiceDay, Translation.InvoiceDay);
            var staticTextSalesEmployee = StaticTexts.Add(StaticText.SalesEmployee, SboTranslation.SalesEmployee);
            var staticTextComments = StaticTexts.Add(StaticText.Comments, SboTranslation.Comments);
            var staticTextProject = StaticTexts.Add(StaticText.Project, SboTranslation.Project);
            var staticTextDiscount = StaticTexts.Add(StaticText.Discount, Translation.DiscountPercentageWithSymbol);
            var staticTextTotalBeforeDiscount = StaticTexts.Add(StaticText.TotalBeforeDiscount, Translation.TotalBeforeDiscount);
            var staticTextTotal = StaticTexts.Add(StaticText.Total, Translation.Total);
            var staticTextContactPerson = StaticTexts.Add(StaticText.ContactPerson, SboTranslation.ContactPerson);
            var staticTextPaymentTerms = StaticTexts.Add(StaticText.PaymentTerms, SboTranslation.PaymentTerms);
            var staticTextCustomerRef = StaticTexts.Add(StaticText.CustomerReference, Translation.CustomerRefNo);
            var staticTextFrom = StaticTexts.Add(StaticText.FromDate, SboTranslation.From, 35);
            var staticTextTo = StaticTexts.Add(StaticText.ToDate, SboTranslation.To, 35);
            var staticTextCurrency = StaticTexts.Add(StaticText.Currency, Translation.DocumentCurrency);
            var staticTextShippingType = StaticTexts.Add(StaticText.ShippingType, SboTranslation.ShippingType);
            var staticTextIndicator = StaticTexts.Add(StaticText.Indicator, Translation.Indicator);

            // The header fields are bound to @BOY_ABON columns. The customer code and project
            // fields get their choose-from-lists attached here.
            var editTextNumber = EditTexts.Add(EditText.Number, SboTranslation.Number, "@BOY_ABON", "DocNum", 113);
            var editTextCustomerCode = EditTexts.Add(EditText.CustomerCode, Translation.CustomerNumber, "@BOY_ABON", "U_BOY_FP", 200);
            editTextCustomerCode.SetChooseFromList(ChooseFromList.CustomerCode, "CardCode");
            var editTextCustomerName = EditTexts.Add(EditText.CustomerName, SboTranslation.CustomerName, "@BOY_ABON", "U_BOY_FPN", 200);
            var editTextInvoiceDay = EditTexts.Add(EditText.InvoiceDay, Translation.InvoiceDay, "@BOY_ABON", "U_BOY_DAG", 200);
            var editTextComments = EditTexts.AddTextArea(EditText.Comments, SboTranslation.Comments, "@BOY_ABON", "U_BOY_KOM", 200, 100, true);
            var editTextTotalBeforeDiscount = EditTexts.Add(EditText.TotalBeforeDiscount, Translation.TotalBeforeDiscount, Userdatasources.TotalBeforeDiscount, 185);
            editTextTotalBeforeDiscount.RightJustified = true;
            var editTextDocumentDiscount = EditTexts.Add(EditText.DocumentDiscount, Translation.DiscountPercentageWithSymbol, "@BOY_ABON", "U_BOY_DIS", 185);
            editTextDocumentDiscount.RightJustified = true;
            var editTextTotal = EditTexts.Add(EditText.Total, Translation.Total, "@BOY_ABON", "U_BOY_TOT", 185);
            editTextTotal.RightJustified = true;
            var editTextCustomerReference = EditTexts.Add(EditText.CustomerReference, Translation.CustomerRefNo, "@BOY_ABON", "U_BOY_CUSR", 200);
            var editTextFrom = EditTexts.Add(EditText.FromDate, SboTranslation.From, "@BOY_ABON", "U_BOY_FROM", 67);
            var editTextTo = EditTexts.Add(EditText.ToDate, SboTranslation.To, "@BOY_ABON", "U_BOY_TO", 67);
            var editTextProject = EditTexts.Add(EditText.Project, SboTranslation.Project, "@BOY_ABON", "U_BOY_PRO", 200);
            editTextProject.SetChooseFromList(ChooseFromList.Project, "PrjCode");

            var linkedButtonCustomerName = LinkedButtons.Add(LinkedButton.CustomerCode, EditText.CustomerCode, BoLinkedObject.lf_BusinessPartner);

            var checkboxJan = CheckBoxes.Add(Checkbox.Jan, SboTranslation.JanuaryShort, "@BOY_ABON", "U_BOY_JAN", 50);
            var checkboxFeb = CheckBoxes.Add(Checkbox.Feb, SboTranslation.FebruaryShort, "@BOY_ABON", "U_BOY_FEB", 50);
            var checkboxMar = CheckBoxes.Add(Checkbox.Mar, SboTranslation.MarchShort, "@BOY_ABON", "U_BOY_MAR", 50);
            var checkboxApr = CheckBoxes.Add(Checkbox.Apr, SboTranslation.AprilShort, "@BOY_ABON", "U_BOY_APR", 50);
            var checkboxMay = CheckBoxes.Add(Checkbox.May, SboTranslation.MayShort, "@BOY_ABON", "U_BOY_MAJ", 50);
            var checkboxJun = CheckBoxes.Add(Checkbox.Jun, SboTranslation.JuneShort, "@BOY_ABON", "U_BOY_JUN", 50);
            var checkboxJul = CheckBoxes.Add(Checkbox.Jul, SboTranslation.JulyShort, "@BOY_ABON", "U_BOY_JUL", 50);
            var checkboxAug = CheckBoxes.Add(Checkbox.Aug, SboTranslation.AugustShort, "@BOY_ABON", "U_BOY_AUG", 50);
            var checkboxSep = CheckBoxes.Add(Checkbox.Sep, SboTranslation.SeptemberShort, "@BOY_ABON", "U_BOY_SEP", 50);
            var checkboxOct = CheckBoxes.Add(Checkbox.Oct, SboTranslation.OctoberShort, "@BOY_ABON", "U_BOY_OKT", 50);
            var checkboxNov = CheckBoxes.Add(Checkbox.Nov, SboTranslation.NovemberShort, "@BOY_ABON", "U_BOY_NOV", 50);
            var checkboxDec = CheckBoxes.Add(Checkbox.Dec, SboTranslation.DecemberShort, "@BOY_ABON", "U_BOY_DEC", 50);
            var checkboxActive = CheckBoxes.Add(Checkbox.Active, SboTranslation.Active, "@BOY_ABON", "U_BOY_AKT", 50);

            var comboBoxSalesEmployee = ComboBoxes.Add(ComboBox.SalesEmployee, true, "@BOY_ABON", "U_BOY_SAL", 200);
            var comboBoxContactPerson = ComboBoxes.Add(ComboBox.ContactPerson, true, "@BOY_ABON", "U_BOY_CONT", 200);
            var comboBoxPaymentTerms = ComboBoxes.Add(ComboBox.PaymentTerms, true, "@BOY_ABON", "U_BOY_PAYT", 200);
            var comboBoxCurrency = ComboBoxes.Add(ComboBox.Currency, true, "@BOY_ABON", "U_BOY_CUR", 200);
            var comboBoxDocumentSeries = ComboBoxes.Add(ComboBox.DocumentSeries, true, "@BOY_ABON", "U_BOY_SER", 85);
            var comboBoxShippingType = ComboBoxes.Add(ComboBox.ShippingType, true, "@BOY_ABON", "U_BOY_STY", 200);
            var comboBoxIndicator = ComboBoxes.Add(ComboBox.Indicator, true, "@BOY_ABON", "U_BOY_INDI", 200);

            // The matrix columns are bound to @BOY_ABON_LINES fields. The Hash column is unbound,
            // and UpdateDiscount is bound to U_BOY_UDIS so the re-pricing flag is stored with each
            // line.
            var matrixItems = Matrixes.Add(Matrix.Items.Uid, 650, 200, BoMatrixSelect.ms_Auto);
            matrixItems.Columns.AddEditText(Matrix.Items.Columns.Hash, string.Empty, 25, false, true);
            matrixItems.Columns.AddLinkedButton(Matrix.Items.Columns.ItemCode, Translation.ItemNo, 50, true, true, "@BOY_ABON_LINES", "U_BOY_ART", BoLinkedObject.lf_Items).SetChooseFromList(ChooseFromList.ItemCode, "ItemCode");
            matrixItems.Columns.AddEditText(Matrix.Items.Columns.Description, SboTranslation.Description, 200, true, true, "@BOY_ABON_LINES", "U_BOY_DESC");
            matrixItems.Columns.AddEditText(Matrix.Items.Columns.Quantity, SboTranslation.Quantity, 50, true, true, "@BOY_ABON_LINES", "U_BOY_AMO");
            matrixItems.Columns.AddEditText(Matrix.Items.Columns.UnitPrice, SboTranslation.UnitPrice, 50, true, true, "@BOY_ABON_LINES", "U_BOY_PRI").RightJustified = true;
            matrixItems.Columns.AddEditText(Matrix.Items.Columns.Discount, Translation.DiscountPercentageWithSymbol, 70, true, true, "@BOY_ABON_LINES", "U_BOY_DIS");
            matrixItems.Columns.AddComboBox(Matrix.Items.Columns.VatOrTaxGroup, Translation.VatGroup, 60, true, true, "@BOY_ABON_LINES", "U_BOY_VATG").DisplayDesc = false;
            matrixItems.Columns.AddComboBox(Matrix.Items.Columns.Currency, Translation.DocumentCurrency, 110, true, true, "@BOY_ABON_LINES", "U_BOY_CUR");
            matrixItems.Columns.AddLinkedButton(Matrix.Items.Columns.Warehouse, SboTranslation.Wh, 50, true, true, "@BOY_ABON_LINES", "U_BOY_WH", BoLinkedObject.lf_Warehouses).SetChooseFromList(ChooseFromList.ItemWarehouse, "WhsCode");
            matrixItems.Columns.AddCheckBox(Matrix.Items.Columns.Update, SboTranslation.Update, 50, true, true, "@BOY_ABON_LINES", "U_BOY_UPDA");
            matrixItems.Columns.AddEditText(Matrix.Items.Columns.LineTotal, Translation.LineTotal, 80, true, true, "@BOY_ABON_LINES", "U_BOY_TOT").RightJustified = true;
            matrixItems.Columns.AddLinkedButton(Matrix.Items.Columns.Profitcenter, SboTranslation.ProfitCenter, 60, true, true, "@BOY_ABON_LINES", "U_BOY_COS", BoLinkedObject.lf_DistributionRule).SetChooseFromList(ChooseFromList.ItemProfitCenter, "OcrCode");
            matrixItems.Columns.AddLinkedButton(Matrix.Items.Columns.CostingCode2, Translation.Dimension + " 2", 50, true, true, "@BOY_ABON_LINES", "U_BOY_DIM2", BoLinkedObject.lf_DistributionRule).SetChooseFromList(ChooseFromList.CostingCode2, "OcrCode");
            matrixItems.Columns.AddLinkedButton(Matrix.Items.Columns.CostingCode3, Translation.Dimension + " 3", 50, true, true, "@BOY_ABON_LINES", "U_BOY_DIM3", BoLinkedObject.lf_DistributionRule).SetChooseFromList(ChooseFromList.CostingCode3, "OcrCode");
            matrixItems.Columns.AddLinkedButton(Matrix.Items.Columns.CostingCode4, Translation.Dimension + " 4", 50, true, true, "@BOY_ABON_LINES", "U_BOY_DIM4", BoLinkedObject.lf_DistributionRule).SetChooseFromList(ChooseFromList.CostingCode4, "OcrCode");
            matrixItems.Columns.AddLinkedButton(Matrix.Items.Columns.CostingCode5, Translation.Dimension + " 5", 50, true, true, "@BOY_ABON_LINES", "U_BOY_DIM5", BoLinkedObject.lf_DistributionRule).SetChooseFromList(ChooseFromList.CostingCode5, "OcrCode");
            matrixItems.Columns.AddLinkedButton(Matrix.Items.Columns.Project, SboTranslation.Project, 50, true, true, "@BOY_ABON_LINES", "U_BOY_PRO", BoLinkedObject.lf_ProjectCodes).SetChooseFromList(ChooseFromList.ItemProject, "PrjCode");
            matrixItems.Columns.AddComboBox(Matrix.Items.Columns.SalesEmployee, SboTranslation.SalesEmployee, 100, true, true, "@BOY_ABON_LINES", "U_BOY_SAL");
            matrixItems.Columns.AddEditText(Matrix.Items.Columns.UpdateDiscount, string.Empty, 100,false ,false, "@BOY_ABON_LINES", "U_BOY_UDIS");

            var buttonLinieAdd = Buttons.Add(Button.AddLinie, "&" + SboTranslation.Add, 75);
            var buttonLinieRemove = Buttons.Add(Button.RemoveLinie, "&" + SboTranslation.Remove, 75);
            var buttonAllMonths = Buttons.Add(Button.AllMonths, SboTranslation.All, 75);
            var buttonNoMonths = Buttons.Add(Button.NoMonths, SboTranslation.None, 75);

            var buttonMoveUp = Buttons.Add(Button.MoveUp, Translation.MoveUp, 18);
            buttonMoveUp.Type = BoButtonTypes.bt_Image;
            buttonMoveUp.Image = "ButtonUp";
            buttonMoveUp.Description = Translation.MoveUp;

            var buttonMoveDown = Buttons.Add(Button.MoveDown, Translation.MoveDown, 18);
            buttonMoveDown.Type = BoButtonTypes.bt_Image;
            buttonMoveDown.Image = "ButtonDown";
            buttonMoveDown.Description = Translation.MoveDown;

            Buttons.AddOk();
            Buttons.AddCancel();

            // The number row anchors the layout, and most other items are placed relative to
            // earlier ones, so moving an anchor shifts everything placed after it.
            staticTextNumber.Move(5, 5);
            PlaceItems(2, true, staticTextNumber, editTextNumber, staticTextCustomerCode, editTextCustomerCode, staticTextCustomerName, editTextCustomerName, staticTextContactPerson, comboBoxContactPerson, staticTextCustomerRef, editTextCustomerReference, staticTextInvoiceDay, editTextInvoiceDay);
            comboBoxDocumentSeries.PlaceRightTo(editTextNumber, 2);
            checkboxActive.PlaceAboveEx("1", 5);
            staticTextFrom.PlaceRightTo(checkboxActive);
            PlaceItems(99, true, staticTextFrom, editTextFrom, staticTextTo, editTextTo);
            checkboxJan.PlaceRightTo(editTextNumber, 150);
            // The months are passed in groups ordered four months apart (Jan, May, Sep, then Feb,
            // Jun, Oct, and so on), and the LinkTo calls below chain them the same way.
            PlaceItems(3, false, checkboxJan, checkboxMay, checkboxSep, checkboxFeb, checkboxJun, checkboxOct, checkboxMar, checkboxJul, checkboxNov, checkboxApr, checkboxAug, checkboxDec);
            checkboxJan.LinkTo(checkboxMay);
            checkboxFeb.LinkTo(checkboxJun);
            checkboxMar.LinkTo(checkboxJul);
            checkboxApr.LinkTo(checkboxAug);
            checkboxMay.LinkTo(checkboxSep);
            checkboxJun.LinkTo(checkboxOct);
            checkboxJul.LinkTo(checkboxNov);
            checkboxAug.LinkTo(checkboxDec);
            buttonAllMonths.PlaceRightTo(checkboxSep, 20);
            buttonNoMonths.PlaceBelow(buttonAllMonths);
            matrixItems.PlaceBelow(staticTextInvoiceDay, 10);
            matrixItems.PlaceRelatedButtons(buttonLinieAdd, buttonLinieRemove);
            buttonMoveUp.PlaceBelow(buttonLinieRemove, 30);
            buttonMoveDown.PlaceBelow(buttonMoveUp);
            staticTextCurrency.PlaceBelow(matrixItems, 5);
            comboBoxCurrency.PlaceRightTo(staticTextCurrency);
            staticTextSalesEmployee.PlaceBelow(staticTextCurrency);
            comboBoxSalesEmployee.PlaceRightTo(staticTextSalesEmployee);
            staticTextProject.PlaceBelow(staticTextSalesEmployee);
            editTextProject.PlaceRightTo(staticTextProject);
            staticTextPaymentTerms.PlaceBelow(staticTextProject);
            comboBoxPaymentTerms.PlaceRightTo(staticTextPaymentTerms);
            staticTextShippingType.PlaceBelow(staticTextPaymentTerms);
            comboBoxShippingType.PlaceRightTo(staticTextShippingType);
            staticTextIndicator.PlaceBelow(staticTextShippingType);
            comboBoxIndicator.PlaceRightTo(staticTextIndicator);
            staticTextComments.PlaceBelow(staticTextIndicator);
            editTextComments.PlaceRightTo(staticTextComments);
            staticTextTotalBeforeDiscount.PlaceRightTo(comboBoxSalesEmployee);
            editTextTotalBeforeDiscount.PlaceRightTo(staticTextTotalBeforeDiscount);
            staticTextDiscount.PlaceRightTo(editTextProject);
            editTextDocumentDiscount.PlaceRightTo(staticTextDiscount);
            staticTextTotal.PlaceRightTo(comboBoxPaymentTerms);
            editTextTotal.PlaceRightTo(staticTextTotal);

            // Linked button
            editTextCustomerCode.LinkToLinkButton(linkedButtonCustomerName);
            staticTextProject.LinkTo(editTextProject);
            staticTextSalesEmployee.LinkTo(comboBoxSalesEmployee);
            staticTextComments.LinkTo(editTextComments);
            staticTextTotalBeforeDiscount.LinkTo(editTextTotalBeforeDiscount);
            staticTextDiscount.LinkTo(editTextDocumentDiscount);
            staticTextTotal.LinkTo(editTextTotal);
            staticTextPaymentTerms.LinkTo(comboBoxPaymentTerms);
            staticTextShippingType.LinkTo(comboBoxShippingType);
            staticTextIndicator.LinkTo(comboBoxIndicator);
            staticTextCurrency.LinkTo(comboBoxCurrency);

            var searchFields = new LineSearchFields(StaticText.LineSearch, EditText.LineSearch, Button.LineSearch, Userdatasources.LineSearch, Matrix.Items.Uid);

            // Make sure the line search controls are always designed after the Ok and Cancel buttons, 
            // otherwise the search button will not default to the LineSearch button.
            var lineSearchController = new LineSearchController();
            lineSearchController.DesignLineSearch(this, searchFields);

            // Sets the tab order for header fields; matrix cells are not part of this list.
            SetTabOrder(editTextNumber, comboBoxDocumentSeries, editTextCustomerCode, editTextCustomerName, comboBoxContactPerson, editTextCustomerReference, editTextInvoiceDay, comboBoxCurrency, comboBoxSalesEmployee, editTextProject, comboBoxPaymentTerms, comboBoxShippingType, comboBoxIndicator, editTextComments, editTextFrom, editTextTo, editTextTotal);

            // Browsing between records is keyed on the document number field.
            BrowseBy = EditText.Number;

            AddSupportForHebrewLanguage();

            // Saves the finished design so later openings take the early return at the top.
            SaveToXML();
        }

        /// <summary>
        /// Recomputes one row's line total from its quantity, unit price and discount, writes it
        /// back to the row, then refreshes the document total.
        /// </summary>
        private void UpdateLineTotalAndDocumentTotal(int matrixRow)
        {
            MatrixItems.GetLineData(matrixRow);

            MatrixItems.Columns[Matrix.Items.Columns.LineTotal].SetDatasourceValue(GetLineTotal(matrixRow));

            MatrixItems.SetLineData(matrixRow);

            UpdateSamletTotal();
        }

        /// <summary>
        /// Reads the row's quantity, unit price and discount and returns
        /// InvoiceTemplateController.GetLineTotal of them. GetLineData runs again here, so the
        /// method also works when called without a preceding read.
        /// </summary>
        private decimal GetLineTotal(int matrixRow)
        {
            MatrixItems.GetLineData(matrixRow);

            var quantity = MatrixItems.Columns[Matrix.Items.Columns.Quantity].GetDataSourceValueAsDecimal();
            var price = MatrixItems.Columns[Matrix.Items.Columns.UnitPrice].GetDataSourceValueAsDecimal();
            var discount = MatrixItems.Columns[Matrix.Items.Columns.Discount].GetDataSourceValueAsDecimal();

            return InvoiceTemplateController.GetLineTotal(quantity, price, discount);
        }

        /// <summary>
        /// Writes the discounted document total into the total field; the call also refreshes the
        /// total-before-discount field.
        /// </summary>
        private void UpdateSamletTotal()
        {
            EditTextTotal.SetDatasourceValue(GetSamletTotal());
        }

        private B1EditText EditTextTotal
        {
            get { return EditTexts[EditText.Total]; }
        }

        /// <summary>
        /// Sums the line-total column, stores that sum as the total before discount, and applies
        /// the document discount percentage. For example, lines summing to 200 with a 10 percent
        /// discount give 200 * (1 - 10 / 100) = 180.
        /// </summary>
        private decimal GetSamletTotal()
        {
            var lineTotalSum = MatrixItems.GetColumnSumAsDecimal(Matrix.Items.Columns.LineTotal);
            EditTextTotalBeforeDiscount.SetDatasourceValue(lineTotalSum);

            var discount = EditTextDocumentDiscount.GetDataSourceValueAsDecimal();
            return lineTotalSum * (1 - (discount / 100));
        }

        /// <summary>
        /// Zeroes the user data source for the total before discount, which record changes do not
        /// reset.
        /// </summary>
        private void ResetTotalBeforeDiscount()
        {
            EditTextTotalBeforeDiscount.SetDatasourceValue(0.0m);
        }

        private B1EditText EditTextTotalBeforeDiscount
        {
            get { return EditTexts[EditText.TotalBeforeDiscount]; }
        }

        /// <summary>
        /// Builds the document series choices with a blank first entry. Invoice series are added
        /// only when permission "12" is full or read-only. Otherwise a status bar error is shown
        /// and the combo's choices are left as they were.
        /// </summary>
        private void SetDocumentSeriesValidAndDefaultValues()
        {
            var documentSeriesValidValues = new Dictionary<string, string> { { string.Empty, string.Empty } };

            var permission = new B1BOB().GetSystemPermission(Addon.CurrentUsername, "12");

            if (permission == BoPermission.boper_Full || permission == BoPermission.boper_ReadOnly)
            {
                foreach (Series serie in DocumentSeriesController.GetInvoiceSeriesCollection())
                {
                    // Series numbers are turned into invariant-culture strings so the keys match
                    // the text stored in U_BOY_SER.
                    documentSeriesValidValues.Add(serie.Series.ToString(CultureInfo.InvariantCulture), serie.Name);
                }

                ComboBoxDocumentSeries.SetValidValues(documentSeriesValidValues);
            }
            else
            {
                Notification.StatusbarError(Translation.YouDoNotHavePermissionToDocumentNumbering);
            }
        }

        /// <summary>
        /// Rebuilds the contact-person choices for a partner. AffectsFormMode is turned off during
        /// the rebuild so clearing and refilling do not switch form mode, and it is turned back on
        /// afterwards. Only a partner with no contact person can trigger SwitchToUpdate, and only
        /// when switchToUpdateMode is true.
        /// </summary>
        private void SetContactPerson(SAPbobsCOM.BusinessPartners bp, bool selectDefault, bool switchToUpdateMode = true)
        {
            ComboboxContactPerson.AffectsFormMode = false;
            ComboboxContactPerson.Clear();

            // A partner's contact person counts as set unless it is empty or "0". The list then
            // has a blank entry keyed "-1" in front of the partner's contacts, and the partner's
            // default contact is selected only when selectDefault is true.
            if (bp.ContactPerson != string.Empty && bp.ContactPerson != "0")
            {
                var validValues = ValidValuesHelper.Common.GetContactPersonsAsValidValues(bp.CardCode);

                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", string.Empty), ref validValues);

                var validValuesAsDictionary = validValues;

                ComboboxContactPerson.SetValidValues(validValuesAsDictionary);

                if (selectDefault)
                {
                    ComboboxContactPerson.SelectByValue(bp.ContactPerson);
                }
            }
            else
            {
                // With no contact person on the partner, the list holds only the blank "-1" entry.
                var validValues = new Dictionary<string, string>() { { "-1", string.Empty } };

                ComboboxContactPerson.SetValidValues(validValues);

                ComboboxContactPerson.SelectByValue(string.Empty);

                if (switchToUpdateMode)
                {
                    SwitchToUpdate();
                }
            }

            ComboboxContactPerson.AffectsFormMode = true;
            Update();
        }

        private B1ComboBox ComboboxContactPerson
        {
            get { return ComboBoxes[ComboBox.ContactPerson]; }
        }

        /// <summary>
        /// Lets the base class prepare the help request, then sets the topic to this form's help
        /// page.
        /// </summary>
        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);
            e.TopicId = "RecurringInvoicesTemplates";
        }

        /// <summary>
        /// Before a right-click, cut and copy are offered only on a data row of the Hash column
        /// outside find mode. Paste is offered whenever a line is held, including from another
        /// template. After the right-click, all three entries are removed, so they never remain in
        /// the menu.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal)
        {
            base.EventRightClick(pVal);

            if (pVal.BeforeAction)
            {
                if (pVal.ItemUid == Matrix.Items.Uid && pVal.ColUid == Matrix.Items.Columns.Hash && pVal.Row != 0 && Mode != BoFormMode.fm_FIND_MODE)
                {
                    B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_ABON_CUTLINE", Translation.CutInvoiceTemplateLine, Icon.Cut);
                    B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_ABON_COPYLINE", Translation.CopyInvoiceTemplateLine, Icon.Copy);
                }

                if (_currentCutOrCopiedLine != null)
                {
                    B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_ABON_PASTELINE", Translation.PasteInvoiceTemplateLine, Icon.Paste);
                }
            }
            else
            {
                B1MenuItem.RemoveMenuItem("BOY_ABON_CUTLINE");
                B1MenuItem.RemoveMenuItem("BOY_ABON_COPYLINE");
                B1MenuItem.RemoveMenuItem("BOY_ABON_PASTELINE");
            }
        }
    }
}
