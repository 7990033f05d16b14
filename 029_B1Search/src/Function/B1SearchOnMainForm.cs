/*
 * Embeds the search label, text field and combo button directly on the first form of type 169 when
 * the current user has the cockpit enabled, and keeps them sized to that form.
 * PlaceItemsOnMainFormIfNeeded creates the items and ends by calling
 * ResizeAndAttachSmallSearchFormToMainMenuForCockpit. B1SearchEventItem calls that same method
 * again on each resize of form 169. The items reuse the IDs defined on SearchToolbarForm, so the
 * event handling written for the toolbar also drives them. The class is a lazily created
 * singleton.
 */
namespace B1Search.Function
{
    using System;
    using Control;
    using Model;
    using SBO.QuariFen.LRF;
    using SBO.Enviroment;
    using SBO.UI;
    using SBO.UI.FormItems;
    using SAPbouiCOM;
    using View;

	public class B1SearchOnMainForm
    {
        #region Singleton implementation
		public static B1SearchOnMainForm Instance { get { return Lazy.Value; } }

		private B1SearchOnMainForm()
        { }
        #endregion

        /// <summary>
        /// Is Cockpit configured and enabled?
        /// This will place items on iCockpit form, if needed
        /// If placed it is resized (and "move") when
        /// the form iCockpit form is resized
        /// </summary>
        public void PlaceItemsOnMainFormIfNeeded()
        {
            // Support for attaching items on main form, if "cockpit"-mode
            if (UserInformation.CurrentUser.HasCockpitEnabled)
            {
                // Adding the Search data source works as a guard. If it throws for any reason, the
                // flag stays set and none of the other items is created or positioned.
                bool error = false;

                B1Form[] forms = B1Form.GetFormsOfType("169");

                if (forms.Length != 0)
                {
                    // Only the first open form of type 169 receives the items.
                    B1Form mainiCockpitForm = forms[0];

                    try
                    {
                        mainiCockpitForm.UserDatasources.Add(SearchToolbarForm.Userdatasource.Search,
                                                             BoDataType.dt_LONG_TEXT, 100);
                    }
                    catch
                    {
                        error = true;
                    }

                    if (!error)
                    {
                        mainiCockpitForm.UserDatasources.Add(SearchToolbarForm.Userdatasource.SearchType,
                                                                 BoDataType.dt_SHORT_TEXT, 50);

                        var staticText = mainiCockpitForm.StaticTexts.Add(SearchToolbarForm.StaticText.Search, SboTranslation.Search, 50); 
                        staticText.BackColorEx = System.Drawing.Color.FromArgb(230, 235, 239);
                        staticText.TextStyle = BoTextStyle.ts_BOLD;

                        var editText = mainiCockpitForm.EditTexts.Add(SearchToolbarForm.EditText.Search, SboTranslation.Search,
                                                                      SearchToolbarForm.Userdatasource.Search);

                        var button = mainiCockpitForm.ButtonComboboxes.Add(SearchToolbarForm.Button.Search, true,
                                                                           SearchToolbarForm.Userdatasource.SearchType, 60, 14);

                        // The label is placed first, and the field and button are chained to its
                        // right with gaps of 3 and 1. The field's final width is set afterwards by
                        // the resize method.
                        staticText.Move(30, 5);
                        editText.PlaceRightTo(staticText, 3);
                        button.PlaceRightTo(editText, 1);

                        B1ButtonCombobox b1Button = mainiCockpitForm.ButtonComboboxes[SearchToolbarForm.Button.Search];
                        b1Button.ExpandType = BoExpandType.et_DescriptionOnly;
                        // The combo gets the same single-search list as the toolbar form, shown by
                        // description only.
                        b1Button.SetValidValues(SearchOptionsController.GetSingleSearchValidValues());

                        // Starting on Normal matches the reset B1SearchEventItem performs after
                        // every search.
                        mainiCockpitForm.UserDatasources[SearchToolbarForm.Userdatasource.SearchType].ValueAsString = ((int) Model.SearchType.Normal).ToString();

                        // As default button, the search button is triggered when Enter is pressed
                        // on the form.
                        mainiCockpitForm.DefButton = SearchToolbarForm.Button.Search;

                        ResizeAndAttachSmallSearchFormToMainMenuForCockpit();
                    }
                }
            }
        }

        /// <summary>
        /// Reading the Search data source and writing its value back serves as a presence check. If
        /// it throws, foundItems becomes false and nothing is moved. Otherwise the field is
        /// re-chained after the label, given the form width minus 200 (an 800-wide form gives 600),
        /// and the button follows it with a gap of 1. Focus then goes to the field.
        /// </summary>
        public void ResizeAndAttachSmallSearchFormToMainMenuForCockpit()
        {
            B1Form mainiCockpitForm = B1Form.GetFirstFormOfType("169");

            // Check for presence of items
            bool foundItems = true;

            try
            {
                B1UserDatasource tmp = mainiCockpitForm.UserDatasources[SearchToolbarForm.Userdatasource.Search];
                tmp.ValueAsString = tmp.ValueAsString;
            }
            catch
            {
                foundItems = false;
            }

            if (foundItems)
            {
                B1EditText editText = mainiCockpitForm.EditTexts[SearchToolbarForm.EditText.Search];

                editText.PlaceRightTo(SearchToolbarForm.StaticText.Search);
                editText.Width = mainiCockpitForm.Width - 200;

                mainiCockpitForm.Buttons[SearchToolbarForm.Button.Search].PlaceRightTo(
                    SearchToolbarForm.EditText.Search,
                    1);

                mainiCockpitForm.EditTexts[SearchToolbarForm.EditText.Search].Focus();
            }
        }

        #region Singleton implementation
        private static readonly Lazy<B1SearchOnMainForm> Lazy = new Lazy<B1SearchOnMainForm>(() => new B1SearchOnMainForm());

        #endregion
    }
}
