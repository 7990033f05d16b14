/*
 * Sets out what an add-on module provides to its host: it receives item, menu, form data,
 * right-click and other client events together with the form they came from, and it supplies setup
 * for data, fields, tables, keys, UDOs, menus, language, permissions, help buttons, widgets and
 * last-value items. The setup methods that take ref bool metadataChanges let each implementation
 * set that flag when it changes database metadata, and EventUpgrade receives the previous and
 * running versions and reports changes in the same way. The caller, not this interface, decides
 * when and in what order these members run.
 */
using System.Collections.Generic;
using SBO.UI;
using SBO.UI.Events;

using SAPbouiCOM;
using SBO.QuariFen.Model;
using SBO.Feedback.Control;

namespace SBO.QuariFen
{
	public interface IModule
	{
		AddonData AddonData { get; }
		AddonEventFilter EventFilter { get; }

		bool ModuleLicenseCheck { get; set; }
		string ModuleProductIdentifier { get; set; }
		string OverwrittenHelpFileName { get; set; }

		void PostLicenseCheck(Status licenseStatus);

		void EventItem(B1ItemEvent pVal, B1Form eventForm);
		void EventMenu(B1MenuEvent pVal, B1Form eventForm);
		void EventPrint(B1PrintEvent pVal, B1Form eventForm);
		void EventProgressBar(B1ProgressBarEvent pVal);
		void EventReportData(B1ReportDataEvent pVal, B1Form eventForm);
		void EventFormData(B1FormDataEvent pVal, B1Form eventForm);
		void EventRightClick(B1RightClickEvent pVal, B1Form eventForm);
		void EventStatusBar(string text, BoStatusBarMessageType messageType);
		void EventExternal(ExternalEvent pVal, B1Form eventForm);

		void SetupData();
		void PostStartup();
		void SetupFields(ref bool metadataChanges);
		void SetupUDO(ref bool metadataChanges);

		void SetupLanguageAutomatically(IModule callingModule);
		void SetupLanguage();

		void SetupMenuItems();
		void SetupTables(ref bool metadataChanges);
		void SetupKeys(ref bool metadataChanges);
		void RemoveMenuItems();

		AddonEventFilter SetupEventFilter();

		PermissionTree SetupUserPermissionTree();
		List<HelpButtonEntry> SetupHelpButtons();
		FeedbackModule ReportFeedback();

		void RegisterModuleFormsAutomatically(IModule callingModule);
		void RegisterHostedB1FormsAutomatically(IModule callinModule);

		void EventUpgrade(System.Version previousVersion, System.Version runningVersion, ref bool metadataChanges);
		void EventShutdown(bool fullShutdown);

		void SetupWidgets();
		void EventWidget(B1WidgetEvent pVal);

		void SetupLastValueItems();
		List<DeadFormAction> SetupDebugDeadFormActions();
	}
}
