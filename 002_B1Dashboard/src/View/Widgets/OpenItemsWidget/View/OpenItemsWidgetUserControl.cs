/*
 * Dashboard widget that lists open items of the type picked in its combo box.
 * LoadFromPersistentModel fills the combo with per-type counts, reselects the saved type and
 * attaches the mine-only header button. A combo change or a toggle of that button calls LoadData.
 * LoadData refetches the counts, asks the controller for the matching list, binds it to the grid
 * and formats the auto-created columns by property name. The button's Checked state is the
 * mine-only filter for every query. _customSum carries a footer total between summary events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using B1Dashboard.Control.LinkedButton;
using B1Dashboard.IXVONIX;
using B1Dashboard.Model;
using B1Dashboard.Properties;
using B1Dashboard.View.Widgets.OpenItemsWidget.Control;
using B1Dashboard.View.Widgets.OpenItemsWidget.Model;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010.Views.Widget;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;

namespace B1Dashboard.View.Widgets.OpenItemsWidget.View
{
    public partial class OpenItemsWidgetUserControl : UserControl, IWidget
    {
        public string WidgetIdentifier { get; set; }
        public WidgetType WidgetType => WidgetType.OpenItemList;
        public UserControl GetUserControl => this;
        // The CustomHeaderButton class represents a custom button displayed within the Document View's header.
        private readonly CustomHeaderButton _checkButton;

        /// <summary>
        /// Keys for the saved type, stored as its integer value, and the mine-only flag;
        /// GetPersistentModel writes them and LoadFromPersistentModel reads them.
        /// </summary>
        internal const string SavedTypeKeyword = "OpenItemType";

        internal const string SavedMineOnlyKeyword = "OpenItemMineOnly";

        public OpenItemsWidgetUserControl()
        {
            InitializeComponent();

            // The caption is empty, so the header shows only the icon; the button is placed into
            // the document header by LoadFromPersistentModel, not here.
            _checkButton = new CustomHeaderButton
            {
                Style = DevExpress.XtraBars.Docking2010.ButtonStyle.CheckButton,
                Caption = @"",
                ToolTip = Translation.OnlyItemsThatAreMine,
                Image = Resources.userIconSmall
            };
            _checkButton.CheckedChanged += CheckButton_CheckedChanged;

            // Serves the Custom footer summary that FormatGridDocument selects when the rows are
            // not all in one currency.
            gridView.CustomSummaryCalculate += GridView_CustomSummaryCalculate;
        }

        /// <summary>
        /// Running total for one summary pass: it is reset at Start and handed to the footer at
        /// Finalize.
        /// </summary>
        private decimal _customSum;
        /// <summary>
        /// Adds DocumentOpenTotalLocal rather than DocumentOpenTotal, so mixed currencies add up in
        /// local currency; rows whose local totals are 100 and 250.5 give a footer of 350.5. Rows
        /// that are not OpenItemDocument add nothing.
        /// </summary>
        private void GridView_CustomSummaryCalculate(object sender, CustomSummaryEventArgs e)
        {
            var row = e.Row as OpenItemDocument;

            switch (e.SummaryProcess)
            {
                case CustomSummaryProcess.Start:
                    _customSum = 0;
                    break;
                case CustomSummaryProcess.Calculate:
                    if (row != null)
                        _customSum += row.DocumentOpenTotalLocal;
                    break;
                case CustomSummaryProcess.Finalize:
                    e.TotalValue = _customSum;
                    break;
            }
        }

        /// <summary>
        /// The type is stored only when a combo item is selected, while the mine-only flag is
        /// stored every time.
        /// </summary>
        public WidgetAdditionalData GetPersistentModel()
        {
            WidgetAdditionalData model = new WidgetAdditionalData();

            OpenItemCount item = comboBoxEditDocumentType.SelectedItem as OpenItemCount;
            if (item != null)
            {
                model.AddOrUpdate(SavedTypeKeyword, Convert.ToInt32(item.Type));
            }

            model.AddOrUpdate(SavedMineOnlyKeyword, _checkButton.Checked);

            return model;
        }

        public void LoadFromPersistentModel(WidgetAdditionalData model, Document document)
        {
            // The combo has to be filled first, or there are no items to match the saved type
            // against.
            LoadComboBoxData();

            // With nothing saved, the default is SalesQuotation; if no combo item has the wanted
            // type, nothing is selected and the grid stays empty until the user picks one.
            OpenItemListType savedType = (OpenItemListType)model.Get(SavedTypeKeyword, Convert.ToInt32(OpenItemListType.SalesQuotation));
            for (int i = 0; i < comboBoxEditDocumentType.Properties.Items.Count; i++)
            {
                OpenItemCount item = comboBoxEditDocumentType.Properties.Items[i] as OpenItemCount;
                // Skips entries that are not OpenItemCount; Type is an enum, so this check only
                // fails for a null item.
                if (item?.Type != null && item.Type == savedType)
                {
                    comboBoxEditDocumentType.SelectedItem = item;
                    break;
                }
            }

            _checkButton.Checked = model.Get(SavedMineOnlyKeyword, false);
            // The header button is attached to the hosting document only here.
            document.CustomHeaderButtons.Add(_checkButton);
        }

        private void CheckButton_CheckedChanged(object sender, EventArgs e)
        {
            LoadData();
        }

        /// <summary>
        /// Appends the row's currency to DocumentOpenTotal; under an en-US culture, 1234.5 with EUR
        /// shows "1,234.50 EUR". Calls with ListSourceRowIndex int.MinValue are skipped because no
        /// list-source row backs them.
        /// </summary>
        private void GridView_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName == "DocumentOpenTotal")
            {
                if (e.ListSourceRowIndex != int.MinValue)
                {
                    decimal summary = (decimal)gridView.GetListSourceRowCellValue(e.ListSourceRowIndex, "DocumentOpenTotal");
                    string currency = (string)gridView.GetListSourceRowCellValue(e.ListSourceRowIndex, "Currency");
                    e.DisplayText = summary.ToString(@"N") + @" " + currency;
                }
            }
        }

        public void RefreshData()
        {
            LoadData();
        }

        /// <summary>
        /// Clearing the columns lets the grid rebuild them from the new data source's properties.
        /// The display-text handler is detached first and reattached only for document lists, so it
        /// is attached at most once at a time.
        /// </summary>
        private void LoadData()
        {
            gridView.Columns.Clear();
            gridView.CustomColumnDisplayText -= GridView_CustomColumnDisplayText;

            // The combo counts are refreshed on each load, and the same controller then serves the
            // list query.
            OpenItemsListController controller = LoadComboBoxData();

            OpenItemCount item = comboBoxEditDocumentType.SelectedItem as OpenItemCount;

            if (item != null)
            {
                switch (item.Type)
                {
                    case OpenItemListType.SalesQuotation:
                    case OpenItemListType.SalesOrder:
                    case OpenItemListType.SalesReturn:
                    case OpenItemListType.SalesDelivery:
                    case OpenItemListType.SalesCreditNote:
                    case OpenItemListType.SalesInvoice:
                    case OpenItemListType.SalesDownPayment:
                    case OpenItemListType.PurchaseQuotation:
                    case OpenItemListType.PurchaseOrder:
                    case OpenItemListType.PurchaseReturn:
                    case OpenItemListType.PurchaseDelivery:
                    case OpenItemListType.PurchaseCreditNote:
                    case OpenItemListType.PurchaseInvoice:
                    case OpenItemListType.PurchaseDownPayment:
                        gridView.CustomColumnDisplayText += GridView_CustomColumnDisplayText;
                        // The mine-only flag is passed to each query, and a type outside these
                        // cases throws.
                        List<OpenItemDocument> documentOpenItems = controller.GetDocumentOpenItems(item.Type, _checkButton.Checked);
                        gridControl.DataSource = documentOpenItems;
                        // Formatting runs after binding, because it looks up the columns created
                        // from OpenItemDocument's properties.
                        FormatGridDocument(item.Type, documentOpenItems);
                        break;
                    case OpenItemListType.Activity:
                        List<OpenItemActivity> activityOpenItems = controller.GetActivityOpenItems(_checkButton.Checked);
                        gridControl.DataSource = activityOpenItems;
                        FormatGridActivity();
                        break;
                    case OpenItemListType.ProductionOrders:
                        List<OpenItemProduction> productionOpenItems = controller.GetProductionOpenItems(_checkButton.Checked);
                        gridControl.DataSource = productionOpenItems;
                        FormatGridProduction();
                        break;
                    case OpenItemListType.Opportunity:
                        List<OpenItemOpportunity> opportunityOpenItems = controller.GetOpportunityOpenItems(_checkButton.Checked);
                        gridControl.DataSource = opportunityOpenItems;
                        FormatGridOpportunity();
                        break;
                    case OpenItemListType.ServiceCalls:
                        List<OpenItemServiceCall> serviceCallsOpenItems = controller.GetServiceCallOpenItems(_checkButton.Checked);
                        gridControl.DataSource = serviceCallsOpenItems;
                        FormatGridServiceCall();
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Production list: DocEntry is hidden but still keys the link on DocNum, ItemCode links to
        /// its own value, and the footer sums OpenQty to two decimals.
        /// </summary>
        private void FormatGridProduction()
        {
            GridColumnCollection columns = gridView.Columns;

            GridColumn colDocEntry = columns["DocEntry"];
            colDocEntry.Visible = false;
            GridColumn colDocNum = columns["DocNum"];
            colDocNum.Caption = Translation.DocNo;
            AddGoldenArrow(colDocEntry, colDocNum, "OWOR");

            columns["Status"].Caption = SboTranslation.Status;

            GridColumn colItemCode = columns["ItemCode"];
            colItemCode.Caption = SboTranslation.ItemCode;
            columns["ItemName"].Caption = SboTranslation.ItemName;
            columns["DueDate"].Caption = SboTranslation.DueDate;
            AddGoldenArrow(colItemCode, colItemCode, "OITM");

            GridColumn colOpenQty = columns["OpenQty"];
            colOpenQty.Caption = SboTranslation.OpenQty;

            gridView.OptionsView.ShowFooter = true;
            colOpenQty.SummaryItem.SummaryType = SummaryItemType.Sum;
            colOpenQty.SummaryItem.DisplayFormat = @"{0:n2}";
        }

        /// <summary>
        /// Replaces every combo item with fresh counts from a new controller, then returns that
        /// controller for the list query.
        /// </summary>
        private OpenItemsListController LoadComboBoxData()
        {
            OpenItemsListController controller = new OpenItemsListController();
            List<OpenItemCount> data = controller.GetOpenItemsCount();

            comboBoxEditDocumentType.Properties.Items.Clear();
            comboBoxEditDocumentType.Properties.Items.AddRange(data);
            return controller;
        }

        /// <summary>
        /// The reference column shows only if some row has a non-blank CustomerRefNo. Exactly one
        /// distinct currency gives a plain Sum of DocumentOpenTotal. Two or more currencies, for
        /// example EUR and USD, give a Custom sum of local totals labelled with the company's local
        /// currency. An empty list counts zero groups, so it also takes the Custom branch and shows
        /// 0.00.
        /// </summary>
        private void FormatGridDocument(OpenItemListType type, List<OpenItemDocument> documentOpenItems)
        {
            bool displayRefNo = documentOpenItems.Any(x => !string.IsNullOrWhiteSpace(x.CustomerRefNo));
            bool singleCurrency = documentOpenItems.GroupBy(x => x.Currency).Count() == 1;

            GridColumnCollection columns = gridView.Columns;

            GridColumn colDocEntry = columns["DocEntry"];
            colDocEntry.Visible = false;
            GridColumn colDocNum = columns["DocNum"];
            colDocNum.Caption = Translation.DocNo;
            // The link's table comes from the list type's integer value, passed as an object-type
            // string.
            AddGoldenArrow(colDocEntry, colDocNum, SBO.ID.Table.GetFromObjectType(Convert.ToInt32(type).ToString()));

            // Currency and the local total are hidden yet stay bound, because the display text and
            // the custom summary read them.
            columns["Currency"].Visible = false;
            columns["DocumentOpenTotalLocal"].Visible = false;

            GridColumn colDocumentOpenTotal = columns["DocumentOpenTotal"];
            colDocumentOpenTotal.Caption = Translation.OpenTotal;

            columns["CustomerName"].Caption = SboTranslation.Customer;
            columns["DueDate"].Caption = SboTranslation.DueDate;

            GridColumn colCustomerRefNo = columns["CustomerRefNo"];
            colCustomerRefNo.Visible = displayRefNo;
            colCustomerRefNo.Caption = Translation.CustomerRefNo;

            gridView.OptionsView.ShowFooter = true;
            if (singleCurrency)
            {
                colDocumentOpenTotal.SummaryItem.SummaryType = SummaryItemType.Sum;
                colDocumentOpenTotal.SummaryItem.DisplayFormat = @"{0:n2}";
            }
            else
            {
                colDocumentOpenTotal.SummaryItem.SummaryType = SummaryItemType.Custom;
                colDocumentOpenTotal.SummaryItem.DisplayFormat = @"{0:n2} " + B1CompanyInfo.GetCompanyInfo().LocalCurrency;
            }
        }

        private void FormatGridActivity()
        {
            GridColumnCollection columns = gridView.Columns;

            GridColumn colNumber = columns["Number"];
            colNumber.Caption = SboTranslation.Number;
            AddGoldenArrow(colNumber, colNumber, "OCLG");

            columns["BpName"].Caption = SboTranslation.BpName;
            columns["Date"].Caption = SboTranslation.Date;

            // ShowFooter lives on the view and survives column clearing, so it is switched off
            // here after a type that showed a footer.
            gridView.OptionsView.ShowFooter = false;
        }

        /// <summary>
        /// Opportunity list: Step is right-aligned, and WeightedSum is shown and summed to two
        /// decimals in the footer.
        /// </summary>
        private void FormatGridOpportunity()
        {
            GridColumnCollection columns = gridView.Columns;

            GridColumn colNumber = columns["Number"];
            colNumber.Caption = SboTranslation.Number;
            AddGoldenArrow(colNumber, colNumber, "OOPR");

            columns["Name"].Caption = SboTranslation.Name;
            columns["CardName"].Caption = SboTranslation.BpName;
            columns["DueDate"].Caption = SboTranslation.DueDate;

            GridColumn colStep = columns["Step"];
            colStep.Caption = Translation.Step;
            colStep.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;

            GridColumn colWeightedSum = columns["WeightedSum"];
            colWeightedSum.Caption = Translation.WeightedAmount;
            colWeightedSum.DisplayFormat.FormatType = FormatType.Numeric;
            colWeightedSum.DisplayFormat.FormatString = "n2";

            gridView.OptionsView.ShowFooter = true;
            colWeightedSum.SummaryItem.SummaryType = SummaryItemType.Sum;
            colWeightedSum.SummaryItem.DisplayFormat = @"{0:n2}";
        }

        /// <summary>
        /// Service-call list: the number links to its own value, and no footer is shown.
        /// </summary>
        private void FormatGridServiceCall()
        {
            GridColumnCollection columns = gridView.Columns;

            GridColumn colNumber = columns["Number"];
            colNumber.Caption = SboTranslation.Number;
            AddGoldenArrow(colNumber, colNumber, "OSCL");

            columns["Subject"].Caption = Translation.Subject;
            columns["CardName"].Caption = SboTranslation.BpName;

            gridView.OptionsView.ShowFooter = false;
        }

        /// <summary>
        /// colDocEntry supplies the key column index and colDocNum gets the clickable link. The
        /// index of a hidden column still holds, and MultiObjectTypeColumn stays -1. A new
        /// repository item is added to the grid on each call.
        /// </summary>
        private void AddGoldenArrow(GridColumn colDocEntry, GridColumn colDocNum, string tableName)
        {
            RepositoryItemGoldenArrow goldenArrow = new RepositoryItemGoldenArrow
            {
                ObjectType = tableName,
                MultiObjectTypeColumn = -1,
                PrimaryKeyColumn = -1
            };
            goldenArrow.PrimaryKeyColumn = colDocEntry.AbsoluteIndex;
            gridControl.RepositoryItems.Add(goldenArrow);
            gridView.AllowLinkButtonPress(colDocNum, goldenArrow);
        }

        private void comboBoxEditDocumentType_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadData();
        }
    }
}
