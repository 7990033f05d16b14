/*
 * Shows one help entry as a small read-only side panel at a position and height given by the
 * caller. The constructor builds or loads the layout and fills the header and text from the entry.
 * It hides More Information when the entry has no link and shows an indicator picture at
 * indicatorTop if the bitmap exists. It then sizes the text area and buttons from the height.
 * EventItem opens the link, or for Full Help closes the panel and activates a menu item, but only
 * while the parent form is still open.
 */
using System.IO;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.FormItems;
using SBO.UI.Events;
using Toolbox.Control;
using Toolbox.LRF;
using Toolbox.Model;
using BoDataType = SAPbouiCOM.BoDataType;
using BoFormBorderStyle = SAPbouiCOM.BoFormBorderStyle;

namespace Toolbox.View
{
	[B1Form(FormType, B1EventTypes.Activate)]
	public class HelpSystemHelpSidebarForm : ModuleFormAdapterEx
	{
		#region Datasources, Bindings and Constants

		private struct UserdataSource
		{
			public const string Text = "BOY_3";
		}

		private struct EditText
		{
			public const string Text = "BOY_E1";
		}

		private struct Button
		{
			public const string MoreInformation = "BOY_B1";
			public const string FullHelp = "BOY_B2";
		}

		private struct StaticText
		{
			public const string Header = "BOY_S1";
		}

		public const string FormType = "BOY_HELPSYSTEM_SIDE";
		private readonly string _parentFormUid;
		private readonly HelpSystemEntry _helpSystemEntry;
		
		#endregion

		public HelpSystemHelpSidebarForm(string parentFormUid, HelpSystemEntry helpSystemEntry, int top, int left, int height, int indicatorTop)
			: base(SboTranslation.HelpSystem, BoFormBorderStyle.fixed_Dialog, 280, 10)
		{
			// The counter is raised on every construction, before any layout work.
			Module.NumberOFhelpSidebarShown++;
			_parentFormUid = parentFormUid;
			_helpSystemEntry = helpSystemEntry;
			Notification.StatusbarWarning(SboTranslation.LoadingHelp);

			DesignForm();

			using (Freeze())
			{
				Top = top;
				Left = left;
				Height = height;
				
				StaticTextHeader.ItemValue = _helpSystemEntry.Description;
				
				UserdataSourceText.ValueAsString = _helpSystemEntry.Text;
		
				// Without a link, the More Information button is hidden, so its press handler is
				// never reached with an empty link.
				if (string.IsNullOrEmpty(_helpSystemEntry.TextLink))
				{
					ButtonMoreInformation.Visible = false;
				}

				var indicatorPicturePath = Path.Combine(Addon.AddonData.GetAddonResourceFolder(), "help_indicator.bmp");
				
				// The indicator stays hidden when the bitmap is missing from the add-on resource
				// folder.
				if (File.Exists(indicatorPicturePath))
				{
					var pb = PictureBoxes["X"];
					pb.Picture = indicatorPicturePath;
					pb.Visible = true;
					pb.Top = indicatorTop;
				}

				//Adjust text field (help text) height
				var textHeight = height - 85;
				TextFieldsText.Height = textHeight;
				
				Buttons["1"].Move(5, height - 60);

				//From right to left - so we can align correct
				var btn = Buttons[Button.MoreInformation];
				// The button is aligned from the right: 5 above the bottom of the client area and
				// 20 in from the form's right edge.
				btn.Top = InnerForm.ClientHeight - 5 - btn.Height;
				btn.Left = InnerForm.Width - btn.Width - 20;
			}
		}

		private void DesignForm()
		{
			if (LoadedFromXml())
			{
				return;
			}

			// Help text is held in a 6400-character long-text datasource and shown in a disabled
			// text area, so the user cannot edit it.
			UserDatasources.Add(UserdataSource.Text, BoDataType.dt_LONG_TEXT, 6400);

			var header = StaticTexts.Add(StaticText.Header, string.Empty, 205);
			header.TextStyle = BoTextStyle.ts_BOLD;
			var textFieldText = EditTexts.AddTextArea(EditText.Text, string.Empty, UserdataSource.Text, 255, 280);
			textFieldText.Enabled = false;

			Buttons.Add(Button.MoreInformation, SboTranslation.MoreInformation, 100);
			var fullHelpButton = Buttons.Add(Button.FullHelp, "Full Help", 50, 14);
			
			// The picture box is created hidden; only the constructor shows it, when the indicator
			// file exists.
			var indicatorPictureBox = PictureBoxes.Add("X", string.Empty, 5, 9);
			indicatorPictureBox.Visible = false;

			// Design
			header.Move(5, 5);
			textFieldText.PlaceBelow(header);
			fullHelpButton.PlaceRightTo(header, 0);

			Buttons.Add("1", SboTranslation.Ok);

			SaveToXML();
		}

		private B1EditText TextFieldsText
		{
			get { return EditTexts[EditText.Text]; }
		}

		public override void EventItem(B1ItemEvent pVal)
		{
			base.EventItem(pVal);

			// Only events from this form's own type are acted on.
			if (pVal.FormTypeEx == FormType)
			{
				if (pVal.IsItemPressed(Button.MoreInformation))
				{
					ExternalLauncher.Run(_helpSystemEntry.TextLink);
					// Setting BubbleEvent to false stops further default processing of the press.
					pVal.BubbleEvent = false;
				}
				else if (pVal.IsItemPressed(Button.FullHelp))
				{
					pVal.BubbleEvent = false;
					
					// The panel is closed before the menu item is activated. If the parent form is
					// gone, only a warning is shown.
					if (B1Form.IsFormOpen(_parentFormUid, true))
					{
						this.Close();
						B1MenuItem.ActivateMenuItem("275");
					}
					else
					{
						Notification.StatusbarWarning("Parent window was closed - can't show full help");
					}
				}
			}
		}

		private B1StaticText StaticTextHeader
		{
			get { return StaticTexts[StaticText.Header]; }
		}

		private B1UserDatasource UserdataSourceText
		{
			get { return UserDatasources[UserdataSource.Text]; }
		}

		private B1Button ButtonMoreInformation
		{
			get { return Buttons[Button.MoreInformation]; }
		}

		#region Help
		
		public override void ShowHelp(HelpEventArgs e)
		{
			base.ShowHelp(e);
			e.TopicId = "ToolboxHelpSystem";
		}
		#endregion
	}

}
