/*
 * The add-on module for the B1 Print plug-in, built on ModuleAdapter. The constructor hooks the
 * report, configuration and launch controllers' events to status-bar and message-box
 * notifications, so those controllers report to the user through this class. ReportFeedback builds
 * usage statistics from counters in Feedback and, once configurations are cached, from the cached
 * actions, configurations and schedules. EventUpgrade runs data migrations gated by version
 * thresholds, each one issuing SQL or DI calls against the company database. Several SQL
 * statements come in two forms: one with quoted HANA identifiers and one with bracketed SQL Server
 * identifiers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using B1Print.Control;
using B1Print.Control.UI;
using B1Print.Model;
using B1Print.View;
using Elderix.Utilities;
using SAPbobsCOM;
using SAPbouiCOM;
using Shared.Control;
using Shared.Model;
using UniversalFunctions.Functions.Macro.Control;
using SBO;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.Model;
using SBO.DataAccess;
using SBO.DI;
using Metadata = SBO.DI.Metadata;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using SBO.UI;
using Connection = SBO.DI.Connection;

namespace B1Print
{
	public partial class Module : ModuleAdapter
	{
		#region Constructors and Overrides

		public const string ProductIdentifier = "BOY_PRINT";
		private static bool _addEventHappenedFromSaveAsDraft;
		/// <summary>
		/// Created once in the constructor; its Notify event is routed to
		/// ShowNotificationFromExecution, so execution messages appear in the status bar.
		/// </summary>
		readonly UiReportExecutionController _reportExecutionController;
		internal const string InternalPrintFormtype = "BOY_INTERNAL_PRINT";
		private readonly List<string> _alreadyPrintedKeys = new List<string>();

		public Module(AddonData addonData)
			: base(addonData)
		{
			_reportExecutionController = new UiReportExecutionController();
			_reportExecutionController.Notify += ShowNotificationFromExecution;
			// These are static events, so each Module instance constructed adds one more
			// subscription to them; problems from either controller are shown as a message box.
			ReportConfigurationController.NotifyConfigurationProblems += ShowConfigurationProblemsAsMessageBox;
			CategoryAndTypeController.NotifyConfigurationProblems += ShowConfigurationProblemsAsMessageBox;
			// External launch requests raised by B1PrintAndDeliveryLaunchController are handled by
			// ExternalLaunchRequest on this module.
			B1PrintAndDeliveryLaunchController.B1PrintAndDeliveryLaunchRequest += ExternalLaunchRequest;
			
			// Replaces the adapter's default help file name with this module's own file.
			OverwrittenHelpFileName = "B1PRINT.chm";
		}

		/// <summary>
		/// Counters kept in Feedback are passed with Operation.Static, while counts computed here
		/// from current configuration are passed with Operation.Increment.
		/// </summary>
		public override FeedbackModule ReportFeedback()
		{
			var module = new FeedbackModule("BOY_B1PRINT", "B1 Print And Delivery");
			module.AddEntry(new ModuleEntry("Dunning Wizard runs", Feedback.DunningWizardRuns, Operation.Static));
			module.AddEntry(new ModuleEntry("Mass Delivery runs", Feedback.MassDeliveryRuns, Operation.Static));
			module.AddEntry(new ModuleEntry("Account Balance runs", Feedback.AccountBalanceRuns, Operation.Static));

			// When the configuration cache is not loaded, only the three run counters above are
			// reported and everything below is skipped.
			if (ReportConfigurationController.IsCached)
			{
				var configurations = ReportConfigurationController.GetConfigurations();
				module.AddEntry(new ModuleEntry("Crystal Reports", ReportConfigurationController.CrystalReportDefinitions.Count, Operation.Increment));
				var actions = ReportConfigurationController.ReportActions;
				module.AddEntry(new ModuleEntry("Actions", actions.Count, Operation.Increment));
				// Each action-type entry scans the whole action dictionary; for example, with 5
				// actions of which 2 are EmailReport, "Action Email Report" gets 2.
				module.AddEntry(new ModuleEntry("Action Email Report", actions.Count(c => c.Value.Type == ReportActionType.EmailReport), Operation.Increment));
				module.AddEntry(new ModuleEntry("Action Sql Action", actions.Count(c => c.Value.Type == ReportActionType.SqlAction), Operation.Increment));
				module.AddEntry(new ModuleEntry("Action Multiple Actions", actions.Count(c => c.Value.Type == ReportActionType.MultipleActions), Operation.Increment));
				module.AddEntry(new ModuleEntry("Action Print Report", actions.Count(c => c.Value.Type == ReportActionType.PrintReport), Operation.Increment));
				module.AddEntry(new ModuleEntry("Action Save Report", actions.Count(c => c.Value.Type == ReportActionType.SaveReport), Operation.Increment));
				module.AddEntry(new ModuleEntry("Action Show Report", actions.Count(c => c.Value.Type == ReportActionType.ShowReport), Operation.Increment));
				module.AddEntry(new ModuleEntry("Action SQL", actions.Count(c => c.Value.Type == ReportActionType.SqlAction), Operation.Increment));
				module.AddEntry(new ModuleEntry("Action Conditional", actions.Count(c => c.Value.Type == ReportActionType.ConditionalAction), Operation.Increment));
				module.AddEntry(new ModuleEntry("Action CreateActivity", actions.Count(c => c.Value.Type == ReportActionType.CreateActivity), Operation.Increment));
				module.AddEntry(new ModuleEntry("Action CreateInternalMessage", actions.Count(c => c.Value.Type == ReportActionType.InternalMessage), Operation.Increment));
				module.AddEntry(new ModuleEntry("CrystalDefinitionImports",
					Feedback.NumberOfCrystalDefinitionImports, Operation.Static));
				module.AddEntry(new ModuleEntry("CrystalDefinitionExports",
					Feedback.NumberOfCrystalDefinitionExports, Operation.Static));
				module.AddEntry(new ModuleEntry("SingleReportActionImports",
					Feedback.NumberOfSingleReportActionImports, Operation.Static));
				module.AddEntry(new ModuleEntry("SingleReportActionExports",
					Feedback.NumberOfSingleReportActionExports, Operation.Static));
				module.AddEntry(new ModuleEntry("MultipleReportActionImports",
					Feedback.NumberOfMultipleReportActionImports, Operation.Static));
				module.AddEntry(new ModuleEntry("MultipleReportActionExports",
					Feedback.NumberOfMultipleReportActionExports, Operation.Static));
				module.AddEntry(new ModuleEntry("SingleReportConfigurationImports",
					Feedback.NumberOfSingleReportConfigurationImport, Operation.Static));
				module.AddEntry(new ModuleEntry("SingleReportConfigurationExports",
					Feedback.NumberOfSingleReportConfigurationExports, Operation.Static));
				module.AddEntry(new ModuleEntry("MultipleReportConfigurationImports",
					Feedback.NumberOfSingleReportConfigurationImport, Operation.Static));
				module.AddEntry(new ModuleEntry("MultipleReportConfigurationExports",
					Feedback.NumberOfSingleReportConfigurationExports, Operation.Static));
				module.AddEntry(new ModuleEntry("SingleMassDeliveryImports",
					Feedback.NumberOfSingleMassDeliveryImports, Operation.Static));
				module.AddEntry(new ModuleEntry("SingleMassDeliveryExports",
					Feedback.NumberOfSingleMassDeliveryExports, Operation.Static));
				module.AddEntry(new ModuleEntry("MultipleMassDeliveryImports",
					Feedback.NumberOfMultipleMassDeliveryImports, Operation.Static));
				module.AddEntry(new ModuleEntry("MultipleMassDeliveryExports",
					Feedback.NumberOfMultipleMassDeliveryExports, Operation.Static));
				module.AddEntry(new ModuleEntry("GoldenArrowDrillDown",
					Feedback.GoldenArrowDrillDown, Operation.Static));
				module.AddEntry(new ModuleEntry("LanguageImports",
					Feedback.NumberOfLanguageImports, Operation.Static));
				module.AddEntry(new ModuleEntry("WizardRuns",
					Feedback.WizardRuns, Operation.Static));

				// Types are fetched for every category the controller returns, so each configured
				// type gets its own entry, including types with zero configurations.
				var types = CategoryAndTypeController.GetConfigurationTypes(CategoryAndTypeController.GetConfigurationCategories());

				foreach (var type in types)
				{
					// Counts the cached configurations whose type code equals this type's code.
					var count = configurations.Count(s => s.Value.Type.Code == type.Value.Code);
					var category = type.Value.Category.Code;

					// Stays "UNKNOWN_CATEGORY" when the category code matches none of the cases
					// below.
					var categoryName = "UNKNOWN_CATEGORY";

					switch (category)
					{
						case "BANKING":
							categoryName = "Banking";
							break;
						case "BP":
							categoryName = "BusinessPartner";
							break;
						case "OTHER":
							categoryName = "Other";
							break;
						case "PURCHASE":
							categoryName = "Purchase";
							break;
						case "SALES":
							categoryName = "Sales";
							break;
						case "SALESOPP":
							categoryName = "SalesOpportunities";
							break;
						case "SERVICE":
							categoryName = "Service";
							break;
						case "INVENTRY":
							categoryName = "Inventory";
							break;
					}

					var typeName = "UNKNOWN_TYPE";

					// Turns the type code into a readable name, leaving "UNKNOWN_TYPE" for codes
					// not listed. Several codes share a name (both "00000015" and "00000006" give
					// "Invoice"), so the entry key also carries the category and FormType.
					switch (type.Value.Code)
					{
						case "00000023":
							typeName = "Activity";
							break;
						case "00000025":
							typeName = "IncomingPayment";
							break;
						case "00000026":
							typeName = "OutgoingPayment";
							break;
						case "00000018":
							typeName = "AccountBalance";
							break;
						case "00000029":
							typeName = "PickList";
							break;
						case "00000028":
							typeName = "DunningWizard";
							break;
						case "00000017":
							typeName = "CreditMemo";
							break;
						case "00000013":
							typeName = "DownpaymentInvoice";
							break;
						case "00000014":
							typeName = "DownpaymentRequest";
							break;
						case "00000011":
							typeName = "GoodsRecieptPo";
							break;
						case "00000012":
							typeName = "GoodsReturn";
							break;
						case "00000015":
							typeName = "Invoice";
							break;
						case "00000010":
							typeName = "Order";
							break;
						case "00000027":
							typeName = "Quotation";
							break;
						case "00000016":
							typeName = "ReserveInvoice";
							break;
						case "00000009":
							typeName = "CreditMemo";
							break;
						case "00000002":
							typeName = "Delivery";
							break;
						case "00000004":
							typeName = "DownpaymentInvoice";
							break;
						case "00000005":
							typeName = "DownpaymentRequest";
							break;
						case "00000006":
							typeName = "Invoice";
							break;
						case "00000007":
							typeName = "InvoiceAndPayments";
							break;
						case "00000024":
							typeName = "SalesOpportunity";
							break;
						case "00000001":
							typeName = "Order";
							break;
						case "00000000":
							typeName = "Quotation";
							break;
						case "00000008":
							typeName = "ReserveInvoice";
							break;
						case "00000003":
							typeName = "Return";
							break;
						case "00000020":
							typeName = "CustomerEquipmentCard";
							break;
						case "00000022":
							typeName = "ServiceKnowledgeBase";
							break;
						case "00000019":
							typeName = "ServiceCall";
							break;
						case "00000021":
							typeName = "ServiceContract";
							break;
						case "00000032":
							typeName = "InventoryTransfer";
							break;
						case "00000037":
							typeName = "InventoryTransferRequest";
							break;
						case "00000034":
							typeName = "GoodsIssue";
							break;
						case "00000033":
							typeName = "GoodsReceipt";
							break;
						case "00000036":
							typeName = "CustomReporting";
							break;
						default:
							break;
					}

					// The key looks like "Sales - Invoice (FormType)", with the type's FormType in
					// the parentheses; for example, category "SALES" with code "00000006" gives
					// "Sales - Invoice (…)".
					module.AddEntry(new ModuleEntry(String.Format("{0} - {1} ({2})", categoryName, typeName, type.Value.FormType), count, Operation.Increment));
				}

				// For each schedule, the mass-delivery configuration type is looked up and every
				// schedule is re-read to count those of the same type. One entry is added per
				// schedule, so two schedules of type X add two "Schedule - X" entries, each with
				// count 2.
				foreach (var schedule in CompanyScheduleController.GetSchedules())
				{
					var type = MassDeliveryController.GetConfiguration(schedule.MassDelivery).ConfigurationType;
					var count = CompanyScheduleController.GetSchedules().Count(s => MassDeliveryController.GetConfiguration(s.MassDelivery).ConfigurationType == type);
					module.AddEntry(new ModuleEntry(String.Format("{0} - {1}", "Schedule", type), count, Operation.Increment));
				}
			}
			return module;
		}

		/// <summary>
		/// In debug setups, a form of type "BOY_85_REP_DEF" is reopened as a new
		/// ReportDefinitionForm. The form is built from the string value of its edit text "BOY_7".
		/// </summary>
		public override List<DeadFormAction> SetupDebugDeadFormActions()
		{
			return new List<DeadFormAction>
			       	{
			       		new DeadFormAction("BOY_85_REP_DEF", delegate(B1Form form)
			       		                                              	{
			       		                                              		new ReportDefinitionForm(form.EditTexts["BOY_7"].ValueAsString);
			       		                                              	})
			       	};
		}

		static void ShowConfigurationProblemsAsMessageBox(NotificationEventArgs e)
		{
			// Shows the message in a modal message box rather than the status bar.
			Notification.MessageBox(e.Message);
		}

		/// <summary>
		/// Maps the notification type to the matching status-bar call; a type not listed here shows
		/// nothing.
		/// </summary>
		public static void ShowNotificationFromExecution(NotificationEventArgs e)
		{
			switch (e.Type)
			{
				case NotificationType.Success:
					Notification.StatusbarSuccess(e.Message);
					break;
				case NotificationType.Warning:
					Notification.StatusbarWarning(e.Message);
					break;
				case NotificationType.Error:
					Notification.StatusbarError(e.Message);
					break;
				case NotificationType.Clear:
					Notification.StatusbarClear();
					break;
			}
		}

		/// <summary>
		/// Each migration runs when ShouldDoUpgradeLogic says the upgrade from previousVersion to
		/// runningVersion crosses its threshold. The checks are in ascending version order, so an
		/// upgrade past several thresholds runs the older migrations first. metadataChanges is not
		/// changed here.
		/// </summary>
		public override void EventUpgrade(Version previousVersion, Version runningVersion, ref bool metadataChanges)
		{
			if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, new Version(4, 2, 2, 0)))
			{
				MarkAsPrintedForOlderVersions();
			}

			if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, new Version(5, 2, 0, 0)))
			{
				BaseConfigurationController.FixIssueWithMissingDefaultValues();
			}

			if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, new Version(5, 3, 0, 0)))
			{
				MigrateAlphaRegularDataToTextField();
			}

			if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, new Version(2014, 0, 1, 0)))
			{
				MigrateNumberOfCopiesField();
			}

			// The schedule migration also requires a non-HANA connection; on HANA it is skipped
			// even when the version threshold is crossed.
			if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, new Version(2015, 0, 3, 0))
				&& !Addon.IsHanaConnection)
			{
				MigrateExternalSchedulesToInternalDatabase();
			}
		}

		/// <summary>
		/// Copies each company schedule's external schedule into the internal recurring-schedule
		/// store. Nothing happens when there are no schedules. If the external store cannot be
		/// reached, a message box is shown and no schedule is migrated.
		/// </summary>
		private static void MigrateExternalSchedulesToInternalDatabase()
		{
			var schedules = CompanyScheduleController.GetSchedules();
			if (schedules.Count > 0)
			{
				if (ScheduleController.CanConnect())
				{
					var recurringController = new RecurringScheduleController();
					foreach (var schedule in schedules)
					{
						// The external schedule is found by the schedule's configuration id
						// together with the current company database name; a null result skips
						// that schedule.
						var externalSchedule = ScheduleController.GetSchedule(schedule.ConfigurationId, Connection.SboCompany.CompanyDB);
						if (externalSchedule != null)
						{
							// Every field of the external schedule is passed through unchanged, so
							// the internal schedule keeps the same id, timing, weekdays, dates and
							// notification emails.
							var intSchedule = new RecurringSchedule(externalSchedule.ConfigurationId, externalSchedule.Name, externalSchedule.ComponentName, externalSchedule.ServerPath, externalSchedule.DayInMonth, externalSchedule.Interval, externalSchedule.RecuringType, externalSchedule.EndType, externalSchedule.Monday, externalSchedule.Tuesday, externalSchedule.Wednesday, externalSchedule.Thursday, externalSchedule.Friday, externalSchedule.Saturday, externalSchedule.Sunday, externalSchedule.StartDate, externalSchedule.EndDate, externalSchedule.SuccessEmail, externalSchedule.ErrorEmail, externalSchedule.KillIfNotFinished, externalSchedule.RetryCountBeforeKill);
							// AddOrUpdate lets a repeated run overwrite an earlier copy with the
							// same schedule rather than needing an empty store.
							recurringController.AddOrUpdate(intSchedule);
						}
					}
				}
				else
				{
					Notification.MessageBox("Could not migrate B1 Print Schedule configurations to internal storage as connection to VELREVIK was not possible. You need to migrate manually");
				}
			}
		}

		private static void MigrateAlphaRegularDataToTextField()
		{
			// Runs only when the old BOY_DIRECTMAIL field exists on table BOY_85_ACTION_L03;
			// otherwise nothing is copied.
			if (Metadata.UserDefinedFields.ExistField("BOY_85_ACTION_L03", "BOY_DIRECTMAIL"))
			{
				// Fills U_BOY_DIRECTMAILEX from U_BOY_DIRECTMAIL only in rows where the new field
				// is empty or NULL, so values already in the new field are kept. The two strings
				// differ only in identifier quoting for HANA and SQL Server.
				DataLayer.ExecuteCommand(
					string.Format(Addon.IsHanaConnection
						? "UPDATE \"@{0}\" SET U_{1} = U_{2} WHERE U_{1} LIKE '' OR U_{1} IS NULL"
						: "UPDATE [@{0}] SET U_{1} = U_{2} WHERE U_{1} LIKE '' OR U_{1} IS NULL",
						"BOY_85_ACTION_L03",
						"BOY_DIRECTMAILEX",
						"BOY_DIRECTMAIL"), QueryParsingOptions.NoFormaters);
			}
		}

		static void MigrateNumberOfCopiesField()
		{
			// SQL Server only, and only when BOY_PRINT_COPIES still exists on BOY_85_ACTION.
			if (Metadata.UserDefinedFields.ExistField("BOY_85_ACTION", "BOY_PRINT_COPIES") && !Addon.IsHanaConnection)
			{
				// Overwrites U_BOY_PRINT_COPY_EX in every row with U_BOY_PRINT_COPIES cast to
				// NVARCHAR(100), e.g. a stored 2 becomes the text "2".
				DataLayer.ExecuteCommand(
					String.Format("UPDATE [@{0}] SET U_{1} = CAST(U_{2} AS NVARCHAR(100))", "BOY_85_ACTION", "BOY_PRINT_COPY_EX", "BOY_PRINT_COPIES"),
					QueryParsingOptions.NoFormaters);
			}
		}

		/// <summary>
		/// Fills U_BOY_MARKASPRINT only where it is NULL, based on U_BOY_TYPE: types 2 and 3 get
		/// 'Y', and types 1, 4 and 5 get 'N'. The CASE has no ELSE, so any other type value stays
		/// NULL. For example, a row with type 3 and no flag becomes 'Y'.
		/// </summary>
		private static void MarkAsPrintedForOlderVersions()
		{
			var sb = new SqlBuilder();
			if (Addon.IsHanaConnection)
			{
				sb.AppendFormat("UPDATE ");
				sb.AppendFormat("\"@BOY_85_ACTION\" ");
				sb.AppendFormat("SET U_BOY_MARKASPRINT = ");
				sb.AppendFormat("(CASE U_BOY_TYPE WHEN 1 THEN 'N' WHEN 2 THEN 'Y' WHEN 3 THEN 'Y' WHEN 4 THEN 'N' WHEN 5 THEN 'N' END) ");
				sb.AppendFormat("WHERE U_BOY_MARKASPRINT IS NULL");
				// The HANA branch runs with DontCheckForEmptyResult, while the SQL Server branch
				// below uses NoFormaters.
				DataLayer.ExecuteCommand(sb.ToString(), QueryParsingOptions.DontCheckForEmptyResult);
			}
			else
			{
				sb.AppendFormat("UPDATE [@BOY_85_ACTION] ");
				sb.AppendFormat("SET U_BOY_MARKASPRINT = ");
				sb.AppendFormat("(");
				sb.AppendFormat("CASE U_BOY_TYPE ");
				sb.AppendFormat("WHEN 1 THEN 'N' ");
				sb.AppendFormat("WHEN 2 THEN 'Y' ");
				sb.AppendFormat("WHEN 3 THEN 'Y' ");
				sb.AppendFormat("WHEN 4 THEN 'N' ");
				sb.AppendFormat("WHEN 5 THEN 'N' ");
				sb.AppendFormat("END ");
				// No space is needed after ")" because the closing parenthesis already ends the
				// token, so the text ")WHERE" still parses on SQL Server.
				sb.AppendFormat(")");
				sb.AppendFormat("WHERE U_BOY_MARKASPRINT IS NULL");
				DataLayer.ExecuteCommand(sb.ToString(), QueryParsingOptions.NoFormaters);
			}
		}

		#endregion
	}
}
