/*
 * Event contract for a form that exposes its own form type and its owning module, so unlike
 * IModuleForm its handlers and last-value methods take no form argument, and OpenHelpFile's
 * topicId defaults to null.
 */
using SBO.UI;
using SBO.UI.Events;
using SBO.QuariFen.Model;

namespace SBO.QuariFen
{
	public interface IModuleFormEx
	{
		string FormType { get; }

		void EventItem(B1ItemEvent pVal);
		void EventMenu(B1MenuEvent pVal);
		void EventFormData(B1FormDataEvent pVal);
		void EventRightClick(B1RightClickEvent pVal);
		void EventExternal(ExternalEvent pVal);
		void EventWidget(B1WidgetEvent pVal);

		void SetupLastValueItems();
		void LoadLastValues();
		void SaveLastValues();

		void LogInstanceOpenAdditionalActions(ModuleFormAdapterEx.LogInstanceOpenEventArgs e);
		B1AnchorCollection B1Anchors { get; }

		void ShowHelp(HelpEventArgs e);

		IModule Owner { get; }

		void OpenHelpFile(string topicId = null);
	}
}
