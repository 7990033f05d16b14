/*
 * Shows the outcome of a sales employee replacement in a fixed-size form with a read-only grid and
 * lets the user open each listed object. OpenForm gets the form from DesignForm, which loads a
 * saved layout or builds and saves a new one. It then fills the grid from the result collection
 * while the form is frozen. Pressing the link arrow in the DocNum column is caught in EventItem,
 * and OverrideGoldenArrow opens the matching form using the type and key stored in the same row.
 * The nested structs hold the IDs that design, fill and event code must share.
 */
using System;
using System.Collections.Generic;
using MasterDataManager.LRF;
using MasterDataManager.ReplaceSalesEmployee.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace MasterDataManager.ReplaceSalesEmployee.View
{
	public class UpdateResultSalesEmployeeForm : ModuleFormAdapter
	{
		/// <summary>
		/// The same value names the saved layout and filters events, so EventItem reacts only to
		/// forms built by DesignForm.
		/// </summary>
		public const string FormType = "BOY_81_URSEF";
		
		public UpdateResultSalesEmployeeForm(AddonData addonData)
			: base(addonData)
		{
			DefinedFormType = FormType;
		}

		public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
			base.EventItem(pVal, eventForm);

			if (pVal.FormTypeEx == FormType)
			{
				if (pVal.IsColumnLinkedButtonPressed(Grid.Result, DataTable.Result.Columns.DocNum))
				{
					// Cancelling the event stops the default link handling, so OverrideGoldenArrow
					// alone decides which form opens for the row's object type.
					pVal.BubbleEvent = false;
					OverrideGoldenArrow(eventForm, pVal.Row);
				}
			}
		}

		private static void OverrideGoldenArrow(B1Form b1Form, int row)
		{
			B1DataTable dataTable = b1Form.DataTables[DataTable.Result.Uid];
			// The grid is sortable, so the grid row is mapped to its data table row; after
			// sorting, grid row 0 may hold data row 5.
			row = b1Form.Grids[Grid.Result].GetDataTableRowIndex(row);
			string primaryKey = dataTable.GetValueAsString(DataTable.Result.Columns.PrimaryKey, row);
			string objectType = dataTable.GetValueAsString(DataTable.Result.Columns.ObjectType, row);

			// Most types open directly by key through OpenForm. Types 203, 1470000113, 540000006
			// and 204 go through menu items instead.
			switch (objectType)
			{
				case "2":
					Connection.SboApplication.OpenForm(BoFormObjectEnum.fo_BusinessPartner, string.Empty, primaryKey);
					break;
				case "97":
					Connection.SboApplication.OpenForm(BoFormObjectEnum.fo_SalesOpportunity, string.Empty, primaryKey);
					break;
				case "33":
					Connection.SboApplication.OpenForm(BoFormObjectEnum.fo_Contacts, string.Empty, primaryKey);
					break;
				case "23":
					Connection.SboApplication.OpenForm(BoFormObjectEnum.fo_Quotation, string.Empty, primaryKey);
					break;
				case "17":
					Connection.SboApplication.OpenForm(BoFormObjectEnum.fo_Order, string.Empty, primaryKey);
					break;
				case "15":
					Connection.SboApplication.OpenForm(BoFormObjectEnum.fo_DeliveryNotes, string.Empty, primaryKey);
					break;
				case "16":
					Connection.SboApplication.OpenForm(BoFormObjectEnum.fo_DeliveryNotesReturns, string.Empty, primaryKey);
					break;
				case "203":
					// The form opened by this menu item is captured as the active form before menu
					// "1281" is activated. The key is then written into item "8", and clicking
					// button "1" loads the record.
					B1MenuItem.ActivateMenuItem("2071");
					B1Form oDapidownPaymentInvoiceForm = B1Form.ActiveForm;
					B1MenuItem.ActivateMenuItem("1281");
					oDapidownPaymentInvoiceForm.EditTexts["8"].ValueAsString = primaryKey;
					((B1Item)oDapidownPaymentInvoiceForm.Buttons["1"]).Click();
					break;
				case "13":
					Connection.SboApplication.OpenForm(BoFormObjectEnum.fo_Invoice, string.Empty, primaryKey);
					break;
				case "14":
					Connection.SboApplication.OpenForm(BoFormObjectEnum.fo_InvoiceCreditMemo, string.Empty, primaryKey);
					break;
				case "1470000113":
					B1MenuItem.ActivateMenuItem("39724");
					B1Form oPurchaseRequestForm = B1Form.ActiveForm;
					B1MenuItem.ActivateMenuItem("1281");
					oPurchaseRequestForm.EditTexts["8"].ValueAsString = primaryKey;
					((B1Item)oPurchaseRequestForm.Buttons["1"]).Click();
					break;
				case "540000006":
					B1MenuItem.ActivateMenuItem("39698");
					B1Form oPurchaseQuotationForm = B1Form.ActiveForm;
					B1MenuItem.ActivateMenuItem("1281");
					oPurchaseQuotationForm.EditTexts["8"].ValueAsString = primaryKey;
					((B1Item)oPurchaseQuotationForm.Buttons["1"]).Click();
					break;
				case "22":
					Connection.SboApplication.OpenForm(BoFormObjectEnum.fo_PurchaseOrder, string.Empty, primaryKey);
					break;
				case "20":
					Connection.SboApplication.OpenForm(BoFormObjectEnum.fo_PurchaseDeliveryNote, string.Empty, primaryKey);
					break;
				case "21":
					Connection.SboApplication.OpenForm(BoFormObjectEnum.fo_PurchaseReturns, string.Empty, primaryKey);
					break;
				case "204":
					B1MenuItem.ActivateMenuItem("2317");
					B1Form oDownPayment = B1Form.ActiveForm;
					B1MenuItem.ActivateMenuItem("1281");
					oDownPayment.EditTexts["8"].ValueAsString = primaryKey;
					((B1Item)oDownPayment.Buttons["1"]).Click();
					break;
				case "18":
					Connection.SboApplication.OpenForm(BoFormObjectEnum.fo_PurchaseInvoice, string.Empty, primaryKey);
					break;
				case "19":
					Connection.SboApplication.OpenForm(BoFormObjectEnum.fo_PurchaseInvoiceCreditMemo, string.Empty, primaryKey);
					break;
			}
		}

		/// <summary>
		/// Freezing keeps the form from redrawing while rows are written. The finally block
		/// unfreezes it even if filling throws.
		/// </summary>
		public static void OpenForm(ReplaceResultEntryCollection results)
		{
			B1Form theForm = DesignForm();

			try
			{
				theForm.Freeze();
				FillResultTable(results, theForm);
			}
			finally
			{
				theForm.UnFreeze();
			}
		}

		/// <summary>
		/// Returns the layout GetFromXml finds. Otherwise it builds the title, data table, grid and
		/// button, then saves the layout so later calls skip the build.
		/// </summary>
		private static B1Form DesignForm()
		{
			B1Form theForm = B1Form.GetFromXml(FormType);

			if (theForm == null)
			{
				theForm = new B1Form(Translation.UpdateResult, FormType, BoFormBorderStyle.fbs_Fixed, 710, 500, false);

				B1StaticText title = theForm.StaticTexts.Add(Statictext.Title, Translation.ResultOfUpdate);

				B1DataTable dataTable = theForm.DataTables.Add(DataTable.Result.Uid);
				// One character is enough because FillResultTable writes only "Y" or "N", which
				// the grid shows as a checkbox.
				dataTable.Columns.Add(DataTable.Result.Columns.Success, BoFieldsType.ft_AlphaNumeric, 1);
				dataTable.Columns.Add(DataTable.Result.Columns.ObjectType, BoFieldsType.ft_AlphaNumeric, 20);
				dataTable.Columns.Add(DataTable.Result.Columns.DocNum, BoFieldsType.ft_AlphaNumeric, 20);
				dataTable.Columns.Add(DataTable.Result.Columns.PrimaryKey, BoFieldsType.ft_AlphaNumeric, 20);
				dataTable.Columns.Add(DataTable.Result.Columns.BpCode, BoFieldsType.ft_AlphaNumeric, 20);
				dataTable.Columns.Add(DataTable.Result.Columns.BpName, BoFieldsType.ft_AlphaNumeric, 100);
				dataTable.Columns.Add(DataTable.Result.Columns.Note, BoFieldsType.ft_Text, 254);
				
				B1Grid theGrid = theForm.Grids.Add(Grid.Result, dataTable, 680, 400, BoMatrixSelect.ms_None);

				title.Move(5, 5);

				theGrid.PlaceBelow(title);

				theForm.Buttons.AddOk("2", SBO.QuariFen.LRF.SboTranslation.Cancel);

				theForm.SaveToXML();
			}

			return theForm;
		}

		private static void FillResultTable(ReplaceResultEntryCollection results, B1Form f)
		{
			B1DataTable dataTableResult = f.DataTables[DataTable.Result.Uid];
			// All rows are added in one call, so data table row i holds results[i].
			dataTableResult.Rows.Add(results.Count);

			for (int i = 0; i < results.Count; i++)
			{
				dataTableResult.SetValue(DataTable.Result.Columns.Success, i, results[i].Success ? "Y" : "N");
				dataTableResult.SetValue(DataTable.Result.Columns.ObjectType, i, results[i].ObjectType);

				// When DocNum is "-1", the BP code is shown in its place; DocNum -1 with BpCode
				// C20000 displays C20000.
				if (results[i].DocNum.Equals("-1"))
				{
					dataTableResult.SetValue(DataTable.Result.Columns.DocNum, i, results[i].BpCode);
				}
				else
				{
					dataTableResult.SetValue(DataTable.Result.Columns.DocNum, i, results[i].DocNum);
				}

				// The key goes into a hidden column so OverrideGoldenArrow can open the object,
				// whatever the visible column shows.
				dataTableResult.SetValue(DataTable.Result.Columns.PrimaryKey, i, results[i].PrimaryKey);
				dataTableResult.SetValue(DataTable.Result.Columns.BpCode, i, results[i].BpCode);
				dataTableResult.SetValue(DataTable.Result.Columns.BpName, i, results[i].BpName);
				dataTableResult.SetValue(DataTable.Result.Columns.Note, i, results[i].Note);
			}

			B1Grid theGrid = f.Grids[Grid.Result];

			// A width of 0 hides the row headers.
			theGrid.RowHeaders.Width = 0;

			B1GridColumnCheckBox successColumn = theGrid.CheckBoxColumns[DataTable.Result.Columns.Success];
			successColumn.TitleObject.Caption = Translation.Success;
			successColumn.Editable = false;
			successColumn.TitleObject.Sortable = true;

			B1GridColumnComboBox objectTypeColumn = theGrid.ComboBoxColumns[DataTable.Result.Columns.ObjectType];
			objectTypeColumn.TitleObject.Caption = Translation.ObjectType;
			objectTypeColumn.DisplayType = BoComboDisplayType.cdt_both;
			objectTypeColumn.TitleObject.Sortable = true;

			// Values are added only while the combo has none, so a reused form gets no duplicate
			// entries.
			if (objectTypeColumn.ValidValues.Count == 0)
			{
				// Maps each type code to a translated name. With cdt_both the column shows code
				// and name; "14" is included here although the controller has no case for it.
				Dictionary<string, string> validValues = new Dictionary<string, string>
				                                         	{
				                                         		{ "23", Translation.SalesQuotation },
				                                         		{ "17", Translation.SalesOrder },
				                                         		{ "15", Translation.Delivery },
				                                         		{ "16", Translation.Returns },
				                                         		{ "203", Translation.ARDownPayment },
				                                         		{ "13", Translation.ARInvoice },
				                                         		{ "14", Translation.ARCreditMemo },
				                                         		{ "1470000113", Translation.PurchaseRequest },
				                                         		{ "540000006", Translation.PurchaseQuotation },
				                                         		{ "22", Translation.PurchaseOrder },
				                                         		{ "20", Translation.GoodsReceiptPO },
				                                         		{ "21", Translation.GoodsReturn },
				                                         		{ "204", Translation.APDownPayment },
				                                         		{ "18", Translation.APInvoice },
				                                         		{ "19", Translation.APCreditMemo },
				                                         		{ "2", Translation.BusinessPartner },
				                                         		{ "97", Translation.SalesOpportunity },
				                                         		{ "33", Translation.Activity },
				                                         	};

				objectTypeColumn.SetValidValues(validValues);
			}

			objectTypeColumn.Editable = false;

			// Despite its variable name, this sets up the DocNum column. Its LinkedObjectType
			// gives the column the link arrow that EventItem intercepts.
			B1GridColumnEditText primaryKeyColumn = theGrid.EditTextColumns[DataTable.Result.Columns.DocNum];
			primaryKeyColumn.TitleObject.Caption = Translation.ObjectId;
			primaryKeyColumn.Editable = false;
			primaryKeyColumn.TitleObject.Sortable = true;
			primaryKeyColumn.LinkedObjectType = "143";

			// Hidden but still needed, because OverrideGoldenArrow reads the key from this column.
			B1GridColumnEditText docKeyColumn = theGrid.EditTextColumns[DataTable.Result.Columns.PrimaryKey];
			docKeyColumn.Editable = false;
			docKeyColumn.Visible = false;
			docKeyColumn.TitleObject.Sortable = true;

			B1GridColumnEditText bpCodeColumn = theGrid.EditTextColumns[DataTable.Result.Columns.BpCode];
			bpCodeColumn.TitleObject.Caption = Translation.BpCode;
			// The BP code link uses type "2". EventItem checks only the DocNum column, so this
			// link keeps its default handling.
			bpCodeColumn.LinkedObjectType = "2";
			bpCodeColumn.Editable = false;
			bpCodeColumn.TitleObject.Sortable = true;

			B1GridColumnEditText bpNameColumn = theGrid.EditTextColumns[DataTable.Result.Columns.BpName];
			bpNameColumn.TitleObject.Caption = Translation.BpName;
			bpNameColumn.Editable = false;
			bpNameColumn.TitleObject.Sortable = true;

			B1GridColumnEditText remarkColumn = theGrid.EditTextColumns[DataTable.Result.Columns.Note];
			remarkColumn.TitleObject.Caption = Translation.ResultNotes;
			remarkColumn.Editable = false;
			remarkColumn.TitleObject.Sortable = true;

			// Columns are resized after all captions are set, so widths fit the final titles.
			theGrid.AutoResizeColumns();
		}

		public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
		{
			base.ShowHelp(eventForm, e);
			// TopicId is set after base.ShowHelp, so this value replaces anything the base sets.
			e.TopicId = "ReplaceSalesEmployee";
		}

		#region Design-time

		/// <summary>
		/// These IDs are shared by DesignForm, FillResultTable and OverrideGoldenArrow, so all
		/// three address the same data table, columns and items.
		/// </summary>
		private struct DataTable
		{
			public struct Result
			{
				public const string Uid = "BOY_DT1";

				public struct Columns
				{
					public const string Success = "BOY_DT1A";
					public const string ObjectType = "BOY_DT1B";
					public const string DocNum = "BOY_DT1C";
					public const string PrimaryKey = "BOY_DT1D";
					public const string BpCode = "BOY_DT1E";
					public const string BpName = "BOY_DT1F";
					public const string Note = "BOY_DT1G";
				}
			}
		}

		private struct Grid
		{
			public const string Result = "BOY_G1";
		}

		private struct Statictext
		{
			public const string Title = "BOY_S1";
		}

		#endregion
	}
}
