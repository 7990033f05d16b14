/*
 * Maps each Mailchimp merge tag of a chosen list to a column in SAP Business One business partner,
 * contact person or default bill-to/ship-to address data. OpenForm builds or loads the form and
 * fills the list combo box. Picking a list calls PopulateGrid, which loads that list's merge
 * fields and any saved mappings into the grid's data table. Each edited field name is checked by
 * ValidateField through a probe query. Pressing the button with UID "1" in update mode hands every
 * mapped row to the controller through AddMergeTags.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Elderix.MailChimpAPI.Model;
using B1MailChimp.Control;
using B1MailChimp.Model;
using SAPbouiCOM;
using DataTable = SAPbouiCOM.DataTable;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.DataAccess;
using B1MailChimp.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using B1ComboBox = SBO.UI.FormItems.B1ComboBox;
using B1DataTable = SBO.UI.FormItems.B1DataTable;
using B1Grid = SBO.UI.FormItems.B1Grid;
using B1GridColumnComboBox = SBO.UI.FormItems.B1GridColumnComboBox;
using B1GridColumnEditText = SBO.UI.FormItems.B1GridColumnEditText;
using B1StaticText = SBO.UI.FormItems.B1StaticText;
using FormMode = SAPbouiCOM.BoFormMode;

namespace B1MailChimp.View {
	public class MergeTagsMapperForm : ModuleFormAdapter {
		public const string FormType = "BOY_18_MERGETAGS"; // Length < 20!
		/// <summary>
		/// Item UIDs are grouped by control kind. Inside this class the nested DataTable and
		/// ComboBox structs hide the imported type names, which is why the B1 aliases are used for
		/// those types.
		/// </summary>
		private struct ComboBox {
			public const string List = "BOY_6";
		}
		private struct DataTable {
			public const string Uid = "BOY_2";

			public struct Columns {
				public const string TagName = "BOY_3";
				public const string TagTable = "BOY_4";
				public const string TagField = "BOY_5";
			}
		}
		private struct Grid {
			public const string MergeTagGrid = "BOY_1";
		}
		private struct StaticText {
			public const string List = "BOY_8";
			public const string ContactKeyWord = "BOY_S1";
			public const string DocKeyKeyWord = "BOY_S2";
		}
		private struct UserdataSource {
			public const string List = "BOY_7";
		}

		public MergeTagsMapperForm(AddonData addonData)
			: base(addonData) {
			DefinedFormType = FormType;
		}

		/// <summary>
		/// Only events for this form type are handled. Each branch matches one item, column and
		/// phase, so a single event runs at most one branch.
		/// </summary>
		public override void EventItem(B1ItemEvent pVal, B1Form eventForm) {
			base.EventItem(pVal, eventForm);

			if (pVal.FormTypeEx != FormType) {
				return;
			}

			if (pVal.IsComboSelect(ComboBox.List, EventState.BeforeAction)) {
				// The list combo box does not affect form mode, so update mode here means only
				// grid edits are pending. Cancelling the prompt stops the selection and keeps the
				// current grid.
				if (eventForm.Mode == FormMode.fm_UPDATE_MODE && Notification.Prompt(Translation.YouHaveUnsavedChanges + SboTranslation.ContinueAnyway) == false) {
					pVal.BubbleEvent = false;
					return;
				}
			} else if (pVal.IsValidate(Grid.MergeTagGrid, DataTable.Columns.TagField)) {
				ValidateField(pVal, eventForm);
			} else if (pVal.IsComboSelect(ComboBox.List, EventState.AfterAction)) {
				PopulateGrid(eventForm);
			} else if (pVal.IsItemPressed("1", FormMode.fm_UPDATE_MODE, EventState.BeforeAction)) {
				AddMergeTags(eventForm);
			}
		}

		/// <summary>
		/// Checks one edited row by running a one-row query that selects the typed field from the
		/// chosen table. If execution throws, the field is reported as invalid. Rows with no field,
		/// no table or the Sql type are not checked.
		/// </summary>
		private static void ValidateField(B1ItemEvent pVal, B1Form eventForm) {
			var row = pVal.Row;
			B1DataTable dataTable = eventForm.DataTables[DataTable.Uid];
			string field = dataTable.GetValueAsString(DataTable.Columns.TagField, row);
			int table = dataTable.GetValueAsInteger(DataTable.Columns.TagTable, row);

			if (string.IsNullOrEmpty(field) || IsValidTableSelected(table) == false) {
				return;
			}
			// The field is inserted into the SQL text, so names that fail the identifier pattern
			// are rejected before any query runs.
			if (IsValidFieldName(field) == false) {
				Notification.MessageBox(Translation.InvalidFieldNameSupplied + ": " + field);
				return;
			}
			try {
				// Example: ContactPerson and "Name" produce "SELECT TOP 1  T1.Name AS 'T1.Name'
				// FROM OCRD T0 JOIN OCPR T1 ...". That query must join all four aliases whichever
				// table is picked.
				var t = (MergeTagMap.TableType)table;

				StringBuilder sql = new StringBuilder();
				sql.AppendFormat("SELECT TOP 1 ");
				switch (t) {
					case MergeTagMap.TableType.BusinessPartner:
						sql.AppendFormat(" {0}.{1} AS '{0}.{1}' ", "T0", field);
						break;
					case MergeTagMap.TableType.ContactPerson:
						sql.AppendFormat(" {0}.{1} AS '{0}.{1}' ", "T1", field);
						break;
					case MergeTagMap.TableType.AddressBillTo:
						sql.AppendFormat(" {0}.{1} AS '{0}.{1}' ", "T2", field);
						break;
					case MergeTagMap.TableType.AddressShipTo:
						sql.AppendFormat(" {0}.{1} AS '{0}.{1}' ", "T3", field);
						break;
				}
				sql.AppendFormat(" FROM {0} T0", "OCRD");
				sql.AppendFormat(" JOIN {0} T1 ON T0.CardCode = T1.CardCode", "OCPR");
				sql.AppendFormat(" INNER JOIN {0} T2 ON T0.CardCode = T2.CardCode", "CRD1");
				sql.AppendFormat(" INNER JOIN {0} T3 ON T0.CardCode = T3.CardCode", "CRD1");
				sql.AppendFormat(" WHERE");
				// T2 and T3 both read CRD1. They are narrowed to the partner's default bill-to
				// ('B') and ship-to ('S') address rows.
				sql.AppendFormat(" {0}.{1} = 'B' AND {0}.{2} = {3}", "T2", "AdresType", "Address", "T0.BillToDef");
				sql.AppendFormat(" AND {0}.{1} = 'S' AND {0}.{2} = {3}", "T3", "AdresType", "Address", "T0.ShipToDef");

				DataLayer.ExecuteCommand(sql.ToString());
				GC.Collect();
			} catch (Exception) {
				Notification.MessageBox(Translation.InvalidFieldNameSupplied + ": " + field);
			}
		}

		/// <summary>
		/// Accepts a letter or underscore followed by letters, digits or underscores. For example
		/// "U_Code" passes, while "1Code" and "Card Name" fail.
		/// </summary>
		private static bool IsValidFieldName(string field) {
			return Regex.IsMatch(field, "^[A-Za-z_][A-Za-z0-9_]*$");
		}

		/// <summary>
		/// -1 is the "None" value that PopulateGrid writes for unmapped tags. Sql is excluded
		/// because its field text is not a column name.
		/// </summary>
		private static bool IsValidTableSelected(int table) {
			return table != -1 && table != (int)MergeTagMap.TableType.Sql;
		}

		/// <summary>
		/// Called before the button action, so the mappings are saved before the form's own update
		/// completes. Rows stay in grid order.
		/// </summary>
		private void AddMergeTags(B1Form eventForm) {
			Notification.StatusbarWarning(Translation.UpdatingContactInformationPleaseWait);
			using (eventForm.Freeze()) {
				B1DataTable dataTable = eventForm.DataTables[DataTable.Uid];
				var list = eventForm.UserDatasources[UserdataSource.List].ValueAsString;

				List<MergeTagMap> mergeTagMaps = new List<MergeTagMap>();

				for (int i = 0; i < dataTable.Rows.Count; i++) {
					var field = dataTable.GetValueAsString(DataTable.Columns.TagField, i);
					int table = dataTable.GetValueAsInteger(DataTable.Columns.TagTable, i);

					// Unlike ValidateField, Sql rows are kept here. Only rows with no table or an
					// empty field are dropped.
					if (string.IsNullOrEmpty(field) == false && table != -1) {
						var tagName = dataTable.GetValueAsString(DataTable.Columns.TagName, i);

						mergeTagMaps.Add(new MergeTagMap(list, tagName, (MergeTagMap.TableType)table, field));
					}
				}

				// The selected list id goes both into each map and as a separate argument to the
				// controller.
				MergeTagsMapperController.Instance.UpdateMergeTags(mergeTagMaps, list);
			}
		}

		/// <summary>
		/// Rebuilds the grid for the list in the user data source, with one row per merge field of
		/// that list except EMAIL.
		/// </summary>
		private static void PopulateGrid(B1Form eventForm) {
			var id = eventForm.UserDatasources[UserdataSource.List].ValueAsString;

			if (string.IsNullOrEmpty(id)) {
				return;
			}

			Notification.StatusbarWarning(Translation.PleaseWaitWhileCollectingDataFromMailchimp);
			using (eventForm.Freeze()) {
				var practicalMergeFields = MailChimpMergeVarsController.Instance.GetMergeFields(id).MergeFields.Where(x => x.Tag != "EMAIL").ToList();

				B1DataTable dataTable = eventForm.DataTables[DataTable.Uid];
				// Clearing an SAP B1 data table removes its columns as well as its rows, so the
				// three columns are added again before the rows.
				dataTable.Clear();
				dataTable.Columns.Add(DataTable.Columns.TagName, BoFieldsType.ft_AlphaNumeric, 30);
				dataTable.Columns.Add(DataTable.Columns.TagTable, BoFieldsType.ft_AlphaNumeric, 5);
				dataTable.Columns.Add(DataTable.Columns.TagField, BoFieldsType.ft_AlphaNumeric, 254);
				dataTable.Rows.Add(practicalMergeFields.Count);

				var mergeTagMaps = MergeTagsMapperController.Instance.GetMergeTags();

				for (int i = 0; i < practicalMergeFields.Count; i++) {
					var tagName = practicalMergeFields[i].Tag;
					// A saved map counts only if both its list id and its tag match. Without one,
					// the row gets "-1" and an empty field, so it shows as "None".
					var entity = mergeTagMaps.FirstOrDefault(x => x.List == id && x.MergeTag == tagName);

					if (entity != null) {
						dataTable.SetValue(DataTable.Columns.TagName, i, tagName);
						// The enum is stored as its invariant integer text so it matches the
						// valid-value keys that FormatGrid sets on the table column.
						dataTable.SetValue(DataTable.Columns.TagTable, i, ((int)entity.Table).ToString(CultureInfo.InvariantCulture));
						dataTable.SetValue(DataTable.Columns.TagField, i, entity.Field);
					} else {
						dataTable.SetValue(DataTable.Columns.TagName, i, tagName);
						dataTable.SetValue(DataTable.Columns.TagTable, i, "-1");
						dataTable.SetValue(DataTable.Columns.TagField, i, string.Empty);
					}
				}

				// The columns were just recreated, so their captions, editability and combo values
				// have to be set again.
				FormatGrid(eventForm);
			}
			Notification.StatusbarWarning(Translation.Ready);
		}

		/// <summary>
		/// Does nothing but show a status bar error when no API key is configured, because the list
		/// and merge-field lookups need it.
		/// </summary>
		public static void OpenForm() {
			if (string.IsNullOrEmpty(ConfigurationController.Instance.GetConfiguration().ApiKey)) {
				Notification.StatusbarError(Translation.InvalidConfigurationPleaseMakeSureTheAPIKeyIsCorrect);
				return;
			}

			B1Form form = DesignForm();

			using (form.Freeze()) {
				// Refreshes the merge-field cache when the form opens, so later list selections
				// read current Mailchimp data.
				MailChimpMergeVarsController.Instance.RefreshCache();
				form.AddEnviromentInformationToTitle();
				var listIdAndNames = ListController.Instance.GetListIdsAndNames();
				B1ComboBox comboBoxLists = form.ComboBoxes[ComboBox.List];
				comboBoxLists.SetValidValues(listIdAndNames);
				// The combo box stores the list id and shows its name.
				comboBoxLists.ExpandType = BoExpandType.et_ValueDescription;
                comboBoxLists.DisplayDescription = true;
				FormatGrid(form);
			}
		}

		/// <summary>
		/// Sets up the three grid columns. Only the tag name is read-only.
		/// </summary>
		private static void FormatGrid(B1Form f) {
			B1Grid grid = f.Grids[Grid.MergeTagGrid];

			B1GridColumnEditText colTagName = grid.EditTextColumns[DataTable.Columns.TagName];
			colTagName.Editable = false;
			colTagName.TitleObject.Caption = Translation.MergeName;
			colTagName.TitleObject.Sortable = true;

			// Keys are the invariant integer text of each TableType plus "-1" for None, matching
			// what PopulateGrid writes. For example, if BusinessPartner were 0, the key would be
			// "0".
			var TagTypes = new Dictionary<string, string> {
				{"-1", "None"},
				{Convert.ToInt32(MergeTagMap.TableType.BusinessPartner).ToString(CultureInfo.InvariantCulture), SboTranslation.BusinessPartner},
				{Convert.ToInt32(MergeTagMap.TableType.ContactPerson).ToString(CultureInfo.InvariantCulture), SboTranslation.ContactPerson},
				{Convert.ToInt32(MergeTagMap.TableType.AddressBillTo).ToString(CultureInfo.InvariantCulture), SboTranslation.Address + " " + Translation.BillTo},
				{Convert.ToInt32(MergeTagMap.TableType.AddressShipTo).ToString(CultureInfo.InvariantCulture), SboTranslation.Address + " " +  Translation.ShipTo},
				{Convert.ToInt32(MergeTagMap.TableType.Sql).ToString(CultureInfo.InvariantCulture), SboTranslation.Sql},
			};

			B1GridColumnComboBox colTagTable = grid.ComboBoxColumns[DataTable.Columns.TagTable];
			colTagTable.Editable = true;
			colTagTable.TitleObject.Caption = Translation.Table;
			colTagTable.TitleObject.Sortable = true;
			colTagTable.DisplayType = BoComboDisplayType.cdt_Description;
			colTagTable.SetValidValues(TagTypes);

			B1GridColumnEditText colTagValue = grid.EditTextColumns[DataTable.Columns.TagField];
			colTagValue.Editable = true;
			colTagValue.TitleObject.Caption = Translation.Field;
			colTagValue.TitleObject.Sortable = true;

			grid.AutoResizeColumns();
		}

		/// <summary>
		/// Loads the cached form definition for FormType. Only when none exists does it build the
		/// form in code and save it as XML, so later opens take the first path.
		/// </summary>
		private static B1Form DesignForm() {
			B1Form form = B1Form.GetFromXml(FormType);

			if (form == null) {
				const int h = 485;
				const int w = 515;

				form = new B1Form(Translation.MergeTagMapping, FormType, BoFormBorderStyle.fbs_Fixed, w, h, true);
				form.UserDatasources.Add(UserdataSource.List, BoDataType.dt_SHORT_TEXT, 254);

				var gridDataTable = form.DataTables.Add(DataTable.Uid);
				gridDataTable.Columns.Add(DataTable.Columns.TagName, BoFieldsType.ft_AlphaNumeric, 30);
				gridDataTable.Columns.Add(DataTable.Columns.TagTable, BoFieldsType.ft_AlphaNumeric, 5);
				gridDataTable.Columns.Add(DataTable.Columns.TagField, BoFieldsType.ft_AlphaNumeric, 20);


				// The grid is 20 pixels narrower than the form and 360 pixels high.
				var grid = form.Grids.Add(Grid.MergeTagGrid, gridDataTable, w - 20, 360, BoMatrixSelect.ms_None);



				var lblList = form.StaticTexts.Add(StaticText.List, Translation.SelectList);

				var sc1 = form.StaticTexts.Add(StaticText.ContactKeyWord, Translation.ContactIsTheContactIdForTheContactPersonThereIsBeingSynched, 400);
				sc1.ForeColorEx = Color.Maroon;

				var sc2 = form.StaticTexts.Add(StaticText.DocKeyKeyWord, Translation.DockeyIsTheCardcodeForTheForTheContactThereIsBeingSynched, 400);
				sc2.ForeColorEx = Color.Maroon;

				var cboList = form.ComboBoxes.Add(ComboBox.List, true, UserdataSource.List, 200);
				// Choosing a list therefore never sets update mode, which the unsaved-changes
				// prompt in EventItem depends on.
				cboList.AffectsFormMode = false;

				// Only the label has an absolute position. Every other item is placed relative to
				// it, so moving the label moves the whole layout.
				lblList.Move(5, 5);
				cboList.PlaceRightTo(lblList);
				grid.PlaceBelow(lblList);
				sc1.PlaceBelow(grid);
				sc2.PlaceBelow(sc1);

				form.AddSupportForHebrewLanguage();
				form.SaveToXML();
			}

			return form;
		}

		public override void ShowHelp(B1Form eventForm, HelpEventArgs e) {
			base.ShowHelp(eventForm, e);

			// The base handler runs first, and then the topic is set to this form's help page.
			e.TopicId = "MailChimpMergeTags";
		}
	}
}
