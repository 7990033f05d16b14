/*
 * Builds a tab of label, combo box, edit and checkbox controls and turns what the user enters into
 * a ProductionHeader. Design registers the user data sources, the project choose-from-list and the
 * controls bound to those sources. Fill then loads the combo box choices, Reset puts every source
 * back to its start value, and GetOptions reads all thirteen sources into one ProductionHeader.
 * Picking a project from the choose-from-list writes its code and ticks the matching change flag.
 * The properties near the end look up each source by ID on every access, so nothing is cached
 * between calls.
 */
using MasterDataManager.LRF;
using MasterDataManager.ProductionDataManager.Model;
using MasterDataManager.SharedMasterData.Model;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using static SBO.Businesslogic.ValidValuesHelper;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace MasterDataManager.ProductionDataManager.View
{
	public class HeaderTabUserControl : B1UserControl, IOptionsTab<ProductionHeader>
	{
		/// <summary>
		/// PlannedQuantityChange and DueDateChange reuse their data source IDs as item IDs;
		/// ProjectChange has its own item ID.
		/// </summary>
		private struct CheckBox
		{
			public const string PlannedQuantityChange = "BOY_U1_U11";
			public const string DueDateChange = "BOY_U1_U12";
			public const string ProjectChange = "BOY_U1_CK1";
		}

		private struct ChooseFromList
		{
			public const string Project = "BOY_U1_CFL1";
		}

		private struct Combobox
		{
			public const string Status = "BOY_U1_CB1";
			public const string Warehouse = "BOY_U1_CB2";
			public const string Dimension1 = "BOY_U1_CB3";
			public const string Dimension2 = "BOY_U1_CB4";
			public const string Dimension3 = "BOY_U1_CB5";
			public const string Dimension4 = "BOY_U1_CB6";
			public const string Dimension5 = "BOY_U1_CB7";
		}

		/// <summary>
		/// PlannedQuantity and DueDate use the same ID strings as the data sources they bind to.
		/// </summary>
		private struct EditText
		{
			public const string PlannedQuantity = "BOY_U1_U2";
			public const string DueDate = "BOY_U1_U4";
			public const string Project = "BOY_U1_E1";
		}

		private struct StaticText
		{
			public const string Status = "BOY_U1_S1";
			public const string PlannedQuantity = "BOY_U1_S2";
			public const string Warehouse = "BOY_U1_S3";
			public const string DueDate = "BOY_U1_S4";
			public const string Dimension1 = "BOY_U1_S5";
			public const string Dimension2 = "BOY_U1_S6";
			public const string Dimension3 = "BOY_U1_S7";
			public const string Dimension4 = "BOY_U1_S8";
			public const string Dimension5 = "BOY_U1_S9";
			public const string Project = "BOY_U1_S10";
		}

		/// <summary>
		/// IDs of form-level user data sources. Every value on the tab is stored in and read from
		/// these sources, not taken from the controls.
		/// </summary>
		private struct Userdatasource
		{
			public const string Status = "BOY_U1_U1";
			public const string PlannedQuantity = "BOY_U1_U2";
			public const string Warehouse = "BOY_U1_U3";
			public const string DueDate = "BOY_U1_U4";
			public const string Dimension1 = "BOY_U1_U5";
			public const string Dimension2 = "BOY_U1_U6";
			public const string Dimension3 = "BOY_U1_U7";
			public const string Dimension4 = "BOY_U1_U8";
			public const string Dimension5 = "BOY_U1_U9";
			public const string Project = "BOY_U1_U10";
			public const string PlannedQuantityChange = "BOY_U1_U11";
			public const string DueDateChange = "BOY_U1_U12";
			public const string ProjectChange = "BOY_U1_U13";
		}

		public HeaderTabUserControl(B1Form form) : base(form)
		{
		}

		/// <summary>
		/// Creates the controls in the given pane. The sources are added first because each combo
		/// box, edit and checkbox names its source when it is added. Each changeable field becomes
		/// a row of label, checkbox and edit: PlaceItems lays out label/control pairs with the
		/// checkbox as the row's control, and the edit is then put to the right of that checkbox.
		/// </summary>
		public override void Design(B1UserControlPlacement placement)
		{
			// Text lengths are 8 characters for the dimensions and warehouse, 20 for project and
			// 30 for status, and 1 character for each change flag that backs a checkbox.
			Form.UserDatasources.Add(Userdatasource.Dimension1, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 8);
			Form.UserDatasources.Add(Userdatasource.Dimension2, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 8);
			Form.UserDatasources.Add(Userdatasource.Dimension3, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 8);
			Form.UserDatasources.Add(Userdatasource.Dimension4, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 8);
			Form.UserDatasources.Add(Userdatasource.Dimension5, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 8);
			Form.UserDatasources.Add(Userdatasource.Warehouse, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 8);
			// A date-typed source lets GetOptions read the due date back as a DateTime.
			Form.UserDatasources.Add(Userdatasource.DueDate, SAPbouiCOM.BoDataType.dt_DATE);
			Form.UserDatasources.Add(Userdatasource.DueDateChange, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
			Form.UserDatasources.Add(Userdatasource.PlannedQuantity, SAPbouiCOM.BoDataType.dt_QUANTITY);
			Form.UserDatasources.Add(Userdatasource.PlannedQuantityChange, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
			Form.UserDatasources.Add(Userdatasource.Project, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 20);
			Form.UserDatasources.Add(Userdatasource.Status, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 30);
			Form.UserDatasources.Add(Userdatasource.ProjectChange, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);

			// The project edit below links this list to its PrjCode column, which SelectProject
			// reads back after a pick.
			Form.ChooseFromLists.Add(ChooseFromList.Project, "63");

			var stDimension1 = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.Dimension1, Translation.Dimension1, 200);
			var stDimension2 = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.Dimension2, Translation.Dimension2, 200);
			var stDimension3 = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.Dimension3, Translation.Dimension3, 200);
			var stDimension4 = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.Dimension4, Translation.Dimension4, 200);
			var stDimension5 = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.Dimension5, Translation.Dimension5, 200);
			var stDueDate = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.DueDate, SboTranslation.DueDate, 179);
			var stPlannedQuantity = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.PlannedQuantity, Translation.PlannedQuantity, 179);
			var stWarehouse = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.Warehouse, SboTranslation.Warehouse, 200);
			var stProject = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.Project, SboTranslation.Project, 179);
			var stStatus = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.Status, SboTranslation.Status, 200);

			var cbDimension1 = Form.ComboBoxes.AddToPane(placement.Panelevel, Combobox.Dimension1, true, Userdatasource.Dimension1, 300);
			var cbDimension2 = Form.ComboBoxes.AddToPane(placement.Panelevel, Combobox.Dimension2, true, Userdatasource.Dimension2, 300);
			var cbDimension3 = Form.ComboBoxes.AddToPane(placement.Panelevel, Combobox.Dimension3, true, Userdatasource.Dimension3, 300);
			var cbDimension4 = Form.ComboBoxes.AddToPane(placement.Panelevel, Combobox.Dimension4, true, Userdatasource.Dimension4, 300);
			var cbDimension5 = Form.ComboBoxes.AddToPane(placement.Panelevel, Combobox.Dimension5, true, Userdatasource.Dimension5, 300);

			var project = Form.EditTexts.AddToPane(placement.Panelevel, EditText.Project, SboTranslation.Project, Userdatasource.Project, 300);
			project.SetChooseFromList(ChooseFromList.Project, "PrjCode");

			var cbWarehouse = Form.ComboBoxes.AddToPane(placement.Panelevel, Combobox.Warehouse, true, Userdatasource.Warehouse, 300);
			var cbStatus = Form.ComboBoxes.AddToPane(placement.Panelevel, Combobox.Status, true, Userdatasource.Status, 300);

			var plannedQuantity = Form.EditTexts.AddToPane(placement.Panelevel, EditText.PlannedQuantity, Translation.PlannedQuantity, Userdatasource.PlannedQuantity, 300);
			// Keeps the quantity box blank instead of showing 0, which is the value Reset writes.
			plannedQuantity.SuppressZeros = true;
			var dueDate = Form.EditTexts.AddToPane(placement.Panelevel, EditText.DueDate, SboTranslation.DueDate, Userdatasource.DueDate, 300);

			var dueDateChange = Form.CheckBoxes.AddToPane(placement.Panelevel, CheckBox.DueDateChange, "", Userdatasource.DueDateChange, 20);
			var plannedQuantityChange = Form.CheckBoxes.AddToPane(placement.Panelevel, CheckBox.PlannedQuantityChange, "", Userdatasource.PlannedQuantityChange, 20);
			var projectChange = Form.CheckBoxes.AddToPane(placement.Panelevel, CheckBox.ProjectChange, "", Userdatasource.ProjectChange, 20);

			PlaceFirstItem(stStatus, placement);
			// The list alternates label and control, with each change checkbox standing in for its
			// edit. The edits are placed beside those checkboxes afterwards.
			Form.PlaceItems(2, true, 15, 5, stStatus, cbStatus, stPlannedQuantity, plannedQuantityChange, stWarehouse, cbWarehouse, stDueDate, dueDateChange, stDimension1, cbDimension1, stDimension2, cbDimension2, stDimension3, cbDimension3, stDimension4, cbDimension4, stDimension5, cbDimension5, stProject, projectChange);

			dueDate.PlaceRightTo(dueDateChange);
			plannedQuantity.PlaceRightTo(plannedQuantityChange);
			project.PlaceRightTo(projectChange);

			// The tab order lists only the entry controls; the three change checkboxes are left
			// out.
			Form.SetTabOrder(100, cbStatus, plannedQuantity, cbWarehouse, dueDate, cbDimension1, cbDimension2, cbDimension3, cbDimension4, cbDimension5, project);
		}

		/// <summary>
		/// Restores start values inside one form freeze. The combo-bound sources get "X", project
		/// and due date become empty, quantity becomes zero, and all three change flags become
		/// false.
		/// </summary>
		public void Reset()
		{
			using(Form.Freeze())
			{
				UserDatasourceStatus.ValueAsString = "X";
				UserDatasourceDimension1.ValueAsString = "X";
				UserDatasourceDimension2.ValueAsString = "X";
				UserDatasourceDimension3.ValueAsString = "X";
				UserDatasourceDimension4.ValueAsString = "X";
				UserDatasourcedimension5.ValueAsString = "X";
				UserDatasourceProject.ValueAsString = string.Empty;
				UserDatasourceProjectChange.ValueAsBoolean = false;
				UserDatasourcePlannedQunatity.ValueAsDecimal = decimal.Zero;
				UserDatasourcePlannedQuantityChange.ValueAsBoolean = false;
				UserDatasourceDueDate.ValueAsString = string.Empty;
				UserDatasourceDueDateChange.ValueAsBoolean = false;
				UserDatasourceWarehouse.ValueAsString = "X";
			}
		}

		/// <summary>
		/// Each property fetches its source by ID on every call, so it works only after Design has
		/// added that source.
		/// </summary>
		private B1UserDatasource UserDatasourceWarehouse { get { return Form.UserDatasources[Userdatasource.Warehouse]; } }
		private B1UserDatasource UserDatasourceDueDateChange { get { return Form.UserDatasources[Userdatasource.DueDateChange]; } }
		private B1UserDatasource UserDatasourceDueDate { get { return Form.UserDatasources[Userdatasource.DueDate]; } }
		private B1UserDatasource UserDatasourcePlannedQuantityChange { get { return Form.UserDatasources[Userdatasource.PlannedQuantityChange]; } }
		private B1UserDatasource UserDatasourcePlannedQunatity { get { return Form.UserDatasources[Userdatasource.PlannedQuantity]; } }
		private B1UserDatasource UserDatasourceProject { get { return Form.UserDatasources[Userdatasource.Project]; } }
		private B1UserDatasource UserDatasourceProjectChange { get { return Form.UserDatasources[Userdatasource.ProjectChange]; } }
		private B1UserDatasource UserDatasourcedimension5 { get { return Form.UserDatasources[Userdatasource.Dimension5]; } }
		private B1UserDatasource UserDatasourceDimension4 { get { return Form.UserDatasources[Userdatasource.Dimension4]; } }
		private B1UserDatasource UserDatasourceDimension3 { get { return Form.UserDatasources[Userdatasource.Dimension3]; } }
		private B1UserDatasource UserDatasourceDimension2 { get { return Form.UserDatasources[Userdatasource.Dimension2]; } }
		private B1UserDatasource UserDatasourceDimension1 { get { return Form.UserDatasources[Userdatasource.Dimension1]; } }
		private B1UserDatasource UserDatasourceStatus { get { return Form.UserDatasources[Userdatasource.Status]; } }

		/// <summary>
		/// Reads all current source values in one pass. The arguments are positional, so swapping
		/// two adjacent string arguments here would still compile but pass each value to the wrong
		/// parameter.
		/// </summary>
		public ProductionHeader GetOptions()
		{
			using(Form.Freeze())
				return new ProductionHeader(UserDatasourceDimension1.ValueAsString, UserDatasourceDimension2.ValueAsString,
				                            UserDatasourceDimension3.ValueAsString, UserDatasourceDimension4.ValueAsString, UserDatasourcedimension5.ValueAsString,
				                            UserDatasourceDueDate.ValueAsDateTime, UserDatasourceDueDateChange.ValueAsBoolean,
				                            UserDatasourcePlannedQunatity.ValueAsDecimal, UserDatasourcePlannedQuantityChange.ValueAsBoolean,
				                            UserDatasourceProject.ValueAsString, UserDatasourceProjectChange.ValueAsBoolean,
				                            UserDatasourceStatus.ValueAsString, UserDatasourceWarehouse.ValueAsString);
		}

		/// <summary>
		/// Loads the combo box choices by item ID, so Design must run first. Each of dimensions 1
		/// to 5 gets the distribution rules for its own dimension number. Status is the only list
		/// passed true as the last argument.
		/// </summary>
		public void Fill()
		{
			using(Form.Freeze())
			{
				Module.PopulateComboBoxAsString(Form, Combobox.Dimension1, ValidValuesHelper.Common.GetDistributionRuleForDimension(1), false);
				Module.PopulateComboBoxAsString(Form, Combobox.Dimension2, ValidValuesHelper.Common.GetDistributionRuleForDimension(2), false);
				Module.PopulateComboBoxAsString(Form, Combobox.Dimension3, ValidValuesHelper.Common.GetDistributionRuleForDimension(3), false);
				Module.PopulateComboBoxAsString(Form, Combobox.Dimension4, ValidValuesHelper.Common.GetDistributionRuleForDimension(4), false);
				Module.PopulateComboBoxAsString(Form, Combobox.Dimension5, ValidValuesHelper.Common.GetDistributionRuleForDimension(5), false);
				Module.PopulateComboBoxAsString(Form, Combobox.Status, ValidValuesHelper.Common.ProductionOrderStatus, true);
				Module.PopulateComboBoxAsString(Form, Combobox.Warehouse, ValidValuesHelper.Common.Warehouses, false);
			}
		}

		/// <summary>
		/// The base control handles the event first. This override then reacts only to the project
		/// choose-from-list on the project edit.
		/// </summary>
		public override void EventItem(B1ItemEvent pVal)
		{
			base.EventItem(pVal);

			if (pVal.IsChooseFromList(EditText.Project, ChooseFromList.Project))
			{
				SelectProject(pVal);
			}
		}

		/// <summary>
		/// Takes PrjCode from the first selected row only. It also sets the project change flag, so
		/// choosing a project from the list marks it to be applied without the user ticking the
		/// box.
		/// </summary>
		private void SelectProject(B1ItemEvent pVal)
		{
			UserDatasourceProject.ValueAsString = pVal.SelectedObjects.GetValueAsString("PrjCode", 0);
			UserDatasourceProjectChange.ValueAsBoolean = true;
		}
	}
}
