/*
 * Routes item events from the search toolbar form, and from form type 169, to the matching search.
 * Pressing the search button runs a normal search on the typed text. Choosing a combobox entry
 * runs the search type or custom search that the entry's value encodes. A successful resize of
 * form 169 lays out the embedded search items again, for cockpit or toolbar mode. In each search
 * case the text is read from the Search data source and then cleared, and the SearchType data
 * source is reset to Normal, so the next plain button press starts fresh. The class is a lazily
 * created singleton.
 */
namespace B1Search.Function
{
    using System;
    using Control;
    using Model;
    using SBO.Enviroment;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;
    using SAPbouiCOM;
    using View;

	public class B1SearchEventItem
	{
		#region Singleton implementation
		public static B1SearchEventItem Instance { get { return Lazy.Value; } }

		private B1SearchEventItem()
		{ }
        #endregion

		public void HandleEventItem(B1ItemEvent pVal, B1Form eventForm)
		{
            // Form 169 can carry the same item and data source IDs as the toolbar, added by
            // B1SearchOnMainForm, so one handler serves both forms.
            if (pVal.FormTypeEx == SearchToolbarForm.FormType || pVal.FormTypeEx == "169")
			{
				/// Search button pressed
				if (pVal.IsItemPressed(SearchToolbarForm.Button.Search))
				{
					string value = eventForm.UserDatasources[SearchToolbarForm.Userdatasource.Search].ValueAsString;
                    eventForm.UserDatasources[SearchToolbarForm.Userdatasource.Search].ValueAsString = string.Empty;

                    Search(SearchType.Normal, string.Empty, value);
					return;
				}

			    /// ComboItem selected
			    if (pVal.IsComboSelect(SearchToolbarForm.Button.Search))
			    {
			        B1UserDatasource userdatasource =
			            eventForm.UserDatasources[SearchToolbarForm.Userdatasource.SearchType];
			        string userdatasourceValue = userdatasource.ValueAsString;

			        // Custom entries are stored as the Custom enum value, an underscore, then the
			        // code. The code is taken as everything after the first four characters, so
			        // the prefix is expected to be four characters long.
			        if (userdatasourceValue.StartsWith(string.Format("{0}_", Convert.ToInt32(SearchType.Custom))))
			        {
			            string code = userdatasourceValue.Remove(0, 4);
			            userdatasource.ValueAsInteger = Convert.ToInt32(SearchType.Normal);

			            string searchString =
			                eventForm.UserDatasources[SearchToolbarForm.Userdatasource.Search].ValueAsString;
			            eventForm.UserDatasources[SearchToolbarForm.Userdatasource.Search].ValueAsString = string.Empty;

			            Search(SearchType.Custom, code, searchString);
			        }
			        else
			        {
			            // Any other value has to parse as an integer search type; Convert.ToInt32
			            // throws FormatException otherwise.
			            SearchType searchType = (SearchType) Convert.ToInt32(userdatasourceValue);

			            userdatasource.ValueAsInteger = Convert.ToInt32(SearchType.Normal);

			            string searchString =
			                eventForm.UserDatasources[SearchToolbarForm.Userdatasource.Search].ValueAsString;
			            eventForm.UserDatasources[SearchToolbarForm.Userdatasource.Search].ValueAsString = string.Empty;

			            Search(searchType, string.Empty, searchString);
			        }

			        return;
			    }

                // Support for resizing SearchForm on main Form
                if ((pVal.FormTypeEx == "169") && 
                    (pVal.EventType == BoEventTypes.et_FORM_RESIZE) && 
                    pVal.ActionSuccess &&
                    eventForm.Visible &&
                    eventForm.State != BoFormStateEnum.fs_Minimized)
                {
                   
                    // When the form has no items there is nothing to lay out, so the resize is
                    // ignored.
                    if (eventForm.Items.Count == 0) return;

                    if (UserInformation.CurrentUser.HasCockpitEnabled)
                    {
                        B1SearchOnMainForm.Instance.ResizeAndAttachSmallSearchFormToMainMenuForCockpit();
                    }
                    else
                    {
                        SearchToolbarFormController.Instance.ResizeSmallToolbarForm();
                    }
                }
			}
		}

        /// <summary>
        /// Web search types are handed to WebSearchController with only the text. All other types
        /// open SearchForm, where code holds the custom search code, or an empty string for other
        /// searches.
        /// </summary>
        private void Search(SearchType searchType, string code, string searchString)
        {
            if (WebSearchController.IsWebSearch(searchType))
            {
                WebSearchController.DoWebSearch(searchType, searchString);
            }
            else
            {
                SearchForm.OpenForm(searchString, searchType, code);
            }
        }

		#region Singleton implementation
		/// <summary>
		/// Lazy&lt;T&gt; in its default thread-safe mode builds the instance once, on the first
		/// read of Instance.
		/// </summary>
		private static readonly Lazy<B1SearchEventItem> Lazy = new Lazy<B1SearchEventItem>(() => new B1SearchEventItem());

		#endregion
	}
}
