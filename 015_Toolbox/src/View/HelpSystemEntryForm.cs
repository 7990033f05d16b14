/*
 * Dialog for creating, editing or removing one help-system entry bound to a form type, an item and
 * an optional column. The constructor builds or loads the layout. It then either fetches the
 * stored entry or creates a new one from the related information, and copies the entry's fields
 * into the controls. On Save, EventItem requires a description and a text and copies the control
 * values back into the same entry object. It then updates or adds the entry depending on how the
 * form was opened. Remove asks for confirmation first.
 */
using System;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.DI;
using SBO.UI;
using SBO.UI.FormItems;
using SBO.UI.Events;
using Toolbox.Control;
using Toolbox.LRF;
using Toolbox.Model;
using BoDataType = SAPbouiCOM.BoDataType;
using BoFormBorderStyle = SAPbouiCOM.BoFormBorderStyle;
using Convert = System.Convert;

namespace Toolbox.View
{
	[B1Form(FormType, B1EventTypes.Activate, B1EventTypes.Resize)]
	public class HelpSystemEntryForm : ModuleFormAdapterEx
	{
		#region Datasources, Bindings and Constants

		public const string FormType = "BOY_HELPSYSTEM_ENTRY";
		/// <summary>
		/// Decides between update and add on save, and whether the Remove button stays visible.
		/// </summary>
		private readonly bool _openExsistingHelpEntry;
		/// <summary>
		/// The single entry object the form edits. Control values are written into it just before
		/// it is persisted, and the same object is passed for removal.
		/// </summary>
		private readonly HelpSystemEntry _helpSystemEntry;

		/// <summary>
		/// Datasource sizes are set in DesignForm: help text is a 5000 long text, description and
		/// link are 254, and the two flags are one character each.
		/// </summary>
		private struct UserDatasource
		{
			public const string Description = "BOY_U2";
			public const string DisplayType = "BOY_U3";
			public const string HelpText = "BOY_U4";
			public const string HelpLink = "BOY_U5";
			public const string ReduceSize = "BOY_U8";
		}

		private struct EditText
		{
			public const string Description = "BOY_E2";
			public const string HelpText = "BOY_E3";
			public const string HelpLink = "BOY_E4";
		}

		private struct StaticText
		{
			public const string Description = "BOY_S2";
			public const string DisplayType = "BOY_S3";
			public const string HelpText = "BOY_S4";
			public const string HelpLink = "BOY_S5";
		}

		private struct ComboBox
		{
			public const string DisplayType = "BOY_CB1";
		}

		private struct CheckBox
		{
			public const string ReduceSize = "BOY_CH1";
		}

		private struct Button
		{
			public const string Save = "BOY_B1";
			public const string Remove = "BOY_B2";
		}

		#endregion

		public HelpSystemEntryForm(HelpSystemEntryInformationModel relatedInformation, bool openExsistingHelpEntry)
			: base(string.Empty, BoFormBorderStyle.fixed_Dialog, 670, 480)
		{
			_openExsistingHelpEntry = openExsistingHelpEntry;

			// The layout must exist before the freeze block, because the properties used there
			// look items up by ID.
			DesignForm();

			using (Freeze())
			{
				// Valid values are loaded before a value is assigned to the combo below.
				ComboBoxDisplayType.SetValidValues(new HelpSystemValidValuesController().GetValidDisplayTypes());

				if (_openExsistingHelpEntry)
				{
					// An existing entry is looked up by form type, item and column. Its fields are
					// read right after, so the caller should pass true only when an entry exists
					// for that key.
					_helpSystemEntry =
						HelpSystemConfigurationController.GetHelpSystemConfiguration(
							relatedInformation.FormType, relatedInformation.ItemUid, relatedInformation.Column);
				}
				else
				{
					// A new entry defaults to Form display when there is no column and to Column
					// display otherwise. Reduce size starts on, and the item's description becomes
					// the entry's description.
					_helpSystemEntry = new HelpSystemEntry
					{
						RelatedItemUid = relatedInformation.ItemUid,
						Column = relatedInformation.Column,
						FormType = relatedInformation.FormType,
						DisplayType = string.IsNullOrWhiteSpace(relatedInformation.Column) ? HelpSystemEntryDisplayTypes.Form : HelpSystemEntryDisplayTypes.Column,
						ReduceSize = true,
						Description = relatedInformation.ItemDescription

					};

					//no remove button on this new form
					ButtonRemove.Visible = false;
				}

				//if column = due we connect to a form or global form item
				if (string.IsNullOrWhiteSpace(_helpSystemEntry.Column) == false)
				{
					// A column entry keeps its display type and has no reduce-size option.
					ComboBoxDisplayType.Enabled = false;
					CheckBoxReduceSize.Visible = false;
				}

				// With a column, columnText is Translation.Column filled with the column name and
				// column ID. Without a column it is empty, so the title has no column part.
				var columnText = string.IsNullOrWhiteSpace(_helpSystemEntry.Column)
					? string.Empty
					: string.Format(Translation.Column,
						relatedInformation.ColumnName, _helpSystemEntry.Column);

				Title = string.Format(Translation.HelpInformationSidebarHeader,
					relatedInformation.FormTitle,
					_helpSystemEntry.FormType,
					relatedInformation.ItemDescription,
					_helpSystemEntry.RelatedItemUid,
					columnText);

				// Stored values that are null or only whitespace are shown as empty fields.
				EditTextHelpText.ValueAsString = string.IsNullOrWhiteSpace(_helpSystemEntry.Text) ? string.Empty : _helpSystemEntry.Text;
				EditTextHelpLink.ValueAsString = string.IsNullOrWhiteSpace(_helpSystemEntry.TextLink) ? string.Empty : _helpSystemEntry.TextLink;
				// The display type is held as its integer in the combo datasource.
				// PrepareHelpSystemConfiguration casts that integer back to the enum.
				ComboBoxDisplayType.SetDatasourceValue(Convert.ToInt32(_helpSystemEntry.DisplayType));
				ComboBoxDisplayType.ExpandType = BoExpandType.et_DescriptionOnly;
				CheckBoxReduceSize.Checked = _helpSystemEntry.ReduceSize;
				EditTextDescription.ValueAsString = string.IsNullOrWhiteSpace(_helpSystemEntry.Description) ? string.Empty : _helpSystemEntry.Description;
			}
		}

		public override void EventItem(B1ItemEvent pVal)
		{
			base.EventItem(pVal);

			//save button, set informatio in datastructure and add to database
			if (pVal.IsItemPressed(Button.Save))
			{
				// Only description and help text are required; the link may be empty.
				if (string.IsNullOrWhiteSpace(EditTextDescription.ValueAsString) == false && string.IsNullOrWhiteSpace(EditTextHelpText.ValueAsString) == false)
				{
					// The entry is changed in place before persisting, so the same object goes to
					// update or add.
					PrepareHelpSystemConfiguration();

					if (_openExsistingHelpEntry)
					{
						HelpSystemConfigurationController.UpdateHelpSystemEntry(_helpSystemEntry);
					}
					else
					{
						HelpSystemConfigurationController.AddHelpSystemEntry(_helpSystemEntry);
					}

					Close();
				}
				else
				{
					Notification.StatusbarError(Translation.DescriptionAndTextNeedsToBeFilledToSaveAHelpInformationEntry);
				}
			}
			//remove button removes the helpinformation in datastructure and in the database
			else if (pVal.IsItemPressed(Button.Remove))
			{
				// Remove is hidden for new entries, so this path runs only for entries that were
				// opened from storage, and only after the user confirms.
				if (Notification.Prompt(Translation.AreYouSureYouWantToRemoveThisHelpInformationEntry))
				{
					HelpSystemConfigurationController.RemoveHelpSystemEntry(_helpSystemEntry);
					Close();
				}
			}
			else if (pVal.IsComboSelect(ComboBox.DisplayType))
			{
				// Selecting display type value 2 hides the reduce-size check box; any other value
				// shows it.
				CheckBoxReduceSize.Visible = ComboBoxDisplayType.GetDataSourceValueAsInteger() != 2;
			}
		}

		private void PrepareHelpSystemConfiguration()
		{
			// Values are read from the bound datasources, including the one-character reduce-size
			// flag, which is read as a boolean.
			_helpSystemEntry.Description = EditTextDescription.GetDataSourceValueAsString();
			_helpSystemEntry.TextLink = EditTextHelpLink.GetDataSourceValueAsString();
			_helpSystemEntry.Text = EditTextHelpText.GetDataSourceValueAsString();
			_helpSystemEntry.ReduceSize = CheckBoxReduceSize.GetDataSourceValueAsBoolean();
			// The cast relies on the combo holding an integer that matches an enum member, as set
			// in the constructor.
			_helpSystemEntry.DisplayType = (HelpSystemEntryDisplayTypes)ComboBoxDisplayType.GetDataSourceValueAsInteger();
		}

		private void DesignForm()
		{
			// When LoadedFromXml returns true, creation and placement are skipped. SaveToXML at
			// the end stores the layout built here.
			if (LoadedFromXml())
			{
				return;
			}

			UserDatasources.Add(UserDatasource.Description, BoDataType.dt_SHORT_TEXT, 254);
			UserDatasources.Add(UserDatasource.ReduceSize, BoDataType.dt_SHORT_TEXT, 1);
			UserDatasources.Add(UserDatasource.DisplayType, BoDataType.dt_SHORT_TEXT, 1);
			UserDatasources.Add(UserDatasource.HelpLink, BoDataType.dt_SHORT_TEXT, 254);
			// The help text uses a long-text datasource so that it can exceed the 254 limit of the
			// short-text fields.
			UserDatasources.Add(UserDatasource.HelpText, BoDataType.dt_LONG_TEXT, 5000);

			var staticTextHelpText = StaticTexts.Add(StaticText.HelpText, Translation.Text, 130);
			var staticTextHelpLink = StaticTexts.Add(StaticText.HelpLink, Translation.MoreInformationLink, 130);
			var staticTextDescription = StaticTexts.Add(StaticText.Description, SboTranslation.Description, 130);
			var staticTextDisplayType = StaticTexts.Add(StaticText.DisplayType, Translation.DisplayType, 130);

			var textFieldHelpLink = EditTexts.Add(EditText.HelpLink, Translation.MoreInformationLink, UserDatasource.HelpLink, 500);
			var textFieldDescription = EditTexts.Add(EditText.Description, SboTranslation.Description, UserDatasource.Description, 500);
			var textFieldHelpText = EditTexts.AddTextArea(EditText.HelpText, Translation.Text, UserDatasource.HelpText, 500, 300);


			var comboBoxDisplayType = ComboBoxes.Add(ComboBox.DisplayType, true, UserDatasource.DisplayType, 200);
			var checkBoxReduceSize = CheckBoxes.Add(CheckBox.ReduceSize, Translation.ReduceSizeOfReleatedItem, UserDatasource.ReduceSize, 150);

			Buttons.AddOk(Button.Save, SboTranslation.Save);
			Buttons.AddBottomRight(Button.Remove, SboTranslation.Remove);
			Buttons.AddCancel();

			// Design
			staticTextDescription.Move(5, 5);
			textFieldDescription.PlaceRightTo(staticTextDescription);
			staticTextHelpText.PlaceBelow(staticTextDescription, 10);
			textFieldHelpText.PlaceRightTo(staticTextHelpText);
			// The link label is offset below the help-text label by the text area's height, so it
			// clears the taller text area.
			staticTextHelpLink.PlaceBelow(staticTextHelpText, textFieldHelpText.Height);
			textFieldHelpLink.PlaceRightTo(staticTextHelpLink);
			staticTextDisplayType.PlaceBelow(staticTextHelpLink, 5);
			comboBoxDisplayType.PlaceRightTo(staticTextDisplayType);
			checkBoxReduceSize.PlaceRightTo(comboBoxDisplayType);
			// The tab order runs from top to bottom: description, text, link, display type, then
			// reduce size.
			SetTabOrder(textFieldDescription, textFieldHelpText, EditTextHelpLink, comboBoxDisplayType, checkBoxReduceSize);

			AddSupportForHebrewLanguage();

			SaveToXML();
		}

		#region Properties

		private B1EditText EditTextDescription
		{
			get { return EditTexts[EditText.Description]; }
		}

		private B1EditText EditTextHelpText
		{
			get { return EditTexts[EditText.HelpText]; }
		}

		private B1EditText EditTextHelpLink
		{
			get { return EditTexts[EditText.HelpLink]; }
		}

		private B1ComboBox ComboBoxDisplayType
		{
			get { return ComboBoxes[ComboBox.DisplayType]; }
		}

		private B1CheckBox CheckBoxReduceSize
		{
			get { return CheckBoxes[CheckBox.ReduceSize]; }
		}

		private B1Button ButtonRemove
		{
			get { return Buttons[Button.Remove]; }
		}

		#endregion

		#region Help

		public override void ShowHelp(HelpEventArgs e)
		{
			base.ShowHelp(e);
			// Set after the base handler runs, so this topic replaces whatever the base assigned.
			e.TopicId = "ToolboxHelpSystem";
		}
		#endregion

	}
}
