/*
 * Defines the small borderless search toolbar that is placed directly under the first form of type
 * 169. It holds a bold label, a text field bound to the Search data source, and a combo button
 * bound to the SearchType data source. OpenForm first refreshes the toolbar through
 * SearchToolbarFormController. It creates a new form only when none is open and no modal form is
 * active, then fills the button's search choices and lays the form out, scaled by the client font
 * size. The item and data source IDs are shared with B1SearchOnMainForm and B1SearchEventItem, and
 * right click adds a configuration menu entry for super users.
 */
using System;
using System.Collections.Generic;
using B1Search.Control;
using B1Search.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;

namespace B1Search.View
{
    /// <summary>
    /// Subscribes the form to right-click, item-press, combo-select and choose-from-list events.
    /// </summary>
    [B1Form(FormType, new B1EventTypes[] { B1EventTypes.et_RIGHT_CLICK, B1EventTypes.et_ITEM_PRESSED, B1EventTypes.et_COMBO_SELECT, B1EventTypes.et_CHOOSE_FROM_LIST })]
	public class SearchToolbarForm : ModuleFormAdapterEx
	{
		#region Private Constants
		#region Userdatasources
		// These IDs are also used by B1SearchOnMainForm and B1SearchEventItem, so changing one
		// here changes what those classes look up.
		internal struct Userdatasource {public const string Search = "BOY_4"; public const string SearchType = "BOY_5";}
		#endregion
		#region StaticTexts
		internal struct StaticText {public const string Search = "BOY_1";}
		#endregion
		#region EditTexts
		internal struct EditText {public const string Search = "BOY_2";}
		#endregion
		#region Buttons
		internal struct Button {public const string Search = "BOY_3";}
		#endregion
		#endregion

		#region Public Properties

        public const string FormType = "BOY_63_01";
		#endregion

		#region Constructors
        public SearchToolbarForm()
            : base("B1 Search Toolbar", BoFormBorderStyle.fbs_FixedNoTitle, 300, 25)
		{
            DesignForm();
		}
		#endregion

		#region Methods
        private void DesignForm()
		{
            // When LoadedFromXml reports a saved definition, the items are not added again.
            // Otherwise they are created, laid out and stored with SaveToXML.
            if(LoadedFromXml())
			{
				return;
			}

			/// Add User Datasources
			UserDatasources.Add(Userdatasource.Search, BoDataType.dt_LONG_TEXT, 100);
			UserDatasources.Add(Userdatasource.SearchType, BoDataType.dt_SHORT_TEXT, 50);

			/// Add static texts
			B1StaticText staticText = StaticTexts.Add(StaticText.Search, SboTranslation.Search, 50);
			staticText.TextStyle = BoTextStyle.ts_BOLD;

			/// Add edittexts
			B1EditText editText = EditTexts.Add(EditText.Search, SboTranslation.Search,
			                                    Userdatasource.Search);

			/// Add buttons
			B1ButtonCombobox button = ButtonComboboxes.Add(Button.Search, true, Userdatasource.SearchType, 60, 14);

			/// Place items
			staticText.Move(5, 5);

			PlaceItems(99, true, staticText, editText, button);
			// Pressing Enter on the form triggers the search button.
			DefButton = Button.Search;

			AddSupportForHebrewLanguage();

			SaveToXML();
		}

		#region Internal
        public override void EventRightClick(B1RightClickEvent pVal)
        {
            base.EventRightClick(pVal);

            // Before the action, the configuration entry is added only for super users outside
            // browser mode. After the action it is removed again for everyone.
            if (pVal.BeforeAction)
            {
                if (AdditionalSuperUserController.IsCurrentUserB1UPSuperUserAndIsNotBrowserMode())
                {
                    RightClickController.GetRightClickMenuItemParent().AddMenuItem("BOY_63_CONFIGR",
                                                                                   LRF.Translation.
                                                                                       B1SearchConfiguration,
                                                                                   Addon.AddonData.
                                                                                       GetAddonResourceFolder() +
                                                                                   "\\search_configuration.bmp");
                }
            }
            else
            {
                B1MenuItem.RemoveMenuItem("BOY_63_CONFIGR");
            }
        }

	    public static void OpenForm()
	    {
            var searchToolbarForm = SearchToolbarFormController.Instance;
	        // The toolbar is reloaded before the open check, so an already open toolbar still gets
	        // a fresh list of search choices even though no new form is created.
	        searchToolbarForm.ReloadSearchToolbarForm();

			// The method returns without creating a form while a toolbar is already open or a
			// modal form is active.
			if (B1Form.IsAnyFormOfTypeOpen(SearchToolbarForm.FormType) || ModalFormIsActive()) return;
 
			try
			{
				var form = new SearchToolbarForm();

				// The setup runs inside the using block of Freeze, so the returned object is
				// disposed even when a step throws.
				using (form.Freeze())
				{
					B1ButtonCombobox button = form.ButtonComboboxes[Button.Search];
					button.ExpandType = BoExpandType.et_DescriptionOnly;
                    button.SetValidValues(SearchOptionsController.GetSingleSearchValidValues());

					form.UserDatasources[Userdatasource.SearchType].ValueAsString = ((int)SearchType.Normal).ToString();

					form.ResizeAndAttachSmallSearchFormToMainMenu();
				}
			}
			catch (Exception e)
			{
				// Any failure while building the form is shown as a status bar warning instead of
				// being thrown to the caller.
				Notification.StatusbarWarning("Error in display of search-form: {0}", e.Message);
			}
	    }

        // Syncs the combo entries with the current search list without clearing them. Entries are
        // visited from last to first, so removing one by index does not shift the entries not yet
        // visited. An entry still in the list is dropped from the dictionary, and an entry no
        // longer listed is removed from the combo. For example, with entries A and B and a list of
        // B and C, A is removed and SetValidValues receives only C. The search type is then reset
        // to Normal, and errors go to the status bar.
        public void ReloadToolbarForm()
        {	
			try
			{
				B1ButtonCombobox button = this.ButtonComboboxes[Button.Search];

			    Dictionary<string, string> singleSearchValidValues = SearchOptionsController.GetSingleSearchValidValues();

                B1ValidValues buttonValidValues = button.ValidValues;

				var count = buttonValidValues.Count;
				for (var index = count - 1; index >= 0; index--)
				{
					var validValue = buttonValidValues[index];

					string value = validValue.Value;
				    if (singleSearchValidValues.ContainsKey(value))
				    {
				        singleSearchValidValues.Remove(value);
				    }
				    else
				    {
				        buttonValidValues.Remove(index, BoSearchKey.psk_Index);
				    }
				}

				if (singleSearchValidValues.Count > 0)
				{
					button.SetValidValues(singleSearchValidValues);
				}

				UserdatasourceSearchType.ValueAsString = ((int)SearchType.Normal).ToString();
			}
			catch (Exception e)
			{
				Notification.StatusbarError(string.Format("Error reloading toolbar form: {0}", e), new object[0]);
			}
        }


        private static bool ModalFormIsActive()
        {
            try
            {
                // If the active form cannot be read, the error is logged and the result is treated
                // as modal, so OpenForm does not create the toolbar.
                return B1Form.ActiveForm.Modal;
            }
            catch (Exception exception)
            {
               Log.WriteDefaultLogEntry("Error checking for modal form in B1 Search (" + exception.Message + ")", LogEntryType.Error);
               return true;
            }
        }

	    // Gives the toolbar the same left edge and width as the first form of type 169 and places
	    // it right below that form. Base sizes are multiplied by the font size factor and rounded.
	    // With a factor of 1.2, the toolbar is 30 high, the text rows are 17 and the label is 60.
	    // The button is 72, and the field is the form width minus 174. Focus ends on the search
	    // field.
	    public void ResizeAndAttachSmallSearchFormToMainMenu()
	    {
            var mainMenu = B1Form.GetFirstFormOfType("169");
            var fontSizeFactor = ClientConfiguration.CurrentConfiguration.FontSizeFactorFromFontSizeDefault;
            int toolbarHeight = Convert.ToInt32(25d * fontSizeFactor);
            int textHeight = Convert.ToInt32(14d * fontSizeFactor);

			Left = mainMenu.Left;
			Top = mainMenu.Top + mainMenu.Height;
			var formWith = mainMenu.Width;
			Width = formWith;
			Height = toolbarHeight;

            StaticTextSearch.Left = 5;
			StaticTextSearch.Top = 5;

            StaticTextSearch.Width = Convert.ToInt32(50d * fontSizeFactor);
            StaticTextSearch.Height = textHeight;

            EditTextSearch.PlaceRightTo(StaticTextSearch);
            EditTextSearch.Width = formWith - Convert.ToInt32(145d * fontSizeFactor);
            EditTextSearch.Height = textHeight;

			ButtonsSearch.PlaceRightTo(EditText.Search, 1);
			ButtonsSearch.Width = Convert.ToInt32(60d * fontSizeFactor);
			ButtonsSearch.Height = textHeight;

			EditTextSearch.Focus();
	    }

        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);

            // The topic is set after the base call, so it replaces any topic the base set.
            e.TopicId = "B1SearchDailyUse";
        }

		#endregion

		#endregion

		#region Private Properties

		// These helpers look items and data sources up by ID on every access and store nothing.
		private B1UserDatasource UserdatasourceSearch
		{
			get { return UserDatasources[Userdatasource.Search]; }
		}

		private B1UserDatasource UserdatasourceSearchType
		{
			get { return UserDatasources[Userdatasource.SearchType]; }
		}

		private B1Item StaticTextSearch
		{
			get { return Items[StaticText.Search]; }
		}

		private B1Item EditTextSearch
		{
			get { return Items[EditText.Search]; }
		}

		private B1Item ButtonsSearch
		{
			get { return Items[Button.Search]; }
		}
		#endregion
	}
}
