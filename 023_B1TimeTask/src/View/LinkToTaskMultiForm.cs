/*
 * Lets a user turn the open lines of one sales order into tasks through a wizard grid. A menu
 * event on the order form queries that order's open lines that have no task ID yet, builds one
 * wizard line per row with configuration defaults, and opens a form whose data table holds one row
 * per line. Choose-from-list events write a picked item code into the clicked row. The create
 * button reads the included rows back, validates them, asks for confirmation and creates the tasks
 * through TaskController. The order form's unique ID is stored in a user data source when the
 * wizard opens, so the create step can close and reopen that form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using B1TimeTask.Control;
using B1TimeTask.LRF;
using B1TimeTask.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1TimeTask.View
{
	/// <summary>
	/// Form adapter for the wizard. Every member is static apart from the constructor and the event
	/// overrides, so all state lives in the SAP form itself: its data table, user data source and
	/// grid.
	/// </summary>
	public class LinkToTaskMultiForm : ModuleFormAdapter
	{
		/// <summary>
		/// Form type of the wizard. EventItem only reacts when the event's form type matches it,
		/// and DesignForm uses it as the key for the cached form XML.
		/// </summary>
		public const string FormType = "BOY_38_LTTM";

		/// <summary>
		/// The UIDs in these nested structs are also written as string literals in EventItem,
		/// OpenForm and the choose-from-list handlers, so a renamed constant must be changed there
		/// too.
		/// </summary>
		public struct Grid
		{
			public const string Lines = "BOY_G1";
		}

		public struct ChooseFromList
		{
			public const string TransportationUnitItem = "BOY_CFL1";
			public const string TransportationTimeItem = "BOY_CFL2";
		}

		public struct DataTable
		{
			public struct Lines
			{
				public const string Uid = "BOY_DT1";

				public struct Columns
				{
					/// <summary>
					/// The order DocEntry, line number and customer code are hidden in FormatGrid
					/// but kept in each row, because CreateTasks needs them to link every task to
					/// its order line.
					/// </summary>
					public const string SalesOrderDocEntry = "BOY_DT1a";
					public const string CardCode = "BOY_DT1b";
					public const string Include = "BOY_DT1c";
					public const string LineNum = "BOY_DT1d";
					public const string Name = "BOY_DT1e";
					public const string Description = "BOY_DT1f";
					public const string BudgetHours = "BOY_DT1g";
					public const string BillingType = "BOY_DT1h";
					public const string TransportRegistration = "BOY_DT1j";
					public const string TransportRegistrationItem = "BOY_DT1k";
					public const string TransportTimeRegistration = "BOY_DT1l";
					public const string TransportTimeRegistrationItem = "BOY_DT1m";
					public const string StartDate = "BOY_DT1n";
					public const string ExpectedEndDate = "BOY_DT1o";
					public const string OwnerId = "BOY_DT1p";
					public const string TaskType = "BOY_DT1q";
					public const string InternalRemark = "BOY_DT1r";
					public const string ExternalRemark = "BOY_DT1s";
					public const string TaskStatus = "BOY_DT1t";
				}
			}
		}

		public struct Button
		{
			public const string Create = "BOY_BT1";
		}

		public struct UserdataSource
		{
			public const string ParentFormUid = "BOY_UDS1";
		}

		/// <summary>
		/// Records the wizard's form type on the adapter.
		/// </summary>
		public LinkToTaskMultiForm(AddonData addonData)
			: base(addonData)
		{
			DefinedFormType = FormType;
		}

		/// <summary>
		/// The menu event is raised from the order form, so eventForm here is that form, not the
		/// wizard; GetPossibleTaskLines reads its ORDR data source.
		/// </summary>
		public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
		{
			base.EventMenu(pVal, eventForm);

			switch (pVal.MenuUID)
			{
				case "BOY_38_ORDER_LINE_ADDM":
					// Runs only after the menu action. When the order has no candidate lines the
					// user gets a message box and no wizard opens.
					if (!pVal.BeforeAction)
					{
						var possibleTaskLines = GetPossibleTaskLines(eventForm);

						if (possibleTaskLines.Count == 0)
						{
							Notification.MessageBox(Translation.ThereAreNoPossibleLinesToCreateAsTasksTheyAreAlreadyLinkedOrClosed);
							return;
						}
						
						OpenForm(eventForm, possibleTaskLines);
					}
					break;
			}
		}

		/// <summary>
		/// The checks run in order and the first match returns. Button and choose-from-list UIDs
		/// are literals equal to Button.Create, Grid.Lines, the item-code column constants and
		/// ChooseFromList constants.
		/// </summary>
		public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
			base.EventItem(pVal, eventForm);

			if (pVal.FormTypeEx == FormType)
            {
				if (pVal.IsItemPressed("BOY_BT1"))
                {
					CreateTasks(eventForm);
					return;
                }

				if (pVal.IsChooseFromList("BOY_G1", "BOY_DT1k", "BOY_CFL1"))
                {
					ChooseTransprotationUnitItem(pVal, eventForm);
					return;
                }

				if(pVal.IsChooseFromList("BOY_G1", "BOY_DT1m", "BOY_CFL2"))
                {
					ChooseTransprotationTimeItem(pVal, eventForm);
					return;
                }
			}
		}

		/// <summary>
		/// Converts the event's grid row to the data table row behind it, so the picked item lands
		/// on the clicked line. Only the first selected object (index 0) is used.
		/// </summary>
		private static void ChooseTransprotationTimeItem(B1ItemEvent pVal, B1Form eventForm)
		{
			var grid = eventForm.Grids["BOY_G1"];
			var rowInDataTable = grid.GetDataTableRowIndex(pVal.Row);

			grid.DataTable.SetValue(DataTable.Lines.Columns.TransportTimeRegistrationItem, rowInDataTable, pVal.SelectedObjects.GetValueAsString("ItemCode", 0));
		}

		/// <summary>
		/// Same as the time-item handler, but writes the item code to the transport registration
		/// item column.
		/// </summary>
		private static void ChooseTransprotationUnitItem(B1ItemEvent pVal, B1Form eventForm)
		{
			var grid = eventForm.Grids["BOY_G1"];
			var rowInDataTable = grid.GetDataTableRowIndex(pVal.Row);

			grid.DataTable.SetValue(DataTable.Lines.Columns.TransportRegistrationItem, rowInDataTable, pVal.SelectedObjects.GetValueAsString("ItemCode", 0));
		}

		/// <summary>
		/// Builds a wizard line from every checked row and skips unchecked ones, then runs the
		/// checks in a fixed order: billing type, name, transport unit item, transport time item.
		/// The first failing check shows a status bar error and returns before any task is created.
		/// Example: three rows, two checked, one of them with no billing type chosen, gives the
		/// billing type error and creates nothing.
		/// </summary>
		private static void CreateTasks(B1Form eventForm)
		{
			var lines = eventForm.DataTables[DataTable.Lines.Uid];
			var taskLines = new List<SalesOrderTaskWizardLine>();
			foreach (var line in lines.Rows)
			{
				var include = line.GetValueAsBoolean(DataTable.Lines.Columns.Include);

				if (!include)
				{
					continue;
				}

				var salesOrderDocEntry = line.GetValueAsInteger(DataTable.Lines.Columns.SalesOrderDocEntry);
				var lineNum = line.GetValueAsInteger(DataTable.Lines.Columns.LineNum);
				var cardCode = line.GetValueAsString(DataTable.Lines.Columns.CardCode);
				var name = line.GetValueAsString(DataTable.Lines.Columns.Name);
				var description = line.GetValueAsString(DataTable.Lines.Columns.Description);
				// Budget hours are read back as a double, matching the float column that is
				// filled from the order quantity. A fractional value such as 2.5 comes back
				// as 2.5.
				var budgetHours = line.GetValueAsDouble(DataTable.Lines.Columns.BudgetHours);
				// Combo columns store the chosen valid value key as text, and it is read back as
				// an integer and cast to the enum.
				var billingType = (BillingType)line.GetValueAsInteger(DataTable.Lines.Columns.BillingType);
				var transportRegistration = (TransportRegistration)line.GetValueAsInteger(DataTable.Lines.Columns.TransportRegistration);
				var transportRegistrationItem = line.GetValueAsString(DataTable.Lines.Columns.TransportRegistrationItem);
				var transportTimeRegistration = (TransportTimeRegistration)line.GetValueAsInteger(DataTable.Lines.Columns.TransportTimeRegistration);
				var transportTimeRegistrationItem = line.GetValueAsString(DataTable.Lines.Columns.TransportTimeRegistrationItem);
				var startDate = line.GetValueAsDateTime(DataTable.Lines.Columns.StartDate);
				var expectedEndDate = line.GetValueAsDateTime(DataTable.Lines.Columns.ExpectedEndDate);
				var ownerId = line.GetValueAsInteger(DataTable.Lines.Columns.OwnerId);
				var taskTypeCode = line.GetValueAsString(DataTable.Lines.Columns.TaskType);
				// An empty combo cell yields a null task type, and the same holds for the task
				// status below.
				TaskType taskType = null;
				if (!string.IsNullOrEmpty(taskTypeCode))
				{
					taskType = TaskTypeController.GetTaskTypeByCode(taskTypeCode);
				}
				var internalRemark = line.GetValueAsString(DataTable.Lines.Columns.InternalRemark);
				var externalRemark = line.GetValueAsString(DataTable.Lines.Columns.ExternalRemark);
				var taskStatusCode = line.GetValueAsString(DataTable.Lines.Columns.TaskStatus);
				TaskStatus taskStatus = null;
				if (!string.IsNullOrEmpty(taskStatusCode))
				{
					taskStatus = TaskStatusController.GetTaskStatusFromCode(taskStatusCode);
				}

				// Include is passed as true because only checked rows reach this point.
				taskLines.Add(new SalesOrderTaskWizardLine(salesOrderDocEntry, lineNum, cardCode, true, name, description, budgetHours, billingType, transportRegistration,
					transportRegistrationItem, transportTimeRegistration, transportTimeRegistrationItem, startDate, expectedEndDate, ownerId, taskType, internalRemark,
					externalRemark, taskStatus));
			}

			if (taskLines.Count > 0)
			{
				// GetPossibleTaskLines fills every row with BillingType.Undefined, so the user has
				// to pick a billing type on each checked row before this check passes.
				if (taskLines.Any(x => x.BillingType == BillingType.Undefined))
				{
					Notification.StatusbarError(Translation.OneOrMoreIncludedLinesIsMissingABillingType);
					return;
				}

				if (taskLines.Any(x => string.IsNullOrEmpty(x.Name)))
                {
					Notification.StatusbarError(Translation.OneOrMoreIncludedLinesIsMissingAName);
					return;
				}

				// An item code is required only when the option is YesAndIncludeInBilling; any
				// other option accepts an empty item column.
				if (taskLines.Any(x => x.TransportRegistration == TransportRegistration.YesAndIncludeInBilling && string.IsNullOrEmpty(x.TransportRegistrationItem)))
                {
					Notification.StatusbarError(Translation.OneOrMoreIncludedLinesIsMissingATransportRegistrationUnitItem);
					return;
                }

				if (taskLines.Any(x => x.TransportTimeRegistration == TransportTimeRegistration.YesAndIncludeInBilling && string.IsNullOrEmpty(x.TransportTimeRegistrationItem)))
                {
					Notification.StatusbarError(Translation.OneOrMoreIncludedLinesIsMissingATransportRegistrationTimeItem);
					return;
				}

				// The prompt shows how many lines will be created. If the user declines, nothing
				// is created and the wizard stays open with its edits.
				if (Notification.Prompt(string.Format(Translation.AreYouSureYouWillCreateTheIncludedLinesAsTasks, taskLines.Count)))
                {
					// taskLines is passed by ref, so First() below reads from whatever list the
					// call leaves in the variable.
					TaskController.CreateTaskFromWizard(ref taskLines);

					// This UID was stored in the user data source by OpenForm when the wizard
					// opened.
					var parentFormUid = eventForm.UserDatasources[UserdataSource.ParentFormUid].ValueAsString;

                    // Do we have Sales Order open?
                    if (B1Form.IsFormOpen(parentFormUid, false))                    
					{
						// The parent form is closed and a form is opened for the order's DocEntry,
						// so it shows the order after the tasks were created. Every row came from
						// one order in GetPossibleTaskLines, so the first line's DocEntry stands
						// for all of them.
						B1Form.GetForm(parentFormUid).Close();
						Connection.SboApplication.OpenForm("17", taskLines.First().SalesOrderDocEntry);
					}

					// The wizard closes only on this confirmed path; validation errors and a
					// declined prompt leave it open.
					eventForm.Close();
					Notification.StatusbarSuccess(Translation.TasksWereCreatedSuccessfully);
					return;
				}
			}
			else
			{
				// Reached when no row is checked, including when the user unchecked every default.
				Notification.StatusbarError(Translation.NoLinesWasMarkedToBeIncluded);
			}
		}

		/// <summary>
		/// Gets the wizard form, fills it and formats the grid while the form is frozen. UnFreeze
		/// sits in finally so the form is not left frozen if any step throws.
		/// </summary>
		private static void OpenForm(B1Form eventForm, ICollection<SalesOrderTaskWizardLine> lines)
		{
			var formToOpen = DesignForm();
			try
			{
				formToOpen.Freeze();

				// Fill datasource with information about parent form
				formToOpen.UserDatasources["BOY_UDS1"].ValueAsString = eventForm.UniqueID;

				// Fill the data table with the possible task lines
				var lineDataTable = formToOpen.DataTables["BOY_DT1"];
				// All rows are added up front, and i then walks them in the same order as the
				// collection.
				lineDataTable.Rows.Add(lines.Count);
				var i = 0;
				foreach (var line in lines)
				{
					lineDataTable.SetValue(DataTable.Lines.Columns.BillingType, i, (int)line.BillingType);
					lineDataTable.SetValue(DataTable.Lines.Columns.BudgetHours, i, line.BudgetHours);
					lineDataTable.SetValue(DataTable.Lines.Columns.CardCode, i, line.CardCode);
					lineDataTable.SetValue(DataTable.Lines.Columns.Description, i, line.Description);
					lineDataTable.SetValue(DataTable.Lines.Columns.ExpectedEndDate, i, line.ExpectedEndDate);
					lineDataTable.SetValue(DataTable.Lines.Columns.ExternalRemark, i, line.ExternalRemark);
					lineDataTable.SetValue(DataTable.Lines.Columns.Include, i, line.Include);
					lineDataTable.SetValue(DataTable.Lines.Columns.InternalRemark, i, line.InternalRemark);
					lineDataTable.SetValue(DataTable.Lines.Columns.Name, i, line.Name);
					lineDataTable.SetValue(DataTable.Lines.Columns.OwnerId, i, line.OwnerId);
					lineDataTable.SetValue(DataTable.Lines.Columns.SalesOrderDocEntry, i, line.SalesOrderDocEntry);
					lineDataTable.SetValue(DataTable.Lines.Columns.LineNum, i, line.LineNum);
					lineDataTable.SetValue(DataTable.Lines.Columns.StartDate, i, line.StartDate);
					// A null task status or task type leaves its cell at the data table's default,
					// which CreateTasks reads back as empty and turns into null.
					if (line.TaskStatus != null)
					{
						lineDataTable.SetValue(DataTable.Lines.Columns.TaskStatus, i, line.TaskStatus.Code);
					}
					if (line.TaskType != null)
					{
						lineDataTable.SetValue(DataTable.Lines.Columns.TaskType, i, line.TaskType.Code);
					}
					lineDataTable.SetValue(DataTable.Lines.Columns.TransportRegistration, i, (int)line.TransportRegistration);
					lineDataTable.SetValue(DataTable.Lines.Columns.TransportRegistrationItem, i, line.TransportRegistrationItem);
					lineDataTable.SetValue(DataTable.Lines.Columns.TransportTimeRegistration, i, (int)line.TransportTimeRegistration);
					lineDataTable.SetValue(DataTable.Lines.Columns.TransportTimeRegistrationItem, i, line.TransportTimeRegistrationItem);
					i++;
				}

				// Formatting runs after the rows are filled and still inside the freeze.
				FormatGrid(formToOpen);

			}
			finally
			{
				formToOpen.UnFreeze();
			}
		}

		/// <summary>
		/// Sets captions, hidden columns and combo display on the wizard grid. Valid values are
		/// loaded only when a combo column has none, so a column that already carries values is not
		/// filled a second time.
		/// </summary>
		private static void FormatGrid(B1Form eventForm)
		{
			var grid = eventForm.Grids[Grid.Lines];

			var billingType = grid.ComboBoxColumns[DataTable.Lines.Columns.BillingType];
			billingType.ExpandType = BoExpandType.et_DescriptionOnly;
			billingType.TitleObject.Caption = Translation.BillingType;
			billingType.DisplayType = BoComboDisplayType.cdt_Description;
			if (billingType.ValidValues.Count == 0)
			{
				var validValues = BillingTypeController.GetBilligTypesAsValidValues();
				// Puts a blank "0" entry in front of the billing types, giving the user an empty
				// choice.
				ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("0", ""), ref validValues);
				billingType.SetValidValues(validValues);
			}

			var budgetHours = grid.EditTextColumns[DataTable.Lines.Columns.BudgetHours];
			budgetHours.TitleObject.Caption = Translation.BudgetHours;
			budgetHours.RightJustified = true;

			var cardCode = grid.EditTextColumns[DataTable.Lines.Columns.CardCode];
			// Hidden but kept in the data table, because CreateTasks reads the customer code back
			// from it.
			cardCode.Visible = false;

			var description = grid.EditTextColumns[DataTable.Lines.Columns.Description];
			description.TitleObject.Caption = SboTranslation.Description;

			var expectedEndDate = grid.EditTextColumns[DataTable.Lines.Columns.ExpectedEndDate];
			expectedEndDate.TitleObject.Caption = Translation.ExpectedBillingDate;

			var externalRemark = grid.EditTextColumns[DataTable.Lines.Columns.ExternalRemark];
			externalRemark.TitleObject.Caption = Translation.ExternalRemark;

			var include = grid.CheckBoxColumns[DataTable.Lines.Columns.Include];
			include.TitleObject.Caption = SboTranslation.Include;

			var internalRemark = grid.EditTextColumns[DataTable.Lines.Columns.InternalRemark];
			internalRemark.TitleObject.Caption = Translation.InternalRemark;

			var lineNum = grid.EditTextColumns[DataTable.Lines.Columns.LineNum];
			lineNum.Visible = false;

			var name = grid.EditTextColumns[DataTable.Lines.Columns.Name];
			name.TitleObject.Caption = SboTranslation.Name;

			var owner = grid.ComboBoxColumns[DataTable.Lines.Columns.OwnerId];
			owner.ExpandType = BoExpandType.et_DescriptionOnly;
			owner.TitleObject.Caption = SboTranslation.Owner;
			owner.DisplayType = BoComboDisplayType.cdt_Description;
			if (owner.ValidValues.Count == 0)
			{
				// ToDictionary throws if two employees share the same Id.
				var validValues = EmployeeController.GetEmployees().ToDictionary(x => x.Id.ToString(), y => y.FullName);
				// The "-1" entry matches the owner ID that GetPossibleTaskLines uses when the
				// current user has no linked employee, so such rows show the no-owner text.
				ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", Translation.NoOwner), ref validValues);
				owner.SetValidValues(validValues);
			}

			var salesOrderDocEntry = grid.EditTextColumns[DataTable.Lines.Columns.SalesOrderDocEntry];
			salesOrderDocEntry.Visible = false;

			var startDate = grid.EditTextColumns[DataTable.Lines.Columns.StartDate];
			startDate.TitleObject.Caption = Translation.StartDate;

			var taskStatus = grid.ComboBoxColumns[DataTable.Lines.Columns.TaskStatus];
			taskStatus.TitleObject.Caption = Translation.TaskStatus;
			taskStatus.DisplayType = BoComboDisplayType.cdt_Description;
			taskStatus.ExpandType = BoExpandType.et_DescriptionOnly;
			if (taskStatus.ValidValues.Count == 0)
			{
				taskStatus.SetValidValues(TaskStatusController.GetTaskStatusesAsValidValues());
			}

			var taskType = grid.ComboBoxColumns[DataTable.Lines.Columns.TaskType];
			taskType.TitleObject.Caption = Translation.TaskType;
			taskType.DisplayType = BoComboDisplayType.cdt_Description;
			taskType.ExpandType = BoExpandType.et_DescriptionOnly;
			if (taskType.ValidValues.Count == 0)
			{
				taskType.SetValidValues(TaskTypeController.GetTaskTypesAsValidValues());
			}

			var transportRegistration = grid.ComboBoxColumns[DataTable.Lines.Columns.TransportRegistration];
			transportRegistration.TitleObject.Caption = Translation.TransportationUnit;
			transportRegistration.DisplayType = BoComboDisplayType.cdt_Description;
			transportRegistration.ExpandType = BoExpandType.et_DescriptionOnly;
			if (transportRegistration.ValidValues.Count == 0)
			{
				transportRegistration.SetValidValues(TransportRegistrationController.GetTransportRegistrationOptionsAsValidValues());
			}

			var transportRegistrationItem = grid.EditTextColumns[DataTable.Lines.Columns.TransportRegistrationItem];
			transportRegistrationItem.TitleObject.Caption = Translation.TransportRegistrationItemcode;
			transportRegistrationItem.LinkedObjectType = "4";
			// The list UID attached here is the one EventItem matches to route the pick to
			// ChooseTransprotationUnitItem.
			transportRegistrationItem.SetChooseFromList(ChooseFromList.TransportationUnitItem, "ItemCode");

			var transportTimeRegistration = grid.ComboBoxColumns[DataTable.Lines.Columns.TransportTimeRegistration];
			transportTimeRegistration.TitleObject.Caption = Translation.TransportationTime;
			transportTimeRegistration.DisplayType = BoComboDisplayType.cdt_Description;
			transportTimeRegistration.ExpandType = BoExpandType.et_DescriptionOnly;
			if (transportTimeRegistration.ValidValues.Count == 0)
			{
				transportTimeRegistration.SetValidValues(TransportTimeRegistrationController.GetTransportTimeRegistrationOptionsAsValidValues());
			}

			var transportTimeRegistrationItem = grid.EditTextColumns[DataTable.Lines.Columns.TransportTimeRegistrationItem];
			transportTimeRegistrationItem.TitleObject.Caption = Translation.TransportTimeRegistrationItemcode;
			transportTimeRegistrationItem.LinkedObjectType = "4";
			// Ties this column to the list that EventItem routes to ChooseTransprotationTimeItem.
			transportTimeRegistrationItem.SetChooseFromList(ChooseFromList.TransportationTimeItem, "ItemCode");

			// Column widths are resized last, after every caption is set.
			grid.AutoResizeColumns();
		}

		/// <summary>
		/// Reads DocEntry and CardCode from the order form's ORDR data source, then queries only
		/// the order lines whose status is 'O' and whose task ID field is null or empty. Example:
		/// an order with four lines, one closed and one already linked to a task, gives two wizard
		/// lines.
		/// </summary>
		private static List<SalesOrderTaskWizardLine> GetPossibleTaskLines(B1Form eventForm)
		{
			var docValues = eventForm.DBDatasources["ORDR"];
			var docEntry = docValues.GetValueAsInteger("DocEntry");
			var cardCode = docValues.GetValueAsString("CardCode");
			var config = ConfigurationController.GetConfiguration();

			var lines = new List<SalesOrderTaskWizardLine>();

			var builder = new StringBuilder();

			builder.AppendFormat(" SELECT");
			// The item's user field becomes each row's default Include value. The LEFT JOIN keeps
			// order lines that have no matching item row.
			builder.AppendFormat(" T2.U_{0},", "BOY_38_IISW");
			builder.AppendFormat(" T0.DocEntry,");
			builder.AppendFormat(" T1.LineNum,");
			builder.AppendFormat(" T1.Quantity,");
			builder.AppendFormat(" T1.Dscription,");
			builder.AppendFormat(" T1.ShipDate");
			builder.AppendFormat(" FROM ORDR T0 ");
			builder.AppendFormat(" JOIN RDR1 T1 ON T0.DocEntry = T1.DocEntry");
			builder.AppendFormat(" LEFT JOIN OITM T2 ON T1.ItemCode = T2.ItemCode");
			// DocEntry is passed as the @DocEntry parameter, not concatenated into the SQL text.
			builder.AppendFormat(" WHERE T0.DocEntry = @DocEntry AND T1.LineStatus = 'O' AND ISNULL(T1.U_BOY_38_TASK_ID, '') = ''");
			
			var query = new DataLayerCommand(builder.ToString());
			query.AddParameter("@DocEntry", docEntry);
			
			// The reader is closed in finally, so it is released even if building a line throws.
			var reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(query);
			try
			{
				foreach (var row in reader.Rows)
				{
					var include = row.GetValueAsBoolean("U_BOY_38_IISW");
					var name = row.GetValueAsString("Dscription");
					var lineNumber = row.GetValueAsInteger("LineNum");
					var description = string.Empty;
					// The order line quantity becomes the task's budget hours, e.g. a quantity of
					// 3 becomes 3 budget hours.
					var salesOrderQuantity = row.GetValueAsDouble("Quantity");
					var transportRegistration = config.DefaultTransportUnitReg;
					var transportRegistrationItem = config.DefaultTransportUnitRegItem;
					var transportTimeRegistration = config.DefaultTransportTimeReg;
					var transportTimeRegistrationItem = config.DefaultTransportTimeRegItem;
					// Each task starts today and its expected end date is the order line's ship
					// date.
					var startDate = DateTime.Today;
					var expectedEndDate = row.GetValueAsDateTime("ShipDate");

					// -1 means no owner. Otherwise the current user's linked employee owns the
					// task; this is checked again for every row.
					var ownerId = -1;
					if (EmployeeController.IsCurrentUserLinkedToAnEmployee())
					{
						ownerId = EmployeeController.CurrentEmployee.Id;
					}

					TaskType taskType = null;
					// A configured default task type code is looked up for each row; with no code
					// configured the task type stays null.
					if (!string.IsNullOrEmpty(config.DefaultTaskType))
					{
						taskType = TaskTypeController.GetTaskTypeByCode(config.DefaultTaskType);
					}
					var internalRemark = string.Empty;
					var externalRemark = string.Empty;
					var taskStatus = TaskStatusController.GetDefaultOpenTaskStatus();

					// Billing type is always Undefined here, so CreateTasks rejects any checked
					// row until the user picks one.
					lines.Add(new SalesOrderTaskWizardLine(docEntry, lineNumber, cardCode, include, name, description, salesOrderQuantity, BillingType.Undefined, transportRegistration,
						transportRegistrationItem, transportTimeRegistration, transportTimeRegistrationItem, startDate, expectedEndDate, ownerId, taskType, internalRemark,
						externalRemark, taskStatus));
				}
			}
			finally
			{
				reader.Close();
			}

			return lines;
		}

		/// <summary>
		/// Loads the form from cached XML by form type. If there is none, it builds the form in
		/// code and saves it as XML, so later opens take the cached path.
		/// </summary>
		private static B1Form DesignForm()
		{
			var form = B1Form.GetFromXml(FormType);

			if (form == null)
			{
				form = new B1Form(Translation.SalesOrderTasks, FormType, BoFormBorderStyle.fbs_Fixed, 1000, 500);

				// Add the User Datasource
				form.UserDatasources.Add(UserdataSource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);

				// Both lists have the same object type and sales-item conditions; only their UIDs
				// differ, and EventItem uses those UIDs to tell which column to fill.
				form.ChooseFromLists.Add(ChooseFromList.TransportationTimeItem, "4", false, B1Conditions.CommonConditions.ItemsSales);
				form.ChooseFromLists.Add(ChooseFromList.TransportationUnitItem, "4", false, B1Conditions.CommonConditions.ItemsSales);

				// The column types fix how CreateTasks reads values back: integer columns for
				// DocEntry and LineNum, a float column for budget hours, date columns for the two
				// dates, and text columns for the combo keys.
				var dataTable = form.DataTables.Add(DataTable.Lines.Uid);
				dataTable.Columns.Add(DataTable.Lines.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
				dataTable.Columns.Add(DataTable.Lines.Columns.BillingType, BoFieldsType.ft_AlphaNumeric, 30);
				dataTable.Columns.Add(DataTable.Lines.Columns.Name, BoFieldsType.ft_AlphaNumeric, 100);
				dataTable.Columns.Add(DataTable.Lines.Columns.TaskStatus, BoFieldsType.ft_AlphaNumeric, 30);
				dataTable.Columns.Add(DataTable.Lines.Columns.Description, BoFieldsType.ft_AlphaNumeric, 254);
				dataTable.Columns.Add(DataTable.Lines.Columns.BudgetHours, BoFieldsType.ft_Float, 254);
				dataTable.Columns.Add(DataTable.Lines.Columns.OwnerId, BoFieldsType.ft_AlphaNumeric, 30);
				dataTable.Columns.Add(DataTable.Lines.Columns.TaskType, BoFieldsType.ft_AlphaNumeric, 30);
				dataTable.Columns.Add(DataTable.Lines.Columns.StartDate, BoFieldsType.ft_Date, 254);
				dataTable.Columns.Add(DataTable.Lines.Columns.ExpectedEndDate, BoFieldsType.ft_Date, 254);
				dataTable.Columns.Add(DataTable.Lines.Columns.ExternalRemark, BoFieldsType.ft_Text, 254);
				dataTable.Columns.Add(DataTable.Lines.Columns.InternalRemark, BoFieldsType.ft_Text, 254);
				dataTable.Columns.Add(DataTable.Lines.Columns.TransportRegistration, BoFieldsType.ft_AlphaNumeric, 30);
				dataTable.Columns.Add(DataTable.Lines.Columns.TransportRegistrationItem, BoFieldsType.ft_AlphaNumeric, 50);
				dataTable.Columns.Add(DataTable.Lines.Columns.TransportTimeRegistration, BoFieldsType.ft_AlphaNumeric, 30);
				dataTable.Columns.Add(DataTable.Lines.Columns.TransportTimeRegistrationItem, BoFieldsType.ft_AlphaNumeric, 50);
				dataTable.Columns.Add(DataTable.Lines.Columns.SalesOrderDocEntry, BoFieldsType.ft_Integer, 254);
				dataTable.Columns.Add(DataTable.Lines.Columns.LineNum, BoFieldsType.ft_Integer, 254);
				dataTable.Columns.Add(DataTable.Lines.Columns.CardCode, BoFieldsType.ft_AlphaNumeric, 15);

				// The grid is bound to the data table just built, so edits made in the grid are
				// read back in CreateTasks.
				form.Grids.Add(Grid.Lines, dataTable, 960, 430, BoMatrixSelect.ms_None).Move(5, 5);

				// The OK button gets the Create UID, so EventItem routes its press to CreateTasks.
				form.Buttons.AddOk(Button.Create, Translation.Create);
				form.Buttons.AddCancel();

				form.AddSupportForHebrewLanguage();

				form.SaveToXML();
			}

			return form;
		}

		/// <summary>
		/// Calls the base help handler first, then sets the help topic for this form.
		/// </summary>
		public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
		{
			base.ShowHelp(eventForm, e);

			e.TopicId = "SalesOrder";
		}
	}
}
