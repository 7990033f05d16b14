/*
 * Lists the printers installed on this machine in a grid and writes the chosen name into a text
 * field on another form. OpenForm stores the parent form UID and edit text UID in user data
 * sources. SelectPrinter later reads them back to find its target. Pressing the choose button or
 * double-clicking a row both end in SelectPrinter, which closes this form afterwards even when
 * writing to the parent fails.
 */
using B1Print.IXVONIX;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using System;
using System.Drawing.Printing;

namespace B1Print.View
{
	public class SelectPrinterForm : ModuleFormAdapter
	{
		public new const string FormType = "BOY_85_SEL_PRINTER";

		public SelectPrinterForm(AddonData addonData)
			: base(addonData)
		{
			DefinedFormType = SelectPrinterForm.FormType;
		}

		public static void OpenForm(string parentFormUid, string parentEditTextUid)
		{
			B1Form b1Form = SelectPrinterForm.DesignForm();
			using (b1Form.Freeze())
			{
				b1Form.AddEnviromentInformationToTitle();
				b1Form.UserDatasources[SelectPrinterForm.UserDatasource.ParentForm].ValueAsString = parentFormUid;
				b1Form.UserDatasources[SelectPrinterForm.UserDatasource.ParentEditText].ValueAsString = parentEditTextUid;
				SelectPrinterForm.AddPrintersToChooseFrom(b1Form);
			}
		}

		/// <summary>
		/// Uses the saved XML design when GetFromXml finds one, otherwise builds it (two user data
		/// sources, a one-column data table, grid, choose and cancel buttons) and saves it with
		/// SaveToXML.
		/// </summary>
		private static B1Form DesignForm()
		{
			B1Form b1Form = B1Form.GetFromXml(SelectPrinterForm.FormType);
			if (b1Form == null)
			{
				b1Form = new B1Form(LRF.Translation.SelectPrinter, SelectPrinterForm.FormType, BoFormBorderStyle.fbs_Fixed, 500, 400, false);
				b1Form.UserDatasources.Add(SelectPrinterForm.UserDatasource.ParentForm, BoDataType.dt_SHORT_TEXT, 100);
				b1Form.UserDatasources.Add(SelectPrinterForm.UserDatasource.ParentEditText, BoDataType.dt_SHORT_TEXT, 100);
				B1DataTable b1DataTable = b1Form.DataTables.Add(SelectPrinterForm.Datatable.Printers.Uid);
				b1DataTable.Columns.Add(SelectPrinterForm.Datatable.Printers.Columns.Printer, BoFieldsType.ft_AlphaNumeric, 100);
				B1Grid b1Grid = b1Form.Grids.Add(SelectPrinterForm.Grid.Printers, b1DataTable, 470, 330, BoMatrixSelect.ms_Auto);
				b1Grid.Move(5, 5);
				b1Form.Buttons.AddOk(SelectPrinterForm.Buttons.Choose, SBO.QuariFen.LRF.SboTranslation.Select);
				b1Form.Buttons.AddCancel();
				b1Form.AddSupportForHebrewLanguage();
				b1Form.SaveToXML();
			}
			return b1Form;
		}

		public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
			base.EventItem(pVal, eventForm);
			pVal.DisableGridColumnSelect(SelectPrinterForm.FormType, SelectPrinterForm.Grid.Printers);
			if (pVal.FormTypeEx == SelectPrinterForm.FormType)
			{
				if (pVal.IsItemPressed(SelectPrinterForm.Buttons.Choose))
				{
					SelectPrinterForm.SelectPrinter(eventForm);
					return;
				}
				// After a press on a data row, that row is added to the grid selection, so
				// SelectPrinter has a row to read.
				if (pVal.EventType == BoEventTypes.et_ITEM_PRESSED && !pVal.BeforeAction && pVal.ItemUID == SelectPrinterForm.Grid.Printers && pVal.Row != -1)
				{
					eventForm.Grids[SelectPrinterForm.Grid.Printers].Rows.SelectedRows.Add(pVal.Row);
					return;
				}
				if (pVal.EventType == BoEventTypes.et_DOUBLE_CLICK && !pVal.BeforeAction && pVal.ItemUID == SelectPrinterForm.Grid.Printers && pVal.Row != -1)
				{
					SelectPrinterForm.SelectPrinter(eventForm);
				}
			}
		}

		/// <summary>
		/// Does nothing and keeps the form open when no row is selected. Otherwise it writes the
		/// printer name into the stored edit text of the parent form and moves an OK-mode parent
		/// into update mode so the change gets saved.
		/// </summary>
		private static void SelectPrinter(B1Form eventForm)
		{
			string parentFormUid = eventForm.UserDatasources[SelectPrinterForm.UserDatasource.ParentForm].ValueAsString;
			string parentEditTextUid = eventForm.UserDatasources[SelectPrinterForm.UserDatasource.ParentEditText].ValueAsString;
			B1Grid b1Grid = eventForm.Grids[SelectPrinterForm.Grid.Printers];
			B1DataTable b1DataTable = eventForm.DataTables[SelectPrinterForm.Datatable.Printers.Uid];
			if (b1Grid.Rows.SelectedRows.Count == 0)
			{
				return;
			}
			int selectedRow = b1Grid.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
			int dataTableRowIndex = b1Grid.GetDataTableRowIndex(selectedRow);
			string printerName = b1DataTable.GetValueAsString(SelectPrinterForm.Datatable.Printers.Columns.Printer, dataTableRowIndex);
			try
			{
				B1Form form = B1Form.GetForm(parentFormUid);
				form.EditTexts[parentEditTextUid].SetDatasourceValue(printerName);
				if (form.Mode == BoFormMode.fm_OK_MODE)
				{
					form.SwitchToUpdate();
				}
			}
			catch (Exception ex)
			{
				Notification.StatusbarError(LRF.Translation.ParentWindowWasClosed + " (" + ex.Message + ")", new object[0]);
			}
			finally
			{
				eventForm.Close();
			}
		}

		/// <summary>
		/// Makes the printer column read-only and fills it from PrinterSettings.InstalledPrinters.
		/// One extra row comes first and stays empty, so each printer goes to index i + 1. With
		/// three installed printers the table has four rows: row 0 blank, rows 1 to 3 the printers.
		/// </summary>
		private static void AddPrintersToChooseFrom(B1Form eventForm)
		{
			B1Grid b1Grid = eventForm.Grids[SelectPrinterForm.Grid.Printers];
			b1Grid.RowHeaders.Width = 20;
			B1GridColumn b1GridColumn = b1Grid.Columns[SelectPrinterForm.Datatable.Printers.Columns.Printer];
			b1GridColumn.Editable = false;
			b1GridColumn.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Printer;
			PrinterSettings.StringCollection installedPrinters = PrinterSettings.InstalledPrinters;
			B1DataTable b1DataTable = eventForm.DataTables[SelectPrinterForm.Datatable.Printers.Uid];
			b1DataTable.Rows.Add(1);
			b1DataTable.Rows.Add(installedPrinters.Count);
			for (int i = 0; i < installedPrinters.Count; i++)
			{
				b1DataTable.SetValue(SelectPrinterForm.Datatable.Printers.Columns.Printer, i + 1, installedPrinters[i]);
			}
			b1Grid.AutoResizeColumns();
		}

		public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
		{
			base.ShowHelp(eventForm, e);
			e.TopicId = "PrintAction";
		}

		/// <summary>
		/// UID of the OK-type choose button that EventItem watches.
		/// </summary>
		private struct Buttons
		{
			public const string Choose = "BOY_4";
		}

		private struct Datatable
		{
			public struct Printers
			{
				public const string Uid = "BOY_2";

				public struct Columns
				{
					public const string Printer = "BOY_2a";
				}
			}
		}

		private struct Grid
		{
			public const string Printers = "BOY_3";
		}

		/// <summary>
		/// UIDs of the user data sources that carry the target form and edit text from OpenForm to
		/// SelectPrinter.
		/// </summary>
		private struct UserDatasource
		{
			public const string ParentEditText = "BOY_5";

			public const string ParentForm = "BOY_1";
		}
	}
}
