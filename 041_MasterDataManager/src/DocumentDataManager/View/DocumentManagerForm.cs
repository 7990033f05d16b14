/*
 * Lets the user pick a document table, a status filter and an optional SQL condition, lists the
 * matching documents in a result grid, and applies new field values or special operations to the
 * ticked rows. EventItem sends each button press, combo change or grid action to its handler. The
 * handlers read the form's user data sources and three form data tables (result, UDF, advanced),
 * which DesignForm creates and OpenForm fills. The DocObjectType data source, set by
 * PopulateDocumentTypeValidValues, ClearResults and FindDocuments, decides which option panes are
 * shown and which payment methods and UDFs load. Bulk operations collect the ticked DocEntry
 * values, wrap them with any settings in a WorkerClass, and run it on a new thread. That thread
 * disables the main buttons, calls DocumentManagerController, then opens UpdateResultForm with the
 * result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using Elderix.Utilities;
using MasterDataManager.DocumentDataManager.Control;
using MasterDataManager.DocumentDataManager.Model;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData.Control;
using MasterDataManager.SharedMasterData.Model;
using MasterDataManager.SharedMasterData.View;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItemCollections;
using SBO.UI.FormItems;
using Condition = MasterDataManager.SharedMasterData.Model.Condition;

namespace MasterDataManager.DocumentDataManager.View
{
	/// <summary>
	/// Form adapter for one form type; both event overrides compare against FormType before acting,
	/// so events from other forms pass through with only base handling.
	/// </summary>
	public class DocumentManagerForm : ModuleFormAdapter
	{
		/// <summary>
		/// Used as the form type, as the menu UID that opens the form, and as the key for the saved
		/// XML design loaded in DesignForm.
		/// </summary>
		public const string FormType = "BOY_81_DOCMDM";

		/// <summary>
		/// Item UIDs of the form's buttons; DesignForm creates them, EventItem matches presses
		/// against them, and WorkerClass.EnableDisableItems toggles some of them.
		/// </summary>
		private struct Button
		{
			public const string Find = "BOY_B1";
			public const string ResetSettings = "BOY_B2";
			public const string Execute = "BOY_B3";
			public const string CloseSelected = "BOY_B4";
			public const string CancelSelected = "BOY_B5";
			public const string CreateReverse = "BOY_B6";
			public const string UpdateGrossProfitList = "BOY_B7";
			public const string SaveCondition = "BOY_B8";
			public const string DeleteCondition = "BOY_B9";
			public const string ArCreditMemo = "BOY_B10";
			public const string ApCreditMemo = "BOY_B11";
			public const string Return = "BOY_B12";
			public const string GoodsReturn = "BOY_B13";
		}

		/// <summary>
		/// Item UIDs of the check boxes; apart from UseTransactions, each sits next to an option
		/// field and is bound in DesignForm to a matching Hea/Acc/Log Cb data source or to
		/// BpProjectChange.
		/// </summary>
		private struct CheckBox
		{
			public const string UseTransactions = "BOY_CB1";
			public const string DueDate = "BOY_CB2";
			public const string DocumentDate = "BOY_CB3";
			public const string Discount = "BOY_CB4";
			public const string Comment = "BOY_CB5";
			public const string PostingDate = "BOY_CB6";
			public const string CancelationDate = "BOY_CB8";
			public const string RequiredDate = "BOY_CB9";
			public const string FederalTaxId = "BOY_CB10";
			public const string BpProject = "BOY_CB14";
			public const string PickAndPackRemark = "BOY_CB11";
			public const string BpChannelName = "BOY_CB12";
			public const string TrackingNumber = "BOY_CB13";
		}

		/// <summary>
		/// Item UIDs of the combo boxes; DesignForm binds each to a user data source, and
		/// ResetAllSettings writes -999 or "X" into most of them.
		/// </summary>
		private struct ComboBox
		{
			public const string DocumentType = "BOY_CO1";
			public const string SalesEmployee = "BOY_CO2";
			public const string SummaryType = "BOY_CO3";
			public const string PaymentTerms = "BOY_CO4";
			public const string PaymentMethod = "BOY_CO5";
			public const string Indicator = "BOY_CO6";
			public const string PrintPickingList = "BOY_CO7";
			public const string Approved = "BOY_CO9";
			public const string AllowPartialDelivery = "BOY_CO10";
			public const string BpChannelContact = "BOY_CO11";
			public const string ShippingType = "BOY_CO12";
			public const string Language = "BOY_CO13";
			public const string DocumentFilter = "BOY_CO15";
			public const string GrossProfitPricelist = "BOY_CO16";
			public const string SavedCondition = "BOY_U17";
		}

		/// <summary>
		/// Ids of the three form data tables and their columns. The Result column ids double as the
		/// SQL aliases in FindDocuments' select list, so the query fills these same columns.
		/// </summary>
		private struct DataTable
		{
			/// <summary>
			/// One row per settable SAPbobsCOM.IDocuments property, built once by PopulateAdvanced
			/// when the form opens.
			/// </summary>
			public struct Advanced
			{
				public const string Uid = "BOY_DT3";

				public struct Columns
				{
					/// <summary>
					/// Y/N flag; Execute turns only rows with this set into AdvancedProperty
					/// entries.
					/// </summary>
					public const string Change = "BOY_DT3A";
					public const string Property = "BOY_DT3B";
					public const string Value = "BOY_DT3C";
					/// <summary>
					/// Pipe-joined enum names for enum-typed properties, empty for other types;
					/// ChooseValue and ValidateInputAndSetChanged read it.
					/// </summary>
					public const string ValidValuesString = "BOY_DT3D";
					public const string Description = "BOY_DT3E";
				}
			}

			/// <summary>
			/// Rows returned by FindDocuments; Include is the tick column GetSelectedDocuments
			/// reads and DocEntry is the key passed to the workers.
			/// </summary>
			public struct Result
			{
				public const string Uid = "BOY_DT1";

				public struct Columns
				{
					public const string Include = "BOY_DT1A";
					public const string BpCode = "BOY_DT1B";
					public const string BpName = "BOY_DT1C";
					public const string Type = "BOY_DT1D";
					public const string DocEntry = "BOY_DT1E";
					public const string DocNum = "BOY_DT1F";
				}
			}

			/// <summary>
			/// One row per UDF of the current document table, filled by PopulateUdf; Execute sends
			/// only rows whose UdfChange is "Y".
			/// </summary>
			public struct Udf
			{
				public const string Uid = "BOY_DT2";

				public struct Columns
				{
					public const string Table = "BOY_DT2A";
					public const string UdfAlias = "BOY_DT2B";
					public const string UdfEditType = "BOY_DT2C";
					public const string UdfId = "BOY_DT2D";
					public const string UdfLinkedTable = "BOY_DT2E";
					public const string UdfDescription = "BOY_DT2F";
					public const string UdfSizeId = "BOY_DT2G";
					public const string UdfType = "BOY_DT2H";
					public const string UdfChange = "BOY_DT2I";
					public const string Value = "BOY_DT2J";
				}
			}
		}

		/// <summary>
		/// Values of the document filter combo; GetDocumentFilterSql maps Open to DocStatus 'O',
		/// any other non-All value to 'C', and All to no WHERE clause.
		/// </summary>
		private struct DocumentFilters
		{
			public const string All = "All";
			public const string Open = "Open";
			public const string Closed = "Closed";
		}

		private struct EditText
		{
			public const string ConditionSql = "BOY_E1";
			public const string DueDate = "BOY_E2";
			public const string DocumentDate = "BOY_E3";
			public const string Discount = "BOY_E4";
			public const string Comment = "BOY_E5";
			public const string PostingDate = "BOY_E6";
			public const string CancelationDate = "BOY_E8";
			public const string RequiredDate = "BOY_E9";
			public const string FederalTaxId = "BOY_E10";
			public const string BpProject = "BOY_E15";
			public const string PickAndPackRemark = "BOY_E11";
			public const string BpChannelName = "BOY_E12";
			public const string TrackingNumber = "BOY_E13";
			public const string ConditionName = "BOY_E14";
		}

		/// <summary>
		/// Choose-from-list UID registered in DesignForm and attached to the project edit field;
		/// SelectProject handles its result.
		/// </summary>
		private struct ChooseFromList
		{
			public const string BpProject = "BOY_CFL1";
		}

		/// <summary>
		/// Prefix of the folder tabs created by AddRangeEx; the code addresses the first tab as
		/// Prefix + "_1", and HandleFolderPaneSwitch uses the prefix to switch panes.
		/// </summary>
		private struct Folder
		{
			public const string Prefix = "BOY_F1";
		}

		private struct Grid
		{
			public const string Result = "BOY_G1";
			public const string Udf = "BOY_G2";
			public const string Advanced = "BOY_G3";
		}

		/// <summary>
		/// Pane numbers passed to the AddToPane calls and used as keys of the folder name
		/// dictionary in DesignForm.
		/// </summary>
		private struct Panelevel
		{
			public const int Header = 1;
			public const int Content = 2;
			public const int Logistics = 3;
			public const int Accounting = 4;
			public const int Udf = 5;
			public const int Special = 6;
			public const int Advanced = 7;
		}

		/// <summary>
		/// Label UIDs; most labels are shown and hidden together with their matching edit, combo or
		/// check box by ShowAllUi and the HideUiFor methods.
		/// </summary>
		private struct StaticText
		{
			public const string DocumentType = "BOY_S1";
			public const string SqlFilter = "BOY_S2";
			public const string FindResult = "BOY_S3";
			public const string DueDate = "BOY_S4";
			public const string DocumentDate = "BOY_S5";
			public const string SalesEmployee = "BOY_S6";
			public const string Discount = "BOY_S7";
			public const string Comment = "BOY_S8";
			public const string PostingDate = "BOY_S9";
			public const string SummaryType = "BOY_S10";
			public const string PaymentTerms = "BOY_S11";
			public const string PaymentMethod = "BOY_S12";
			public const string BpProject = "BOY_S13";
			public const string CancelationDate = "BOY_S14";
			public const string RequiredDate = "BOY_S15";
			public const string Indicator = "BOY_S16";
			public const string FederalTaxId = "BOY_S17";
			public const string PrintPickingList = "BOY_S18";
			public const string Approved = "BOY_S20";
			public const string AllowPartialDelivery = "BOY_S21";
			public const string PickAndPackRemark = "BOY_S22";
			public const string BpChannelName = "BOY_S23";
			public const string BpChannelContact = "BOY_S24";
			public const string ShippingType = "BOY_S25";
			public const string Language = "BOY_S26";
			public const string TrackingNumber = "BOY_S27";
			public const string DocumentFilter = "BOY_S28";
			public const string GrossProfitPricelist = "BOY_S29";
			public const string SavedConditions = "BOY_S30";
			public const string TipAdvancedUseProperty = "BOY_S31";
			public const string TipAdvancedUseSql = "BOY_S32";
			public const string TipUdfUseProperty = "BOY_S33";
			public const string TipUdfUseSql = "BOY_S34";
		}

		/// <summary>
		/// User data sources behind the controls. The Hea, Con, Log, Acc and Spec prefixes match
		/// the header, content, logistics, accounting and special panes, and a Cb name is the
		/// source bound to the check box beside that field. Execute reads these sources to build
		/// the settings objects.
		/// </summary>
		private struct Userdatasource
		{
			public const string ConditionSql = "BOY_U1";
			public const string DocumentType = "BOY_U2";
			public const string UseTransactions = "BOY_U3";
			public const string DocObjectType = "BOY_U15";
			public const string SavedCondition = "BOY_U43";
			public const string ConditionName = "BOY_U44";

			public const string HeaDueDate = "BOY_U4";
			public const string HeaDocumentDate = "BOY_U5";
			public const string HeaPostingDate = "BOY_U14";
			public const string HeaComboSalesEmployee = "BOY_U6";
			public const string HeaDiscount = "BOY_U7";
			public const string HeaComment = "BOY_U8";
			public const string HeaCbDueDate = "BOY_U9";
			public const string HeaCbDocumentDate = "BOY_U10";
			public const string HeaCbDiscount = "BOY_U11";
			public const string HeaCbComment = "BOY_U12";
			public const string HeaCbPostingDate = "BOY_U13";

			public const string ConSummaryType = "BOY_U16";

			public const string LogPrintPickingList = "BOY_U17";
			public const string LogApproved = "BOY_U19";
			public const string LogAllowPartialDelivery = "BOY_U20";
			public const string LogCbPickAndPackRemark = "BOY_U21";
			public const string LogPickAndPackRemark = "BOY_U22";
			public const string LogCbChannelName = "BOY_U23";
			public const string LogChannelName = "BOY_U24";
			public const string LogBpChannelContact = "BOY_U25";
			public const string LogShippingType = "BOY_U26";
			public const string LogLanguage = "BOY_U27";
			public const string LogCbTrackingNumber = "BOY_U28";
			public const string LogTrackingNumber = "BOY_U29";

			public const string AccPaymentTerms = "BOY_U30";
			public const string AccPaymentMethod = "BOY_U31";
			public const string AccBpProject = "BOY_U33";
			public const string AccCbCancelationDate = "BOY_U34";
			public const string AccCancelationDate = "BOY_U35";
			public const string AccCbRequiredDate = "BOY_U36";
			public const string AccRequiredDate = "BOY_U37";
			public const string AccIndicator = "BOY_U38";
			public const string AccCbFederalTaxId = "BOY_U39";
			public const string AccFederalTaxId = "BOY_U40";
			public const string BpProjectChange = "BOY_U45";

			public const string DocumentFilter = "BOY_U41";
			public const string SpecGrossProfitPricelist = "BOY_U42";
		}

		/// <summary>
		/// DefinedFormType links this adapter to FormType so the base class can route events for
		/// that form here.
		/// </summary>
		public DocumentManagerForm(AddonData addonData) : base(addonData)
		{
			DefinedFormType = FormType;
		}

		/// <summary>
		/// Opens a new form on the before-action phase of the menu entry whose UID equals FormType;
		/// base handling runs first for every menu event.
		/// </summary>
		public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
		{
			base.EventMenu(pVal, eventForm);

			switch (pVal.MenuUID)
			{
				case FormType:
					if (pVal.BeforeAction)
					{
						OpenForm();
					}
					break;
			}
		}

		/// <summary>
		/// Central dispatcher. Base handling runs first, then events from other form types are
		/// ignored, and at most one branch of the else-if chain runs for each event.
		/// </summary>
		public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
			base.EventItem(pVal, eventForm);

			if (pVal.FormTypeEx != FormType)
			{
				return;
			}

			// Folder tab clicks are handled before, and apart from, the branch chain below.
			pVal.HandleFolderPaneSwitch(eventForm, Folder.Prefix);

			if (pVal.IsItemPressed(Button.Find))
			{
				// When a previous search left rows, the user may reset all option settings first;
				// answering No keeps the settings and the search still runs.
				if (eventForm.DataTables[DataTable.Result.Uid].Rows.Count > 0 && Notification.Prompt(Translation.ResetAllSelectedSettings + "?"))
				{
					ResetAllSettings(eventForm);
				}

				FindDocuments(eventForm);
				// Must follow FindDocuments, because it reads the DocObjectType that FindDocuments
				// has just stored.
				ShowHideUiElemets(eventForm);
			}
			else if (pVal.IsItemPressed(Grid.Result, DataTable.Result.Columns.Include) && pVal.Row == -1)
			{
				B1Grid grid = eventForm.Grids[pVal.ItemUID];
				Module.HandleSelectAll(eventForm, pVal.ColUID, grid.DataTable);
			}
			else if (pVal.IsItemPressed(Button.ResetSettings))
			{
				if (Notification.Prompt(Translation.AreYouSureYouWishToResetAllSelectedSettings))
				{
					ResetAllSettings(eventForm);
				}
			}
			else if (pVal.IsItemPressed(Button.Execute))
			{
				// The selection is gathered before the prompt so the prompt can show how many
				// documents will change.
				var selectedDocuments = GetSelectedDocuments(eventForm);

				if (selectedDocuments.Count > 0)
				{
					if (Notification.Prompt(string.Format(Translation.AreYouSureYouWantToUpdateTheDocuments, selectedDocuments.Count)))
					{
						// The usage counter only counts confirmed runs with at least one selected
						// document.
						FeedbackController.UsageOfDocumentManager += 1;
						Execute(eventForm, selectedDocuments);
					}
				}
				else
				{
					Notification.StatusbarWarning(Translation.NoDocumentsSelected);
				}
			}
			else if (pVal.IsItemPressed(Button.CloseSelected))
			{
				if (Notification.Prompt(Translation.AreYouSureYouWantToClose))
				{
					CloseSelectedDocuments(eventForm);
				}
			}
			else if (pVal.IsItemPressed(Button.CancelSelected))
			{
				if (Notification.Prompt(Translation.AreYouSureYouWantToCancel))
				{
					CancelSelectedDocuments(eventForm);
				}
			}
			else if (pVal.IsComboSelect(ComboBox.DocumentType) || pVal.IsComboSelect(ComboBox.DocumentFilter))
			{
				if (pVal.ItemChanged)
				{
					ClearResults(eventForm);
				}
			}
			else if (pVal.IsItemPressed(Button.UpdateGrossProfitList))
			{
				var selectedDocuments = GetSelectedDocuments(eventForm);

				if (selectedDocuments.Count > 0)
				{
					if (Notification.Prompt(string.Format(Translation.AreYouSureYouWantToUpdateGrossProfitPriceListForTheDocuments, selectedDocuments.Count)))
					{
						UpdateGrossProfitList(eventForm, selectedDocuments);
					}
				}
				else
				{
					Notification.StatusbarWarning(Translation.NoDocumentsSelected);
				}
			}
			else if (pVal.IsItemPressed(Button.DeleteCondition))
			{
				DeleteCondition(eventForm);
			}
			else if (pVal.IsItemPressed(Button.SaveCondition))
			{
				AddOrUpdateCondition(eventForm);
			}
			else if (pVal.IsComboSelect(ComboBox.SavedCondition))
			{
				Condition c = ConditionController.GetCondition(eventForm.UserDatasources[Userdatasource.SavedCondition].ValueAsString);

				eventForm.UserDatasources[Userdatasource.ConditionName].ValueAsString = c.Name;
				eventForm.UserDatasources[Userdatasource.ConditionSql].ValueAsString = c.ConditionValue;
			}
			else if (pVal.IsValidate(Grid.Advanced, DataTable.Advanced.Columns.Value) && pVal.ItemChanged)
			{
				ValidateInputAndSetChanged(eventForm, pVal);
			}
			else if (pVal.IsDoubleClick(Grid.Advanced, DataTable.Advanced.Columns.Value))
			{
				ChooseValue(pVal, eventForm);
			}
			else if (pVal.IsItemPressed(Button.ArCreditMemo))
			{
				ReverseSelectedDocuments(eventForm);
			}
			else if (pVal.IsItemPressed(Button.ApCreditMemo))
			{
				ReverseSelectedDocuments(eventForm);
			}
			else if (pVal.IsItemPressed(Button.Return))
			{
				ReverseSelectedDocuments(eventForm);
			}
			else if (pVal.IsItemPressed(Button.GoodsReturn))
			{
				ReverseSelectedDocuments(eventForm);
			}
			else if (pVal.IsColumnLinkedButtonPressed(Grid.Result, DataTable.Result.Columns.DocNum))
			{
				OpenDocument(pVal, eventForm);
			}
			else if (pVal.IsChooseFromList(EditText.BpProject, ChooseFromList.BpProject))
			{
				SelectProject(eventForm, pVal);
			}
		}

		/// <summary>
		/// Stores the PrjCode of the first chosen project and sets BpProjectChange, the source
		/// bound to the project check box, so choosing a project ticks that box.
		/// </summary>
		private void SelectProject(B1Form eventForm, B1ItemEvent pVal)
		{
			eventForm.UserDatasources[Userdatasource.AccBpProject].ValueAsString = pVal.SelectedObjects.GetValueAsString("PrjCode", 0);
			eventForm.UserDatasources[Userdatasource.BpProjectChange].ValueAsBoolean = true;
		}

		/// <summary>
		/// Resets the form for a newly chosen document type or filter while the form is frozen; the
		/// using block unfreezes it even if a step throws.
		/// </summary>
		private static void ClearResults(B1Form eventForm)
		{
			using (eventForm.Freeze())
			{
				// The combo's data source holds a table name such as ORDR;
				// SBO.ID.ObjectType.GetFromTable turns it into the object type stored in
				// DocObjectType and used to load saved conditions.
				string documentType = SBO.ID.ObjectType.GetFromTable(eventForm.ComboBoxes[ComboBox.DocumentType].GetDataSourceValueAsString());
				B1ComboBox comboBox = eventForm.ComboBoxes[ComboBox.SavedCondition];
				comboBox.ExpandType = BoExpandType.et_ValueDescription;
				comboBox.SetValidValues(ConditionController.GetConditionsAsValidValues(documentType), true);

				eventForm.UserDatasources[Userdatasource.ConditionName].ValueAsString = string.Empty;
				eventForm.UserDatasources[Userdatasource.ConditionSql].ValueAsString = string.Empty;
				eventForm.UserDatasources[Userdatasource.DocObjectType].ValueAsString = documentType;
				// Emptying the result rows means Execute and the special buttons find nothing
				// selected until Find runs again.
				eventForm.DataTables[DataTable.Result.Uid].Rows.Clear();
				eventForm.StaticTexts[StaticText.FindResult].Caption = string.Empty;
			}
		}

		/// <summary>
		/// Opens the document behind a clicked DocNum link; BubbleEvent is set false so the default
		/// link handling does not also run.
		/// </summary>
		private static void OpenDocument(B1ItemEvent pVal, B1Form eventForm)
		{
			pVal.BubbleEvent = false;
			var grid = eventForm.Grids[Grid.Result];
			// GetDataTableRowIndex maps the grid row to its data table row, which can differ after
			// the grid is sorted by a column title.
			int docEntry = grid.DataTable.GetValueAsInteger(DataTable.Result.Columns.DocEntry,
			                                                grid.GetDataTableRowIndex(pVal.Row));
			// The object type comes from DocObjectType, shared by all rows of one search, not from
			// each row's Type column.
			string type = eventForm.UserDatasources[Userdatasource.DocObjectType].ValueAsString;
			Connection.SboApplication.OpenForm(type, docEntry);
		}

		/// <summary>
		/// Opens a chooser for properties that have valid values, which PopulateAdvanced fills only
		/// for enum-typed setters; other rows ignore the double-click.
		/// </summary>
		private void ChooseValue(B1ItemEvent pVal, B1Form eventForm)
		{
			var grd = eventForm.Grids[Grid.Advanced];
			var dt = grd.DataTable;
			int rowIdx = grd.GetDataTableRowIndex(pVal.Row);
			string validValues = dt.GetValueAsString(DataTable.Advanced.Columns.ValidValuesString, rowIdx);
			if (!string.IsNullOrEmpty(validValues))
			{
				// The pipe-joined names become a dictionary whose keys and values are the same;
				// empty pieces are dropped, so "A||B" gives the keys A and B.
				var valids = validValues.Split(new[] {'|'}, StringSplitOptions.RemoveEmptyEntries).ToDictionary(x => x, y => y);
				// The chooser gets the form, table, Value and Change column ids and the row index
				// so it can write the chosen name and flag back into that row.
				ChooseValidValueForm.OpenForm(eventForm.UniqueID, DataTable.Advanced.Uid, 
					DataTable.Advanced.Columns.Value, DataTable.Advanced.Columns.Change, rowIdx, valids);
			}
		}

		/// <summary>
		/// Keeps the Change flag in step with the typed Value. An empty value clears the flag to
		/// "N" without further checks.
		/// </summary>
		private void ValidateInputAndSetChanged(B1Form eventForm, B1ItemEvent pVal)
		{
			var grd = eventForm.Grids[Grid.Advanced];
			var dt = grd.DataTable;
			int rowIdx = grd.GetDataTableRowIndex(pVal.Row);
			var value = dt.GetValueAsString(DataTable.Advanced.Columns.Value, rowIdx);

			if (string.IsNullOrEmpty(value))
			{
				dt.SetValue(DataTable.Advanced.Columns.Change, rowIdx, "N");
				return;
			}

			var validValues = dt.GetValueAsString(DataTable.Advanced.Columns.ValidValuesString, rowIdx);

			// Three conditions must all hold to reject: the row has valid values, the value does
			// not start with "SQL:", and the upper-cased value is not found in the upper-cased
			// joined list. The test is a substring search of the whole list, so with "ALPHA|BETA"
			// the entry "beta" passes and "gamma" fails.
			if (!string.IsNullOrEmpty(validValues) &&
				!value.StartsWith("SQL:") && 
				!validValues.ToUpperInvariant().Contains(value.ToUpperInvariant()))
			{
				Notification.StatusbarError(Translation.ValueEnteredIsNotAValidValueForThisFieldErrorMessage,  validValues);
				// Rejecting leaves the Change flag as it was and cancels the validate event, so
				// the cell keeps focus for correction.
				pVal.BubbleEvent = false;
			}
			else
			{
				dt.SetValue(DataTable.Advanced.Columns.Change, rowIdx, "Y");
			}
		}

		/// <summary>
		/// Saves the SQL condition under the typed name for the current object type; an empty name
		/// does nothing.
		/// </summary>
		private static void AddOrUpdateCondition(B1Form eventForm)
		{
			string id = eventForm.UserDatasources[Userdatasource.SavedCondition].ValueAsString;
			string selectedConditionName = eventForm.ComboBoxes[ComboBox.SavedCondition].SelectedDescription;
			string conditionName = eventForm.EditTexts[EditText.ConditionName].ValueAsString;

			if (!string.IsNullOrEmpty(conditionName))
			{
				string condition = eventForm.UserDatasources[Userdatasource.ConditionSql].ValueAsString;
				string objType = eventForm.UserDatasources[Userdatasource.DocObjectType].ValueAsString;

				// A case-insensitive match between the typed name and the description of the
				// selected saved condition updates that record by its id; any other name adds a
				// new record with a null id. With "Open orders" selected, typing "OPEN ORDERS"
				// updates it, while "Open orders 2" adds a new one.
				if (selectedConditionName.ToUpperInvariant() == conditionName.ToUpperInvariant())
				{
					ConditionController.UpdateCondition(new Condition(id, conditionName, objType, condition));
					Notification.StatusbarSuccess(Translation.ConditionUpdated);
				}
				else
				{
					// The new record goes into the user table "BOY_81_CONDITION", passed by
					// reference to ConditionController.AddCondition.
					var x = new SBO.DI.B1UserTable("BOY_81_CONDITION");
					ConditionController.AddCondition(ref x, new Condition(null ,conditionName, objType, condition));
					Notification.StatusbarSuccess(Translation.ConditionAdded);
				}

				// Reloads the combo so a new or renamed condition appears, and clears the name and
				// SQL fields.
				ClearAndFillSavedConditions(eventForm);
			}
		}

		/// <summary>
		/// Removes the selected saved condition; nothing happens unless a condition is selected and
		/// the user confirms.
		/// </summary>
		private static void DeleteCondition(B1Form eventForm)
		{
			string id = eventForm.UserDatasources[Userdatasource.SavedCondition].ValueAsString;

			if (!string.IsNullOrEmpty(id) && Notification.Prompt(Translation.AreYouSureYouWishToRemoveTheSelectedCondition))
			{
				string objType = eventForm.UserDatasources[Userdatasource.DocObjectType].ValueAsString;
				// Only the id and object type are set on the Condition; name and SQL are null.
				ConditionController.RemoveCondition(new Condition(id, null, objType, null));
				ClearAndFillSavedConditions(eventForm);
			}
		}

		/// <summary>
		/// Rebuilds the saved-condition combo for the current DocObjectType and leaves the name and
		/// SQL fields empty afterwards.
		/// </summary>
		private static void ClearAndFillSavedConditions(B1Form eventForm)
		{
			B1ComboBox comboBox = eventForm.ComboBoxes[ComboBox.SavedCondition];
			comboBox.ExpandType = BoExpandType.et_ValueDescription;
			comboBox.Clear();
			string objType = eventForm.UserDatasources[Userdatasource.DocObjectType].ValueAsString;
			
			comboBox.SetValidValues(ConditionController.GetConditionsAsValidValues(objType));
			eventForm.UserDatasources[Userdatasource.ConditionName].ValueAsString = string.Empty;
			eventForm.UserDatasources[Userdatasource.ConditionSql].ValueAsString = string.Empty;
		}

		/// <summary>
		/// Starts WorkerClass.ExecuteClose on a new thread for the ticked documents. The catch only
		/// covers creating and starting the thread; errors inside the work are handled by the
		/// worker. The selection is passed on even when it is empty.
		/// </summary>
		private static void CloseSelectedDocuments(B1Form eventForm)
		{
			List<int> selectedDocuments = GetSelectedDocuments(eventForm);

			try
			{
				var worker = new WorkerClass(eventForm, selectedDocuments);
				var thread = new Thread(worker.ExecuteClose);
				thread.Start();
			}
			catch (Exception ex)
			{
				Notification.MessageBox(Translation.UnexpectedError + ex);
			}
		}

		/// <summary>
		/// Same thread pattern as CloseSelectedDocuments, running WorkerClass.ExecuteCancel.
		/// </summary>
		private static void CancelSelectedDocuments(B1Form eventForm)
		{
			List<int> selectedDocuments = GetSelectedDocuments(eventForm);
			try
			{
				var worker = new WorkerClass(eventForm, selectedDocuments);
				var thread = new Thread(worker.ExecuteCancel);
				thread.Start();
			}
			catch (Exception ex)
			{
				Notification.MessageBox(Translation.UnexpectedError + ex);
			}
		}

		/// <summary>
		/// Asks for confirmation itself, since the four reverse buttons in EventItem call this
		/// method without a prompt, then runs WorkerClass.ExecuteReverse on a new thread.
		/// </summary>
		private static void ReverseSelectedDocuments(B1Form eventForm)
		{
			if (!Notification.Prompt("Are you sure you want to reverse the selected documents?"))
			{
				return;
			}

			List<int> selectedDocuments = GetSelectedDocuments(eventForm);
			try
			{
				var worker = new WorkerClass(eventForm, selectedDocuments);
				var thread = new Thread(worker.ExecuteReverse);
				thread.Start();
			}
			catch (Exception ex)
			{
				Notification.MessageBox(Translation.UnexpectedError + ex);
			}
		}

		/// <summary>
		/// Needs a chosen gross profit price list; a data source value of 0 counts as none chosen,
		/// while the fixed entries -1, -2 and -5 from PopulateSpecial are accepted.
		/// </summary>
		private static void UpdateGrossProfitList(B1Form eventForm, List<int> selectedDocuments)
		{
			if (eventForm.UserDatasources[Userdatasource.SpecGrossProfitPricelist].ValueAsInteger == 0)
			{
				Notification.StatusbarError(Translation.
					YouMustSelectAPriceLlistBeforeUpdatingGrossProfitBasePricesForTheSelectedDocuments);
			}
			else
			{
				try
				{
					var worker = new WorkerClass(eventForm, selectedDocuments);
					// The worker reads the price list from the form again when the thread runs,
					// not the value checked here.
					var thread = new Thread(worker.ExecuteUpdateGrossProfit);
					thread.Start();
				}
				catch (Exception ex)
				{
					Notification.MessageBox(Translation.UnexpectedError + ex);
				}
			}
		}

		/// <summary>
		/// Lays out the option panes for the document type just searched. Summary types are
		/// reloaded, everything is shown, the reverse buttons are hidden, then the type-specific
		/// method hides fields that do not apply; HideUnused in finally hides the items no layout
		/// uses.
		/// </summary>
		private static void ShowHideUiElemets(B1Form eventForm)
		{
			try
			{
				eventForm.Freeze();

				PopulateContentOptions(eventForm);
				string documentType = eventForm.UserDatasources[Userdatasource.DocObjectType].ValueAsString;
				// Focusing the first folder before the per-type hiding keeps a pane that is about
				// to lose controls from being the active one; finally focuses it again.
				eventForm.Folders[Folder.Prefix + "_1"].Focus();
				ShowAllUi(eventForm);
				HideReverseButtons(eventForm);
				// The reverse buttons below are revealed only when the status filter is Open.
				string filter = eventForm.ComboBoxes[ComboBox.DocumentFilter].SelectedValue;
				UserDatasourceCollection userDatasources = eventForm.UserDatasources;

				// The codes are those FindDocuments assigns: 17 ORDR and 23 OQUT use the sales
				// order layout, 15 ODLN and 13 OINV add the Return and AR credit memo buttons, 16
				// ORDN and 14 ORIN use the sales invoice layout, 22 OPOR and 540000006 OPQT the
				// purchase order layout, 20 OPDN and 18 OPCH add the goods return and AP credit
				// memo buttons, and 21 ORPD and 19 ORPC use the purchase invoice layout. Any other
				// value keeps the full layout.
				switch (documentType)
				{
					case "17":
					case "23":
						HideUiForSalesOrder(eventForm, userDatasources);
						break;

					case "15":
					{
						if (filter == DocumentFilters.Open)
						{
							eventForm.Buttons[Button.Return].Visible = true;
						}
						
						HideUiForSalesInvoice(eventForm, userDatasources);
					}
					break;

					case "13":
					{
						if (filter == DocumentFilters.Open)
						{
							eventForm.Buttons[Button.ArCreditMemo].Visible = true;
						}
						
						HideUiForSalesInvoice(eventForm, userDatasources);
					}
					break;

					case "16":
					case "14":
						HideUiForSalesInvoice(eventForm, userDatasources);
						break;

					case "22":
					case "540000006":
						HideUiForPurchaseOrder(eventForm, userDatasources);
						break;

					case "20":
					{
						if (filter == DocumentFilters.Open)
						{
							eventForm.Buttons[Button.GoodsReturn].Visible = true;
						}
						
						HideUiForPurchaseInvoice(eventForm, userDatasources);
					}
					break;

					case "18":
					{
						if (filter == DocumentFilters.Open)
						{
							eventForm.Buttons[Button.ApCreditMemo].Visible = true;
						}
						
						HideUiForPurchaseInvoice(eventForm, userDatasources);
					}
					break;

					case "21":
					case "19":
						HideUiForPurchaseInvoice(eventForm, userDatasources);
						break;
				}
			}
			finally
			{
				// Runs even when a layout step throws, so the form is always left unfrozen with
				// the unused items hidden.
				HideUnused(eventForm);
				eventForm.Folders[Folder.Prefix + "_1"].Focus();
				eventForm.UnFreeze();
			}
		}

		/// <summary>
		/// Items hidden in every layout: the channel name and contact fields, CreateReverse and the
		/// gross profit price list controls and button.
		/// </summary>
		private static void HideUnused(B1Form eventForm)
		{
			eventForm.MassHide(StaticText.BpChannelContact,
								StaticText.BpChannelName,
								EditText.BpChannelName,
								CheckBox.BpChannelName,
								ComboBox.BpChannelContact,
								Button.CreateReverse,
								StaticText.GrossProfitPricelist,
								ComboBox.GrossProfitPricelist,
								Button.UpdateGrossProfitList);
		}

		/// <summary>
		/// Makes every option item visible again, undoing the previous search's hiding; the items
		/// in HideUnused are hidden again by the callers afterwards.
		/// </summary>
		private static void ShowAllUi(B1Form eventForm)
		{
			eventForm.MassShow(
				StaticText.AllowPartialDelivery, StaticText.Approved, StaticText.BpChannelContact, StaticText.BpChannelName,
				StaticText.BpProject, StaticText.CancelationDate, StaticText.Comment, StaticText.Discount, StaticText.DocumentDate,
				StaticText.DueDate, StaticText.FederalTaxId, StaticText.Indicator, StaticText.PaymentMethod, StaticText.PaymentTerms,
				StaticText.PickAndPackRemark, StaticText.PostingDate, StaticText.PrintPickingList, StaticText.RequiredDate,
				StaticText.SalesEmployee, StaticText.ShippingType, StaticText.SummaryType, StaticText.Language, StaticText.TrackingNumber, StaticText.GrossProfitPricelist);
			eventForm.MassShow(
				ComboBox.AllowPartialDelivery, EditText.BpProject, ComboBox.Approved, ComboBox.BpChannelContact,
				ComboBox.Indicator, ComboBox.PaymentMethod, ComboBox.PaymentTerms, ComboBox.PrintPickingList,
				ComboBox.SalesEmployee, ComboBox.ShippingType, ComboBox.SummaryType, ComboBox.Language, ComboBox.GrossProfitPricelist);
			eventForm.MassShow(
				EditText.BpChannelName, EditText.CancelationDate, EditText.Comment, EditText.Discount, EditText.DocumentDate, EditText.DueDate,
				EditText.FederalTaxId, EditText.PickAndPackRemark, EditText.PostingDate, EditText.RequiredDate, EditText.TrackingNumber);
			eventForm.MassShow(
				CheckBox.BpChannelName, CheckBox.CancelationDate, CheckBox.Comment, CheckBox.Discount, CheckBox.DocumentDate,
				CheckBox.DueDate, CheckBox.FederalTaxId, CheckBox.PickAndPackRemark, CheckBox.PostingDate, CheckBox.RequiredDate, CheckBox.TrackingNumber);
			eventForm.MassShow(Button.CloseSelected, Button.CancelSelected, Button.CreateReverse, Button.UpdateGrossProfitList, Button.ArCreditMemo, Button.ApCreditMemo, Button.GoodsReturn, Button.Return);
		}

		/// <summary>
		/// Layout for purchase invoices and other purchase documents. Hiding a control does not
		/// clear its data source, so matching Cb flags are first set false, texts and dates
		/// emptied, discount set to 0 and combos set to -999, the value ResetAllSettings also
		/// writes, so that Execute does not read values the user can no longer see. Unlike the
		/// sales invoice layout, it also hides tracking number and the gross profit items.
		/// </summary>
		private static void HideUiForPurchaseInvoice(B1Form eventForm, UserDatasourceCollection uds)
		{
			uds[Userdatasource.LogCbChannelName].ValueAsBoolean = false;
			uds[Userdatasource.LogCbPickAndPackRemark].ValueAsBoolean = false;
			uds[Userdatasource.AccCbCancelationDate].ValueAsBoolean = false;
			uds[Userdatasource.AccCbRequiredDate].ValueAsBoolean = false;
			uds[Userdatasource.HeaCbDiscount].ValueAsBoolean = false;
			uds[Userdatasource.HeaCbDocumentDate].ValueAsBoolean = false;
			uds[Userdatasource.HeaCbPostingDate].ValueAsBoolean = false;
			uds[Userdatasource.LogCbTrackingNumber].ValueAsBoolean = false;
			uds[Userdatasource.LogChannelName].ValueAsString = string.Empty;
			uds[Userdatasource.LogPickAndPackRemark].ValueAsString = string.Empty;
			uds[Userdatasource.AccCancelationDate].ValueAsString = string.Empty;
			uds[Userdatasource.AccRequiredDate].ValueAsString = string.Empty;
			uds[Userdatasource.HeaDiscount].ValueAsDouble = 0;
			uds[Userdatasource.HeaDocumentDate].ValueAsString = string.Empty;
			uds[Userdatasource.HeaPostingDate].ValueAsString = string.Empty;
			uds[Userdatasource.LogTrackingNumber].ValueAsString = string.Empty;
			uds[Userdatasource.AccPaymentTerms].ValueAsInteger = -999;
			uds[Userdatasource.LogBpChannelContact].ValueAsInteger = -999;
			uds[Userdatasource.LogAllowPartialDelivery].ValueAsInteger = -999;
			uds[Userdatasource.LogApproved].ValueAsInteger = -999;
			uds[Userdatasource.LogPrintPickingList].ValueAsInteger = -999;
			uds[Userdatasource.LogLanguage].ValueAsInteger = -999;
			eventForm.MassHide(StaticText.BpChannelContact, StaticText.BpChannelName, StaticText.PickAndPackRemark, StaticText.AllowPartialDelivery, StaticText.Approved,
				StaticText.PrintPickingList, StaticText.CancelationDate, StaticText.RequiredDate, StaticText.Discount, StaticText.DocumentDate, StaticText.PostingDate,
				StaticText.Language, StaticText.TrackingNumber, StaticText.PaymentTerms, StaticText.GrossProfitPricelist);
			eventForm.MassHide(ComboBox.BpChannelContact, ComboBox.AllowPartialDelivery, ComboBox.Approved, ComboBox.PrintPickingList, ComboBox.Language, ComboBox.PaymentTerms, ComboBox.GrossProfitPricelist);
			eventForm.MassHide(EditText.BpChannelName, EditText.PickAndPackRemark, EditText.CancelationDate, EditText.RequiredDate, EditText.Discount, EditText.DocumentDate, EditText.PostingDate, EditText.TrackingNumber);
			eventForm.MassHide(CheckBox.BpChannelName, CheckBox.PickAndPackRemark, CheckBox.CancelationDate, CheckBox.RequiredDate, CheckBox.Discount, CheckBox.DocumentDate, CheckBox.PostingDate, CheckBox.TrackingNumber);
			eventForm.MassHide(Button.UpdateGrossProfitList);
		}

		/// <summary>
		/// Layout for purchase orders and purchase quotations: only channel, pick-and-pack remark,
		/// tracking number, partial delivery and language are cleared and hidden, so dates,
		/// discount, approval and picking list stay editable.
		/// </summary>
		private static void HideUiForPurchaseOrder(B1Form eventForm, UserDatasourceCollection uds)
		{
			uds[Userdatasource.LogCbChannelName].ValueAsBoolean = false;
			uds[Userdatasource.LogCbPickAndPackRemark].ValueAsBoolean = false;
			uds[Userdatasource.LogCbTrackingNumber].ValueAsBoolean = false;
			uds[Userdatasource.LogChannelName].ValueAsString = string.Empty;
			uds[Userdatasource.LogPickAndPackRemark].ValueAsString = string.Empty;
			uds[Userdatasource.LogTrackingNumber].ValueAsString = string.Empty;
			uds[Userdatasource.LogBpChannelContact].ValueAsInteger = -999;
			uds[Userdatasource.LogAllowPartialDelivery].ValueAsInteger = -999;
			uds[Userdatasource.LogLanguage].ValueAsInteger = -999;
			eventForm.MassHide(StaticText.BpChannelContact, StaticText.BpChannelName, StaticText.PickAndPackRemark, StaticText.AllowPartialDelivery, StaticText.Language, StaticText.TrackingNumber, StaticText.GrossProfitPricelist);
			eventForm.MassHide(ComboBox.BpChannelContact, ComboBox.AllowPartialDelivery, ComboBox.Language, ComboBox.GrossProfitPricelist);
			eventForm.MassHide(EditText.BpChannelName, EditText.PickAndPackRemark, EditText.TrackingNumber);
			eventForm.MassHide(CheckBox.BpChannelName, CheckBox.PickAndPackRemark, CheckBox.TrackingNumber);
			eventForm.MassHide(Button.UpdateGrossProfitList);
		}

		/// <summary>
		/// Layout for deliveries, AR invoices, returns and AR credit memos; clears and hides the
		/// same fields as the purchase invoice layout except tracking number and the gross profit
		/// items.
		/// </summary>
		private static void HideUiForSalesInvoice(B1Form eventForm, UserDatasourceCollection uds)
		{
			uds[Userdatasource.LogCbChannelName].ValueAsBoolean = false;
			uds[Userdatasource.LogCbPickAndPackRemark].ValueAsBoolean = false;
			uds[Userdatasource.AccCbCancelationDate].ValueAsBoolean = false;
			uds[Userdatasource.AccCbRequiredDate].ValueAsBoolean = false;
			uds[Userdatasource.HeaCbDiscount].ValueAsBoolean = false;
			uds[Userdatasource.HeaCbDocumentDate].ValueAsBoolean = false;
			uds[Userdatasource.HeaCbPostingDate].ValueAsBoolean = false;
			uds[Userdatasource.LogChannelName].ValueAsString = string.Empty;
			uds[Userdatasource.LogPickAndPackRemark].ValueAsString = string.Empty;
			uds[Userdatasource.AccCancelationDate].ValueAsString = string.Empty;
			uds[Userdatasource.AccRequiredDate].ValueAsString = string.Empty;
			uds[Userdatasource.HeaDiscount].ValueAsDouble = 0;
			uds[Userdatasource.HeaDocumentDate].ValueAsString = string.Empty;
			uds[Userdatasource.HeaPostingDate].ValueAsString = string.Empty;
			uds[Userdatasource.AccPaymentTerms].ValueAsInteger = -999;
			uds[Userdatasource.LogBpChannelContact].ValueAsInteger = -999;
			uds[Userdatasource.LogAllowPartialDelivery].ValueAsInteger = -999;
			uds[Userdatasource.LogApproved].ValueAsInteger = -999;
			uds[Userdatasource.LogPrintPickingList].ValueAsInteger = -999;
			uds[Userdatasource.LogLanguage].ValueAsInteger = -999;
			eventForm.MassHide(StaticText.BpChannelContact, StaticText.BpChannelName, StaticText.PickAndPackRemark, StaticText.AllowPartialDelivery, StaticText.Approved,
				StaticText.PrintPickingList, StaticText.CancelationDate, StaticText.RequiredDate, StaticText.Discount, StaticText.DocumentDate, StaticText.PostingDate,
				StaticText.Language, StaticText.PaymentTerms);
			eventForm.MassHide(ComboBox.BpChannelContact, ComboBox.AllowPartialDelivery, ComboBox.Approved, ComboBox.PrintPickingList, ComboBox.Language, ComboBox.PaymentTerms);
			eventForm.MassHide(EditText.BpChannelName, EditText.PickAndPackRemark, EditText.CancelationDate, EditText.RequiredDate, EditText.Discount, EditText.DocumentDate, EditText.PostingDate);
			eventForm.MassHide(CheckBox.BpChannelName, CheckBox.PickAndPackRemark, CheckBox.CancelationDate, CheckBox.RequiredDate, CheckBox.Discount, CheckBox.DocumentDate, CheckBox.PostingDate);
		}

		/// <summary>
		/// Hides all four reverse buttons; ShowHideUiElemets then reveals at most one of them for
		/// the searched type.
		/// </summary>
		private static void HideReverseButtons(B1Form eventForm)
		{
			eventForm.MassHide(Button.ArCreditMemo, Button.ApCreditMemo, Button.GoodsReturn, Button.Return);
		}

		/// <summary>
		/// Layout for sales orders and quotations: only language and tracking number are cleared
		/// and hidden.
		/// </summary>
		private static void HideUiForSalesOrder(B1Form eventForm, UserDatasourceCollection uds)
		{
			uds[Userdatasource.LogCbTrackingNumber].ValueAsBoolean = false;
			uds[Userdatasource.LogTrackingNumber].ValueAsString = string.Empty;
			uds[Userdatasource.LogLanguage].ValueAsInteger = -999;

			eventForm.MassHide(StaticText.Language, StaticText.TrackingNumber);
			eventForm.MassHide(ComboBox.Language);
			eventForm.MassHide(EditText.TrackingNumber);
			eventForm.MassHide(CheckBox.TrackingNumber);
		}

		/// <summary>
		/// Walks every result row and collects the DocEntry of rows whose Include is ticked,
		/// dropping repeats and keeping first-seen order. Rows (Y,10), (N,11), (Y,10), (Y,12) give
		/// [10, 12]; an empty table gives an empty list.
		/// </summary>
		private static List<int> GetSelectedDocuments(B1Form eventForm)
		{
			var documents = new List<int>();
			B1DataTable documentTable = eventForm.DataTables[DataTable.Result.Uid];

			for (int i = 0; i < documentTable.Rows.Count; i++)
			{
				if (documentTable.GetValueAsBoolean(DataTable.Result.Columns.Include, i))
				{
					int docEntry = documentTable.GetValueAsInteger(DataTable.Result.Columns.DocEntry, i);

					if (!documents.Contains(docEntry))
					{
						documents.Add(docEntry);
					}
				}
			}

			return documents;
		}

		/// <summary>
		/// Reads every option from the form on the UI thread into settings objects, checks UDF
		/// values against their valid values, then hands the snapshot to WorkerClass.ExecuteUpdate
		/// on a new thread.
		/// </summary>
		private static void Execute(B1Form eventForm, List<int> selectedDocuments)
		{
			UserDatasourceCollection uds = eventForm.UserDatasources;
			// UseTransactions is a one-character source, and only "Y" turns transactions on here.
			bool useTransactions = uds[Userdatasource.UseTransactions].ValueAsString == "Y";

			if (selectedDocuments.Count > 0)
			{
				var headerOptions = new DocumentManagerSettingsHeader(
					uds[Userdatasource.HeaDueDate].ValueAsDateTime,
					uds[Userdatasource.HeaCbDueDate].ValueAsBoolean,
					uds[Userdatasource.HeaDocumentDate].ValueAsDateTime,
					uds[Userdatasource.HeaCbDocumentDate].ValueAsBoolean,
					uds[Userdatasource.HeaPostingDate].ValueAsDateTime,
					uds[Userdatasource.HeaCbPostingDate].ValueAsBoolean,
					uds[Userdatasource.HeaComboSalesEmployee].ValueAsInteger,
					uds[Userdatasource.HeaDiscount].ValueAsDouble,
					uds[Userdatasource.HeaCbDiscount].ValueAsBoolean,
					uds[Userdatasource.HeaComment].ValueAsString,
					uds[Userdatasource.HeaCbComment].ValueAsBoolean);

				// The summary type combo is filled with keys 0, 1 and, for types 13 and 18, 2 by
				// PopulateContentOptions; ResetAllSettings writes -999.
				var contentOptions = new DocumentManagerSettingsContent(uds[Userdatasource.ConSummaryType].ValueAsInteger);

				var logisticOptions = new DocumentManagerSettingsLogistics(
					uds[Userdatasource.LogPrintPickingList].ValueAsInteger,
					uds[Userdatasource.LogApproved].ValueAsInteger,
					uds[Userdatasource.LogAllowPartialDelivery].ValueAsInteger, 
					uds[Userdatasource.LogPickAndPackRemark].ValueAsString,
					uds[Userdatasource.LogCbPickAndPackRemark].ValueAsBoolean,
					uds[Userdatasource.LogChannelName].ValueAsString,
					uds[Userdatasource.LogCbChannelName].ValueAsBoolean,
					uds[Userdatasource.LogBpChannelContact].ValueAsInteger,
					uds[Userdatasource.LogShippingType].ValueAsInteger,
					uds[Userdatasource.LogLanguage].ValueAsInteger,
					uds[Userdatasource.LogTrackingNumber].ValueAsString,
					uds[Userdatasource.LogCbTrackingNumber].ValueAsBoolean);

				var accounting = new DocumentManagerSettingsAccounting(
					uds[Userdatasource.AccPaymentTerms].ValueAsInteger,
					uds[Userdatasource.AccPaymentMethod].ValueAsString,
					uds[Userdatasource.AccBpProject].ValueAsString,
					uds[Userdatasource.BpProjectChange].ValueAsBoolean,
					uds[Userdatasource.AccCancelationDate].ValueAsDateTime,
					uds[Userdatasource.AccCbCancelationDate].ValueAsBoolean,
					uds[Userdatasource.AccRequiredDate].ValueAsDateTime,
					uds[Userdatasource.AccCbRequiredDate].ValueAsBoolean,
					uds[Userdatasource.AccIndicator].ValueAsString,
					uds[Userdatasource.AccFederalTaxId].ValueAsString,
					uds[Userdatasource.AccCbFederalTaxId].ValueAsBoolean);

				// Only UDF rows marked "Y" in UdfChange become Udf objects; the hidden metadata
				// columns supply table, id, types, size and linked table.
				var udfList = new List<UdfHelper.Udf>();
				B1DataTable udfTable = eventForm.DataTables[DataTable.Udf.Uid];

				for (int i = 0; i < udfTable.Rows.Count; i++)
				{
					if (udfTable.GetValueAsString(DataTable.Udf.Columns.UdfChange, i) == "Y")
					{
						string table = udfTable.GetValueAsString(DataTable.Udf.Columns.Table, i);
						int fieldId = udfTable.GetValueAsInteger(DataTable.Udf.Columns.UdfId, i);
						string alias = udfTable.GetValueAsString(DataTable.Udf.Columns.UdfAlias, i);
						string description = udfTable.GetValueAsString(DataTable.Udf.Columns.UdfDescription, i);
						string type = udfTable.GetValueAsString(DataTable.Udf.Columns.UdfType, i);
						string editType = udfTable.GetValueAsString(DataTable.Udf.Columns.UdfEditType, i);
						int sizeId = udfTable.GetValueAsInteger(DataTable.Udf.Columns.UdfSizeId, i);
						string linkedTable = udfTable.GetValueAsString(DataTable.Udf.Columns.UdfLinkedTable, i);
						string value = udfTable.GetValueAsString(DataTable.Udf.Columns.Value, i);
						udfList.Add(new UdfHelper.Udf(table, fieldId, alias, description, type, editType, sizeId, linkedTable, true, value, string.Empty));
					}
				}

				var udfs = new ManagerSettingsUdf(udfList);

				// Each changed UDF that has valid values is checked against their keys; when the
				// value is not among them the user must confirm, and declining ends Execute before
				// any worker starts. UDFs without valid values are not checked.
				foreach (var udf in udfs.Udfs)
				{
					var vvs = UdfHelper.GetValidValuesFromUdf(udf.Table, udf.Alias);

					if (vvs.Count > 0 && !vvs.ContainsKey(udf.Value))
					{
						if (!Notification.Prompt(string.Format(Translation.
							SettingTheValueOfUdfToMayGiveIssuesAsItIsNotAValidValueContinueAnyway, udf.Alias, udf.Value)))
						{
							return;
						}
					}
				}

				// Rows of the advanced grid whose Change flag is set become AdvancedProperty pairs
				// of property name and raw entered text, including values that start with "SQL:".
				var properties = new List<AdvancedProperty>();
				B1DataTable advancedTable = eventForm.DataTables[DataTable.Advanced.Uid];
				int rows = advancedTable.Rows.Count;

				for (int i = 0; i < rows; i++)
				{
					if (advancedTable.GetValueAsBoolean(DataTable.Advanced.Columns.Change, i))
					{
						string property = advancedTable.GetValueAsString(DataTable.Advanced.Columns.Property, i);
						string value = advancedTable.GetValueAsString(DataTable.Advanced.Columns.Value, i);
						properties.Add(new AdvancedProperty(property, value));
					}
				}

				var addSettings = new SettingsAdvanced(properties); 

				// Bundles all option groups with the transaction flag; the worker receives this
				// object and reads no option fields from the form.
				var settings = new DocumentManagerSettings(headerOptions, contentOptions, logisticOptions, accounting, udfs, addSettings, useTransactions);

				try
				{
					var worker = new WorkerClass(eventForm, selectedDocuments, settings);
					var thread = new Thread(worker.ExecuteUpdate);
					thread.Start();
				}
				catch (Exception ex)
				{
					Notification.MessageBox(Translation.UnexpectedError + ex);
				}
			}
		}

		/// <summary>
		/// Builds and runs the search query for the chosen table, filter and user condition, while
		/// the form is frozen. It also sets DocObjectType, reloads payment methods and the UDF
		/// table for it, and reformats the result grid.
		/// </summary>
		private static void FindDocuments(B1Form eventForm)
		{
			try
			{
				eventForm.Freeze();
				string condition = eventForm.UserDatasources[Userdatasource.ConditionSql].ValueAsString;
				// The document type combo's data source holds the table name itself, so it goes
				// straight into the FROM clause and the column prefixes.
				string table = eventForm.ComboBoxes[ComboBox.DocumentType].GetDataSourceValueAsString();
				string filter;
				
				if (Addon.IsHanaConnection)
				{
					filter = GetDocumentFilterSqlHana(eventForm, table);
				}
				else
				{
					filter = GetDocumentFilterSql(eventForm, table);
				}

				// Joins the status filter and a user condition that both start with WHERE by
				// replacing the condition's first five characters with AND. "WHERE
				// ORDR.DocStatus='O'" plus "WHERE ORDR.CardCode='C1'" becomes "... AND
				// ORDR.CardCode='C1'". A condition not starting with WHERE is appended unchanged,
				// and with no status filter it is used as written.
				if (filter.ToUpper().StartsWith("WHERE") && condition.ToUpper().StartsWith("WHERE"))
				{
					condition = "AND" + condition.Substring(5);
				}

				var sql = new SqlBuilder();

				// The HANA branch quotes the column names and the FROM table with double quotes;
				// the other branch leaves identifiers bare.
				if (Addon.IsHanaConnection)
				{
					sql.AppendFormat("SELECT");
					// Every found document is returned with Include set to 'Y', so all rows start
					// ticked.
					sql.AppendFormat("'Y' AS {0},", DataTable.Result.Columns.Include);
					sql.AppendFormat("{0}.\"DocEntry\" AS {1},", table, DataTable.Result.Columns.DocEntry);
					sql.AppendFormat("{0}.\"DocNum\" AS {1},", table, DataTable.Result.Columns.DocNum);
					sql.AppendFormat("{0}.\"CardCode\" AS {1},", table, DataTable.Result.Columns.BpCode);
					sql.AppendFormat("{0}.\"CardName\" AS {1},", table, DataTable.Result.Columns.BpName);
					sql.AppendFormat("{0}.\"ObjType\" AS {1}", table, DataTable.Result.Columns.Type);
					sql.AppendFormat("FROM \"{0}\"", table);
					sql.AppendFormat(filter);
					sql.AppendFormat(condition);
				}
				else
				{
					sql.AppendFormat("SELECT");
					sql.AppendFormat("'Y' AS {0},", DataTable.Result.Columns.Include);
					sql.AppendFormat("{0}.DocEntry AS {1},", table, DataTable.Result.Columns.DocEntry);
					sql.AppendFormat("{0}.DocNum AS {1},", table, DataTable.Result.Columns.DocNum);
					sql.AppendFormat("{0}.CardCode AS {1},", table, DataTable.Result.Columns.BpCode);
					sql.AppendFormat("{0}.CardName AS {1},", table, DataTable.Result.Columns.BpName);
					sql.AppendFormat("{0}.ObjType AS {1}", table, DataTable.Result.Columns.Type);
					sql.AppendFormat("FROM {0}", table);
					sql.AppendFormat(filter);
					sql.AppendFormat(condition);
				}

				B1DataTable resultTable = eventForm.DataTables[DataTable.Result.Uid];
				B1GridColumnEditText resGridColum = eventForm.Grids[Grid.Result].EditTextColumns[DataTable.Result.Columns.DocEntry];
				string docObjType = string.Empty;

				// Maps the table name to the object type stored in DocObjectType; a table not
				// listed leaves it empty.
				switch (table)
				{
					case "ORDR":
						docObjType = "17";
						break;

					case "OPOR":
						docObjType = "22";
						break;

					case "OINV":
						docObjType = "13";
						break;

					case "OPCH":
						docObjType = "18";
						break;

					case "OQUT":
						docObjType = "23";
						break;

					case "OPQT":
						docObjType = "540000006";
						break;
					
					case "ODLN":
						docObjType = "15";
						break;

					case "OPDN":
						docObjType = "20";
						break;

					case "ORDN":
						docObjType = "16";
						break;

					case "ORPD":
						docObjType = "21";
						break;

					case "ORIN":
						docObjType = "14";
						break;

					case "ORPC":
						docObjType = "19";
						break;
				}

				eventForm.UserDatasources[Userdatasource.DocObjectType].ValueAsString = docObjType;
				// PopulatePaymentMethods and PopulateUdf both read DocObjectType, so they must run
				// after it is stored; PopulateUdf also clears any UDF values entered before the
				// search.
				PopulatePaymentMethods(eventForm);
				PopulateUdf(eventForm);
				resultTable.Rows.Clear();

				try
				{
					// Runs the user-built SQL; the DocEntry column's link type is set only when
					// the query succeeds.
					resultTable.ExecuteQuery(sql.ToString());
					resGridColum.LinkedObjectType = docObjType;
				}
				catch (Exception ex)
				{
					// A failing query, often caused by the condition SQL, is reported with the
					// database message, after which the six result columns are added again with
					// the same types and sizes as in DesignForm so FormatGrid can still look them
					// up by id.
					Notification.MessageBox(
						Translation.AnErrorWasFoundInTheConditionSqlPleaseCorrectIt + Environment.NewLine +
						ex.Message);
					resultTable.Columns.Add(DataTable.Result.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
					resultTable.Columns.Add(DataTable.Result.Columns.BpCode, BoFieldsType.ft_AlphaNumeric, 15);
					resultTable.Columns.Add(DataTable.Result.Columns.BpName, BoFieldsType.ft_AlphaNumeric, 100);
					resultTable.Columns.Add(DataTable.Result.Columns.DocEntry, BoFieldsType.ft_Integer, 254);
					resultTable.Columns.Add(DataTable.Result.Columns.DocNum, BoFieldsType.ft_Integer, 254);
					resultTable.Columns.Add(DataTable.Result.Columns.Type, BoFieldsType.ft_AlphaNumeric, 100);
				}

				// Shows the number of rows found in the caption below the top controls.
				eventForm.StaticTexts[StaticText.FindResult].Caption = string.Format(Translation.XResults, resultTable.Rows.Count);
				FormatGrid(eventForm);
			}
			finally
			{
				eventForm.UnFreeze();
			}
		}

	    /// <summary>
	    /// Builds the status clause for SQL Server-style syntax. "All" gives an empty string;
	    /// otherwise "WHERE ORDR.DocStatus='O'" for Open, and 'C' for any other value.
	    /// </summary>
	    private static string GetDocumentFilterSql(B1Form eventForm, string tableId)
	    {
	        string optionsSelectedValue = DocumentFilters.All;
	        var filter = string.Empty;
	        B1ComboBox comboBox = eventForm.ComboBoxes[ComboBox.DocumentFilter];

	        if (comboBox.SelectedValue != optionsSelectedValue)
	        {
	            filter = string.Format("WHERE {0}.DocStatus='{1}'",
	                                   tableId,
	                                   comboBox.SelectedValue == DocumentFilters.Open ? "O" : "C");
	        }

	        return filter;
	    }

		/// <summary>
		/// Same as GetDocumentFilterSql but with HANA quoting, giving WHERE "ORDR"."DocStatus"='O'
		/// for Open on ORDR.
		/// </summary>
		private static string GetDocumentFilterSqlHana(B1Form eventForm, string tableId)
		{
			string optionsSelectedValue = DocumentFilters.All;
			var filter = string.Empty;
			B1ComboBox comboBox = eventForm.ComboBoxes[ComboBox.DocumentFilter];

			if (comboBox.SelectedValue != optionsSelectedValue)
			{
				filter = string.Format("WHERE \"{0}\".\"DocStatus\"='{1}'",
									   tableId,
									   comboBox.SelectedValue == DocumentFilters.Open ? "O" : "C");
			}

			return filter;
		}

        /// <summary>
        /// Returns every option on the panes to its neutral value through the controls' data
        /// sources while the form is frozen. Texts and dates become empty, discount 0.0, check
        /// boxes "N", integer combos -999 and string combos "X", then the UDF and advanced tables
        /// are reset. Document type, filter, condition, gross profit price list and UseTransactions
        /// are left as they are.
        /// </summary>
        private static void ResetAllSettings(B1Form eventForm)
		{
			try
			{
				eventForm.Freeze();
				EditTextCollection etxts = eventForm.EditTexts;

				etxts[EditText.CancelationDate].SetDatasourceValue(string.Empty);
				etxts[EditText.DueDate].SetDatasourceValue(string.Empty);
				etxts[EditText.DocumentDate].SetDatasourceValue(string.Empty);
				etxts[EditText.Discount].SetDatasourceValue(0.0);
				etxts[EditText.Comment].SetDatasourceValue(string.Empty);
				etxts[EditText.PostingDate].SetDatasourceValue(string.Empty);
				etxts[EditText.TrackingNumber].SetDatasourceValue(string.Empty);
				etxts[EditText.RequiredDate].SetDatasourceValue(string.Empty);
				etxts[EditText.FederalTaxId].SetDatasourceValue(string.Empty);
				etxts[EditText.BpChannelName].SetDatasourceValue(string.Empty);
				etxts[EditText.PickAndPackRemark].SetDatasourceValue(string.Empty);
				etxts[EditText.BpProject].SetDatasourceValue(string.Empty);

				CheckBoxCollection checks = eventForm.CheckBoxes;

				checks[CheckBox.TrackingNumber].SetDatasourceValue("N");
				checks[CheckBox.RequiredDate].SetDatasourceValue("N");
				checks[CheckBox.Discount].SetDatasourceValue("N");
				checks[CheckBox.DueDate].SetDatasourceValue("N");
				checks[CheckBox.Comment].SetDatasourceValue("N");
				checks[CheckBox.FederalTaxId].SetDatasourceValue("N");
				checks[CheckBox.CancelationDate].SetDatasourceValue("N");
				checks[CheckBox.PickAndPackRemark].SetDatasourceValue("N");
				checks[CheckBox.DocumentDate].SetDatasourceValue("N");
				checks[CheckBox.BpChannelName].SetDatasourceValue("N");
				checks[CheckBox.PostingDate].SetDatasourceValue("N");
				checks[CheckBox.BpProject].SetDatasourceValue("N");

				ComboBoxCollection combos = eventForm.ComboBoxes;

				combos[ComboBox.Approved].SetDatasourceValue(-999);
				combos[ComboBox.PrintPickingList].SetDatasourceValue(-999);
				combos[ComboBox.AllowPartialDelivery].SetDatasourceValue(-999);
				combos[ComboBox.Indicator].SetDatasourceValue("X");
				combos[ComboBox.BpChannelContact].SetDatasourceValue(-999);
				combos[ComboBox.SalesEmployee].SetDatasourceValue(-999);
				combos[ComboBox.PaymentMethod].SetDatasourceValue("X");
				combos[ComboBox.PaymentTerms].SetDatasourceValue(-999);
				combos[ComboBox.ShippingType].SetDatasourceValue(-999);
				combos[ComboBox.Language].SetDatasourceValue(-999);
				combos[ComboBox.SummaryType].SetDatasourceValue(-999);

				// The UDF and advanced grids hold values in data tables rather than user data
				// sources, so they are reset separately.
				ReseltAllUdfValues(eventForm);
				ResetAllAdvancedValues(eventForm);
			}
			finally
			{
				eventForm.UnFreeze();
			}
		}

		/// <summary>
		/// Marks every UDF row unchanged and clears its value, keeping the rows themselves.
		/// </summary>
		private static void ReseltAllUdfValues(B1Form f)
		{
			var dt = f.DataTables[DataTable.Udf.Uid];

			for (int r = 0; r < dt.Rows.Count; r++)
			{
				dt.SetValue(DataTable.Udf.Columns.UdfChange, r, "N");
				dt.SetValue(DataTable.Udf.Columns.Value, r, string.Empty);
			}
		}

		/// <summary>
		/// Creates the form and fills it in order: PopulateDocumentTypeValidValues sets
		/// DocObjectType to "17" before the content, accounting and UDF steps read it. ShowAllUi
		/// and HideUnused then give the initial layout, and the first folder is focused.
		/// </summary>
		private static void OpenForm()
		{
			B1Form eventForm = DesignForm();

			try
			{
				eventForm.Freeze();
				eventForm.AddEnviromentInformationToTitle();
				FormatGrid(eventForm);
				PopulateDocumentTypeValidValues(eventForm);
				PopulateDocumentFilter(eventForm);
				PopulateHeaderOptions(eventForm);
				PopulateContentOptions(eventForm);
				PopulateLogisticOptions(eventForm);
				PopulateAccountingOptions(eventForm);
				PopulateAdvanced(eventForm);
				PopulateUdf(eventForm);
				PopulateSpecial(eventForm);
				ClearAndFillSavedConditions(eventForm);
				ShowAllUi(eventForm);
				HideUnused(eventForm);
				eventForm.Folders[Folder.Prefix + "_1"].Focus();
			}
			finally
			{
				eventForm.UnFreeze();
			}
		}

		/// <summary>
		/// Fills the gross profit price list combo with a copy of the common price lists plus three
		/// fixed entries appended at the end, with keys -1, -2 and -5; copying leaves
		/// ValidValuesHelper.Common.Pricelists itself unchanged.
		/// </summary>
		private static void PopulateSpecial(B1Form f)
		{
			B1ComboBox cb = f.ComboBoxes[ComboBox.GrossProfitPricelist];
			var validvalues = new Dictionary<string, string>(ValidValuesHelper.Common.Pricelists);
			ValidValuesHelper.AddFixedValidValueInTheEnd(new KeyValuePair<string, string>("-1", Translation.LastPurchasePrice), ref validvalues);
			ValidValuesHelper.AddFixedValidValueInTheEnd(new KeyValuePair<string, string>("-2", Translation.LastCalculatedPrice), ref validvalues);
			ValidValuesHelper.AddFixedValidValueInTheEnd(new KeyValuePair<string, string>("-5", Translation.ItemCost), ref validvalues);
			cb.SetValidValues(validvalues);
			cb.ExpandType = BoExpandType.et_ValueDescription;
		}

		/// <summary>
		/// Fills the status filter combo with All, Open and Closed and selects All, so a first
		/// search applies no status clause.
		/// </summary>
		private static void PopulateDocumentFilter(B1Form f)
		{
			var validvalues = new Dictionary<string, string>
			{
				{DocumentFilters.All, SboTranslation.All},
				{DocumentFilters.Open, SboTranslation.Open},
				{DocumentFilters.Closed, Translation.Closed}
			};
			B1ComboBox cb = f.ComboBoxes[ComboBox.DocumentFilter];
			cb.SetValidValues(validvalues, true);
			cb.SelectByValue(DocumentFilters.All);
			cb.ExpandType = BoExpandType.et_ValueDescription;
		}

		private static void PopulateHeaderOptions(B1Form f)
		{
			Module.PopulateComboBoxAsInteger(f, ComboBox.SalesEmployee, ValidValuesHelper.Common.SalesEmployees, true);
		}

		/// <summary>
		/// Rebuilds the summary type choices for the current DocObjectType; called at open and
		/// after every search, so the old entries are cleared first. Keys 0 and 1 are always
		/// offered, and key 2 only for types 13 and 18.
		/// </summary>
		private static void PopulateContentOptions(B1Form f)
		{
			f.ComboBoxes[ComboBox.SummaryType].ValidValues.Clear();
			var vv = new Dictionary<string, string>
			{
				{"0", Translation.NoSummary},
				{"1", Translation.ByItems}
			};
			string objectType = f.UserDatasources[Userdatasource.DocObjectType].ValueAsString;

			if (objectType == "13" || objectType == "18")
			{
				vv.Add("2", Translation.ByDocuments);
			}

			Module.PopulateComboBoxAsInteger(f, ComboBox.SummaryType, vv, true);
		}

		/// <summary>
		/// Fills the logistics combos; the picking list data source is set to -999 straight after
		/// filling.
		/// </summary>
		private static void PopulateLogisticOptions(B1Form f)
		{
			Module.PopulateComboBoxSpecialIgnoreYesNo(f, ComboBox.PrintPickingList);
			f.ComboBoxes[ComboBox.PrintPickingList].SetDatasourceValue(-999);
			Module.PopulateComboBoxSpecialIgnoreYesNo(f, ComboBox.Approved);
			Module.PopulateComboBoxSpecialIgnoreYesNo(f, ComboBox.AllowPartialDelivery);
			Module.PopulateComboBoxAsInteger(f, ComboBox.ShippingType, ValidValuesHelper.Common.ShippingTypes, true);
			Module.PopulateComboBoxAsInteger(f, ComboBox.Language, ValidValuesHelper.Common.Languages, true);
		}

		/// <summary>
		/// Fills payment terms, payment methods and indicators; the indicator list is copied and
		/// gets an empty key and text at its front.
		/// </summary>
		private static void PopulateAccountingOptions(B1Form f)
		{
			Module.PopulateComboBoxAsInteger(f, ComboBox.PaymentTerms, ValidValuesHelper.Common.PaymentTerms, true);
			PopulatePaymentMethods(f);

			var indicators = new Dictionary<string, string>(ValidValuesHelper.Common.Indicators);
			ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("",""), ref indicators);

			Module.PopulateComboBoxAsString(f, ComboBox.Indicator, indicators, true);
		}

		/// <summary>
		/// Clears the payment method combo, then fills it with incoming methods for types 17, 13,
		/// 23, 15, 16 and 14, or outgoing methods for 22, 18, 540000006, 20, 21 and 19; any other
		/// type leaves it empty.
		/// </summary>
		private static void PopulatePaymentMethods(B1Form f)
		{
			string objectType = f.UserDatasources[Userdatasource.DocObjectType].ValueAsString;
			f.ComboBoxes[ComboBox.PaymentMethod].Clear();

			if (objectType == "17" || objectType == "13" ||
			    objectType == "23" || objectType == "15" ||
			    objectType == "16" || objectType == "14")
			{
				Module.PopulateComboBoxAsString(f, ComboBox.PaymentMethod, ValidValuesHelper.Common.PaymentMethodsIn, true);
			}
			else if (objectType == "22" || objectType == "18" ||
				objectType == "540000006" || objectType == "20" ||
				objectType == "21" || objectType == "19")
			{
				Module.PopulateComboBoxAsString(f, ComboBox.PaymentMethod, ValidValuesHelper.Common.PaymentMethodsOut, true);
			}
		}

		/// <summary>
		/// Loads the UDF list of the table matching DocObjectType, using the reverse of the map in
		/// FindDocuments, into the UDF data table. An unknown type gives an empty list, so the
		/// table ends up with no rows.
		/// </summary>
		private static void PopulateUdf(B1Form f)
		{
			string docObjType = f.UserDatasources[Userdatasource.DocObjectType].ValueAsString;
			var udfs = new List<UdfHelper.Udf>();

			switch (docObjType)
			{
				case "17":
					udfs = UdfHelper.GetUdfsFromTable("ORDR");
					break;

				case "13":
					udfs = UdfHelper.GetUdfsFromTable("OINV");
					break;

				case "23":
					udfs = UdfHelper.GetUdfsFromTable("OQUT");
					break;

				case "15":
					udfs = UdfHelper.GetUdfsFromTable("ODLN");
					break;

				case "16":
					udfs = UdfHelper.GetUdfsFromTable("ORDN");
					break;

				case "14":
					udfs = UdfHelper.GetUdfsFromTable("ORIN");
					break;

				case "22":
					udfs = UdfHelper.GetUdfsFromTable("OPOR");
					break;

				case "18":
					udfs = UdfHelper.GetUdfsFromTable("OPCH");
					break;

				case "540000006":
					udfs = UdfHelper.GetUdfsFromTable("OPQT");
					break;

				case "20":
					udfs = UdfHelper.GetUdfsFromTable("OPDN");
					break;

				case "21":
					udfs = UdfHelper.GetUdfsFromTable("ORPD");
					break;

				case "19":
					udfs = UdfHelper.GetUdfsFromTable("ORPC");
					break;
			}

			B1DataTable dt = f.DataTables[DataTable.Udf.Uid];
			dt.Rows.Clear();
			// Rows are added in one call for the full count, then each row is filled by index with
			// Change "N" and an empty value.
			dt.Rows.Add(udfs.Count);

			for (int i = 0; i < udfs.Count; i++)
			{
				dt.SetValue(DataTable.Udf.Columns.Table, i, udfs[i].Table);
				dt.SetValue(DataTable.Udf.Columns.UdfAlias, i, udfs[i].Alias);
				dt.SetValue(DataTable.Udf.Columns.UdfEditType, i, udfs[i].EditType);
				dt.SetValue(DataTable.Udf.Columns.UdfId, i, udfs[i].FieldId);
				dt.SetValue(DataTable.Udf.Columns.UdfLinkedTable, i, udfs[i].LinkedTable);
				dt.SetValue(DataTable.Udf.Columns.UdfDescription, i, udfs[i].Description);
				dt.SetValue(DataTable.Udf.Columns.UdfSizeId, i, udfs[i].SizeId);
				dt.SetValue(DataTable.Udf.Columns.UdfType, i, udfs[i].Type);
				dt.SetValue(DataTable.Udf.Columns.UdfChange, i, "N");
				dt.SetValue(DataTable.Udf.Columns.Value, i, string.Empty);
			}

			FormatUdfGrid(f);
		}

		/// <summary>
		/// Hides the metadata columns, which stay in the data table because Execute reads them, and
		/// leaves only change, alias, description and value on show; alias and description are
		/// read-only.
		/// </summary>
		private static void FormatUdfGrid(B1Form eventForm)
		{
			B1Grid grid = eventForm.Grids[Grid.Udf];
			GridColumnCollection cols = grid.Columns;
			cols[DataTable.Udf.Columns.Table].Visible = false;
			cols[DataTable.Udf.Columns.UdfEditType].Visible = false;
			cols[DataTable.Udf.Columns.UdfId].Visible = false;
			cols[DataTable.Udf.Columns.UdfLinkedTable].Visible = false;
			cols[DataTable.Udf.Columns.UdfSizeId].Visible = false;
			cols[DataTable.Udf.Columns.UdfType].Visible = false;
			grid.CheckBoxColumns[DataTable.Udf.Columns.UdfChange].TitleObject.Caption = Translation.Change;

			B1GridColumnEditText aliasCol = grid.EditTextColumns[DataTable.Udf.Columns.UdfAlias];
			aliasCol.TitleObject.Caption = SboTranslation.Udf;
			aliasCol.TitleObject.Sortable = true;
			aliasCol.Editable = false;
			
			B1GridColumnEditText valueCol = grid.EditTextColumns[DataTable.Udf.Columns.Value];
			valueCol.TitleObject.Caption = SboTranslation.Value;
			valueCol.TitleObject.Sortable = true;

			B1GridColumnEditText descriptionCol = grid.EditTextColumns[DataTable.Udf.Columns.UdfDescription];
			descriptionCol.TitleObject.Caption = SboTranslation.Description;
			descriptionCol.TitleObject.Sortable = true;
			descriptionCol.Editable = false;
			
			grid.AutoResizeColumns();
		}

		/// <summary>
		/// Sets captions, links and editability of the result grid; called at open and after each
		/// search.
		/// </summary>
		private static void FormatGrid(B1Form f)
		{
			B1Grid grid = f.Grids[Grid.Result];
			// Row headers get zero width, leaving the Include tick box as the first visible
			// column.
			grid.RowHeaders.Width = 0;

			grid.CheckBoxColumns[DataTable.Result.Columns.Include].TitleObject.Caption = string.Empty;

			B1GridColumnEditText bpCodeCol = grid.EditTextColumns[DataTable.Result.Columns.BpCode];
			bpCodeCol.TitleObject.Caption = SboTranslation.BpCode;
			bpCodeCol.LinkedObjectType = "2";
			bpCodeCol.TitleObject.Sortable = true;
			bpCodeCol.Editable = false;

			B1GridColumnEditText bpNameCol = grid.EditTextColumns[DataTable.Result.Columns.BpName];
			bpNameCol.TitleObject.Caption = SboTranslation.BpName;
			bpNameCol.TitleObject.Sortable = true;
			bpNameCol.Editable = false;

			// DocEntry stays hidden but remains in the data table for GetSelectedDocuments and
			// OpenDocument.
			grid.EditTextColumns[DataTable.Result.Columns.DocEntry].Visible = false;

			B1GridColumnEditText docCol = grid.EditTextColumns[DataTable.Result.Columns.DocNum];
			docCol.TitleObject.Caption = SboTranslation.Document;
			docCol.LinkedObjectType = "143";
			docCol.TitleObject.Sortable = true;
			docCol.Editable = false;

			B1GridColumnComboBox typeCol = grid.ComboBoxColumns[DataTable.Result.Columns.Type];
			typeCol.TitleObject.Caption = Translation.DocumentType;
			typeCol.DisplayType = BoComboDisplayType.cdt_both;
			typeCol.TitleObject.Sortable = true;
			typeCol.Editable = false;
			// The Type column is set up as a read-only combo column and then hidden.
			typeCol.Visible = false;

			grid.AutoResizeColumns();
		}

		/// <summary>
		/// Offers the twelve document tables, keyed by table name, because FindDocuments puts the
		/// selected key into the SQL.
		/// </summary>
		private static void PopulateDocumentTypeValidValues(B1Form f)
		{
			B1ComboBox cb = f.ComboBoxes[ComboBox.DocumentType];
			var validValues = new Dictionary<string, string>
			                  	{
									{"OQUT", SboTranslation.SalesQuotation},
									{"ORDR", SboTranslation.SalesOrder},
									{"ODLN", SboTranslation.Delivery},
									{"ORDN", SboTranslation.Return},
									{"OINV", SboTranslation.ArInvoice},
									{"ORIN", SboTranslation.ArCreditMemo},
			                        {"OPQT", SboTranslation.PurchaseQuotation},
			                        {"OPOR", SboTranslation.PurchaseOrder},
			                        {"OPDN", SboTranslation.GoodsReceiptPo},
			                        {"ORPD", SboTranslation.GoodsReturns},
			                        {"OPCH", SboTranslation.ApInvoice},
			                        {"ORPC", SboTranslation.ApCreditMemo}
			                  	};
			cb.SetValidValues(validValues);
			// ORDR is the default selection, and DocObjectType is set to its code "17" directly so
			// the rest of OpenForm loads sales order options and UDFs.
			cb.SelectByValue("ORDR");
			f.UserDatasources[Userdatasource.DocObjectType].ValueAsString = "17";
		}

		/// <summary>
		/// Clears the Change flag and value of every advanced row, keeping the property list.
		/// </summary>
		private static void ResetAllAdvancedValues(B1Form eventForm)
		{
			B1DataTable dt = eventForm.DataTables[DataTable.Advanced.Uid];
			int rows = dt.Rows.Count;

			for (int i = 0; i < rows; i++)
			{
				dt.SetValue(DataTable.Advanced.Columns.Change, i, "N");
				dt.SetValue(DataTable.Advanced.Columns.Value, i, string.Empty);
			}
		}

		/// <summary>
		/// Builds the advanced grid from the SAPbobsCOM.IDocuments interface by reflection: every
		/// method whose name starts with "set_", sorted by name, becomes one row.
		/// </summary>
		private static void PopulateAdvanced(B1Form f)
		{
			B1DataTable dt = f.DataTables[DataTable.Advanced.Uid];
			MethodInfo[] methods = typeof (SAPbobsCOM.IDocuments).GetMethods().Where(x => x.Name.StartsWith("set_")).OrderBy(x => x.Name).ToArray();
			dt.Rows.Add(methods.Length);

			int i = 0;

			foreach (MethodInfo mi in methods)
			{
				dt.SetValue(DataTable.Advanced.Columns.Change, i, "N");
				// Removing the first four characters strips "set_", so "set_Comments" is listed as
				// "Comments".
				dt.SetValue(DataTable.Advanced.Columns.Property, i, mi.Name.Remove(0, 4));

				ParameterInfo[] pi = mi.GetParameters();

				// Only setters with exactly one parameter get a type hint; others keep an empty
				// description. Enum parameters also get their names joined with "|" for the
				// chooser and validation.
				if (pi.Length == 1)
				{
					Type t = pi[0].ParameterType;
			
					if (t.IsEnum)
					{
						dt.SetValue(DataTable.Advanced.Columns.ValidValuesString, i, string.Join("|", Enum.GetNames(t)));
						dt.SetValue(DataTable.Advanced.Columns.Description, i, "Dbl. click to choose");
					}
					else if (t == typeof(int))
					{
						dt.SetValue(DataTable.Advanced.Columns.Description, i, "Integer");
					}
					else if (t == typeof(double))
					{
						dt.SetValue(DataTable.Advanced.Columns.Description, i, "Double (x.xx)");
					}
					else if (t == typeof(DateTime))
					{
						dt.SetValue(DataTable.Advanced.Columns.Description, i, "Date (yyyy-MM-dd)");
					}
					else
					{
						dt.SetValue(DataTable.Advanced.Columns.Description, i, "String");
					}
				}

				i++;
			}

			// The grid is formatted once the rows exist; these rows are added only here, when the
			// form opens.
			FormatAdvancedGrid(f);
		}

		/// <summary>
		/// Sets captions, sortable titles and fixed widths on the advanced grid; property and type
		/// columns are read-only and the valid values column is hidden.
		/// </summary>
		private static void FormatAdvancedGrid(B1Form f)
		{
			B1Grid grid = f.Grids[Grid.Advanced];
			B1GridColumnCheckBox changeCol = grid.CheckBoxColumns[DataTable.Advanced.Columns.Change];
			changeCol.TitleObject.Sortable = true;
			changeCol.TitleObject.Caption = Translation.Change;
			changeCol.Width = 50;

			B1GridColumn propCol = grid.Columns[DataTable.Advanced.Columns.Property];
			propCol.TitleObject.Sortable = true;
			propCol.TitleObject.Caption = Translation.Property;
			propCol.Editable = false;
			propCol.Width = 145;

			B1GridColumn valCol = grid.Columns[DataTable.Advanced.Columns.Value];
			valCol.TitleObject.Sortable = true;
			valCol.TitleObject.Caption = SboTranslation.Value;
			valCol.Width = 110;

			B1GridColumn desCol = grid.Columns[DataTable.Advanced.Columns.Description];
			desCol.TitleObject.Sortable = true;
			desCol.Editable = false;
			desCol.TitleObject.Caption = SboTranslation.Type;
			desCol.Width = 95;

			grid.Columns[DataTable.Advanced.Columns.ValidValuesString].Visible = false;
		}

		/// <summary>
		/// Returns the form built from its saved XML design when one exists; otherwise it builds
		/// every data source, data table and control, lays them out, saves the design as XML and
		/// returns the new form.
		/// </summary>
		private static B1Form DesignForm()
		{
			B1Form eventForm = B1Form.GetFromXml(FormType);

			if (eventForm == null)
			{
				// A sizable form of 880 by 540 whose user data sources are declared in the
				// initializer with their data types and, for text sources, their lengths.
				eventForm = new B1Form(Translation.DocumentMasterDataManager, FormType, BoFormBorderStyle.fbs_Sizable,
				                       880, 540, false)
				            	{
				            		UserDatasources =
				            			{
// ReSharper disable InconsistentNaming
				            				{Userdatasource.ConditionSql, BoDataType.dt_LONG_TEXT},
				            				{Userdatasource.DocumentType, BoDataType.dt_SHORT_TEXT, 100},
				            				{Userdatasource.UseTransactions, BoDataType.dt_SHORT_TEXT, 1},
											{Userdatasource.DocObjectType, BoDataType.dt_SHORT_TEXT, 100},
											{Userdatasource.DocumentFilter, BoDataType.dt_SHORT_TEXT, 30},
											{Userdatasource.ConditionName, BoDataType.dt_SHORT_TEXT, 100},
											{Userdatasource.SavedCondition, BoDataType.dt_SHORT_TEXT, 50},

											{Userdatasource.HeaDueDate, BoDataType.dt_DATE},
				            				{Userdatasource.HeaDocumentDate, BoDataType.dt_DATE},
											{Userdatasource.HeaPostingDate, BoDataType.dt_DATE},
				            				{Userdatasource.HeaDiscount, BoDataType.dt_PERCENT},
				            				{Userdatasource.HeaComboSalesEmployee, BoDataType.dt_SHORT_TEXT, 150},
				            				{Userdatasource.HeaComment, BoDataType.dt_SHORT_TEXT, 254},
				            				{Userdatasource.HeaCbDueDate, BoDataType.dt_SHORT_TEXT, 1},
				            				{Userdatasource.HeaCbDocumentDate, BoDataType.dt_SHORT_TEXT, 1},
				            				{Userdatasource.HeaCbDiscount, BoDataType.dt_SHORT_TEXT, 1},
				            				{Userdatasource.HeaCbComment, BoDataType.dt_SHORT_TEXT, 1},
											{Userdatasource.HeaCbPostingDate, BoDataType.dt_SHORT_TEXT, 1},

				            				{Userdatasource.ConSummaryType, BoDataType.dt_SHORT_NUMBER},

				            				{Userdatasource.LogAllowPartialDelivery, BoDataType.dt_SHORT_NUMBER},
											{Userdatasource.LogApproved, BoDataType.dt_SHORT_NUMBER},
											{Userdatasource.LogCbChannelName, BoDataType.dt_SHORT_TEXT, 1},
											{Userdatasource.LogCbPickAndPackRemark, BoDataType.dt_SHORT_TEXT, 1},
											{Userdatasource.LogCbTrackingNumber, BoDataType.dt_SHORT_TEXT, 1},
											{Userdatasource.LogBpChannelContact, BoDataType.dt_SHORT_TEXT, 15},
											{Userdatasource.LogChannelName, BoDataType.dt_SHORT_TEXT, 254},
											{Userdatasource.LogPickAndPackRemark, BoDataType.dt_SHORT_TEXT, 254},
				            				{Userdatasource.LogPrintPickingList, BoDataType.dt_SHORT_NUMBER},
											{Userdatasource.LogShippingType, BoDataType.dt_SHORT_NUMBER},
											{Userdatasource.LogTrackingNumber, BoDataType.dt_SHORT_TEXT, 30},
											{Userdatasource.LogLanguage, BoDataType.dt_SHORT_TEXT, 254},

				            				{Userdatasource.AccBpProject, BoDataType.dt_SHORT_TEXT, 20},
											{Userdatasource.AccCancelationDate, BoDataType.dt_DATE},
											{Userdatasource.AccCbCancelationDate, BoDataType.dt_SHORT_TEXT, 1},
											{Userdatasource.AccCbFederalTaxId, BoDataType.dt_SHORT_TEXT, 1},
				            				{Userdatasource.AccCbRequiredDate, BoDataType.dt_SHORT_TEXT, 1},
											{Userdatasource.AccFederalTaxId, BoDataType.dt_SHORT_TEXT, 32},
				            				{Userdatasource.AccIndicator, BoDataType.dt_SHORT_TEXT, 2},
											{Userdatasource.AccPaymentTerms, BoDataType.dt_SHORT_NUMBER},
				            				{Userdatasource.AccPaymentMethod, BoDataType.dt_SHORT_TEXT, 254},
				            				{Userdatasource.AccRequiredDate, BoDataType.dt_DATE},
											{Userdatasource.BpProjectChange, BoDataType.dt_SHORT_TEXT, 1},
											{Userdatasource.SpecGrossProfitPricelist, BoDataType.dt_SHORT_NUMBER},
// ReSharper restore InconsistentNaming
				            			}
				            	};

				eventForm.ChooseFromLists.Add(ChooseFromList.BpProject, "63");
				// The result table columns must carry the same ids and types that FindDocuments
				// selects and re-adds after a failed query.
				B1DataTable resultTable = eventForm.DataTables.Add(DataTable.Result.Uid);
				resultTable.Columns.Add(DataTable.Result.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
				resultTable.Columns.Add(DataTable.Result.Columns.DocEntry, BoFieldsType.ft_Integer, 254);
				resultTable.Columns.Add(DataTable.Result.Columns.DocNum, BoFieldsType.ft_Integer, 254);
				resultTable.Columns.Add(DataTable.Result.Columns.BpCode, BoFieldsType.ft_AlphaNumeric, 15);
				resultTable.Columns.Add(DataTable.Result.Columns.BpName, BoFieldsType.ft_AlphaNumeric, 100);
				resultTable.Columns.Add(DataTable.Result.Columns.Type, BoFieldsType.ft_AlphaNumeric, 100);
				B1DataTable udfTable = eventForm.DataTables.Add(DataTable.Udf.Uid);
				udfTable.Columns.Add(DataTable.Udf.Columns.UdfAlias, BoFieldsType.ft_AlphaNumeric, 52);
				udfTable.Columns.Add(DataTable.Udf.Columns.UdfDescription, BoFieldsType.ft_AlphaNumeric, 100);
				udfTable.Columns.Add(DataTable.Udf.Columns.UdfChange, BoFieldsType.ft_AlphaNumeric, 1);
				udfTable.Columns.Add(DataTable.Udf.Columns.Value, BoFieldsType.ft_Text, 254);
				udfTable.Columns.Add(DataTable.Udf.Columns.Table, BoFieldsType.ft_AlphaNumeric, 20);
				udfTable.Columns.Add(DataTable.Udf.Columns.UdfEditType, BoFieldsType.ft_AlphaNumeric, 20);
				udfTable.Columns.Add(DataTable.Udf.Columns.UdfId, BoFieldsType.ft_Integer, 11);
				udfTable.Columns.Add(DataTable.Udf.Columns.UdfLinkedTable, BoFieldsType.ft_AlphaNumeric, 20);
				udfTable.Columns.Add(DataTable.Udf.Columns.UdfSizeId, BoFieldsType.ft_Integer, 11);
				udfTable.Columns.Add(DataTable.Udf.Columns.UdfType, BoFieldsType.ft_AlphaNumeric, 20);
				B1DataTable advancedTable = eventForm.DataTables.Add(DataTable.Advanced.Uid);
				advancedTable.Columns.Add(DataTable.Advanced.Columns.Change, BoFieldsType.ft_AlphaNumeric, 1);			// ChangeCheckBox
				advancedTable.Columns.Add(DataTable.Advanced.Columns.Property, BoFieldsType.ft_AlphaNumeric, 254);		// PropertyText
				advancedTable.Columns.Add(DataTable.Advanced.Columns.Description, BoFieldsType.ft_AlphaNumeric, 254);		// DescriptionEditText
				advancedTable.Columns.Add(DataTable.Advanced.Columns.Value, BoFieldsType.ft_Text, 254);						// ValueText
				advancedTable.Columns.Add(DataTable.Advanced.Columns.ValidValuesString, BoFieldsType.ft_Text, 254);			// ValidValuesText

				// The advanced grid shows only on the Advanced pane, bound to the advanced data
				// table with no row selection.
				B1Grid advangrid = eventForm.Grids.AddToPane(Panelevel.Advanced, Grid.Advanced, advancedTable, 440, 360, BoMatrixSelect.ms_None);

				B1StaticText savedConditions = eventForm.StaticTexts.Add(StaticText.SavedConditions, Translation.SavedConditions);
				// The saved-condition combo is bound to the SavedCondition source, which holds the
				// id of the chosen condition.
				B1ComboBox condition = eventForm.ComboBoxes.Add(ComboBox.SavedCondition, true, Userdatasource.SavedCondition, 200);
				B1EditText conditionName = eventForm.EditTexts.Add(EditText.ConditionName, Translation.ConditionName, Userdatasource.ConditionName, 200);
				B1StaticText documentTypeText = eventForm.StaticTexts.Add(StaticText.DocumentType, Translation.DocumentType);
				B1StaticText findResult = eventForm.StaticTexts.Add(StaticText.FindResult, string.Empty, 300);
				B1StaticText sqlText = eventForm.StaticTexts.Add(StaticText.SqlFilter, Translation.ConditionSql);
				B1StaticText documentFilter = eventForm.StaticTexts.Add(StaticText.DocumentFilter, "Filter");
				B1StaticText pricelist = eventForm.StaticTexts.AddToPane(Panelevel.Special, StaticText.GrossProfitPricelist, Translation.GrossProfitPricelistBasePriceBy, 200);
				B1StaticText txtDueDate = eventForm.StaticTexts.AddToPane(Panelevel.Header, StaticText.DueDate, SboTranslation.DueDate, 179);
				B1StaticText txtDocumentDate = eventForm.StaticTexts.AddToPane(Panelevel.Header, StaticText.DocumentDate, Translation.DocumentDate, 179);
				B1StaticText txtPostingDate = eventForm.StaticTexts.AddToPane(Panelevel.Header, StaticText.PostingDate, Translation.PostingDate, 179);
				B1StaticText txtDiscount = eventForm.StaticTexts.AddToPane(Panelevel.Header, StaticText.Discount, SboTranslation.DiscountPercentage, 179);
				B1StaticText txtSalesEmployee = eventForm.StaticTexts.AddToPane(Panelevel.Header, StaticText.SalesEmployee, SboTranslation.SalesEmployee, 200);
				B1StaticText txtComment = eventForm.StaticTexts.AddToPane(Panelevel.Header, StaticText.Comment, SboTranslation.Comment, 179);
				eventForm.StaticTexts.AddToPane(Panelevel.Content, StaticText.SummaryType, Translation.SummaryType, 200);
				B1StaticText txtPaymentTerms = eventForm.StaticTexts.AddToPane(Panelevel.Accounting, StaticText.PaymentTerms, SboTranslation.PaymentTerms, 200);
				B1StaticText txtPaymentMethod = eventForm.StaticTexts.AddToPane(Panelevel.Accounting, StaticText.PaymentMethod, SboTranslation.PaymentMethod, 200);
				B1StaticText txtBpProject = eventForm.StaticTexts.AddToPane(Panelevel.Accounting, StaticText.BpProject, Translation.BPProject, 179);
				B1StaticText txtCancelationDate = eventForm.StaticTexts.AddToPane(Panelevel.Accounting, StaticText.CancelationDate, Translation.CancelationDate, 179);
				B1StaticText txtRequiredDate = eventForm.StaticTexts.AddToPane(Panelevel.Accounting, StaticText.RequiredDate, Translation.RequiredDate, 179);
				B1StaticText txtIndicator = eventForm.StaticTexts.AddToPane(Panelevel.Accounting, StaticText.Indicator, SboTranslation.Indicator, 200);
				B1StaticText txtFederalTaxId = eventForm.StaticTexts.AddToPane(Panelevel.Accounting, StaticText.FederalTaxId, SboTranslation.FederalTaxId, 179);
				B1StaticText txtPrintPickingList = eventForm.StaticTexts.AddToPane(Panelevel.Logistics, StaticText.PrintPickingList, Translation.PrintPickingList, 200);
				B1StaticText txtApproved = eventForm.StaticTexts.AddToPane(Panelevel.Logistics, StaticText.Approved, Translation.Approved, 200);
				B1StaticText txtAllowPartialDelivery = eventForm.StaticTexts.AddToPane(Panelevel.Logistics, StaticText.AllowPartialDelivery, Translation.AllowPartialDelivery, 200);
				B1StaticText txtPickAndPackRemark = eventForm.StaticTexts.AddToPane(Panelevel.Logistics, StaticText.PickAndPackRemark, Translation.PickAndPackRemark, 179);
				B1StaticText txtBpChannelName = eventForm.StaticTexts.AddToPane(Panelevel.Logistics, StaticText.BpChannelName, Translation.BPChannelName, 179);
				B1StaticText txtBpBpChannelContact = eventForm.StaticTexts.AddToPane(Panelevel.Logistics, StaticText.BpChannelContact, Translation.BPChannelContact, 200);
				B1StaticText txtShippingType = eventForm.StaticTexts.AddToPane(Panelevel.Logistics, StaticText.ShippingType, SboTranslation.ShippingType, 200);
				B1StaticText txtLanguage = eventForm.StaticTexts.AddToPane(Panelevel.Logistics, StaticText.Language, SboTranslation.Language, 200);
				B1StaticText txtTrackingNumber = eventForm.StaticTexts.AddToPane(Panelevel.Logistics, StaticText.TrackingNumber, Translation.TrackingNumber, 179);
				B1StaticText tipPropertyAdvan = eventForm.StaticTexts.AddToPane(Panelevel.Advanced, StaticText.TipAdvancedUseProperty, Translation.TipUseProperty, 525);
				tipPropertyAdvan.ForeColorEx = Color.Maroon;
				B1StaticText tipSqlAdvan = eventForm.StaticTexts.AddToPane(Panelevel.Advanced, StaticText.TipAdvancedUseSql, Translation.TipUseSql, 525);
				tipSqlAdvan.ForeColorEx = Color.Maroon;
				B1StaticText tipPropertUdf = eventForm.StaticTexts.AddToPane(Panelevel.Udf, StaticText.TipUdfUseProperty, Translation.TipUseProperty, 525);
				tipPropertUdf.ForeColorEx = Color.Maroon;
				B1StaticText tipSqlUdf = eventForm.StaticTexts.AddToPane(Panelevel.Udf, StaticText.TipUdfUseSql, Translation.TipUseSql, 525);
				tipSqlUdf.ForeColorEx = Color.Maroon;
				B1EditText conditionSql = eventForm.EditTexts.Add(EditText.ConditionSql, Translation.ConditionSql, Userdatasource.ConditionSql, 401);
				B1EditText dueDate = eventForm.EditTexts.AddToPane(Panelevel.Header, EditText.DueDate, SboTranslation.DueDate, Userdatasource.HeaDueDate, 200);
				B1EditText documentDate = eventForm.EditTexts.AddToPane(Panelevel.Header, EditText.DocumentDate, Translation.DocumentDate, Userdatasource.HeaDocumentDate, 200);
				B1EditText postingDate = eventForm.EditTexts.AddToPane(Panelevel.Header, EditText.PostingDate, Translation.PostingDate, Userdatasource.HeaPostingDate, 200);
				B1EditText discount = eventForm.EditTexts.AddToPane(Panelevel.Header, EditText.Discount, SboTranslation.DiscountPercentage, Userdatasource.HeaDiscount, 200);
				B1EditText comment = eventForm.EditTexts.AddTextAreaToPane(Panelevel.Header, EditText.Comment, SboTranslation.Comment, Userdatasource.HeaComment, 200, 80, true);
				B1EditText cancelationDate = eventForm.EditTexts.AddToPane(Panelevel.Accounting, EditText.CancelationDate, Translation.CancelationDate, Userdatasource.AccCancelationDate, 200);
				B1EditText requiredDate = eventForm.EditTexts.AddToPane(Panelevel.Accounting, EditText.RequiredDate, Translation.RequiredDate, Userdatasource.AccRequiredDate, 200);
				B1EditText federalTaxId = eventForm.EditTexts.AddToPane(Panelevel.Accounting, EditText.FederalTaxId, SboTranslation.FederalTaxId, Userdatasource.AccFederalTaxId, 200);
				B1EditText bpProject = eventForm.EditTexts.AddToPane(Panelevel.Accounting, EditText.BpProject, SboTranslation.Project, Userdatasource.AccBpProject, 200);
				// Links the project edit field to the project choose-from-list, which returns
				// PrjCode values.
				bpProject.SetChooseFromList(ChooseFromList.BpProject, "PrjCode");
				B1EditText pickAndPackRemark = eventForm.EditTexts.AddToPane(Panelevel.Logistics, EditText.PickAndPackRemark, Translation.PickAndPackRemark, Userdatasource.LogPickAndPackRemark, 200);
				B1EditText bpChannelName = eventForm.EditTexts.AddToPane(Panelevel.Logistics, EditText.BpChannelName, Translation.BPChannelName, Userdatasource.LogChannelName, 200);
				B1EditText trackingNumber = eventForm.EditTexts.AddToPane(Panelevel.Logistics, EditText.TrackingNumber, Translation.TrackingNumber, Userdatasource.LogTrackingNumber, 200);
				B1ComboBox documentType = eventForm.ComboBoxes.Add(ComboBox.DocumentType, true, Userdatasource.DocumentType, 95);
				B1ComboBox filter = eventForm.ComboBoxes.Add(ComboBox.DocumentFilter, true, Userdatasource.DocumentFilter, 95);
				B1ComboBox pricelistValidvalues = eventForm.ComboBoxes.AddToPane(Panelevel.Special, ComboBox.GrossProfitPricelist, true, Userdatasource.SpecGrossProfitPricelist, 200);
				B1ComboBox salesEmpl = eventForm.ComboBoxes.AddToPane(Panelevel.Header, ComboBox.SalesEmployee, true, Userdatasource.HeaComboSalesEmployee, 200);
				B1ComboBox summaryType = eventForm.ComboBoxes.AddToPane(Panelevel.Content, ComboBox.SummaryType, true, Userdatasource.ConSummaryType, 200);
				B1ComboBox paymentTerms = eventForm.ComboBoxes.AddToPane(Panelevel.Accounting, ComboBox.PaymentTerms, true, Userdatasource.AccPaymentTerms, 200);
				B1ComboBox paymentMethod = eventForm.ComboBoxes.AddToPane(Panelevel.Accounting, ComboBox.PaymentMethod, true, Userdatasource.AccPaymentMethod, 200);
				B1ComboBox indicator = eventForm.ComboBoxes.AddToPane(Panelevel.Accounting, ComboBox.Indicator, true, Userdatasource.AccIndicator, 200);
				B1ComboBox printPickingList = eventForm.ComboBoxes.AddToPane(Panelevel.Logistics, ComboBox.PrintPickingList, true, Userdatasource.LogPrintPickingList, 200);
				B1ComboBox approved = eventForm.ComboBoxes.AddToPane(Panelevel.Logistics, ComboBox.Approved, true, Userdatasource.LogApproved, 200);
				B1ComboBox allowPartialDelivery = eventForm.ComboBoxes.AddToPane(Panelevel.Logistics, ComboBox.AllowPartialDelivery, true, Userdatasource.LogAllowPartialDelivery, 200);
				B1ComboBox bpChannelCont = eventForm.ComboBoxes.AddToPane(Panelevel.Logistics, ComboBox.BpChannelContact, true, Userdatasource.LogBpChannelContact, 200);
				B1ComboBox shippingType = eventForm.ComboBoxes.AddToPane(Panelevel.Logistics, ComboBox.ShippingType, true, Userdatasource.LogShippingType, 200);
				B1ComboBox language = eventForm.ComboBoxes.AddToPane(Panelevel.Logistics, ComboBox.Language, true, Userdatasource.LogLanguage, 200);
				// The transaction check box sits at the bottom next to the cancel button and is
				// bound to the UseTransactions source.
				B1CheckBox chkUsetransactions = eventForm.CheckBoxes.Add(CheckBox.UseTransactions, Translation.UseTransactionsRollbackIfOneOrMoreFails, Userdatasource.UseTransactions, 270);
				B1CheckBox chkCbDueDate = eventForm.CheckBoxes.AddToPane(Panelevel.Header, CheckBox.DueDate, string.Empty, Userdatasource.HeaCbDueDate, 20);
				B1CheckBox chkCbDocumentDate = eventForm.CheckBoxes.AddToPane(Panelevel.Header, CheckBox.DocumentDate, string.Empty, Userdatasource.HeaCbDocumentDate, 20);
				B1CheckBox chkCbPostingDate = eventForm.CheckBoxes.AddToPane(Panelevel.Header, CheckBox.PostingDate, string.Empty, Userdatasource.HeaCbPostingDate, 20);
				B1CheckBox chkCbDiscount = eventForm.CheckBoxes.AddToPane(Panelevel.Header, CheckBox.Discount, string.Empty, Userdatasource.HeaCbDiscount, 20);
				B1CheckBox chkCbComment = eventForm.CheckBoxes.AddToPane(Panelevel.Header, CheckBox.Comment, string.Empty, Userdatasource.HeaCbComment, 20);
				B1CheckBox chkCbCancelationDate = eventForm.CheckBoxes.AddToPane(Panelevel.Accounting, CheckBox.CancelationDate, string.Empty, Userdatasource.AccCbCancelationDate, 20);
				B1CheckBox chkCbRequiredDate = eventForm.CheckBoxes.AddToPane(Panelevel.Accounting, CheckBox.RequiredDate, string.Empty, Userdatasource.AccCbRequiredDate, 20);
				B1CheckBox chkCbFederalTaxId = eventForm.CheckBoxes.AddToPane(Panelevel.Accounting, CheckBox.FederalTaxId, string.Empty, Userdatasource.AccCbFederalTaxId, 20);
				B1CheckBox chkCbBpProject = eventForm.CheckBoxes.AddToPane(Panelevel.Accounting, CheckBox.BpProject, string.Empty, Userdatasource.BpProjectChange, 20);
				B1CheckBox chkCbPickAndPackRemark = eventForm.CheckBoxes.AddToPane(Panelevel.Logistics, CheckBox.PickAndPackRemark, string.Empty, Userdatasource.LogCbPickAndPackRemark, 20);
				B1CheckBox chkCbChannelName = eventForm.CheckBoxes.AddToPane(Panelevel.Logistics, CheckBox.BpChannelName, string.Empty, Userdatasource.LogCbChannelName, 20);
				B1CheckBox chkCbTrackingNumber = eventForm.CheckBoxes.AddToPane(Panelevel.Logistics, CheckBox.TrackingNumber, string.Empty, Userdatasource.LogCbTrackingNumber, 20);
				B1Grid resultGrid = eventForm.Grids.Add(Grid.Result, resultTable, 0, 400, 409, BoMatrixSelect.ms_None);
				B1Grid udfGrid = eventForm.Grids.AddToPane(Panelevel.Udf, Grid.Udf, udfTable, 440, 340, BoMatrixSelect.ms_None);
				
				var foldernames = new Dictionary<int, string>
				{
					{Panelevel.Header, Translation.Header},
					{Panelevel.Content, Translation.Content},
					{Panelevel.Logistics, Translation.Logistics},
					{Panelevel.Accounting, Translation.Accounting},
					{Panelevel.Udf, SboTranslation.Udf},
					{Panelevel.Advanced, SboTranslation.Advanced},
					{Panelevel.Special, Translation.Special}
				};

				// Creates one folder tab per entry in foldernames; the rectangle it returns is
				// used below to place items into each pane.
				B1Rectangle folders = eventForm.Folders.AddRangeEx(Folder.Prefix, foldernames, 450, 396, 410, 50);
				B1Button saveCondition = eventForm.Buttons.Add(Button.SaveCondition, Translation.SaveCondition, 80, 14);
				B1Button find = eventForm.Buttons.Add(Button.Find, "&" + SboTranslation.Find, 60, 30);
				B1Button deleteCondition = eventForm.Buttons.Add(Button.DeleteCondition, Translation.DeleteCondition, 80, 14);
				eventForm.Buttons.AddBottomRight(Button.ResetSettings, Translation.ResetAllSelectedSettings, 150);
				// Execute is added as the form's OK button and is disabled by WorkerClass while a
				// job runs.
				eventForm.Buttons.AddOk(Button.Execute, Translation.Execute);
				B1Button cancel = eventForm.Buttons.AddCancel();
				B1Button closeSelected = eventForm.Buttons.AddToPane(Panelevel.Special, Button.CloseSelected, Translation.CloseSelectedDocuments, 415);
				B1Button cancelSelected = eventForm.Buttons.AddToPane(Panelevel.Special, Button.CancelSelected, Translation.CancelSelectedDocuments, 415);
				B1Button createReverse = eventForm.Buttons.AddToPane(Panelevel.Special, Button.CreateReverse, Translation.CreateReverseDocuments, 415);
				B1Button updatePrlPricelist = eventForm.Buttons.AddToPane(Panelevel.Special, Button.UpdateGrossProfitList, Translation.UpdateGrossProfitPricelist, 415);
				B1Button arCreditMemo = eventForm.Buttons.AddToPane(Panelevel.Special, Button.ArCreditMemo, Translation.CreateArCreditMemoForSelectedDocuments, 415);
				B1Button apCreditMemo = eventForm.Buttons.AddToPane(Panelevel.Special, Button.ApCreditMemo, Translation.CreateApCreditMemoForSelectedDocuments, 415);
				B1Button docReturn = eventForm.Buttons.AddToPane(Panelevel.Special, Button.Return, Translation.CreateReturnForSelectedDocuments, 415);
				B1Button goodsReturn = eventForm.Buttons.AddToPane(Panelevel.Special, Button.GoodsReturn, Translation.CreateGoodsReturnForSelectedDocuments, 415);

				// Lays out the top area: type, saved condition, filter and SQL controls, then the
				// result grid below the result caption.
				documentTypeText.Move(5, 10);
				eventForm.PlaceItems(4, true, documentTypeText, documentType, 
					savedConditions, condition, documentFilter, filter, sqlText, conditionSql);
				conditionName.PlaceRightTo(condition, 1);
				saveCondition.PlaceRightTo(conditionName, 1);
				deleteCondition.PlaceBelow(saveCondition, 1);
				find.PlaceRightTo(saveCondition);
				findResult.PlaceBelow(documentTypeText, 20);
				resultGrid.PlaceBelow(findResult);
				chkUsetransactions.PlaceRightTo(cancel);
				folders.PlaceItems(2, true, txtPostingDate, chkCbPostingDate, 
					txtDueDate, chkCbDueDate, 
					txtDocumentDate, chkCbDocumentDate,
					txtSalesEmployee, salesEmpl, 
					txtDiscount, chkCbDiscount, 
					txtComment, chkCbComment);
				documentDate.PlaceAboveEx(salesEmpl);
				dueDate.PlaceAboveEx(documentDate);
				postingDate.PlaceAboveEx(dueDate);
				discount.PlaceBelow(salesEmpl);
				comment.PlaceBelow(discount);
				folders.PlaceItems(Panelevel.Content, true, StaticText.SummaryType, ComboBox.SummaryType);
				folders.PlaceItems(2, true, 
					txtPaymentTerms, paymentTerms, 
					txtPaymentMethod, paymentMethod, 
					txtBpProject, chkCbBpProject,
					txtCancelationDate, chkCbCancelationDate, 
					txtRequiredDate, chkCbRequiredDate, 
					txtIndicator, indicator, 
					txtFederalTaxId, chkCbFederalTaxId);
				bpProject.PlaceBelow(paymentMethod);
				cancelationDate.PlaceBelow(bpProject);
				requiredDate.PlaceBelow(cancelationDate);
				federalTaxId.PlaceBelow(indicator);
				folders.PlaceItems(2, true, 
					txtPrintPickingList, printPickingList, 
					txtApproved, approved, 
					txtAllowPartialDelivery, allowPartialDelivery, 
					txtPickAndPackRemark, chkCbPickAndPackRemark, 
					txtShippingType, shippingType, 
					txtLanguage, language,
					txtTrackingNumber, chkCbTrackingNumber,
					txtBpChannelName, chkCbChannelName, 
					txtBpBpChannelContact, bpChannelCont);
				pickAndPackRemark.PlaceBelow(allowPartialDelivery);
				bpChannelName.PlaceBelow(pickAndPackRemark);
				trackingNumber.PlaceBelow(language);
				folders.PlaceItems(1, false, udfGrid);
				tipPropertUdf.PlaceBelow(udfGrid);
				tipSqlUdf.PlaceBelow(tipPropertUdf);
				folders.PlaceItems(1, false, advangrid);
				tipPropertyAdvan.PlaceBelow(advangrid);
				tipSqlAdvan.PlaceBelow(tipPropertyAdvan);
				// The AP credit memo, return and goods return buttons are all placed below
				// createReverse, on one spot; which one shows there depends on the visibility set
				// by ShowHideUiElemets.
				folders.PlaceItems(1, false, closeSelected, cancelSelected, createReverse, arCreditMemo);
				apCreditMemo.PlaceBelow(createReverse);
				docReturn.PlaceBelow(createReverse);
				goodsReturn.PlaceBelow(createReverse);
				pricelist.PlaceBelow(arCreditMemo, 15);
				eventForm.PlaceItems(2, true, pricelist, pricelistValidvalues, updatePrlPricelist);
				// The tab order runs from the top search controls through the header, content,
				// logistics and accounting fields to the price list combo.
				eventForm.SetTabOrder(documentType, filter, condition, conditionName, conditionSql, postingDate, 
					dueDate, documentDate, salesEmpl, discount, comment, summaryType, printPickingList, approved,
					allowPartialDelivery, pickAndPackRemark, pickAndPackRemark, bpChannelName, bpChannelCont, shippingType,
					language, trackingNumber, paymentTerms, paymentMethod, bpProject, cancelationDate, requiredDate,
					indicator, federalTaxId, pricelistValidvalues);

				// The design is saved so later openings are loaded by GetFromXml instead of being
				// rebuilt.
				eventForm.SaveToXML();
			}
			return eventForm;
		}

		/// <summary>
		/// Points the help request at the "MasterDataManagers" topic after base handling.
		/// </summary>
		public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
		{
			base.ShowHelp(eventForm, e);
			e.TopicId = "MasterDataManagers";
		}

		/// <summary>
		/// Runs one bulk job off the UI thread. It holds the form, the selected DocEntry list and,
		/// only for ExecuteUpdate, the settings snapshot. Each Execute method disables the main
		/// buttons, calls DocumentManagerController, opens UpdateResultForm, clears the status bar,
		/// reports any exception through Addon.ShowError, and re-enables the buttons only if the
		/// form is still open.
		/// </summary>
		private class WorkerClass
		{
			private readonly List<int> _selectedDocuments;
			private readonly B1Form _eventForm;
			private readonly DocumentManagerSettings _settings;

			public WorkerClass(B1Form eventForm, List<int> selectedDocuments, DocumentManagerSettings settings = null)
			{
				_eventForm = eventForm;
				_selectedDocuments = selectedDocuments;
				_settings = settings;
			}

			/// <summary>
			/// Applies the settings built in Execute; the target type is read from DocObjectType
			/// when the thread runs.
			/// </summary>
			public void ExecuteUpdate()
			{
				try
				{
					EnableDisableItems(false);
					string targetDocType = _eventForm.UserDatasources[Userdatasource.DocObjectType].ValueAsString;
					var result = DocumentManagerController.
						Execute(_selectedDocuments, _settings, targetDocType);
					UpdateResultForm.OpenForm(result, targetDocType);
					Notification.StatusbarClear();
				}
				catch (Exception ex)
				{
					Addon.ShowError(ex, ErrorSource.Gui);
				}
				finally
				{
					// B1Form.IsFormOpen checks the form's UniqueID, so a form closed during the
					// job is not touched again.
					if (B1Form.IsFormOpen(_eventForm.UniqueID))
					{
						EnableDisableItems(true);
					}
				}
			}

			public void ExecuteClose()
			{
				try
				{
					EnableDisableItems(false);
					string sourceDocumentType = _eventForm.UserDatasources[Userdatasource.DocObjectType].ValueAsString;
					// The close, cancel, reverse and gross profit jobs read the UseTransactions
					// flag from the form when the thread starts, as a boolean.
					bool useTransactions = _eventForm.UserDatasources[Userdatasource.UseTransactions].ValueAsBoolean;
					var result = DocumentManagerController.
						CloseSelectedDocuments(_selectedDocuments, useTransactions, sourceDocumentType);
					UpdateResultForm.OpenForm(result, sourceDocumentType);
					Notification.StatusbarClear();
				}
				catch (Exception ex)
				{
					Addon.ShowError(ex, ErrorSource.Gui);
				}
				finally
				{
					if (B1Form.IsFormOpen(_eventForm.UniqueID))
					{
						EnableDisableItems(true);
					}
				}
			}

			public void ExecuteCancel()
			{
				try
				{
					EnableDisableItems(false);
					string sourceDocumentType = _eventForm.UserDatasources[Userdatasource.DocObjectType].ValueAsString;
					bool useTransactions = _eventForm.UserDatasources[Userdatasource.UseTransactions].ValueAsBoolean;
					var result = DocumentManagerController.
						CancelSelectedDocuments(_selectedDocuments, useTransactions, sourceDocumentType);
					UpdateResultForm.OpenForm(result, sourceDocumentType);
					Notification.StatusbarClear();
				}
				catch (Exception ex)
				{
					Addon.ShowError(ex, ErrorSource.Gui);
				}
				finally
				{
					if (B1Form.IsFormOpen(_eventForm.UniqueID))
					{
						EnableDisableItems(true);
					}
				}
			}

			public void ExecuteReverse()
			{
				try
				{
					EnableDisableItems(false);
					string sourceDocumentType = _eventForm.UserDatasources[Userdatasource.DocObjectType].ValueAsString;
					bool useTransactions = _eventForm.UserDatasources[Userdatasource.UseTransactions].ValueAsBoolean;
					var result = DocumentManagerController.
						ReverseFromSelectedDocuments(_selectedDocuments, useTransactions, sourceDocumentType);
					UpdateResultForm.OpenForm(result, sourceDocumentType);
					Notification.StatusbarClear();
				}
				catch (Exception ex)
				{
					Addon.ShowError(ex, ErrorSource.Gui);
				}
				finally
				{
					if (B1Form.IsFormOpen(_eventForm.UniqueID))
					{
						EnableDisableItems(true);
					}
				}
			}

			public void ExecuteUpdateGrossProfit()
			{
				try
				{
					EnableDisableItems(false);
					string sourceDocumentType = _eventForm.UserDatasources[Userdatasource.DocObjectType].ValueAsString;
					bool useTransactions = _eventForm.UserDatasources[Userdatasource.UseTransactions].ValueAsBoolean;
					// Holds the key chosen in the gross profit combo, possibly one of the fixed
					// negative keys added by PopulateSpecial.
					int pricelist = _eventForm.UserDatasources[Userdatasource.SpecGrossProfitPricelist].ValueAsInteger;

					var result = DocumentManagerController.
						UpdateGrossProfitListForSelectedDocuments(_selectedDocuments, pricelist, useTransactions, sourceDocumentType);
					
					UpdateResultForm.OpenForm(result, sourceDocumentType);
					Notification.StatusbarClear();
				}
				catch (Exception ex)
				{
					Addon.ShowError(ex, ErrorSource.Gui);
				}
				finally
				{
					if (B1Form.IsFormOpen(_eventForm.UniqueID))
					{
						EnableDisableItems(true);
					}
				}
			}

			/// <summary>
			/// Turns Execute, Find, ResetSettings, the UseTransactions box and the item with UID
			/// "2" off or on together, so another run cannot be started from this form while a job
			/// is in progress.
			/// </summary>
			private void EnableDisableItems(bool enabled)
			{
				_eventForm.Buttons[Button.Execute].Enabled = enabled;
				_eventForm.Buttons[Button.Find].Enabled = enabled;
				_eventForm.Buttons[Button.ResetSettings].Enabled = enabled;
				_eventForm.Buttons[Button.Find].Enabled = enabled;
				_eventForm.CheckBoxes[CheckBox.UseTransactions].Enabled = enabled;
				_eventForm.Buttons["2"].Enabled = enabled;
			}
		}
	}
}
