/*
 * Lets the user maintain an ordered list of report selection types, each row holding a type and,
 * for the UDF types UdfUid01 to UdfUid10 only, a business partner UDF key. OpenForm builds or
 * loads the form, fills the grid from ReportSelectionController.GetSelectionOrder and stores the
 * caller's form UID. EventItem routes the grid's add, remove and move buttons, and any of these
 * edits turns an OK-mode form into update mode. The update button then runs ValidateAndUpdate,
 * which either passes the whole list back to the controller or cancels the update. Closing the
 * form refreshes the selection type combo box of the active form when the parent is still open.
 */
using B1Print.Control;
using B1Print.IXVONIX;
using B1Print.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using System;
using System.Collections.Generic;

namespace B1Print.View
{
	public class ReportSelectionOrderForm : ModuleFormAdapter
	{
		public new const string FormType = "BOY_85_SEL_ORD_ADM";

		public ReportSelectionOrderForm(AddonData addonData)
			: base(addonData)
		{
			DefinedFormType = ReportSelectionOrderForm.FormType;
		}

		/// <summary>
		/// Dispatches item events for this form type. Each handled case returns at once, so one
		/// event triggers at most one action.
		/// </summary>
		public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
			base.EventItem(pVal, eventForm);
			pVal.DisableGridColumnSelect(ReportSelectionOrderForm.FormType, ReportSelectionOrderForm.Grid.SelectionOrder);
			if (pVal.FormTypeEx != ReportSelectionOrderForm.FormType)
			{
				return;
			}
			// Runs after a successful close, when this form's data table is still readable for the
			// parent UID lookup.
			if (pVal.EventType == BoEventTypes.et_FORM_CLOSE && pVal.ActionSuccess)
			{
				ReportSelectionOrderForm.UpdateParentForm(eventForm);
				return;
			}
			// Item "1" is the form's standard OK/Update button; it is checked only in update mode,
			// which the edit handlers switch the form into.
			if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.Any))
			{
				ReportSelectionOrderForm.ValidateAndUpdate(pVal, eventForm);
				return;
			}
			if (pVal.IsItemPressed(ReportSelectionOrderForm.Button.Add))
			{
				ReportSelectionOrderForm.AddLine(eventForm);
				return;
			}
			if (pVal.IsItemPressed(ReportSelectionOrderForm.Button.Remove))
			{
				ReportSelectionOrderForm.RemoveLine(eventForm);
				return;
			}
			if (pVal.IsItemPressed(ReportSelectionOrderForm.Button.MoveDown))
			{
				ReportSelectionOrderForm.MoveDown(eventForm);
				return;
			}
			if (pVal.IsItemPressed(ReportSelectionOrderForm.Button.MoveUp))
			{
				ReportSelectionOrderForm.MoveUp(eventForm);
				return;
			}
			// Choosing a new type in a row may leave a stale UDF key behind, so it is cleared here
			// for non-UDF types.
			if (pVal.IsComboSelect(ReportSelectionOrderForm.Grid.SelectionOrder, ReportSelectionOrderForm.DataTable.SelectionOrder.Columns.SelectionType))
			{
				ReportSelectionOrderForm.ClearUdfUidColumnForNoneUdfTypes(pVal, eventForm);
				return;
			}
			// Row -1 is not a data row. Both the click here and the combo select below are caught
			// before the action, so the UDF column cannot be opened or changed on a row whose type
			// is not a UDF type.
			if (pVal.ItemUID == ReportSelectionOrderForm.Grid.SelectionOrder && (pVal.ColUID == ReportSelectionOrderForm.DataTable.SelectionOrder.Columns.UdfUid && pVal.BeforeAction && pVal.EventType == BoEventTypes.et_CLICK) && pVal.Row != -1)
			{
				ReportSelectionOrderForm.BlockUdfUidSelectionIfTypeIsNotUdf(pVal, eventForm);
				return;
			}
			if (pVal.ItemUID == ReportSelectionOrderForm.Grid.SelectionOrder && pVal.ColUID == ReportSelectionOrderForm.DataTable.SelectionOrder.Columns.UdfUid && pVal.BeforeAction && pVal.EventType == BoEventTypes.et_COMBO_SELECT && pVal.Row != -1)
			{
				ReportSelectionOrderForm.BlockUdfUidSelectionIfTypeIsNotUdf(pVal, eventForm);
			}
		}

		/// <summary>
		/// Cancels the pending click or combo select on the UDF column unless the row's type is one
		/// of UdfUid01 to UdfUid10. The grid row is mapped to its data table index before the type
		/// is read, so the check follows the data even if the grid order differs.
		/// </summary>
		private static void BlockUdfUidSelectionIfTypeIsNotUdf(B1ItemEvent pVal, B1Form eventForm)
		{
			B1Grid b1Grid = eventForm.Grids[ReportSelectionOrderForm.Grid.SelectionOrder];
			B1DataTable b1DataTable = eventForm.DataTables[ReportSelectionOrderForm.DataTable.SelectionOrder.Uid];
			int dataTableRowIndex = b1Grid.GetDataTableRowIndex(pVal.Row);
			B1Print.Model.SelectionType selectionType = (B1Print.Model.SelectionType)b1DataTable.GetValueAsInteger(ReportSelectionOrderForm.DataTable.SelectionOrder.Columns.SelectionType, dataTableRowIndex);
			switch (selectionType)
			{
				case B1Print.Model.SelectionType.UdfUid01:
				case B1Print.Model.SelectionType.UdfUid02:
				case B1Print.Model.SelectionType.UdfUid03:
				case B1Print.Model.SelectionType.UdfUid04:
				case B1Print.Model.SelectionType.UdfUid05:
				case B1Print.Model.SelectionType.UdfUid06:
				case B1Print.Model.SelectionType.UdfUid07:
				case B1Print.Model.SelectionType.UdfUid08:
				case B1Print.Model.SelectionType.UdfUid09:
				case B1Print.Model.SelectionType.UdfUid10:
					return;
			}
			Notification.StatusbarError(LRF.Translation.YouCannotSelectAUdfUidForATypeThatIsNotUDF, new object[0]);
			// Setting BubbleEvent to false stops the action from taking place.
			pVal.BubbleEvent = false;
		}

		/// <summary>
		/// Writes an empty string into the UDF column for any type outside UdfUid01 to UdfUid10,
		/// including NotDefined. UDF types keep their value. The empty string matches the blank
		/// entry that FormatGrid places first in the UDF combo.
		/// </summary>
		private static void ClearUdfUidColumnForNoneUdfTypes(B1ItemEvent pVal, B1Form eventForm)
		{
			B1Grid b1Grid = eventForm.Grids[ReportSelectionOrderForm.Grid.SelectionOrder];
			B1DataTable b1DataTable = eventForm.DataTables[ReportSelectionOrderForm.DataTable.SelectionOrder.Uid];
			int dataTableRowIndex = b1Grid.GetDataTableRowIndex(pVal.Row);
			B1Print.Model.SelectionType selectionType = (B1Print.Model.SelectionType)b1DataTable.GetValueAsInteger(ReportSelectionOrderForm.DataTable.SelectionOrder.Columns.SelectionType, dataTableRowIndex);
			switch (selectionType)
			{
				case B1Print.Model.SelectionType.UdfUid01:
				case B1Print.Model.SelectionType.UdfUid02:
				case B1Print.Model.SelectionType.UdfUid03:
				case B1Print.Model.SelectionType.UdfUid04:
				case B1Print.Model.SelectionType.UdfUid05:
				case B1Print.Model.SelectionType.UdfUid06:
				case B1Print.Model.SelectionType.UdfUid07:
				case B1Print.Model.SelectionType.UdfUid08:
				case B1Print.Model.SelectionType.UdfUid09:
				case B1Print.Model.SelectionType.UdfUid10:
					return;
				default:
					b1DataTable.SetValue(ReportSelectionOrderForm.DataTable.SelectionOrder.Columns.UdfUid, dataTableRowIndex, string.Empty);
					break;
			}
		}

		/// <summary>
		/// Reads the parent UID stored by OpenForm and does nothing if that form is no longer open.
		/// Otherwise it refills and resets the selection type combo on B1Form.ActiveForm, so the
		/// parent shows the changed order.
		/// </summary>
		private static void UpdateParentForm(B1Form eventForm)
		{
			string parentFormUid = eventForm.UserDatasources[ReportSelectionOrderForm.Userdatasource.ParentFormUid].ValueAsString;
			if (!B1Form.IsFormOpen(parentFormUid, true))
			{
				return;
			}
			B1Form activeForm = B1Form.ActiveForm;
			ReportSelectionForm.FillSelectionTypeCombobox(activeForm);
			ReportSelectionForm.SelectFirstselectionType(activeForm);
		}

		/// <summary>
		/// Checks every row before saving and records three failures: a NotDefined type, a type
		/// used twice, and a UDF type with no UDF key. Only when none occur is the list, with each
		/// row index, sent to ReportSelectionController.UpdateSelectionOrder. Otherwise the update
		/// is cancelled and all failures are shown in one status bar message. For rows [UdfUid01
		/// with empty key, NotDefined, NotDefined] all three checks fail: the first row lacks a
		/// key, and NotDefined both counts as missing and repeats.
		/// </summary>
		private static void ValidateAndUpdate(B1ItemEvent pVal, B1Form eventForm)
		{
			B1DataTable b1DataTable = eventForm.DataTables[ReportSelectionOrderForm.DataTable.SelectionOrder.Uid];
			bool allRowsHaveType = true;
			bool noTypeRepeats = true;
			bool allUdfTypesHaveUdfUid = true;
			List<B1Print.Model.SelectionType> usedTypes = new List<B1Print.Model.SelectionType>();
			List<ReportSelectionOrderElement> selectionOrder = new List<ReportSelectionOrderElement>();
			for (int i = 0; i < b1DataTable.Rows.Count; i++)
			{
				B1Print.Model.SelectionType selectionType = (B1Print.Model.SelectionType)b1DataTable.GetValueAsInteger(ReportSelectionOrderForm.DataTable.SelectionOrder.Columns.SelectionType, i);
				string udfUid = b1DataTable.GetValueAsString(ReportSelectionOrderForm.DataTable.SelectionOrder.Columns.UdfUid, i);
				selectionOrder.Add(new ReportSelectionOrderElement(i, selectionType, udfUid));
				if (selectionType == B1Print.Model.SelectionType.NotDefined)
				{
					allRowsHaveType = false;
				}
				switch (selectionType)
				{
					case B1Print.Model.SelectionType.UdfUid01:
					case B1Print.Model.SelectionType.UdfUid02:
					case B1Print.Model.SelectionType.UdfUid03:
					case B1Print.Model.SelectionType.UdfUid04:
					case B1Print.Model.SelectionType.UdfUid05:
					case B1Print.Model.SelectionType.UdfUid06:
					case B1Print.Model.SelectionType.UdfUid07:
					case B1Print.Model.SelectionType.UdfUid08:
					case B1Print.Model.SelectionType.UdfUid09:
					case B1Print.Model.SelectionType.UdfUid10:
						if (string.IsNullOrEmpty(udfUid))
						{
							allUdfTypesHaveUdfUid = false;
						}
						break;
				}
				// NotDefined also goes through this duplicate check, so two new, untyped rows
				// report a repeat as well as a missing type.
				if (usedTypes.Contains(selectionType))
				{
					noTypeRepeats = false;
				}
				else
				{
					usedTypes.Add(selectionType);
				}
			}
			if (allRowsHaveType && noTypeRepeats && allUdfTypesHaveUdfUid)
			{
				ReportSelectionController.UpdateSelectionOrder(selectionOrder);
				return;
			}
			// Cancels the Update press so the form stays in update mode with the user's rows
			// intact for correction.
			pVal.BubbleEvent = false;
			// Each failed check appends its text in brackets followed by a space, e.g. "<error>
			// [missing type] [used more than once] ".
			string errorMessage = LRF.Translation.ErrorUpdatingSelectionOrder + " ";
			if (!allRowsHaveType)
			{
				errorMessage = errorMessage + "[" + LRF.Translation.OneOrMoreRowsAreMissingAType + "] ";
			}
			if (!noTypeRepeats)
			{
				errorMessage = errorMessage + "[" + LRF.Translation.OneOrMoreTypeAreUsedMoreThanOnce + "] ";
			}
			if (!allUdfTypesHaveUdfUid)
			{
				errorMessage = errorMessage + "[" + LRF.Translation.OneOrMoreUdfTypesAreMissingAnUdfUid + "] ";
			}
			Notification.StatusbarError(errorMessage, new object[0]);
		}

		/// <summary>
		/// Deletes the data table row behind the first selected grid row after the user confirms.
		/// Answering no changes nothing.
		/// </summary>
		private static void RemoveLine(B1Form eventForm)
		{
			B1Grid b1Grid = eventForm.Grids[ReportSelectionOrderForm.Grid.SelectionOrder];
			if (b1Grid.Rows.SelectedRows.Count > 0)
			{
				if (Notification.Prompt(SBO.QuariFen.LRF.SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
				{
					int selectedRow = b1Grid.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
					int dataTableRowIndex = b1Grid.GetDataTableRowIndex(selectedRow);
					B1DataTable b1DataTable = eventForm.DataTables[ReportSelectionOrderForm.DataTable.SelectionOrder.Uid];
					b1DataTable.Rows.Remove(dataTableRowIndex);
					// Switching OK mode to update mode makes the removal wait for the Update
					// button and its validation.
					if (eventForm.Mode == BoFormMode.fm_OK_MODE)
					{
						eventForm.SwitchToUpdate();
						return;
					}
				}
			}
			else
			{
				Notification.StatusbarError(SBO.QuariFen.LRF.SboTranslation.NoLineSelected, new object[0]);
			}
		}

		/// <summary>
		/// Swaps the selected row with the one above by reading both rows into elements first, then
		/// writing them back crosswise. With rows [A, B, C] and C selected (index 2), row 1 becomes
		/// C and row 2 becomes B, and index 1 is added to the selection. At index 0 nothing moves,
		/// but the form still enters update mode.
		/// </summary>
		private static void MoveUp(B1Form eventForm)
		{
			B1Grid b1Grid = eventForm.Grids[ReportSelectionOrderForm.Grid.SelectionOrder];
			if (b1Grid.Rows.SelectedRows.Count > 0)
			{
				int selectedRow = b1Grid.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
				int dataTableRowIndex = b1Grid.GetDataTableRowIndex(selectedRow);
				if (dataTableRowIndex > 0)
				{
					B1DataTable b1DataTable = eventForm.DataTables[ReportSelectionOrderForm.DataTable.SelectionOrder.Uid];
					ReportSelectionOrderElement elementAbove = ReportSelectionOrderForm.GetDatatableRowAsSelectionOrderElement(b1DataTable, dataTableRowIndex - 1);
					ReportSelectionOrderElement selectedElement = ReportSelectionOrderForm.GetDatatableRowAsSelectionOrderElement(b1DataTable, dataTableRowIndex);
					ReportSelectionOrderForm.SetDataTableRowFromSelectionOrderElement(b1DataTable, dataTableRowIndex - 1, selectedElement);
					ReportSelectionOrderForm.SetDataTableRowFromSelectionOrderElement(b1DataTable, dataTableRowIndex, elementAbove);
					b1Grid.Rows.SelectedRows.Add(dataTableRowIndex - 1);
				}
				if (eventForm.Mode == BoFormMode.fm_OK_MODE)
				{
					eventForm.SwitchToUpdate();
					return;
				}
			}
			else
			{
				Notification.StatusbarError(SBO.QuariFen.LRF.SboTranslation.NoLineSelected, new object[0]);
			}
		}

		/// <summary>
		/// Mirror of MoveUp: swaps the selected row with the one below it unless it is already the
		/// last data table row. With [A, B, C] and A selected, row 0 becomes B and row 1 becomes A.
		/// </summary>
		private static void MoveDown(B1Form eventForm)
		{
			B1Grid b1Grid = eventForm.Grids[ReportSelectionOrderForm.Grid.SelectionOrder];
			if (b1Grid.Rows.SelectedRows.Count > 0)
			{
				int selectedRow = b1Grid.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
				int dataTableRowIndex = b1Grid.GetDataTableRowIndex(selectedRow);
				B1DataTable b1DataTable = eventForm.DataTables[ReportSelectionOrderForm.DataTable.SelectionOrder.Uid];
				if (dataTableRowIndex < b1DataTable.Rows.Count - 1)
				{
					ReportSelectionOrderElement elementBelow = ReportSelectionOrderForm.GetDatatableRowAsSelectionOrderElement(b1DataTable, dataTableRowIndex + 1);
					ReportSelectionOrderElement selectedElement = ReportSelectionOrderForm.GetDatatableRowAsSelectionOrderElement(b1DataTable, dataTableRowIndex);
					ReportSelectionOrderForm.SetDataTableRowFromSelectionOrderElement(b1DataTable, dataTableRowIndex + 1, selectedElement);
					ReportSelectionOrderForm.SetDataTableRowFromSelectionOrderElement(b1DataTable, dataTableRowIndex, elementBelow);
					b1Grid.Rows.SelectedRows.Add(dataTableRowIndex + 1);
				}
				if (eventForm.Mode == BoFormMode.fm_OK_MODE)
				{
					eventForm.SwitchToUpdate();
					return;
				}
			}
			else
			{
				Notification.StatusbarError(SBO.QuariFen.LRF.SboTranslation.NoLineSelected, new object[0]);
			}
		}

		/// <summary>
		/// Writes an element back into a data table row. The type is stored as its integer value in
		/// the alphanumeric type column, the same form GetValueAsInteger reads it back in.
		/// </summary>
		private static void SetDataTableRowFromSelectionOrderElement(B1DataTable dt, int dtIndex, ReportSelectionOrderElement element)
		{
			dt.SetValue(ReportSelectionOrderForm.DataTable.SelectionOrder.Columns.SelectionType, dtIndex, Convert.ToInt32(element.SelectionType));
			dt.SetValue(ReportSelectionOrderForm.DataTable.SelectionOrder.Columns.UdfUid, dtIndex, element.UdfUid);
		}

		/// <summary>
		/// Builds an element from one row. The index is -1 because the element is used only to
		/// carry values during a swap, and the row it goes to is given separately to
		/// SetDataTableRowFromSelectionOrderElement.
		/// </summary>
		private static ReportSelectionOrderElement GetDatatableRowAsSelectionOrderElement(B1DataTable dt, int dtIndex)
		{
			B1Print.Model.SelectionType selectionType = (B1Print.Model.SelectionType)dt.GetValueAsInteger(ReportSelectionOrderForm.DataTable.SelectionOrder.Columns.SelectionType, dtIndex);
			string udfUid = dt.GetValueAsString(ReportSelectionOrderForm.DataTable.SelectionOrder.Columns.UdfUid, dtIndex);
			return new ReportSelectionOrderElement(-1, selectionType, udfUid);
		}

		/// <summary>
		/// Appends one row typed NotDefined. ValidateAndUpdate rejects this row until the user
		/// picks a real type.
		/// </summary>
		private static void AddLine(B1Form eventForm)
		{
			B1DataTable b1DataTable = eventForm.DataTables[ReportSelectionOrderForm.DataTable.SelectionOrder.Uid];
			b1DataTable.Rows.Add(1);
			b1DataTable.SetValue(ReportSelectionOrderForm.DataTable.SelectionOrder.Columns.SelectionType, b1DataTable.Rows.Count - 1, Convert.ToInt32(B1Print.Model.SelectionType.NotDefined));
			if (eventForm.Mode == BoFormMode.fm_OK_MODE)
			{
				eventForm.SwitchToUpdate();
			}
		}

		/// <summary>
		/// Loads or builds the form, then fills and formats the grid inside Freeze. The parent form
		/// UID goes into a user data source, where UpdateParentForm reads it when the form closes.
		/// </summary>
		public static void OpenForm(string parentFormUid)
		{
			B1Form b1Form = ReportSelectionOrderForm.DesignForm();
			using (b1Form.Freeze())
			{
				b1Form.AddEnviromentInformationToTitle();
				ReportSelectionOrderForm.FillGrid(b1Form);
				ReportSelectionOrderForm.FormatGrid(b1Form);
				b1Form.UserDatasources[ReportSelectionOrderForm.Userdatasource.ParentFormUid].ValueAsString = parentFormUid;
			}
		}

		/// <summary>
		/// Sizes the data table to the stored order in one call, then copies each element's type
		/// and UDF key into the row with the same index.
		/// </summary>
		private static void FillGrid(B1Form eventForm)
		{
			List<ReportSelectionOrderElement> selectionOrder = ReportSelectionController.GetSelectionOrder();
			B1DataTable b1DataTable = eventForm.DataTables[ReportSelectionOrderForm.DataTable.SelectionOrder.Uid];
			b1DataTable.Rows.Add(selectionOrder.Count);
			for (int i = 0; i < selectionOrder.Count; i++)
			{
				b1DataTable.SetValue(ReportSelectionOrderForm.DataTable.SelectionOrder.Columns.SelectionType, i, selectionOrder[i].SelectionType);
				b1DataTable.SetValue(ReportSelectionOrderForm.DataTable.SelectionOrder.Columns.UdfUid, i, selectionOrder[i].UdfUid);
			}
		}

		/// <summary>
		/// Sets captions and combo values for both grid columns. The type combo shows descriptions
		/// only. Valid values are loaded only while a column has none, so a form that already has
		/// them does not get duplicates.
		/// </summary>
		private static void FormatGrid(B1Form eventForm)
		{
			B1Grid b1Grid = eventForm.Grids[ReportSelectionOrderForm.Grid.SelectionOrder];
			B1GridColumnComboBox selectionTypeColumn = b1Grid.ComboBoxColumns[ReportSelectionOrderForm.DataTable.SelectionOrder.Columns.SelectionType];
			selectionTypeColumn.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Type;
			selectionTypeColumn.DisplayType = BoComboDisplayType.cdt_Description;
			selectionTypeColumn.ExpandType = BoExpandType.et_DescriptionOnly;
			if (selectionTypeColumn.ValidValues.Count == 0)
			{
				selectionTypeColumn.SetValidValues(ReportSelectionController.GetAllTypesAsValidValues());
			}
			B1GridColumnComboBox udfUidColumn = b1Grid.ComboBoxColumns[ReportSelectionOrderForm.DataTable.SelectionOrder.Columns.UdfUid];
			udfUidColumn.TitleObject.Caption = LRF.Translation.UdfUid;
			if (udfUidColumn.ValidValues.Count == 0)
			{
				Dictionary<string, string> validBusinessPartnerUdfs = ReportSelectionController.GetValidBusinessPartnerUdfs();
				// An empty key is put first among the business partner UDFs so a row can have no
				// UDF, matching the empty string written by ClearUdfUidColumnForNoneUdfTypes.
				ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref validBusinessPartnerUdfs);
				udfUidColumn.SetValidValues(validBusinessPartnerUdfs);
			}
			b1Grid.AutoResizeColumns();
		}

		/// <summary>
		/// Uses the design returned by B1Form.GetFromXml for this form type. Only when that returns
		/// null is the form built in code: user data source, data table with two columns, grid,
		/// four buttons placed beside the grid. It is then saved with SaveToXML. The UID constants
		/// below must therefore agree with any saved design.
		/// </summary>
		private static B1Form DesignForm()
		{
			B1Form b1Form = B1Form.GetFromXml(ReportSelectionOrderForm.FormType);
			if (b1Form == null)
			{
				b1Form = new B1Form(LRF.Translation.ReportSelectionOrderManager, ReportSelectionOrderForm.FormType, BoFormBorderStyle.fbs_Fixed, 600, 270, true);
				b1Form.UserDatasources.Add(ReportSelectionOrderForm.Userdatasource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 100);
				B1DataTable b1DataTable = b1Form.DataTables.Add(ReportSelectionOrderForm.DataTable.SelectionOrder.Uid);
				b1DataTable.Columns.Add(ReportSelectionOrderForm.DataTable.SelectionOrder.Columns.SelectionType, BoFieldsType.ft_AlphaNumeric, 11);
				b1DataTable.Columns.Add(ReportSelectionOrderForm.DataTable.SelectionOrder.Columns.UdfUid, BoFieldsType.ft_AlphaNumeric, 20);
				B1Grid b1Grid = b1Form.Grids.Add(ReportSelectionOrderForm.Grid.SelectionOrder, b1DataTable, 495, 200, BoMatrixSelect.ms_Auto);
				B1Button addButton = b1Form.Buttons.Add(ReportSelectionOrderForm.Button.Add, SBO.QuariFen.LRF.SboTranslation.Add);
				B1Button removeButton = b1Form.Buttons.Add(ReportSelectionOrderForm.Button.Remove, SBO.QuariFen.LRF.SboTranslation.Remove);
				B1Button moveDownButton = b1Form.Buttons.Add(ReportSelectionOrderForm.Button.MoveDown, SBO.QuariFen.LRF.SboTranslation.MoveDown);
				B1Button moveUpButton = b1Form.Buttons.Add(ReportSelectionOrderForm.Button.MoveUp, SBO.QuariFen.LRF.SboTranslation.MoveUp);
				b1Grid.Move(5, 5);
				b1Grid.PlaceRelatedButtons(5, new B1Button[]
				{
					addButton,
					removeButton,
					moveUpButton,
					moveDownButton
				});
				b1Form.AddSupportForHebrewLanguage();
				b1Form.SaveToXML();
			}
			return b1Form;
		}

		/// <summary>
		/// Points the help system at the topic for this form after the base handling.
		/// </summary>
		public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
		{
			base.ShowHelp(eventForm, e);
			e.TopicId = "MakingBPSelections";
		}

		/// <summary>
		/// Item UIDs for the four row-editing buttons, checked in EventItem.
		/// </summary>
		private struct Button
		{
			public const string Add = "BOY_1";

			public const string Remove = "BOY_2";

			public const string MoveUp = "BOY_3";

			public const string MoveDown = "BOY_4";
		}

		/// <summary>
		/// UIDs of the data table and its two columns: the selection type, stored as an integer,
		/// and the UDF key.
		/// </summary>
		private struct DataTable
		{
			public struct SelectionOrder
			{
				public const string Uid = "BOY_6";

				public struct Columns
				{
					public const string SelectionType = "BOY_7";

					public const string UdfUid = "BOY_9";
				}
			}
		}

		private struct Grid
		{
			public const string SelectionOrder = "BOY_5";
		}

		/// <summary>
		/// UID of the user data source that carries the parent form UID from OpenForm to
		/// UpdateParentForm.
		/// </summary>
		private struct Userdatasource
		{
			public const string ParentFormUid = "BOY_12";
		}
	}
}
