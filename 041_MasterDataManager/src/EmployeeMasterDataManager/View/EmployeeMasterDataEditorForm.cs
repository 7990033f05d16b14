/*
 * Drives a floating SAP Business One form for editing employee master data in bulk. A saved or
 * typed SQL condition selects rows from OHEM into a result grid, tabbed panes collect the new
 * values, and Execute or Delete applies them to every ticked employee. EventItem dispatches each
 * button, combo, choose-from-list, validate and double-click event to a static helper that takes
 * the form as a parameter. OpenForm calls DesignForm, which builds the layout in code only when no
 * saved XML exists, and then fills every combo and grid. Execute reads the form's user data
 * sources and data tables back into one EmployeeManagerSettings, and WorkerClass runs the update
 * or delete on a new thread while the action buttons are disabled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using MasterDataManager.EmployeeMasterDataManager.Control;
using MasterDataManager.EmployeeMasterDataManager.Model;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData.Control;
using MasterDataManager.SharedMasterData.Model;
using MasterDataManager.SharedMasterData.View;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.DI;
using SBO.Feedback.Control;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItemCollections;
using SBO.UI.FormItems;
using Module = MasterDataManager.Module;
using MDMLRF = MasterDataManager.LRF.Translation;
using SBOLRF = SBO.QuariFen.LRF.SboTranslation;
using Condition = MasterDataManager.SharedMasterData.Model.Condition;

namespace MasterDataManager.EmployeeMasterDataManager.View
{
	/// <summary>
	/// Form adapter that the add-on framework calls with menu, item and help events. It holds no
	/// instance state of its own: everything lives in the B1Form passed to each event. That is why
	/// the helpers below are static and take the form as a parameter.
	/// </summary>
	public class EmployeeMasterDataEditorForm : ModuleFormAdapter
	{
		#region Form properites

		/// <summary>
		/// Form type is used for notifying the injected addon that the instance of your form has belonged to your form type and able to intercept form event
		/// </summary>
		public const string FormType = @"BOY_81_EMDM";

		#endregion Form properites

		#region Component initialization

		/// <summary>
		/// Passes the add-on data to the base adapter and sets DefinedFormType to FormType, so the
		/// framework can route this form type's events here.
		/// </summary>
		public EmployeeMasterDataEditorForm(AddonData addonData)
			: base((AddonData) addonData)
		{
			this.DefinedFormType = FormType;
		}

		#endregion Component initialization

		#region MenuEvent

		/// <summary>
		/// Lets the base adapter see the menu event first, then opens the editor for its menu
		/// entry. Only the pass with BeforeAction false is handled, so OpenForm runs once per
		/// click.
		/// </summary>
		public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
		{
			base.EventMenu(pVal, eventForm);
			switch (pVal.MenuUID)
			{
				case @"BOY_81_EMDMI":
					if (!pVal.BeforeAction)
						OpenForm();
					break;
			}
		}

		#endregion

		#region ItemEvent

		/// <summary>
		/// Event filter for form items
		/// </summary>
		public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
			base.EventItem(pVal, eventForm);
			// Events raised by forms of any other type stop here, after the base class has had
			// them.
			if (pVal.FormTypeEx != FormType)
				return;

			// Runs before the button checks, so a click on any folder tab switches the visible
			// pane.
			pVal.HandleFolderPaneSwitch(eventForm, Folder.FolderPrefix);

			if (pVal.IsItemPressed(Button.Find))
			{
				// A non-empty result grid means an earlier search has already run. The user is
				// offered a reset of the edited values first, but the new search runs whatever the
				// answer.
				if (eventForm.DataTables[DataTable.Result.Uid].Rows.Count > 0)
				{
					if (Notification.Prompt(MDMLRF.ResetAllSelectedSettings + @"?"))
						ResetAllSettings(eventForm);
				}
				FindEmployees(eventForm);
			}
			else if (pVal.IsItemPressed(Button.ResetAllSelectedSettings))
			{
				if (Notification.Prompt(MDMLRF.ResetAllSelectedSettings + @"?"))
					ResetAllSettings(eventForm);
			}
			else if (pVal.IsItemPressed(Button.Execute))
			{
				// This count only drives the confirmation text and the warning. Execute gathers
				// the ticked ids again by itself.
				var employeeIdsToUpdate = new List<int>();
				GetEmployeeIdsToUpdate(eventForm, employeeIdsToUpdate);
				if (employeeIdsToUpdate.Count > 0)
				{
					if (Notification.Prompt(string.Format(MDMLRF.AreYouSureYouWishToUpdateTheSelectedEmployees_, employeeIdsToUpdate.Count)))
						Execute(eventForm);
				}
				else
				{
					Notification.StatusbarWarning(MDMLRF.NoEmployeesSelected);
				}
			}
			else if (pVal.IsItemPressed(Button.SaveCondition))
			{
				AddOrUpdateCondition(eventForm);
			}
			else if (pVal.IsItemPressed(Button.DeleteCondition))
			{
				DeleteSelectedCondition(eventForm);
			}
			else if (pVal.IsComboSelect(ComboBox.Condition))
			{
				// The combo's data source holds the code of the chosen condition. Its name and SQL
				// are copied into the edit fields so they can be run as they are, or edited and
				// saved again.
				var condition = ConditionController.GetCondition(eventForm.UserDatasources[Userdatasources.SavedConditions].ValueAsString);
				eventForm.UserDatasources[Userdatasources.Condition].ValueAsString = condition.Name;
				eventForm.UserDatasources[Userdatasources.ConditionSql].ValueAsString = condition.ConditionValue;
			}
			else if (pVal.IsChooseFromList(EditText.Manager, ChooseFromList.Manager))
			{
				// When the selection comes back empty, for example because the picker was closed
				// without a choice, the manager fields stay as they were.
				if (pVal.SelectedObjects.Rows.Count > 0)
					SetManagerName(pVal, eventForm);
			}
			else if (pVal.IsItemPressed(Grid.Result, DataTable.Result.Columns.Include) && pVal.Row == -1)
			{
				var grid = eventForm.Grids[pVal.ItemUID];
				Module.HandleSelectAll(eventForm,pVal.ColUID,grid.DataTable);
			}
			else if (pVal.IsItemPressed(Button.DeleteSelectedEmployees))
			{
				if (Notification.Prompt(MDMLRF.AreYouSureYouWishToDeleteTheSelectedEmployees))
					DeleteSelectedEmployees(eventForm);
			}
			else if (pVal.IsValidate(EditText.Manager))
			{
				// The validate event on the manager edit clears the hidden manager id when the
				// name has been erased by hand.
				ResetManagerId(eventForm);
			}
			else if (pVal.IsValidate(Grid.Advanced, DataTable.Advanced.Columns.Value) && pVal.ItemChanged)
			{
				// Fires only when the cell text actually changed, so tabbing through an advanced
				// row does not mark it for change.
				ValidateInputAndSetChanged(eventForm, pVal);
			}
			else if (pVal.IsDoubleClick(Grid.Advanced, DataTable.Advanced.Columns.Value))
			{
				// A double-click on a Value cell opens the chooser when that row carries a list of
				// valid values.
				ChooseValue(pVal, eventForm);
			}
		}

		/// <summary>
		/// Opens ChooseValidValueForm for an advanced-grid row whose hidden ValidValuesString is
		/// filled; PopulateAdvanced fills it only for enum-typed setters. The grid row is mapped to
		/// a data-table row first, because the columns are sortable and the two can differ. The
		/// chooser receives the table id, the Value and Change column ids and the row index, so it
		/// can write the picked name back itself.
		/// </summary>
		private void ChooseValue(B1ItemEvent pVal, B1Form eventForm)
		{
			var grid = eventForm.Grids[Grid.Advanced];
			var dt = grid.DataTable;
			var rowIndex = grid.GetDataTableRowIndex(pVal.Row);
			var choices = dt.GetValueAsString(DataTable.Advanced.Columns.ValidValuesString, rowIndex);
			if (!string.IsNullOrEmpty(choices))
			{
				// Splits on the pipe and drops empty parts, so each key equals its value; for
				// example "A|B" becomes {A:A, B:B}. The names come from Enum.GetNames, so no key
				// repeats.
				var validValues = choices.Split(new[] {"|"}, StringSplitOptions.RemoveEmptyEntries).ToDictionary(x => x, y => y);
				ChooseValidValueForm.OpenForm(eventForm.UniqueID, DataTable.Advanced.Uid, DataTable.Advanced.Columns.Value, DataTable.Advanced.Columns.Change, rowIndex, validValues);
			}
		}

		/// <summary>
		/// Keeps an advanced row's Change flag in step with its Value cell. An emptied value sets
		/// Change to N, and any accepted value sets it to Y. Execute later collects only the rows
		/// whose Change is set.
		/// </summary>
		private void ValidateInputAndSetChanged(B1Form eventForm, B1ItemEvent pVal)
		{
			var grid = eventForm.Grids[Grid.Advanced];
			var dt = grid.DataTable;
			var rowIndex = grid.GetDataTableRowIndex(pVal.Row);
			var value = dt.GetValueAsString(DataTable.Advanced.Columns.Value, rowIndex);
			if (string.IsNullOrEmpty(value))
			{
				dt.SetValue(DataTable.Advanced.Columns.Change, rowIndex, @"N");
				return;
			}
			
			var validValueString = dt.GetValueAsString(DataTable.Advanced.Columns.ValidValuesString, rowIndex);
			// The check is a case-insensitive substring test against the whole pipe-joined list,
			// and values starting with SQL: skip it. With "Alpha|Beta", "beta" passes because BETA
			// occurs in ALPHA|BETA, while "gamma" is refused. Rows with no list (setters that are
			// not enum-typed) accept any text.
			if (!string.IsNullOrEmpty(validValueString) && !value.StartsWith(@"SQL:") && !validValueString.ToUpperInvariant().Contains(value.ToUpperInvariant()))
			{
				Notification.StatusbarError(MDMLRF.ValueEnteredIsNotAValidValueForThisFieldErrorMessage, validValueString);
				// Cancelling the validate event rejects the entry and leaves the row's Change flag
				// as it was.
				pVal.BubbleEvent = false;
				return;
			}

			dt.SetValue(DataTable.Advanced.Columns.Change, rowIndex, @"Y");
		}

		/// <summary>
		/// Reads every pane into one EmployeeManagerSettings and hands it, with the ticked employee
		/// ids, to a WorkerClass on a new thread. Header, administration, personal and finance
		/// values are always read, together with the Changed flags that sit beside some of them.
		/// UDF and advanced rows are sent only when flagged, while every role and team row is sent
		/// with its chosen action. Nothing starts when no employee is ticked or when the user
		/// declines a UDF warning.
		/// </summary>
		private static void Execute(B1Form eventForm)
		{
			var employeeIdsToUpdate = new List<int>();
			GetEmployeeIdsToUpdate(eventForm, employeeIdsToUpdate);
			if (employeeIdsToUpdate.Count > 0)
			{
				//Create must have settings
				var useTransactions = eventForm.UserDatasources[Userdatasources.UseTransactions].ValueAsBoolean;
				var active = eventForm.UserDatasources[Userdatasources.Active].ValueAsInteger;
				var jobTitle = eventForm.UserDatasources[Userdatasources.JobTitle].ValueAsString;
				var jobTitleChanged = eventForm.UserDatasources[Userdatasources.JobTitleChanged].ValueAsBoolean;
				var position = eventForm.UserDatasources[Userdatasources.Position].ValueAsInteger;
				var department = eventForm.UserDatasources[Userdatasources.Department].ValueAsInteger;
				var branch = eventForm.UserDatasources[Userdatasources.Branch].ValueAsInteger;
				var managerId = eventForm.UserDatasources[Userdatasources.ManagerId].ValueAsInteger;
				var managerChanged = eventForm.UserDatasources[Userdatasources.ManagerChanged].ValueAsBoolean;
				// Header values: the combo-backed ones are read as integers and the job title as
				// text, each Changed flag going with its value.
				var settingsHeader = new EmployeeManagerSettingsHeader(active, jobTitle, jobTitleChanged, position, department, branch, managerId, managerChanged);

				var startDateChanged = eventForm.UserDatasources[Userdatasources.StartDateChanged].ValueAsBoolean;
				var startDate = eventForm.UserDatasources[Userdatasources.StartDate].ValueAsDateTime;
				var status = eventForm.UserDatasources[Userdatasources.Status].ValueAsInteger;
				var terminationChanged = eventForm.UserDatasources[Userdatasources.TerminationdateChanged].ValueAsBoolean;
				var terminationDate = eventForm.UserDatasources[Userdatasources.TerminationDate].ValueAsDateTime;
				var terminationReason = eventForm.UserDatasources[Userdatasources.TerminationReason].ValueAsInteger;
				// The argument order differs from the read order above: the termination date comes
				// before its Changed flag.
				var settingsAdministration = new EmployeeManagerSettingsAdministration(startDateChanged, startDate, status, terminationDate, terminationChanged, terminationReason);

				var gender = eventForm.UserDatasources[Userdatasources.Gender].ValueAsInteger;
				var maritalStatus = eventForm.UserDatasources[Userdatasources.MaritalStatus].ValueAsInteger;
				var countryOfBirth = eventForm.UserDatasources[Userdatasources.CountryOfBirth].ValueAsString;
				var citizenShip = eventForm.UserDatasources[Userdatasources.Citizenship].ValueAsString;
				// Country of birth and citizenship are string codes, matching
				// PopulateComboBoxAsString in PopulatePersonalOptions. Gender and marital status
				// are integers.
				var settingsPersonal = new EmployeeManagerSettingsPersonal(citizenShip, countryOfBirth, gender, maritalStatus);

				var salaryChanged = eventForm.UserDatasources[Userdatasources.SalaryChanged].ValueAsBoolean;
				// Salary and employee cost come from rate-typed data sources and are read as
				// doubles. Their currency is a string code and their type an integer.
				var salary = eventForm.UserDatasources[Userdatasources.Salary].ValueAsDouble;
				var salaryCurrency = eventForm.UserDatasources[Userdatasources.SalaryCurrency].ValueAsString;
				var salaryType = eventForm.UserDatasources[Userdatasources.SalaryType].ValueAsInteger;
				var employeeCostChanged = eventForm.UserDatasources[Userdatasources.EmployeeCostChanged].ValueAsBoolean;
				var employeeCost = eventForm.UserDatasources[Userdatasources.EmployeeCost].ValueAsDouble;
				var employeeCostCurrency = eventForm.UserDatasources[Userdatasources.EmployeeCostCurrency].ValueAsString;
				var employeeCostType = eventForm.UserDatasources[Userdatasources.EmployeeCostType].ValueAsInteger;
				var settingsFinance = new EmployeeManagerSettingsFinance(employeeCost, employeeCostChanged, employeeCostCurrency, employeeCostType, salary, salaryChanged, salaryCurrency, salaryType);


				var udfs = new List<UdfHelper.Udf>();
				var udfDt = eventForm.DataTables[DataTable.Udf.Uid];
				for (var i = 0; i < udfDt.Rows.Count; i++)
				{
					// Only rows whose Change box is ticked are sent. The hidden metadata columns
					// that PopulateUdfOptions filled rebuild each field's description for
					// UdfHelper.Udf.
					if (udfDt.GetValueAsString(DataTable.Udf.Columns.UdfChange, i) == @"Y")
					{
						var table = udfDt.GetValueAsString(DataTable.Udf.Columns.Table, i);
						var fieldId = udfDt.GetValueAsInteger(DataTable.Udf.Columns.UdfId,i);
						var alias = udfDt.GetValueAsString(DataTable.Udf.Columns.UdfAlias, i);
						var title = udfDt.GetValueAsString(DataTable.Udf.Columns.UdfDescription, i);
						var value = udfDt.GetValueAsString(DataTable.Udf.Columns.Value, i);

						var linkedTable = udfDt.GetValueAsString(DataTable.Udf.Columns.UdfLinkedTable, i);
						var sizeId = udfDt.GetValueAsInteger(DataTable.Udf.Columns.UdfSizeId, i);
						var type = udfDt.GetValueAsString(DataTable.Udf.Columns.UdfType, i);
						var editType = udfDt.GetValueAsString(DataTable.Udf.Columns.UdfEditType, i);
						udfs.Add(new UdfHelper.Udf(table,fieldId,alias,title,type,editType,sizeId,linkedTable,true,value,String.Empty));
					}
				}
				var settingsUdf = new EmployeeManagerSettingsUdf(udfs);
				// Each sent UDF is checked against its own list of valid values. If that list is
				// non-empty and the entered value is not one of its keys, the user is asked
				// whether to continue. Answering no abandons the whole Execute before any thread
				// starts. UDFs with an empty list pass unchecked.
				foreach (var u in settingsUdf.Udfs)
				{
					var validValues = UdfHelper.GetValidValuesFromUdf(u.Table, u.Alias);
					if (validValues.Count > 0 && !validValues.ContainsKey(u.Value))
					{
						if (!Notification.Prompt(string.Format(MDMLRF.SettingTheValueOfUdfToMayGiveIssuesAsItIsNotAValidValueContinueAnyway, u.Alias, u.Value)))
							return;
					}
				}

				var rolesDt = eventForm.DataTables[DataTable.Roles.Uid];
				var roles = new List<EmployeeRole>();
				// Every role row is sent, not only edited ones. The Action column value is cast
				// straight to EmployeeTeamAndRoleAction, so that column's valid values must be
				// this enum's integers.
				for (var i = 0; i < rolesDt.Rows.Count; i++)
				{
					var roleId = rolesDt.GetValueAsInteger(DataTable.Roles.Columns.RoleId, i);
					var action = (EmployeeTeamAndRoleAction) rolesDt.GetValueAsInteger(DataTable.Roles.Columns.Action, i);
					var role = new EmployeeRole(action, roleId);
					roles.Add(role);
				}

				var teamDt = eventForm.DataTables[DataTable.Teams.Uid];
				var teams = new List<EmployeeTeam>();
				for (var i = 0; i < teamDt.Rows.Count; i++)
				{
					// The TeamName column holds the team id and the combo only shows its
					// description, so the value is read as an integer.
					int teamId = teamDt.GetValueAsInteger(DataTable.Teams.Columns.TeamName, i);
					var teamRole = (EmployeeTeamRole) teamDt.GetValueAsInteger(DataTable.Teams.Columns.TeamRole, i);
					var action = (EmployeeTeamAndRoleAction) teamDt.GetValueAsInteger(DataTable.Teams.Columns.Action, i);
					var team = new EmployeeTeam(action, teamId, teamRole);
					teams.Add(team);
				}
				var settingsMembership = new EmployeeManagerSettingsMembership(roles, teams);

				// Advanced
				var advancedProperties = new List<AdvancedProperty>();
				var advancedDt = eventForm.DataTables[DataTable.Advanced.Uid];
				var rowCount = advancedDt.Rows.Count;
				// Change is read as a boolean from the Y/N column that ValidateInputAndSetChanged
				// or the chooser sets. The property name and the raw value text are passed on as
				// they stand.
				for (var i = 0; i < rowCount; i++)
				{
					var change = advancedDt.GetValueAsBoolean(DataTable.Advanced.Columns.Change, i);
					if (change)
					{
						var property = advancedDt.GetValueAsString(DataTable.Advanced.Columns.Property, i);
						var value = advancedDt.GetValueAsString(DataTable.Advanced.Columns.Value, i);
						advancedProperties.Add(new AdvancedProperty(property, value));
					}
				}
				var settingsAdvanced = new SettingsAdvanced(advancedProperties);

				var settings = new EmployeeManagerSettings(useTransactions, settingsHeader, settingsAdministration, settingsPersonal, settingsFinance, settingsUdf, settingsAdvanced, settingsMembership);

				#region Threading

				// Only creating and starting the thread sits inside this try. Errors raised during
				// the update itself are caught inside WorkerClass.ExecuteUpdate.
				try
				{
					var workerClass = new WorkerClass(eventForm, employeeIdsToUpdate, settings);
					var doUpdateWork = new ThreadStart(workerClass.ExecuteUpdate);
					var updateProcess = new Thread(doUpdateWork);
					// Execute returns straight away, so the event handler is free while the worker
					// runs.
					updateProcess.Start();
				}
				catch (Exception ex)
				{
					Notification.MessageBox(MDMLRF.UnexpectedError + ex);
				}

				#endregion
			}
		}

		#region Sub worker class

		/// <summary>
		/// Carries the form, the employee id list and the settings onto the background thread.
		/// ExecuteUpdate and ExecuteDelete follow one pattern: disable the form's controls, call
		/// EmployeeManagerController, show the per-employee results through UpdateResultForm,
		/// report any exception, and re-enable the controls in finally.
		/// </summary>
		private class WorkerClass
		{
			private readonly B1Form _form;
			private readonly List<int> _selectedEmployees;
			private readonly EmployeeManagerSettings _settings;

			public WorkerClass(B1Form form, List<int> selectedEmployees, EmployeeManagerSettings settings)
			{
				_form = form;
				_selectedEmployees = selectedEmployees;
				_settings = settings;
			}

			public void ExecuteUpdate()
			{
				try
				{
					EnableDisableButtons(false);
					// Blocks this worker thread until the controller has processed every id. The
					// returned results feed the result form.
					var results = EmployeeManagerController.Execute(_selectedEmployees, _settings);
					UpdateResultForm.OpenForm(results, @"171");
					Notification.StatusbarClear();
				}
				catch (Exception e)
				{
					// Exceptions from the controller or from opening the result form are reported
					// through Addon.ShowError and do not escape the thread.
					Addon.ShowError(e, ErrorSource.Sap, SendErrorCategory.Automatic);
				}
				finally
				{
					// The user may close the form while the worker runs, so the controls are
					// re-enabled only if the form is still open.
					if (B1Form.IsFormOpen(_form.UniqueID, false))
						EnableDisableButtons(true);
				}
			}

			public void ExecuteDelete()
			{
				try
				{
					EnableDisableButtons(false);
					// Delete reads only the transaction flag from the settings. This is why
					// DeleteSelectedEmployees builds them with null for every other part.
					var results = EmployeeManagerController.DeleteSelectedEmployees(_selectedEmployees, _settings.UseTransactions);
					UpdateResultForm.OpenForm(results, @"171");
					Notification.StatusbarClear();
				}
				catch (Exception e)
				{
					Addon.ShowError(e, ErrorSource.Sap, SendErrorCategory.Automatic);
				}
				finally
				{
					if (B1Form.IsFormOpen(_form.UniqueID, false))
						EnableDisableButtons(true);
				}
			}

			/// <summary>
			/// Covers the six action buttons, item "2" and the transactions checkbox. The edit
			/// fields, combos and grids stay enabled while a run is in progress.
			/// </summary>
			private void EnableDisableButtons(bool enabled)
			{
				_form.Buttons[Button.DeleteCondition].Enabled = enabled;
				_form.Buttons[Button.DeleteSelectedEmployees].Enabled = enabled;
				_form.Buttons[Button.Execute].Enabled = enabled;
				_form.Buttons[Button.Find].Enabled = enabled;
				_form.Buttons[Button.ResetAllSelectedSettings].Enabled = enabled;
				_form.Buttons[Button.SaveCondition].Enabled = enabled;
				_form.Buttons[@"2"].Enabled = enabled;
				_form.CheckBoxes[CheckBox.UseTransactions].Enabled = enabled;
			}
		}

		#endregion Sub worker class

		/// <summary>
		/// Appends to the caller's list the EmployeeId of each result row whose Include box is
		/// ticked, in data-table order. An empty result table leaves the list unchanged. The list
		/// is filled in place rather than returned, and every caller passes a new empty list.
		/// UnFreeze sits in finally, so the form is unfrozen even if reading a row throws.
		/// </summary>
		private static void GetEmployeeIdsToUpdate(B1Form f, List<int> employeeIdsToUpdate)
		{
			try
			{
				f.Freeze();
				foreach (B1DataRow p in f.DataTables[DataTable.Result.Uid].Rows)
				{
					if (p.GetValueAsBoolean(DataTable.Result.Columns.Include))
					{
						employeeIdsToUpdate.Add(p.GetValueAsInteger(DataTable.Result.Columns.EmployeeId));
					}
				}
			}
			finally
			{
				f.UnFreeze();
			}
		}

		/// <summary>
		/// Builds or reloads the form, then fills it while frozen. Each Populate method fills its
		/// data table before formatting the matching grid. The result, role and team grids are
		/// formatted only after FillEmployeeRoles and FillEmployeeTeams have written their rows.
		/// The header folder is clicked last, so pane 1 is the first view.
		/// </summary>
		private void OpenForm()
		{
			var f = DesignForm();
			try
			{
				f.Freeze();
				PopulateHeaderOptions(f);
				PopulateAdministrationOptions(f);
				PopulatePersonalOptions(f);
				PopulateFinanceOptions(f);
				PopulateAdvanced(f);
				PopulateUdfOptions(f);

				ClearAndFillSavedConditions(f);

				FillEmployeeRoles(f);
				FillEmployeeTeams(f);

				FormatEmployeeList(f.Grids[Grid.Result]);
				FormatRoleList(f.Grids[Grid.Roles]);
				FormatTeamList(f.Grids[Grid.Teams]);

				f.AddEnviromentInformationToTitle();
				// The folder uid is the prefix, an underscore and the pane number; for the header
				// pane it is BOY_F1_1.
				f.Folders[string.Format(@"{0}_{1}", Folder.FolderPrefix, Panelevel.Header)].Click();
			}
			finally
			{
				f.UnFreeze();
			}
		}

		/// <summary>
		/// Returns the form loaded from saved XML when GetFromXml finds one for FormType. Otherwise
		/// it builds every data source, data table, item, grid and folder in code, positions them,
		/// and ends with SaveToXML, so a later open can take the XML path. A change made to items
		/// or layout here only appears on the build path.
		/// </summary>
		private B1Form DesignForm()
		{
			var form = B1Form.GetFromXml(FormType);
			if (form == null)
			{
				// The build path starts from an empty floating window of 945 by 540 with the
				// translated title.
				form = new B1Form(MDMLRF.EmployeeMasterDataManager, FormType, BoFormBorderStyle.fbs_Floating, 945, 540, false);

				#region DataSource Configuration

				//General
				form.UserDatasources.Add(Userdatasources.UseTransactions, BoDataType.dt_SHORT_TEXT, 1); // =Y/N
				//Header
				form.UserDatasources.Add(Userdatasources.JobTitleChanged, BoDataType.dt_SHORT_TEXT, 1); // =Y/N
				// The combo-backed sources marked =# are stored as short text of length 30 and
				// read back as integers in Execute.
				form.UserDatasources.Add(Userdatasources.JobTitle, BoDataType.dt_SHORT_TEXT, 20); // =text
				form.UserDatasources.Add(Userdatasources.Active, BoDataType.dt_SHORT_TEXT, 30); // =#
				form.UserDatasources.Add(Userdatasources.Position, BoDataType.dt_SHORT_TEXT, 30); // =#
				form.UserDatasources.Add(Userdatasources.Department, BoDataType.dt_SHORT_TEXT, 30); // =#
				form.UserDatasources.Add(Userdatasources.Branch, BoDataType.dt_SHORT_TEXT, 30); // =#
				form.UserDatasources.Add(Userdatasources.ManagerChanged, BoDataType.dt_SHORT_TEXT, 1); // =Y/N
				form.UserDatasources.Add(Userdatasources.Manager, BoDataType.dt_SHORT_TEXT, 20); // =text
				//Membership
				form.UserDatasources.Add(Userdatasources.SavedConditions, BoDataType.dt_SHORT_TEXT, 50); // =code
				form.UserDatasources.Add(Userdatasources.Condition, BoDataType.dt_SHORT_TEXT, 50); // =free text
				form.UserDatasources.Add(Userdatasources.ConditionSql, BoDataType.dt_LONG_TEXT); // =free text
				form.UserDatasources.Add(Userdatasources.Role, BoDataType.dt_SHORT_TEXT, 30); // =#
				form.UserDatasources.Add(Userdatasources.RoleAction, BoDataType.dt_SHORT_TEXT, 30); // =#
				form.UserDatasources.Add(Userdatasources.Team, BoDataType.dt_SHORT_TEXT, 30); // =#
				form.UserDatasources.Add(Userdatasources.TeamRole, BoDataType.dt_SHORT_TEXT, 30); // =#
				form.UserDatasources.Add(Userdatasources.TeamAction, BoDataType.dt_SHORT_TEXT, 30); // =#
				//Administration
				form.UserDatasources.Add(Userdatasources.StartDateChanged, BoDataType.dt_SHORT_TEXT, 1); // =Y/N
				form.UserDatasources.Add(Userdatasources.StartDate, BoDataType.dt_DATE); // =date
				form.UserDatasources.Add(Userdatasources.Status, BoDataType.dt_SHORT_TEXT, 20); // =#
				form.UserDatasources.Add(Userdatasources.TerminationdateChanged, BoDataType.dt_SHORT_TEXT, 1); // =Y/N
				form.UserDatasources.Add(Userdatasources.TerminationDate, BoDataType.dt_DATE); // =date
				form.UserDatasources.Add(Userdatasources.TerminationReason, BoDataType.dt_SHORT_TEXT, 20); // =#
				//Personal
				form.UserDatasources.Add(Userdatasources.Gender, BoDataType.dt_SHORT_TEXT, 30); // =#
				form.UserDatasources.Add(Userdatasources.MaritalStatus, BoDataType.dt_SHORT_TEXT, 30); // =#
				form.UserDatasources.Add(Userdatasources.CountryOfBirth, BoDataType.dt_SHORT_TEXT, 20); // =code
				form.UserDatasources.Add(Userdatasources.Citizenship, BoDataType.dt_SHORT_TEXT, 20); // =code
				//Finance
				form.UserDatasources.Add(Userdatasources.SalaryChanged, BoDataType.dt_SHORT_TEXT, 1); // =Y/N
				form.UserDatasources.Add(Userdatasources.Salary, BoDataType.dt_RATE); // =rate
				form.UserDatasources.Add(Userdatasources.SalaryCurrency, BoDataType.dt_SHORT_TEXT, 30); // =#
				form.UserDatasources.Add(Userdatasources.SalaryType, BoDataType.dt_SHORT_TEXT, 30); // =#
				form.UserDatasources.Add(Userdatasources.EmployeeCostChanged, BoDataType.dt_SHORT_TEXT, 1); // =Y/N
				form.UserDatasources.Add(Userdatasources.EmployeeCost, BoDataType.dt_RATE); // =rate
				form.UserDatasources.Add(Userdatasources.EmployeeCostCurrency, BoDataType.dt_SHORT_TEXT, 30); // =#
				form.UserDatasources.Add(Userdatasources.EmployeeCostType, BoDataType.dt_SHORT_TEXT, 30); // =#
				//Special (Managerid only, not visible)
				form.UserDatasources.Add(Userdatasources.ManagerId, BoDataType.dt_SHORT_NUMBER);

				#endregion DataSource Configuration

				#region ChooseFromList Configuration

				// The manager picker uses object type "171", the same code given to the result
				// grid's link, the condition store and the result form.
				form.ChooseFromLists.Add(ChooseFromList.Manager, @"171", false);

				#endregion ChooseFromList Configuration
				
				#region Datatable Configuration

				//Find Employee
				var dtResult = form.DataTables.Add(DataTable.Result.Uid);
				// These column ids match the aliases in FindEmployees' SELECT (BOY_DT1A, BOY_DT1B,
				// BOY_DT1C), so the query result fills these columns directly.
				dtResult.Columns.Add(DataTable.Result.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
				dtResult.Columns.Add(DataTable.Result.Columns.EmployeeId, BoFieldsType.ft_Integer, 254);
				dtResult.Columns.Add(DataTable.Result.Columns.EmployeeName, BoFieldsType.ft_AlphaNumeric, 152);
				//Membership
				var dtRoles = form.DataTables.Add(DataTable.Roles.Uid);
				// The role id and action are stored as text, but the grid shows them through the
				// combo columns that FormatRoleList sets up.
				dtRoles.Columns.Add(DataTable.Roles.Columns.RoleId, BoFieldsType.ft_AlphaNumeric, 30);
				dtRoles.Columns.Add(DataTable.Roles.Columns.Action, BoFieldsType.ft_AlphaNumeric, 30);

				var dtTeams = form.DataTables.Add(DataTable.Teams.Uid);
				dtTeams.Columns.Add(DataTable.Teams.Columns.TeamName, BoFieldsType.ft_AlphaNumeric, 30);
				dtTeams.Columns.Add(DataTable.Teams.Columns.TeamRole, BoFieldsType.ft_AlphaNumeric, 30);
				dtTeams.Columns.Add(DataTable.Teams.Columns.Action, BoFieldsType.ft_AlphaNumeric, 30);
				//UDF
				var dtUdf = form.DataTables.Add(DataTable.Udf.Uid);
				dtUdf.Columns.Add(DataTable.Udf.Columns.UdfAlias, BoFieldsType.ft_AlphaNumeric, 52);
				dtUdf.Columns.Add(DataTable.Udf.Columns.UdfDescription, BoFieldsType.ft_AlphaNumeric, 100);
				dtUdf.Columns.Add(DataTable.Udf.Columns.UdfChange, BoFieldsType.ft_AlphaNumeric, 1);
				// Besides the Change flag, Value is the only column the user edits. The hidden
				// columns below carry what Execute needs to rebuild each UDF.
				dtUdf.Columns.Add(DataTable.Udf.Columns.Value, BoFieldsType.ft_Text, 254);
				// Hidden columns
				dtUdf.Columns.Add(DataTable.Udf.Columns.Table, BoFieldsType.ft_AlphaNumeric, 20);
				dtUdf.Columns.Add(DataTable.Udf.Columns.UdfEditType, BoFieldsType.ft_AlphaNumeric, 20);
				dtUdf.Columns.Add(DataTable.Udf.Columns.UdfId, BoFieldsType.ft_Integer, 11);
				dtUdf.Columns.Add(DataTable.Udf.Columns.UdfLinkedTable, BoFieldsType.ft_AlphaNumeric, 20);
				dtUdf.Columns.Add(DataTable.Udf.Columns.UdfSizeId, BoFieldsType.ft_Integer, 11);
				dtUdf.Columns.Add(DataTable.Udf.Columns.UdfType, BoFieldsType.ft_AlphaNumeric, 20);
               
				#endregion Datatable Configuration

				#region Item Configuration

				var lbSaveCondition = form.StaticTexts.Add(StaticText.SavedConditions, MDMLRF.SaveCondition, 100);
				var lbConditionSql = form.StaticTexts.Add(StaticText.ConditionSql, MDMLRF.ConditionSql, 100);
				var lbZeroEmployees = form.StaticTexts.Add(StaticText.ZeroEmployees, MDMLRF.ZeroEmployees, 100);
				var lbActive = form.StaticTexts.AddToPane(Panelevel.Header, StaticText.Active, MDMLRF.Active, 200);
				var lbJobTitle = form.StaticTexts.AddToPane(Panelevel.Header, StaticText.JobTitle, MDMLRF.JobTitle, 179);
				var lbPosition = form.StaticTexts.AddToPane(Panelevel.Header, StaticText.Position, MDMLRF.Position, 200);
				var lbDepartment = form.StaticTexts.AddToPane(Panelevel.Header, StaticText.Department, MDMLRF.Department, 200);
				var lbBranch = form.StaticTexts.AddToPane(Panelevel.Header, StaticText.Branch, MDMLRF.Branch, 200);
				var lbManager = form.StaticTexts.AddToPane(Panelevel.Header, StaticText.Manager, MDMLRF.Manager, 179);
				var lbMembershipRoles = form.StaticTexts.AddToPane(Panelevel.Membership, StaticText.Roles, MDMLRF.Roles, 50);
				var lbMembershipTeams = form.StaticTexts.AddToPane(Panelevel.Membership, StaticText.Teams, MDMLRF.Teams, 50);
				var lbStartDate = form.StaticTexts.AddToPane(Panelevel.Administration, StaticText.StartDate, MDMLRF.StartDate, 179);
				var lbStatus = form.StaticTexts.AddToPane(Panelevel.Administration, StaticText.Status, MDMLRF.Status, 200);
				var lbTerminatonDate = form.StaticTexts.AddToPane(Panelevel.Administration, StaticText.TerminationDate, MDMLRF.TerminationDate, 179);
				var lbTerminationReason = form.StaticTexts.AddToPane(Panelevel.Administration, StaticText.TerminationReason, MDMLRF.TerminationReason, 200);
				var lbGender = form.StaticTexts.AddToPane(Panelevel.Personal, StaticText.Gender, MDMLRF.Gender, 200);
				var lbMaritalStatus = form.StaticTexts.AddToPane(Panelevel.Personal, StaticText.MaritalStatus, MDMLRF.MaritalStatus, 200);
				var lbCountryOfBirth = form.StaticTexts.AddToPane(Panelevel.Personal, StaticText.CountryOfBirth, MDMLRF.CountryOfBirth, 200);
				var lbCitizenship = form.StaticTexts.AddToPane(Panelevel.Personal, StaticText.Citizenship, MDMLRF.Citizenship, 200);
				var lbSalary = form.StaticTexts.AddToPane(Panelevel.Finance, StaticText.Salary, MDMLRF.Salary, 179);
				var lbSalaryCurrency = form.StaticTexts.AddToPane(Panelevel.Finance, StaticText.SalaryCurrency, MDMLRF.SalaryCurrency, 200);
				var lbSalaryType = form.StaticTexts.AddToPane(Panelevel.Finance, StaticText.SalaryType, MDMLRF.SalaryType, 200);
				var lbEmployeeCost = form.StaticTexts.AddToPane(Panelevel.Finance, StaticText.EmployeeCost, MDMLRF.EmployeeCost, 179);
				var lbEmployeeCostCurrency = form.StaticTexts.AddToPane(Panelevel.Finance, StaticText.EmployeeCostCurrency, MDMLRF.EmployeeCostCurrency, 200);
				var lbEmployeeCostType = form.StaticTexts.AddToPane(Panelevel.Finance, StaticText.EmployCostType, MDMLRF.EmployeeCostType, 200);
				var lbTipUseProperty = form.StaticTexts.AddToPane(Panelevel.Advanced, StaticText.TipAdvancedUseProperty, MDMLRF.TipUseProperty, 525);
				// The tip labels in the Advanced and UDF panes are shown in maroon to set them
				// apart from the field labels.
				lbTipUseProperty.ForeColorEx = Color.Maroon;
				var lbTipUseSql = form.StaticTexts.AddToPane(Panelevel.Advanced, StaticText.TipAdvancedUseSql, MDMLRF.TipUseSql, 525);
				lbTipUseSql.ForeColorEx = Color.Maroon;
				var lbTipUdfUseProperty = form.StaticTexts.AddToPane(Panelevel.Udf, StaticText.TipUdfUseProperty, MDMLRF.TipUseProperty, 525);
				lbTipUdfUseProperty.ForeColorEx = Color.Maroon;
				var lbTipUdfUseSql = form.StaticTexts.AddToPane(Panelevel.Udf, StaticText.TipUdfUseSql, MDMLRF.TipUseSql, 525);
				lbTipUdfUseSql.ForeColorEx = Color.Maroon;

				var etConditionName = form.EditTexts.Add(EditText.ConditionName, MDMLRF.SavedConditions, Userdatasources.Condition, 320);
				var etConditionValue = form.EditTexts.Add(EditText.ConditionSql, MDMLRF.ConditionSql, Userdatasources.ConditionSql, 650);
				var etJobTitle = form.EditTexts.AddToPane(Panelevel.Header, EditText.JobTitle, MDMLRF.JobTitle, Userdatasources.JobTitle, 250);
				var etStartDate = form.EditTexts.AddToPane(Panelevel.Administration, EditText.StartDate, MDMLRF.StartDate, Userdatasources.StartDate, 250);
				var etTerminationDate = form.EditTexts.AddToPane(Panelevel.Administration, EditText.TerminationDate, MDMLRF.TerminationDate, Userdatasources.TerminationDate, 250);
				var etSalary = form.EditTexts.AddToPane(Panelevel.Finance, EditText.Salary, MDMLRF.Salary, Userdatasources.Salary, 250);
				var etEmployeeCost = form.EditTexts.AddToPane(Panelevel.Finance, EditText.EmployeeCost, MDMLRF.Salary, Userdatasources.EmployeeCost, 250);

				var etManager = form.EditTexts.AddToPane(Panelevel.Header, EditText.Manager, MDMLRF.Manager, Userdatasources.Manager, 250);
				// Links the manager edit to the picker on the empID column. SetManagerName reads
				// the name parts from the same selection.
				etManager.SetChooseFromList(ChooseFromList.Manager, "empID");

				var btnSaveCondition = form.Buttons.Add(Button.SaveCondition, MDMLRF.SaveCondition, 85, 14);
				var btnFind = form.Buttons.Add(Button.Find, MDMLRF.Find, 55, 29);
				var btnDeleteCondition = form.Buttons.Add(Button.DeleteCondition, MDMLRF.DeleteCondition, 85, 14);
				var btnDelteSelected = form.Buttons.AddToPane(Panelevel.Special, Button.DeleteSelectedEmployees, MDMLRF.DeleteSelectedEmployees, 450);
				// Execute takes the form's OK button slot. Its click is handled in EventItem, not
				// by the default OK behaviour of the form.
				form.Buttons.AddOk(Button.Execute, MDMLRF.Execute);
				form.Buttons.AddCancel();
				form.Buttons.AddBottomRight(Button.ResetAllSelectedSettings, MDMLRF.ResetAllSelectedSettings, 150);

			   
				// The condition combo's data source holds the code of the selected condition,
				// which EventItem, AddOrUpdateCondition and DeleteSelectedCondition read.
				var cbConditions = form.ComboBoxes.Add(ComboBox.Condition, true, Userdatasources.SavedConditions, 320);
				var cbActive = form.ComboBoxes.AddToPane(Panelevel.Header, ComboBox.Active,true, Userdatasources.Active, 250);
				var cbPosition = form.ComboBoxes.AddToPane(Panelevel.Header, ComboBox.Position, true, Userdatasources.Position, 250);
				var cbDepartment = form.ComboBoxes.AddToPane(Panelevel.Header, ComboBox.Department, true, Userdatasources.Department, 250);
				var cbBranch = form.ComboBoxes.AddToPane(Panelevel.Header, ComboBox.Branch, true, Userdatasources.Branch, 250);

				var cbStatus = form.ComboBoxes.AddToPane(Panelevel.Administration, ComboBox.Status, true, Userdatasources.Status, 250);
				var cbTReason = form.ComboBoxes.AddToPane(Panelevel.Administration, ComboBox.TerminationReason, true, Userdatasources.TerminationReason, 250);
				
				var cbGender = form.ComboBoxes.AddToPane(Panelevel.Personal, ComboBox.Gender, true, Userdatasources.Gender, 250);
				var cbMaritalStatus = form.ComboBoxes.AddToPane(Panelevel.Personal, ComboBox.MaritalStatus, true, Userdatasources.MaritalStatus, 250);
				var cbCountryOfBirth = form.ComboBoxes.AddToPane(Panelevel.Personal, ComboBox.CountryOfBirth, true, Userdatasources.CountryOfBirth, 250);
				var cbCitizencship = form.ComboBoxes.AddToPane(Panelevel.Personal, ComboBox.Citizenship, true, Userdatasources.Citizenship, 250);

				var cbSalaryCurrency = form.ComboBoxes.AddToPane(Panelevel.Finance, ComboBox.SalaryCurrency, true, Userdatasources.SalaryCurrency, 250);
				var cbSalaryType = form.ComboBoxes.AddToPane(Panelevel.Finance, ComboBox.SalaryType, true, Userdatasources.SalaryType, 250);
				var cbEmployeeCostCurrency = form.ComboBoxes.AddToPane(Panelevel.Finance, ComboBox.EmployeeCostCurrency, true, Userdatasources.EmployeeCostCurrency, 250);
				var cbEmployeeCostType = form.ComboBoxes.AddToPane(Panelevel.Finance, ComboBox.EmployCostType, true, Userdatasources.EmployeeCostType, 250);

				// Stored as Y/N text. Execute reads it as a boolean, while DeleteSelectedEmployees
				// compares the text with Y.
				var ckUseTransactions = form.CheckBoxes.Add(CheckBox.UseTransactions, MDMLRF.UseTransactionsRollbackIfOneOrMoreFails, Userdatasources.UseTransactions, 250);
				// Each Changed checkbox has an empty caption, because the label placed beside it
				// names the field.
				var ckJobTitle = form.CheckBoxes.AddToPane(Panelevel.Header, CheckBox.JobTitle, String.Empty, Userdatasources.JobTitleChanged, 20);
				var ckManager = form.CheckBoxes.AddToPane(Panelevel.Header, CheckBox.Manager, string.Empty, Userdatasources.ManagerChanged, 20);
				var ckStartDate = form.CheckBoxes.AddToPane(Panelevel.Administration, CheckBox.StartDate, string.Empty, Userdatasources.StartDateChanged, 20);
				var ckTerminationDate = form.CheckBoxes.AddToPane(Panelevel.Administration, CheckBox.TerminationDate, string.Empty, Userdatasources.TerminationdateChanged, 20);
				var ckSalary = form.CheckBoxes.AddToPane(Panelevel.Finance, CheckBox.Salary, string.Empty, Userdatasources.SalaryChanged, 20);
				var ckEmployeeCost = form.CheckBoxes.AddToPane(Panelevel.Finance, CheckBox.EmployeeCost, string.Empty, Userdatasources.EmployeeCostChanged, 20);

				//Advanced
				form.DataTables.Add(DataTable.Advanced.Uid);
				var dtAdvanced = form.DataTables[DataTable.Advanced.Uid];
				dtAdvanced.Columns.Add(DataTable.Advanced.Columns.Change, BoFieldsType.ft_AlphaNumeric, 1);
				dtAdvanced.Columns.Add(DataTable.Advanced.Columns.Property, BoFieldsType.ft_AlphaNumeric, 254);
				dtAdvanced.Columns.Add(DataTable.Advanced.Columns.Description, BoFieldsType.ft_AlphaNumeric, 254);
				dtAdvanced.Columns.Add(DataTable.Advanced.Columns.Value, BoFieldsType.ft_Text, 254);
				//Hidden columns
				dtAdvanced.Columns.Add(DataTable.Advanced.Columns.ValidValuesString, BoFieldsType.ft_Text, 254);

				// Each grid binds to one of the data tables made above. ms_None turns off row
				// selection, so rows are marked through checkbox columns instead.
				var gridAdvanced = form.Grids.AddToPane(Panelevel.Advanced, Grid.Advanced, dtAdvanced, 475, 360, BoMatrixSelect.ms_None);
				var gridResult = form.Grids.Add(Grid.Result, dtResult, 400, 415, BoMatrixSelect.ms_None);
				var gridRoles = form.Grids.Add(Grid.Roles, dtRoles, 350, 150, BoMatrixSelect.ms_None);
				// The roles and teams grids are created with Add and only afterwards assigned to
				// the membership pane, instead of using AddToPane.
				gridRoles.Panelevel(Panelevel.Membership);
				var gridTeams = form.Grids.Add(Grid.Teams, dtTeams, 400, 150, BoMatrixSelect.ms_None);
				gridTeams.Panelevel(Panelevel.Membership);
				var gridUdf = form.Grids.AddToPane(Panelevel.Udf, Grid.Udf, dtUdf, 475, 320, BoMatrixSelect.ms_None);

				var folderDict = new Dictionary<int, string>() //Should be in an ordered sequence
									{
										{Panelevel.Header,MDMLRF.Header},
										{Panelevel.Membership,MDMLRF.Membership},
										{Panelevel.Administration,MDMLRF.Administration},
										{Panelevel.Personal,MDMLRF.Personal},
										{Panelevel.Finance,MDMLRF.Finance},
										{Panelevel.Udf,MDMLRF.UDF},
										{Panelevel.Advanced,SBOLRF.Advanced},
										{Panelevel.Special,MDMLRF.Special},
									};

			   
				// AddRangeEx builds one tab per entry in folderDict under Folder.FolderPrefix,
				// using the pane numbers as keys and the translated captions as tab texts.
				var folders = form.Folders.AddRangeEx(Folder.FolderPrefix, folderDict, 500, 400, 425, 50);

				//placing items
				lbSaveCondition.Move(5, 5);
				// The first item of each group is moved to an absolute position before PlaceItems
				// lays out the rest of the group relative to it.
				form.PlaceItems(4, true, 10, 1, lbSaveCondition, cbConditions, etConditionName, btnSaveCondition);

				lbConditionSql.Move(5, 20);
				form.PlaceItems(3, true, 10, 1, lbConditionSql, etConditionValue, btnDeleteCondition);
				btnFind.PlaceRightTo(btnSaveCondition, 14);
				// The transactions checkbox is placed beside item "2", which is also disabled
				// together with it while a run is in progress.
				ckUseTransactions.PlaceRightTo(@"2");
				lbZeroEmployees.Move(5, 40);
				gridResult.PlaceBelow(lbZeroEmployees);

				// Every pane's first item starts at (435, 80). Only one pane is visible at a time,
				// so the panes share that area.
				lbActive.Move(435, 80);
				form.PlaceItems(2, true, 15, 5, lbActive, cbActive, lbJobTitle, ckJobTitle, lbPosition, cbPosition, lbDepartment, cbDepartment, lbBranch, cbBranch, lbManager, ckManager);
				// The job title and manager edits sit to the right of their Changed checkboxes,
				// which PlaceItems put in the control column.
				etJobTitle.PlaceRightTo(ckJobTitle, 1);
				etManager.PlaceRightTo(ckManager, 1);

				lbMembershipRoles.Move(435, 80);
				form.PlaceItems(2, false, 15, 5, lbMembershipRoles, gridRoles);

				lbMembershipTeams.Move(435, 250);
				form.PlaceItems(2, false, 15, 5, lbMembershipTeams, gridTeams);

				lbStartDate.Move(435, 80);
				form.PlaceItems(2, true, 15, 5, lbStartDate, ckStartDate, lbStatus, cbStatus, lbTerminatonDate, ckTerminationDate, lbTerminationReason, cbTReason);
				etStartDate.PlaceRightTo(ckStartDate, 1);
				etTerminationDate.PlaceRightTo(ckTerminationDate, 1);

				lbGender.Move(435, 80);
				form.PlaceItems(2, true, 15, 5, lbGender, cbGender, lbMaritalStatus, cbMaritalStatus, lbCountryOfBirth, cbCountryOfBirth, lbCitizenship, cbCitizencship);

				lbSalary.Move(435,80);
				form.PlaceItems(2, true, 15, 5, lbSalary, ckSalary, lbSalaryCurrency, cbSalaryCurrency, lbSalaryType, cbSalaryType, lbEmployeeCost, ckEmployeeCost, lbEmployeeCostCurrency, cbEmployeeCostCurrency, lbEmployeeCostType, cbEmployeeCostType);
				etSalary.PlaceRightTo(ckSalary, 1);
				etEmployeeCost.PlaceRightTo(ckEmployeeCost, 1);

				gridAdvanced.Move(435, 80);
				lbTipUseProperty.PlaceBelow(gridAdvanced);
				lbTipUseSql.PlaceBelow(lbTipUseProperty);
				
				gridUdf.Move(435, 80);
				lbTipUdfUseProperty.PlaceBelow(gridUdf);
				lbTipUdfUseSql.PlaceBelow(lbTipUdfUseProperty);

				btnDelteSelected.Move(435, 80);

				// Sets the keyboard order from the condition fields through the pane inputs.
				form.SetTabOrder(ComboBox.Condition, EditText.ConditionName, EditText.ConditionSql, ComboBox.Active, EditText.JobTitle, ComboBox.Position, ComboBox.Department, ComboBox.Branch, EditText.Manager, EditText.StartDate, ComboBox.Status, EditText.TerminationDate, ComboBox.TerminationReason, EditText.Salary, ComboBox.SalaryCurrency, ComboBox.SalaryType, EditText.EmployeeCost, ComboBox.EmployeeCostCurrency, ComboBox.EmployCostType);
				// Saves the finished layout, so the next call to GetFromXml returns it instead of
				// running this build again.
				form.SaveToXML();

				#endregion Item Configuration
			}
			return form;
		}

		/// <summary>
		/// Runs SELECT DISTINCT over OHEM with the condition text appended right after FROM OHEM,
		/// so that text must itself be valid SQL that continues the FROM clause, such as a WHERE or
		/// a JOIN. Each row comes back with Include set to 'Y', so every found employee starts
		/// ticked, followed by empID and a display name. The HANA and SQL Server branches build the
		/// same result, one with quoted identifiers, IFNULL and ||, the other with ISNULL and +.
		/// </summary>
		private static void FindEmployees(B1Form f)
		{
			try
			{
				f.Freeze();

				var sqlCondition = f.UserDatasources[Userdatasources.ConditionSql].ValueAsString;

				string query;
				if (Addon.IsHanaConnection)
				{
					// The name is first, middle and last when middleName is non-empty, otherwise
					// first and last. For example Ann, an empty middle name and Lee give "Ann
					// Lee", and a null first name becomes an empty string, which gives " Lee".
					query = @"SELECT DISTINCT 'Y' AS BOY_DT1A, ""OHEM"".""empID"" AS BOY_DT1B, CASE WHEN IFNULL(""OHEM"".""middleName"", '') <> '' THEN IFNULL(""OHEM"".""firstName"",'') || ' ' || IFNULL(""OHEM"".""middleName"",'') ||' ' || IFNULL(""OHEM"".""lastName"",'') ELSE IFNULL(""OHEM"".""firstName"",'') || ' ' || IFNULL(""OHEM"".""lastName"",'') END AS BOY_DT1C " +
						@"FROM ""OHEM"" " + sqlCondition;
				}
				else
				{
					query = "SELECT DISTINCT 'Y' AS BOY_DT1A, OHEM.empID AS BOY_DT1B, "
							+ "CASE WHEN ISNULL(OHEM.middleName, '') <> '' THEN"
							+ " ISNULL(OHEM.firstName,'') + ' ' + ISNULL(OHEM.middleName,'') +' '+ISNULL(OHEM.lastName,'') ELSE"
							+ " ISNULL(OHEM.firstName,'') + ' '+ISNULL(OHEM.lastName,'') END AS BOY_DT1C "
							+ "FROM OHEM " + sqlCondition;
				}

				var dt = f.DataTables[DataTable.Result.Uid];
				var gridEmployees = f.Grids[Grid.Result];
				// Old rows are cleared first, so a failed query leaves no stale rows behind.
				dt.Rows.Clear();

				try
				{
					dt.ExecuteQuery(query, SBO.QueryParsingOptions.UseAnyDateFormatForStringConversion);
				}
				catch (Exception errorMsg)
				{
					Notification.MessageBox(MDMLRF.AnErrorWasFoundInTheConditionSqlPleaseCorrectIt + Environment.NewLine + errorMsg.Message);
					// Dataset gets destroyed if an error occur during query
					dt.Columns.Add(DataTable.Result.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
					dt.Columns.Add(DataTable.Result.Columns.EmployeeId, BoFieldsType.ft_Integer, 254);
					dt.Columns.Add(DataTable.Result.Columns.EmployeeName, BoFieldsType.ft_AlphaNumeric, 152);
				}
				// The caption reports the row count; after a failed query it reads "0 Employees
				// shown".
				f.StaticTexts[StaticText.ZeroEmployees].Caption = dt.Rows.Count + @" Employees shown";
				// Captions, the link and the read-only settings are applied again after each
				// search.
				FormatEmployeeList(gridEmployees);
			}
			finally
			{
				f.UnFreeze();
			}
		}

		/// <summary>
		/// Sets up the three team columns as combo columns that show descriptions. The team name is
		/// read-only, so only the team role and the action are chosen per row. Valid values are set
		/// only while a column has none, so a second call does not add them twice.
		/// </summary>
		private static void FormatTeamList(B1Grid gridTeams)
		{
			var columnTeamName = gridTeams.ComboBoxColumns[DataTable.Teams.Columns.TeamName];
			columnTeamName.TitleObject.Caption = MDMLRF.Team;
			columnTeamName.TitleObject.Sortable = true;
			columnTeamName.Editable = false;
			columnTeamName.DisplayType = BoComboDisplayType.cdt_Description;
			if (columnTeamName.ValidValues.Count == 0)
				columnTeamName.SetValidValues(ValidValuesHelper.Common.Employee.Teams);

			var columnTeamRole = gridTeams.ComboBoxColumns[DataTable.Teams.Columns.TeamRole];
			columnTeamRole.TitleObject.Caption = MDMLRF.TeamRole;
			columnTeamRole.TitleObject.Sortable = true;
			columnTeamRole.DisplayType = BoComboDisplayType.cdt_Description;
			// The dropdown lists value and description pairs (et_ValueDescription), while the cell
			// itself shows only the description.
			columnTeamRole.ExpandType = BoExpandType.et_ValueDescription;
			if (columnTeamRole.ValidValues.Count == 0)
				columnTeamRole.SetValidValues(EmployeeTeamRoleActionController.GetEmployeeTeamRoleAsValidValues());

			var columnAction = gridTeams.ComboBoxColumns[DataTable.Teams.Columns.Action];
			columnAction.TitleObject.Caption = MDMLRF.Action;
			columnAction.TitleObject.Sortable = true;
			columnAction.DisplayType = BoComboDisplayType.cdt_Description;
			columnAction.ExpandType = BoExpandType.et_ValueDescription;
			if (columnAction.ValidValues.Count == 0)
				columnAction.SetValidValues(EmployeeTeamAndRoleActionController.GetEmployeeRoleActionAsValidValuesWUpdate());


			gridTeams.AutoResizeColumns();
		}
		
		/// <summary>
		/// Sets up the role and action columns as description-showing combo columns. The role is
		/// read-only, and valid values are set only while a column has none.
		/// </summary>
		private static void FormatRoleList(B1Grid gridRoles)
		{
			var columnRole = gridRoles.ComboBoxColumns[DataTable.Roles.Columns.RoleId];
			columnRole.TitleObject.Caption = MDMLRF.Role;
			columnRole.TitleObject.Sortable = true;
			columnRole.Editable = false;
			columnRole.DisplayType = BoComboDisplayType.cdt_Description;
			if (columnRole.ValidValues.Count == 0)
				columnRole.SetValidValues(ValidValuesHelper.Common.Employee.Roles);

			var columnAction = gridRoles.ComboBoxColumns[DataTable.Roles.Columns.Action];
			columnAction.TitleObject.Caption = MDMLRF.Action;
			columnAction.TitleObject.Sortable = true;
			columnAction.DisplayType = BoComboDisplayType.cdt_Description;
			columnAction.ExpandType = BoExpandType.et_ValueDescription;
			if (columnAction.ValidValues.Count == 0)
				columnAction.SetValidValues(EmployeeTeamAndRoleActionController.GetEmployeeRoleActionAsValidValues());

			gridRoles.AutoResizeColumns();
		}

		/// <summary>
		/// Hides the row headers and blanks the Include title, so the column header serves as the
		/// select-all target that EventItem handles. The id and name columns are read-only, and the
		/// id column links to object type "171".
		/// </summary>
		private static void FormatEmployeeList(B1Grid gridResult)
		{
			gridResult.RowHeaders.Width = 0;
			gridResult.CheckBoxColumns[DataTable.Result.Columns.Include].TitleObject.Caption = string.Empty;
			var employeeIdCol = gridResult.EditTextColumns[DataTable.Result.Columns.EmployeeId];
			employeeIdCol.TitleObject.Caption = MDMLRF.EmployeeId;
			employeeIdCol.LinkedObjectType = @"171";
			employeeIdCol.TitleObject.Sortable = true;
			employeeIdCol.Editable = false;

			var employeeNameCol = gridResult.EditTextColumns[DataTable.Result.Columns.EmployeeName];
			employeeNameCol.TitleObject.Caption = MDMLRF.EmployeeName;
			employeeNameCol.TitleObject.Sortable = true;
			employeeNameCol.Editable = false;
			gridResult.AutoResizeColumns();
		}

		/// <summary>
		/// Hides the six metadata columns that PopulateUdfOptions fills and makes alias and
		/// description read-only, so the user edits only Change and Value.
		/// </summary>
		private static void FormatUdfGrid(B1Grid gridUdf)
		{
			var columns = gridUdf.Columns;
			columns[DataTable.Udf.Columns.Table].Visible = false;
			columns[DataTable.Udf.Columns.UdfEditType].Visible = false;
			columns[DataTable.Udf.Columns.UdfId].Visible = false;
			columns[DataTable.Udf.Columns.UdfLinkedTable].Visible = false;
			columns[DataTable.Udf.Columns.UdfSizeId].Visible = false;
			columns[DataTable.Udf.Columns.UdfType].Visible = false;
			var udf = gridUdf.EditTextColumns[DataTable.Udf.Columns.UdfAlias];
			udf.TitleObject.Caption = SBOLRF.Udf;
			udf.TitleObject.Sortable = true;
			udf.Editable = false;
			var udfDescription = gridUdf.EditTextColumns[DataTable.Udf.Columns.UdfDescription];
			udfDescription.TitleObject.Caption = SBOLRF.Description;
			udfDescription.TitleObject.Sortable = true;
			udfDescription.Editable = false;
			gridUdf.CheckBoxColumns[DataTable.Udf.Columns.UdfChange].TitleObject.Caption = MDMLRF.Change;
			var value = gridUdf.EditTextColumns[DataTable.Udf.Columns.Value];
			value.TitleObject.Caption = SBOLRF.Value;
			value.TitleObject.Sortable = true;
			gridUdf.AutoResizeColumns();
		}

		/// <summary>
		/// Lists OHEM's user-defined fields through UdfHelper and writes one row per field. Each
		/// row copies the metadata Execute needs later and starts unchanged with an empty value.
		/// Rows.Add with the count creates all rows first, so SetValue can address them by index;
		/// with no UDFs the table stays empty.
		/// </summary>
		private static void PopulateUdfOptions(B1Form f)
		{
			var udfList = UdfHelper.GetUdfsFromTable(@"OHEM");

			var dt = f.DataTables[DataTable.Udf.Uid];
			dt.Rows.Add(udfList.Count);
			for (var i = 0; i < udfList.Count; i++)
			{
				dt.SetValue(DataTable.Udf.Columns.Table, i, udfList[i].Table);
				dt.SetValue(DataTable.Udf.Columns.UdfAlias, i, udfList[i].Alias);
				dt.SetValue(DataTable.Udf.Columns.UdfEditType, i, udfList[i].EditType);
				dt.SetValue(DataTable.Udf.Columns.UdfId, i, udfList[i].FieldId);
				dt.SetValue(DataTable.Udf.Columns.UdfLinkedTable, i, udfList[i].LinkedTable);
				dt.SetValue(DataTable.Udf.Columns.UdfDescription, i, udfList[i].Description);
				dt.SetValue(DataTable.Udf.Columns.UdfSizeId, i, udfList[i].SizeId);
				dt.SetValue(DataTable.Udf.Columns.UdfType, i, udfList[i].Type);
				dt.SetValue(DataTable.Udf.Columns.UdfChange, i, @"N");
				dt.SetValue(DataTable.Udf.Columns.Value, i, string.Empty);
			}
			FormatUdfGrid(f.Grids[Grid.Udf]);
		}

		/// <summary>
		/// Currencies get no "-1" remove entry, unlike the lists in the other panes. Currency
		/// combos take string values and the type combos take integers.
		/// </summary>
		private static void PopulateFinanceOptions(B1Form f)
		{
			var currencyList = ValidValuesHelper.Common.Currencies;
			Module.PopulateComboBoxAsString(f, ComboBox.SalaryCurrency, currencyList, true);
			Module.PopulateComboBoxAsString(f, ComboBox.EmployeeCostCurrency, currencyList, true);

			var employeeSalaryType = EmployeeSalaryTypeController.GetEmployeeSalaryTypeAsValidValues();
			Module.PopulateComboBoxAsInteger(f, ComboBox.SalaryType, employeeSalaryType, true);

			var employeeCostType = EmployeeCostTypeController.GetEmployeCostTypeAsValidValues();
			Module.PopulateComboBoxAsInteger(f, ComboBox.EmployCostType, employeeCostType, true);
		}

		/// <summary>
		/// Adds a "-1" entry captioned in brackets with the RemoveValue text to the country list,
		/// then binds that same list to both country combos.
		/// </summary>
		private static void PopulatePersonalOptions(B1Form f)
		{
			var countries = ValidValuesHelper.Common.Countries;
			// If the list comes back as the same instance on a later open, this check stops the
			// "-1" key from being added a second time.
			if (!countries.ContainsKey(@"-1"))
				countries.Add(@"-1", string.Format(@"[{0}]", MDMLRF.RemoveValue));
			Module.PopulateComboBoxAsString(f, ComboBox.CountryOfBirth, countries, true);
			Module.PopulateComboBoxAsString(f, ComboBox.Citizenship, countries, true);

			var employeeGender = EmployeeGenderController.GetEmployeeGenderAsValidValues();
			Module.PopulateComboBoxAsInteger(f, ComboBox.Gender, employeeGender, true);

			var maritalStatus = EmployeeMaritalStatusController.GetEmployeeMaritalStatus();
			Module.PopulateComboBoxAsInteger(f, ComboBox.MaritalStatus, maritalStatus, true);
		}

		/// <summary>
		/// Gives the status and termination reason combos their lists, each with the same "-1"
		/// remove entry added at most once.
		/// </summary>
		private static void PopulateAdministrationOptions(B1Form f)
		{
			var statusList = ValidValuesHelper.Common.Employee.Status;
			if (!statusList.ContainsKey(@"-1"))
				statusList.Add(@"-1", string.Format(@"[{0}]", MDMLRF.RemoveValue));
			Module.PopulateComboBoxAsInteger(f, ComboBox.Status, statusList, true);

			var terminationReasonList = ValidValuesHelper.Common.Employee.TerminationReason;
			if (!terminationReasonList.ContainsKey(@"-1"))
				terminationReasonList.Add(@"-1", string.Format(@"[{0}]", MDMLRF.RemoveValue));
			Module.PopulateComboBoxAsInteger(f, ComboBox.TerminationReason, terminationReasonList, true);
		}

		/// <summary>
		/// Fills the Active combo through a module helper, then the position, branch and department
		/// combos, each with a "-1" remove entry added at most once.
		/// </summary>
		private static void PopulateHeaderOptions(B1Form f)
		{
			Module.PopulateComboBoxSpecialIgnoreYesNo(f, ComboBox.Active);

			var positionList = ValidValuesHelper.Common.Employee.Position;
			if (!positionList.ContainsKey(@"-1"))
				positionList.Add(@"-1", string.Format(@"[{0}]", MDMLRF.RemoveValue));
			Module.PopulateComboBoxAsInteger(f, ComboBox.Position, positionList, true);

			var branchList = ValidValuesHelper.Common.Employee.Branches;
			if (!branchList.ContainsKey(@"-1"))
				branchList.Add(@"-1", string.Format(@"[{0}]", MDMLRF.RemoveValue));
			Module.PopulateComboBoxAsInteger(f, ComboBox.Branch, branchList, true);

			var departmentList = ValidValuesHelper.Common.Employee.Departments;
			if (!departmentList.ContainsKey(@"-1"))
				departmentList.Add(@"-1", string.Format(@"[{0}]", MDMLRF.RemoveValue));
			Module.PopulateComboBoxAsInteger(f, ComboBox.Department, departmentList, true);
		}

		/// <summary>
		/// Writes one row per team from EmployeeTeamController, storing the team id, the team role
		/// and the action converted to int for the Action combo column. For example, three teams
		/// give rows 0, 1 and 2.
		/// </summary>
		private static void FillEmployeeTeams(B1Form f)
		{
			var dtTeams = f.DataTables[DataTable.Teams.Uid];
			var teams = EmployeeTeamController.GetEmployeeTeams();
			dtTeams.Rows.Add(teams.Count);
			var index = 0;
			foreach (var t in teams)
			{
				dtTeams.SetValue(DataTable.Teams.Columns.TeamName, index, t.TeamId);
				dtTeams.SetValue(DataTable.Teams.Columns.TeamRole, index, t.TeamRole);
				dtTeams.SetValue(DataTable.Teams.Columns.Action, index, Convert.ToInt32(t.Action));
				index++;
			}
		}

		/// <summary>
		/// Writes one row per role from EmployeeRoleController, with the role id and the action
		/// converted to int, indexed from 0.
		/// </summary>
		private static void FillEmployeeRoles(B1Form f)
		{
			var dtRoles = f.DataTables[DataTable.Roles.Uid];
			var roles = EmployeeRoleController.GetEmployeeRoles();
			dtRoles.Rows.Add(roles.Count);
			var index = 0;
			foreach (var r in roles)
			{
				dtRoles.SetValue(DataTable.Roles.Columns.RoleId, index, r.RoleId);
				dtRoles.SetValue(DataTable.Roles.Columns.Action, index, Convert.ToInt32(r.Action));
				index++;
			}
		}

		/// <summary>
		/// Saves the typed condition name and SQL. If the name matches the selected condition's
		/// description, ignoring case, that record is updated under its code; otherwise a new
		/// condition is added. With the name empty nothing is saved. For example, with "Sales"
		/// selected, typing "sales" updates it, while "Sales 2" adds a new condition.
		/// </summary>
		private static void AddOrUpdateCondition(B1Form f)
		{
			var condition = f.UserDatasources[Userdatasources.SavedConditions].ValueAsString;
			var conditionFromCombobox = f.ComboBoxes[ComboBox.Condition].SelectedDescription;
			var conditionName = f.EditTexts[EditText.ConditionName].ValueAsString;
			if (!string.IsNullOrEmpty(conditionName))
			{
				try
				{
					f.Freeze();
					var conditionValue = f.UserDatasources[Userdatasources.ConditionSql].ValueAsString;
					if (conditionFromCombobox.ToUpperInvariant() == conditionName.ToUpperInvariant())
					{
						ConditionController.UpdateCondition(new Condition(condition, conditionName, @"171", conditionValue));
						Notification.StatusbarSuccess(MDMLRF.ConditionUpdated);
					}
					else
					{
						var conditions = new B1UserTable(@"BOY_81_CONDITION");
						// A null code creates a new record. The condition table object is passed
						// by ref to AddCondition.
						ConditionController.AddCondition(ref conditions, new Condition(null, conditionName, @"171", conditionValue));
						Notification.StatusbarSuccess(MDMLRF.ConditionAdded);
					}
				}
				finally
				{
					f.UnFreeze();
				}
				// Runs outside the freeze. The combo is reloaded so a new or renamed condition
				// appears, which also empties the name, SQL and selection.
				ClearAndFillSavedConditions(f);
			}
		}

		/// <summary>
		/// Rebuilds the condition combo from the stored conditions for object "171", then empties
		/// the condition name, the SQL and the selected code. No condition stays loaded after a
		/// save or a delete.
		/// </summary>
		private static void ClearAndFillSavedConditions(B1Form f)
		{
			var dd = f.ComboBoxes[ComboBox.Condition];
			dd.ExpandType = BoExpandType.et_ValueDescription;
			dd.Clear();
			dd.SetValidValues(ConditionController.GetConditionsAsValidValues(@"171"));
			f.UserDatasources[Userdatasources.Condition].ValueAsString = string.Empty;
			f.UserDatasources[Userdatasources.ConditionSql].ValueAsString = string.Empty;
			f.UserDatasources[Userdatasources.SavedConditions].ValueAsString = string.Empty;
		}

		/// <summary>
		/// Removes the condition whose code is selected in the combo, after a confirmation. With
		/// nothing selected it does nothing. The record is identified by code and object type
		/// alone, so the name and SQL are passed empty.
		/// </summary>
		private static void DeleteSelectedCondition(B1Form f)
		{
			var condition = f.UserDatasources[Userdatasources.SavedConditions].ValueAsString;

			if (!string.IsNullOrEmpty(condition))
			{

				if (Notification.Prompt((MDMLRF.AreYouSureYouWishToRemoveTheSelectedCondition)))
				{
					ConditionController.RemoveCondition(new Condition(condition, string.Empty, @"171",string.Empty));
					ClearAndFillSavedConditions(f);
				}
			}
		}

		/// <summary>
		/// Puts every input back to its starting state inside one freeze. Edits become 0 or empty,
		/// and every Changed checkbox and the transaction flag become N. Numeric combos get -999
		/// and code combos "X", neither of which is the "-1" remove entry. Every role action, team
		/// role and team action becomes 1, and all UDF and advanced rows become unchanged and
		/// empty. The result grid and the loaded condition are left alone.
		/// </summary>
		private static void ResetAllSettings(B1Form f)
		{
			try
			{
				f.Freeze();
				var edits = f.EditTexts;
				edits[EditText.Salary].SetDatasourceValue(0);
				edits[EditText.EmployeeCost].SetDatasourceValue(0);
				edits[EditText.JobTitle].SetDatasourceValue(String.Empty);
				edits[EditText.Manager].SetDatasourceValue(String.Empty);
				edits[EditText.StartDate].SetDatasourceValue(String.Empty);
				edits[EditText.TerminationDate].SetDatasourceValue(String.Empty);

				var checks = f.CheckBoxes;
				checks[CheckBox.EmployeeCost].SetDatasourceValue(@"N");
				checks[CheckBox.JobTitle].SetDatasourceValue(@"N");
				checks[CheckBox.Manager].SetDatasourceValue(@"N");
				checks[CheckBox.Salary].SetDatasourceValue(@"N");
				checks[CheckBox.StartDate].SetDatasourceValue(@"N");
				checks[CheckBox.TerminationDate].SetDatasourceValue(@"N");
				checks[CheckBox.UseTransactions].SetDatasourceValue(@"N");

				var combos = f.ComboBoxes;
				combos[ComboBox.Active].SetDatasourceValue(-999);
				combos[ComboBox.Branch].SetDatasourceValue(-999);
				combos[ComboBox.Citizenship].SetDatasourceValue(@"X");
				combos[ComboBox.CountryOfBirth].SetDatasourceValue(@"X");
				combos[ComboBox.Department].SetDatasourceValue(-999);
				combos[ComboBox.EmployCostType].SetDatasourceValue(-999);
				combos[ComboBox.EmployeeCostCurrency].SetDatasourceValue(@"X");
				combos[ComboBox.Gender].SetDatasourceValue(-999);
				combos[ComboBox.MaritalStatus].SetDatasourceValue(-999);
				combos[ComboBox.Position].SetDatasourceValue(-999);
				combos[ComboBox.SalaryCurrency].SetDatasourceValue(@"X");
				combos[ComboBox.SalaryType].SetDatasourceValue(-999);
				combos[ComboBox.Status].SetDatasourceValue(-999);
				combos[ComboBox.TerminationReason].SetDatasourceValue(-999);
                
				// Role and team rows are kept; only the chosen values in them are overwritten.
				var dtMembershipRoles = f.DataTables[DataTable.Roles.Uid];
				for (var i = 0; i < dtMembershipRoles.Rows.Count; i++)
				{
					dtMembershipRoles.SetValue(DataTable.Roles.Columns.Action, i, 1);
				}

				var dtMembershipTeams = f.DataTables[DataTable.Teams.Uid];
				for (var i = 0; i < dtMembershipTeams.Rows.Count; i++)
				{
					dtMembershipTeams.SetValue(DataTable.Teams.Columns.TeamRole, i, 1);
					dtMembershipTeams.SetValue(DataTable.Teams.Columns.Action, i, 1);
				}

				ReseltAllUdfValues(f);

				ResetAllAdvancedValues(f);
			}
			finally
			{
				f.UnFreeze();
			}
		}

		/// <summary>
		/// Clears every UDF row's Change flag and value, leaving the metadata columns intact.
		/// </summary>
		private static void ReseltAllUdfValues(B1Form f)
		{
			var dt = f.DataTables[DataTable.Udf.Uid];
			for (var i = 0; i < dt.Rows.Count; i++)
			{
				dt.SetValue(DataTable.Udf.Columns.UdfChange, i, @"N");
				dt.SetValue(DataTable.Udf.Columns.Value, i, string.Empty);
			}
		}

		/// <summary>
		/// Starts a WorkerClass.ExecuteDelete thread for the ticked employees. The confirmation has
		/// already happened in EventItem. When no row is ticked it returns without a message,
		/// unlike the Execute path, which warns.
		/// </summary>
		private static void DeleteSelectedEmployees(B1Form f)
		{
			// Reads the transaction flag as text compared with Y, where Execute uses
			// ValueAsBoolean.
			var useTransactions = f.UserDatasources[Userdatasources.UseTransactions].ValueAsString == @"Y";

			var employeeIdsToUpdate = new List<int>();
			GetEmployeeIdsToUpdate(f, employeeIdsToUpdate);
			if (employeeIdsToUpdate.Count > 0)
			{
				try
				{
					var workerClass = new WorkerClass(f, employeeIdsToUpdate, new EmployeeManagerSettings(useTransactions, null, null, null, null, null, null, null));
					var doDeleteWork = new ThreadStart(workerClass.ExecuteDelete);
					var deleteProcess = new Thread(doDeleteWork);
					deleteProcess.Start();
				}
				catch (Exception ex)
				{
					Notification.MessageBox(MDMLRF.UnexpectedError + ex);
				}
			}
		}

		/// <summary>
		/// Once the manager name has been cleared, ManagerId is set to 0, so an id picked earlier
		/// is not sent with an empty name.
		/// </summary>
		private static void ResetManagerId(B1Form f)
		{
			if (string.IsNullOrEmpty(f.UserDatasources[Userdatasources.Manager].ValueAsString))
				f.UserDatasources[Userdatasources.ManagerId].ValueAsInteger = 0;
		}

		/// <summary>
		/// Takes the first row of the picker's selection and builds the display name the same way
		/// FindEmployees does, for example "Ann Lee" when middleName is empty. The name goes into
		/// the visible source and the empID into the hidden ManagerId that Execute sends.
		/// </summary>
		private static void SetManagerName(B1ItemEvent pVal, B1Form f)
		{
			var firstName = pVal.SelectedObjects.GetValueAsString(@"firstName", 0);
			var middleName = pVal.SelectedObjects.GetValueAsString(@"middleName", 0);
			var lastName = pVal.SelectedObjects.GetValueAsString(@"lastName", 0);
			var fullName = middleName.Length > 0 ? firstName + @" " + middleName + @" " + lastName : firstName + @" " + lastName;
			var managerId = pVal.SelectedObjects.GetValueAsInteger(@"empID", 0);

			f.UserDatasources[Userdatasources.Manager].ValueAsString = fullName;
			f.UserDatasources[Userdatasources.ManagerId].ValueAsInteger = managerId;
		}

		/// <summary>
		/// Sets every advanced row back to Change N with an empty value.
		/// </summary>
		private static void ResetAllAdvancedValues(B1Form eventForm)
		{
			var dt = eventForm.DataTables[DataTable.Advanced.Uid];
			var rowCount = dt.Rows.Count;
			for (var i = 0; i < rowCount; i++)
			{
				dt.SetValue(DataTable.Advanced.Columns.Change, i, @"N");
				dt.SetValue(DataTable.Advanced.Columns.Value, i, String.Empty);
			}
		}

		/// <summary>
		/// Builds one advanced-grid row for each property setter of IEmployeesInfo, found by
		/// reflection as methods whose names start with set_ and ordered by name. For each row it
		/// derives the property name and, from the single parameter's type, a type description;
		/// enum-typed setters also get their names joined with pipes for ChooseValue and
		/// ValidateInputAndSetChanged. Every row starts with Change N.
		/// </summary>
		private static void PopulateAdvanced(B1Form f)
		{
			var dt = f.DataTables[DataTable.Advanced.Uid];
			var methods = typeof (IEmployeesInfo).GetMethods().Where(x => x.Name.StartsWith(@"set_")).OrderBy(x => x.Name).ToArray();
			dt.Rows.Add(methods.Length);
			var i = 0;
			foreach (var method in methods)
			{
				dt.SetValue(DataTable.Advanced.Columns.Change, i, @"N");
				// Remove(0, 4) drops the "set_" prefix, so set_Abc becomes Abc.
				dt.SetValue(DataTable.Advanced.Columns.Property, i, method.Name.Remove(0, 4));
				var parameters = method.GetParameters();
				// Setters with any other number of parameters, such as an indexer's, get a row
				// with an empty description.
				if (parameters.Length == 1)
				{
					var p = parameters[0].ParameterType;
					if (p.IsEnum)
					{
						// For example, an enum with names A and B gives "A|B". The description
						// tells the user to double-click, which EventItem routes to ChooseValue.
						dt.SetValue(DataTable.Advanced.Columns.ValidValuesString, i, String.Join(@"|", Enum.GetNames(p)));
						dt.SetValue(DataTable.Advanced.Columns.Description, i, "Dbl. click to choose");
					}
					else if (p == typeof (int))
					{
						dt.SetValue(DataTable.Advanced.Columns.Description, i, "Integer");
					}
					else if (p == typeof (double))
					{
						dt.SetValue(DataTable.Advanced.Columns.Description, i, "Double (x.xx)");
					}
					else if (p == typeof (DateTime))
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
			FormatAdvancedGrid(f);
		}

		/// <summary>
		/// Sets captions and widths, makes the property and type columns read-only, and hides the
		/// ValidValuesString column, which only ChooseValue and ValidateInputAndSetChanged read.
		/// </summary>
		private static void FormatAdvancedGrid(B1Form f)
		{
			var grid = f.Grids[Grid.Advanced];
			var change = grid.CheckBoxColumns[DataTable.Advanced.Columns.Change];
			change.TitleObject.Sortable = true;
			change.TitleObject.Caption = MDMLRF.Change;
			change.Width = 50;

			var property = grid.Columns[DataTable.Advanced.Columns.Property];
			property.TitleObject.Sortable = true;
			property.TitleObject.Caption = MDMLRF.Property;
			property.Editable = false;
			property.Width = 145;

			var value = grid.Columns[DataTable.Advanced.Columns.Value];
			value.TitleObject.Sortable = true;
			value.TitleObject.Caption = SBOLRF.Value;
			value.Width = 145;

			var description = grid.Columns[DataTable.Advanced.Columns.Description];
			description.TitleObject.Sortable = true;
			description.Editable = false;
			description.TitleObject.Caption = SBOLRF.Type;
			description.Width = 95;

			var choices = grid.Columns[DataTable.Advanced.Columns.ValidValuesString];
			choices.Visible = false;
		}

		#endregion ItemEvent

		/// <summary>
		/// After the base handling, points the help request at the shared MasterDataManagers topic.
		/// </summary>
		public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
		{
			base.ShowHelp(eventForm, e);
			e.TopicId = "MasterDataManagers";
		}

		#region Structure

		/// <summary>
		/// Item ids for the form's buttons, used both when DesignForm creates them and when
		/// EventItem and WorkerClass look them up. A form already saved as XML still carries the
		/// ids it was built with.
		/// </summary>
		private struct Button
		{
			public const string SaveCondition = @"BOY_B1";
			public const string Find = @"BOY_B2";
			public const string DeleteCondition = @"BOY_B3";
			public const string Execute = @"BOY_B4";
			public const string ResetAllSelectedSettings = @"BOY_B6";
			public const string DeleteSelectedEmployees = @"BOY_B7";
		}

		/// <summary>
		/// Item ids for the transactions checkbox and the six Changed checkboxes, which
		/// EnableDisableButtons and ResetAllSettings look up.
		/// </summary>
		private struct CheckBox
		{
			public const string UseTransactions = @"BOY_CK1";
			public const string JobTitle = @"BOY_CK2";
			public const string Manager = @"BOY_CK3";
			public const string StartDate = @"BOY_CK4";
			public const string TerminationDate = @"BOY_CK5";
			public const string Salary = @"BOY_CK6";
			public const string EmployeeCost = @"BOY_CK7";
		}

		/// <summary>
		/// Id of the manager choose-from-list, shared by DesignForm and the choose-from-list check
		/// in EventItem.
		/// </summary>
		private struct ChooseFromList
		{
			public const string Manager = @"BOY_CFL1";
		}

		/// <summary>
		/// Item ids for the condition combo and the fourteen setting combos in the panes.
		/// </summary>
		private struct ComboBox
		{
			public const string Condition = @"BOY_CB1";
			public const string Active = @"BOY_CB2";
			public const string Position = @"BOY_CB3";
			public const string Department = @"BOY_CB4";
			public const string Branch = @"BOY_CB5";
			public const string Status = @"BOY_CB6";
			public const string TerminationReason = @"BOY_CB7";
			public const string Gender = @"BOY_CB8";
			public const string MaritalStatus = @"BOY_CB9";
			public const string CountryOfBirth = @"BOY_CB10";
			public const string Citizenship = @"BOY_CB11";
			public const string SalaryCurrency = @"BOY_CB12";
			public const string SalaryType = @"BOY_CB13";
			public const string EmployeeCostCurrency = @"BOY_CB14";
			public const string EmployCostType = @"BOY_CB15";
		}

		/// <summary>
		/// Ids of the form's five data tables and their columns. The Result column ids also serve
		/// as the column aliases in FindEmployees' query.
		/// </summary>
		private struct DataTable
		{
			public struct Advanced
			{
				public const string Uid = @"BOY_DT5";

				public struct Columns
				{
					public const string Change = @"BOY_DT5A";
					public const string Property = @"BOY_DT5B";
					public const string Value = @"BOY_DT5C";
					public const string ValidValuesString = @"BOY_DT5D";
					public const string Description = @"BOY_DT5E";
				}
			}

			public struct Result
			{
				public const string Uid = @"BOY_DT1";

				public struct Columns
				{
					public const string Include = @"BOY_DT1A";
					public const string EmployeeId = @"BOY_DT1B";
					public const string EmployeeName = @"BOY_DT1C";
				}
			}

			public struct Roles
			{
				public const string Uid = @"BOY_DT2";

				public struct Columns
				{
					public const string RoleId = @"BOY_DT2A";
					public const string Action = @"BOY_DT2B";
				}
			}

			public struct Teams
			{
				public const string Uid = @"BOY_DT3";

				public struct Columns
				{
					public const string TeamName = @"BOY_DT3A";
					public const string TeamRole = @"BOY_DT3B";
					public const string Action = @"BOY_DT3C";
				}
			}

			public struct Udf
			{
				public const string Uid = @"BOY_DT4";

				public struct Columns
				{
					public const string Table = @"BOY_DT4A";
					public const string UdfId = @"BOY_DT4B";
					public const string UdfDescription = @"BOY_DT4C";
					public const string UdfAlias = @"BOY_DT4D";
					public const string UdfType = @"BOY_DT4E";
					public const string UdfEditType = @"BOY_DT4F";
					public const string UdfSizeId = @"BOY_DT4G";
					public const string UdfLinkedTable = @"BOY_DT4H";
					public const string Value = @"BOY_DT4I";
					public const string UdfChange = @"BOY_DT4J";
				}
			}
		}

		/// <summary>
		/// Item ids for the condition fields and the pane edit fields.
		/// </summary>
		private struct EditText
		{
			public const string ConditionName = @"BOY_E1";
			public const string ConditionSql = @"BOY_E2";
			public const string JobTitle = @"BOY_E3";
			public const string Manager = @"BOY_E4";
			public const string StartDate = @"BOY_E5";
			public const string TerminationDate = @"BOY_E6";
			public const string Salary = @"BOY_E7";
			public const string EmployeeCost = @"BOY_E8";
		}

		/// <summary>
		/// Prefix that the folder tabs are created under and that HandleFolderPaneSwitch and
		/// OpenForm use to find them.
		/// </summary>
		private struct Folder
		{
			public const string FolderPrefix = @"BOY_F1";
		}

		/// <summary>
		/// Item ids of the five grids, each bound to the data table of the same theme.
		/// </summary>
		private struct Grid
		{
			public const string Result = @"BOY_G1";
			public const string Roles = @"BOY_G2";
			public const string Teams = @"BOY_G3";
			public const string Udf = @"BOY_G4";
			public const string Advanced = @"BOY_G5";
		}

		/// <summary>
		/// Pane numbers used by AddToPane, the folder map and the first-folder click in OpenForm.
		/// Header is 1, the pane shown when the form opens.
		/// </summary>
		private struct Panelevel
		{
			public const int Header = 1;
			public const int Membership = 2;
			public const int Administration = 3;
			public const int Personal = 4;
			public const int Finance = 5;
			public const int Udf = 6;
			public const int Special = 7;
			public const int Advanced = 8;
		}

		/// <summary>
		/// Item ids of the labels and tip texts; ZeroEmployees is the label whose caption
		/// FindEmployees rewrites with the row count.
		/// </summary>
		private struct StaticText
		{
			public const string SavedConditions = @"BOY_S1";
			public const string ConditionSql = @"BOY_S2";
			public const string ZeroEmployees = @"BOY_S3";
			public const string Active = @"BOY_S4";
			public const string JobTitle = @"BOY_S5";
			public const string Position = @"BOY_S6";
			public const string Department = @"BOY_S7";
			public const string Branch = @"BOY_S8";
			public const string Manager = @"BOY_S9";
			public const string Roles = @"BOY_S10";
			public const string Teams = @"BOY_S11";
			public const string StartDate = @"BOY_S12";
			public const string Status = @"BOY_S13";
			public const string TerminationDate = @"BOY_S14";
			public const string TerminationReason = @"BOY_S15";
			public const string Gender = @"BOY_S16";
			public const string MaritalStatus = @"BOY_S17";
			public const string CountryOfBirth = @"BOY_S18";
			public const string Citizenship = @"BOY_S19";
			public const string Salary = @"BOY_S20";
			public const string SalaryCurrency = @"BOY_S21";
			public const string SalaryType = @"BOY_S22";
			public const string EmployeeCost = @"BOY_S23";
			public const string EmployeeCostCurrency = @"BOY_S24";
			public const string EmployCostType = @"BOY_S25";
			public const string TipAdvancedUseProperty = @"BOY_S26";
			public const string TipAdvancedUseSql = @"BOY_S27";
			public const string TipUdfUseProperty = @"BOY_S28";
			public const string TipUdfUseSql = @"BOY_S29";
		}

		/// <summary>
		/// User data source ids. DesignForm sets their types and sizes, and the handlers read and
		/// write them through these ids.
		/// </summary>
		private struct Userdatasources
		{
			public const string UseTransactions = @"BOY_U1";
			public const string JobTitle = @"BOY_U2";
			public const string JobTitleChanged = @"BOY_U3";
			public const string Active = @"BOY_U4";
			public const string Position = @"BOY_U5";
			public const string Department = @"BOY_U6";
			public const string Branch = @"BOY_U7";
			public const string Manager = @"BOY_U8";
			public const string ManagerChanged = @"BOY_U9";
			public const string SavedConditions = @"BOY_U10";
			public const string Condition = @"BOY_U11";
			public const string ConditionSql = @"BOY_U12";
			public const string Role = @"BOY_U13";
			public const string RoleAction = @"BOY_U14";
			public const string Team = @"BOY_U15";
			public const string TeamRole = @"BOY_U16";
			public const string TeamAction = @"BOY_U17";
			public const string StartDateChanged = @"BOY_U18";
			public const string StartDate = @"BOY_U19";
			public const string Status = @"BOY_U20";
			public const string TerminationdateChanged = @"BOY_U21";
			public const string TerminationDate = @"BOY_U22";
			public const string TerminationReason = @"BOY_U23";
			public const string Gender = @"BOY_U24";
			public const string MaritalStatus = @"BOY_U25";
			public const string CountryOfBirth = @"BOY_U26";
			public const string Citizenship = @"BOY_U27";
			public const string SalaryChanged = @"BOY_U28";
			public const string Salary = @"BOY_U29";
			public const string SalaryCurrency = @"BOY_U30";
			public const string SalaryType = @"BOY_U31";
			public const string EmployeeCostChanged = @"BOY_U32";
			public const string EmployeeCost = @"BOY_U33";
			public const string EmployeeCostCurrency = @"BOY_U34";
			public const string EmployeeCostType = @"BOY_U35";
			public const string ManagerId = @"BOY_U36";
		}

		#endregion Structure
	}
}
