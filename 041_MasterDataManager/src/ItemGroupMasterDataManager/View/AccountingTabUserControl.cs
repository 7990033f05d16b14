/*
 * Shows an item group's accounting options as a grid with one row per account setting, which the
 * user edits and which is read back as an ItemGroupAccounting. Design must run first, because it
 * creates the data table and the grid on the form, and every later method reaches the grid through
 * GridAccount by its UID. Format then sets the captions, editability and visibility of the
 * columns. Fill, also called by Reset, loads the fixed list of entries, and GetOptions turns the
 * grid rows back into entries.
 */
using MasterDataManager.ItemGroupMasterDataManager.Model;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData.Model;
using SBO.UI;
using SBO.UI.FormItems;

namespace MasterDataManager.ItemGroupMasterDataManager.View
{
	public class AccountingTabUserControl : B1UserControl, IOptionsTab<ItemGroupAccounting>
	{
		#region private struct
		/// <summary>
		/// UID of the grid item on the form; GridAccount looks the grid up by this value, so it
		/// must match the UID that Design passes to AddToPane.
		/// </summary>
		private struct Grid
		{
			public const string Accounts = "BOY_U2_G1";
		}
		/// <summary>
		/// UIDs of the form data table behind the grid and of its four columns; Design creates them
		/// and Format looks the columns up by the same strings.
		/// </summary>
		internal struct DataTable
		{
			public struct Acounts
			{
				#region columns
				public struct Columns
				{
					public const string AccountOptionToSet = "BOY_A_DT1A";
					public const string Change = "BOY_A_DT1B";
					public const string AccountCode = "BOY_A_DT1C";
					public const string Property = "BOY_A_DT1D";
				}
				#endregion
				
				public const string Uid = "BOY_A_DT1";
			}
		}

		#endregion
		/// <summary>
		/// Fetched from Form.Grids on every access instead of being cached, so it only resolves
		/// once Design has added the grid.
		/// </summary>
		private B1Grid GridAccount
		{
			get { return Form.Grids[Grid.Accounts];}
		}

		public AccountingTabUserControl(B1Form form) : base(form)
		{
			
		}

		public override void Design(B1UserControlPlacement placement)
		{
			#region accounting grid
			// The data table has to exist before the grid is added, since AddToPane binds the grid
			// to it.
			var gridData = Form.DataTables.Add(DataTable.Acounts.Uid);
			gridData.Columns.Add(DataTable.Acounts.Columns.AccountOptionToSet, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric,254);
			// Only one character wide; Format reaches this column through CheckBoxColumns, so it
			// holds a checkbox value rather than free text.
			gridData.Columns.Add(DataTable.Acounts.Columns.Change,SAPbouiCOM.BoFieldsType.ft_AlphaNumeric,1);
			gridData.Columns.Add(DataTable.Acounts.Columns.AccountCode,SAPbouiCOM.BoFieldsType.ft_AlphaNumeric,254);
			gridData.Columns.Add(DataTable.Acounts.Columns.Property, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);

			// The grid goes on the pane level given by placement with the sizes 520 and 385, and
			// PlaceFirstItem then positions it as the first item of the tab.
			var grid = Form.Grids.AddToPane(placement.Panelevel, Grid.Accounts, gridData, 520, 385);
			PlaceFirstItem(grid,placement);
			#endregion
		}

		public void Format()
		{
			// A width of 0 hides the row header column.
			GridAccount.RowHeaders.Width = 0;
			GridAccount.CheckBoxColumns[DataTable.Acounts.Columns.Change].TitleObject.Caption = Translation.Change;

			// The option column shows the account label; it is captioned "#" and is read-only, so
			// users cannot rename the options.
			var idCol = GridAccount.EditTextColumns[DataTable.Acounts.Columns.AccountOptionToSet];
			idCol.TitleObject.Caption = "#";
			idCol.TitleObject.Sortable = true;
			idCol.Editable = false;

			// The account code column is the only text column left editable, and it is where the
			// user types the account for each option.
			var fieldName = GridAccount.EditTextColumns[DataTable.Acounts.Columns.AccountCode];
			fieldName.TitleObject.Caption = Translation.AccountCode;
			fieldName.TitleObject.Sortable = true;
			fieldName.Editable = true;

			// The Property column stays in the data table behind the grid; only its display is
			// hidden.
			GridAccount.EditTextColumns[DataTable.Acounts.Columns.Property].Visible = false;


			// Runs last so the column widths fit the captions set above.
			GridAccount.AutoResizeColumns();
		}

		/// <summary>
		/// Reset clears the old rows and loads the full default list again.
		/// </summary>
		public void Reset()
		{
			Fill();
		}

		/// <summary>
		/// Converts every row of the grid's data table into AccountingEntry objects; no row is
		/// filtered out here, whatever its Change value.
		/// </summary>
		public ItemGroupAccounting GetOptions()
		{
			var accountingDetails = B1DataTable.ObjectGenerator<AccountingEntry>.GetRecords(GridAccount.DataTable);
			return new ItemGroupAccounting(accountingDetails);
		}

		/// <summary>
		/// Builds a fixed list of 46 entries in the order their rows will appear, each pairing a
		/// translated label with a property name string and starting from false and an empty
		/// string.
		/// </summary>
		public void Fill()
		{
			var accountFields = new System.Collections.Generic.List<SBO.IB1Object>();
			accountFields.Add(new AccountingEntry(false, Translation.ExpenseAccount, string.Empty, "ExpensesAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.RevenueAccount, string.Empty, "RevenuesAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.CostAccount, string.Empty, "CostAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.CostInflationAccount, string.Empty, "CostInflationAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.CostInflationOffsetAccount, string.Empty, "CostInflationOffsetAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.GLDecreaseAccount, string.Empty, "DecreaseGLAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.InventoryOffsetDecreaseAccount, string.Empty, "DecreasingAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.EUExpenseAccount, string.Empty, "EUExpensesAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.EUPurchaseCreditAccount, string.Empty, "EUPurchaseCreditAcc"));
			accountFields.Add(new AccountingEntry(false, Translation.EURevenuesAccount, string.Empty, "EURevenuesAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.ExchangeRateDifferencesAccount, string.Empty, "ExchangeRateDifferencesAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.ExemptedCreditsAccount, string.Empty, "ExemptedCredits"));
			accountFields.Add(new AccountingEntry(false, Translation.ExemptedRevenuesAccount, string.Empty, "ExemptRevenuesAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.ExpenseClearingAccount, string.Empty, "ExpenseClearingAct"));
			accountFields.Add(new AccountingEntry(false, Translation.ExpenseOffsetAccount, string.Empty, "ExpenseOffsetAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.ForeignExpensesAccount, string.Empty, "ForeignExpensesAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.ForeignPurchaseCreditAccount, string.Empty, "ForeignPurchaseCreditAcc"));
			accountFields.Add(new AccountingEntry(false, Translation.ForeignRevenuesAccount, string.Empty, "ForeignRevenuesAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.GoodsClearingAccount, string.Empty, "GoodsClearingAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.GLIncreaseAccount, string.Empty, "IncreaseGLAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.InventoryOffsetIncreaseAccount, string.Empty, "IncreasingAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.InventoryAccount, string.Empty, "InventoryAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.InventoryOffsetPLAccount, string.Empty, "InventoryOffsetProfitAndLossAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.NegativeInventoryAdjustmentAccount, string.Empty, "NegativeInventoryAdjustmentAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.PurchaseReturningAccount, string.Empty, "PAReturnAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.PriceDifferenceAccount, string.Empty, "PriceDifferencesAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.PurchasesAccount, string.Empty, "PurchaseAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.PurchaseBalanceAccount, string.Empty, "PurchaseBalanceAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.PurchaseCreditAccount, string.Empty, "PurchaseCreditAcc"));
			accountFields.Add(new AccountingEntry(false, Translation.PurchaseCreditOffsetAccount, string.Empty, "PurchaseOffsetAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.SalesReturnsAccount, string.Empty, "ReturningAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.SalesCreditAccount, string.Empty, "SalesCreditAcc"));
			accountFields.Add(new AccountingEntry(false, Translation.SalesCreditEuAccount, string.Empty, "SalesCreditEUAcc"));
			accountFields.Add(new AccountingEntry(false, Translation.SalesCreditForeignAccount, string.Empty, "SalesCreditForeignAcc"));
			accountFields.Add(new AccountingEntry(false, Translation.ShippedGoodsAccount, string.Empty, "ShippedGoodsAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.StockInflationAdjustAccount, string.Empty, "StockInflationAdjustAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.StockInflationOffsetAccount, string.Empty, "StockInflationOffsetAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.StockInTransitAccount, string.Empty, "StockInTransitAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.StockTransferAccount, string.Empty, "TransfersAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.VarianceAccount, string.Empty, "VarianceAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.VatInRevenuesAccount, string.Empty, "VATInRevenueAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.WipInventoryVarianceAccount, string.Empty, "WIPMaterialVarianceAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.WipInventoryAccount, string.Empty, "WIPMaterialAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.IncomingCenvatAccount, string.Empty, "WHIncomingCenvatAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.OutgoingCenvatAccount, string.Empty, "WHOutgoingCenvatAccount"));
			accountFields.Add(new AccountingEntry(false, Translation.WipOffsetPLAccount, string.Empty, "WipOffsetProfitAndLossAccount"));

			// Writes the list into the form's data table with the AddNew load method; the grid
			// then shows whatever this leaves in its data table.
			B1DataTable.LoadData(Form, accountFields, true, B1DataTableLoadMethod.AddNew);
		}
	}
}
