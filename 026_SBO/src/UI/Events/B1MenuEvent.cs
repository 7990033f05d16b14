/*
 * Wraps a SAP Business One UI menu event and offers common form reactions to it. BeforeAction,
 * MenuUID and InnerEvent are read from the raw MenuEvent only on first use, then cached in fields
 * that the constructor clears. Each Setup method checks the menu ID, the before or after phase and
 * the form type before acting. Depending on the case, it fills in the next DocNum, moves focus to
 * an item, or asks the user to confirm a Remove. SetupDeleteControl clears the settable
 * BubbleEvent flag when the user declines.
 */
using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.Events
{
    public class B1MenuEvent
    {
        #region Properties
        /// <summary>
        /// The nullable field tells "not read yet" apart from a cached false, so the raw event is
        /// read at most once.
        /// </summary>
        public bool BeforeAction
        {
            get
            {
                if (!_beforeAction.HasValue)
                {
                    _beforeAction = RawEventInfo.BeforeAction;
                }
                return _beforeAction.Value;
            }
        }
        public string MenuUID
        {
            get { return (_menuUid ?? (_menuUid = RawEventInfo.MenuUID)); }
        }
        public bool InnerEvent
        {
            get
            {
                if (!_innerEvent.HasValue)
                {
                    _innerEvent = RawEventInfo.InnerEvent;
                }
                return _innerEvent.Value;
            }
        }

        private bool? _beforeAction;
        private string _menuUid;
        private bool? _innerEvent;
        #endregion //Properties

        #region Constructors
        public B1MenuEvent(MenuEvent pVal, bool bubbleEvent)
        {
            RawEventInfo = pVal;
            _beforeAction = null;
            _menuUid = null;
            _innerEvent = null;
            BubbleEvent = bubbleEvent;
        }
        #endregion Constructors

        /// <summary>
        /// Acts only for menus 1282 and 1281, only after the action, and only on a matching form
        /// that has a BrowseBy field. For 1281, the BrowseBy edit text gets focus. For 1282, DocNum
        /// is set to the next serial number for the form's business object type, the form is
        /// updated, and the named item is focused if one was given.
        /// </summary>
        public void SetupAutoNumberControl(B1Form form, string wantedFormTypeEx, string itemToFocusWhenSwitchToAdd)
        {
            string menuUid = MenuUID;
            if(menuUid != "1282")
            {
                if (menuUid != "1281")
                {
                    return;
                }
                if (B1Form.IsFormType(form, wantedFormTypeEx) && !BeforeAction && !string.IsNullOrEmpty(form.DataBrowser.BrowseBy))
                {
                    form.EditTexts[form.DataBrowser.BrowseBy].Focus();
                }            
                return;
            }
            if (!B1Form.IsFormType(form, wantedFormTypeEx) || BeforeAction)
                return;

            string browseBy = form.DataBrowser.BrowseBy;
            if (string.IsNullOrEmpty(browseBy)) return;

            B1EditText b1EditText = form.EditTexts[browseBy];
            // The data source is found through the table that the BrowseBy edit text is bound to,
            // so DocNum is written into the same table that the form browses by.
            form.DBDatasources[b1EditText.InnerEditText.DataBind.TableName].SetValue("DocNum", form.GetNextSerialNumber("DocNum", form.InnerForm.BusinessObject.Type).ToString());
            form.Update();
            if (string.IsNullOrEmpty(itemToFocusWhenSwitchToAdd)) return;
            form.Items[itemToFocusWhenSwitchToAdd].Focus();
        }

        /// <summary>
        /// Returns true only when the user confirms the Remove prompt. It returns false when the
        /// event does not apply (another menu, another form type, or after the action) and also
        /// when the user declines; declining additionally clears BubbleEvent.
        /// </summary>
        public bool SetupDeleteControl(B1Form form, string wantedFormTypeEx, string deleteConfirmationQuestion)
        {
            if (MenuUID != UI.MenuUID.Generic.Remove || !B1Form.IsFormType(form, wantedFormTypeEx) || !BeforeAction) return false;
            if (!Notification.Prompt(deleteConfirmationQuestion))
            {
                BubbleEvent = false;
                return false;
            }
            return true; 

        }

        /// <summary>
        /// Focus moves only after the action and only when TypeEx matches exactly: menu 1282
        /// focuses the add item and menu 1281 the find item. Other menus do nothing.
        /// </summary>
        public void SetupFocusControl(B1Form eventForm, string wantedFormTypeEx, string itemUidToFocusOnAdd, string itemUidToFocusOnFind)
        {
            string menuUid = MenuUID;
            if (menuUid != "1282")
            {
                if (menuUid != "1281")
                {
                    return;
                }
                if (!BeforeAction && eventForm.TypeEx == wantedFormTypeEx)
                {
                    eventForm.Items[itemUidToFocusOnFind].Focus();
                }
                return;
            }
            if (BeforeAction || eventForm.TypeEx != wantedFormTypeEx) return;

            eventForm.Items[itemUidToFocusOnAdd].Focus();
        }
        /// <summary>
        /// Works the same way as the overload above, except that both menus focus the same item.
        /// </summary>
        public void SetupFocusControl(B1Form eventForm, string wantedFormTypeEx, string itemUidToFocusOnAddAndFind)
        {
            string menuUid = MenuUID;
            if (menuUid != "1282")
            {
                if (menuUid != "1281")
                {
                    return;
                }
                if (!BeforeAction && eventForm.TypeEx == wantedFormTypeEx)
                {
                    eventForm.Items[itemUidToFocusOnAddAndFind].Focus();
                }
                return;
            }
            if (BeforeAction || eventForm.TypeEx != wantedFormTypeEx) return;

            eventForm.Items[itemUidToFocusOnAddAndFind].Focus();
        }


        #region Public Properties
        public bool BubbleEvent { get; set; }
        public MenuEvent RawEventInfo { get; private set; }
        #endregion //Public Properties
    }
}
