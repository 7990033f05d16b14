/*
 * Gives single-instance access to operations on the search toolbar form. The instance is created
 * on the first use of Instance through Lazy, whose default mode builds it only once even under
 * concurrent first calls. Each method finds the first open form of SearchToolbarForm.FormType and
 * returns without effect when there is none. Otherwise it gets the typed form by its UniqueID
 * before reloading, closing or resizing it, and other forms of the same type are left alone.
 */
using System;
using SBO.UI;
using B1Search.View;

namespace B1Search.Control
{
    public class SearchToolbarFormController
    {
        public static SearchToolbarFormController Instance { get { return Lazy.Value; } }
        private static readonly Lazy<SearchToolbarFormController> Lazy = new Lazy<SearchToolbarFormController>(() => new SearchToolbarFormController());

        private SearchToolbarFormController()
        {
        }

        public void ReloadSearchToolbarForm()
        {
            var firstVisibleToolbarForm = B1Form.GetFirstFormOfType(SearchToolbarForm.FormType);
            if(firstVisibleToolbarForm == null)
            {
                return;
            }

            var searchToolbarForm = B1Form.GetFormInstance<SearchToolbarForm>(firstVisibleToolbarForm.UniqueID);
            searchToolbarForm.ReloadToolbarForm();
        }

        public void CloseSearchBarToolForm()
        {
            var searchToolbarForm = B1Form.GetFirstFormOfType(SearchToolbarForm.FormType);
            if (searchToolbarForm == null)
            {
                return;
            }

            var firstSearchToolbarForm = B1Form.GetFormInstance<SearchToolbarForm>(searchToolbarForm.UniqueID);
            firstSearchToolbarForm.Close();
        }

        public void ResizeSmallToolbarForm()
        {
            var searchToolbarForm = B1Form.GetFirstFormOfType(SearchToolbarForm.FormType);
            if (searchToolbarForm == null)
            {
                return;
            }

            var firstSearchToolbarForm = B1Form.GetFormInstance<SearchToolbarForm>(searchToolbarForm.UniqueID);
            firstSearchToolbarForm.ResizeAndAttachSmallSearchFormToMainMenu();
        }
    }
}
