/*
 * Sets out what a form class run by a module provides: it holds the B1Form it works on in
 * CurrentForm, receives the same client events as a module, and offers typed lookups for items,
 * data tables, data sources, choose-from-lists and user data sources. Each lookup takes a uid and
 * refers to the current form, so its result depends on what CurrentForm holds when it is called.
 */
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.QuariFen.Model;

namespace SBO.QuariFen
{
	public interface IModuleForm
	{
		B1Form CurrentForm { get; set; }
		AddonData AddonData { get; }

		void EventItem(B1ItemEvent pVal, B1Form eventForm);
		void EventMenu(B1MenuEvent pVal, B1Form eventForm);
		void EventPrint(B1PrintEvent pVal, B1Form eventForm);
		void EventProgressBar(B1ProgressBarEvent pVal);
		void EventReportData(B1ReportDataEvent pVal, B1Form eventForm);
		void EventFormData(B1FormDataEvent pVal, B1Form eventForm);
		void EventRightClick(B1RightClickEvent pVal, B1Form eventForm);
		void EventStatusBar(string text, BoStatusBarMessageType messageType);
		void EventExternal(ExternalEvent pVal, B1Form eventForm);
		void EventWidget(B1WidgetEvent pVal);

		B1Item GetItemOnCurrentForm(string itemUid);
		B1StaticText GetStaticTextOnCurrentForm(string itemUid);
		B1EditText GetEditTextOnCurrentForm(string itemUid);
		B1ComboBox GetComboBoxOnCurrentForm(string itemUid);
		B1Grid GetGridOnCurrentForm(string itemUid);
		B1Matrix GetMatrixOnCurrentForm(string itemUid);
		B1CheckBox GetCheckboxOnCurrentForm(string itemUid);
		B1Button GetButtonOnCurrentForm(string itemUid);
		B1ButtonCombobox GetButtonComboboxOnCurrentForm(string itemUid);
		B1ChooseFormList GetChooseFromListOnCurrentForm(string chooseFromListUid);
		B1DataTable GetDataTableOnCurrentForm(string dataTableUid);
		/// <summary>
		/// Takes a table name, where the getters around it take an item uid.
		/// </summary>
		B1DBDatasource GetDbDatasourceOnCurrentForm(string table);
		B1Folder GetFolderOnCurrentForm(string itemUid);
		B1LinkedButton GetLinkedButtonOnCurrentForm(string itemUid);
		B1OptionBtn GetOptionBtnOnCurrentForm(string itemUid);
		B1PictureBox GetPictureBoxOnCurrentForm(string itemUid);
		B1Rectangle GetRectangleOnCurrentForm(string itemUid);
		B1UserDatasource GetUserdatasourceOnCurrentForm(string udsUid);

		/// <summary>
		/// SetupLastValueItems takes no form, while LoadLastValues and SaveLastValues are given the
		/// event's form to read from or write to.
		/// </summary>
		void SetupLastValueItems();
		void LoadLastValues(B1Form eventForm);
		void SaveLastValues(B1Form eventForm);
		void ShowHelp(B1Form eventForm, HelpEventArgs e);
	}
}
